/*
 * Holds the scene singleton that owns the camera, the dressed riders' animators and the
 * end-of-race result. Update calls ChangeCam every frame with the last stored message. The stored
 * message starts as the qiqiu object, which the camera follows. When Belt sends "ChangeCam" with a
 * winner's rider, a one-second countdown switches the camera to an orbit around the winner or to a
 * fixed losing pose. "Competition" reports the result three seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_Start : MonoBehaviour
{
    public static GameManager_Start instance;
    public Camera cam;
    Vector3 offset;
    public GameObject qiqiu;
    MessageData data;
    /// <summary>
    /// Guards the one-time setup of the win orbit or the lose pose, because CamFollow runs again
    /// every second after the switch.
    /// </summary>
    private bool turnAround = true;

    //骑行比赛结束显示UI
    public GameObject Tug_Panel;
    private CamType camType;
    /// <summary>
    /// Countdown in seconds before a win or lose camera change; it refills to 1 after each change.
    /// </summary>
    float Wintime = 1f;
    public GameObject BigSplash;
    public IEnumerator StopGame;
    public Transform pos;
    public float degree { get; private set; }

    public GameObject[] characters;

    [HideInInspector] public DressUpController selfDress;
    [HideInInspector] public DressUpController otherDress;
    [HideInInspector] public Animator animator_self;
    [HideInInspector] public Animator animator_other;

    private void Awake()
    {
        instance = this;
        MessageCenter.Instance.Register("ChangeCam", ChangeCam);
        MessageCenter.Instance.Register("Competition", Competition);
    }

    private void Competition(MessageData obj)
    {
        // Waits 3 seconds, then true records Results 1 and false records -1. Both send
        // "OpperId:-1" to Flutter.
        StartCoroutine(TimeRun(3, () =>
        {
            if (obj.valueBool)
            {
                OperationsManager.instance.Results = 1;
                OperationsManager.instance.ResultsCompetition(1);
                UnityMessageManager.Instance.SendMessageToFlutter("OpperId:" + -1);
            }
            else
            {
                OperationsManager.instance.Results = -1;
                OperationsManager.instance.ResultsCompetition(-1);
                UnityMessageManager.Instance.SendMessageToFlutter("OpperId:" + -1);
            }
        }));
    }

    /// <summary>
    /// 判断是否是IPad
    /// </summary>
    public static bool IsPad()
    {
        // Lowercases and trims the device model, then checks the first three characters: "ipa"
        // returns true, and "iph" or anything else returns false.
        string str = SystemInfo.deviceModel.ToLower().Trim();
        if (str.Substring(0, 3) == "iph")
        {
            return false;
        }
        else if (str.Substring(0, 3) == "ipa")
        {
            return true;
        }
        return false;
    }

    IEnumerator TimeRun(int seconds, Action action)
    {
        // WaitForSeconds uses scaled time, so a zero timeScale postpones the action.
        yield return new WaitForSeconds(seconds);
        action?.Invoke();
        StopCoroutine(TimeRun(seconds, action));
    }

    // Start is called before the first frame update
    void Start()
    {
        camType = CamType.initial;
        data = new MessageData(qiqiu, -1);
        // The camera keeps this fixed offset from the target while following; on a pad it is
        // pushed 5 units further along Z.
        offset = cam.transform.position - qiqiu.transform.position;
        if (IsPad())
        {
            offset.z += 5;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Re-applies the last message each frame, so the countdown and the follow in ChangeCam
        // advance once per frame.
        ChangeCam(data);
    }

    public void CamFollow(GameObject player, CamType type)
    {
        switch (type)
        {
            case CamType.initial:
                // A factor of deltaTime*5 closes about 8% of the gap per frame at 60 fps, so the
                // camera trails the target smoothly.
                cam.transform.position = Vector3.Lerp(cam.transform.position, player.transform.position + offset, Time.deltaTime * 5);
                break;
            case CamType.Win:
                this.Tug_Panel.gameObject.SetActive(false);
                if (turnAround)
                {
                    // The orbit component is added only once, centred on the winning rider.
                    cam.gameObject.AddComponent<RotateAround>();
                    cam.transform.GetComponent<RotateAround>().CenObj = player.transform;
                    turnAround = false;
                }
                break;
            case CamType.lose:
                this.Tug_Panel.gameObject.SetActive(false);
                if (turnAround)
                {
                    // Snaps the camera to the pos transform once.
                    cam.transform.position = pos.position;
                    cam.transform.rotation = pos.rotation;
                    turnAround = false;
                }
                break;
        }
    }

    public void ChangeCam(MessageData player)
    {
        data = player;
        // The match is on the exact object name "QiQiu", which selects following with the current
        // camType; any other object goes to the win or lose countdown chosen by valueInt.
        if (player.valueobj.name == "QiQiu")
        {
            CamFollow(player.valueobj, camType);
        }
        else
        {
            if (player.valueInt == 1)
            {
                // Counts down one second of calls; at zero the view switches and the timer
                // refills.
                Wintime -= Time.deltaTime;
                if (Wintime <= 0)
                {
                    CamFollow(player.valueobj, camType = CamType.Win);
                    Wintime = 1f;
                }
            }
            else
            {
                Wintime -= Time.deltaTime;
                if (Wintime <= 0)
                {
                    CamFollow(player.valueobj, camType = CamType.lose);
                    Wintime = 1f;
                }
            }
        }
    }

    private void OnDisable()
    {
        // Clears the whole message center, which also drops handlers that other components
        // registered.
        MessageCenter.Instance.Clear();
    }
}

/// <summary>
/// initial follows the target at an offset, Win orbits the winner, and lose holds the fixed pos
/// pose.
/// </summary>
public enum CamType
{
    initial,
    Win,
    lose
}
