using System;
using System.Linq;
using System.Net;
using Servers;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class JumpPkTests
	{
		const string Style = "[base,ff112233,ff445566,zb,1,red,1,black,1,blue,1,pink,1,red,1,white,1,blue]";
		const string Avatar = "http://avatar.cdn.example/avatar.png";

		/// <summary>A reading: id#name#avatar#sex#cc#pow#bpm#money#timeStamp#JumpInfo#JumpTime#roleStyleInfo.</summary>
		static string Info(string who, int id, string name, int pow, string jump = "")
		{
			// Example: Info("selfInfo", 7, "me", 300) gives "GameManagerJump selfInfo
			// 7#me#<avatar>#0#CN#300#90#500#1##0#<style>", with an empty jump field.
			return "GameManagerJump " + who + " " + string.Join("#", id, name, Avatar, 0, "CN", pow, 90, 500, 1, jump, 0, Style);
		}

		/// <summary>The match scene with Flutter's answers and the user's first reading (in a fresh message centre, as a new app has).</summary>
		static GameRun Open(int room = 12)
		{
			MessageCenter.Instance.Clear();
			var run = new GameRun();
			// The self reading goes last, after the token, room, ambient and gold commands, and it
			// sends pow 0 so that nothing charges yet.
			run.Do("ScenesManager LoadScene Take_A_Jump", "GameManagerJump Get_Token T", "GameManagerJump GetRoom_ID " + room,
				"GameManagerJump GetFlutter_Ambient 0", "GameManagerJump GetGold 100", Info("selfInfo", 7, "me", 0));
			return run;
		}

		/// <summary>Another user asks the match server for a match in the room; its answer.</summary>
		static string OtherUserAsks(int room = 12)
		{
			using (var client = new WebClient())
			{
				// Bearer B keeps this asker apart from the game's own requests, which carry token
				// T.
				client.Headers["authorization"] = "Bearer B";
				client.Headers["Content-Type"] = "application/x-www-form-urlencoded";
				return client.UploadString("http://test.jumpgame.example/api/hop/hop/matching", "match_id=0&room_id=" + room + "&num=10&is_robot=0");
			}
		}

		static float X(string path) => GameObject.Find(path).transform.position.x;

		/// <summary>Charges for the whole seconds that carry the jumper from its platform to the next one (1.5 m a second), then lets go.</summary>
		static int JumpToNext(GameRun run, int from)
		{
			// A gap of 6 m gives 4, so three pow-300 readings a second apart are followed by a
			// pow-0 release and 5 s for the landing.
			int seconds = Mathf.RoundToInt((X("PointList/Point" + (from + 1)) - X("PointList/Point" + from)) / 1.5f);
			for (int i = 1; i < seconds; i++) run.Do(Info("selfInfo", 7, "me", 300), "wait 1");
			run.Do(Info("selfInfo", 7, "me", 0), "wait 5");
			return seconds;
		}

		/// <summary>
		/// Last() picks this run's post, because earlier tests' requests stay in the list.
		/// </summary>
		static HttpRequest Posted(string path) => GameRun.Servers.Http.Received.Last(r => r.Path == path);

		/// <summary>Matched with another user (Ann), through the matching screen and the countdown to the race.</summary>
		static GameRun UserMatch(string name = "Ann")
		{
			var run = Open();
			run.Do("wait 2");
			OtherUserAsks();
			// Ann's first reading comes after the match server has paired the two askers; the 0.5
			// s wait leaves the countdown still running.
			run.Do("wait 1", Info("userInfo", 2001, name, 0), "wait 0.5");
			return run;
		}

		[Fact]
		public void AUserMatchIsPlayedToTheEndOfTimeAndReported()
		{
			using (var run = UserMatch())
			{
				Assert.Contains(run.Flutter, m => m.StartsWith("OpperId:100"));
				string loading = run.Do("show Canvas/Loading");
				Assert.Contains("SelfName: me", loading);
				Assert.Contains("OtherName: Ann", loading);
				// Ann's readings a second apart: the one before the race starts is still live on her card.
				run.Do(Info("userInfo", 2001, "Ann", 150), "wait 1", Info("userInfo", 2001, "Ann", 150), "wait 11");
				// After the countdown and these waits, the clock shows 04:5x.
				Assert.Contains("Time: 04:5", run.Do("show Canvas/Jump_Panel/Time"));
				Assert.Contains("Pow: 150", run.Do("show Canvas/Jump_Panel/Other_UI"));

				int seconds = JumpToNext(run, 0);
				// Distinct keeps the order of first occurrence, so this also checks the order:
				// charge, release with the charge seconds, then landing on platform 1.
				Assert.Equal(new[] { "JumpInfo:ChangType", "JumpInfo:ChangMSG." + seconds, "JumpInfo:ChangDivNum.1" }, run.Flutter.Where(m => m.StartsWith("JumpInfo:")).Distinct());
				// A precision of 0 compares the positions rounded to whole units.
				Assert.Equal(X("PointList/Point1"), X("SelfPoint/Self_Player(Clone)"), 0);
				Assert.Contains("Num: 2", run.Do("show Canvas/Jump_Panel/Distance/BluePoint"));

				// This waits past the end of the clock. The user, on one platform to Ann's none,
				// is reported as the winner.
				run.Do("wait 300");
				var result = Posted("/api/hop/hop/uphistory");
				Assert.Equal(new[] { "1", "Ann", "2001" }, new[] { result["win"], result["opp_nickname"], result["opp_uid"] });
				// The reported time must equal endtime minus starttime.
				Assert.Equal(int.Parse(result["endtime"]) - int.Parse(result["starttime"]), int.Parse(result["time"]));
				Assert.InRange(int.Parse(result["time"]), 0, 600);
				Assert.Equal("OpperId:-1", run.Flutter.Last());
				string panel = run.Do("show Canvas/WinPanel");
				Assert.Contains("SelfPlatforms: 1", panel);
				Assert.Contains("SelfMoney: +100", panel);
				Assert.Contains("OtherName: Ann", panel);
				run.Do("click Canvas/WinPanel/QuitBtn");
				Assert.Equal("Quit_Tug", run.Flutter.Last());
			}
		}

		[Fact]
		public void AShortJumpSplashesAndTheOpponentReachingTheEndWins()
		{
			using (var run = UserMatch())
			{
				// A single second of charge is too short to reach Point1, so the jumper lands in
				// the water and goes back to Point0.
				run.Do("wait 12", Info("selfInfo", 7, "me", 300), "wait 1", Info("selfInfo", 7, "me", 0), "wait 1.5");
				Assert.Contains("Water_Flower: active", run.Do("show Water_Flower"));
				run.Do("wait 1.5");
				Assert.Equal(X("PointList/Point0"), X("SelfPoint/Self_Player(Clone)"), 0);
				Assert.DoesNotContain(run.Flutter, m => m.StartsWith("JumpInfo:ChangDivNum"));

				// PointList (1) is the rival's route, and its child count is the platform that
				// finishes it.
				int platforms = GameObject.Find("PointList (1)").transform.childCount;
				run.Do(Info("userInfo", 2001, "Ann", 0, "ChangDivNum.3"));
				// The panel shows the platform number plus one: 3 gives 4, as 1 gave 2 on the blue
				// side.
				Assert.Contains("Num: 4", run.Do("show Canvas/Jump_Panel/Distance/RedPoint"));
				// When the rival reports the last platform, the result is posted at once as a loss
				// (win -1).
				run.Do(Info("userInfo", 2001, "Ann", 0, "ChangDivNum." + platforms), "wait 0.5");
				Assert.Equal("-1", Posted("/api/hop/hop/uphistory")["win"]);
				Assert.Contains("OtherPlatforms: " + platforms, run.Do("show Canvas/LosePanel"));
				Assert.Equal("OpperId:-1", run.Flutter.Last());
			}
		}

		[Fact]
		public void TheUserReachingTheEndStopsTheClockAndLeavesTheResultToTheHost()
		{
			// Dao's route with me has 13 points, more than the scene's own routes, whose count the game asks for.
			using (var run = UserMatch("Dao"))
			{
				run.Do("wait 12");
				int platforms = GameObject.Find("PointList").transform.childCount;
				for (int i = 0; i < platforms - 1; i++) JumpToNext(run, i);
				// The final leg runs from 4.1 units above the last point to EndDiv and is timed at
				// the same 1.5 m a second.
				Vector3 last = GameObject.Find("PointList/Point" + (platforms - 1)).transform.position + Vector3.up * 4.1f;
				int seconds = Mathf.RoundToInt(Vector3.Distance(last, GameObject.Find("EndDiv").transform.position) / 1.5f);
				for (int i = 1; i < seconds; i++) run.Do(Info("selfInfo", 7, "me", 300), "wait 1");
				run.Do(Info("selfInfo", 7, "me", 0), "wait 3");

				// Reaching the end stops play. The result is posted only after the host sends
				// GameResult.
				Assert.Equal("JumpInfo:ChangDivNum." + platforms, run.Flutter.Last());
				Assert.False(GameManagerJump.instance.isplay);
				run.Do("GameManagerJump GameResult", "wait 0.1");
				Assert.Equal("1", Posted("/api/hop/hop/uphistory")["win"]);
				Assert.Contains("SelfPlatforms: " + platforms, run.Do("show Canvas/WinPanel"));
			}
		}

		[Fact]
		public void TheRivalReachingTheEndIsNotReportedAsTheUser()
		{
			using (var run = UserMatch("Dao"))
			{
				run.Do("wait 12");
				int platforms = GameObject.Find("PointList (1)").transform.childCount;
				for (int i = 0; i <= platforms - 1; i++)
				{
					Vector3 from = GameObject.Find("PointList (1)/Point" + i).transform.position + Vector3.up * 4.1f;
					// The last pass of the loop (i = platforms - 1) is the leap from the final
					// point to EndDiv.
					Vector3 to = i < platforms - 1 ? GameObject.Find("PointList (1)/Point" + (i + 1)).transform.position + Vector3.up * 4.1f : GameObject.Find("EndDiv").transform.position;
					int seconds = Mathf.RoundToInt(Vector3.Distance(from, to) / 1.5f);
					// The rival's jump arrives as a ChangType reading at pow 300 and then a
					// ChangMSG reading carrying the charge seconds.
					run.Do(Info("userInfo", 2001, "Dao", 300, "ChangType"), Info("userInfo", 2001, "Dao", 0, "ChangMSG." + seconds), "wait 5");
				}
				Assert.False(GameManagerJump.instance.isplay);
				// The game stops, but no ChangDivNum is sent, because those messages report only
				// the user's own landings.
				Assert.DoesNotContain(run.Flutter, m => m.StartsWith("JumpInfo:ChangDivNum"));
			}
		}

		[Fact]
		public void ALateTokenAndALateFirstReadingStillGiveOneMatchWithOneJumperEach()
		{
			MessageCenter.Instance.Clear();
			using (var run = new GameRun())
			{
				// The token comes 2 s after the room, and the first reading comes 26 s after that.
				run.Do("ScenesManager LoadScene Take_A_Jump", "GameManagerJump GetRoom_ID 15", "GameManagerJump GetFlutter_Ambient 0",
					"GameManagerJump GetGold 100", "wait 2", "GameManagerJump Get_Token T", "wait 26", Info("selfInfo", 7, "me", 0), "wait 2");
				Assert.Equal(1, GameObject.Find("OtherPoint").transform.childCount);
				Assert.Equal(1, GameObject.Find("SelfPoint").transform.childCount);
			}
		}

		[Fact]
		public void NoUserInTheRoomGivesARobotFromTheNameList()
		{
			// Counting first limits the check to requests made by this run.
			int before = GameRun.Servers.Http.Received.Count;
			using (var run = Open(13))
			{
				run.Do("wait 25");
				// Bearer T keeps only the game's own asks and leaves out those sent by
				// OtherUserAsks.
				var asked = GameRun.Servers.Http.Received.Skip(before).Where(r => r.Path == "/api/hop/hop/matching" && r.Headers["authorization"] == "Bearer T").ToList();
				Assert.Equal("1", asked.Last()["is_robot"]);
				// The game asks as a human between 10 and 20 times before it asks for a robot.
				Assert.InRange(asked.Count(r => r["is_robot"] == "0"), 10, 20);
				Assert.DoesNotContain(run.Flutter, m => m.StartsWith("OpperId:"));
				var robot = GameObject.Find("OtherPoint/Other_Player(Clone)").GetComponent<Player>();
				Assert.True(robot.isRobot);
				Assert.Contains(GameManagerJump.instance.otherinfo.name, new[] { "Robo Rex", "Hopper", "Springer" });
				Assert.Contains(GameManagerJump.instance.othericon.name, new[] { "Assembly", "Girl" });
				// Given a robot, the user has left the waiting list: the next asker in the room waits.
				Assert.Contains("\"opper\":{\"uid\":0,", OtherUserAsks(13));
			}
		}

		[Fact]
		public void AnEmptyReadingIsRefusedAndALostServerEndsTheGame()
		{
			using (var run = Open())
			{
				// A selfInfo command with no reading fails to parse, and the error reaches the log
				// and is not thrown.
				run.Do("GameManagerJump selfInfo");
				Assert.Contains(run.Logs, l => l.Contains("System.FormatException"));
				IWebProxy proxy = WebRequest.DefaultWebProxy;
				WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
				try { run.Do("wait 4"); }
				finally { WebRequest.DefaultWebProxy = proxy; }
				// After 4 s without the server, the game shows the frame and tells Flutter to
				// quit.
				Assert.Contains("Frame: active", run.Do("show Canvas/Frame"));
				Assert.Contains("Quit_Tug", run.Flutter);
			}
		}
	}
}
