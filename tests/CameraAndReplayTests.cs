/*
 * Drives whole races through GameRun by sending text commands, then reads the scene and the
 * messages the game sends back (run.Flutter) to check the camera, the scenery and the highlight
 * replay. RidePush and RunPush build the progress messages that move the player, with Di turning
 * metres into the kilometre strings they carry. Each loop sends one push and then waits one
 * second, so a step of 10 m stands for 10 m/s. Record feeds such a run and reads the recorder
 * points back as JSON, and the replay tests then load them into a second scene. Each test owns its
 * GameRun in a using block.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class CameraAndReplayTests
	{
		/// <summary>
		/// Metres to kilometres with up to four decimals and a dot in any culture: 910 gives
		/// "0.91", 735 gives "0.735" and 0 gives "0".
		/// </summary>
		static string Di(double metres) { return (metres / 1000).ToString("0.####", CultureInfo.InvariantCulture); }

		/// <summary>
		/// A riding push for the user alone; the speed goes in as kmh, so 36 paired with 10 m per
		/// one-second step keeps position and speed in step (36 km/h = 10 m/s).
		/// </summary>
		static string RidePush(double metres, int kmh)
		{
			const string style = "[base,ff112233,ff445566,zb,1,red,1,black,1,blue,1,pink,1,red,1,white,1,blue]";
			return "GameManager UpdateRunAndRid rid@@@brs@@@me#self#" + Di(metres) + "#0#CN#" + kmh + "#0#100#0#0#70#1#" + style + "@@@brs@@@";
		}

		/// <summary>A running push: the user at <paramref name="metres"/>, then others as (name, id, metres).</summary>
		static string RunPush(double metres, params (string, string, double)[] others)
		{
			// Each runner becomes one '#'-joined record with a fixed speed field of 18, and
			// runners are joined by '&' with the user first; RunPush(920, ("Bob", "8", 919)) sends
			// "me#self#0.92#...&Bob#8#0.919#...".
			var runners = new[] { ("me", "self", metres) }.Concat(others)
				.Select(r => string.Join("#", r.Item1, r.Item2, Di(r.Item3), "0", "CN", "18", "0", "0", "0", "1", "zb#2#5#1#7#3#2#1#1"));
			return "GameManager UpdateRunAndRid run@@@brs@@@" + string.Join("&", runners) + "@@@brs@@@";
		}

		/// <summary>
		/// DeltaAngle folds the local yaw into -180..180, so 359 reads as -1 and the ranges around
		/// 0 below hold.
		/// </summary>
		static float Yaw() { return Mathf.DeltaAngle(0, CameraRootController.instance.transform.localEulerAngles.y); }

		/// <summary>
		/// Distance on the ground plane only: height is ignored.
		/// </summary>
		static bool Near(GameObject a, Vector3 b, float metres) { return new Vector2(a.transform.position.x - b.x, a.transform.position.z - b.z).magnitude < metres; }

		[Fact]
		public void CameraCommandsAndSceneryFollowThePlayer()
		{
			using (var run = GameRun.StartRace())
			{
				run.Do(RidePush(0, 0), "wait 4");
				Assert.Contains("ShowGameUI", run.Flutter);

				// A drag across a quarter of the screen orbits the camera a quarter turn; only a tap is sent on.
				run.Do("GameManager LockCamera 1", "touch 960 540 1 1440 540");
				Assert.InRange(Yaw(), 85f, 95f);
				Assert.DoesNotContain("TouchScreen", run.Flutter);
				run.Do("touch 960 540", "wait 1");
				// Assert.Single demands exactly one TouchScreen message, from the tap, so the
				// earlier drag sent none.
				Assert.Single(run.Flutter, "TouchScreen");
				run.Do("GameManager GotoStartAngle x", "wait 3");
				Assert.InRange(Yaw(), -1f, 1f);
				run.Do("wait 31");
				Assert.InRange(Yaw(), -1f, 1f);
				// The lock held the start angle through 31 seconds; once unlocked, the same wait
				// leaves the camera at about 45 degrees.
				run.Do("GameManager LockCamera 0", "wait 31");
				Assert.InRange(Yaw(), 44f, 46f);

				// The ride: a speed hump, fish and airships switched on and, further on, off.
				var fishes = Object.FindObjectsOfType<Fish>().Select(f => f.transform.GetChild(0).gameObject).ToList();
				var airships = Object.FindObjectsOfType<Airship>().Select(a => a.transform.GetChild(0).gameObject).ToList();
				var light = GameObject.Find("RoadLights").GetComponent<Renderer>();
				bool shook = false, fishSeen = false, airshipSeen = false;
				var glows = new HashSet<Color>();
				// 75 one-second steps of 10 m cover 0 to 740 m; the first push has speed 0, so the
				// player starts standing.
				for (int t = 0; t < 75; t++)
				{
					run.Do(RidePush(10 * t, t == 0 ? 0 : 36), "wait 1");
					Vector3 me = GameRun.Position("me");
					// A shake counts only while the last message is SetRoadMode:1:8 and the camera
					// has moved off its local origin.
					shook |= run.Flutter.Last() == "SetRoadMode:1:8" && Camera.main.transform.localPosition != Vector3.zero;
					fishSeen |= fishes.Any(f => f.activeSelf && Near(f, me, 200)) && Near(GameObject.Find("FishManager/Bubble"), me, 1);
					airshipSeen |= airships.Any(a => a.activeSelf && Near(a, me, 300));
					// The second road-light material's emission colour is sampled each step; more
					// than ten distinct values show it changes over the ride.
					glows.Add(light.materials[1].GetColor("_EmissionColor"));
				}
				Assert.True(shook);
				// Exactly these two road-mode messages, in this order, over the whole ride.
				Assert.Equal(new[] { "SetRoadMode:1:8", "SetRoadMode:0:0" }, run.Flutter.Where(m => m.StartsWith("SetRoadMode")));
				Assert.True(fishSeen && airshipSeen);
				Assert.True(fishes.Concat(airships).All(m => !m.activeSelf));
				Assert.True(glows.Count > 10);
				Assert.True(Near(Camera.main.gameObject, GameRun.Position("me"), 10));
				Vector3 boid = GameObject.Find("Boid(Clone)").transform.position;
				// The boid's position must still be a number and lie below -50 by the end.
				Assert.True(boid.y < -50 && !float.IsNaN(boid.x));
			}
		}

		/// <summary>Runs at 10 m/s past the first three recorder points, overtaking Bob inside the second stretch.</summary>
		static List<RecorderInfo> Record(GameRun run)
		{
			// Overtaking traced: the user is at 10t and Bob at 735 + 2t, so the user is behind at
			// t = 91 (910 against 917) and ahead at t = 92 (920 against 919); the run ends at 1690
			// m.
			for (int t = 0; t < 170; t++)
				run.Do(RunPush(10 * t, ("Bob", "8", 735 + 2 * t)), "wait 1");
			run.Do("GameManager getReplayInfo x");
			// The reply is the last message, "RecorderInfo" followed by a JSON list of the
			// recorder points.
			return JsonMapper.ToObject<List<RecorderInfo>>(run.Flutter.Last().Substring("RecorderInfo".Length));
		}

		[Fact]
		public void HighlightsAreRecordedAndReplayedAsAFilm()
		{
			using (var run = GameRun.StartRace())
			{
				var records = Record(run);
				Assert.Equal(3, records.Count);
				// Scores are rounded to two places before comparing, so float noise does not fail
				// the test.
				Assert.Equal(new[] { 0.8, 1.8, 0.8 }, records.Select(r => System.Math.Round(r.score, 2)));
				Assert.True(records[0].hasFish && !records[1].hasFish);
				// 0.91 km is the 910 m push, the last step before Bob is passed at t = 92.
				Assert.StartsWith("me#self#0.91#", records[1].updateCharactersInfos[0].info);

				run.Do("ScenesManager LoadScene LoadingScene", "LoadingSceneController SetRecorderMode " + Global.RecorderInfoListForJsonString,
					"LoadingSceneController SetRecorderTime 20", "LoadingSceneController SetRecorderDirection 1",
					"ScenesManager LoadScene Scenes5", "wait 1", "ScenesManager ReLoadSceneForRecorderMode x", "wait 1");
				// The message right before the last entry into Scenes5 must be RecorderModeStart,
				// so recorder mode starts with that load.
				Assert.Equal("RecorderModeStart", run.Flutter[run.Flutter.LastIndexOf("EnterScene:Scenes5") - 1]);
				Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);

				// The first shot looks from the first highlight's point at the player, placed where the record has it.
				run.Do("GameManager replayStart x", "wait 1");
				// Compared as printed strings, so the position need only match to the precision
				// Vector3.ToString shows.
				Assert.Equal(new Vector3(353.55f, 3, 87.87f).ToString(), Camera.main.transform.position.ToString());
				Assert.True(FishManager.instance.switchFishes && AirshipManager.instance.switchAirships);
				Assert.True(Near(GameObject.Find("me"), new Vector3(376, 0, 103), 5));
				var shots = new HashSet<CameraRecorderAnimationType>();
				var places = new HashSet<string>();
				// 40 half-second waits make up the 20 seconds set by SetRecorderTime, after which
				// the game must be over and time stopped.
				for (int i = 0; i < 40; i++)
				{
					run.Do("wait 0.5");
					shots.Add(GameManager.instance.cameraRecorderAnimationType);
					places.Add(run.Do("show Main Camera"));
				}
				// xUnit's Subset takes the superset first: each of these five shot types must have
				// been seen at least once.
				Assert.Subset(shots, new HashSet<CameraRecorderAnimationType> { CameraRecorderAnimationType.LookAt, CameraRecorderAnimationType.Sky,
					CameraRecorderAnimationType.Bullet, CameraRecorderAnimationType.LookUpward, CameraRecorderAnimationType.Forword });
				// More than ten distinct "show Main Camera" replies among the 40 samples show the
				// camera kept moving.
				Assert.True(places.Count > 10);
				Assert.True(GameManager.instance.isGameOver);
				Assert.Equal(0, Time.timeScale);
			}
		}

		[Fact]
		public void ALaterLowerScoringPassKeepsTheBestRecordForTheReplay()
		{
			using (var run = new GameRun())
			{
				// Unlike the other tests, this one starts from new GameRun() and loads Scenes5
				// itself.
				run.Do("LoadingSceneController SetRecorderTime 20", "ScenesManager LoadScene Scenes5", "wait 1");
				for (int t = 0; t < 45; t++)
					run.Do(RunPush(10 * t), "wait 1");
				// The next lap passes the first point at half the speed.
				for (int t = 0; t < 15; t++)
					run.Do(RunPush(2528 + 330 + 5 * t), "wait 1");
				// The second pass pushes 2858 to 2928 m in 5 m steps; the first covered 0 to 440 m
				// in 10 m steps.
				run.Do("GameManager getReplayInfo x");
				RecorderInfo best = JsonMapper.ToObject<List<RecorderInfo>>(run.Flutter.Last().Substring("RecorderInfo".Length)).Single();
				// Only one record is left, holding the first pass's score of 0.8 to two places.
				Assert.Equal(0.8, best.score, 2);
				// 0.37 km is the first loop's 370 m push (t = 37), so the kept record comes from
				// the faster pass, not from the later one at 2858 m and beyond.
				Assert.StartsWith("me#self#0.37#", best.updateCharactersInfos[0].info);

				// The debug key R replays it in Scenes8: the player stands again where the best pass began.
				run.Do("key R", "wait 1", "GameManager replayStart x", "wait 1");
				Assert.Equal("Scenes8", SceneManager.GetActiveScene().name);
				Assert.Contains("RecorderModeStart", run.Flutter);
				// The same spot the film test checks for its first shot, within 5 m on the ground
				// plane.
				Assert.True(Near(GameObject.Find("me"), new Vector3(376, 0, 103), 5));
			}
		}
	}
}
