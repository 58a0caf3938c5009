using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RpgTests
	{
		const string Style = "[base,ff112233,ff445566,zb,1,red,1,black,1,blue,1,pink,1,red,1,white,1,blue]";
		readonly string token = Guid.NewGuid().ToString("N");
		int second;

		/// <summary>The player's record at that power, riding 8 m a second.</summary>
		string Push(int pow)
		{
			second++;
			return "GameManager UpdateRunAndRid rid@@@brs@@@me#self#" + (second * 0.008).ToString(CultureInfo.InvariantCulture) + "#0#CN#30#0#" + pow + "#0#" + second + "#70#1#" + Style + "@@@brs@@@";
		}

		/// <summary>Rides a second at a time until done holds.</summary>
		void RideUntil(GameRun run, int pow, Func<bool> done, int seconds = 60)
		{
			for (int i = 0; i < seconds && !done(); i++)
				run.Do(Push(pow), "wait 1");
			Assert.True(done());
		}

		string[] Posted(string path, string bearer = null) => GameRun.Servers.Http.Received.Where(r => r.Path.EndsWith("/game/" + path) && r.Headers["Authorization"] == "Bearer " + (bearer ?? token)).Select(r => r.BodyText).ToArray();

		/// <summary>A new run; the message center is the game's static, so it drops the last run's listeners (a boot destroys objects without OnDisable).</summary>
		static GameRun NewRun()
		{
			MessageCenter.Instance.Clear();
			return new GameRun();
		}

		GameRun StartRpg(string mode)
		{
			var run = NewRun();
			run.Do("ScenesManager LoadScene Scenes6", "wait 1", "RPGModel GetToken " + token, "RPGModel GameMode " + mode, "RPGModel SetPow 180");
			return run;
		}

		[Fact]
		public void TheRidersPowerFiresShellsLaserAndMissilesUntilTheDragonDies()
		{
			using (var run = StartRpg("diy"))
			{
				RideUntil(run, 120, () => RPGModel.instance.enemy != null);
				Assert.Contains("GetToken", run.Flutter);
				Assert.Contains("MusicPlay:0", run.Flutter);
				Assert.Single(Posted("getItems"));
				string hud = run.Do("show RPG_UI");
				foreach (string text in new[] { "Missiles: X3", "Lasers: X2", "ShellPower: 109W~144W", "MissilePower: 144W~180W", "LaserPower: >180W", "Money: 0" })
					Assert.Contains(text, hud);

				var enemy = RPGModel.instance.enemy.GetComponent<Enemy>();
				bool boss = enemy.enemyType == EnemyType.boss;
				Assert.Equal(boss ? "DragonBoss(Clone)" : "Dragon(Clone)", enemy.name);
				Assert.Equal(boss ? 400 : 150, GameObject.Find("Canvas/Slider").GetComponent<UnityEngine.UI.Slider>().maxValue);
				Assert.InRange(enemy.EnemyTime, boss ? 88 : 38, boss ? 90 : 40);
				float hp = enemy.HP;
				RideUntil(run, 120, () => enemy.HP < hp, 3);

				// Above the missile window the laser charges, fires for 3 s and shakes the camera.
				RideUntil(run, 200, () => Posted("costItems").Length == 1, 5);
				Assert.Equal("costItems=3%3A1", Posted("costItems")[0]);
				RideUntil(run, 200, () => UnityEngine.Object.FindObjectOfType<ShakeRPGCamera>().timeLeft > 0, 5);
				Assert.Contains("Lasers: X1", run.Do("show RPG_UI"));

				// Inside the missile window the turrets fire missiles until the dragon dies and drops its gold.
				RideUntil(run, 160, () => Posted("costItems").Contains("costItems=2%3A1"), 10);
				RideUntil(run, 160, () => run.Flutter.Any(m => m.StartsWith("GameGoldNum:")), 90);
				run.Do("wait 0.1"); // the result is posted in the message's frame; the next frame waits for its answer
				Assert.Equal(boss ? "GameGoldNum:200" : "GameGoldNum:50", run.Flutter.Last(m => m.StartsWith("GameGoldNum:")));
				Assert.Equal(boss ? "rewardsItems=gold%3A200%7C2%3A2%7C3%3A1&win=1" : "rewardsItems=gold%3A50%7C2%3A1&win=1", Posted("gameResult").Single());
				Assert.Contains(boss ? "Money: 200" : "Money: 50", run.Do("show RPG_UI"));
				Assert.True(RPGModel.instance.enemy == null);
			}
		}

		[Fact]
		public void BelowTheShellPowerNothingFiresAndTheDragonEscapesUnpostedInLookMode()
		{
			using (var run = StartRpg("look"))
			{
				RideUntil(run, 100, () => RPGModel.instance.enemy != null);
				// The turrets come up firing shells for a second, until the next power reading.
				run.Do(Push(100), "wait 1", Push(100), "wait 1");
				var enemy = RPGModel.instance.enemy.GetComponent<Enemy>();
				float hp = enemy.HP;
				RideUntil(run, 100, () => RPGModel.instance.enemy == null, 95);
				Assert.Equal(hp, enemy.HP);
				Assert.Contains("LosePanel: active", run.Do("show GameState(Clone)/LosePanel"));
				Assert.DoesNotContain(run.Flutter, m => m.StartsWith("GameGoldNum:"));
				Assert.Empty(Posted("gameResult"));
			}
		}

		[Fact]
		public void TheModeArrivingAfterTheTablesStillStartsTheRide()
		{
			using (var run = NewRun())
			{
				run.Do("ScenesManager LoadScene Scenes6", "wait 1", "RPGModel GetToken " + token, "RPGModel SetPow 180");
				RideUntil(run, 120, () => Posted("getItems").Length == 1);
				run.Do(Push(120), "wait 2", "RPGModel GameMode ble");
				RideUntil(run, 120, () => run.Flutter.Contains("MusicPlay:0"), 30);
			}
		}

		[Fact]
		public void ATokenSentLaterSignsTheRequestsAfterIt()
		{
			using (var run = StartRpg("diy"))
			{
				RideUntil(run, 120, () => Posted("getItems").Length == 1);
				string newer = Guid.NewGuid().ToString("N");
				run.Do("RPGModel GetToken " + newer);
				RideUntil(run, 200, () => Posted("costItems").Length + Posted("costItems", newer).Length > 0, 40);
				Assert.Equal(new[] { "costItems=3%3A1" }, Posted("costItems", newer));
			}
		}
	}
}
