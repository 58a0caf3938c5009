/*
 * Drives a dress-up scene: it tells the Flutter host when the scene is entered and loaded, spawns
 * a costumed character under rootTrans from a "season:styles" message, and restyles that character
 * on later messages. It also lets the user spin the character by dragging horizontally. Rider and
 * runner messages share one DressUpController field, so whichever prefab is spawned first receives
 * every later update. Dragging and the idle auto-spin both write rootTrans's yaw. Each held frame
 * resets a shared five-second timer, and the auto-spin resumes only after that timer runs out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;

public class DressUpSystem : MonoBehaviour
{
    public static DressUpSystem instance;
    #region EXTERN VAR

    /// <summary>
    /// Season prefix used by the F1 test styles.
    /// </summary>
    public int testSe = 1;

    /// <summary>
    /// 根节点
    /// </summary>
    public Transform rootTrans;

    #endregion


    #region MY VAR

    /// <summary>
    /// Null until the first style message spawns a prefab. It stays null if that prefab has no
    /// DressUpController, so the next message spawns another one.
    /// </summary>
    DressUpController dressUpController;

    /// <summary>
    /// 触碰屏幕的距离单位转换系数
    /// </summary>
    float unitTouchValue_width;

    /// <summary>
    /// 训练类型（测试）
    /// </summary>
    public ExerciseType testExerciseType;

    /// <summary>
    /// 开始触摸时间
    /// </summary>
    float beginTouchTime;

    /// <summary>
    /// 开始触摸位置（屏幕坐标）
    /// </summary>
    Vector2 beginTouchVector;

    /// <summary>
    /// 开始触摸时的NPC的Y轴欧拉角角度
    /// </summary>
    Vector3 beginLocalEulerAngles = Vector3.zero;

    /// <summary>
    /// 跳绳模式：自动转换NPC的Y轴欧拉角角度 ： 结束计时器
    /// </summary>
    float RopeSkippingModle_AutoChangeAngle_StopTime = RopeSkippingModle_AutoChangeAngle_MaxStopTime;
    /// <summary>
    /// 跳绳模式：结束停止时间
    /// </summary>
    const float RopeSkippingModle_AutoChangeAngle_MaxStopTime = 5f;
    /// <summary>
    /// 跳绳模式：速度
    /// </summary>
    const float speedAngleY = 360f / 10;

    /// <summary>
    /// 最终NPC本地欧拉角度
    /// </summary>
    Vector3 lastLocalEulerAngles = Vector3.zero;

    #endregion


    #region MY FUNC

    private void Awake()
    {
        instance = this;
        
        Debug.Log(" ----------------------------------------  进入  " + SceneManager.GetActiveScene().name + "     :     " + Screen.orientation + "   ----------------------------------------");
        // Announces the active scene to the Flutter host as "EnterScene:<name>".
        UnityMessageManager.Instance.SendMessageToFlutter("EnterScene:" + SceneManager.GetActiveScene().name);
        Settings();
    }

    void Settings()
    {
        // Degrees per pixel, so a drag across the full screen width turns the character 360°. For
        // example, on a 1080-px-wide screen this is 360/1080 ≈ 0.333° per pixel.
        unitTouchValue_width = 360f / Screen.width;
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        // Sent from Start, after the scene's Awake calls have run, so the host learns the scene is
        // ready.
        UnityMessageManager.Instance.SendMessageToFlutter("DressUpSceneLoadingDone");
    }

    void Update()
    {
        // Input is read every frame, so a press's one-frame button-down is never missed.
        CheckMouseButton();
    }
    void FixedUpdate()
    {
        // Auto-spin is driven at the fixed timestep.
        AutoChangeAngleForRopeSkippingModle();
    }
    void TestInput()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            RandomRoleStyle();
        }
    }
    void RandomRoleStyle()
    {
        switch (testExerciseType)
        {
            case ExerciseType.Riding:
                // Builds a message in the same "season:styles" form that ChangeRoleStyle parses.
                ChangeRoleStyle(testSe + ":" + Global.RandomRiderRoleStyleInfoStr(testSe));
                break;
            case ExerciseType.Running:
                ChangeRoleRunStyle(testSe + ":" + Global.RandomRunnerRoleStyleInfoStr(testSe));
                break;
            default:
                break;
        }
    }

    void CheckMouseButton()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Anchors the drag: later held frames measure the yaw offset from this press point and
            // this starting yaw.
            beginTouchVector = Input.mousePosition;
            //记录按下时的Y轴欧拉角角度
            beginLocalEulerAngles = MakeLocalEulerAnglesValid(rootTrans.localEulerAngles);
        }
        else if (Input.GetMouseButton(0))
        {
            // Holding the button keeps postponing the auto-spin, which resumes 5 s after the last
            // held frame.
            RopeSkippingModle_AutoChangeAngle_StopTime = RopeSkippingModle_AutoChangeAngle_MaxStopTime;
            lastLocalEulerAngles = MakeLocalEulerAnglesValid(lastLocalEulerAngles);
            // Dragging right lowers the target yaw. For example, on a 1080-px screen, a start yaw
            // of 90° and a pointer moved 540 px right give 90 − 540 × 0.333 = −90°.
            lastLocalEulerAngles.y = beginLocalEulerAngles.y - (Input.mousePosition.x - beginTouchVector.x) * unitTouchValue_width;
            // MoveTowardsAngle goes the shortest way round and caps the turn at 360° per second,
            // so a fast flick eases in over several frames. The 180° gap in the example above
            // takes half a second.
            float angleY = Mathf.MoveTowardsAngle(rootTrans.localEulerAngles.y, lastLocalEulerAngles.y, 360f * Time.deltaTime);
            rootTrans.localEulerAngles = new Vector3(0, angleY, 0);
        }
    }
    /// <summary>
    /// 自动转换NPC的Y轴欧拉角角度
    /// </summary>
    void AutoChangeAngleForRopeSkippingModle()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed timestep. The timer keeps counting below
        // zero until a drag resets it to 5.
        RopeSkippingModle_AutoChangeAngle_StopTime -= Time.deltaTime;
        if (RopeSkippingModle_AutoChangeAngle_StopTime < 0f)
        {
            // 36° per second, one full turn every 10 s. localEulerAngles reads back within 0–360,
            // so the sum does not grow without bound.
            rootTrans.localEulerAngles = new Vector3(0f, rootTrans.localEulerAngles.y + Time.deltaTime * speedAngleY, 0f);
        }
    }

    /// <summary>
    /// 改变骑乘者的服装（3D模型）风格
    /// </summary>
    /// <param name="message">赛季:骑乘者的风格，如 3:[0007,0103,0205,0305,0405,0502,0607,0702,0806,0902]</param>
    public void ChangeRoleStyle(string message)
    {
        // Expects exactly one ':'; any other count drops the message silently. For example,
        // "3:[0007,0103,...]" gives season "3" and the bracketed style list.
        string[] _mes = message.Split(':');
        if (_mes.Length != 2)
        {
            return;
        }
        RoleRiderStyle _roleRiderStyle = Global.GetRoleRiderStyle(_mes[1]);
        if (dressUpController == null)
        {
            CreateRiderDressUpController(_mes[0], _roleRiderStyle);
            return;
        }
        dressUpController.UpdateRider3DClothes(_mes[0], _roleRiderStyle);
    }

    void CheckRootForRunner()
    {
        if (isResetRootForRunner)
        {
            return;
        }
        isResetRootForRunner = true;
        // The root is moved to (0, −1.5, −8) and turned 180° about Y only on the first runner
        // message. This happens before the message is validated, so even a malformed runner
        // message moves it.
        rootTrans.position = new Vector3(0, -1.5f, -8f);
        rootTrans.eulerAngles = Vector3.up * 180f;
    }
    bool isResetRootForRunner = false;
    /// <summary>
    /// 改变跑步者的服装（3D模型）风格
    /// </summary>
    /// <param name="message">信息</param>
    /// <see>3080:[pf00,0001,0003,0005,0007,0105,0107,0205,0207]</see>/// 
    /// 第一位为body_type:1为[pm]男；2为[pf00,pf01]女
    /// 第二位为top_id:1-7
    /// 第三位为top_color_id:1-12，大部分用：1-5
    /// 第四位为bottom_id:1-2大部分用：1-2
    /// 第五位为bottom_color_id:1-7，大部分用：1-5
    /// 第六位为hair_id:1-3
    /// 第七位为hair_color_id:1-7
    /// 第八位为socks_id:1-7，大部分用：1-5
    /// 第九位为shoes_id:1-8
    public void ChangeRoleRunStyle(string message)
    {
        CheckRootForRunner();
        string[] _mes = message.Split(':');
        if (_mes.Length != 2)
        {
            return;
        }
        // Trim strips only the outer brackets, and each of the nine ids is passed on as a string.
        // For example, "3080:[pf00,0001,...]" gives season "3080" and body "pf00".
        string[] _ids = _mes[1].Trim('[', ']').Split(',');
        if (_ids.Length != 9)
        {
            return;
        }
        if (dressUpController == null)
        {
            // The message order is body, top, top colour, bottom, bottom colour, hair, hair
            // colour, socks, shoes (Global.GetRoleRunnerStyle(string[])); the parameters take hair
            // before top and bottom, hence the shuffled indices.
            CreateRunnerDressUpController(
                _mes[0],
                _ids[0],
                _ids[5],_ids[6],
                _ids[1], _ids[2],
                _ids[3], _ids[4],
                _ids[7], _ids[8]);
            return;
        }
        // An existing controller is reused even if it was spawned from a rider message.
        dressUpController.UpdateRunnerClothesTexture(
                _mes[0],
                _ids[0],
                _ids[5], _ids[6],
                _ids[1], _ids[2],
                _ids[3], _ids[4],
                _ids[7], _ids[8]);
    }

    /// <summary>
    /// 创建骑行装扮
    /// </summary>
    /// <param name="_se"></param>
    /// <param name="_roleRiderStyle"></param>
    void CreateRiderDressUpController(string _se, RoleRiderStyle _roleRiderStyle)
    {
        // Spawns at the root's pose and then parents under it, so drag and auto-spin rotate the
        // character with the root.
        GameObject _npc = Instantiate(Resources.Load("Prefabs/DressUp_" + _se), rootTrans.position, rootTrans.rotation) as GameObject;
        _npc.transform.parent = rootTrans;
        dressUpController = _npc.GetComponent<DressUpController>();
        if (dressUpController)
        {
            //Rider 换装
            dressUpController.UpdateRider3DClothes(_se, _roleRiderStyle);
        }
    }
    /// <summary>
    /// 创建奔跑装扮
    /// </summary>
    /// <param name="_se"></param>
    void CreateRunnerDressUpController(
        string _se, 
        string _bodyType, 
        string _hairID,
        string _hairColorID,
        string _topID, 
        string _topColorID,
        string _bottomID,
        string _bottomColorID,
        string _socksID,
        string _shoesID)
    {
        GameObject _npc = Instantiate(
            Resources.Load("Prefabs/DressUp_Runner_" + _se), 
            rootTrans.position, rootTrans.rotation) 
            as GameObject;
        _npc.transform.parent = rootTrans;
        dressUpController = _npc.GetComponent<DressUpController>();
        if (dressUpController)
        {
            //Runner 换装
            dressUpController.UpdateRunnerClothesTexture(
                    _se,
                    _bodyType,
                    _hairID, _hairColorID,
                    _topID, _topColorID,
                    _bottomID, _bottomColorID,
                    _socksID, _shoesID);
        }
    }

    /// <summary>
    /// 使_localEulerAngles处于正常范围不越界
    /// </summary>
    /// <param name="_localEulerAngles"></param>
    /// <returns></returns>
    Vector3 MakeLocalEulerAnglesValid(Vector3 _localEulerAngles)
    {
        // Only x is folded into the −180..180 range; for example, 350° becomes −10°. y and z pass
        // through unchanged.
        if (_localEulerAngles.x > 180f)
        {
            _localEulerAngles.x -= 360f;
        }
        else if (_localEulerAngles.x < -180f)
        {
            _localEulerAngles.x += 360f;
        }
        return _localEulerAngles;
    }
    #endregion
}
