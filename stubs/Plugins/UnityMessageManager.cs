// Stand-in for flutter-unity-widget's UnityMessageManager: the game's channel back to the Flutter app.
using System;
using UnityEngine;

public class UnityMessageManager : MonoBehaviour
{
    /// <summary>Message names the game sends by nameof.</summary>
    public enum MessageToFlutter { StartPushMessage, SendCurrentVideoTime }

    /// <summary>Raised with each message the game sends; the host prints it, tests record it.</summary>
    public static event Action<string> OnMessageToFlutter;

    static UnityMessageManager instance;

    /// <summary>The bridge; created on first use on a GameObject kept across scene loads.</summary>
    public static UnityMessageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UnityMessageManager>();
                if (instance == null)
                {
                    var go = new GameObject("UnityMessageManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<UnityMessageManager>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null) instance = this;
    }

    public void SendMessageToFlutter(string message)
    {
        OnMessageToFlutter?.Invoke(message);
    }
}
