// Stand-ins for PC mode's TCP servers. The login server answers a PC's uid with its game server, in base64
// "ip@port@name@secret". The game server takes the login "uid@1@name@secret" (answering "200 OK"), then
// messages framed as MsgBase does (10-byte head: body length and protocol id as big-endian int32, two
// reserved bytes; protobuf bodies): the cast password (1), answered by pc_enter_miracast_resp (2);
// heartbeats (3); a leave (5). Once the password is right it plays the casting device's ride: a
// send_miracast_data_message (4) each second of RideSeconds, then the device goes silent for
// SilenceSeconds, then ends the cast (5) and, if HangUpAtEnd, closes the connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Google.Protobuf;

namespace Servers
{
	public sealed class LoginStandIn : IDisposable
	{
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		public LoginStandIn(GameStandIn game)
		{
			listener.Start();
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						using (TcpClient client = listener.AcceptTcpClient())
						{
							NetworkStream stream = client.GetStream();
							var buffer = new byte[256];
							string uid = Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
							string answer = "127.0.0.1@" + game.Port + "@" + GameStandIn.Name + "@" + game.Admit(uid);
							byte[] data = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(answer)));
							stream.Write(data, 0, data.Length);
							Thread.Sleep(100);
						}
					}
				}
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is IOException) { }
			}) { IsBackground = true }.Start();
		}

		public void Dispose() { listener.Stop(); }
	}

	public sealed class GameStandIn : IDisposable
	{
		public const string Name = "cast1";
		const int PasswordReq = 1, PasswordResp = 2, HeartbeatReq = 3, DataMessage = 4, Quit = 5;
		const string Style = "[base,ff112233,ff445566,zb,1,red,1,black,1,blue,1,pink,1,red,1,white,1,blue]";
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		readonly Dictionary<string, string> secrets = new Dictionary<string, string>();
		readonly List<string> received = new List<string>();

		/// <summary>The code the casting device shows, and the race scene (asset id) it rides.</summary>
		public string Code;
		public int AssetId = 5, RideSeconds = 8, SilenceSeconds = 5;
		/// <summary>Whether the server closes the connection once it has ended the cast.</summary>
		public bool HangUpAtEnd;
		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
		/// <summary>What the PCs sent: "login ...", "password 1234", "heartbeat 1", "leave".</summary>
		public List<string> Received { get { lock (received) return new List<string>(received); } }

		public GameStandIn(string code)
		{
			Code = code;
			listener.Start();
			new Thread(() =>
			{
				try { while (true) { TcpClient client = listener.AcceptTcpClient(); new Thread(() => Serve(client)) { IsBackground = true }.Start(); } }
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
			}) { IsBackground = true }.Start();
		}

		/// <summary>The secret a PC logs in with, handed out by the login server.</summary>
		public string Admit(string uid)
		{
			lock (secrets) return secrets[uid] = Guid.NewGuid().ToString("N");
		}

		void Log(string what) { lock (received) received.Add(what); }

		void Serve(TcpClient client)
		{
			using (client)
			{
				NetworkStream stream = client.GetStream();
				var cast = new Cast { Stream = stream };
				try
				{
					var buffer = new byte[256];
					string login = Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
					Log("login " + login);
					string[] parts = login.Split('@');
					string secret;
					lock (secrets) secrets.TryGetValue(parts[0], out secret);
					bool admitted = parts.Length == 4 && parts[1] == "1" && parts[2] == Name && parts[3] == secret;
					cast.Write(Encoding.UTF8.GetBytes(admitted ? "200 OK" : "401 not admitted"));
					if (!admitted)
						return;
					while (true)
					{
						byte[] head = ReadExactly(stream, 10);
						byte[] body = ReadExactly(stream, ReadInt(head, 0));
						var input = new CodedInputStream(body);
						int value = input.ReadTag() == 8 ? input.ReadInt32() : 0; // field 1, an int32
						switch (ReadInt(head, 4))
						{
							case PasswordReq:
								string code = value.ToString("D4");
								Log("password " + code);
								bool right = code == Code;
								cast.Send(PasswordResp, Message(w => { w(1, right ? 1 : 0); }, 2, right ? "ok" : "wrong password"));
								if (right && !cast.Playing)
								{
									cast.Playing = true;
									new Thread(() => Play(cast, value)) { IsBackground = true }.Start();
								}
								break;
							case HeartbeatReq:
								Log("heartbeat " + value);
								break;
							case Quit:
								Log("leave");
								cast.Playing = false;
								return;
						}
					}
				}
				catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { }
				finally { cast.Playing = false; }
			}
		}

		sealed class Cast
		{
			public NetworkStream Stream;
			public volatile bool Playing;
			public void Write(byte[] data) { lock (this) Stream.Write(data, 0, data.Length); }
			public void Send(int id, byte[] body)
			{
				var head = new byte[10];
				WriteInt(head, 0, body.Length);
				WriteInt(head, 4, id);
				Write(head.Concat(body).ToArray());
			}
		}

		/// <summary>
		/// The casting device's ride: the user ("self") at 30 km/h on a 3 % climb, Ann 20 m ahead at 24 km/h,
		/// Bob 10 m behind at 36 km/h; each second the data of the ride so far.
		/// </summary>
		void Play(Cast cast, int password)
		{
			try
			{
				for (int t = 0; t < RideSeconds && cast.Playing; t++)
				{
					Thread.Sleep(1000);
					Func<string, string, double, double, string> rider = (name, id, startMetres, kmh) => string.Join("#", name, id,
						((startMetres + kmh / 3.6 * t) / 1000).ToString("0.####", CultureInfo.InvariantCulture), "0", "CN", kmh.ToString(CultureInfo.InvariantCulture),
						"0", "150", "0", t.ToString(), "85", "1", Style);
					string data = "rid@@@brs@@@" + string.Join("&", rider("me", "self", 0, 30), rider("Ann", "7", 20, 24), rider("Bob", "8", -10, 36)) + "@@@brs@@@";
					cast.Send(DataMessage, Message(w =>
					{
						w(1, password); w(2, AssetId); w(4, t); w(6, 85); w(9, 110 + t); w(14, 150); w(15, 2);
					}, 3, data, 5, 3.0, 11, 30.0, 13, 30 / 3.6 * t / 1000));
				}
				for (int s = 0; s < SilenceSeconds * 10 && cast.Playing; s++)
					Thread.Sleep(100);
				if (cast.Playing)
					cast.Send(Quit, Message(w => w(1, password)));
				if (HangUpAtEnd)
					cast.Stream.Close();
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
		}

		/// <summary>A protobuf body: int32 fields by the writer, then pairs of field number and string or double value.</summary>
		static byte[] Message(Action<Action<int, int>> ints, params object[] fields)
		{
			var memory = new MemoryStream();
			var output = new CodedOutputStream(memory);
			ints((number, value) => { output.WriteTag(number, WireFormat.WireType.Varint); output.WriteInt32(value); });
			for (int i = 0; i < fields.Length; i += 2)
			{
				if (fields[i + 1] is string text) { output.WriteTag((int)fields[i], WireFormat.WireType.LengthDelimited); output.WriteString(text); }
				else { output.WriteTag((int)fields[i], WireFormat.WireType.Fixed64); output.WriteDouble((double)fields[i + 1]); }
			}
			output.Flush();
			return memory.ToArray();
		}

		static byte[] ReadExactly(Stream stream, int count)
		{
			var data = new byte[count];
			for (int read = 0; read < count; )
			{
				int n = stream.Read(data, read, count - read);
				if (n <= 0) throw new IOException("closed");
				read += n;
			}
			return data;
		}

		static void WriteInt(byte[] data, int at, int value) { for (int i = 0; i < 4; i++) data[at + i] = (byte)(value >> (24 - 8 * i)); }
		static int ReadInt(byte[] data, int at) { return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]; }

		public void Dispose() { listener.Stop(); }
	}
}
