// Stand-in for the avatar picture host: /avatar.png is a PNG picture (grey, 64 x 64 unless ?size= says).
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Servers
{
	public static class Avatars
	{
		public static void Register(HttpStandIn http)
		{
			http.Route("/avatar.png", r => HttpResponse.File(Png(JumpApi.Number(r, "size") > 0 ? JumpApi.Number(r, "size") : 64), "image/png"));
		}

		/// <summary>A grey square PNG: 8-bit greyscale rows, each with filter byte 0, deflated in a zlib stream.</summary>
		static byte[] Png(int size)
		{
			var raw = new byte[(size + 1) * size];
			for (int y = 0; y < size; y++) for (int x = 1; x <= size; x++) raw[y * (size + 1) + x] = 0x80;
			var zlib = new MemoryStream();
			zlib.WriteByte(0x78); zlib.WriteByte(0x9C);
			using (var deflate = new DeflateStream(zlib, CompressionMode.Compress, true)) deflate.Write(raw, 0, raw.Length);
			uint a = 1, b = 0;
			foreach (byte v in raw) { a = (a + v) % 65521; b = (b + a) % 65521; }
			zlib.Write(BigEndian(b << 16 | a), 0, 4);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			Chunk(png, "IHDR", BigEndian((uint)size).Concat(BigEndian((uint)size)).Concat(new byte[] { 8, 0, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", zlib.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte v in typed)
			{
				crc ^= v;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			png.Write(BigEndian((uint)data.Length), 0, 4);
			png.Write(typed, 0, typed.Length);
			png.Write(BigEndian(~crc), 0, 4);
		}
	}
}
