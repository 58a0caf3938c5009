using System;
using System.Linq;
using Host;
using Servers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	/// <summary>PC cast mode, started as ./start PC_Start does, on the version, login and game server stand-ins (frames in real time).</summary>
	public sealed class PcModeTests : IDisposable
	{
		GameRun run;
		readonly GameStandIn game = GameRun.Servers.Game;

		public PcModeTests()
		{
			Environment.SetEnvironmentVariable("STANDIN_LOGIN_PORT", GameRun.Servers.Login.Port.ToString());
			PlayerPrefs.DeleteKey("password");
			PlayerPrefs.DeleteKey("socketIndex");
			// PC mode's app starts at PC_Start, not through the loading scene that resets these after other tests' modes.
			Global.isRopeSkippingMode = Global.isRecorderMode = false;
			game.Code = "4071";
			game.RideSeconds = 4;
			game.SilenceSeconds = 4;
			run = new GameRun(SceneSetups.PcStart);
		}

		public void Dispose()
		{
			SocketManager.instance.ResetSockets();
			Global.isPCMode = false;
			VersionApi.Newest = "1.0";
			game.HangUpAtEnd = false;
			run.Dispose();
		}

		/// <summary>Runs frames until the condition holds, for at most that long.</summary>
		void Until(Func<bool> condition, float seconds = 10)
		{
			for (float waited = 0; !condition() && waited < seconds; waited += 0.1f)
				run.Do("wait 0.1");
			Assert.True(condition());
		}

		static bool Shown(string path) => EngineHost.Find(path).activeInHierarchy;

		void Type(string code) { foreach (char digit in code) run.Do("key Alpha" + digit); run.Do("key Return"); }

		[Fact]
		public void CastCodeConnectsAndTheCastRideFeedsTheRace()
		{
			Until(() => Shown("PCUIManager/PasswordPanel"));
			Assert.Contains(GameRun.Servers.Http.Received, r => r.Path == "/api/pc/version" && r["version"] == "1.0");

			Type("1234");
			Until(() => run.Do("show PCUIManager/PasswordPanel/Status").Contains("连接密码无效"));
			for (int i = 0; i < 4; i++) run.Do("key Backspace");
			Type("4071");
			Until(() => Shown("PCUIManager/SuccessPanel"));

			// The first cast message loads its scene (asset 5) behind the loading panel with its preview.
			Until(() => SceneManager.GetActiveScene().name == "Scenes5");
			Assert.Equal("Scenes5", EngineHost.Find("PCUIManager/BGImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
			Until(() => GameObject.Find("CharacterContainer/Rider-0-8") != null);
			Vector3 start = GameRun.Position("me");
			run.Do("wait 2");
			Assert.True(GameRun.Position("me").x - start.x > 5);
			string dashboard = run.Do("show Game/Canvas/GameUIManager");
			Assert.Contains("Speed: 30.0", dashboard);
			Assert.Contains("Near: 附近(2)", dashboard);
			Assert.Contains("SlopeTitle: 上坡", dashboard);
			run.Do("key Escape");
			Assert.True(Shown("Game/Canvas/GameUIManager/QuitPanel"));
			run.Do("click Game/Canvas/GameUIManager/QuitPanel/Back");

			// The ride ends: the warning flashes after 3 s of silence, then the server's quit leaves for PC_Void.
			Until(() => run.Do("show Game/Canvas/OffLineWarning").Contains("image: shown"));
			Until(() => run.Flutter.Contains("EnterScene:PC_Void"));
			Assert.True(Shown("PCUIManager/SuccessPanel"));
			Until(() => game.Received.Contains("heartbeat 1"));
			var received = game.Received;
			Assert.Contains(received, r => r.StartsWith("login ") && r.EndsWith("@1@cast1@" + SocketManager.instance.gameServerLoginInfo.secret));
			Assert.True(received.IndexOf("password 1234") < received.IndexOf("password 4071"));
		}

		[Fact]
		public void QuitInTheRideLeavesTheCastForTheNextCode()
		{
			Until(() => Shown("PCUIManager/PasswordPanel"));
			Type("4071");
			Until(() => GameObject.Find("CharacterContainer/Rider-0-8") != null);
			int leaves = game.Received.Count(r => r == "leave");
			run.Do("key Escape", "click Game/Canvas/GameUIManager/QuitPanel/Quit");
			Assert.True(Shown("PCUIManager/PasswordPanel"));
			Assert.Contains("EnterScene:PC_Void", run.Flutter);
			Until(() => game.Received.Count(r => r == "leave") > leaves, 2);

			Type("4071");
			Until(() => run.Flutter.Count(m => m == "EnterScene:Scenes5") == 2);
		}

		[Fact]
		public void TheServerHangingUpAtTheEndClosesTheGameSocket()
		{
			game.HangUpAtEnd = true;
			Until(() => Shown("PCUIManager/PasswordPanel"));
			Type("4071");
			Until(() => run.Flutter.Contains("EnterScene:PC_Void"), 15);
			Until(() => PCModeManager.instance._GameServerSocketStatus == GameServerSocketStatus.Unconnet, 2);
		}

		[Fact]
		public void NewerVersionOffersTheUpgrade()
		{
			Dispose();
			// A three-part version, compared part by part.
			VersionApi.Newest = "1.0.1";
			VersionApi.Description = "faster";
			run = new GameRun(SceneSetups.PcStart);
			Until(() => Shown("PCUIManager/VersionUpgradePanel"));
			Assert.Contains("Description: faster", run.Do("show PCUIManager/VersionUpgradePanel"));
		}

		[Fact]
		public void ShortCodeIsRefusedWithoutAskingTheServers()
		{
			Until(() => Shown("PCUIManager/PasswordPanel"));
			int sent = game.Received.Count(r => r.StartsWith("password"));
			run.Do("key Alpha4", "key Alpha0", "key Alpha7", "key Return", "wait 0.5");
			Assert.Contains("Status: 连接密码无效", run.Do("show PCUIManager/PasswordPanel"));
			Assert.Equal(sent, game.Received.Count(r => r.StartsWith("password")));
		}

		[Fact]
		public void ControlShiftFunctionKeysSwitchTheLoginServer()
		{
			run.Do("key LeftControl+LeftShift+F3");
			Assert.Equal(3, PlayerPrefs.GetInt("socketIndex"));
			Assert.Contains("ServerIndex: 3", run.Do("show PCUIManager"));
		}
	}
}
