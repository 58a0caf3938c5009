using System.Linq;
using System.Net;
using Servers;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TugOfWarTests
	{
		const string Style = "[base,ff112233,ff445566,zb,1,red,1,black,1,blue,1,pink,1,red,1,white,1,blue]";

		/// <summary>A reading: id#name#avatar#sex#cc#pow#bpm#money#timeStamp#roleStyleInfo.</summary>
		static string Info(string who, int id, string name, int pow)
		{
			return "OperationsManager " + who + " " + string.Join("#", id, name, "http://avatar.cdn.example/avatar.png", 0, "CN", pow, 90, 500, 1, Style);
		}

		/// <summary>The match scene with Flutter's answers (room 12, that password, that ticket) and the user's first reading.</summary>
		static GameRun Open(int password = 0, int gold = 100)
		{
			MessageCenter.Instance.Clear();
			var run = new GameRun();
			run.Do("ScenesManager LoadScene MiniGame_BH Export", "OperationsManager Get_Token T", "OperationsManager GetFlutter_Ambient 0",
				"OperationsManager GetFlutter_Room_Id 12", "OperationsManager GetFlutter_Room_Password " + password, "OperationsManager GetGold " + gold,
				Info("selfInfo", 7, "me", 0));
			return run;
		}

		static HttpRequest Posted(string what) => GameRun.Servers.Http.Received.Last(r => r.Path == "/api/tugofwar/tugofwar/" + what);

		static float Z(string path) => GameObject.Find(path).transform.localPosition.z;

		/// <summary>Waits, on the wall clock as the tug's frames run, until the matching screen gives way to the match (a robot comes after 10 to 14 s).</summary>
		static void AwaitMatch(GameRun run)
		{
			for (int i = 0; i < 50 && GameObject.Find("Canvas/Loading"); i++)
				run.Do("wait 0.5");
		}

		[Fact]
		public void TheStrongerUserPushesTheRobotIntoTheWaterWinsAndPlaysAgain()
		{
			using (var run = Open())
			{
				AwaitMatch(run);
				Assert.Equal("1", Posted("matching")["is_robot"]);
				Assert.Contains(OperationsManager.instance.otherinfo.name, new[] { "Robo Rex", "Hopper", "Springer" });
				Assert.NotNull(GameManager_Start.instance.otherDress);
				for (int t = 0; t < 10; t++)
					run.Do(Info("selfInfo", 7, "me", 800), "wait 1");
				Assert.True(Z("Belt/Self") > -1 && GameObject.Find("Belt/Other").transform.localPosition.y <= -0.3f);
				Assert.Null(GameObject.Find("Rope/RopeLink 5"));
				Assert.Contains("BigSplash: active", run.Do("show Belt/BigSplash"));
				Assert.True(GameObject.Find("QiQiu").transform.position.y > 3);
				Assert.Equal("Self", Camera.main.GetComponent<RotateAround>().CenObj.name);

				run.Do("wait 3");
				Assert.Equal("OpperId:-1", run.Flutter.Last());
				var result = Posted("uphistory");
				Assert.Equal(new[] { "1", "800" }, new[] { result["win"], result["max_ftp"] });
				// The mean of the readings: their sum over the match's whole wall-clock seconds, one reading more or less.
				int seconds = int.Parse(result["endtime"]) - int.Parse(result["starttime"]);
				Assert.InRange(int.Parse(result["ave_ftp"]), 800 * (seconds - 1) / seconds, 800 * (seconds + 1) / seconds);
				Assert.Contains("Gold: 金币奖励 +100", run.Do("show Canvas/Win"));

				run.Do("click Canvas/Win/Again", "wait 1", Info("selfInfo", 7, "me", 0), "wait 0.1");
				Assert.Contains("SelfName: me", run.Do("show Canvas/Loading"));
				Assert.Equal(3, Z("Belt/Other"), 0);
			}
		}

		[Fact]
		public void AFriendInAPasswordRoomIsStrongerAndTheShortMoneyEndsTheGame()
		{
			using (var run = Open(password: 66, gold: 5000))
			{
				run.Do("wait 2");
				using (var client = new WebClient())
				{
					client.Headers["authorization"] = "Bearer F";
					client.Headers["Content-Type"] = "application/x-www-form-urlencoded";
					client.UploadString("http://test.tugapi.example/api/tugofwar/tugofwar/matching", "match_id=0&room_id=12&is_robot=0&password=66");
				}
				run.Do("wait 1", Info("userInfo", 2001, "Ann", 0), "wait 1.5");
				Assert.Contains(run.Flutter, m => m.StartsWith("OpperId:10"));
				for (int t = 0; t < 12; t++)
					run.Do(Info("selfInfo", 7, "me", 100), Info("userInfo", 2001, "Ann", 310), "wait 1");
				run.Do("wait 3");
				Assert.Contains("slope:3", run.Flutter);
				Assert.Equal("66", Posted("setPasswordMatchingHeartbeat")["password"]);

				Assert.Equal("-1", Posted("uphistory")["win"]);
				Assert.Contains("Gold: 金币         -100", run.Do("show Canvas/Lose"));
				Assert.Equal(new Vector3(0, 6, -12), Camera.main.transform.position);
				run.Do("click Canvas/Lose/Again");
				Assert.Contains("MoneyShort: 金币不足", run.Do("show Canvas/Lose/Again"));
				run.Do("wait 2");
				Assert.Equal("Quit_Tug", run.Flutter.Last());
				// A lost network with a user opponent (no robot) throws nothing.
				int errors = run.Logs.Count(l => l.StartsWith("Exception"));
				run.Do("OperationsManager networkChange ConnectivityResult.none");
				Assert.Equal(errors, run.Logs.Count(l => l.StartsWith("Exception")));
			}
		}

		[Fact]
		public void ALostNetworkStopsTheRobotAndEndsTheGame()
		{
			using (var run = Open())
			{
				AwaitMatch(run);
				run.Do("OperationsManager networkChange ConnectivityResult.none");
				Assert.False(OperationsManager.instance.IsInvoking("RobotChangMsg"));
				run.Do("wait 2");
				Assert.Contains("Frame: active", run.Do("show Canvas/Frame"));
				Assert.DoesNotContain("Quit_Tug", run.Flutter);
				run.Do("wait 1.5");
				Assert.Contains("Quit_Tug", run.Flutter);
			}
		}
	}
}
