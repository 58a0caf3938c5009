/*
 * Drives a name tag over a character, made of a background, a country flag, a name and an optional
 * team tag, that faces the main camera and fades in and out. The parent hierarchy picks the mode:
 * a PlayerBase means moving 3D, a Jumper means static 3D, and anything else means video. Each
 * OnEnable resets the tag and starts that mode's schedule, and OnDisable cancels pending Invokes.
 * Show sets a fade-in that Update carries out, and a finished fade-in queues Hide four seconds
 * later. That fade-out disables the elements of non-player tags.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FlagController : MonoBehaviour
{
    #region MY VAR

    /// <summary>
    /// Re-arm flag for the distance checks. Once the tag has been shown, it can show again only
    /// after the distance leaves the wider hide range.
    /// </summary>
    bool isCanShow = true;

    GameMode gameMode = GameMode.GM_3D_Moving;

    /// <summary>
    /// True when the PlayerBase's object name contains "Player". This component never disables such
    /// a tag's elements.
    /// </summary>
    bool isPlayer;

    Canvas canvas;
    UnityEngine.UI.Image TeamTag;
    UnityEngine.UI.Image BG;
    UnityEngine.UI.Image Flag;
    UnityEngine.UI.Text Name;

    enum ColorStatus 
    {
        CS_Default,
        CS_Showing,
        CS_Hiding,
    }

    ColorStatus colorStatus = ColorStatus.CS_Default;

    PlayerBase playerBase;

    /// <summary>
    /// 与玩家的距离（循环值）
    /// </summary>
    public float distanceWithPlayerLoop;
    /// <summary>
    /// 视频模式距离里程
    /// </summary>
    public float distanceWithPlayerLoopVideo;
    /// <summary>
    /// 判断显示的里程范围
    /// </summary>
    public RangeFloatWith2 checkDistanceShowRange = new RangeFloatWith2(-1f, 10f);
    /// <summary>
    /// The hide range is wider than the show range. For example, a tag shown at 5 re-arms only
    /// after the distance passes 15 or drops below −5, so hovering at a show edge does not
    /// retrigger it every poll.
    /// </summary>
    public RangeFloatWith2 checkDistanceHideRange = new RangeFloatWith2(-5f, 15f);

    /// <summary>
    /// The video ranges apply to the parent's world z instead of a player distance.
    /// </summary>
    public RangeFloatWith2 checkDistanceShowRangeVideo = new RangeFloatWith2(0, 5f);
    public RangeFloatWith2 checkDistanceHideRangeVideo = new RangeFloatWith2(-0.1f, 10f);

    /// <summary>
    /// 是否显示标签
    /// </summary>
    bool isShowTag;

    #endregion


    #region MY FUNC

    void Awake()
    {
        Settings();
    }

    void Settings()
    {
        SetPlayerBase();

        canvas = transform.GetComponent<Canvas>();
        // TeamTag is optional; the BG, Flag and Name children are required.
        if (transform.Find("TeamTag"))
        {
            TeamTag = transform.Find("TeamTag").GetComponent<UnityEngine.UI.Image>();
        }
        BG = transform.Find("BG").GetComponent<UnityEngine.UI.Image>();
        Flag = transform.Find("Flag").GetComponent<UnityEngine.UI.Image>();
        Name = transform.Find("Name").GetComponent<UnityEngine.UI.Text>();
    }

    /// <summary>
    /// 设置PlayerBase
    /// </summary>
    void SetPlayerBase()
    {
        // Awake runs before OnEnable, so the mode is known before Init reads it.
        playerBase = transform.GetComponentInParent<PlayerBase>();
        if (playerBase)
        {
            isPlayer = playerBase.name.Contains("Player");
            gameMode = GameMode.GM_3D_Moving;
        }
        else if (transform.GetComponentInParent<Jumper>())
        {
            gameMode = GameMode.GM_3D_Static;
        }
        else
        {
            gameMode = GameMode.GM_Video;
        }
    }

    void Start()
    {
        
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        isCanShow = true;
        colorStatus = ColorStatus.CS_Default;
        // The tag starts fully transparent. In moving mode the local player's tag stays
        // transparent until Show is called.
        SetColors(0f);

        switch (gameMode)
        {
            case GameMode.GM_3D_Static:
                SetBG_Flag_Name_Enable(true);
                Show();
                // The finished fade-in, about 0.25 s later, cancels this call and queues Hide 4 s
                // out.
                Invoke("Hide", 3f);
                break;
            case GameMode.GM_3D_Moving:
                if (!isPlayer)
                {
                    SetBG_Flag_Name_Enable(false);
                    InvokeRepeating("CheckDistanceWithPlayer", 0.1f, 0.1f);
                }
                break;
            case GameMode.GM_Video:
                SetBG_Flag_Name_Enable(false);
                InvokeRepeating("CheckDistanceWithPlayerVideo", 0.1f, 0.1f);
                break;
            default:
                break;
        }
    }

    void Update()
    {
        UpdateFlagAngleByMainCamera();
        UpdateColor();

        UpdateTeamTag();
    }

    /// <summary>
    /// 设置与玩家的距离差
    /// </summary>
    void CheckDistanceWithPlayer()
    {
        //跳绳模式
        if (Global.isRopeSkippingMode)
        {
            // In rope-skipping mode no tag appears on approach.
            return;
        }
        
        if (GameManager.instance)
        {
            // Without a GameManager, the previous distance is reused.
            distanceWithPlayerLoop = GameManager.instance.ConvertDistanceWithPlayerToLoop(playerBase.distanceWithPlayer);
        }
        
        if (isCanShow)
        {
            // The interval is open: a distance of 3 shows the tag, while −1 or 10 do not.
            if (distanceWithPlayerLoop< checkDistanceShowRange.max && distanceWithPlayerLoop > checkDistanceShowRange.min)
            {
                Show();
                isCanShow = false;
            }
        }
        else 
        {
            if (distanceWithPlayerLoop > checkDistanceHideRange.max || distanceWithPlayerLoop < checkDistanceHideRange.min)
            {
                isCanShow = true;
            }
        }
    }
    /// <summary>
    /// 视频模式
    /// </summary>
    void CheckDistanceWithPlayerVideo()
    {
        // Video mode uses the parent's world Z as the distance, checked against the video ranges.
        distanceWithPlayerLoopVideo = transform.parent.position.z;

        if (isCanShow)
        {
            if (distanceWithPlayerLoopVideo < checkDistanceShowRangeVideo.max && distanceWithPlayerLoopVideo > checkDistanceShowRangeVideo.min)
            {
                Show();
                isCanShow = false;
            }
        }
        else
        {
            if (distanceWithPlayerLoopVideo > checkDistanceHideRangeVideo.max || distanceWithPlayerLoopVideo < checkDistanceHideRangeVideo.min)
            {
                isCanShow = true;
            }
        }
    }
    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        // The local player's elements are left as they are; only the fade state changes.
        if (!isPlayer)
        {
            SetBG_Flag_Name_Enable(true);
        }

        colorStatus = ColorStatus.CS_Showing;
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {         
        colorStatus = ColorStatus.CS_Hiding;
    }
    public void SetName(string _name)
    {
        Name.text = _name;
    }
    public void SetFlag(string cc)
    {
        Flag.sprite = Resources.Load("Images/cflag/" + cc, typeof(Sprite)) as Sprite;
    }
    public void SetTeamTag(string _tag)
    {
        //普通模式
        if (GameManager.instance != null)
        {
            // The team tag shows only when it matches the local player's tag, and "0" never shows.
            // The game manager takes priority over the video one. With neither manager present,
            // the previous setting stays.
            isShowTag = (_tag == GameManager.instance.player_tag && _tag != "0");
        }
        //视频模式
        else if (GameManagerForVideoModel.instance != null)
        {
            isShowTag = (_tag == GameManagerForVideoModel.instance.player_tag && _tag != "0");
        }
    }
    /// <summary>
    /// 更新小队标签
    /// </summary>
    void UpdateTeamTag()
    {
        if (TeamTag == null)
        {
            return;
        }
        if (TeamTag.enabled != isShowTag)
        {
            TeamTag.enabled = isShowTag;
        }
    }


    #region 颜色控制
    const float colorChangeSpeed = 2f;

    float curAlph = 0;

    void UpdateColor()
    {
        switch (colorStatus)
        {
            case ColorStatus.CS_Showing:
                // Fades continue from the flag's current alpha, so a state switch mid-fade carries
                // on from where it was instead of jumping.
                curAlph = Flag.color.a;
                if (curAlph < (1f - 0.02f))
                {
                    // Fade-in runs at 4 per second, about 0.25 s from zero. Fade-out below runs at
                    // 2 per second, about 0.5 s.
                    curAlph = curAlph + Time.deltaTime * colorChangeSpeed*2f;
                }
                else 
                {
                    curAlph = 1f;
                    colorStatus = ColorStatus.CS_Default;
                    // Restarts the hide timer, so the tag stays fully visible for 4 s after each
                    // completed fade-in.
                    if (IsInvoking("Hide"))
                    {
                        CancelInvoke("Hide");
                    }
                    Invoke("Hide", 4f);
                }
                SetColors();
                break;
            case ColorStatus.CS_Hiding:
                curAlph = Flag.color.a;
                if (curAlph > (0f + 0.02f))
                {
                    curAlph = curAlph - Time.deltaTime * colorChangeSpeed;
                }
                else
                {
                    curAlph = 0f;
                    colorStatus = ColorStatus.CS_Default;
                }
                SetColors();
                // Elements are switched off only once the fade-out completes.
                if (colorStatus == ColorStatus.CS_Default && !isPlayer)
                {
                    SetBG_Flag_Name_Enable(false);
                }
                break;
            default:
                break;
        }
    }

    void SetColors()
    {
        SetColors(curAlph);
    }
    void SetColors(float _alph)
    {
        // The background uses half the flag and name alpha.
        BG.color = new Color(0f, 0f, 0f, _alph / 2f);
        Flag.color = new Color(1f, 1f, 1f, _alph);
        Name.color = new Color(1f, 1f, 1f, _alph);
    }
    #endregion

    /// <summary>
    /// 设置背景、国旗、名字是否启用
    /// </summary>
    void SetBG_Flag_Name_Enable(bool isEnable)
    {
        BG.enabled = isEnable;
        Flag.enabled = isEnable;
        Name.enabled = isEnable;
    }

    /// <summary>
    /// 标签的角度，永远与主摄像角度一致
    /// </summary>
    void UpdateFlagAngleByMainCamera()
    {
        if (Global.GetMainCameraTransform() != null)
        {
            // Copies the camera's rotation rather than looking at the camera, so each tag stays
            // parallel to the screen.
            transform.rotation = Global.GetMainCameraTransform().rotation;
        }

    }

    private void OnEnable()
    {
        Init();
    }

    private void OnDisable()
    {
        // Stops the polling and any pending Hide; OnEnable restarts them through Init.
        CancelInvoke();
    }
    #endregion
}
