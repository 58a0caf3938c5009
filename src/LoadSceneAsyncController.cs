using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scenes PC mode's game server asks for. The socket's thread only names the scene; the
/// load starts on the main thread, in Update.
/// </summary>
public class LoadSceneAsyncController : MonoBehaviour
{
    public static LoadSceneAsyncController instance;
    volatile string asyncSceneName, sceneName;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void StartLoadSceneAsync(string _sceneName)
    {
        asyncSceneName = _sceneName;
    }

    public void StartLoadScene(string _sceneName)
    {
        sceneName = _sceneName;
    }

    void Update()
    {
        if (asyncSceneName != null)
        {
            StartCoroutine(LoadSceneAsync(asyncSceneName));
            asyncSceneName = null;
        }
        if (sceneName != null)
        {
            SceneManager.LoadScene(sceneName);
            sceneName = null;
        }
    }

    /// <summary>Once the race scene is loaded, the panels give way to it and the cast data feeds its GameManager.</summary>
    IEnumerator LoadSceneAsync(string _sceneName)
    {
        yield return SceneManager.LoadSceneAsync(_sceneName);
        PCUIManager.instance.SetPanelName(PanelName.Null);
        PCModeManager.instance.loadSceneAsyncStatus = LoadSceneAsyncStatus.LoadDone;
    }
}
