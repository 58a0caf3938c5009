// Stand-ins for the game's servers, started together: by ./start as their own process (Program), by the
// tests in process. Each job's server part registers itself in Start.
using System;

namespace Servers
{
	public sealed class StandIns : IDisposable
	{
		public readonly HttpStandIn Http;

		/// <summary>Starts every stand-in on 127.0.0.1; port 0 takes a free port.</summary>
		public StandIns(int httpPort)
		{
			Http = new HttpStandIn(httpPort);
			JumpApi.Register(Http);
			TugApi.Register(Http);
			Avatars.Register(Http);
		}

		public void Dispose()
		{
			Http.Dispose();
		}
	}

	public static class Program
	{
		/// <summary>Runs the stand-ins on free ports until the process is ended; prints NAME=PORT lines, then "ready".</summary>
		public static void Main()
		{
			var standIns = new StandIns(0);
			Console.WriteLine("STANDIN_HTTP_PORT=" + standIns.Http.Port);
			Console.WriteLine("ready");
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}
}
