/*
 * Runs the matchmaking screen before a jump match. The MSG_Loading_Jump message fills in either
 * the local rider (valueInt 0) or the opponent, downloading avatars or loading built-in pictures.
 * The chosen textures are stored on GameManagerJump for the race panels. Once the opponent is
 * ready, both name plates slide in, and a second later this screen closes and the ready and race
 * panels open. While the matching text is visible, it animates a growing row of dots.
 */
using LitJson;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public RawImage self_icon;
    public Text self_name;

    public RawImage other_iconParte;
    public RawImage other_icon;
    public Text other_name;

    public Text MatchText;
    public Transform ReadyPanel;
    public Transform JumpPanel;

    public RectTransform left;
    public RectTransform right;

    /// <summary>
    /// Rest positions of the two plates, captured in Awake and used as the slide-in targets.
    /// </summary>
    Vector2 leftpos;
    Vector2 rightpos;
    public Button QuiteBtn;

    /// <summary>
    /// Result of the latest SoketLoad; it is null after a failed download.
    /// </summary>
    Texture2D texture;
    private string MatchStr = "匹配中...";
    /// <summary>
    /// str starts as the first three characters of MatchStr, so index 3 is the next character to
    /// append.
    /// </summary>
    int index = 3;
    string str = "匹配中";
    float MatchTime = 0;

    void Awake()
    {
        leftpos = left.anchoredPosition;
        rightpos = right.anchoredPosition;
        MessageCenter.Instance.Register(MessageName.MSG_Loading_Jump, Loading_Jump);
        // GameManagerJump.instance must exist before this Awake runs.
        GameManagerJump.instance.otherflag = true;
        GameManagerJump.instance.selfflag = true;
        QuiteBtn.onClick.AddListener(() =>
        {
            UnityMessageManager.Instance.SendMessageToFlutter("Quit_Tug");
        });
    }

    private void Loading_Jump(MessageData obj)
    {
        if(obj.valueInt == 0)
        {
            Debug.Log("姓名：" + obj.valueInfo.name);
            StartCoroutine(Init(obj.valueInfo.avatar, obj.valueInfo.name,obj.valueInfo.sex));
        }
        else
        {
            // Hiding MatchText also halts the dot animation, which runs only while that text is
            // active.
            other_iconParte.gameObject.SetActive(true);
            other_icon.gameObject.SetActive(true);
            other_name.gameObject.SetActive(true);
            MatchText.gameObject.SetActive(false);
            // A robot opponent's avatar is a Resources path and is loaded at once; a real
            // opponent's avatar is downloaded first.
            if (GameManagerJump.instance.Robot)
            {
                other_icon.texture = Resources.Load<Sprite>(obj.valueInfo.avatar).texture;
                GameManagerJump.instance.othericon = Resources.Load<Sprite>(obj.valueInfo.avatar).texture;
                other_name.text = obj.valueInfo.name;
                MatchSucceeded();
            }
            else
            {
                StartCoroutine(MatchSucceeded(obj.valueInfo.avatar, obj.valueInfo.name,obj.valueInfo.sex));
            }
        }
    }
    public IEnumerator Init(string icon,string name,int sex)
    {
        // Waits for the download to finish before choosing a picture, so texture holds this call's
        // result.
        yield return StartCoroutine(SoketLoad(icon));
        // For the fixed default avatar address a built-in picture is used instead: sex 0 gives
        // Picture/Assembly, and any other value gives Picture/Girl.
        if (icon == "https://avatar.cdn.example/default0.png")
        {
            if (sex == 0)
            {
                self_icon.texture = Resources.Load<Sprite>("Picture/Assembly").texture;
                GameManagerJump.instance.selficon = Resources.Load<Sprite>("Picture/Assembly").texture;
            }
            else
            {
                self_icon.texture = Resources.Load<Sprite>("Picture/Girl").texture;
                GameManagerJump.instance.selficon = Resources.Load<Sprite>("Picture/Girl").texture;
            }
        }
        else
        {
            // If the download failed, texture is null.
            self_icon.texture = texture;
            GameManagerJump.instance.selficon = texture;
        }
        self_name.text = name;
    }
    /// <summary>
    /// The shared texture field is written by every SoketLoad call and read as soon as this load
    /// has finished, before any other load can write it.
    /// </summary>
    public IEnumerator MatchSucceeded(string icon,string name,int sex) 
    {
        yield return StartCoroutine(SoketLoad(icon));
        if(icon == "https://avatar.cdn.example/default0.png")
        {
            if (sex == 0)
            {
                other_icon.texture = Resources.Load<Sprite>("Picture/Assembly").texture;
                GameManagerJump.instance.othericon = Resources.Load<Sprite>("Picture/Assembly").texture;
            }
            else
            {
                other_icon.texture = Resources.Load<Sprite>("Picture/Girl").texture;
                GameManagerJump.instance.othericon =Resources.Load<Sprite>("Picture/Girl").texture;
            }
        }
        else
        {
            other_icon.texture = texture;
            GameManagerJump.instance.othericon = texture;
        }
        other_name.text = name;
        // The slide-in starts only after the opponent's icon and name are set.
        MatchSucceeded();
    }

    public void MatchSucceeded()
    {
        // Plates start off-screen at x -600 and 645, keep their current y, and spring back to
        // their rest positions over one second.
        left.anchoredPosition = new Vector2(-600f, left.anchoredPosition.y);
        right.anchoredPosition = new Vector2(645f, right.anchoredPosition.y);
        // iTween reports each value through the named onupdate methods, so onupdateL and onupdateR
        // must keep these exact names.
        iTween.ValueTo(left.gameObject, iTween.Hash(new object[]
        {           
            "from", left.anchoredPosition, "to", leftpos, "onupdatetarget", this.gameObject, "onupdate","onupdateL", "time", 1, "easeType", iTween.EaseType.spring
        }));
        // Only the right tween has an oncomplete; both start together and last one second, so
        // AnimatorPlay runs when the slide ends.
        iTween.ValueTo(right.gameObject, iTween.Hash(new object[]
        {
            "from", right.anchoredPosition, "to", rightpos, "onupdatetarget", this.gameObject, "onupdate","onupdateR","time", 1,"easeType", iTween.EaseType.spring,"oncomplete", "AnimatorPlay", "oncompletetarget", this.gameObject
        }));
    }

    void onupdateL(Vector2 _value)
    {
        left.anchoredPosition = _value;
    }
    void onupdateR(Vector2 _value)
    {
        right.anchoredPosition = _value;
    }

    void AnimatorPlay()
    {
        // Invoke looks CloseUI up by name and calls it after a one-second pause.
        Invoke("CloseUI", 1f);
    }

    public void CloseUI()
    {
        // Disabling this object triggers OnDisable, which unregisters the loading handler.
        gameObject.SetActive(false);
        ReadyPanel.gameObject.SetActive(true);
        JumpPanel.gameObject.SetActive(true);
        // The ready panel opened here counts down and then starts the race timer.
        GameManagerJump.instance.playGame = true;
    }

    public IEnumerator SoketLoad(string Web)
    {
        using (WWW www = new WWW(Web))
        {
            while (!www.isDone)
            {
                yield return null;   //这里必须执行等待语句来结束本帧，否则会一直在while这个死循环内运行下去
            }
            // Cleared before the result is checked, so a failed load leaves null rather than an
            // earlier image.
            texture = null;

            if (string.IsNullOrEmpty(www.error))
            {
                try
                {
                    texture = www.texture;
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
            }
            else
            {
                Debug.Log("通信检测有误");
                Debug.LogWarning(www.error);
            }
            www.Dispose();
        }
    }

    private void OnDisable()
    {
        MessageCenter.Instance.Remove(MessageName.MSG_Loading_Jump, Loading_Jump);
    }

    private void AnimatorText()
    {
        if (MatchText.IsActive())
        {
            MatchTime += Time.deltaTime;
            // Every half second one more character is appended: the prefix plus one dot, then two
            // dots, then three. When index reaches 6 the text resets to the prefix, giving a
            // two-second cycle.
            if (MatchTime >= 0.5f)
            {
                if (index < MatchStr.Length)
                {
                    str += MatchStr[index];
                    MatchText.text = str;
                    index++;
                    MatchTime = 0;
                }
                else
                {
                    index = 3;
                    str = "匹配中";
                    MatchText.text = str;
                    MatchTime = 0;
                }
               
            }
        }
    }

    private void LateUpdate()
    {
        AnimatorText();
    }

}
public class JumpInfo
{
    public string name;
    public int ftp;
    public int goal;
    public int rest;
    public int timeIn;
    public string cc;
}
