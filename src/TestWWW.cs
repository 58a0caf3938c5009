using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Mars;
using UnityEngine.Rendering.PostProcessing;
using Newtonsoft.Json;

public class TestWWW : MonoBehaviour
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
        StartCoroutine(Test());
    }

    IEnumerator Test()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("authorization", "");

        WWW www = new WWW("http://test.gameserver.example/api/app/game/getItems", null, dic);
        yield return www;
        Debug.Log(www.text);
    }

    void Update()
    {
    }
}
