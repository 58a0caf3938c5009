using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>PC mode's HTTP requests: the check for the newest version of the app.</summary>
public class HttpManager : MonoBehaviour
{
    public static HttpManager instance;
    public string versionUrl = "http://api.pcgame.example/api/pc/version";

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>Asks for the newest version; onSuccess gets the answer's text, onError the error.</summary>
    public IEnumerator CheckVersion(Action<string> onSuccess, Action<string> onError)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(versionUrl + "?version=" + Application.version))
        {
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
                onError(request.error);
            else
                onSuccess(request.downloadHandler.text);
        }
    }
}
