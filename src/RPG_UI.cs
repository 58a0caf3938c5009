/*
 * Drives the tower-defence HUD through four messages that OnEnable subscribes to. "MSG_Reset"
 * picks the active skill toggle and refreshes the counts and money. "MSG_UITimeChang" formats the
 * clock. "MSG_ChangLaser" and "MSG_CloseFlag" set the charging flag that gates Update. While
 * charging, BatteryUIChang turns each whole second on the selected toggle into a target fill, and
 * UpdateSkill_Laser_fillAmount eases the icon toward it and triggers the batteries at 0.9.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tower-defence HUD. It refreshes skill counts, money and time from messages, and while charging is
/// set it runs the missile and laser charge icons every frame.
/// </summary>
public class RPG_UI : MonoBehaviour
{
    public AudioSource AudioSource;
    public static RPG_UI instance;
    public Image Skill_Missile;
    public Image Skill_Laser;
    public Text Skill_MissileNumText;
    public Text Skill_LaserNumText;
    public Toggle MissileSelect, LaserSelect, GenSelecct, NoSelect;
    public Text TimeText;
    /// <summary>
    /// Set from MSG_Reset and returned to 0 when a charge completes.
    /// </summary>
    int mode = 0;
    public Text Skill_MissText, Skill_LaserText, Skill_BatteryText;
    public Image Skill_MissImage, Skill_LaserImage;
    Color InitColor;
    public Text MoneyText;

    private void Awake()
    {
        instance = this;
        Skill_Missile.gameObject.SetActive(false);
        Skill_Laser.gameObject.SetActive(false);
        InitColor = Skill_MissileNumText.color;
        // Load order fixes the ids used by PlayAudio: 0 is Boss and 1 is monster.
        ClipList.Add(Resources.Load<AudioClip>("Audio/Boss"));
        ClipList.Add(Resources.Load<AudioClip>("Audio/monster"));
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayAudio(int id)
    {
        // id indexes ClipList, so only 0 and 1 match the two clips loaded in Awake.
        AudioSource.clip = ClipList[id];
        AudioSource.Play();
    }

    /// <summary>
    /// 停止音效
    /// </summary>
    public void CloseAduio()
    {
        AudioSource.Stop();
    }
    List<AudioClip> ClipList = new List<AudioClip>();

    void Start()
    {
        Debug.Log(InitColor + "颜色");
    }


    private void ChangLaser(MessageData obj)
    {
        charging = obj.valueBool;
    }

    private void CloseFlag(MessageData obj)
    {
        charging = obj.valueBool;
    }

    private void ResetStart(MessageData obj)
    {
        // Mode 0 selects the general toggle, 1 the missile, 2 the laser and -1 none. Modes 0 and
        // -1 also clear both fills.
        mode = obj.valueInt;

        switch (mode)
        {
            case 0:
                GenSelecct.isOn = true;
                Skill_Laser.fillAmount = 0;
                Skill_Missile.fillAmount = 0;
                break;
            case 1:
                // A count of 0 still selects the missile; only a negative count turns the number
                // red, shows the missile image and falls back to the general toggle. Mode 2
                // follows the same rule for the laser.
                if (RPGModel.Skill_Missile >= 0)
                {
                    MissileSelect.isOn = true;
                    Skill_MissileNumText.color = InitColor;
                }
                else
                {
                    Skill_Laser.fillAmount = 0;
                    Skill_Missile.fillAmount = 0;
                    Skill_MissImage.gameObject.SetActive(true);
                    Skill_MissileNumText.color = Color.red;
                    GenSelecct.isOn = true;
                }

                break;
            case 2:
                if (RPGModel.Skill_laser >= 0)
                {
                    LaserSelect.isOn = true;
                    Skill_LaserNumText.color = InitColor;
                }
                else
                {
                    Skill_Laser.fillAmount = 0;
                    Skill_Missile.fillAmount = 0;
                    Skill_LaserImage.gameObject.SetActive(true);
                    Skill_LaserNumText.color = Color.red;
                    GenSelecct.isOn = true;
                }

                break;
            case -1:
                NoSelect.isOn = true;
                Skill_Laser.fillAmount = 0;
                Skill_Missile.fillAmount = 0;
                break;
        }

        // Counts show as "X" plus the number, with zero or negatives shown as "X0": 3 gives "X3"
        // and -2 gives "X0".
        Skill_MissileNumText.text = "X" + RPGModel.Skill_Missile.ToString();
        if (RPGModel.Skill_Missile <= 0)
        {
            Skill_MissileNumText.text = "X0";
        }

        Skill_LaserNumText.text = "X" + RPGModel.Skill_laser.ToString();
        if (RPGModel.Skill_laser <= 0)
        {
            Skill_LaserNumText.text = "X0";
        }

        MoneyText.text = RPGModel.instance.MoneyNum.ToString();
    }

    /// <summary>
    ///  初始化UI
    /// </summary>
    public void InitUI()
    {
        Debug.Log("初始化UI 导弹最小值" + RPGModel.instance.missmin);
        Skill_MissileNumText.text = "X" + RPGModel.Skill_Missile.ToString();
        if (RPGModel.Skill_Missile <= 0)
        {
            Skill_MissileNumText.text = "X0";
        }

        Skill_LaserNumText.text = "X" + RPGModel.Skill_laser.ToString();
        if (RPGModel.Skill_laser <= 0)
        {
            Skill_LaserNumText.text = "X0";
        }

        // Shows the power bands in watts. For example, batterymin 50, missmin 150 and missmax 300
        // give "50W~150W" for the battery, "150W~300W" for the missile and ">300W" for the laser.
        Skill_BatteryText.text = RPGModel.instance.batterymin.ToString() + "W~" + RPGModel.instance.missmin + "W";
        Skill_MissText.text = RPGModel.instance.missmin + "W~" + RPGModel.instance.missmax + "W";
        Skill_LaserText.text = ">" + RPGModel.instance.missmax + "W";
        MoneyText.text = RPGModel.instance.MoneyNum.ToString();
    }

    private void TimeChang(MessageData obj)
    {
        TimeText.text = FormatTime(obj.valueFloat);
    }

    //如果小时为0，只显示分钟和秒
    public static string FormatTime(float seconds)
    {
        // Convert.ToInt32 rounds to the nearest whole second. Then 3725 gives "01:02:05", 125
        // gives "02:05" and 45 gives "00:45". Hours counts only the part below a day, so 90000
        // gives "01:00:00".
        TimeSpan ts = new TimeSpan(0, 0, System.Convert.ToInt32(seconds));
        string str = "";
        // 如果大于0，显示小时
        if (ts.Hours > 0)
        {
            str = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }

        //如果小时等于0但分钟大于0只显示分钟和秒
        // 如果小时等于0且分钟等于0则只显示秒
        if (ts.Hours == 0 && ts.Minutes > 0)
        {
            str = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }

        if (ts.Hours == 0 && ts.Minutes == 0)
        {
            str = "00:" + ts.Seconds.ToString("00");
        }

        return str;
    }

    /// <summary>
    /// One target serves both icons. When a skill's toggle is on, BatteryUIChang zeroes the other
    /// icon's fill each frame.
    /// </summary>
    public float targetFillAmount;
    int MissTime;
    float MissSleep;
    int LaserTime;
    float LaserSleep;
    bool missBool, laserBool;
    /// <summary>
    /// Gate for Update, set from MSG_ChangLaser and MSG_CloseFlag, and cleared when the laser fires
    /// or when the laser has not yet counted a second.
    /// </summary>
    bool charging;

    /// <summary>
    /// 更新攻击图标控制
    /// </summary>
    private void UpdateSkill_Laser_fillAmount()
    {
        // The fill snaps down to the target if above it and otherwise rises by
        // deltaTime/MissReleTime. With MissReleTime 5 the target steps 0.2 each second, and the
        // fill climbs 0.2 per second behind it.
        if (missBool)
        {
            if (Skill_Missile.fillAmount > targetFillAmount)
            {
                Skill_Missile.fillAmount = targetFillAmount;
            }

            if (Skill_Missile.fillAmount < targetFillAmount)
            {
                Skill_Missile.fillAmount += Time.deltaTime / RPGModel.instance.MissReleTime;
            }
        }

        if (laserBool)
        {
            if (Skill_Laser.fillAmount > targetFillAmount)
            {
                Skill_Laser.fillAmount = targetFillAmount;
            }

            if (Skill_Laser.fillAmount < targetFillAmount)
            {
                Skill_Laser.fillAmount += Time.deltaTime / RPGModel.instance.LaserReleTime;
            }
        }

        // 0.9 counts as a full charge. The laser resets, clears charging and fires from every battery
        // in the same frame.
        if (Skill_Laser.fillAmount >= 0.9f)
        {
            Skill_Laser.fillAmount = 0;
            Skill_Laser.gameObject.SetActive(false);
            mode = 0;
            laserBool = false;
            charging = false;
            foreach (Transform tran in RPGModel.instance.BatteryList)
            {
                tran.GetComponent<Battery>().BatteryLaser();
            }
        }

        // Unlike the laser, a full missile charge only sets Missflag on each battery and leaves
        // charging set.
        if (Skill_Missile.fillAmount >= 0.9f)
        {
            Skill_Missile.fillAmount = 0;
            Skill_Missile.gameObject.SetActive(false);
            mode = 0;
            missBool = false;
            foreach (Transform tran in RPGModel.instance.BatteryList)
            {
                tran.GetComponent<Battery>().Missflag = true;
            }
        }
    }

    void BatteryUIChang()
    {
        if (MissileSelect.isOn)
        {
            Skill_Laser.fillAmount = 0;
            MissSleep += Time.deltaTime;
            missBool = true;
            Skill_Missile.gameObject.SetActive(true);

            // Each full second adds one step while MissTime is at most MissReleTime, so MissTime
            // can reach MissReleTime+1. With MissReleTime 3 the targets run 0.33, 0.67, 1.0, then
            // 1.33. MissSleep is reset to 0 rather than reduced by 1, so the time past the second
            // is dropped.
            if (MissSleep >= 1 && MissTime <= RPGModel.instance.MissReleTime)
            {
                MissSleep = 0;
                MissTime++;

                targetFillAmount = (float)MissTime / RPGModel.instance.MissReleTime;
            }

            // Without an enemy the charge and icon reset every frame, so charging only progresses
            // while an enemy exists.
            if (RPGModel.instance.enemy == null)
            {
                MissSleep = 0f;
                MissTime = 0;
                missBool = false;
                Skill_Missile.fillAmount = 0;
                Skill_Missile.gameObject.SetActive(false);
            }
        }
        else
        {
            // Turning the missile toggle off discards any partial charge, so the next selection
            // starts from zero.
            MissTime = 0;
            MissSleep = 0;
            missBool = false;
            Skill_Missile.fillAmount = 0;
            Skill_Missile.gameObject.SetActive(false);
        }


        if (LaserSelect.isOn)
        {
            Skill_Missile.fillAmount = 0;
            LaserSleep += Time.deltaTime;
            laserBool = true;
            Skill_Laser.gameObject.SetActive(true);
            if (LaserSleep >= 1 && LaserTime <= RPGModel.instance.LaserReleTime)
            {
                LaserSleep = 0;
                LaserTime++;

                targetFillAmount = (float)LaserTime / RPGModel.instance.LaserReleTime;
            }

            if (RPGModel.instance.enemy == null)
            {
                LaserSleep = 0f;
                LaserTime = 0;
                laserBool = false;
                Skill_Laser.fillAmount = 0;
                Skill_Laser.gameObject.SetActive(false);
            }

            // During the first second LaserTime is still 0, so charging clears and Update stops
            // ticking until a MSG_ChangLaser or MSG_CloseFlag message sets it again.
            if (LaserTime == 0)
            {
                charging = false;
            }
        }
        else
        {
            LaserSleep = 0f;
            LaserTime = 0;
            laserBool = false;
            Skill_Laser.fillAmount = 0;
            Skill_Laser.gameObject.SetActive(false);
        }

        // With the general toggle on, every battery's SendBattery runs once per frame while
        // charging.
        if (GenSelecct.isOn)
        {
            foreach (Transform tran in RPGModel.instance.BatteryList)
            {
                tran.GetComponent<Battery>().SendBattery();
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Fill easing runs before the toggle step, so a target raised in BatteryUIChang is first
        // applied on the next frame.
        if (charging)
        {
            UpdateSkill_Laser_fillAmount();
            BatteryUIChang();
        }
    }

    private void OnEnable()
    {
        MessageCenter.Instance.Register("MSG_UITimeChang", TimeChang);
        MessageCenter.Instance.Register("MSG_Reset", ResetStart);
        MessageCenter.Instance.Register("MSG_CloseFlag", CloseFlag);
        MessageCenter.Instance.Register("MSG_ChangLaser", ChangLaser);
    }

    /// <summary>
    /// Removes every handler registered in OnEnable, so the message center keeps no callbacks into
    /// this disabled object.
    /// </summary>
    private void OnDisable()
    {
        MessageCenter.Instance.Remove("MSG_UITimeChang", TimeChang);
        MessageCenter.Instance.Remove("MSG_Reset", ResetStart);
        MessageCenter.Instance.Remove("MSG_CloseFlag", CloseFlag);
        MessageCenter.Instance.Remove("MSG_ChangLaser", ChangLaser);
        CloseAduio();
    }

    private void OnDestroy()
    {
        CloseAduio();
    }
}
