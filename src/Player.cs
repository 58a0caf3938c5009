/*
 * Drives one jumper across a row of diving platforms; the jumper can be the local user, a user
 * rival or a robot. The user charges through power readings in ReceiveMSG, and the robot through a
 * one-second Invoke loop in Robothandle. Both paths call DivElasticity to mark the jump as charged
 * and then OnJump to launch it. JumpWaitTime picks a launch speed and distance, and IsJumpDiv
 * tweens the jumper to a hit, short or long landing point. Collisions with platform tops advance
 * currcount and start a three-second cooldown, a water trigger puts the jumper back on its
 * platform, and reaching the end runs WaitGameOver.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Mars;
using System.Linq;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Jumping allows charging, JumpCheck is set after release so OnJump can launch, and Idle lets
    /// the robot plan its next jump or holds the jumper during a reset.
    /// </summary>
    public JumpStatus JumpStatus;
    public bool isPlayer;//如果是Player执行此方法
    public bool isRobot;//是否AI
    [HideInInspector] public Diving_Platform _Platform;//平台
    private Quaternion InitRoa;
    /// <summary>
    /// Turns charge time into distance; with Factor 1, a 4-second charge gives 6 units.
    /// </summary>
    private float globalScale = 1.5f;//全局参数
    private Transform playObj;//odel

    public GravityController Gravity;
    /// <summary>
    /// Index into _Platform.DivObjList of the platform being stood on; it reaches DivObjList.Count
    /// only when the end stage is touched.
    /// </summary>
    private int currcount;//当前人物站立的Index
    public const float Factor = 1f; //为了让体验更好而设置的一个状态
    /// <summary>
    /// Counts the one-second steps of CoolingTimeRun, up to 3.
    /// </summary>
    private int coolingNum;
    /// <summary>
    /// Set when a jump starts and cleared by the first platform-top contact, so each jump gets only
    /// one landing check.
    /// </summary>
    private bool JumpLock = true;
    public List<AudioClip> audios = new List<AudioClip>();
    private Rigidbody _rigidbody;
    /// <summary>
    /// Divides the distance in ReturnRobotTime to give the robot's charge value.
    /// </summary>
    private const float Propor = 1;//此参数，用于成绩评判距离是参数的1倍
    private GameObject StagePre;
    private Transform EndDivPre;
    /// <summary>
    /// Set by DivElasticity and cleared in OnJump after the launch coroutine starts.
    /// </summary>
    private bool isCharged;
    //-------------
    public float SelfJumpTime;//跳跃时间
    public float OtherJumpTime;//跳跃时间
    /// <summary>
    /// Charge value the robot passes to OnJump, chosen in HandleRobot.
    /// </summary>
    private float RobotTime = 0;//强制执行跳跃数值
    [HideInInspector] public GameObject _currentStage;
    /// <summary>
    /// Per-platform thresholds for the user, indexed by currcount; a reading above start_pow keeps
    /// charging.
    /// </summary>
    private MSGInfo[] platformDatas;
    private MSGInfo[] platformDatas_other;
    private RobotMSGInfo[] robotMSGInfos;

    //0 Idle 
    //1 Jumping
    //2 JumpCheck
    //3 Died
    private Animator animator;//模型动画控制器
    private AudioSource source;//模型音效控制器
    /// <summary>
    /// Lets HandleRobot run once per platform; CoolingTimeRun sets it back to true.
    /// </summary>
    private bool IsRobotJump = true;//AI是否跳转
    private bool IsTimeFloat;//是否统计时间
    private bool isFail;//是否掉落
    private int ablePow;//实时发力数
    private int ableBpm;//实时心率数
    /// <summary>
    /// Lets only the first water contact of a fall start a reset; it is restored when the cooldown
    /// ends.
    /// </summary>
    private bool IsOnTrigger = true;//是否执行下落计时器
    private float CurrTime;
    /// <summary>
    /// Robot charge counter, lowered by one on each Robothandle tick while charging.
    /// </summary>
    private float JumpStorageTime;
    private int RobotRate;
    /// <summary>
    /// Robot start power for the current platform; the random power shown while charging is drawn
    /// around it.
    /// </summary>
    private int CurrDivPow;
    public bool IsJump;
    private float V0;

    /// <summary>
    /// type true makes this the local user on the "PointList" platforms; otherwise it uses
    /// "PointList (1)". The robot branch copies step, start_pow and win_rate into each platform
    /// entry by index, so the robot data needs at least as many entries as DivObjList.
    /// </summary>
    public void Init(UserInfo info, bool type, bool _isRobot = false)
    {
        isPlayer = type;
        isRobot = _isRobot;
        JumpStatus = JumpStatus.Jumping;
        if (isPlayer)
        {
            _Platform = GameObject.Find("PointList").GetComponent<Diving_Platform>();
            platformDatas = GameManagerJump.instance.mydata.info;

            // The first MessageData argument is 0 for the user and 1 for the rival, here and in
            // the later UI messages.
            MessageCenter.Instance.Send("MSG_JumpDataUI", new MessageData(0, info));
        }
        else
        {
            MessageCenter.Instance.Send("MSG_JumpDataUI", new MessageData(1, info));
            _Platform = GameObject.Find("PointList (1)").GetComponent<Diving_Platform>();
            if (isRobot)
            {
                #region 机器人
                robotMSGInfos = GameManagerJump.instance.robot.info;
                for (int i = 0; i < _Platform.DivObjList.Count; i++)
                {
                    _Platform.DivObjList[i].step = robotMSGInfos[i].step;
                    _Platform.DivObjList[i].start_pow = robotMSGInfos[i].start_pow;
                    _Platform.DivObjList[i].win_rate = robotMSGInfos[i].win_rate;
                }
                JumpStatus = JumpStatus.Idle;
                Robothandle();//开始执行程序
                #endregion
            }
            else
            {
                platformDatas_other = GameManagerJump.instance.Opper.info;
            }
        }

        // sex selects which of the two dress-up prefabs is spawned as a child of this object.
        if (info.sex == 0)
        {
            playObj = Instantiate(Resources.Load<Transform>("Jump/Prefab/DressUp_0"), transform, false);
        }
        else
        {
            playObj = Instantiate(Resources.Load<Transform>("Jump/Prefab/DressUp_1"), transform, false);
        }
        #region 预加载表现
        animator = playObj.GetComponent<Animator>();
        source = playObj.GetComponent<AudioSource>();
        Debug.Log(info.sex + "     " + info.roleStyleInfo);
        playObj.GetComponent<DressUpController>().UpdateRider3DClothes(info.sex.ToString(), Global.GetRoleRiderStyle(info.roleStyleInfo));
        playObj.localPosition = Vector3.zero;//让位置归0
        // JumpWaitTime uses this controller's StartJump and GetT to shape the arc.
        Gravity = playObj.gameObject.AddComponent<GravityController>();
        _rigidbody = GetComponent<Rigidbody>();
        _rigidbody.centerOfMass = new Vector3(0, 0, 0);
        // currcount is still 0, so _currentStage starts as the first platform's box object, the
        // value later collisions are compared against.
        StagePre = _Platform.DivObjList[currcount].box.gameObject;
        _currentStage = StagePre;
        SpawnStage();
        #endregion
        InitRoa = transform.rotation;
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

        EndDivPre = GameManagerJump.instance.EndDivPre;
    }
    /// <summary>
    /// id 0 is the user's own feed. While pow stays above the current start_pow in Jumping state,
    /// every message keeps charging and LateUpdate adds to SelfJumpTime. The first reading at or
    /// below the threshold releases the jump. For example, 2.3 seconds of charge is rounded up to 3
    /// and passed to StopJump.
    /// </summary>
    public void ReceiveMSG(int id, int pow, int bpm, int Usertime)
    {
        if (GameManagerJump.instance.isplay)
        {
            // A negative reading is treated as zero.
            if (pow < 0)
            {
                pow = 0;
            }
            animator.SetInteger("pow", pow);
            if (id == 0)
            {
                // Every user reading also sends a "ChangType" notice to Flutter.
                SendToFlutter();

                if (pow > platformDatas[currcount].start_pow && JumpStatus == JumpStatus.Jumping)
                {//允许起跳
                    IsTimeFloat = true;
                    IsJump = true;
                    IsJumpFlag();
                }
                else
                {//停止起跳
                    if (IsJump)
                    {
                        IsJump = false;
                        IsTimeFloat = false;

                        SelfJumpTime = (float)System.Math.Ceiling(SelfJumpTime);
                        StopJump(SelfJumpTime);
                        string roadTime = string.Concat("ChangMSG.", SelfJumpTime);
                        UnityMessageManager.Instance.SendMessageToFlutter(string.Concat("JumpInfo:", roadTime));


                    }
                }
            }
            else
            {
                // The rival branch only starts charging; it never calls StopJump here.
                if (pow > platformDatas_other[currcount].start_pow && JumpStatus == JumpStatus.Jumping)
                {//允许起跳
                    IsJump = true;
                    IsJumpFlag();
                }
            }
        }
        // The power and heart rate display is updated even when the game is not in play.
        MessageCenter.Instance.Send("MSG_JumpChangDataUI", new MessageData(id, pow, bpm));
    }

    private void IsJumpFlag()//判断是否起跳
    {
        isDivElasticity = true;
        DivElasticity();
        // The charge sound starts only if nothing is playing, so repeated readings don't restart
        // it.
        if (isPlayer && !source.isPlaying)
        {
            source.clip = audios[0];
            source.Play();
        }
    }

    #region 游戏内参数执行
    public void StopJump(float JumpTime)//停止执行起跳计时程序
    {
        animator.SetInteger("pow", 0);
        // Must change to JumpCheck before OnJump, which launches only in that state.
        JumpStatus = JumpStatus.JumpCheck;
        isDivElasticity = false;
        OnJump(JumpTime);
        if (isPlayer)
        {
            source.clip = audios[1];
            source.Play();
        }
    }
    private void SendToFlutter()//发送数据
    {
        string roadTime = "ChangType";
        UnityMessageManager.Instance.SendMessageToFlutter(string.Concat("JumpInfo:", roadTime));
    }
    /// <summary>
    /// Runs one second after a water landing. The jumper is placed 4.1 above its current platform,
    /// the same stand offset used for jumps, and frozen there. The cooldown then returns the robot
    /// to Idle and the user to Jumping.
    /// </summary>
    private void AgainGame()
    {
        _Platform.DivObjList[currcount].box.enabled = true;
        transform.position = new Vector3(_Platform.DivObjList[currcount].transform.position.x, _Platform.DivObjList[currcount].transform.position.y + 4.1f, _Platform.DivObjList[currcount].transform.position.z);
        transform.rotation = InitRoa;

        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        GameManagerJump.instance.Water_Flower.gameObject.SetActive(false);
        JumpStatus = JumpStatus.Idle;
        WaitTime();
    }

    #region 机器人起跳事件
    /// <summary>
    /// Re-schedules itself every second through Invoke until CancelInvoke in WaitGameOver. On each
    /// tick it plans a jump once per platform. While Jumping, it spends one unit of JumpStorageTime
    /// with a power above CurrDivPow, then releases the jump with a power below it. For example, a
    /// storage of 3.4 charges on four ticks and launches on the fifth.
    /// </summary>
    public void Robothandle()
    {
        if (isPlayer) return;
        if (JumpStatus == JumpStatus.Idle && IsRobotJump)
        {//当状态是当前环节完成后执行 每一环节只执行一次
            IsRobotJump = false;
            HandleRobot();
        }

        #region 强度，心率
        ableBpm = GameManagerJump.instance.RandomMsg(120, 160);
        ablePow = GameManagerJump.instance.RandomMsg(CurrDivPow - 50, CurrDivPow - 1);
        #endregion
        if (JumpStatus == JumpStatus.Jumping && GameManagerJump.instance.isplay)
        {//允许起跳
            if (JumpStorageTime > 0)
            {
                isDivElasticity = true;
                JumpStorageTime--;
                ablePow = GameManagerJump.instance.RandomMsg(CurrDivPow, CurrDivPow + 50);
                animator.SetInteger("pow", ablePow);
                DivElasticity();
            }
            else
            {
                JumpStorageTime = 0;
                isDivElasticity = false;
                JumpStatus = JumpStatus.JumpCheck;
                ablePow = GameManagerJump.instance.RandomMsg(CurrDivPow - 50, CurrDivPow - 1);
                OnJump(RobotTime);
            }
        }
        // Sweat grows by ablePow / 1000 * 5 per tick; a power of 200 adds 1.0.
        GameManagerJump.instance.othersweat += ablePow / 1000f * 5f;

        MessageCenter.Instance.Send("MSG_JumpChangDataUI", new MessageData(1, ablePow, ableBpm));
        Invoke("Robothandle", 1f);
    }
    private void HandleRobot()
    {

        // Starts from the straight-line distance to the next target, converted through Propor.
        JumpStorageTime = ReturnRobotTime(currcount);
        int value = GameManagerJump.instance.RandomMsg(0, 100);
        #region
        // win_rate and start_pow are loaded only when the entry's step equals currcount + 1;
        // otherwise the previous values are kept.
        if ((currcount + 1) == robotMSGInfos[currcount].step)
        {
            RobotRate = robotMSGInfos[currcount].win_rate;
            CurrDivPow = robotMSGInfos[currcount].start_pow;
        }
        #endregion
        // A roll above RobotRate is a miss. When the storage exceeds 5, RobotTime becomes 4 less
        // or 4 more at random; a distance of 12 gives 8 or 16. At 5 or below, RobotTime keeps its
        // previous value. Either way the charge counter is set to match RobotTime.
        if (value > RobotRate)
        {//失败值
            int index = GameManagerJump.instance.RandomMsg(0, 2);
            if (JumpStorageTime - 4 > 1)
            {
                RobotTime = index == 0 ? (JumpStorageTime - 4) : (JumpStorageTime + 4);
            }
            JumpStorageTime = RobotTime;
        }
        else
        {//成功值
            RobotTime = JumpStorageTime;//正常起跳
        }
        JumpStatus = JumpStatus.Jumping;

    }
    private float ReturnRobotTime(int id)
    {
        float Robottime;
        // The last platform measures to EndDivPre instead of to a next platform.
        if (id < _Platform.DivObjList.Count - 1)
        {//先判读是不是最后一个如果是走最后一个条件
            Robottime = Vector3.Distance(transform.position, _Platform.DivObjList[id + 1].transform.position) / Propor;
        }
        else
        {
            Robottime = Vector3.Distance(transform.position, EndDivPre.transform.position) / Propor;
        }
        return Robottime;
    }

    #endregion
    /// <summary>
    /// 起跳 入参为fly
    /// 执行物理起跳动作
    /// </summary>
    /// <param name="Jumptime"></param>
    public void OnJump(float Jumptime)
    {
        // JumpCount is increased on every call, even when no launch happens.
        GameManagerJump.instance.JumpCount++;
        // isCharged is set only by DivElasticity, so a jump fires only after charging. Clearing it
        // afterwards stops a second launch.
        if (isCharged && JumpStatus == JumpStatus.JumpCheck)
        {
            isFail = false;
            JumpLock = true;
            // Faces the stand point 4.1 above the next platform, or End_Div from the last
            // platform.
            if (currcount < _Platform.DivObjList.Count - 1)
            {
                Vector3 nextStand = new Vector3(_Platform.DivObjList[currcount + 1].transform.position.x, _Platform.DivObjList[currcount + 1].transform.position.y + 4.1f, _Platform.DivObjList[currcount + 1].transform.position.z);
                transform.LookAt(nextStand);
            }
            else
            {
                transform.LookAt(_Platform.End_Div);
            }
            StartCoroutine(JumpWaitTime(Jumptime));
            isCharged = false;
        }
    }
    /// <summary>
    /// 圆条件
    /// </summary>
    /// <param name="tolerance"></param>
    /// <param name="pos"></param>
    /// <param name="startJumppoint"></param>
    private void IsJumpDiv(float tolerance, Vector3 pos, float time, float startJumppoint, bool toEnd)
    {
        // A landing counts as a hit when the jump distance falls within tolerance of the distance
        // to the target. For example, with a target of 10 and tolerance 1.5, any distance strictly
        // between 8.5 and 11.5 hits.
        if (EndJumppoint - tolerance < startJumppoint && startJumppoint < EndJumppoint + tolerance)
        {
            Debug.Log(name + "   in" + transform.position);
            yesjump = true;
            Vector3 landing;
            // On a hit the landing is recomputed from a distance one unit shorter for an overshoot
            // or one unit longer for an undershoot. yesjump is what lets OnCollisionEnter accept
            // the landing.
            if (startJumppoint > EndJumppoint) landing = transform.position + (transform.rotation * (Tools.RotateRound(Vector3.forward * (startJumppoint - 1), Vector3.zero, Vector3.up, 0)));
            else if (startJumppoint < EndJumppoint) landing = transform.position + (transform.rotation * (Tools.RotateRound(Vector3.forward * (startJumppoint + 1), Vector3.zero, Vector3.up, 0)));
            else landing = pos;
            if (toEnd)
            {
                // Landings at the end stage use a fixed height of 2.
                landing.y = 2;
                iTween.MoveTo(gameObject, iTween.Hash("position", landing, "time", time, "easetype", iTween.EaseType.linear));
            }
            else
            {
                iTween.MoveTo(gameObject, iTween.Hash("position", landing, "time", time, "easetype", iTween.EaseType.linear));
            }
            GameManagerJump.instance.WinJumpCount++;
        }
        else if (startJumppoint < EndJumppoint - tolerance)
        {
            Debug.Log(name + "   near");
            // A short jump is tweened to height 1, below the platform top, so it ends in the
            // water.
            pos.y = 1;
            iTween.MoveTo(gameObject, iTween.Hash("position", pos, "time", time, "easetype", iTween.EaseType.linear));
        }
        else if (startJumppoint > EndJumppoint + tolerance)
        {
            Debug.Log(name + "   far" + pos);
            // A long jump carries on 6 units past its computed point at height 0.
            Vector3 landing = pos + (transform.rotation * (Tools.RotateRound(Vector3.forward * 6, Vector3.zero, Vector3.up, 0)));
            landing.y = 0;
            iTween.MoveTo(gameObject, iTween.Hash("position", landing, "time", time, "easetype", iTween.EaseType.linear));
        }
    }
    private IEnumerator JumpWaitTime(float Jumptime)
    {
        // The box of the platform being left is turned off so the jumper doesn't collide with it
        // during takeoff. After one physics step the jumper is snapped back to that platform's
        // stand point.
        _Platform.DivObjList[currcount].box.enabled = false;
        yield return new WaitForFixedUpdate();
        transform.position = new Vector3(_Platform.DivObjList[currcount].transform.position.x, _Platform.DivObjList[currcount].transform.position.y + 4.1f, _Platform.DivObjList[currcount].transform.position.z);
        #region 控制跳跃时间不同
        float scale = globalScale * Factor;
        Debug.Log(name + "   " + scale * Jumptime + "高度");
        // The launch speed comes in three bands of scale * Jumptime: below 10 gives 10, from 10 up
        // to 18 gives 18, and 18 or more gives 20. A charge of 8 gives 12 and so 18.
        if (scale * Jumptime < 10)
        {
            V0 = 10;
        }
        else if (scale * Jumptime >= 10 && scale * Jumptime < 18)
        {
            V0 = 18;
        }
        else
        {
            V0 = 20;
        }
        #endregion
        #region
        Gravity.StartJump(V0);
        // The flight time from the gravity controller is also the tween duration, so the
        // horizontal move ends with the arc.
        float time = Gravity.GetT(V0);
        Vector3 pos = JumpDistance(Jumptime);
        float startJumppoint = Vector3.Distance(transform.position, pos);
        if (currcount < _Platform.DivObjList.Count - 1)
        {
            EndJumppoint = Vector3.Distance(transform.position, new Vector3(_Platform.DivObjList[currcount + 1].transform.position.x, _Platform.DivObjList[currcount + 1].transform.position.y + 4.1f, _Platform.DivObjList[currcount + 1].transform.position.z));
            // Platforms allow a tolerance of 1.5, and the end stage allows 2.5 measured to
            // EndDivPre with no stand offset.
            IsJumpDiv(1.5f, pos, time, startJumppoint, false);
        }
        else
        {
            EndJumppoint = Vector3.Distance(transform.position, new Vector3(EndDivPre.transform.position.x, EndDivPre.transform.position.y, EndDivPre.position.z));
            IsJumpDiv(2.5f, pos, time, startJumppoint, true);
        }
        Debug.Log(name + "   " + distance + "距离");
        // A flip is added only for jumps longer than 6 units with a scaled charge above 10.
        if (distance > 6 && scale * Jumptime > 10)
        {
            Gravity.gameObject.transform.DOLocalRotate(new Vector3(360, 0, 0), time, RotateMode.LocalAxisAdd);
        }


        #endregion
        #region

        // Resets the board whose ID matches the platform being left.
        for (int i = 0; i < _Platform.DivObjList.Count; i++)
        {
            if (currcount == _Platform.DivObjList[i].ID)
            {
                _Platform.DivObjList[i].ResumeInitial();
            }
        }
        if (isPlayer)
        {
            SelfJumpTime = 0;
            // Sends the one-based number of the next platform with the current platform's
            // start_pow.
            MessageCenter.Instance.Send("MSG_RandomDivPow", new MessageData(currcount + 1, platformDatas[currcount].start_pow));
        }
        else
        {
            OtherJumpTime = 0;

        }
        #endregion
    }

    /// <summary>
    /// Distance is the charge times 1.5, clamped to 6–30. A charge of 2 gives 3, which is raised to
    /// 6, and a charge of 25 gives 37.5, which is cut to 30.
    /// </summary>
    private Vector3 JumpDistance(float Jumptime)
    {
        distance = Jumptime * Factor * globalScale;//最小6米
        if (distance < 6)
        {
            distance = 6;
        }
        if (distance > 30)
        {
            distance = 30;
        }
        return transform.position + (transform.rotation * (Tools.RotateRound(Vector3.forward * distance, Vector3.zero, Vector3.up, 0)));
    }
    #endregion
    /// <summary>
    /// yesjump is set by a hit in IsJumpDiv and cleared after an accepted landing. EndJumppoint is
    /// the distance to the target, and distance is the last jump length.
    /// </summary>
    bool yesjump = false;
    private float EndJumppoint = 0;
    private float distance = 0;
    /// <summary>
    /// While true, LateUpdate bends the current platform's board every frame.
    /// </summary>
    private bool isDivElasticity = false;
    public void DivElasticity()//跳板弹性处理
    {
        isCharged = true;
        // Releases the constraints frozen by AgainGame so the jumper can move again.
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        isDivElasticity = true;
    }
    /// <summary>
    /// 冷却时间
    /// </summary>
    private void WaitTime()//冷却时间
    {
        coolingNum = 0;
        CoolingTimeRun();
    }
    /// <summary>
    /// Runs three one-second steps through Invoke before allowing the next jump. It then restores
    /// water detection and sets the robot to Idle so Robothandle plans again, or the user to
    /// Jumping.
    /// </summary>
    private void CoolingTimeRun()
    {
        if (coolingNum < 3)
        {
            IsRobotJump = false;
            coolingNum++;
            Invoke("CoolingTimeRun", 1);
        }
        else
        {
            IsRobotJump = true;
            IsOnTrigger = true;
            if (isRobot)
            {
                JumpStatus = JumpStatus.Idle;
            }
            else
            {
                JumpStatus = JumpStatus.Jumping;
            }
            coolingNum = 0;
        }
    }

    #region
    private void OnCollisionEnter(Collision collision)
    {//如果碰到跳台 判断当前平台
        // The end stage counts as the finish only when the jumper was on the last platform, so
        // currcount reaches DivObjList.Count. The count is reported to the game manager, the UI
        // and Flutter, then WaitGameOver checks the landing.
        if (collision.gameObject.name == "tiaotai_End")
        {
            if (_currentStage != collision.gameObject)
            {
                _currentStage = collision.gameObject;
                currcount++;
                if (currcount == _Platform.DivObjList.Count)
                {
                    isFail = false;
                    if (isPlayer)
                    {
                        GameManagerJump.instance.selfDivNum = currcount;
                        MessageCenter.Instance.Send("MSG_JumpChangDivUI", new MessageData(0, currcount));
                        if (!isRobot)
                        {
                            string roadTime = "ChangDivNum." + currcount.ToString();
                            UnityMessageManager.Instance.SendMessageToFlutter(string.Concat("JumpInfo:", roadTime));
                        }
                    }
                    else
                    {
                        GameManagerJump.instance.otherDivNum = currcount;
                        MessageCenter.Instance.Send("MSG_JumpChangDivUI", new MessageData(1, currcount));
                    }
                    StartCoroutine(WaitGameOver());
                }
                else
                {
                    WaitTime();
                }
            }
        }

        // A platform-top landing is accepted only above height 3.4, when not failed and after a
        // hit. The jumper is then stopped, the platform's box is turned off, currcount advances
        // and the next platform is revealed.
        if (collision.gameObject.name == "tiaotai_up_tiaotai" && JumpLock)
        {
            JumpLock = false;
            if (_currentStage != collision.gameObject)
            {
                //判断平台是中心点  碰到边角会下落 
                if (transform.position.y > 3.4f && !isFail && yesjump)
                {
                    gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;//平台静止状态
                    _currentStage = collision.gameObject;
                    collision.transform.parent.GetComponent<DivPlatform>().ThisBox.enabled = false;
                    currcount++;
                    if (currcount < _Platform.DivObjList.Count)
                    {
                        SpawnStage();
                        if (isPlayer)
                        {
                            GameManagerJump.instance.MoveCamera();
                            GameManagerJump.instance.SetIntDivID(currcount + 1);
                            GameManagerJump.instance.selfDivNum = currcount;
                            MessageCenter.Instance.Send("MSG_JumpChangDivUI", new MessageData(0, currcount));
                            if (!isRobot)
                            {
                                string roadTime = "ChangDivNum." + currcount.ToString();
                                UnityMessageManager.Instance.SendMessageToFlutter(string.Concat("JumpInfo:", roadTime));
                            }
                        }
                        // Enables the finish collider once the jumper stands on the last platform.
                        if (currcount == _Platform.DivObjList.Count - 1)
                        {//进终点
                            _Platform.End_Div.GetComponent<BoxCollider>().enabled = true;
                        }
                        if (isRobot)
                        {
                            GameManagerJump.instance.otherDivNum = currcount;
                            MessageCenter.Instance.Send("MSG_JumpChangDivUI", new MessageData(1, currcount));
                        }
                        yesjump = false;
                        WaitTime();
                    }
                }
            }
        }
    }

    IEnumerator WaitGameOver()
    {
        yield return new WaitForSeconds(0.5f);
        // Only a jumper still above -0.3 after half a second ends the game. The user's own finish is
        // told to the host, which decides the result (a user rival's device reports its own), and
        // GameResult runs for the robot.
        if (transform.position.y > -0.3f && !isFail)
        {
            GameManagerJump.instance.isplay = false;
            // Stops every pending Invoke on this component, which ends the Robothandle and
            // cooldown loops.
            CancelInvoke();

            if (isRobot)
            {
                GameManagerJump.instance.GameResult();
            }
            else if (isPlayer)
            {
                string roadTime = "ChangDivNum." + currcount.ToString();
                UnityMessageManager.Instance.SendMessageToFlutter(string.Concat("JumpInfo:", roadTime));
            }

        }
    }

    /// //一个时刻让下一个台子暴露 并且层级降低
    private void SpawnStage()
    {
        // Reveals the next platform and enables its box so it can be landed on.
        if (currcount < _Platform.DivObjList.Count - 1 && currcount + 1 <= _Platform.DivObjList.Count - 1)
        {
            _Platform.DivObjList[currcount + 1].SwitchingPlatform();
            _Platform.DivObjList[currcount + 1].box.enabled = true;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Water" && IsOnTrigger)
        {
            IsOnTrigger = false;
            Vector3 splashPoint = other.ClosestPointOnBounds(transform.position);
            // The camera moves to the splash point except from the last platform.
            if (currcount < _Platform.DivObjList.Count - 1)
            {
                GameManagerJump.instance.ChangCamera(splashPoint);
            }
            StartCoroutine(WaitTimeAgin());
        }
    }
    IEnumerator WaitTimeAgin()
    {
        yield return new WaitForSeconds(1);
        AgainGame();
    }
    private void LateUpdate()
    {
        if (isDivElasticity)
        {
            // Bends only the board whose ID matches currcount.
            if (currcount == _Platform.DivObjList[currcount].ID)
            {
                _Platform.DivObjList[currcount].DivElasticity();
            }
        }
        // IsTimeFloat is set only on the user's path, so only SelfJumpTime grows here.
        if (IsTimeFloat)
        {
            SelfJumpTime += Time.deltaTime;
        }
    }
    #endregion
}
