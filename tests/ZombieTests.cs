using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ZombieTests
	{
		const string Style = "[base,ff112233,ff445566,zb,1,red,1,black,1,blue,1,pink,1,red,1,white,1,blue]";

		/// <summary>The player rides 10 m/s with that power, a push and a second each.</summary>
		static void Ride(GameRun run, int from, int seconds, int pow)
		{
			for (int t = from; t < from + seconds; t++)
				run.Do("GameManager UpdateRunAndRid rid@@@brs@@@" + string.Join("#", "me", "self", (t / 100.0).ToString(CultureInfo.InvariantCulture),
					"0", "CN", "36", "0", pow.ToString(), "0", t.ToString(), "70", "1", Style) + "@@@brs@@@", "wait 1");
		}

		static string[] Effects(string path) { return GameObject.Find(path).GetComponentsInChildren<EffectRecoverer>().Select(e => e.name).ToArray(); }

		static int GoldFlying() { return Object.FindObjectsOfType<GoldController>().Length; }

		static MiniGame_Zombie StartChase(GameRun run, string info, int from = 0)
		{
			Ride(run, from, 3, 100);
			run.Do("GameManager MiniGame_ZombieInfo " + info);
			return Object.FindObjectOfType<MiniGame_Zombie>();
		}

		[Fact]
		public void TheRiderShootsTheZombieInRangeAndIsAttackedOutOfRangeUntilItLeaves()
		{
			using (var run = GameRun.StartRace())
			{
				MiniGame_Zombie zombie = StartChase(run, "31_100");
				Assert.Equal("CharacterContainer", zombie.transform.parent.name);
				Vector3 me = GameRun.Position("me");
				Assert.InRange(Vector3.Distance(zombie.transform.position, me), 0.5f, 3f);
				Assert.True(Vector3.Dot(me - zombie.transform.position, GameObject.Find("me").transform.forward) > 0);

				// The first check, ten seconds in: the power is in range, so the wheels burn, the rider
				// fires and gold flies from the hurt zombie to the gold counter.
				Ride(run, 3, 10, 100);
				run.Do("wait 1");
				Assert.Contains("FireBullet", Effects("me/Rider_Root/FireGun"));
				Assert.Equal(2, Effects("me").Count(e => e == "FireRing"));
				Assert.Contains("Fire", Effects(zombie.name));
				Assert.True(GoldFlying() > 0);
				Assert.DoesNotContain("PlayerHurtByZombie", run.Flutter);

				// The next two checks find the power out of range: the zombie attacks, the player
				// bleeds and gold flies from the gold counter to the zombie; then the zombie leaves.
				Ride(run, 13, 9, 50);
				while (!run.Flutter.Contains("PlayerHurtByZombie"))
					run.Do("wait 0.1");
				Assert.DoesNotContain("FireRing", Effects("me"));
				Assert.Contains("Blood", Effects("me/Rider_Root/OvertakePoint"));
				Ride(run, 23, 14, 50);
				Assert.Equal(2, run.Flutter.Count(m => m == "PlayerHurtByZombie"));
				Assert.False(zombie.gameObject.activeSelf);
				Assert.Empty(MiniGame_Zombie_Manager.instance.zombies_Dictionary);
			}
		}

		[Fact]
		public void HittingAtEveryCheckKillsTheZombieAndAllItsGoldReachesTheCounter()
		{
			using (var run = GameRun.StartRace())
			{
				MiniGame_Zombie zombie = StartChase(run, "31_100");
				Ride(run, 3, 31, 100);
				Assert.True(zombie.isGameOver);
				Assert.True(zombie.gameObject.activeSelf);
				Ride(run, 34, 3, 100);
				Assert.False(zombie.gameObject.activeSelf);
				Assert.Equal(0, GoldFlying());
				Assert.DoesNotContain("PlayerHurtByZombie", run.Flutter);
			}
		}

		[Fact]
		public void PowerOnTheWindowsEdgeMissesAndAChaseShorterThanACheckEndsAfterTheScream()
		{
			using (var run = GameRun.StartRace())
			{
				MiniGame_Zombie zombie = StartChase(run, "21_100");
				Ride(run, 3, 15, 80);
				Ride(run, 18, 2, 120);
				Assert.DoesNotContain("FireRing", Effects("me"));
				Ride(run, 20, 8, 120);
				Assert.Equal(2, run.Flutter.Count(m => m == "PlayerHurtByZombie"));
				Assert.False(zombie.gameObject.activeSelf);

				zombie = StartChase(run, "5_100", 28);
				Ride(run, 31, 3, 100);
				Assert.False(zombie.gameObject.activeSelf);
				Assert.Equal(2, run.Flutter.Count(m => m == "PlayerHurtByZombie"));
			}
		}
	}
}
