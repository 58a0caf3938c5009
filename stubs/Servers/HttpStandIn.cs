// Stand-in for the game's HTTP hosts (jump, tug, RPG APIs, version check, avatars): one plain HTTP/1.1
// server on 127.0.0.1. The game reaches it through the standard http_proxy setting, so every host name
// in the code stays as it is; requests are routed by path alone and each one is kept in Received.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace Servers
{
	public sealed class HttpRequest
	{
		public string Method, Host, Path, ContentType;
		public byte[] Body = new byte[0];
		public NameValueCollection Query = new NameValueCollection(), Form = new NameValueCollection(), Headers = new NameValueCollection();

		public string BodyText => Encoding.UTF8.GetString(Body);
		/// <summary>A field of the posted form, else of the query string.</summary>
		public string this[string name] => Form[name] ?? Query[name];
	}

	public sealed class HttpResponse
	{
		public int Status = 200;
		public string ContentType = "application/json; charset=utf-8";
		public byte[] Body = new byte[0];

		public static HttpResponse Json(string json) => new HttpResponse { Body = Encoding.UTF8.GetBytes(json) };
		public static HttpResponse File(byte[] data, string contentType) => new HttpResponse { Body = data, ContentType = contentType };
		public static HttpResponse NotFound() => new HttpResponse { Status = 404, ContentType = "text/plain", Body = Encoding.UTF8.GetBytes("not found") };
	}

	public sealed class HttpStandIn : IDisposable
	{
		readonly TcpListener listener;
		readonly Dictionary<string, Func<HttpRequest, HttpResponse>> routes = new Dictionary<string, Func<HttpRequest, HttpResponse>>();
		readonly List<HttpRequest> received = new List<HttpRequest>();

		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		/// <summary>Every request so far, oldest first.</summary>
		public List<HttpRequest> Received { get { lock (received) return new List<HttpRequest>(received); } }

		public HttpStandIn(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(Accept) { IsBackground = true, Name = "HttpStandIn" }.Start();
		}

		/// <summary>Answers requests for this path (any host) with the handler; a path that begins with * answers every path that ends with the rest.</summary>
		public void Route(string path, Func<HttpRequest, HttpResponse> handler) { lock (routes) routes[path] = handler; }

		void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException) { } // stopped
			catch (ObjectDisposedException) { }
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try
				{
					HttpRequest request;
					while ((request = Read(stream)) != null)
					{
						lock (received) received.Add(request);
						Func<HttpRequest, HttpResponse> handler;
						lock (routes)
							if (!routes.TryGetValue(request.Path, out handler))
								handler = routes.FirstOrDefault(r => r.Key.StartsWith("*") && request.Path.EndsWith(r.Key.Substring(1))).Value;
						HttpResponse response;
						try { response = handler != null ? handler(request) : HttpResponse.NotFound(); }
						catch (Exception e) { response = new HttpResponse { Status = 500, ContentType = "text/plain", Body = Encoding.UTF8.GetBytes(e.Message) }; }
						Write(stream, response);
					}
				}
				catch (IOException) { } // the client went away
			}
		}

		static HttpRequest Read(Stream stream)
		{
			string line = ReadLine(stream);
			if (string.IsNullOrEmpty(line))
				return null;
			string[] parts = line.Split(' ');
			var request = new HttpRequest { Method = parts[0] };
			string target = parts[1];
			int length = 0;
			while (!string.IsNullOrEmpty(line = ReadLine(stream)))
			{
				int colon = line.IndexOf(':');
				string name = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
				request.Headers.Add(name, value);
				if (name.Equals("Host", StringComparison.OrdinalIgnoreCase)) request.Host = value;
				else if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) length = int.Parse(value);
				else if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = value;
			}
			// A proxy request names the whole URL; a direct one only the path.
			Uri uri = new Uri(target.StartsWith("/") ? "http://" + (request.Host ?? "localhost") + target : target);
			request.Host = uri.Host;
			request.Path = uri.AbsolutePath;
			request.Query = HttpUtility.ParseQueryString(uri.Query);
			request.Body = new byte[length];
			for (int read = 0; read < length; )
			{
				int n = stream.Read(request.Body, read, length - read);
				if (n <= 0) throw new IOException("body cut short");
				read += n;
			}
			if (request.ContentType != null && request.ContentType.StartsWith("application/x-www-form-urlencoded"))
				request.Form = HttpUtility.ParseQueryString(request.BodyText);
			return request;
		}

		static string ReadLine(Stream stream)
		{
			var line = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0 && b != '\n')
				if (b != '\r') line.Append((char)b);
			return b < 0 && line.Length == 0 ? null : line.ToString();
		}

		static void Write(Stream stream, HttpResponse response)
		{
			string head = "HTTP/1.1 " + response.Status + " " + (response.Status == 200 ? "OK" : "Error") + "\r\nContent-Type: " + response.ContentType
				+ "\r\nContent-Length: " + response.Body.Length + "\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes(head);
			stream.Write(headBytes, 0, headBytes.Length);
			stream.Write(response.Body, 0, response.Body.Length);
			stream.Flush();
		}

		public void Dispose() { listener.Stop(); }
	}
}
