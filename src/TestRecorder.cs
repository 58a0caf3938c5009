using UnityEngine;
using UnityEngine.SceneManagement;

public class TestRecorder : MonoBehaviour
{
    void Awake()
    {
        Settings();
    }

    void Settings()
    {
    }
    void Start()
    {
        Init();
    }

    void Init()
    {
        Global.isRecorderMode = true;

        SceneManager.LoadScene(nameof(GameScenes.Scenes8));
    }

    void Update()
    {
    }
}
