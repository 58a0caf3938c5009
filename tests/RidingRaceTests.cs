using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RidingRaceTests
	{
		const string Style = "[base,ff112233,ff445566,zb,1,red,1,black,1,blue,1,pink,1,red,1,white,1,blue]";

		/// <summary>One rider record: na#id#di#se#cc#sp#isSwing#pow#sweat#ti#rpm#tag#style, di in km.</summary>
		static string Rider(string name, string id, double metres, int kmh, string se = "0", int sweat = 0)
		{
			return string.Join("#", name, id, (metres / 1000).ToString("0.####", CultureInfo.InvariantCulture), se, "CN",
				kmh.ToString(), "0", "100", sweat.ToString(), "0", "70", "1", Style);
		}

		static string Push(params string[] riders)
		{
			return "GameManager UpdateRunAndRid rid@@@brs@@@" + string.Join("&", riders) + "@@@brs@@@";
		}

		[Fact]
		public void RidersMoveAlongTheRoadAndOvertakesAreCounted()
		{
			using (var run = GameRun.StartRace())
			{
				var messages = run.FlutterFrom(2);
				Assert.Equal(new[] { "3DGameStart", "EnterScene:Scenes5" }, messages.Take(2));
				Assert.Contains("circle_distance:2.528", messages);
				Assert.Contains(messages, m => m.StartsWith("slope_data:[[0.632,0],[0.898,2.86"));
				Assert.Contains("StartPushMessage", messages);

				// The player rides 10 m/s from the start; Carl starts 30 m ahead at 3 m/s.
				Vector3 playerAt3 = Vector3.zero;
				for (int t = 0; t <= 8; t++)
				{
					run.Do(Push(Rider("me", "self", 10 * t, t == 0 ? 0 : 36), Rider("Carl", "9", 30 + 3 * t, 11)), "wait 1");
					if (t == 3) playerAt3 = GameRun.Position("me");
				}

				float ridden = Vector3.Distance(playerAt3, GameRun.Position("me"));
				Assert.InRange(ridden, 40f, 60f);
				Assert.Contains("Name: Carl", run.Do("show CharacterContainer/Rider-0-9"));
				Assert.True(Vector3.Distance(GameRun.Position("me"), GameRun.Position("CharacterContainer/Rider-0-9")) < 30f);

				run.Do("GameManager GetStar x");
				Assert.Equal("Overtake:1", run.Flutter.Last());
				Assert.Contains("Text: +1", run.Do("show Game/Canvas/Overtake"));

				// Dressed from the style: zb body meshes, the blue helmet.
				var helmet = GameObject.Find("me/Rider_Root/helmet").GetComponent<SkinnedMeshRenderer>();
				Assert.Equal("rider0_zb_helmet1_lod1", helmet.sharedMesh.name);
				Assert.Equal("blue", helmet.materials.Single(m => m.name.Contains("helmet")).mainTexture.name);
			}
		}

		[Fact]
		public void SweatMileageAndDrinkingPopupsShow()
		{
			using (var run = GameRun.StartRace())
			{
				run.Do(Push(Rider("me", "self", 960, 0, sweat: 90)), "wait 1");
				for (int t = 1; t <= 5; t++)
					run.Do(Push(Rider("me", "self", 960 + 10 * t, 36, sweat: 90 + 5 * t)), "wait 1");

				Assert.Equal(100, GameManager.instance.sweatSum);
				Assert.Contains("Text: +100", run.Do("show Game/Canvas/Sweat"));
				Assert.Contains("Text: 1", run.Do("show Game/Canvas/Mileage"));

				// The player drinks every ten minutes outside recorder mode.
				var drinking = GameObject.Find("Game/Canvas/Drinking").GetComponent<CanvasGroup>();
				int waited = 0;
				while (drinking.alpha == 0 && waited++ < 600)
					run.Do("wait 1");
				Assert.InRange(waited, 590, 600);
			}
		}

		[Fact]
		public void RidersLeaveWhenTheirRecordStopsOrTheyFallOutOfRange()
		{
			using (var run = GameRun.StartRace())
			{
				run.Do(Push(Rider("me", "self", 0, 0), Rider("One", "1", 10, 20), Rider("Twelve", "12", 20, 20), Rider("Far", "5", 300, 20)), "wait 1");
				Assert.Contains("active", run.Do("show CharacterContainer/Rider-0-1"));
				Assert.Null(GameObject.Find("CharacterContainer/Rider-0-5"));

				run.Do(Push(Rider("me", "self", 5, 18), Rider("Twelve", "12", 25, 20)), "wait 2");
				Assert.Null(GameObject.Find("CharacterContainer/Rider-0-1"));
				Assert.NotNull(GameObject.Find("CharacterContainer/Rider-0-12"));

				run.Do(Push(Rider("me", "self", 300, 18), Rider("Twelve", "12", 25, 20)), "wait 1");
				Assert.Null(GameObject.Find("CharacterContainer/Rider-0-12"));
			}
		}

		[Fact]
		public void ARiderTakenAgainFromThePoolTucksDownAtItsOwnSpeed()
		{
			using (var run = GameRun.StartRace())
			{
				// Ann rides at 18 km/h and leaves; Bea, at 45 km/h, takes her rider from the pool.
				for (int t = 0; t <= 3; t++)
					run.Do(Push(Rider("me", "self", 0, 0), Rider("Ann", "7", 10 + 5 * t, 18, "1")), "wait 1");
				run.Do(Push(Rider("me", "self", 0, 0)), "wait 2");
				for (int t = 0; t <= 3; t++)
					run.Do(Push(Rider("me", "self", 0, 0), Rider("Bea", "8", 10 + 12 * t, 45, "1")), "wait 1");

				Assert.True(GameObject.Find("CharacterContainer/Rider-1-8").GetComponentInChildren<RiderAnimatorController>().GetIfAnimatorStateInfo_IsName("keep_down"));
			}
		}

		[Fact]
		public void ThePlayerRidesOnPastTheLastWaypointIntoTheNextLap()
		{
			using (var run = GameRun.StartRace())
			{
				int lap = GameManager.instance.SumDistance;
				for (int metres = lap - 60; metres <= lap + 60; metres += 10)
					run.Do(Push(Rider("me", "self", metres, 36)), "wait 1");

				Assert.DoesNotContain(run.Logs, l => l.StartsWith("Exception"));
				Assert.True(Vector3.Distance(GameManager.instance.GetTargetPoint(50), GameRun.Position("me")) < 15f);
			}
		}

		[Fact]
		public void ARiderAlreadyMovingAtItsFirstRecordKeepsUpWithItsDistance()
		{
			using (var run = GameRun.StartRace())
			{
				for (int t = 0; t <= 8; t++)
					run.Do(Push(Rider("me", "self", 10 * t, 36)), "wait 1");

				Assert.True(Vector3.Distance(GameManager.instance.GetTargetPoint(80), GameRun.Position("me")) < 12f);
			}
		}

		[Fact]
		public void TheFinishLineShowsOverTheLastStretchOfTheCourse()
		{
			using (var run = GameRun.StartRace())
			{
				run.Do("GameManager circleDistance 2", Push(Rider("me", "self", 0, 0)), "wait 1");
				Assert.Contains("FinishingLine/Door: active", run.Do("show FinishingLine/Door"));
				run.Do(Push(Rider("me", "self", 150, 36)), "wait 1");
				Assert.Contains("inactive", run.Do("show FinishingLine/Door"));

				run.Do(Push(Rider("me", "self", 1700, 36)), "wait 1");
				Assert.Contains("FinishingLine/Door: active", run.Do("show FinishingLine/Door"));
				Vector3 finish = GameManager.instance.GetTargetPoint(2000);
				Assert.True(Vector3.Distance(finish, GameRun.Position("FinishingLine")) < 1f);
			}
		}

		[Fact]
		public void GodCameraTogglesAndTellsFlutter()
		{
			using (var run = GameRun.StartRace())
			{
				run.Do("GameManager ChangeGodCameraActive");
				Assert.Equal("SetGodCameraActive:1", run.Flutter.Last());
				Assert.Contains("GodCamera: active", run.Do("show GodCamera"));
				run.Do("GameManager ChangeGodCameraActive");
				Assert.Equal("SetGodCameraActive:0", run.Flutter.Last());
			}
		}

		[Fact]
		public void ClimbIsSummedPerSegmentAndPerLap()
		{
			using (GameRun.StartRace())
			{
				// The road climbs 5 % from 632 m to 898 m: 266 m at 2.86 degrees rise 13.28 m.
				GameManager game = GameManager.instance;
				Assert.Equal(6.64f, game.GetTargetDistanceTotalSlope(765), 1);
				Assert.Equal(13.28f + 6.64f, game.GetTargetDistanceTotalSlope(game.SumDistance + 765), 1);
			}
		}
	}
}
