/*
 * Drives a race scene in which the local player and NPC riders and runners move along a closed
 * road loop, fed by delimited text messages. At Awake it reads the descendant transforms of a path
 * root into RoadPointInfoList, with cumulative whole-metre distances, the loop length SumDistance
 * and a slope profile that is sent to the host app. Character data comes from live messages
 * consumed in LateUpdate, from synthetic test messages built once per second, or from recorded
 * messages replayed in recorder mode. All three pass through UpdateRidersInfo and
 * UpdateRunnersInfo, which spawn, move or pool NPCs by their distance from the player. Helpers
 * turn distances into positions by interpolating between road points and wrapping at SumDistance,
 * and the start-grid helpers hand out row and lane slots.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using S2C;
using Assets.Scripts.Enum;
using Assets.Scripts.Map;
using Assets.Scripts.Parameter;
using SWS;
using DG.Tweening;
using System.Linq;
using LitJson;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using Mars;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Sizes of the synthetic rider and runner arrays built by CreateTestRiderInfos and
    /// CreateTestRunnerInfos; the RopeSkippingModle counts replace these when
    /// Global.isRopeSkippingMode is set.
    /// </summary>
    public int testRiderInfosNum = 100;
    public int testRiderInfosNumForRopeSkippingModle = 10;
    public int testRunnerInfosNum = 100;
    public int testRunnerInfosNumForRopeSkippingModle = 10;

    /// <summary>
    /// Synthetic records kept between ticks so each test message advances the same characters; di
    /// accumulates here in kilometres, as it is sent.
    /// </summary>
    private RiderInfo[] testRiderInfos;
    private RunnerInfo[] testRunnerInfos;

    /// <summary>
    /// Set in Awake, so the last GameManager to wake becomes the instance;
    /// ConvertDistanceWithPlayerToLoop and GetStar read their values through it.
    /// </summary>
    public static GameManager instance = null;

    /// <summary>
    /// Loop length in whole metres, set in GetTS as the last point's cumulative distance plus the
    /// closing segment back to point 0; every modulo on a distance in this class uses it.
    /// </summary>
    public int SumDistance;                                     //路径总长度
    /// <summary>
    /// Compared only by CheckMoveTweenDurationChange against the path checker's measured duration,
    /// as is SumRopeSkippingPathDistance, which also scales rope-skipping test start distances.
    /// </summary>
    public float SumRunnerPathDistance;                         //路径总长度
    public float SumRopeSkippingPathDistance;
    public int SumRoadPoint;
    /// <summary>
    /// Reported to the host by GetStar and stamped into recorder points as start and end overtake
    /// counts.
    /// </summary>
    [HideInInspector]
    public int overtakeSum;
    [HideInInspector]
    public int sweatSum;
    /// <summary>
    /// While false, and outside rope skipping, the test generators send zero movement; recording
    /// through CheckRecord_updateCharactersInfos and CheckPlayerRecorderInfo also needs it true.
    /// </summary>
    [HideInInspector]
    public bool ShowGameUI;
    /// <summary>
    /// Set by PlaybackGame together with a zero time scale when the recorded playback time runs
    /// out.
    /// </summary>
    [HideInInspector]
    public bool isGameOver;

    #region [ RoadPointInfo ]

    /// <summary>
    /// Filled in Awake by GetTS in hierarchy order, so distance never decreases with index; the
    /// distance searches below depend on that ascending order.
    /// </summary>
    public List<RoadPointInfo> RoadPointInfoList;

    #region [ Test Parameter ]
    /// <summary>
    /// Toggled by Space in Update; while set, every test record moves zero metres per tick.
    /// </summary>
    public bool _____TestIsStop_____;

    #endregion

    #endregion

    [HideInInspector]
    public PlayerBase player;
    RiderController PlayerRiderController;

    [HideInInspector]
    public Transform CharacterContainer;

    /// <summary>
    /// Built by GetTS as "slope_data:[" followed by "[km,angle]" pairs and a closing bracket, then
    /// sent to the host outside rope skipping.
    /// </summary>
    public string slope_data;
    /// <summary>
    /// One entry per recorded slope change, ordered by end distance; GetTargetDistanceTotalSlope
    /// interpolates over it.
    /// </summary>
    public List<SlopeInfo> slopeInfos;

    #region [ 摄像机待机动画 ]

    public CameraRecorderAnimationType cameraRecorderAnimationType = CameraRecorderAnimationType.Default;

    #endregion

    #region Test MessageSend

    /// <summary>
    /// Target cap on spawned NPC riders per se group, since "0" and every other value each have
    /// their own dictionary; curMaxSumRiders starts at 5 and climbs toward it one per second.
    /// </summary>
    [Range(3 , 100)]
    public int maxSumRiders = 10;
    int curMaxSumRiders = 5;

    [Range(3 , 100)]
    public int maxSumRunners = 10;
    int curMaxSumRunners = 5;

    /// <summary>
    /// Lane indices allowed for runners and riders; Settings halves both ends in rope skipping, so
    /// the default -3..3 becomes -1..1 after integer division.
    /// </summary>
    public RangeIntWith2 runnerLineIndexRange = new RangeIntWith2(-3, 3);
    public RangeIntWith2 riderLineIndexRange = new RangeIntWith2(-3, 3);

    /// <summary>
    /// Separates the three blocks of a combined message: a tag and two character blocks, as read by
    /// UpdateRunAndRid.
    /// </summary>
    const string characterSplit = "@@@brs@@@";

    //---------------------------

    GameObject GodCamera;
    Canvas UICanvas;

    [HideInInspector]
    public PathManager pathManager;
    /// <summary>
    /// splineMove started along the chosen path by SetPathManager; Update destroys its GameObject
    /// once it exists.
    /// </summary>
    splineMove pathChecker;

    /// <summary>
    /// Middle lane index and lane count for runners, derived in Settings from runnerLineIndexRange
    /// and used by the start-grid helpers.
    /// </summary>
    [HideInInspector]
    public int runnerLineCenterIndex;
    [HideInInspector]
    public int runnerLineSum;

    [HideInInspector]
    public int riderLineCenterIndex;
    [HideInInspector]
    public int riderLineSum;

    #region LineIndex

    /// <summary>
    /// Recorded nodes parsed from JSON by PlaybackRecorder; each node's updateCharactersInfos holds
    /// six stored messages, the same six slots CheckRecord_updateCharactersInfos fills per recorder
    /// point.
    /// </summary>
    public List<RecorderInfo> RecorderInfoList;

    #region Rider

    /// <summary>
    /// 骑行者不碰撞偏移量的起始点标签表
    /// </summary>
    List<string> startPointRiderRowLineTagList;

    /// <summary>
    /// 骑行者交错排开的Y轴偏移量
    /// </summary>
    public const float deltaRowDistanceOffsetForRider = 2.5f;

    #endregion

    #region Runner

    /// <summary>
    /// 跑步者不碰撞偏移量的起始点标签表
    /// </summary>
    List<string> startPointRunnerRowLineTagList;

    /// <summary>
    /// 跑步者交错排开的Y轴偏移量
    /// </summary>
    public const float deltaRowDistanceOffsetForRunner = 1f;

    #endregion


    #endregion

    #region Recorder Variable

    /// <summary>
    /// Parent whose descendants are the road points read by GetTS; Settings sets it, and Awake runs
    /// Settings first.
    /// </summary>
    Transform TS_Root;

    /// <summary>
    /// 录像当前时间
    /// </summary>
    public float recorderTime;
    /// <summary>
    /// Time.timeSinceLevelLoad at which playback ends; PlaybackGame derives the remaining
    /// recorderTime from it on each call.
    /// </summary>
    float recorderTargetTime;

    /// <summary>
    /// 播放第几次推送的消息
    /// </summary>
    public int playbackIndex;
    /// <summary>
    /// Index into RecorderInfoList of the node being played; PlaybackNextNode advances it and
    /// PlaybackGame may then jump or wrap it.
    /// </summary>
    int playbackNodeIndex;

    /// <summary>
    /// Count of nodes started, never wrapped, compared with the three special-shot node numbers
    /// below, so each special shot can fire at most once.
    /// </summary>
    int playbackNodeTotalIndex;

    /// <summary>
    /// Node counts at which ChangeCameraRecorderAnimationType forces the Sky, LookUpward and Bullet
    /// shots; PlaybackRecorder sets them from the playback seconds divided by 12, 4 and 7.
    /// </summary>
    int playbackNodeIndexForSky;
    int playbackNodeIndexForLookUpward;
    int playbackNodeIndexForBullet;

    /// <summary>
    /// True only on the first of the three PlaybackGame calls of a node.
    /// </summary>
    public bool playbackResetKey;

    public bool isEnd;

    /// <summary>
    /// Fixed camera position for the LookAt shot, reapplied each LateUpdate by
    /// RunCameraRecorderAnimation.
    /// </summary>
    Vector3 lookAtPosition;

    #endregion

    #region Test Flutter Exercise Type 

    ///当前测试状态（跑步或骑行）
    public ExerciseType testExerciseType;

    ///是否显示本地剧本的起跑线
    public bool ifTestStartPoint;

    ///玩家生成的位置距离
    public float testPlayerCreateDistance;

    ///玩家每次请求的精准偏移量(仅玩家单位，NPC私有的其偏移量请自定义成random)
    [Range(0 , 30)]
    public int testAccurateDeltaDistance;

    ///以下内容为testAccurateDeltaDistance而生，作用：既让除去testAccurateDeltaDistance部分的方法获取数值，
    ///又可以将testAccurateDeltaDistance的值加到testRiderMaxDeltaDistance之上，从而分段赋值，
    ///而使玩家实际的位移值等于testRiderMaxDeltaDistance+testAccurateDeltaDistance
    public int testAccurateDeltaDistanceAddition;

    /// <summary>
    /// Per-tick rider movement range in metres; the minimum also bounds, in kilometres, a test
    /// rider's random starting di outside rope skipping.
    /// </summary>
    const float testRiderMinDeltaDistance = 10f;
    const float testRiderMaxDeltaDistance = 16f;

    /// <summary>
    /// Per-tick runner movement range in metres.
    /// </summary>
    const float testRunnerMinDeltaDistance = 2f;
    const float testRunnerMaxDeltaDistance = 10f;

    #endregion

    #region [ GodCamera Control ]

    /// <summary>
    /// Current god camera state, false at start; ChangeGodCameraActive flips it.
    /// </summary>
    bool curGodCameraActive;

    #endregion

    #region [ Player Info Control ]

    /// <summary>
    /// Copied from the player's latest record before GetPlayer runs, because GetPlayer builds the
    /// prefab path, name, flag and clothes from them on first creation.
    /// </summary>
    string player_se;
    string player_na;
    string player_cc;
    public string player_tag;
    string player_bike;
    string player_helmet;
    string player_clothesStyle;
    string player_clothesColor;
    FlagController player_FlagController;
    [HideInInspector]
    public ExerciseType player_exerciseType;

    #endregion

    #region [ 坡度控制 ]

    /// <summary>
    /// Angle in effect since the last recorded slope change while GetTS walks the points; _isHead
    /// marks that the next slope_data pair needs no leading comma.
    /// </summary>
    float _lastAngle;
    bool _isHead = false;

    /// <summary>
    /// Previous entry added by UpdateSlope_dataString; it starts at the default with distance 0, so
    /// a change at distance 0 is not recorded.
    /// </summary>
    SlopeInfo lastSlopeInfo;

    /// <summary>
    /// Height climbed over one lap, left by the last UpdateSlope_dataString call in GetTS.
    /// </summary>
    float totalSlopeOneCircle;

    /// <summary>
    /// Stays at its default, so CheckFinishLineType does nothing, until circleDistance sets
    /// FLT_Start.
    /// </summary>
    FinishLineType finishLineType;
    /// <summary>
    /// Metres after which the start line hides; the update methods also use it as the furthest
    /// distance ahead of the player at which an NPC is spawned.
    /// </summary>
    const float startLineHideDistance = 100f;
    /// <summary>
    /// Metres before totalDistance at which the finish line is shown.
    /// </summary>
    const float finishLineShowDistance = 400f;

    #endregion

    #region [ Game Version Control ]

    [HideInInspector]
    public BuildVersion buildVersion;

    #endregion

    /// <summary>
    /// Latest message passed to Set_send_miracast_data_message; LateUpdate applies it and sets it
    /// to null, so each message is applied once.
    /// </summary>
    S2C.send_miracast_data_message send_Miracast_Data_Message;

    #region [ Miracast Data OffLine Warning ]
    /// <summary>
    /// Seconds of silence after which the next arriving message quits the game, as checked in
    /// CheckOffLineWarning.
    /// </summary>
    const float maxOffLineWarningQuitTime = 15f;
    #endregion

    /// <summary>
    /// Time of the previous handled message, for the interval logged in CheckMessageDataFromPc.
    /// </summary>
    float lastTime;

    /// <summary>
    /// Order matters: Settings sets TS_Root, which GetTS reads, and GetTS fills RoadPointInfoList
    /// and SumDistance before Start or any message uses them.
    /// </summary>
    private void Awake()
    {
        instance = this;
        SetRecorder();
        Settings();
        GetTS();
    }

    /// <summary>
    /// Runs after every Awake, so road data exists. Recorder mode replays, rope skipping feeds test
    /// data, and in the remaining case nothing is started here, so characters appear only as
    /// messages arrive. StartStatusEnd clears startStatusTimeKey after 30 seconds.
    /// </summary>
    void Start()
    {
        Init();

        if (Global.isRecorderMode)
        {
            PlaybackRecorder();
        }
        else if (Global.isRopeSkippingMode)
        {
            TestGame();
        }
        else
        {
            SimulateReciveMessageFromFlutter();
        }

        Invoke("StartStatusEnd", startStatusTime);
    }

    #region [ Recorder Info ]

    /// <summary>
    /// Counts spawns from 0 to 14 and wraps; CreateRider and CreateRunner both advance it.
    /// </summary>
    int spawnIndex;

    /// <summary>
    /// 是否显示调试信息
    /// </summary>
    bool isShowDebugText;

    /// <summary>
    /// Shows spawn counts and received keys while isShowDebugText is on, which CheckDebug toggles
    /// with a press held over three seconds.
    /// </summary>
    public Text textMesh;

    /// <summary>
    /// Outside playback, starts a fresh recording by emptying Global.RecorderInfoList, creating it
    /// if it does not exist yet; in recorder mode the stored list is left as it is for
    /// PlaybackRecorder.
    /// </summary>
    void SetRecorder()
    {
        if (Global.isRecorderMode)
        {
            return;
        }

        if (Global.RecorderInfoList == null)
        {
            Global.RecorderInfoList = new List<RecorderInfo>();
        }
        else
        {
            Global.RecorderInfoList.Clear();
        }
    }



    #endregion

    void Settings()
    {
        // The canvas is found through the parent among its descendants; SetGodCameraActive hides
        // it while the god camera is on.
        UICanvas = transform.parent.GetComponentInChildren<Canvas>();
        CharacterContainer = GameObject.Find("CharacterContainer").transform;

        // Rope skipping uses PathRopeSkipping when the scene has it and otherwise falls back to
        // PathRunner, the same choice SetPathManager makes.
        if (Global.isRopeSkippingMode && GameObject.Find("PathRopeSkipping"))
        {
            TS_Root = GameObject.Find("PathRopeSkipping").transform;
        }
        else
        {
            TS_Root = GameObject.Find("PathRunner").transform;
        }

        // The Take_A_Jump scene skips the god camera; elsewhere the main camera is active only in
        // recorder mode.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Take_A_Jump")
        {
            SetGodCamera();
            Global.SetMainCameraActive(Global.isRecorderMode);
        }

        SetPathManager();

        if (Global.isRopeSkippingMode)
        {
            // Integer division truncates toward zero: -3..3 becomes -1..1, and -5..4 would become
            // -2..2.
            riderLineIndexRange.max /= 2;
            riderLineIndexRange.min /= 2;
            runnerLineIndexRange.max /= 2;
            runnerLineIndexRange.min /= 2;
        }
        else
        {
            // Outside rope skipping a MiniGame_Zombie_Manager is added;
            // CheckIfHasOtherCharacterForwardToSelf also scans its zombies.
            gameObject.AddComponent<MiniGame_Zombie_Manager>();
        }

        // For -3..3 this gives 7 lanes and centre (3 + -3) / 2 = 0; for -2..3 the centre 1 / 2
        // truncates to 0 as well.
        runnerLineSum = runnerLineIndexRange.max - runnerLineIndexRange.min + 1;
        runnerLineCenterIndex = (runnerLineIndexRange.max + runnerLineIndexRange.min) / 2;
        riderLineSum = riderLineIndexRange.max - riderLineIndexRange.min + 1;
        riderLineCenterIndex = (riderLineIndexRange.max + riderLineIndexRange.min) / 2;
    }

    /// <summary>
    /// Parses recorded nodes, starts the countdown three seconds short of Global.recorderTime and
    /// picks the special-shot node counts. With Global.recorderTime 63: recorderTime 60, Sky at
    /// node 5, Bullet at 8, LookUpward at 15.
    /// </summary>
    void PlaybackRecorder()
    {
        RecorderInfoList = JsonMapper.ToObject<List<RecorderInfo>>(Global.RecorderInfoListForJsonString);
        recorderTime = Global.recorderTime - 3;
        recorderTargetTime = Time.timeSinceLevelLoad + recorderTime;

        playbackNodeIndexForSky = (int)recorderTime / 12;
        playbackNodeIndexForBullet = (int)recorderTime / 7;
        playbackNodeIndexForLookUpward = (int)recorderTime / 4;

        SetRecorderCameraTransform();
    }

    /// <summary>
    /// Places the camera at the first node's recorded point facing road point 0, so at least one
    /// node and one road point must exist.
    /// </summary>
    void SetRecorderCameraTransform()
    {
        Global.GetMainCameraTransform().position = new Vector3((float)RecorderInfoList[0].x, (float)RecorderInfoList[0].y,
            (float)this.RecorderInfoList[0].z);
        Global.GetMainCameraTransform().LookAt(RoadPointInfoList[0].position);
    }

    /// <summary>
    /// Starts the test generator only in rope skipping; otherwise character data has to come in as
    /// messages.
    /// </summary>
    void SimulateReciveMessageFromFlutter()
    {
        if (Global.isRopeSkippingMode)
        {
            TestGame();
        }
    }

    void Init()
    {
        // Split by se value: rider_0 and rider_1 hold NPCs for se "0" and any other value, while
        // riders_Dictionary holds all of them plus the player under the key "Player"; runners
        // follow the same layout.
        riders_Dictionary = new Dictionary<string, GameObject>();
        rider_0_Dictionary = new Dictionary<string, GameObject>();
        rider_1_Dictionary = new Dictionary<string, GameObject>();
        runners_Dictionary = new Dictionary<string, GameObject>();
        runner_0_Dictionary = new Dictionary<string, GameObject>();
        runner_1_Dictionary = new Dictionary<string, GameObject>();

        //随着时间的增加，呼出NPC的最大限额会增多，从而戏剧性的使人数增多
        Invoke("SettingToMaxSumRidersAndRunners", 1f);
        // Tells the host, half a second in, to start pushing data.
        Invoke("FlutterBeginSendMessage", .5f);

    }

    /// <summary>
    /// Raises each cap by one per call and reschedules itself each second until both reach their
    /// maximum; from 5 to 10 that takes five calls. A maximum below 5 leaves the cap at 5.
    /// </summary>
    void SettingToMaxSumRidersAndRunners()
    {
        if (curMaxSumRiders < maxSumRiders)
        {
            curMaxSumRiders++;
        }
        if (curMaxSumRunners < maxSumRunners)
        {
            curMaxSumRunners++;
        }

        if (curMaxSumRiders < maxSumRiders || curMaxSumRunners < maxSumRunners)
        {
            Invoke("SettingToMaxSumRidersAndRunners", 1f);
        }

    }

    public void FlutterBeginSendMessage()
    {
        UnityMessageManager.Instance.SendMessageToFlutter("StartPushMessage");
    }

    /// <summary>
    /// Plays one recorder node over three calls a second apart, replaying two stored messages per
    /// call. On a node's first call it checks the end time, chooses the node and sets up the camera
    /// shot and scene switches.
    /// </summary>
    public void PlaybackGame()
    {
        if (RecorderInfoList.Count == 0)
        {
            return;
        }

        // Six messages of the node have been played, so the next node starts here, before the
        // checks below that test playbackIndex 0.
        if (playbackIndex == 6)
        {
            PlaybackNextNode();
        }
        recorderTime = recorderTargetTime - Time.timeSinceLevelLoad;

        // Playback ends by freezing time; the R key in Update restores the time scale and reloads
        // a scene.
        if (recorderTime <= 0 && playbackIndex == 0)
        {
            Time.timeScale = 0;
            isGameOver = true;
            return;
        }

        if (playbackIndex == 0)
        {
            // Node 0 always plays first, since the index starts at 0 and this choice applies only
            // afterwards.
            if (playbackNodeIndex > 0)
            {
                // In the last three seconds the final node is shown.
                if (recorderTime <= 3)
                {
                    playbackNodeIndex = RecorderInfoList.Count - 1;
                }
                else
                {
                    // Short lists wrap by hand: with two nodes index 2 returns to 0, with three
                    // index 3 returns to 1, so the first node is not shown again.
                    if (RecorderInfoList.Count == 1)
                    {
                        playbackNodeIndex = 0;
                    }
                    else if (RecorderInfoList.Count == 2)
                    {
                        if (playbackNodeIndex == 2)
                        {
                            playbackNodeIndex = 0;
                        }
                    }
                    else if (RecorderInfoList.Count == 3)
                    {
                        if (playbackNodeIndex == 3)
                        {
                            playbackNodeIndex = 1;
                        }
                    }
                    else
                    {
                        // With four or more nodes a random middle node is drawn.
                        ChangePlaybackNodeIndex();
                    }
                }
            }

            // Both calls read playbackNodeIndex, so they follow the node choice, and the shot type
            // is chosen before it is applied.
            ChangeCameraRecorderAnimationType();
            SettingCameraRecorderAnimationType();

            CheckFishesSwitch();
            CheckAirshipsSwitch();

            isEnd = RecorderInfoList[playbackNodeIndex].isEnd;

            // Day or night is applied only for nodes recorded without fish.
            if (!RecorderInfoList[playbackNodeIndex].hasFish)
            {
                WeatherSystem.instance.SetDayOrNight(RecorderInfoList[playbackNodeIndex].isNight);
            }
        }

        playbackResetKey = playbackIndex == 0;

        RunUpdateInfos(playbackNodeIndex, playbackIndex);
        playbackIndex++;
        RunUpdateInfos(playbackNodeIndex, playbackIndex);
        playbackIndex++;

        // The Bullet shot does not reschedule playback here; every other shot continues one second
        // later.
        if (cameraRecorderAnimationType != CameraRecorderAnimationType.Bullet)
        {
            Invoke("PlaybackGame", 1);
        }
    }

    /// <summary>
    /// Applies the shot chosen for the current node: LookAt detaches the camera and parks it at the
    /// node's recorded point, and the others start a CameraRootController animation, some after
    /// resetting the camera transform.
    /// </summary>
    public void SettingCameraRecorderAnimationType()
    {
        switch (cameraRecorderAnimationType)
        {
            case CameraRecorderAnimationType.LookAt:
                Global.GetMainCameraTransform().parent = null;
                lookAtPosition = new Vector3((float)RecorderInfoList[playbackNodeIndex].x, (float)RecorderInfoList[playbackNodeIndex].y,
                    (float)this.RecorderInfoList[playbackNodeIndex].z);
                Global.GetMainCameraTransform().position = lookAtPosition;
                break;
            case CameraRecorderAnimationType.Rotate:
            case CameraRecorderAnimationType.Forword:
                RiderCameraController.instance.ResetMainCameraTransform();
                CameraRootController.instance.StartCameraAnimation(cameraRecorderAnimationType);
                break;
            case CameraRecorderAnimationType.Sky:
                RiderCameraController.instance.ResetMainCameraTransformForSky();
                CameraRootController.instance.StartCameraAnimation(cameraRecorderAnimationType);
                break;
            case CameraRecorderAnimationType.LookUpward:
                RiderCameraController.instance.ResetMainCameraTransformForLookUpward();
                CameraRootController.instance.StartCameraAnimation(cameraRecorderAnimationType);
                break;
            case CameraRecorderAnimationType.Beside:
            case CameraRecorderAnimationType.Bullet:
                CameraRootController.instance.StartCameraAnimation(cameraRecorderAnimationType);
                break;
        }
    }


    /// <summary>
    /// Node 0 always uses LookAt and the last three seconds use Forword; node counts equal to the
    /// Sky, LookUpward or Bullet numbers force those shots, checked in that order. Otherwise one of
    /// the first four enum values is drawn, retried up to five times to differ from the current
    /// shot, so a repeat is still possible.
    /// </summary>
    void ChangeCameraRecorderAnimationType()
    {
        if (playbackNodeIndex == 0)
        {
            cameraRecorderAnimationType = CameraRecorderAnimationType.LookAt;
            return;
        }
        
        if (recorderTime <= 3)
        {
            cameraRecorderAnimationType = CameraRecorderAnimationType.Forword;
        }
        else if (playbackNodeTotalIndex == playbackNodeIndexForSky)
        {
            cameraRecorderAnimationType = CameraRecorderAnimationType.Sky;
        }
        else if (playbackNodeTotalIndex == playbackNodeIndexForLookUpward)
        {
            cameraRecorderAnimationType = CameraRecorderAnimationType.LookUpward;
        }
        else if (playbackNodeTotalIndex == playbackNodeIndexForBullet)
        {
            cameraRecorderAnimationType = CameraRecorderAnimationType.Bullet;
        }
        else
        {
            CameraRecorderAnimationType _result;

            int whileIndex = 0;

            do
            {
                whileIndex++;
                _result = (CameraRecorderAnimationType)UnityEngine.Random.Range(0, 4);

            } while (_result == cameraRecorderAnimationType && whileIndex < 5);

            cameraRecorderAnimationType = _result;
        }
    }

    /// <summary>
    /// Draws a node from 1 to Count - 2, because Random.Range with ints excludes its maximum; with
    /// 5 nodes that is 1, 2 or 3. Up to five draws try to avoid the current node.
    /// </summary>
    void ChangePlaybackNodeIndex()
    {
        int whileIndex = 0;

        int result;

        do
        {
            whileIndex++;
            result = UnityEngine.Random.Range(1, RecorderInfoList.Count - 1);

        } while (playbackNodeIndex == result && whileIndex < 5);

        playbackNodeIndex = result;
    }

    /// <summary>
    /// Skipped when the scene has no fish manager; CheckAirshipsSwitch does the same for airships.
    /// </summary>
    void CheckFishesSwitch()
    {
        if (FishManager.instance == null)
        {
            return;
        }

        FishManager.instance.SetFishesSwitch(RecorderInfoList[playbackNodeIndex].hasFish);
    }

    void CheckAirshipsSwitch()
    {
        if (AirshipManager.instance == null)
        {
            return;
        }

        AirshipManager.instance.switchAirships = RecorderInfoList[playbackNodeIndex].hasAirship;
    }

    /// <summary>
    /// Routes a stored message by its recorded exercise type to the same parser live data uses, so
    /// playback rebuilds characters as a live message would.
    /// </summary>
    void RunUpdateInfos(int _playbackNodeIndex, int _playbackIndex)
    {
        switch (RecorderInfoList[_playbackNodeIndex].updateCharactersInfos[_playbackIndex].exerciseType)
        {
            case ExerciseType.Riding:

                UpdateRidersInfo(RecorderInfoList[_playbackNodeIndex].updateCharactersInfos[_playbackIndex].info);

                break;
            case ExerciseType.Running:

                UpdateRunnersInfo(RecorderInfoList[_playbackNodeIndex].updateCharactersInfos[_playbackIndex].info);

                break;
        }
    }

    /// <summary>
    /// Runs each LateUpdate; only in recorder mode, with a player, for LookAt and while the camera
    /// has no parent, it pins the camera to lookAtPosition and turns it toward the player.
    /// </summary>
    void RunCameraRecorderAnimation()
    {
        if (!Global.isRecorderMode)
        {
            return;
        }

        if (player == null)
        {
            return;
        }

        if (cameraRecorderAnimationType == CameraRecorderAnimationType.LookAt)
        {
            if (Global.GetMainCameraTransform().parent == null)
            {
                Global.GetMainCameraTransform().position = lookAtPosition;
                Global.GetMainCameraTransform().LookAt(player.transform);
            }
        }

    }

    /// <summary>
    /// Resets the message cursor and advances both node counters; playbackNodeTotalIndex never
    /// wraps.
    /// </summary>
    public void PlaybackNextNode()
    {
        playbackIndex = 0;
        playbackNodeIndex++;
        playbackNodeTotalIndex++;
    }

    /// <summary>
    /// Builds both synthetic arrays, the tested type first, then sends one synthetic message per
    /// type every second, starting immediately.
    /// </summary>
    void TestGame()
    {
        if (testExerciseType == ExerciseType.Riding)
        {
            CreateTestRiderInfos();
            CreateTestRunnerInfos();
        }
        else
        {
            CreateTestRunnerInfos();
            CreateTestRiderInfos();
        }

        InvokeRepeating("TestFlutterSendMessageToUnity", 0, 1);
    }

    /// <summary>
    /// Builds the synthetic riders. Entry 0 becomes the player, id "self", only when testing riding
    /// outside rope skipping. Distances are in kilometres: other riders start at a random di below
    /// 10, or below a thousandth of SumRopeSkippingPathDistance in rope skipping.
    /// </summary>
    void CreateTestRiderInfos()
    {
        testRiderInfos = new RiderInfo[Global.isRopeSkippingMode ? testRiderInfosNumForRopeSkippingModle : testRiderInfosNum];

        for (int i = 0; i < testRiderInfos.Length; i++)
        {
            if (i == 0 && testExerciseType == ExerciseType.Riding && !Global.isRopeSkippingMode)
            {
                testRiderInfos[i].na = "自己";
                testRiderInfos[i].id = "self";

                testRiderInfos[i].di = testPlayerCreateDistance;

                testRiderInfos[i].tag = "1";
            }
            else
            {
                testRiderInfos[i].na = "Rider-" + i;
                testRiderInfos[i].id = i.ToString();
                testRiderInfos[i].di = UnityEngine.Random.value * (Global.isRopeSkippingMode ? SumRopeSkippingPathDistance * .001f : testRiderMinDeltaDistance);

                testRiderInfos[i].tag = UnityEngine.Random.value > .5f ? "0" : "1";
            }
            // Applied after both branches so every entry, the player included, starts on the line.
            if (testExerciseType == ExerciseType.Riding && ifTestStartPoint)
            {
                testRiderInfos[i].di = 0f;
            }

            testRiderInfos[i].se = UnityEngine.Random.value > .5f ? "0" : "1";
            testRiderInfos[i].cc = Global.GetCflag();
            testRiderInfos[i].sp = 0;
            testRiderInfos[i].isSwing = "0";
            testRiderInfos[i].pow = 0;
            testRiderInfos[i].sweat = 0;
            testRiderInfos[i].ti = 1;
            testRiderInfos[i].rpm = 0;

            // Style string drawn for the chosen se value; it travels as the last field and is
            // parsed back by Global.GetRoleRiderStyle.
            testRiderInfos[i].roleStyleInfo = Global.RandomRiderRoleStyleInfoStr(testRiderInfos[i].se);

            // Overwritten on every tick by RamdomRiderMessage.
            testRiderInfos[i].deltaDistance = 8;
        }
    }

    /// <summary>
    /// Mirrors CreateTestRiderInfos for runners, but a non-player starts at a random di below 1 km,
    /// team tags are random for every entry, and the style is spread over nine separate ID fields.
    /// </summary>
    void CreateTestRunnerInfos()
    {
        testRunnerInfos = new RunnerInfo[Global.isRopeSkippingMode ? testRunnerInfosNumForRopeSkippingModle : testRunnerInfosNum];

        for (int i = 0; i < testRunnerInfos.Length; i++)
        {
            if (i == 0 && testExerciseType == ExerciseType.Running && !Global.isRopeSkippingMode)
            {
                testRunnerInfos[i].na = "自己";
                testRunnerInfos[i].id = "self";
                testRunnerInfos[i].di = testPlayerCreateDistance;
            }
            else
            {
                testRunnerInfos[i].na = "Runner-" + i;
                testRunnerInfos[i].id = i.ToString();
                testRunnerInfos[i].di = UnityEngine.Random.value * (Global.isRopeSkippingMode ? SumRopeSkippingPathDistance * .001f : 1f);
            }
            if (testExerciseType == ExerciseType.Running && ifTestStartPoint)
            {
                testRunnerInfos[i].di = 0f;
            }

            testRunnerInfos[i].se = UnityEngine.Random.value > .5f ? "0" : "1";
            testRunnerInfos[i].cc = Global.GetCflag();
            testRunnerInfos[i].sp = 0;
            testRunnerInfos[i].sweat = 0;
            testRunnerInfos[i].ti = 1;
            testRunnerInfos[i].runType = 0;

            testRunnerInfos[i].tag = UnityEngine.Random.value > .5f ? "0" : "1";

            RoleRunnerStyle _roleRunnerStyle = Global.GetRandomRoleRunnerStyle(testRunnerInfos[i].se);

            testRunnerInfos[i].bodyType = _roleRunnerStyle.bodyType;
            testRunnerInfos[i].topID = _roleRunnerStyle.topID;
            testRunnerInfos[i].topColorID = _roleRunnerStyle.topColorID;
            testRunnerInfos[i].bottomID = _roleRunnerStyle.bottomID;
            testRunnerInfos[i].bottomColorID = _roleRunnerStyle.bottomColorID;
            testRunnerInfos[i].hairID = _roleRunnerStyle.hairID;
            testRunnerInfos[i].hairColorID = _roleRunnerStyle.hairColorID;
            testRunnerInfos[i].socksID = _roleRunnerStyle.socksID;
            testRunnerInfos[i].shoesID = _roleRunnerStyle.shoesID;

            testRunnerInfos[i].deltaDistance = 8;
        }
    }

    /// <summary>
    /// Sends the tested type first so its player record is parsed before the other block's records
    /// ask GetPlayer for the player's distance.
    /// </summary>
    void TestFlutterSendMessageToUnity()
    {
        if (testExerciseType == ExerciseType.Riding)
        {
            UpdateRidersInfo(RamdomRiderMessage());
            UpdateRunnersInfo(RamdomRunnerMessage());
        }
        else
        {
            UpdateRunnersInfo(RamdomRunnerMessage());
            UpdateRidersInfo(RamdomRiderMessage());
        }
    }

    /// <summary>
    /// Advances every test rider by one tick and serialises them in UpdateRidersInfo's field order.
    /// A move of 12 m gives rpm 60, deltaDistance 0.012 km, sp (int)(0.012 * 3600) = 43, which is
    /// km/h because ticks are one second apart, and di grows by 0.012.
    /// </summary>
    string RamdomRiderMessage()
    {
        string result = "";
        for (int i = 0; i < testRiderInfos.Length; i++)
        {
            // The player takes the arrow-key value instead of a random move unless that value is
            // 0.
            if (testRiderInfos[i].id == "self" && testAccurateDeltaDistance != 0)
            {
                testRiderInfos[i].deltaDistance = testAccurateDeltaDistance;
            }
            else
            {
                // Random.Range with floats can return any value from 10 to 16 metres.
                testRiderInfos[i].deltaDistance = UnityEngine.Random.Range(testRiderMinDeltaDistance, testRiderMaxDeltaDistance);
            }

            if (_____TestIsStop_____)
            {
                testRiderInfos[i].deltaDistance = 0;
            }
            // Hidden game UI freezes everyone outside rope skipping, after the stop flag has had
            // its turn.
            if (!ShowGameUI && !Global.isRopeSkippingMode)
            {
                testRiderInfos[i].deltaDistance = 0;
            }

            testRiderInfos[i].rpm = (int)(testRiderInfos[i].deltaDistance * 5);

            testRiderInfos[i].deltaDistance *= .001f;

            testRiderInfos[i].sp = (int)(testRiderInfos[i].deltaDistance * 1000 * 3600 / 1000);

            // testAccurateDeltaDistanceAddition, in metres, is added to the first entry of this
            // loop and then cleared, so later entries receive nothing from it.
            testRiderInfos[i].di += testRiderInfos[i].deltaDistance + testAccurateDeltaDistanceAddition * .001f;

            testAccurateDeltaDistanceAddition = 0;

            testRiderInfos[i].isSwing = UnityEngine.Random.value < .8f ? "0" : "1";

            testRiderInfos[i].pow = UnityEngine.Random.value > .5f ? 0 : 100;

            testRiderInfos[i].sweat += UnityEngine.Random.value > .5f ? 0 : 1;

            testRiderInfos[i].ti += 1;

            // Fields are joined by Global.infoSplit and records by Global.messageSplit, with no
            // separator after the last record.
            result += testRiderInfos[i].na + Global.infoSplit;
            result += testRiderInfos[i].id + Global.infoSplit;
            result += testRiderInfos[i].di + Global.infoSplit;
            result += testRiderInfos[i].se + Global.infoSplit;
            result += testRiderInfos[i].cc + Global.infoSplit;
            result += testRiderInfos[i].sp + Global.infoSplit;
            result += testRiderInfos[i].isSwing + Global.infoSplit;
            result += testRiderInfos[i].pow + Global.infoSplit;
            result += testRiderInfos[i].sweat + Global.infoSplit;
            result += testRiderInfos[i].ti + Global.infoSplit;
            result += testRiderInfos[i].rpm + Global.infoSplit;
            result += testRiderInfos[i].tag + Global.infoSplit;
            result += testRiderInfos[i].roleStyleInfo + (i == testRiderInfos.Length - 1 ? "" : Global.messageSplit);
        }

        return result;
    }

    /// <summary>
    /// Same tick and serialisation for runners, at 2 to 10 metres per tick, without rpm, swing or
    /// power, and with the nine style IDs after tag in the order UpdateRunnersInfo reads them.
    /// </summary>
    string RamdomRunnerMessage()
    {
        string result = "";
        for (int i = 0; i < testRunnerInfos.Length; i++)
        {
            if (testRunnerInfos[i].id == "self" && testAccurateDeltaDistance != 0)
            {
                testRunnerInfos[i].deltaDistance = testAccurateDeltaDistance;
            }
            else
            {
                testRunnerInfos[i].deltaDistance = UnityEngine.Random.Range(testRunnerMinDeltaDistance, testRunnerMaxDeltaDistance);
            }

            if (_____TestIsStop_____)
            {
                testRunnerInfos[i].deltaDistance = 0;
            }
            if (!ShowGameUI && !Global.isRopeSkippingMode)
            {
                testRunnerInfos[i].deltaDistance = 0;
            }

            testRunnerInfos[i].deltaDistance *= .001f;

            testRunnerInfos[i].sp = (int)(testRunnerInfos[i].deltaDistance * 1000 * 3600 / 1000);

            testRunnerInfos[i].di += testRunnerInfos[i].deltaDistance + testAccurateDeltaDistanceAddition * .001f;

            testAccurateDeltaDistanceAddition = 0;

            testRunnerInfos[i].sweat += UnityEngine.Random.value > .5f ? 0 : 1;

            testRunnerInfos[i].ti += 1;


            result += testRunnerInfos[i].na + Global.infoSplit;
            result += testRunnerInfos[i].id + Global.infoSplit;
            result += testRunnerInfos[i].di + Global.infoSplit;
            result += testRunnerInfos[i].se + Global.infoSplit;
            result += testRunnerInfos[i].cc + Global.infoSplit;
            result += testRunnerInfos[i].sp + Global.infoSplit;
            result += testRunnerInfos[i].sweat + Global.infoSplit;
            result += testRunnerInfos[i].ti + Global.infoSplit;
            result += testRunnerInfos[i].runType + Global.infoSplit;
            result += testRunnerInfos[i].tag + Global.infoSplit;
            result += testRunnerInfos[i].bodyType + Global.infoSplit;
            result += testRunnerInfos[i].topID + Global.infoSplit;
            result += testRunnerInfos[i].topColorID + Global.infoSplit;
            result += testRunnerInfos[i].bottomID + Global.infoSplit;
            result += testRunnerInfos[i].bottomColorID + Global.infoSplit;
            result += testRunnerInfos[i].hairID + Global.infoSplit;
            result += testRunnerInfos[i].hairColorID + Global.infoSplit;
            result += testRunnerInfos[i].socksID + Global.infoSplit;
            result += testRunnerInfos[i].shoesID + (i == testRunnerInfos.Length - 1 ? "" : Global.messageSplit);
        }

        return result;
    }

    public void ChangeGodCameraActive()
    {
        curGodCameraActive = !curGodCameraActive;
        SetGodCameraActive(curGodCameraActive);
    }

    /// <summary>
    /// Culling mask 0 makes the main camera render nothing while the god camera is on, and -1
    /// restores all layers; the UI canvas is hidden with it and the host is told 1 or 0.
    /// </summary>
    void SetGodCameraActive(bool _active)
    {
        GodCamera.SetActive(_active);
        if (Camera.main)
        {
            Camera.main.cullingMask = _active ? 0 : -1;
        }

        UICanvas.enabled = !_active;

        UnityMessageManager.Instance.SendMessageToFlutter("SetGodCameraActive:" + (_active ? 1 : 0));
    }

    /// <summary>
    /// Get Player
    /// </summary>
    public PlayerBase GetPlayer()
    {
        // Rope skipping has no player, so callers skip player-relative work in that mode.
        if (Global.isRopeSkippingMode)
        {
            return null;
        }

        // Once created, the cached player is returned and only its team tag is refreshed from
        // player_tag.
        if (player != null)
        {
            if (player_FlagController != null)
            {
                player_FlagController.SetTeamTag(player_tag);
            }

            return player;
        }

        GameObject _player = null;
        
        // The first call spawns Prefabs/<exercise type>/Player_<se> at road point 0, so
        // player_exerciseType and player_se must be set before it, as the update methods do.
        _player = Instantiate
        (Resources.Load("Prefabs/" + player_exerciseType.ToString() + "/Player_" + player_se), RoadPointInfoList[0].position,
            RoadPointInfoList[0].rotation) as GameObject;


        player_FlagController = _player.transform.GetComponentInChildren<FlagController>();
        player_FlagController.SetName(player_na);
        player_FlagController.SetFlag(player_cc);
        player_FlagController.SetTeamTag(player_tag);

        player = _player.GetComponent<PlayerBase>();
        player.name = player_na;
        player.UpdatePlayerName(player_na, 0);

        DressUpController _dressUpController = _player.GetComponentInChildren<DressUpController>();

        switch (player_exerciseType)
        {
            case ExerciseType.Riding:

                if (_dressUpController)
                {
                    _dressUpController.UpdateRider3DClothes(player_se , player_RoleRiderStyle);
                }

                // Registered under "Player" so the proximity scan includes it; that key cannot
                // meet an NPC key, which starts with "Rider-" or "Runner-".
                riders_Dictionary.Add("Player" , _player);

                break;
            case ExerciseType.Running:

                if (_dressUpController)
                {
                    _dressUpController.UpdateRunner3DClothes(player_se, player_RoleRunnerStyle);
                }
                runners_Dictionary.Add("Player", _player);

                break;
        }

        return player;
    }

    /// <summary>
    /// Lazily spawns a separate Prefabs/Player_&lt;se&gt; object, apart from the cached player, and
    /// keeps its RiderController.
    /// </summary>
    public RiderController GetPlayerRiderController()
    {
        if (PlayerRiderController)
        {
            return this.PlayerRiderController;
        }

        GameObject _player = Instantiate
            (Resources.Load("Prefabs/Player_" + player_se), RoadPointInfoList[0].position,
            RoadPointInfoList[0].rotation) as GameObject;

        this.PlayerRiderController = _player.GetComponent<RiderController>();

        return this.PlayerRiderController;
    }

    #endregion

    #region LineIndex

    /// <summary>
    /// 获取骑行者交错的Y轴偏移量起始点标签表
    /// </summary>
    List<string> StartPointRiderRowLineTagList()
    {
        // Created on first use, so the slot helpers work before any setup.
        if (startPointRiderRowLineTagList == null)
        {
            startPointRiderRowLineTagList = new List<string>();
        }

        return startPointRiderRowLineTagList;
    }

    /// <summary>
    /// Hands out the first free start-grid slot, filling the lanes of a row before moving back a
    /// row. Slot i is row i / riderLineSum and lane i % riderLineSum; its "row_lane" tag is stored
    /// here and on the player base so RemoveStartPointRiderRowLineTag can free it. The ref
    /// parameter receives the row's distance back from the line.
    /// </summary>
    public int GetNextStartPointRiderLineIndex(ref float _startPointDistanceOffset, PlayerBase _playerBase)
    {
        int lineIndex = 0;

        // At most 100 slots are tried; if all are taken, the last slot's lane and offset come back
        // and no tag is stored.
        for (int i = 0; i < 100; i++)
        {
            int row = i / riderLineSum;

            _startPointDistanceOffset = GetstartPointDistanceOffset(row, deltaRowDistanceOffsetForRider);

            lineIndex = i % riderLineSum;

            string tag = row + "_" + lineIndex;

            if (!StartPointRiderRowLineTagList().Contains(tag))
            {
                _playerBase.startPointRowLineTag = tag;
                StartPointRiderRowLineTagList().Add(tag);
                break;
            }
        }

        // Lanes fan out from the centre: with centre 0, lane 0 gives 0, lane 1 gives 1, lane 2
        // gives -3 / 2 = -1, lane 3 gives 2, lane 4 gives -2, since integer division truncates
        // toward zero.
        return riderLineCenterIndex + (lineIndex % 2 == 1 ? 1 : -1) * (lineIndex + 1) / 2;
    }

    /// <summary>
    /// Frees a slot so a later spawn can reuse it; an unknown tag is ignored.
    /// </summary>
    public void RemoveStartPointRiderRowLineTag(string _tag)
    {
        if (StartPointRiderRowLineTagList().Contains(_tag))
        {
            StartPointRiderRowLineTagList().Remove(_tag);
        }
    }

    /// <summary>
    /// 获取跑步者交错的Y轴偏移量起始点标签表
    /// </summary>
    List<string> StartPointRunnerRowLineTagList()
    {
        if (startPointRunnerRowLineTagList == null)
        {
            startPointRunnerRowLineTagList = new List<string>();
        }

        return startPointRunnerRowLineTagList;
    }

    /// <summary>
    /// Runner counterpart of GetNextStartPointRiderLineIndex, with runner lanes and rows spaced 1
    /// instead of 2.5.
    /// </summary>
    public int GetNextStartPointRunnerLineIndex(ref float _startPointDistanceOffset, PlayerBase _playerBase)
    {
        int lineIndex = 0;

        for (int i = 0; i < 100; i++)
        {
            int row = i / runnerLineSum;

            _startPointDistanceOffset = GetstartPointDistanceOffset(row, deltaRowDistanceOffsetForRunner);

            lineIndex = i % runnerLineSum;

            string tag = row + "_" + lineIndex;

            if (!StartPointRunnerRowLineTagList().Contains(tag))
            {
                _playerBase.startPointRowLineTag = tag;
                StartPointRunnerRowLineTagList().Add(tag);
                break;
            }
        }

        return runnerLineCenterIndex + (lineIndex % 2 == 1 ? 1 : -1) * (lineIndex + 1) / 2;

    }

    public void RemoveStartPointRunnerRowLineTag(string _tag)
    {
        if (StartPointRunnerRowLineTagList().Contains(_tag))
        {
            StartPointRunnerRowLineTagList().Remove(_tag);
        }
    }

    /// <summary>
    /// Row 0 sits on the line; row r sits r spacings back, jittered by up to a third of a spacing.
    /// For riders, row 2 lands between about 4.17 and 5.83.
    /// </summary>
    float GetstartPointDistanceOffset(int _row, float _deltaRowDistanceOffset)
    {
        if (_row == 0)
        {
            return 0;
        }
        return _row * _deltaRowDistanceOffset + UnityEngine.Random.Range(-_deltaRowDistanceOffset, _deltaRowDistanceOffset) / 3f;
    }

    #endregion

    /// <summary>
    /// Needs a GameObject named GodCamera in the scene; it is synced to curGodCameraActive, false
    /// until toggled.
    /// </summary>
    void SetGodCamera()
    {
        GodCamera = GameObject.Find("GodCamera");
        SetGodCameraActive(curGodCameraActive);
    }

    /// <summary>
    /// Picks the same path root as Settings and starts the path checker along it; with no path
    /// root, pathManager stays null.
    /// </summary>
    void SetPathManager()
    {
        var _pathRoot = GameObject.Find("PathRunner");

        if (Global.isRopeSkippingMode)
        {
            var _pathRoot_ropeSkip = GameObject.Find("PathRopeSkipping");

            if (_pathRoot_ropeSkip)
            {
                _pathRoot = _pathRoot_ropeSkip;
            }
        }

        if (_pathRoot)
        {
            pathManager = _pathRoot.GetComponent<PathManager>();

            pathChecker = GameObject.Find("PathChecker").GetComponent<splineMove>();
            pathChecker.pathContainer = pathManager;
            pathChecker.StartMove();

            pathChecker.tween.Duration(true);
        }
    }

    /// <summary>
    /// Builds a closed bezier path at runtime from the road point positions, using new GameObjects
    /// whose transforms serve as waypoints, and gives its LineRenderer a Sprites/Default material.
    /// </summary>
    void CreateSWS_Path()
    {
        // Create a GameObject with a PathManager component,
        GameObject pathManagerGO = new GameObject("SWS_BezierPathManager (Runtime Creation)");
        PathManager _PathManager = pathManagerGO.AddComponent<PathManager>();

        // Create some waypoint objects
        Vector3[] RoadPointPositions = RoadPointInfoList.Select(p => p.position).ToArray();
        Transform[] waypointTransforms = new Transform[RoadPointPositions.Length];
        for (int i = 0; i < RoadPointPositions.Length; i++)
        {
            // Instantiate some temporary GameObjects that represent our waypoints, we only need their transforms
            GameObject waypointGO = new GameObject("Waypoint " + i);
            waypointTransforms[i] = waypointGO.transform;
            waypointTransforms[i].position = RoadPointPositions[i];
        }

        // Create a bezier path
        _PathManager.Create(waypointTransforms, isClosed: true);

        // Attach a PathRenderer extension to render the path in the Scene View and ensure the CyclicPath option is enabled.
        pathManagerGO.AddComponent<PathRenderer>();

        pathManagerGO.GetComponent<LineRenderer>().material = new Material(Shader.Find("Sprites/Default"));
    }

    /// <summary>
    /// Walks every descendant transform of TS_Root in hierarchy order, skipping the root, and
    /// records index, pose and cumulative distance. Segment lengths are truncated to whole metres
    /// before summing, so points 10.7 m and 14.9 m apart get distances 0, 10 and 24. The first
    /// point's own segment is 0 because _lastPosition starts at it.
    /// </summary>
    void GetTS()
    {
        RoadPointInfo _RoadPointInfo = new RoadPointInfo();

        Vector3 _lastPosition = Vector3.zero;

        int _distance = 0, _distanceFromLastPoint = 0, _index = 0;

        slopeInfos = new List<SlopeInfo>();
        slope_data = "slope_data:[";
        float _lastangles = 0;
        foreach (var _TS in TS_Root.GetComponentsInChildren<Transform>())
        {
            if (_TS == TS_Root)
            {
                continue;
            }

            if (_index == 0)
            {
                _lastPosition = _TS.position;
            }

            _RoadPointInfo.index = _index;
            _RoadPointInfo.position = _TS.position;
            _RoadPointInfo.rotation = _TS.rotation;

            _distanceFromLastPoint = (int)Vector3.Distance(_lastPosition, _TS.position);
            _RoadPointInfo.distance = _distance + _distanceFromLastPoint;
            _distance = _RoadPointInfo.distance;

            _lastPosition = _TS.position;
            _RoadPointInfo.distanceFromLastPoint = _distanceFromLastPoint;

            RoadPointInfoList.Add(_RoadPointInfo);

            // The raw pitch feeds the slope profile; the last one seen also closes the profile
            // after the loop.
            AddSlopeData(_index, _TS.eulerAngles.x, _RoadPointInfo.distance);
            _lastangles = _TS.eulerAngles.x;

            _index++;
        }

        RoadPointInfoList.TrimExcess();

        SumRoadPoint = RoadPointInfoList.Count;

        // Without road points nothing more is computed and SumDistance stays 0.
        if (SumRoadPoint == 0)
        {
            return;
        }

        // Point 0 takes the closing segment from the last point as its distanceFromLastPoint, and
        // the loop length adds it: distances 0, 10, 24 with a 12 m closing segment give
        // SumDistance 36.
        _RoadPointInfo = RoadPointInfoList[0];
        _RoadPointInfo.distanceFromLastPoint = (int)Vector3.Distance(RoadPointInfoList[SumRoadPoint - 1].position,
                                               RoadPointInfoList[0].position);
        RoadPointInfoList[0] = _RoadPointInfo;

        SumDistance = RoadPointInfoList[SumRoadPoint - 1].distance + _RoadPointInfo.distanceFromLastPoint;

        // Closes the profile at the loop end with the last point's converted pitch; nothing is
        // added if an entry already ends at that distance.
        UpdateSlope_dataString(SumDistance, ConvertTran_eulerAngles(_lastangles));

        slope_data += "]";
        slopeInfos.TrimExcess();

        if (!Global.isRopeSkippingMode)
        {
            // The loop length is sent in kilometres.
            UnityMessageManager.Instance.SendMessageToFlutter("circle_distance:" + SumDistance / 1000f);
            UnityMessageManager.Instance.SendMessageToFlutter(slope_data);
        }

    }

    /// <summary>
    /// Maps an eulerAngles.x value into a signed angle: 350 becomes -10 and 10 stays 10.
    /// </summary>
    float ConvertTran_eulerAngles(float _tran_eulerAngles_x)
    {
        //转弯priblem 将角度转化为-180~180

        if (_tran_eulerAngles_x > 90)
        {
            _tran_eulerAngles_x -= 360f;
        }

        else if (_tran_eulerAngles_x < -90)
        {
            _tran_eulerAngles_x += 360f;
        }

        return _tran_eulerAngles_x;
    }

    /// <summary>
    /// Records a slope entry each time the pitch changes; it ends at the current point and carries
    /// the angle that held before. Same-sign angles must differ by over 0.1 degrees, opposite signs
    /// always count, and with a zero they must not be approximately equal. Pitches 0, 0, 5 at 0,
    /// 50, 100 m record one entry ending at 100 m with angle 0.
    /// </summary>
    void AddSlopeData(int _index, float _tran_eulerAngles_x, float _distance)
    {
        _tran_eulerAngles_x = ConvertTran_eulerAngles(_tran_eulerAngles_x);

        if (_index == 0)
        {
            _isHead = true;
            _lastAngle = _tran_eulerAngles_x;
            return;
        }

        var _angleProduct = _lastAngle * _tran_eulerAngles_x;

        //用相乘判断如果等于0，就说明有一个角度为0 不等于0内部就有两种可能 同正同负
        if (_angleProduct > 0)
        {
            //同正
            if (Mathf.Abs(_lastAngle - _tran_eulerAngles_x) > 0.1f)
            {
                UpdateSlope_dataString(_distance, _lastAngle);
                _lastAngle = _tran_eulerAngles_x;
            }
        }

        else
        {
            if (_angleProduct < 0)
            {
                //异负 坡度转折
                UpdateSlope_dataString(_distance, _lastAngle);
                _lastAngle = _tran_eulerAngles_x;
            }

            else
            {
                if (!Mathf.Approximately(_lastAngle, _tran_eulerAngles_x))
                {
                    //为0 直接添加 有可能两个角度，也有可能不是两个角度
                    UpdateSlope_dataString(_distance, _lastAngle);
                    _lastAngle = _tran_eulerAngles_x;
                }
            }
        }
    }

    /// <summary>
    /// Appends one slope entry and one "[km,angle]" pair. Only uphill segments add height: curslope
    /// is the segment length times the sine of the angle, and totalSlope accumulates it. After an
    /// entry at 200 m, a 6 degree uphill segment ending at 300 m gives deltaDistance 100 and
    /// curslope about 10.45.
    /// </summary>
    void UpdateSlope_dataString(float _distance, float _angle)
    {
        // A second entry at the same distance is dropped, so at the start nothing is recorded at
        // distance 0.
        if (lastSlopeInfo.distance.Equals(_distance))
        {
            return;
        }

        //Unity坐标系前进表示俯视 z为前方 所以角度要*-1
        _angle = -_angle;

        // Angles smaller than 0.01 degrees either way are written as 0.
        if (Mathf.Abs(_angle) < 0.01f)
        {
            _angle = 0;
        }

        SlopeInfo _SlopeInfo;

        _SlopeInfo.distance = _distance;
        _SlopeInfo.deltaDistance = _distance - lastSlopeInfo.distance;
        _SlopeInfo.angle = _angle;
        _SlopeInfo.curslope = _SlopeInfo.angle > 0 ? _SlopeInfo.deltaDistance * (Mathf.Sin((Mathf.Deg2Rad) * _angle)) : 0;
        _SlopeInfo.totalSlope = lastSlopeInfo.totalSlope + _SlopeInfo.curslope;

        slopeInfos.Add(_SlopeInfo);

        if (_isHead)
        {
            slope_data += "[" + _distance / 1000f + "," + _angle + "]";
            _isHead = false;
        }
        else
        {
            slope_data += ",[" + _distance / 1000f + "," + _angle + "]";
        }

        totalSlopeOneCircle = _SlopeInfo.totalSlope;

        lastSlopeInfo = _SlopeInfo;
    }

    /// <summary>
    /// Returns the height climbed up to a distance that may span several laps. Integer division
    /// counts full laps, each worth totalSlopeOneCircle, and the remainder is interpolated in the
    /// first entry ending beyond it. With SumDistance 1000 and 20 per lap, 2300 m gives 40, and
    /// with entries ending at 200 (total 5) and 500 (curslope 9, delta 300), 300 m adds 5 + 9 * 100
    /// / 300, giving 48.
    /// </summary>
    public float GetTargetDistanceTotalSlope(int _targetDistanceMeter)
    {
        if (this.slopeInfos == null)
        {
            return 0;
        }

        //获取目标点处于第几圈的总累加坡度
        float _result = (_targetDistanceMeter / this.SumDistance) * totalSlopeOneCircle;

        // 获取目标点相对于圈内长度的距离
        _targetDistanceMeter = _targetDistanceMeter % SumDistance;

        // A remainder past the last entry's distance adds nothing to the full laps.
        for (int i = 0; i < slopeInfos.Count; i++)
        {
            if (slopeInfos[i].distance > _targetDistanceMeter)
            {
                if (i == 0)
                {
                    _result += slopeInfos[i].curslope * _targetDistanceMeter / slopeInfos[i].distance;
                }
                else
                {
                    _result += slopeInfos[i - 1].totalSlope + slopeInfos[i].curslope *
                        (_targetDistanceMeter - slopeInfos[i - 1].distance) / slopeInfos[i].deltaDistance;
                }
                return _result;
            }
        }

        return _result;
    }

    /// <summary>
    /// Collects the Animator objects of riders, the player included, of runners and of zombies that
    /// are not _self, closer than _distanceMax and in front, meaning a positive dot product with
    /// _self's forward. An object whose name contains "Player" with more than two such targets gets
    /// Center and no closest character; otherwise the nearest one and its side are returned, and
    /// with none, Center and null.
    /// </summary>
    public Diraction CheckIfHasOtherCharacterForwardToSelf(GameObject _self, float _distanceMax, out GameObject _closestCharacter)
    {
        _closestCharacter = null;

        List<GameObject> _targets = new List<GameObject>();

        _targets = riders_Dictionary.Where(r => r.Value.GetComponentInChildren<Animator>().gameObject != _self
                                            && Vector3.Distance(r.Value.GetComponentInChildren<Animator>().transform.position, _self.transform.position)
                                            < _distanceMax &&
                                            Vector3.Dot(_self.transform.forward, r.Value.GetComponentInChildren<Animator>().transform.position - _self.transform.position) > 0)
                      .Select(d => d.Value.GetComponentInChildren<Animator>().gameObject).ToList();

        List<GameObject> _targetsForRunner = runners_Dictionary.Where(r => r.Value.GetComponentInChildren<Animator>().gameObject != _self
                                            && Vector3.Distance(r.Value.GetComponentInChildren<Animator>().transform.position, _self.transform.position)
                                            < _distanceMax &&
                                            Vector3.Dot(_self.transform.forward, r.Value.GetComponentInChildren<Animator>().transform.position - _self.transform.position) > 0)
                      .Select(d => d.Value.GetComponentInChildren<Animator>().gameObject).ToList();
        if (_targetsForRunner != null && _targetsForRunner.Count > 0)
        {
            _targets.AddRange(_targetsForRunner);
        }
        // Zombies count only when the zombie manager exists and holds any.
        if (MiniGame_Zombie_Manager.instance && MiniGame_Zombie_Manager.instance.zombies_Dictionary.Count > 0)
        {
            List<GameObject> _targetsForZombie = MiniGame_Zombie_Manager.instance.zombies_Dictionary.Where(r => r.Value.GetComponentInChildren<Animator>().gameObject != _self
                                            && Vector3.Distance(r.Value.GetComponentInChildren<Animator>().transform.position, _self.transform.position)
                                            < _distanceMax &&
                                            Vector3.Dot(_self.transform.forward, r.Value.GetComponentInChildren<Animator>().transform.position - _self.transform.position) > 0)
                                            .Select(d => d.Value.GetComponentInChildren<Animator>().gameObject).ToList();
            if (_targetsForZombie != null && _targetsForZombie.Count > 0)
            {
                _targets.AddRange(_targetsForZombie);
            }
        }

        Diraction _diraction = Diraction.Center;

        if (_targets == null)
        {
            return _diraction;
        }

        if (_self.name.Contains("Player") && _targets.Count > 2)
        {
            return _diraction;
        }

        // Starting above _distanceMax makes every collected target a candidate for nearest.
        float _curMinDistance = _distanceMax + 1;

        for (int i = 0; i < _targets.Count; i++)
        {
            float _curDistance = Vector3.Distance(_targets[i].transform.position, _self.transform.position);
            if (_curDistance < _curMinDistance)
            {
                _closestCharacter = _targets[i];
                _diraction = CheckLeftOrRight(_self.transform.forward, _targets[i].transform.position - _self.transform.position);
                _curMinDistance = _curDistance;
            }
        }

        return _diraction;
    }

    /// <summary>
    /// The y of forward × offset is positive for a target on the right in Unity's left-handed axes:
    /// forward (0,0,1) and offset (1,0,0) give (0,1,0), so Right. A target straight ahead or behind
    /// gives 0 and is reported as Left.
    /// </summary>
    public Diraction CheckLeftOrRight(Vector3 _transform_forward, Vector3 _target_position)
    {

        var _cross = Vector3.Cross(_transform_forward, _target_position);

        return _cross.y > 0 ? Diraction.Right : Diraction.Left;

    }

    #region EasyRoads3D.Splines

    /// <summary>
    /// Returns the first road point whose distance exceeds the target, relying on ascending order;
    /// past the last point it wraps to point 0. For points at 0, 10 and 24 with target 12, it
    /// returns the point at 24.
    /// </summary>
    RoadPointInfo GetNextPointRoadPointInfo(float _targetDistance)
    {
        var _forwardPoints = RoadPointInfoList.Where(r => r.distance > _targetDistance);

        if (_forwardPoints.Count() == 0)
        {
            return RoadPointInfoList[0];
        }

        foreach (var _forwardPoint in _forwardPoints)
        {
            return _forwardPoint;
        }

        return new RoadPointInfo();
    }

    /// <summary>
    /// Lists road points strictly between the current and target distances, which are not wrapped
    /// here. A target past SumDistance also adds next-lap points below the overflow: with
    /// SumDistance 1000, from 980 to 1030 it returns points above 980 and then points below 30.
    /// </summary>
    List<RoadPointInfo> GetNextPointRoadPointInfos(int _targetDistance, int _curDistance)
    {
        List<RoadPointInfo> _result = RoadPointInfoList.Where(r => r.distance < _targetDistance && r.distance > _curDistance).ToList();

        if (_targetDistance > SumDistance)
        {
            var _xPoint = RoadPointInfoList.Where(r => r.distance < _targetDistance - SumDistance).ToList();

            if (_xPoint != null)
            {
                _result.AddRange(_xPoint);
            }
        }

        return _result;
    }

    /// <summary>
    /// Turns a distance into a position by interpolating between the next road point and the one
    /// before it. The target is wrapped first; when the next point is 0, the previous is the last
    /// point and the segment ends at SumDistance. With the previous point at (0,0,100) and the next
    /// at (0,0,150), distance 150, target 120: 30 left of 50, percent 0.4, result (0,0,120).
    /// </summary>
    public Vector3 GetTargetPoint(int _targetDistance)
    {
        _targetDistance = _targetDistance % SumDistance;

        RoadPointInfo _lastPoint = GetNextPointRoadPointInfo(_targetDistance);

        int _lastPointIndex = _lastPoint.index == 0 ? RoadPointInfoList.Count - 1 : _lastPoint.index - 1;

        Vector3 _lastPointPos = RoadPointInfoList[_lastPointIndex].position;

        float _distance = Vector3.Distance(_lastPointPos, _lastPoint.position);
        float _distancePoints = (_lastPoint.index == 0 ? SumDistance : _lastPoint.distance) - _targetDistance;

        float _percent = (_distance - _distancePoints) / _distance;

        float _x = _lastPointPos.x + (_lastPoint.position.x - _lastPointPos.x) * _percent;
        float _y = _lastPointPos.y + (_lastPoint.position.y - _lastPointPos.y) * _percent;
        float _z = _lastPointPos.z + (_lastPoint.position.z - _lastPointPos.z) * _percent;

        return new Vector3(_x, _y, _z);
    }

    /// <summary>
    /// Same interpolation as GetTargetPoint, also returning the previous road point's rotation,
    /// which holds for the whole segment.
    /// </summary>
    public void SetTargetPoint(int _targetDistance, out Vector3 _pos, out Quaternion _rota)
    {
        _targetDistance = _targetDistance % SumDistance;

        RoadPointInfo _lastPoint = GetNextPointRoadPointInfo(_targetDistance);

        int _lastPointIndex = _lastPoint.index == 0 ? RoadPointInfoList.Count - 1 : _lastPoint.index - 1;

        Vector3 _lastPointPos = RoadPointInfoList[_lastPointIndex].position;

        _rota = RoadPointInfoList[_lastPointIndex].rotation;

        float _distance = Vector3.Distance(_lastPointPos, _lastPoint.position);
        float _distancePoints = (_lastPoint.index == 0 ? SumDistance : _lastPoint.distance) - _targetDistance;

        float _percent = (_distance - _distancePoints) / _distance;

        float _x = _lastPointPos.x + (_lastPoint.position.x - _lastPointPos.x) * _percent;
        float _y = _lastPointPos.y + (_lastPoint.position.y - _lastPointPos.y) * _percent;
        float _z = _lastPointPos.z + (_lastPoint.position.z - _lastPointPos.z) * _percent;

        _pos = new Vector3(_x, _y, _z);
    }

    /// <summary>
    /// Same interpolation, also returning the index of the road point before the target.
    /// </summary>
    public Vector3 GetTargetPoint(int _targetDistance, out int _maxRoadPointIndex)
    {
        _targetDistance = _targetDistance % SumDistance;

        RoadPointInfo _lastPoint = GetNextPointRoadPointInfo(_targetDistance);

        _maxRoadPointIndex = _lastPoint.index == 0 ? RoadPointInfoList.Count - 1 : _lastPoint.index - 1;

        Vector3 _lastPointPos = RoadPointInfoList[_maxRoadPointIndex].position;

        float _distance = Vector3.Distance(_lastPointPos, _lastPoint.position);
        float _distancePoints = (_lastPoint.index == 0 ? SumDistance : _lastPoint.distance) - _targetDistance;

        float _percent = (_distance - _distancePoints) / _distance;

        float _x = _lastPointPos.x + (_lastPoint.position.x - _lastPointPos.x) * _percent;
        float _y = _lastPointPos.y + (_lastPoint.position.y - _lastPointPos.y) * _percent;
        float _z = _lastPointPos.z + (_lastPoint.position.z - _lastPointPos.z) * _percent;

        return new Vector3(_x, _y, _z);
    }

    public Vector3[] GetTargetPoints(float _targetDistance, float _curDistance)
    {
        return GetTargetPointsList(_targetDistance, _curDistance).ToArray();
    }

    /// <summary>
    /// The road points a character will pass, then the exact target position last.
    /// </summary>
    public List<Vector3> GetTargetPointsList(float _targetDistance, float _curDistance)
    {
        Vector3 _lastPoint = GetTargetPoint((int)_targetDistance);

        List<RoadPointInfo> _forwardPoints = GetNextPointRoadPointInfos((int)_targetDistance, (int)_curDistance);
        List<Vector3> _result = new List<Vector3>(0);

        if (_forwardPoints != null)
        {
            _result.AddRange(_forwardPoints.Select(p => p.position).ToList());
        }

        _result.Add(_lastPoint);

        return _result;
    }

    /// <summary>
    /// Like GetTargetPointsList, but each entry carries a time: its share of the whole move since
    /// the previous entry. From 100 m to 200 m with a road point at 150, both entries get 0.5.
    /// </summary>
    public List<TargetPointInfo> GetTargetPointInfosList(float _targetDistance, float _curDistance)
    {
        Vector3 _lastPoint = GetTargetPoint((int)_targetDistance);

        List<RoadPointInfo> _forwardPoints = GetNextPointRoadPointInfos((int)_targetDistance, (int)_curDistance);
        List<TargetPointInfo> _result = new List<TargetPointInfo>(0);

        float _beginDistance = _curDistance;
        float _fullDistance = _targetDistance - _curDistance;

        if (_forwardPoints != null)
        {
            foreach (var _forwardPoint in _forwardPoints)
            {
                _result.Add(GetTargetPointInfo(_forwardPoint, ref _beginDistance, _fullDistance));
            }
        }

        _result.Add(GetTargetPointInfo(_lastPoint, _targetDistance, ref _beginDistance, _fullDistance));

        return _result;
    }

    TargetPointInfo GetTargetPointInfo(RoadPointInfo _roadPointInfo, ref float _beginDistance, float _fullDistance)
    {
        return GetTargetPointInfo(_roadPointInfo.position, _roadPointInfo.distance, ref _beginDistance, _fullDistance);
    }

    /// <summary>
    /// Moves _beginDistance to this entry, so the next entry's time is measured from here.
    /// </summary>
    TargetPointInfo GetTargetPointInfo(Vector3 _position, float _distance, ref float _beginDistance, float _fullDistance)
    {
        TargetPointInfo _targetPointInfo = new TargetPointInfo();

        _targetPointInfo.position = _position;
        _targetPointInfo.distance = _distance;
        _targetPointInfo.time = (_targetPointInfo.distance - _beginDistance) / _fullDistance;

        _beginDistance = _targetPointInfo.distance;

        return _targetPointInfo;
    }

    /// <summary>
    /// Returns the road point just before a distance, wrapping the same way as GetTargetPoint.
    /// </summary>
    RoadPointInfo GetLastPointRoadPointInfo(int _targetDistance)
    {
        _targetDistance = _targetDistance % SumDistance;

        RoadPointInfo _lastPoint = GetNextPointRoadPointInfo(_targetDistance);

        int _lastPointIndex = _lastPoint.index == 0 ? RoadPointInfoList.Count - 1 : _lastPoint.index - 1;

        return RoadPointInfoList[_lastPointIndex];
    }

    /// <summary>
    /// Returns the road point before a float distance, whose pose CreateRider spawns at, and gives
    /// the interpolated position through _targetPoint.
    /// </summary>
    RoadPointInfo GetLastPointRoadPointInfoAndTargetPoint(float _targetDistance, out Vector3 _targetPoint)
    {
        _targetDistance = _targetDistance % SumDistance;

        RoadPointInfo _lastPoint = GetNextPointRoadPointInfo(_targetDistance);

        int _lastPointIndex = _lastPoint.index == 0 ? RoadPointInfoList.Count - 1 : _lastPoint.index - 1;

        Vector3 _lastPointPos = RoadPointInfoList[_lastPointIndex].position;

        float _distance = Vector3.Distance(_lastPointPos, _lastPoint.position);
        float _distancePoints = _lastPoint.distance - _targetDistance;

        float _percent = (_distance - _distancePoints) / _distance;

        float _x = _lastPointPos.x + (_lastPoint.position.x - _lastPointPos.x) * _percent;
        float _y = _lastPointPos.y + (_lastPoint.position.y - _lastPointPos.y) * _percent;
        float _z = _lastPointPos.z + (_lastPoint.position.z - _lastPointPos.z) * _percent;

        _targetPoint = new Vector3(_x, _y, _z);
        return RoadPointInfoList[_lastPointIndex];
    }

    #endregion

    #region [ FinishLineType ]

    /// <summary>
    /// Moves the finish line through its states from the player's distance: in FLT_Start, passing
    /// 100 m hides the line and enters FLT_Game; in FLT_Game, passing totalDistance - 400 shows it
    /// and enters FLT_Finish, after which nothing changes. With totalDistance 5000 the line appears
    /// after 4600 m.
    /// </summary>
    void CheckFinishLineType(float _distance)
    {
        switch (finishLineType)
        {
            case FinishLineType.FLT_Start:

                if (_distance > startLineHideDistance)
                {
                    FinishingLine.instance.Hide();

                    finishLineType = FinishLineType.FLT_Game;
                }

                break;

            case FinishLineType.FLT_Game:

                if (_distance > totalDistance - finishLineShowDistance)
                {
                    FinishingLine.instance.SetProgressWithDistance(totalDistance);

                    finishLineType = FinishLineType.FLT_Finish;
                }

                break;
        }
    }

    public enum FinishLineType
    {
        FLT_Default,
        FLT_Start,
        FLT_Game,
        FLT_Finish
    }

    #endregion

    /// <summary>
    /// Race length in metres, 1500 until circleDistance sets it from kilometres.
    /// </summary>
    float totalDistance = 1500;

    #region [ FalseGodCamera ]

    /// <summary>
    /// Ignores its message and switches the build version to Release.
    /// </summary>
    public void FalseGodCamera(string message)
    {
        buildVersion = BuildVersion.Release;
    }

    /// <summary>
    /// Answers the host with the current overtake count.
    /// </summary>
    public void GetStar(string message)
    {
        if (instance)
        {
            UnityMessageManager.Instance.SendMessageToFlutter("Overtake:" + GameManager.instance.overtakeSum);
        }
    }

    /// <summary>
    /// Takes the race length in kilometres, 5 meaning 5000 m, and arms the finish-line states;
    /// float.Parse throws on text that is not a number.
    /// </summary>
    public void circleDistance(string message)
    {
        finishLineType = FinishLineType.FLT_Start;
        totalDistance = float.Parse(message) * 1000f;
    }

    #endregion

    #region RecorderInfo

    /// <summary>
    /// While recording live play with the UI shown, stamps the current recorder point: at slot 0
    /// the player's start distance, overtakes and fish, airship and night switches; at slot 4 the
    /// end distance and overtakes. It runs from the player's record, before
    /// CheckRecord_updateCharactersInfos advances the slot for that message.
    /// </summary>
    void CheckPlayerRecorderInfo(float _dis)
    {
        if (player_exerciseType == ExerciseType.Riding || player_exerciseType == ExerciseType.Running)
        {
            if (!Global.isRecorderMode)
            {
                if (ShowGameUI && CameraRecorderManager.instance != null && CameraRecorderManager.instance.curRecorderPoint != null)
                {
                    if (CameraRecorderManager.instance.curRecordIndex == 0)
                    {
                        CameraRecorderManager.instance.curRecorderPoint.startDistance = _dis;
                        CameraRecorderManager.instance.curRecorderPoint.startOvertakeCount = overtakeSum;

                        if (FishManager.instance != null)
                        {
                            CameraRecorderManager.instance.curRecorderPoint.hasFish = FishManager.instance.switchFishes;
                        }
                        if (AirshipManager.instance != null)
                        {
                            CameraRecorderManager.instance.curRecorderPoint.hasAirship = AirshipManager.instance.switchAirships;
                        }

                        if (WeatherSystem.instance != null)
                        {
                            CameraRecorderManager.instance.curRecorderPoint.isNight = WeatherSystem.instance.isNight;
                        }
                    }
                    else if (CameraRecorderManager.instance.curRecordIndex == 4)
                    {
                        CameraRecorderManager.instance.curRecorderPoint.endDistance = _dis;

                        CameraRecorderManager.instance.curRecorderPoint.endOvertakeCount = overtakeSum;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores each whole rider or runner message into the next of six slots of the current recorder
    /// point, and the sixth calls Finish; PlaybackGame later reads the same six slots, two per
    /// second.
    /// </summary>
    void CheckRecord_updateCharactersInfos(ExerciseType _exerciseType, string _message)
    {
        if (player_exerciseType == ExerciseType.Riding || player_exerciseType == ExerciseType.Running)
        {
            if (ShowGameUI)
            {
                if (CameraRecorderManager.instance.curRecorderPoint != null)
                {
                    CameraRecorderManager.instance.curRecorderPoint.updateCharactersInfos[CameraRecorderManager.instance.curRecordIndex].exerciseType = _exerciseType;
                    CameraRecorderManager.instance.curRecorderPoint.updateCharactersInfos[CameraRecorderManager.instance.curRecordIndex].info = _message;

                    CameraRecorderManager.instance.curRecordIndex++;

                    if (CameraRecorderManager.instance.curRecordIndex == 6)
                    {
                        CameraRecorderManager.instance.curRecorderPoint.Finish();
                    }
                }
            }
        }
    }



    #endregion

    /// <summary>
    /// Only stores the reference; LateUpdate reads and clears it.
    /// </summary>
    public void Set_send_miracast_data_message(S2C.send_miracast_data_message _send_Miracast_Data_Message)
    {
        this.send_Miracast_Data_Message = _send_Miracast_Data_Message;
    }

    #region [ Miracast Data OffLine Warning ]
    /// <summary>
    /// -1 until the first message arrives.
    /// </summary>
    float lastReceveMiracast_Data_MessageTime = -1;

    /// <summary>
    /// Runs on each handled message. The first schedules a flash three seconds later; after that, a
    /// gap over 15 seconds quits the game, a shorter one pushes the flash back to three seconds
    /// from now, and any flash on screen is stopped. With messages every second nothing flashes; a
    /// 5 second gap flashes from second 3 until the next message; a 20 second gap quits on arrival.
    /// </summary>
    void CheckOffLineWarning()
    {
        if (lastReceveMiracast_Data_MessageTime < 0)
        {
            Invoke("StartOffLineWarningFlash", 3);
        }
        else
        {
            if (Time.time - lastReceveMiracast_Data_MessageTime > maxOffLineWarningQuitTime)
            {
                GameUIManager.instance.QuitGame();
            }
            else
            {
                CancelInvoke("StartOffLineWarningFlash");
                Invoke("StartOffLineWarningFlash", 3);
            }
            StopOffLineWarningFlash();
        }

        lastReceveMiracast_Data_MessageTime = Time.time;
    }
    /// <summary>
    /// Skipped when the scene has no warning controller, as is stopping the flash.
    /// </summary>
    void StartOffLineWarningFlash()
    {
        if (OffLineWarningController.instance == null)
        {
            return;
        }

        OffLineWarningController.instance.StartFlash(1);
    }

    void StopOffLineWarningFlash()
    {
        if (OffLineWarningController.instance == null)
        {
            return;
        }

        OffLineWarningController.instance.StopFlash();
    }
    #endregion


    /// <summary>
    /// Applies the pending message: offline timer, characters from Data, then the UI numbers, and
    /// finally clears it. The log line shows the seconds since the previous handled message.
    /// </summary>
    void CheckMessageDataFromPc()
    {
        if (send_Miracast_Data_Message == null)
        {
            return;
        }

        // Checked here, on the main thread: the socket's thread hands the message over.
        CheckOffLineWarning();
        Tools.LogError("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~`        " + (Time.time - lastTime));
        lastTime = Time.time;

        UpdateRunAndRid(send_Miracast_Data_Message.Data);
        GameUIManager.instance.UpdateUIInfos(send_Miracast_Data_Message.Time, send_Miracast_Data_Message.RateRid, (float)send_Miracast_Data_Message.Slope,
                                             send_Miracast_Data_Message.Bpm, send_Miracast_Data_Message.Pow, (float)send_Miracast_Data_Message.Speed, 
                                             (float)send_Miracast_Data_Message.Di , send_Miracast_Data_Message.Sum);

        send_Miracast_Data_Message = null;
    }

    RoleRiderStyle player_RoleRiderStyle;

    public Dictionary<string, GameObject> riders_Dictionary;
    public Dictionary<string, GameObject> rider_0_Dictionary;
    public Dictionary<string, GameObject> rider_1_Dictionary;
    string debugTextRiders = "";
    const int showRiderMaxDistance = 50;
    /// <summary>
    /// A message that does not split into exactly three parts is ignored.
    /// </summary>
    public void UpdateRunAndRid(string message)
    {
        string[] MessageArray = Regex.Split(message, characterSplit, Global.regexOptions);

        if (MessageArray.Length != 3)
        {
            return;
        }

        // When the tag is "rid" the rider block comes first; otherwise the runner block comes
        // first, and is read first, so that the user's own record makes the player.
        bool _isRidFirst = MessageArray[0].ToLower() == "rid";

        if (!_isRidFirst) { UpdateRunnersInfo(MessageArray[1]); }

        UpdateRidersInfo(MessageArray[_isRidFirst ? 1 : 2]);

        if (_isRidFirst) { UpdateRunnersInfo(MessageArray[2]); }
    }

    /// <summary>
    /// Parses rider records and syncs the scene with them. Each record holds 13 fields split by
    /// Global.infoSplit, in the order RamdomRiderMessage writes them; a shorter record throws
    /// IndexOutOfRangeException and a non-number throws in float.Parse. The player record updates
    /// the player, the others spawn, move or pool NPCs, and the whole message is then recorded.
    /// </summary>
    public void UpdateRidersInfo(string message)
    {
        //Riders--------------
        if (string.IsNullOrEmpty(message))
        {
            debugTextRiders = "";
            return;
        }
        string[] RiderMessageArray = Regex.Split(message, Global.messageSplit, Global.regexOptions);
        // One value is reused for all records; each pass overwrites every field.
        RiderInfo _curRiderInfo = new RiderInfo();

        string _curRiderCount = RiderMessageArray.Length.ToString();
        debugTextRiders = "";
        int _index_0 = 0, _index_1 = 0;

        foreach (var _info in RiderMessageArray)
        {
            int _index = 0;
            string[] _riderInfoArray = Regex.Split(_info, Global.infoSplit, Global.regexOptions);

            _curRiderInfo.na = _riderInfoArray[_index]; _index++;
            // The player's own record, id "self", gets the key "Player".
            _curRiderInfo.id = _riderInfoArray[_index] == "self" ? "Player" : _riderInfoArray[_index]; _index++;
            // di arrives in kilometres and is kept in metres: 1.25 becomes 1250.
            _curRiderInfo.di = float.Parse(_riderInfoArray[_index]) * 1000; _index++;
            _curRiderInfo.se = _riderInfoArray[_index] == "null" ? "0" : _riderInfoArray[_index]; _index++;
            _curRiderInfo.cc = _riderInfoArray[_index]; _index++;
            _curRiderInfo.sp = (int)float.Parse(_riderInfoArray[_index]); _index++;
            _curRiderInfo.isSwing = _riderInfoArray[_index] == "null" ? "0" : _riderInfoArray[_index]; _index++;
            _curRiderInfo.pow = (int)float.Parse(_riderInfoArray[_index]); _index++;
            _curRiderInfo.sweat = (int)float.Parse(_riderInfoArray[_index]); _index++;
            _curRiderInfo.ti = (int)float.Parse(_riderInfoArray[_index]); _index++;
            _curRiderInfo.rpm = (int)float.Parse(_riderInfoArray[_index]); _index++;
            _curRiderInfo.tag = _riderInfoArray[_index]; _index++;

            _curRiderInfo.roleStyleInfo = _riderInfoArray[_index]; _index++;

            RoleRiderStyle _roleRiderStyle = Global.GetRoleRiderStyle(_curRiderInfo.roleStyleInfo);

            // Player fields are set before GetPlayer, which uses them to spawn the player on its
            // first call.
            if (_curRiderInfo.id == "Player")
            {
                CheckFinishLineType(_curRiderInfo.di);

                player_se = _curRiderInfo.se;
                player_na = _curRiderInfo.na;
                player_cc = _curRiderInfo.cc;
                player_tag = _curRiderInfo.tag;
                player_RoleRiderStyle = _roleRiderStyle;
                player_exerciseType = ExerciseType.Riding;

                Rider _player = GetPlayer() as Rider;

                _player.UpdateSP(_curRiderInfo.sp);
                _player.UpdatePow(_curRiderInfo.pow);
                _player.UpdateSe(_curRiderInfo.se);
                _player.UpdateIsSwing(_curRiderInfo.isSwing);
                _player.UpdateSweat(_curRiderInfo.sweat);
                _player.UpdateRpm(_curRiderInfo.rpm);
                _player.UpdateTargetPoint(_curRiderInfo.di);

                CheckPlayerRecorderInfo(_curRiderInfo.di);
            }
            else
            {
                // Signed distance from the player within the loop. With SumDistance 1000, an NPC
                // at 1050 and the player at 980: 50 - 980 = -930, folded to 70 ahead.
                float _distanceWithPlayerLoop = _curRiderInfo.di % SumDistance;

                // Skipped in rope skipping, where GetPlayer returns null.
                if (!Global.isRopeSkippingMode)
                {
                    _distanceWithPlayerLoop -= GetPlayer().curDistance % SumDistance;
                    _distanceWithPlayerLoop = ConvertDistanceWithPlayerToLoop(_distanceWithPlayerLoop);
                }

                // The key combines se and id, so the same id with another se counts as a different
                // NPC.
                string key = "Rider-" + _curRiderInfo.se + "-" + _curRiderInfo.id;

                // Every received key, followed by "｜", is listed for CheckZombie and the debug
                // text.
                debugTextRiders += key + "｜";

                if (!Global.isRopeSkippingMode)
                {
                    // More than 125 m ahead or 75 m behind, the NPC is returned to the pool.
                    if (_distanceWithPlayerLoop > showRiderMaxDistance * 2.5f || _distanceWithPlayerLoop < -showRiderMaxDistance * 1.5f)
                    {
                        RemoveRider(_curRiderInfo.se, key);
                        continue;
                    }
                }
                
                // Between 50 m behind and 100 m ahead, a missing NPC is spawned while its group
                // holds fewer than curMaxSumRiders and an existing one is updated. In the bands
                // out to the removal limits only existing NPCs are updated, so an NPC near a limit
                // is neither spawned nor removed there.
                if (Global.isRopeSkippingMode || (_distanceWithPlayerLoop < startLineHideDistance && _distanceWithPlayerLoop > -showRiderMaxDistance))
                {
                    if (_curRiderInfo.se == "0")
                    {
                        _index_0++;
                        if (rider_0_Dictionary.Count < curMaxSumRiders)
                        {
                            if (!rider_0_Dictionary.ContainsKey(key))
                            {
                                CreateRider(_curRiderInfo.se, _curRiderInfo.di, _curRiderInfo.na, _curRiderInfo.cc, _curRiderInfo.sp, key, _curRiderInfo.pow,
                                            _curRiderInfo.isSwing, _curRiderInfo.tag , _roleRiderStyle);
                            }
                            else
                            {
                                SetRider(rider_0_Dictionary[key], _curRiderInfo.di, _curRiderInfo.sp, _curRiderInfo.isSwing, _curRiderInfo.pow, _curRiderInfo.rpm);
                            }
                        }
                        else
                        {
                            if (rider_0_Dictionary.ContainsKey(key))
                            {
                                SetRider(rider_0_Dictionary[key], _curRiderInfo.di, _curRiderInfo.sp, _curRiderInfo.isSwing, _curRiderInfo.pow, _curRiderInfo.rpm);
                            }
                        }
                    }
                    else
                    {
                        _index_1++;
                        if (rider_1_Dictionary.Count < curMaxSumRiders)
                        {
                            if (!rider_1_Dictionary.ContainsKey(key))
                            {
                                CreateRider(_curRiderInfo.se, _curRiderInfo.di, _curRiderInfo.na, _curRiderInfo.cc, _curRiderInfo.sp, key, _curRiderInfo.pow,
                                            _curRiderInfo.isSwing, _curRiderInfo.tag, _roleRiderStyle);
                            }
                            else
                            {
                                SetRider(rider_1_Dictionary[key], _curRiderInfo.di, _curRiderInfo.sp, _curRiderInfo.isSwing, _curRiderInfo.pow, _curRiderInfo.rpm);
                            }
                        }
                        else
                        {
                            if (rider_1_Dictionary.ContainsKey(key))
                            {
                                SetRider(rider_1_Dictionary[key], _curRiderInfo.di, _curRiderInfo.sp, _curRiderInfo.isSwing, _curRiderInfo.pow, _curRiderInfo.rpm);
                            }
                        }
                    }
                }
                else
                {
                    if (_curRiderInfo.se == "0")
                    {
                        _index_0++;
                        if (rider_0_Dictionary.ContainsKey(key))
                        {
                            SetRider(rider_0_Dictionary[key], _curRiderInfo.di, _curRiderInfo.sp, _curRiderInfo.isSwing, _curRiderInfo.pow, _curRiderInfo.rpm);
                        }
                    }
                    else
                    {
                        _index_1++;
                        if (rider_1_Dictionary.ContainsKey(key))
                        {
                            SetRider(rider_1_Dictionary[key], _curRiderInfo.di, _curRiderInfo.sp, _curRiderInfo.isSwing, _curRiderInfo.pow, _curRiderInfo.rpm);
                        }
                    }
                }
            }
        }

        // Recorded after the loop, so a recorder slot holds the raw message.
        CheckRecord_updateCharactersInfos(ExerciseType.Riding, message);

        if (textMesh)
        {
            textMesh.enabled = isShowDebugText;
        }
        if (isShowDebugText)
        {
            // Debug line: received count # group "0" count (its records) + other group count (its
            // records) = all riders @ keys.
            _curRiderCount = _curRiderCount + " # " + rider_0_Dictionary.Count + "(" + _index_0 + ") + " + rider_1_Dictionary.Count + "(" + _index_1 +
                             ") = " + riders_Dictionary.Count + " @ " + debugTextRiders;
            textMesh.text = _curRiderCount;
        }
    }

    public Dictionary<string, GameObject> runners_Dictionary;
    public Dictionary<string, GameObject> runner_0_Dictionary;
    public Dictionary<string, GameObject> runner_1_Dictionary;
    string debugTextRunners = "";
    const int showRunnerMaxDistance = 50;
    RoleRunnerStyle player_RoleRunnerStyle;
    /// <summary>
    /// Runner counterpart of UpdateRidersInfo: 19 fields per record, the nine style IDs turned into
    /// a RoleRunnerStyle, the same distance bands, and the per-group cap curMaxSumRunners.
    /// </summary>
    public void UpdateRunnersInfo(string message)
    {
        //Runners-------------            
        if (string.IsNullOrEmpty(message))
        {
            debugTextRunners = "";
            return;
        }

        string[] RunnerMessageArray = Regex.Split(message, Global.messageSplit, Global.regexOptions);
        RunnerInfo _curRunnerInfo = new RunnerInfo();

        string _curRunnerCount = RunnerMessageArray.Length.ToString();

        debugTextRunners = "";
        int _index_0 = 0, _index_1 = 0;
        foreach (var _info in RunnerMessageArray)
        {
            int _index = 0;
            string[] _runnerInfoArray = Regex.Split(_info, Global.infoSplit, Global.regexOptions);

            _curRunnerInfo.na = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.id = _runnerInfoArray[_index] == "self" ? "Player" : _runnerInfoArray[1]; _index++;
            _curRunnerInfo.di = float.Parse(_runnerInfoArray[_index]) * 1000; _index++;
            _curRunnerInfo.se = _runnerInfoArray[_index] == "null" ? "0" : _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.cc = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.sp = (int)float.Parse(_runnerInfoArray[_index]); _index++;
            _curRunnerInfo.sweat = (int)float.Parse(_runnerInfoArray[_index]); _index++;
            _curRunnerInfo.ti = (int)float.Parse(_runnerInfoArray[_index]); _index++;
            _curRunnerInfo.runType = (int)float.Parse(_runnerInfoArray[_index]); _index++;
            _curRunnerInfo.tag = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.bodyType = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.topID = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.topColorID = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.bottomID = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.bottomColorID = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.hairID = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.hairColorID = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.socksID = _runnerInfoArray[_index]; _index++;
            _curRunnerInfo.shoesID = _runnerInfoArray[_index]; _index++;

            RoleRunnerStyle _roleRunnerStyle = Global.GetRoleRunnerStyle(_curRunnerInfo.bodyType,
                                                                         _curRunnerInfo.hairID, _curRunnerInfo.hairColorID,
                                                                         _curRunnerInfo.topID, _curRunnerInfo.topColorID,
                                                                         _curRunnerInfo.bottomID, _curRunnerInfo.bottomColorID,
                                                                         _curRunnerInfo.socksID, _curRunnerInfo.shoesID);

            if (_curRunnerInfo.id == "Player")
            {
                CheckFinishLineType(_curRunnerInfo.di);

                player_se = _curRunnerInfo.se;
                player_na = _curRunnerInfo.na;
                player_cc = _curRunnerInfo.cc;
                player_tag = _curRunnerInfo.tag;
                player_RoleRunnerStyle = _roleRunnerStyle;
                player_exerciseType = ExerciseType.Running;

                Runner _player = GetPlayer() as Runner;

                _player.UpdateSP(_curRunnerInfo.sp);
                _player.UpdateSe(_curRunnerInfo.se);
                _player.UpdateSweat(_curRunnerInfo.sweat);
                _player.UpdateTargetPoint(_curRunnerInfo.di);

                CheckPlayerRecorderInfo(_curRunnerInfo.di);
            }
            else
            {
                float _distanceWithPlayerLoop = _curRunnerInfo.di % SumDistance;

                if (!Global.isRopeSkippingMode)
                {
                    _distanceWithPlayerLoop -= GetPlayer().curDistance % SumDistance;
                    _distanceWithPlayerLoop = ConvertDistanceWithPlayerToLoop(_distanceWithPlayerLoop);
                }

                string key = "Runner-" + _curRunnerInfo.se + "-" + _curRunnerInfo.id;

                debugTextRunners += key + "｜";


                if (!Global.isRopeSkippingMode)
                {
                    if (_distanceWithPlayerLoop > showRiderMaxDistance * 2.5f || _distanceWithPlayerLoop < -showRiderMaxDistance * 1.5f)
                    {
                        RemoveRunner(_curRunnerInfo.se, key);
                        continue;
                    }
                }

                if (Global.isRopeSkippingMode || (_distanceWithPlayerLoop < startLineHideDistance && _distanceWithPlayerLoop > -showRiderMaxDistance))
                {
                    if (_curRunnerInfo.se == "0")
                    {
                        _index_0++;
                        if (runner_0_Dictionary.Count < curMaxSumRunners)
                        {
                            if (!runner_0_Dictionary.ContainsKey(key))
                            {
                                CreateRunner(_curRunnerInfo.se, _curRunnerInfo.di, _curRunnerInfo.na, _curRunnerInfo.cc, _curRunnerInfo.sp, key, _curRunnerInfo.tag , _roleRunnerStyle);
                            }
                            else
                            {
                                SetRunner(runner_0_Dictionary[key], _curRunnerInfo.di, _curRunnerInfo.sp);
                            }
                        }
                        else
                        {
                            if (runner_0_Dictionary.ContainsKey(key))
                            {
                                SetRunner(runner_0_Dictionary[key], _curRunnerInfo.di, _curRunnerInfo.sp);
                            }
                        }
                    }
                    else
                    {
                        _index_1++;
                        if (runner_1_Dictionary.Count < curMaxSumRunners)
                        {
                            if (!runner_1_Dictionary.ContainsKey(key))
                            {
                                CreateRunner(_curRunnerInfo.se, _curRunnerInfo.di, _curRunnerInfo.na, _curRunnerInfo.cc, _curRunnerInfo.sp, key, _curRunnerInfo.tag, _roleRunnerStyle);
                            }
                            else
                            {
                                SetRunner(runner_1_Dictionary[key], _curRunnerInfo.di, _curRunnerInfo.sp);
                            }
                        }
                        else
                        {
                            if (runner_1_Dictionary.ContainsKey(key))
                            {
                                SetRunner(runner_1_Dictionary[key], _curRunnerInfo.di, _curRunnerInfo.sp);
                            }
                        }
                    }
                }
                else
                {
                    if (_curRunnerInfo.se == "0")
                    {
                        _index_0++;
                        if (runner_0_Dictionary.ContainsKey(key))
                        {
                            SetRunner(runner_0_Dictionary[key], _curRunnerInfo.di, _curRunnerInfo.sp);
                        }
                    }
                    else
                    {
                        _index_1++;
                        if (runner_1_Dictionary.ContainsKey(key))
                        {
                            SetRunner(runner_1_Dictionary[key], _curRunnerInfo.di, _curRunnerInfo.sp);
                        }
                    }
                }
            }
        }

        CheckRecord_updateCharactersInfos(ExerciseType.Running, message);

        if (textMesh)
        {
            textMesh.enabled = isShowDebugText;
        }
        if (isShowDebugText)
        {
            _curRunnerCount = _curRunnerCount + " # " + runner_0_Dictionary.Count + "(" + _index_0 + ") + " + runner_1_Dictionary.Count + "(" + _index_1 +
                             ") = " + runners_Dictionary.Count + " @ " + debugTextRunners;
            textMesh.text = _curRunnerCount;
        }
    }

    /// <summary>
    /// Returns a pooled rider under "Riding_" + se and drops its key from its se group and from
    /// riders_Dictionary; a key not present is ignored.
    /// </summary>
    void RemoveRider(string _se, string _key)
    {
        if (_se == "0")
        {
            if (rider_0_Dictionary.ContainsKey(_key) && rider_0_Dictionary[_key] != null)
            {
                ObjectPoolMag._instance.Return(rider_0_Dictionary[_key], "Riding_" + _se);
                rider_0_Dictionary.Remove(_key);
            }
        }
        else
        {
            if (rider_1_Dictionary.ContainsKey(_key) && rider_1_Dictionary[_key] != null)
            {
                ObjectPoolMag._instance.Return(rider_1_Dictionary[_key], "Riding_" + _se);
                rider_1_Dictionary.Remove(_key);
            }
        }

        if (riders_Dictionary.ContainsKey(_key) && riders_Dictionary[_key] != null)
        {
            riders_Dictionary.Remove(_key);
        }
    }

    /// <summary>
    /// Runner counterpart of RemoveRider, pooling under "Running_" + se.
    /// </summary>
    void RemoveRunner(string _se, string _key)
    {
        if (_se == "0")
        {
            if (runner_0_Dictionary.ContainsKey(_key) && runner_0_Dictionary[_key] != null)
            {
                ObjectPoolMag._instance.Return(runner_0_Dictionary[_key], "Running_" + _se);
                runner_0_Dictionary.Remove(_key);
            }
        }
        else
        {
            if (runner_1_Dictionary.ContainsKey(_key) && runner_1_Dictionary[_key] != null)
            {
                ObjectPoolMag._instance.Return(runner_1_Dictionary[_key], "Running_" + _se);
                runner_1_Dictionary.Remove(_key);
            }
        }

        if (runners_Dictionary.ContainsKey(_key) && runners_Dictionary[_key] != null)
        {
            runners_Dictionary.Remove(_key);
        }
    }

    /// <summary>
    /// Takes a rider from the pool at the pose of the road point just before its distance, keys it
    /// in its se group and in riders_Dictionary, then sets its flag, motion values and clothes.
    /// Dictionary.Add throws on an existing key, so callers check the group dictionary first.
    /// </summary>
    void CreateRider(string _curRiderInfo_se, float _curRiderInfo_di, string _curRiderInfo_na, string _curRiderInfo_cc,
                     int _curRiderInfo_sp, string _key, int _curRiderInfo_pow, string _curRiderInfo_isSwing, string _curRiderInfo_tag , RoleRiderStyle _roleRiderStyle)
    {
        GameObject _rider = null;

        Vector3 _targetPoint;
        var lastRoadPointInfo = GetLastPointRoadPointInfoAndTargetPoint(_curRiderInfo_di, out _targetPoint);

        _rider = ObjectPoolMag._instance.Get(ExerciseType.Riding.ToString() + "/NPC_" + _curRiderInfo_se,
                       lastRoadPointInfo.position,
                       lastRoadPointInfo.rotation, "Riding_"+_curRiderInfo_se);

        _rider.transform.parent = CharacterContainer;
        _rider.name = _key;
        if (_curRiderInfo_se == "0")
        {
            rider_0_Dictionary.Add(_key, _rider);
        }
        else
        {
            rider_1_Dictionary.Add(_key, _rider);
        }

        riders_Dictionary.Add(_key, _rider);

        _rider.transform.GetComponentInChildren<FlagController>().SetName(_curRiderInfo_na);
        _rider.transform.GetComponentInChildren<FlagController>().SetFlag(_curRiderInfo_cc);
        _rider.transform.GetComponentInChildren<FlagController>().SetTeamTag(_curRiderInfo_tag);
        Rider _riderScript = _rider.GetComponent<Rider>();

        if (_riderScript)
        {
            _riderScript.UpdatePlayerName(_curRiderInfo_na, _curRiderInfo_di);

            _riderScript.UpdateSP(_curRiderInfo_sp);
            _riderScript.UpdatePow(_curRiderInfo_pow);
            _riderScript.UpdateSe(_curRiderInfo_se);
            _riderScript.UpdateIsSwing(_curRiderInfo_isSwing);
            _riderScript.UpdateTargetPoint(_curRiderInfo_di);

            DressUpController _dressUpController = _riderScript.GetComponentInChildren<DressUpController>();

            if (_dressUpController)
            {
                _dressUpController.UpdateRider3DClothes(_curRiderInfo_se , _roleRiderStyle);
            }

        }

        spawnIndex++;
        if (spawnIndex == 15)
        {
            spawnIndex = 0;
        }
    }

    /// <summary>
    /// Like CreateRider, but the pooled runner starts at the origin with no rotation before
    /// UpdateTargetPoint receives its distance.
    /// </summary>
    void CreateRunner(string _curRunnerInfo_se, float _curRunnerInfo_di, string _curRunnerInfo_na, string _curRunnerInfo_cc, int _curRunnerInfo_sp,
                      string _key, string _curRunnerInfo_tag , RoleRunnerStyle _roleRunnerStyle)
    {
        GameObject _runner = null;

        _runner = ObjectPoolMag._instance.Get(ExerciseType.Running.ToString() + "/NPC_" + _curRunnerInfo_se, Vector3.zero,
           Quaternion.identity, "Running_" + _curRunnerInfo_se);
        _runner.transform.parent = CharacterContainer;
        _runner.name = _key;
        if (_curRunnerInfo_se == "0")
        {
            runner_0_Dictionary.Add(_key, _runner);
        }
        else
        {
            runner_1_Dictionary.Add(_key, _runner);
        }

        runners_Dictionary.Add(_key, _runner);

        _runner.transform.GetComponentInChildren<FlagController>().SetName(_curRunnerInfo_na);
        _runner.transform.GetComponentInChildren<FlagController>().SetFlag(_curRunnerInfo_cc);
        _runner.transform.GetComponentInChildren<FlagController>().SetTeamTag(_curRunnerInfo_tag);
        Runner _runnerScript = _runner.GetComponent<Runner>();

        if (_runnerScript)
        {
            _runnerScript.UpdatePlayerName(_curRunnerInfo_na, _curRunnerInfo_di);

            _runnerScript.UpdateSP(_curRunnerInfo_sp);
            _runnerScript.UpdateSe(_curRunnerInfo_se);
            _runnerScript.UpdateTargetPoint(_curRunnerInfo_di);


            DressUpController _dressUpController = _runnerScript.GetComponentInChildren<DressUpController>();

            if (_dressUpController)
            {
                _dressUpController.UpdateRunner3DClothes(_curRunnerInfo_se, _roleRunnerStyle);
            }
        }

        spawnIndex++;
        if (spawnIndex == 15)
        {
            spawnIndex = 0;
        }
    }

    /// <summary>
    /// 骑车人和跑步者检查僵尸
    /// </summary>
    /// <param name="_se">性别 Rider00  Rider01  Runner00  Runner01  MAX = 4</param>
    /// <param name="_key">对象名称</param>
    public void CheckZombie(string _se, string _key)
    {
        // A key missing from the last message's key list is removed; the list is rebuilt on every
        // message, each key ending in "｜" so that a key is not found inside a longer one.
        if (!debugTextRiders.Contains(_key + "｜"))
        {
            RemoveRider(_se, _key);
        }

        if (!debugTextRunners.Contains(_key + "｜"))
        {
            RemoveRunner(_se, _key);
        }
    }

    /// <summary>
    /// Updates an existing rider's speed, power, swing and target; a destroyed or missing object is
    /// skipped.
    /// </summary>
    void SetRider(GameObject _riderGo, float _di, int _sp, string _isSwing, int _pow, float _rpm)
    {
        if (_riderGo == null)
        {
            return;
        }
        Rider _rider = _riderGo.GetComponent<Rider>();
        _rider.UpdateSP(_sp);
        _rider.UpdatePow(_pow);
        _rider.UpdateIsSwing(_isSwing);
        _rider.UpdateTargetPoint(_di);
    }

    /// <summary>
    /// Updates through SendMessage with DontRequireReceiver, so an object without these methods is
    /// passed over without an error.
    /// </summary>
    void SetRunner(GameObject _runner, float _di, int _sp)
    {
        if (_runner == null)
        {
            return;
        }
        _runner.SendMessage("UpdateSP", _sp, SendMessageOptions.DontRequireReceiver);
        _runner.SendMessage("UpdateTargetPoint", _di, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Test keys: Space toggles stopping, the arrows change the player's per-tick metres past the
    /// inspector's 0 to 30 range, and R restores the time scale and loads TestRecorder. Only one
    /// key is handled per frame, in that order.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            _____TestIsStop_____ = !_____TestIsStop_____;
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            testAccurateDeltaDistance++;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            testAccurateDeltaDistance--;
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            Time.timeScale = 1;

            UnityEngine.SceneManagement.SceneManager.LoadScene("TestRecorder");
        }

        // The path checker is destroyed on the first frame it exists.
        if (pathChecker)
        {
            Destroy(pathChecker.gameObject);
        }
    }

    /// <summary>
    /// Live data is applied after every Update of the frame, then the LookAt camera is re-aimed.
    /// </summary>
    void LateUpdate()
    {
        CheckMessageDataFromPc();
        RunCameraRecorderAnimation();
    }

    /// <summary>
    /// Compares the checker tween's full duration with the configured path length, both rounded to
    /// two decimals, and logs the measured value on a mismatch; durations under 10 are not checked.
    /// The checker is destroyed afterwards.
    /// </summary>
    void CheckMoveTweenDurationChange()
    {
        if (pathChecker == null)
        {
            return;
        }

        if (pathChecker.tween.Duration(true) < 10)
        {
            return;
        }

        if (Global.isRopeSkippingMode)
        {
            if (pathChecker.tween.Duration(true).ToString("F2") != instance.SumRopeSkippingPathDistance.ToString("F2"))
            {
                Tools.LogError("SumRopeSkippingPathDistance 不正确！--------- 正确值 = " + pathChecker.tween.Duration(true));
            }
        }
        else
        {
            if (pathChecker.tween.Duration(true).ToString("F2") != instance.SumRunnerPathDistance.ToString("F2"))
            {
                Tools.LogError("SumRunnerPathDistance 不正确！--------- 正确值 = " + pathChecker.tween.Duration(true));
            }
        }

        Destroy(pathChecker.gameObject);
    }

    float beginTouchTime;

    /// <summary>
    /// A press held over three seconds toggles the debug text.
    /// </summary>
    void CheckDebug()
    {
        if (Input.GetMouseButtonDown(0))
        {
            beginTouchTime = Time.time;
            return;
        }

        if (Input.GetMouseButtonUp(0) && Time.time - beginTouchTime > 3)
        {
            isShowDebugText = !isShowDebugText;
        }
    }


    // 分段优化方法 结果值不需要分段处理
    public float ConvertDistanceWithPlayerToLoop(float _distanceWithPlayerLoop)
    {
        if (_distanceWithPlayerLoop > instance.SumDistance / 2f)
        {
            _distanceWithPlayerLoop -= instance.SumDistance;
        }
        else if (_distanceWithPlayerLoop < -instance.SumDistance / 2f)
        {
            _distanceWithPlayerLoop += instance.SumDistance;
        }

        return _distanceWithPlayerLoop;
    }


    #region [ Game Start Time ]
    /// <summary>
    /// True for the first 30 seconds after Start.
    /// </summary>
    bool startStatusTimeKey = true;
    const float startStatusTime = 30f;

    void StartStatusEnd()
    {
        startStatusTimeKey = false;
    }
    #endregion

    #region [ RangeIntWith2 ]
    public int GetLineIndexByRangeIntWith2ForRunner(string _playerName)
    {
        return GetLineIndexByRangeIntWith2(runnerLineIndexRange, _playerName);
    }

    /// <summary>
    /// The + 1 makes max reachable, since Random.Range with ints excludes its upper bound; the
    /// rider version does the same.
    /// </summary>
    public int RandomLineIndexByRangeIntWith2ForRunner()
    {
        return UnityEngine.Random.Range(runnerLineIndexRange.min, runnerLineIndexRange.max + 1);
    }

    public int GetLineIndexByRangeIntWith2ForRider(string _playerName)
    {
        return GetLineIndexByRangeIntWith2(riderLineIndexRange, _playerName);
    }

    public int RandomLineIndexByRangeIntWith2ForRider()
    {
        return UnityEngine.Random.Range(riderLineIndexRange.min, riderLineIndexRange.max + 1);
    }

    /// <summary>
    /// Picks a lane from a name as min plus the range width times Global.GetPercentFromName,
    /// truncated: with -3..3 and 0.5, -3 + (int)(6 * 0.5) = 0.
    /// </summary>
    public int GetLineIndexByRangeIntWith2(RangeIntWith2 _rangeIntWith2, string _playerName)
    {
        int dValue = _rangeIntWith2.max - _rangeIntWith2.min;

        float _percent = Global.GetPercentFromName(_playerName);

        return _rangeIntWith2.min + (int)(dValue * _percent);
    }

    #endregion

    void OnDisable()
    {
    }

}
