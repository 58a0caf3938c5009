using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
	public class StartupTests
	{
		[Fact]
		public void StartTellsFlutterAndLoadsScenesByName()
		{
			using (var run = new GameRun())
			{
				Assert.Equal(new[] { "EnterScene:LoadingScene", "UnityStart" }, run.Flutter);
				Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);

				run.Do("ScenesManager LoadScene LaunchScene", "wait 0.1");

				Assert.Equal(new[] { "EnterScene:LoadingScene", "UnityStart" }, run.FlutterFrom(2));
				Assert.Contains("ScenesManager: active", run.Do("show ScenesManager"));
				Assert.Single(UnityEngine.Object.FindObjectsOfType<ScenesManager>());
			}
		}
	}
}
