/*
 * Logs the active scene and screen orientation in Awake, then loads the scene named "LoadingScene"
 * in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LaunchSceneManager : MonoBehaviour
{
    void Awake()
    {
        Debug.Log(" ----------------------------------------  进入  " + SceneManager.GetActiveScene().name + "     :     " + Screen.orientation + "   ----------------------------------------");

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
        SceneManager.LoadScene("LoadingScene");
    }

    void Update()
    {
    
    }
}
