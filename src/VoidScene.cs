using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class VoidScene : MonoBehaviour
{
    void Awake()
    {
        Debug.Log(" ----------------------------------------  进入  " + SceneManager.GetActiveScene().name + "     :     " + Screen.orientation + "   ----------------------------------------");

        UnityMessageManager.Instance.SendMessageToFlutter("EnterScene:" + SceneManager.GetActiveScene().name);

        Resources.UnloadUnusedAssets();

        GC.Collect();
    }
}
