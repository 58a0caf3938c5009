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

		[Fact]
		public void RecorderSettingsReachGlobal()
		{
			using (var run = new GameRun())
			{
				run.Do("LoadingSceneController SetRecorderMode [{\"id\":0}]", "LoadingSceneController SetRecorderTime 30.9",
					"LoadingSceneController SetRecorderDirection 1");
				Assert.Equal("[{\"id\":0}]", Global.RecorderInfoListForJsonString);
				Assert.Equal(30, Global.recorderTime);
				Assert.Equal(ScreenDirection.Portrait, Global.recorderDirection);

				run.Do("LoadingSceneController SetRecorderDirection 0");
				Assert.Equal(ScreenDirection.Landscape, Global.recorderDirection);
				run.Do("LoadingSceneController SetRecorderDirection landscape");
				Assert.Equal(ScreenDirection.Portrait, Global.recorderDirection);
			}
		}

		[Fact]
		public void UnknownSceneIsRefusedAndTheGameGoesOn()
		{
			using (var run = new GameRun())
			{
				run.Do("ScenesManager LoadScene Nowhere", "wait 0.1");

				Assert.Contains(run.Logs, l => l.StartsWith("Error: Scene 'Nowhere' couldn't be loaded"));
				Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
				run.Do("LoadingSceneController SetRecorderTime 12");
				Assert.Equal(12, Global.recorderTime);
			}
		}
	}
}
