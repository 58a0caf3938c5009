using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes for Flutter and the debug keys; one instance, made in LoadingScene or from the
/// prefab "Prefabs/ScenesManager", kept across scene loads.
/// </summary>
public class ScenesManager : Singleton<ScenesManager>
{
    public static ScenesManager instance { get { return Instance; } }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>Loads the active game scene again, in recorder mode.</summary>
    public void ReLoadSceneForRecorderMode(string message)
    {
        Global.isRecorderMode = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
