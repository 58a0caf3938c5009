using System.Globalization;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SingleJumpTests
	{
		static GameRun Play()
		{
			var run = new GameRun();
			run.Do("ScenesManager LoadScene Take_A Jump", "wait 0.5");
			Assert.Contains("Text: 开始游戏", run.Do("show Canvas"));
			run.Do("click Canvas/Jump_UI/PlayBtn");
			return run;
		}

		/// <summary>Holds Space for the time that carries the player (7 m a second) the distance plus the extra metres.</summary>
		static Vector3 Jump(GameRun run, Transform target, float extra = 0)
		{
			Transform player = GameManager_Jump.Instance.Player;
			float hold = (Vector3.Distance(player.position, target.position) + extra) / 7;
			Vector3 end = player.position + player.forward * (7 * hold);
			run.Do("key Space " + hold.ToString("0.00", CultureInfo.InvariantCulture), "wait 2.2");
			return end;
		}

		[Fact]
		public void LandingsCountAndMoveThePlatformsAheadAMissEndsTheGameAndRetryReloads()
		{
			using (var run = Play())
			{
				var game = GameManager_Jump.Instance;
				Transform one = game.DivList[0], two = game.DivList[1], route = GameObject.Find("PointList(Clone)/Point0").transform;

				Jump(run, one);
				Assert.True(Vector3.Distance(game.Player.position, one.position) < 1.5f);
				Assert.Contains("NumText: 1", run.Do("show Canvas"));
				Assert.True(two.gameObject.activeSelf);
				Assert.True(Vector3.Distance(two.position, route.position) < Vector3.Distance(one.position, route.position));

				Vector3 oneWas = one.position;
				Jump(run, two);
				Assert.True(Vector3.Distance(game.Player.position, two.position) < 1.5f);
				Assert.Contains("NumText: 2", run.Do("show Canvas"));
				Assert.True(Vector3.Distance(one.position, route.position) < Vector3.Distance(oneWas, route.position));

				// A tap too short to reach: the player drops where it stands, and the panel offers a retry.
				Vector3 at = game.Player.position;
				run.Do("key Space", "wait 2.2");
				Assert.True(Vector3.Distance(at + Vector3.down * 10, game.Player.position) < 0.3f, run.Do("show Player(Clone)"));
				string panel = run.Do("show Canvas");
				Assert.Contains("NumText: 2", panel);
				Assert.Contains("Text: 再来一次", panel);
				Assert.DoesNotContain(run.Logs, l => l.StartsWith("Exception"));

				run.Do("click Canvas/Jump_UI/PlayBtn", "wait 0.1");
				Assert.NotSame(game, GameManager_Jump.Instance);
				Assert.Contains("Text: 开始游戏", run.Do("show Canvas"));
			}
		}

		[Fact]
		public void AHoldTooLongCarriesThePlayerPastThePlatformAndEndsTheGame()
		{
			using (var run = Play())
			{
				Vector3 end = Jump(run, GameManager_Jump.Instance.DivList[0], 3);
				Vector3 fell = GameManager_Jump.Instance.Player.position;
				Assert.True(Vector3.Distance(end + new Vector3(0, -10, 3), fell) < 0.1f, fell.ToString());
				Assert.Contains("Text: 再来一次", run.Do("show Canvas"));
			}
		}
	}
}
