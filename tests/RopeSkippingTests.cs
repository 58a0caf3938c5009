using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RopeSkippingTests
	{
		/// <summary>One feed message: records na#id#se#cc#count joined by &amp;, then a second of frames.</summary>
		static string[] Feed(params string[] records) { return new[] { "RopeSkippingManager UpdateJumpInfo " + string.Join("&", records), "wait 1" }; }

		static Jumper At(string key) { return GameObject.Find("RopeSkippingManager/" + key).GetComponent<Jumper>(); }

		static bool Flashed(string key) { return GameObject.Find("RopeSkippingManager/" + key).GetComponentsInChildren<EffectRecoverer>().Any(e => e.name == "Flash"); }

		static GameRun Start()
		{
			var run = new GameRun();
			run.Do("ScenesManager LoadScene RopeSkipping", "wait 1");
			return run;
		}

		[Fact]
		public void JumpersSkipTowardsTheirCountsBesideTheSimulatedRaceAndLeaveWithTheirRecord()
		{
			using (var run = Start())
			{
				Assert.True(Global.isRopeSkippingMode);
				Assert.Null(GameManager.instance.GetPlayer());
				Transform firstRider = GameObject.Find("CharacterContainer").transform.Cast<Transform>().First(t => t.name.StartsWith("Rider-") && t.name.EndsWith("-1"));
				Vector3 rider = firstRider.position;
				Vector3 camera = Global.GetMainCameraTransform().forward;

				run.Do(Feed("me#self#0#CN#3", "Ann#7#1#US#2"));
				Assert.True(At("Player").isPlayer);
				Assert.Contains("Name: Ann", run.Do("show RopeSkippingManager/Jumper-1-7"));
				Assert.True(Flashed("Player"));
				Assert.False(Flashed("Jumper-1-7"));
				run.Do(Feed("me#self#0#CN#6", "Ann#7#1#US#5", "Bob#8#0#JP#4"));
				Assert.True(Flashed("Jumper-0-8"));

				// Ann, three skips behind, skips fast to catch up; then all reach their counts.
				run.Do(Feed("me#self#0#CN#9", "Ann#7#1#US#12", "Bob#8#0#JP#7"));
				Assert.Equal(1.5f, At("Jumper-1-7").GetComponentInChildren<Animator>().speed);
				run.Do("wait 3");
				Assert.Equal(new[] { 9, 12, 7 }, new[] { "Player", "Jumper-1-7", "Jumper-0-8" }.Select(k => At(k).count));
				Assert.True(At("Player").GetIfAnimatorStateInfo_IsName("idle"));

				run.Do(Feed("me#self#0#CN#12", "Bob#8#0#JP#10"));
				Assert.Contains("inactive", run.Do("show RopeSkippingManager/Jumper-1-7"));
				Assert.True(At("Jumper-0-8").isActiveAndEnabled);

				Assert.True(Vector3.Distance(rider, firstRider.position) > 10);
				Assert.True(Vector3.Angle(camera, Global.GetMainCameraTransform().forward) > 10);
				Assert.DoesNotContain(run.Logs, l => l.StartsWith("Exception"));
			}
		}

		[Fact]
		public void TheUserStaysWhenLeftOutAndAJumperWhoRejoinsStartsAfresh()
		{
			using (var run = Start())
			{
				run.Do(Feed("me#self#0#CN#3", "Ann#7#1#US#20"));
				run.Do(Feed("Ann#7#1#US#22"));
				Assert.True(At("Player").isActiveAndEnabled);
				run.Do(Feed("me#self#0#CN#5"));
				Assert.Null(GameObject.Find("RopeSkippingManager/Jumper-1-7"));

				run.Do(Feed("me#self#0#CN#7", "Ann#7#1#US#50"));
				Assert.True(Flashed("Jumper-1-7"));
				Assert.Equal(50, At("Jumper-1-7").countTarget);
				Assert.InRange(At("Jumper-1-7").count, 48, 50);
			}
		}

		[Fact]
		public void TheIdleCameraPitchDriftsOnFromBelowLevelWithinItsLimits()
		{
			using (var run = Start())
			{
				// A drag up lowers the pitch below level; five seconds after it the camera turns by itself.
				run.Do("touch 960 540 0.5 960 702", "wait 5.5");
				var pitches = new List<float>();
				for (int i = 0; i < 20; i++)
				{
					run.Do("wait 0.5");
					pitches.Add(Mathf.DeltaAngle(0, CameraRootController.instance.transform.localEulerAngles.x));
				}
				Assert.InRange(pitches.Min(), -20f, -10f);
				Assert.InRange(pitches.Max(), -20f, 80f);
			}
		}

		[Fact]
		public void AJumperFarBehindSkipsOnFromTenBeforeItsCountAndAnOlderCountIsIgnored()
		{
			using (var run = Start())
			{
				run.Do(Feed("Ann#7#1#US#5"));
				run.Do(Feed("Ann#7#1#US#40"));
				Assert.InRange(At("Jumper-1-7").count, 30, 34);
				run.Do(Feed("Ann#7#1#US#35"));
				Assert.Equal(40, At("Jumper-1-7").countTarget);
			}
		}
	}
}
