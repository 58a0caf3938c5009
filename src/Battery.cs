/*
 * Drives a turret that picks a weapon from a power value received through the message center and
 * then fires at the current enemy each frame. GetPow sorts the power into a BatteryType using
 * RPGModel thresholds. While the static LaunchChange flag is set, LateUpdate aims at the enemy's
 * first child, lets BatteryInfo act on that type, and runs the laser and missile countdowns, which
 * tick once per accumulated second. Batteryflag gates re-classification: BatteryLaser and
 * OnDisable clear it, and the end of a countdown or ResetLaser sets it again. Spawned shells and
 * flares are kept in BatteryList and destroyed together in OnDisable, and every frame the current
 * bombType is broadcast as MSG_Reset.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// 炮台脚本
/// </summary>
public class Battery : MonoBehaviour
{
    /// <summary>
    /// 炮台单例
    /// </summary>
    public static Battery Instance;
    /// <summary>
    /// 电量
    /// </summary>
    private int myPow;
    /// <summary>
    /// 炮台发射口本身
    /// </summary>
    public Transform locator;
    /// <summary>
    /// 炮台发射端口
    /// </summary>
    public Transform Batport;
    /// <summary>
    /// 敌人目标坐标
    /// </summary>
    private Transform Target;
    /// <summary>
    /// 炮台的种类
    /// </summary>
    private BatteryType batteryType;
    /// <summary>
    /// 弹药的种类
    /// </summary>
    [System.Serializable]
    public class projectile
    {
        public string name;
        /// <summary>
        /// Launch and BatteryLaser index bombList by bombType, so slot 0 is the regular shell, 1
        /// the missile and 2 the laser beam.
        /// </summary>
        public Transform bombPrefab;
        public GameObject muzzleflare;
        /// <summary>
        /// Only slot 0's rapidFire and rapidFireCooldown are read, by SendBattery, to pace regular
        /// shots.
        /// </summary>
        public bool rapidFire;
        public float rapidFireCooldown;
        public bool shotgunBehavior;
    }
    public projectile[] bombList;
    /// <summary>
    /// 激光持续伤害
    /// </summary>
    private int timelaserCD;
    /// <summary>
    /// 初始弹药
    /// </summary>
    private int bombType;

    /// <summary>
    /// 是否发射激光弹
    /// </summary>
    private bool Batteryflag = true;
    /// <summary>
    /// 是否发射导弹
    /// </summary>
    public static bool laser;
    /// <summary>
    /// Last weapon type reported through MSG_PropNum; CheckBatteryTypeChange compares against it,
    /// so a switch to missile or laser is reported once, and resetting it to nothing re-arms that
    /// report.
    /// </summary>
    public BatteryType flagtype = BatteryType.nothing;
    /// <summary>
    /// 炮弹射击间隔
    /// </summary>
    float firingTimer;
    /// <summary>
    /// Extra seconds added to the slot 0 cooldown; with a cooldown of 0.5 and a delay of 0.25, a
    /// regular shot fires once firingTimer exceeds 0.75.
    /// </summary>
    public float rapidFireDelay;
    /// <summary>
    /// Static switch for all firing: LateUpdate runs the weapon logic only while it is true, and
    /// Enemy clears it when its HP reaches zero.
    /// </summary>
    [HideInInspector]
    public static bool LaunchChange;
    /// <summary>
    /// Beam parented to the turret; LaserTerm keeps it aimed and destroys it when the countdown
    /// ends or the enemy is gone.
    /// </summary>
    private Transform LaserInstance;
    private Transform LaserF;
    /// <summary>
    /// True while the laser countdown in LaserTerm should tick.
    /// </summary>
    private bool laserFiring;
    private Transform rocketInstance;
    private Transform flare;

    /// <summary>
    /// 生成炮台数组
    /// </summary>
    List<GameObject> BatteryList = new List<GameObject>();
    private void Awake()
    {
        Instance = this;
        // Power values arrive as MSG_GetPow and are classified in GetPow.
        MessageCenter.Instance.Register("MSG_GetPow", GetPow);
    }
    private void Start()
    {
        // Seconds of laser damage left; decremented once per elapsed second in LaserTerm and
        // restored from RPGModel whenever the laser stops.
        timelaserCD = RPGModel.instance.LaserContinueTime;
        MissTime = RPGModel.instance.MissContinueTime;
    }

    /// <summary>
    /// Classification happens only while Batteryflag is true, and the missile range is tested
    /// first. With batterymin 10, missmin 50 and missmax 80, a value of 60 becomes Missile, 20
    /// becomes General and 5 becomes nothing, provided the model's pow is not above 80.
    /// </summary>
    private void GetPow(MessageData obj)
    {
        CreatBattery();
        myPow = obj.valueInt;
        if (Batteryflag)
        {
            //判断范围生成的炮弹
            if (myPow >= RPGModel.instance.missmin && myPow <= RPGModel.instance.missmax)
            {
                batteryType = BatteryType.Missile;
            }
            else if (RPGModel.instance.pow > RPGModel.instance.missmax)
            {
                // This test reads the model's pow, not the received value.
                batteryType = BatteryType.laser;
            }
            else if (myPow < RPGModel.instance.batterymin)
            {
                batteryType = BatteryType.nothing;
            }
            else if (myPow >= RPGModel.instance.batterymin)
            {
                batteryType = BatteryType.General;
            }
        }
    }

    private void LateUpdate()
    {
        if (RPGModel.instance.enemy != null)
        {
            // The enemy's first child is the aim point for the turret, the beam and each shot.
            transform.LookAt(RPGModel.instance.enemy.transform.GetChild(0));
            // Target is refreshed only while an enemy exists; Launch fires only when it is
            // non-null.
            Target = RPGModel.instance.enemy.transform.GetChild(0);
        }
        if (LaunchChange)
        {
            // BatteryInfo may pick a weapon and change bombType before both countdowns tick in the
            // same frame.
            BatteryInfo();
            LaserTerm();
            MissTerm();
        }
        else
        {
            // With firing switched off, the beam is removed and both countdowns stop, but their
            // remaining time and Batteryflag are left as they are.
            if (LaserInstance != null)
            {
                Destroy(LaserInstance.gameObject);
            }
            laserFiring = false;
            Missflag = false;
        }
        // Sent every frame whatever LaunchChange is; after the nothing case bombType is -1.
        MessageCenter.Instance.Send("MSG_Reset", new MessageData(bombType));
    }
    /// <summary>
    /// 监听炮弹种类
    /// </summary>
    void CheckBatteryTypeChange()
    {
        // Returns early when the type is unchanged, so MSG_PropNum goes out once per switch, with
        // true for missile and false for laser.
        if (flagtype == batteryType)
        {
            return;
        }
        flagtype = batteryType;
        if (flagtype == BatteryType.Missile)
        {
            MessageCenter.Instance.Send("MSG_PropNum", new MessageData(true));
        }
        if (flagtype == BatteryType.laser)
        {
            MessageCenter.Instance.Send("MSG_PropNum", new MessageData(false));
        }
    }
    /// <summary>
    /// 炮台种类
    /// </summary>    
    void BatteryInfo()
    {
        // Runs every frame while LaunchChange is set, so the General branch paces its shots
        // through SendBattery's timer instead of firing every frame.
        switch (batteryType)
        {
            case BatteryType.General:
                {
                    //一般伤害
                    bombType = 0;
                    CreatBattery();
                    SendBattery();
                }
                break;
            case BatteryType.laser:
                {
                    bombType = 2;
                    // Nothing in this branch clears Batteryflag, so MSG_ChangLaser and the type
                    // check repeat each frame until BatteryLaser or OnDisable clears it.
                    if (Batteryflag)
                    {
                        CreatBattery();
                        MessageCenter.Instance.Send("MSG_ChangLaser", new MessageData(Batteryflag));
                        // A count of zero still passes; only a negative count skips the report.
                        if (RPGModel.Skill_laser >= 0)
                        {

                            CheckBatteryTypeChange();
                        }
                    }
                }
                break;
            case BatteryType.Missile:
                //导弹
                bombType = 1;
                CreatBattery();
                // Unlike the laser branch, this runs whatever Batteryflag is and sends its current
                // value.
                MessageCenter.Instance.Send("MSG_ChangLaser", new MessageData(Batteryflag));
                if (RPGModel.Skill_Missile >= 0)
                {
                    CheckBatteryTypeChange();
                }
                break;
            case BatteryType.nothing:
                {
                    // Resetting flagtype here means a later switch back to missile or laser is
                    // reported again.
                    flagtype = BatteryType.nothing;
                    bombType = -1;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 炮台消失
    /// </summary>
    public void CloseBattery()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 炮台出现
    /// </summary>
    public void OpenBattert()
    {
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// 发射激光
    /// </summary>
    public void BatteryLaser()
    {
        if (RPGModel.instance.enemy != null)
        {
            // BatteryInfo sets bombType to 2 for the laser. The beam is parented to the turret so
            // it follows its rotation, while the flare goes under the rider's transform.
            LaserInstance = Instantiate(bombList[bombType].bombPrefab, locator.position, locator.rotation);
            LaserF = Instantiate(bombList[bombType].muzzleflare, Batport.position, Batport.rotation).transform;
            LaserF.transform.parent = TranPlayer();
            LaserInstance.transform.parent = transform;
            laserFiring = true;
        }
        // Cleared even when no enemy exists and nothing was spawned, which stops GetPow from
        // classifying until LaserTerm, MissTerm or ResetLaser sets it again.
        Batteryflag = false;
    }

    //重置
    public void ResetLaser()
    {
        // Restores both countdowns from RPGModel and re-arms classification, but does not destroy
        // an existing beam.
        Batteryflag = true;
        flagtype = BatteryType.nothing;
        MissTime = RPGModel.instance.MissContinueTime;
        Missflag = false;
        timelaserCD = RPGModel.instance.LaserContinueTime;
        laserFiring = false;
    }
    /// <summary>
    /// 导弹计时器
    /// </summary>
    public bool Missflag;
    /// <summary>
    /// Missile volleys left; each elapsed second of an active barrage fires one missile and
    /// decrements it.
    /// </summary>
    private float MissTime;
    /// <summary>
    /// Uses the same time accumulator as LaserTerm.
    /// </summary>
    void MissTerm()
    {
        if (Missflag)
        {
            MessageCenter.Instance.Send("MSG_CloseFlag", new MessageData(false));
            time += Time.deltaTime;
            // With MissContinueTime 3 and an enemy present, missiles fire at about 1, 2 and 3
            // seconds, and the third tick brings MissTime to 0 and ends the barrage.
            if (time >= 1)
            {
                MissTime -= 1;
                time = 0;
                if (RPGModel.instance.enemy != null)
                {
                    // Each tick reports a hit here, and the missile's BulletMSG sends another on
                    // arrival if its prefab is tagged Missile.
                    Launch(1);
                    MessageCenter.Instance.Send("MSG_EnemyHit", new MessageData(RPGModel.instance.Miss_hurtNum));
                }
                else
                {
                    // Losing the enemy ends the barrage on this tick.
                    MissTime = 0;
                }
                if (MissTime <= 0)
                {
                    Batteryflag = true;
                    flagtype = BatteryType.nothing;
                    MissTime = RPGModel.instance.MissContinueTime;
                    Missflag = false;
                }
            }
            // Checked every frame, not only on ticks; Missflag itself is not cleared here.
            if (MissTime == 0 || RPGModel.instance.enemy == null)
            {
                Batteryflag = true;
                flagtype = BatteryType.nothing;
                MissTime = RPGModel.instance.MissContinueTime;
                laserFiring = false;
            }
        }
    }
    /// <summary>
    /// 激光计时器
    /// </summary>
    float time;
    /// <summary>
    /// Keeps the beam aimed, ticks damage once per second while laserFiring, and resets the laser
    /// state when time runs out or no enemy exists.
    /// </summary>
    void LaserTerm()
    {
        if (RPGModel.instance.enemy != null && LaserInstance != null)
        {
            LaserInstance.transform.LookAt(RPGModel.instance.enemy.transform.GetChild(0).transform);
        }
        else if (LaserInstance != null)
        {
            Destroy(LaserInstance.gameObject);
        }
        if (laserFiring)
        {
            MessageCenter.Instance.Send("MSG_CloseFlag", new MessageData(false));
            time += Time.deltaTime;
            // Called on every firing frame, each time with the full laser duration.
            ShakeRPGCamera.ShakeFor(RPGModel.instance.LaserContinueTime, 50f);
            // With LaserContinueTime 4, Laser_hurtNum is sent four times, once per second, then
            // the beam is destroyed and Batteryflag re-armed.
            if (time >= 1)
            {
                timelaserCD -= 1;
                time = 0;
                if (RPGModel.instance.enemy != null)
                {
                    MessageCenter.Instance.Send("MSG_EnemyHit", new MessageData(RPGModel.instance.Laser_hurtNum));
                }
                else
                {
                    timelaserCD = 0;
                }
                if (timelaserCD <= 0)
                {
                    if (LaserInstance != null)
                    {
                        Destroy(LaserInstance.gameObject);
                    }
                    Batteryflag = true;
                    flagtype = BatteryType.nothing;
                    timelaserCD = RPGModel.instance.LaserContinueTime;
                    laserFiring = false;
                }
            }
        }
        // Runs even when no laser is firing, so with no enemy it re-arms Batteryflag and resets
        // flagtype every frame.
        if (timelaserCD == 0 || RPGModel.instance.enemy == null)
        {
            if (LaserInstance != null)
            {
                Destroy(LaserInstance.gameObject);
            }
            Batteryflag = true;
            flagtype = BatteryType.nothing;
            timelaserCD = RPGModel.instance.LaserContinueTime;
            laserFiring = false;
        }
    }
    public void CreatBattery()
    {
        if (RPGModel.instance == null)
        {
            return;
        }
        if (RPGModel.instance.enemy == null)
        {
            return;
        }
    }
    /// <summary>
    /// 发射弹药
    /// </summary>
    /// <param name="type"></param>
    public void Launch(int type)
    {
        // Overwrites bombType, so the next MSG_Reset reports the type just fired.
        bombType = type;
        if (Target != null)
        {
            // Both the spawn point and the muzzle face the target before spawning, so the shell
            // and flare start pointed at it.
            locator.LookAt(Target);
            Batport.LookAt(Target);
            rocketInstance = Instantiate(bombList[bombType].bombPrefab, locator.position, locator.rotation);
            flare = Instantiate(bombList[bombType].muzzleflare, Batport.position, Batport.rotation).transform;
            // If TranPlayer returns null, the shell and flare stay at the scene root.
            rocketInstance.transform.parent = TranPlayer();
            flare.transform.parent = TranPlayer();
            // BulletMSG makes the shell home on the enemy, apply damage on contact and destroy
            // itself after its timer.
            rocketInstance.gameObject.AddComponent<BulletMSG>();
            // Cleared on every shot except a missile fired during a barrage, which keeps Missile
            // so CheckBatteryTypeChange sends no new report.
            flagtype = BatteryType.nothing;
            if (Missflag && type ==1)
            {
                flagtype = BatteryType.Missile;
            }
            // Entries that are already destroyed stay in the list until OnDisable clears it.
            BatteryList.Add(rocketInstance.gameObject);
            BatteryList.Add(flare.gameObject);
        }
    }
    /// <summary>
    /// 炸弹销毁
    /// </summary>
    void OnDisable()
    {
        // Runs when the turret is deactivated, for example through CloseBattery.
        Debug.Log("进来了  炮台消失掉");
        if (BatteryList.Count != 0)
        {
            foreach (GameObject item in BatteryList)
            {
                if (item != null)
                {
                    Destroy(item);
                }
            }
            BatteryList.Clear();
        }
        // The beam and flare are destroyed only when both still exist.
        if (LaserInstance != null && LaserF != null)
        {
            Destroy(LaserInstance.gameObject);
            Destroy(LaserF.gameObject);
        }
        laserFiring = false;
        Missflag = false;
        // Unlike ResetLaser, this leaves Batteryflag false, so GetPow stops classifying until a
        // countdown or ResetLaser sets it back.
        Batteryflag = false;
        flagtype = BatteryType.nothing;
        MissTime = RPGModel.instance.MissContinueTime;
        timelaserCD = RPGModel.instance.LaserContinueTime;
    }
    /// <summary>
    /// 获得玩家骑士坐标
    /// </summary>
    /// <returns></returns>
    private Transform tranPlayer;
    /// <summary>
    /// Caches the rider's transform after the first lookup; while the game manager or its player is
    /// missing it returns null and tries again next call.
    /// </summary>
    Transform TranPlayer()
    {
        if (tranPlayer != null)
        {
            return tranPlayer;
        }
        if (GameManager.instance == null)
        {
            return null;
        }
        if (GameManager.instance.player == null)
        {
            return null;
        }
        tranPlayer = GameManager.instance.player.GetComponentInChildren<RiderAnimatorController>().transform;
        return tranPlayer;
    }
    /// <summary>
    /// 一般子弹发射速度
    /// </summary>
    public void SendBattery()
    {
        // Called each frame from the General branch; shots fire only when slot 0 has rapidFire
        // enabled, and the timer restarts at 0 after each shot.
        firingTimer += Time.deltaTime;
        if (bombList[0].rapidFire && firingTimer > bombList[0].rapidFireCooldown + rapidFireDelay)
        {
            Launch(0);
            firingTimer = 0f;
        }
        // With no enemy the timer is held at zero, so the first shot at a new enemy waits a full
        // interval.
        if (RPGModel.instance.enemy == null)
        {
            firingTimer = 0;
        }
    }
}
