using UnityEngine;

namespace Host
{
	/// <summary>
	/// The scene set-ups: for each scene the code loads, the GameObjects, components, references and
	/// prefabs that its scripts look up or use, as the scene file would hold them.
	/// </summary>
	public static partial class SceneSetups
	{
		public static void RegisterAll()
		{
			EngineHost.RegisterScene(HostSession.LaunchScene, () => Create<LaunchSceneManager>("LaunchSceneManager"));
			EngineHost.RegisterScene("LoadingScene", () =>
			{
				Create<LoadingSceneController>("LoadingSceneController");
				Create<ScenesManager>("ScenesManager");
			});
			// Resources/Images/Rider and Images/Runner hold the clothes' textures, loaded by path.
			EngineHost.RegisterArtFolder("Images/Rider", typeof(Texture2D));
			EngineHost.RegisterArtFolder("Images/Runner", typeof(Texture2D));
			EngineHost.RegisterPrefab("Prefabs/ScenesManager", () => Create<ScenesManager>("ScenesManager").gameObject);
			RegisterRaceScenes();
			RegisterRunnerPrefabs();
			RegisterVideoScene();
			RegisterDressUpScene();
			RegisterTakeAJumpScene();
			RegisterZombie();
			RegisterRopeSkipping();
			RegisterRpg();
			RegisterPcScenes();
			RegisterJumpPk();
			RegisterTug();
		}

		/// <summary>A UI part: a GameObject with its RectTransform and the component, active or not.</summary>
		static T UiPart<T>(string name, Transform parent, bool active = true) where T : Component
		{
			var go = New(name, parent);
			go.AddComponent<RectTransform>();
			go.SetActive(active);
			return go.AddComponent<T>();
		}

		/// <summary>A new GameObject named after its script, holding that script.</summary>
		static T Create<T>(string name, Transform parent = null) where T : Component
		{
			var go = new GameObject(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			return go.AddComponent<T>();
		}
	}
}
