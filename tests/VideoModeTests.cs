using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class VideoModeTests
	{
		const string RiderStyle = "[base,ff112233,ff445566,zb,1,red,1,black,1,blue,1,pink,1,red,1,white,1,blue]";

		/// <summary>One feed entry, na#cc#se#sport#pow#rpm#isSwing#sp#x#midx#outsetY#di#visible#lastDelta#delta#tag#clothes:
		/// sport 0 rides, 1 runs; the screen is 1920 wide with the user centred, so x 720 is 1 unit left; 10 m ahead is 3 units deep.</summary>
		static string Person(string name, string se, float last, float delta, float di = 0, int x = 960, string sport = "0", int pow = 100, int rpm = 70, int kmh = 30)
		{
			return string.Join("#", name, "CN", se, sport, pow.ToString(), rpm.ToString(), "0", kmh.ToString(), x.ToString(), "960", "0",
				di.ToString(CultureInfo.InvariantCulture), "100", last.ToString(CultureInfo.InvariantCulture), delta.ToString(CultureInfo.InvariantCulture),
				"1", sport == "0" ? RiderStyle : "[jp,6,8,4,1,1,4,1,1]");
		}

		static string Push(params string[] people) { return "GameManagerForVideoModel VideoPeopleInfo " + string.Join("&", people); }

		static GameRun StartVideo()
		{
			var run = new GameRun();
			run.Do("ScenesManager LoadScene VideoScene", "wait 1", "GameManagerForVideoModel VideoUrl http://video.example/course.mp4",
				"GameManagerForVideoModel VideoScreenSize 1920_1080", "GameManagerForVideoModel VideoSumDistance 5000", "wait 1");
			return run;
		}

		[Fact]
		public void FiguresFollowTheFeedAndTheVideoFollowsTheUser()
		{
			using (var run = StartVideo())
			{
				Assert.Equal(new[] { "GameStart", "EnterScene:VideoScene", "StartPushMessage", "SendCurrentVideoTime:0.00:0.00" }, run.FlutterFrom(2).Take(4));

				// The user rides 36 km/h past the 1 km mark; Ann rides ahead, Bob falls behind, Rui runs beside.
				float joined = Time.time;
				for (int t = 0; t < 4; t++)
					run.Do(Push(Person("me", "0", 0, 0, 980 + 10 * t, kmh: 36), Person("Ann", "1", 14 - 2 * t, 12 - 2 * t, x: 720),
						Person("Bob", "0", 5 - 2 * t, 3 - 2 * t, x: 1200), Person("Rui", "0", 10, 10, x: 1440, sport: "1", kmh: 10)), "wait 1");

				Assert.Contains("position (-1.00, 0.00, 1.80)", run.Do("show CarContainer/Rider-1-Ann"));
				Assert.Contains("position (2.00, 0.00, 3.00)\n  Name: Rui", run.Do("show CarContainer/Runner-0-Rui").Replace("\r", ""));
				Assert.Equal("rider1_zb_helmet1_lod1", GameObject.Find("CarContainer/Rider-1-Ann/Rider_Root/helmet").GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
				Assert.Equal("runner0_jp_top6_lod1", GameObject.Find("CarContainer/Runner-0-Rui/Runner_Root/top").GetComponent<SkinnedMeshRenderer>().sharedMesh.name);

				// The video plays at 36 / 30 of its speed: 1.2 s a second.
				var times = run.Flutter.Where(m => m.StartsWith("SendCurrentVideoTime:")).Select(m => float.Parse(m.Split(':')[1], CultureInfo.InvariantCulture)).ToList();
				Assert.Equal(1.2f, times[times.Count - 1] - times[times.Count - 2], 2);

				run.Do("GameManagerForVideoModel GetStar x");
				Assert.Equal("Overtake:1", run.Flutter.Last());
				Assert.Contains("Text: 1", run.Do("show Canvas/Mileage"));

				// Bob leaves the feed and goes back to the pool; the user drinks 60 to 120 s after joining the feed.
				run.Do(Push(Person("me", "0", 0, 0, 1030, kmh: 36)), "wait 2");
				Assert.Contains("inactive", run.Do("show CarContainer/Rider-0-Bob"));
				var drinking = GameObject.Find("Canvas/Drinking").GetComponent<CanvasGroup>();
				// The popup shows for about 0.9 s, so looking every half second can't miss it.
				while (drinking.alpha == 0 && Time.time - joined < 122)
					run.Do("wait 0.5");
				Assert.InRange(Time.time - joined, 60f, 121f);
			}
		}

		[Fact]
		public void AFigureLeavingTheFeedLeavesTheOthersMoving()
		{
			using (var run = StartVideo())
			{
				run.Do(Push(Person("me", "0", 0, 0), Person("Ann", "1", 20, 20), Person("Bob", "0", 5, 5), Person("Bobby", "0", 8, 8)), "wait 1.5");
				// Bob's absence is noticed half-way through Ann's next leg; Bobby, whose name begins with his, stays.
				run.Do(Push(Person("me", "0", 0, 0), Person("Ann", "1", 20, 10), Person("Bobby", "0", 8, 8)), "wait 1.5");

				Assert.Contains("inactive", run.Do("show CarContainer/Rider-0-Bob"));
				Assert.Contains(": active", run.Do("show CarContainer/Rider-0-Bobby"));
				Assert.Equal(3f, GameRun.Position("CarContainer/Rider-1-Ann").z, 2);
			}
		}

		[Fact]
		public void ARiderBackFromThePoolDrinksOnOneSchedule()
		{
			using (var run = StartVideo())
			{
				// Ann joins and leaves the feed three times, then stays: her figure comes back from the pool each time.
				for (int k = 0; k < 3; k++)
					run.Do(Push(Person("me", "0", 0, 0), Person("Ann", "1", 20, 20)), "wait 1.5", Push(Person("me", "0", 0, 0)), "wait 1.5");
				run.Do(Push(Person("me", "0", 0, 0), Person("Ann", "1", 20, 20)));

				// A drink (3 s) comes 60 to 120 s after the last one, so within 120 s of joining she drinks once or twice.
				var animator = GameObject.Find("CarContainer/Rider-1-Ann/Rider_Root").GetComponent<Animator>();
				int drinks = 0;
				bool drinking = false;
				for (int s = 0; s < 240; s++)
				{
					run.Do("wait 0.5");
					bool now = animator.GetCurrentAnimatorStateInfo(0).IsName("drinking_loop");
					if (now && !drinking)
						drinks++;
					drinking = now;
				}
				Assert.InRange(drinks, 1, 2);
			}
		}

		[Fact]
		public void ANewRiderKeepsItsPowerAndCadenceApart()
		{
			using (var run = StartVideo())
			{
				run.Do(Push(Person("me", "0", 0, 0), Person("Ann", "1", 20, 20, pow: 0, rpm: 60)));

				var ann = GameObject.Find("CarContainer/Rider-1-Ann").GetComponent<VideoRider>();
				Assert.Equal(0, ann.pow);
				Assert.Equal(60f, ann.rpm);
			}
		}

		[Fact]
		public void AFlagShowsOnlyWithinTheVideoRange()
		{
			using (var run = StartVideo())
			{
				// 25 m ahead is 7.5 units deep: beyond the video range (0 to 5), so the name stays hidden.
				run.Do(Push(Person("me", "0", 0, 0), Person("Ann", "1", 25, 25)), "wait 1", Push(Person("me", "0", 0, 0), Person("Ann", "1", 25, 25)), "wait 1");
				var name = GameObject.Find("CarContainer/Rider-1-Ann/Rider_Root/Flag/Name").GetComponent<Text>();
				Assert.False(name.enabled);

				run.Do(Push(Person("me", "0", 0, 0), Person("Ann", "1", 25, 10)), "wait 1.5");
				Assert.True(name.enabled);
			}
		}
	}
}
