using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RunningRaceTests
	{
		/// <summary>One runner record: na#id#di#se#cc#sp#sweat#ti#runType#tag#bodyType#topID#topColorID#bottomID#bottomColorID#hairID#hairColorID#socksID#shoesID.</summary>
		static string Runner(string name, string id, double metres, int kmh, string se = "0", string style = "zb#2#5#1#7#3#2#1#1")
		{
			return string.Join("#", name, id, (metres / 1000).ToString("0.####", CultureInfo.InvariantCulture), se, "CN",
				kmh.ToString(), "0", "0", "0", "1", style);
		}

		static string Rider(string name, string id, double metres, int kmh)
		{
			return string.Join("#", name, id, (metres / 1000).ToString("0.####", CultureInfo.InvariantCulture), "0", "DE", kmh.ToString(),
				"0", "100", "0", "0", "70", "2", "[trek,ff778899,ffaabbcc,jp,3,pink,2,brown,1,grey,1,yellow,1,green,1,black,1,red]");
		}

		static string Push(string runners, string riders = "")
		{
			return "GameManager UpdateRunAndRid run@@@brs@@@" + runners + "@@@brs@@@" + riders;
		}

		[Fact]
		public void RunnersAppearDressedAdvanceAndOvertakesAreCounted()
		{
			using (var run = GameRun.StartRace())
			{
				// The player runs 3 m/s from the start; Anna starts 6 m ahead at 1.5 m/s.
				Vector3 playerAt2 = Vector3.zero;
				for (int t = 0; t <= 10; t++)
				{
					run.Do(Push(Runner("me", "self", 3 * t, t == 0 ? 0 : 10) + "&" + Runner("Anna", "7", 6 + 1.5 * t, t == 0 ? 0 : 5, "1", "jp#6#8#4#1#1#4#1#1")), "wait 1");
					if (t == 2) playerAt2 = GameRun.Position("me");
				}

				Assert.InRange(Vector3.Distance(playerAt2, GameRun.Position("me")), 20f, 28f);
				Assert.Contains("Name: Anna", run.Do("show CharacterContainer/Runner-1-7"));
				var top = GameObject.Find("CharacterContainer/Runner-1-7/Runner_Root/top").GetComponent<SkinnedMeshRenderer>();
				Assert.Equal("runner1_jp_top6_lod1", top.sharedMesh.name);
				Assert.Equal("red", top.materials.Single(m => m.name.Contains("top")).mainTexture.name);

				run.Do("GameManager GetStar x");
				Assert.Equal("Overtake:1", run.Flutter.Last());
			}
		}

		[Fact]
		public void ARunnerWhoseRecordStopsReturnsToThePoolAndCountsNoMore()
		{
			using (var run = GameRun.StartRace())
			{
				run.Do(Push(Runner("me", "self", 0, 0) + "&" + Runner("Dan", "10", 20, 0)), "wait 1");
				for (int t = 1; t <= 2; t++)
					run.Do(Push(Runner("me", "self", 3 * t, 10) + "&" + Runner("Dan", "10", 20 + 2.5 * t, 9)), "wait 1");
				for (int t = 3; t <= 14; t++)
					run.Do(Push(Runner("me", "self", 3 * t, 10)), "wait 1");

				Assert.Contains("inactive", run.Do("show CharacterContainer/Runner-0-10"));
				run.Do("GameManager GetStar x");
				Assert.Equal("Overtake:0", run.Flutter.Last());
			}
		}

		[Fact]
		public void ARunnerAlreadyMovingAtItsFirstRecordKeepsUpWithItsDistance()
		{
			using (var run = GameRun.StartRace())
			{
				for (int t = 0; t <= 8; t++)
					run.Do(Push(Runner("me", "self", 3 * t, 10)), "wait 1");

				Assert.True(Vector3.Distance(GameManager.instance.GetTargetPoint(24), GameRun.Position("me")) < 5f);
			}
		}

		[Fact]
		public void RidersAndRunnersMoveInOneMixedPush()
		{
			using (var run = GameRun.StartRace())
			{
				run.Do(Push(Runner("me", "self", 0, 0), Rider("Rolf", "22", 20, 0)), "wait 1");
				for (int t = 1; t <= 4; t++)
					run.Do(Push(Runner("me", "self", 3 * t, 10), Rider("Rolf", "22", 20 + 7 * t, 25)), "wait 1");
				Vector3 player = GameRun.Position("me"), rider = GameRun.Position("CharacterContainer/Rider-0-22");
				run.Do(Push(Runner("me", "self", 15, 10), Rider("Rolf", "22", 55, 25)), "wait 1");

				Assert.True(Vector3.Distance(player, GameRun.Position("me")) > 1.5f);
				Assert.True(Vector3.Distance(rider, GameRun.Position("CharacterContainer/Rider-0-22")) > 4f);

				// Once the riders' block comes empty, its riders leave too.
				run.Do(Push(Runner("me", "self", 18, 10)), "wait 2");
				Assert.Null(GameObject.Find("CharacterContainer/Rider-0-22"));
			}
		}
	}
}
