// Stand-ins for the game's servers, started together: by ./start as their own process (Program), by the
// tests in process. Each job's server part registers itself in the constructor.
using System;

namespace Servers
{
	public sealed class StandIns : IDisposable
	{
		public readonly HttpStandIn Http;
		public readonly GameStandIn Game;
		public readonly LoginStandIn Login;

		/// <summary>Starts every stand-in on 127.0.0.1; port 0 takes a free port.</summary>
		public StandIns(int httpPort)
		{
			Http = new HttpStandIn(httpPort);
			GameApi.Register(Http);
			VersionApi.Register(Http);
			Game = new GameStandIn(Environment.GetEnvironmentVariable("STANDIN_CAST_CODE") ?? new Random().Next(10000).ToString("D4"));
			Login = new LoginStandIn(Game);
			JumpApi.Register(Http);
			TugApi.Register(Http);
			Avatars.Register(Http);
		}

		public void Dispose()
		{
			Http.Dispose();
			Login.Dispose();
			Game.Dispose();
		}
	}

	public static class Program
	{
		/// <summary>Runs the stand-ins on free ports until the process is ended; prints NAME=PORT lines, then "ready".</summary>
		public static void Main()
		{
			var standIns = new StandIns(0);
			Console.WriteLine("STANDIN_HTTP_PORT=" + standIns.Http.Port);
			Console.WriteLine("STANDIN_LOGIN_PORT=" + standIns.Login.Port);
			Console.Error.WriteLine("Servers: the casting device shows the code " + standIns.Game.Code);
			Console.WriteLine("ready");
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}
}
