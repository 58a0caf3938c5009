using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Host;
using Servers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Drives the program in process as ./start does, recording what it prints and logs.</summary>
	public sealed class GameRun : IDisposable
	{
		readonly StringWriter output = new StringWriter();
		readonly HostSession session;
		public readonly List<string> Logs = new List<string>();

		/// <summary>The server stand-ins, started once on free ports; the game reaches the HTTP one as its proxy.</summary>
		public static readonly StandIns Servers = StartServers();

		static StandIns StartServers()
		{
			var servers = new StandIns(0);
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + servers.Http.Port);
			return servers;
		}

		public GameRun(string launchScene = HostSession.LaunchScene)
		{
			GC.KeepAlive(Servers);
			EngineHost.LogMessage += OnLog;
			session = new HostSession(output, launchScene);
		}

		/// <summary>A run in the race scene, as Flutter opens it.</summary>
		public static GameRun StartRace()
		{
			var run = new GameRun();
			run.Do("ScenesManager LoadScene Scenes5", "wait 1");
			return run;
		}

		public static Vector3 Position(string path) { return GameObject.Find(path).transform.position; }

		void OnLog(LogType type, string text) { Logs.Add(type + ": " + text); }

		public List<string> Flutter { get { return session.FlutterMessages; } }

		/// <summary>Runs the command lines; returns what they printed.</summary>
		public string Do(params string[] lines)
		{
			int start = output.GetStringBuilder().Length;
			foreach (string line in lines)
				Assert.True(session.Execute(line), line);
			return output.ToString().Substring(start);
		}

		/// <summary>Messages to Flutter from the index on.</summary>
		public List<string> FlutterFrom(int index) { return Flutter.Skip(index).ToList(); }

		public void Dispose()
		{
			session.Dispose();
			EngineHost.LogMessage -= OnLog;
		}
	}
}
