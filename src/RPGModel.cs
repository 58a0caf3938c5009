/*
 * Runs a riding-mode battle loop for a Unity scene. It first loads server data over HTTP: once a
 * token arrives from Flutter, it fetches the game config, the enemy table, the item table and the
 * user's starting items in that order, and each reply sets a ready flag. LateUpdate sets Ready
 * once those four flags are set and the power value (SetPow) and the app mode (GameMode) have also
 * arrived. CheckGameMode polls every second until Ready is set and a player exists, then derives
 * skill values and starts GameTimeRun. GameTimeRun is a one-second tick that shows a warning,
 * spawns an enemy with two battery objects, and schedules the next spawn after the enemy is gone.
 * Item use arrives through the MSG_PropNum message and is reported to the server.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 游戏模式切换
/// </summary>
/// 

public enum AppState
{
    /// <summary>
    /// GameMode sets these from matching strings; only look changes behaviour here, because PropNum
    /// skips the item-cost request in that mode.
    /// </summary>
    diy,
    look,
    ble
}

/// <summary>
/// Awake stores this component in the static instance, so other scripts reach whichever one woke
/// last.
/// </summary>
public class RPGModel : MonoBehaviour
{
    /// <summary>
    /// Replaced as a whole by handleMsg id 1; GetEnemyMsg searches it by id.
    /// </summary>
    List<EnemyJsonDate> QuestjsonDates = new List<EnemyJsonDate>();
    /// <summary>
    /// Replaced as a whole by handleMsg id 2; GetSkillMsg and GetInitialMsg search it.
    /// </summary>
    public List<PropJsonDate> SkilljsonDates = new List<PropJsonDate>();
    /// <summary>
    /// GetInitMsg appends to it. InitMessDate reads index 0 as the missile entry and index 1 as the
    /// laser entry, so at least two entries must have arrived.
    /// </summary>
    public List<InitialDate> initialDates = new List<InitialDate>();
    /// <summary>
    /// Passed to SoketLoad for the user-item and cost-item requests; SoketLoad writes the
    /// authorization entry into it on each call.
    /// </summary>
    public Dictionary<string, string> headers = new Dictionary<string, string>();
    /// <summary>
    /// Only 0 makes StringSplicing build a URL; any other value gives an empty string.
    /// </summary>
    public int WebType;
    bool Timeflag = true;
    /// <summary>
    /// Percent chance that Establish spawns an ordinary enemy. It drops by 10 on each ordinary
    /// spawn and resets to 90 on a boss, so after nine ordinary spawns in a row it is 0, no roll
    /// can be below it, and the next spawn is a boss.
    /// </summary>
    int maxValue = 90;
    /// <summary>
    /// battery缓存函数
    /// </summary>
    public List<Transform> BatteryList = new List<Transform>();
    public static RPGModel instance;
    /// <summary>
    /// 激光初始数量
    /// </summary>
    public static int Skill_laser;
    /// <summary>
    /// 导弹初始数量
    /// </summary>
    public static int Skill_Missile;
    /// <summary>
    /// Fractions read from the skill table's ftpmin and ftpmax fields; InitMessDate multiplies them
    /// by FlutterPow.
    /// </summary>
    public static float battery_percentmin;
    public static float miss_percentmin;
    public static float miss_percentmax;
    public static float laser_percentmin;
    //测试使用
    public float TestEnemyTimeTestEnemyTime;
    public int hp;
    /// <summary>
    /// Damage values parsed from the dmg field of skills 1, 2 and 3.
    /// </summary>
    public int Battery_hurtNum;
    public int Miss_hurtNum;
    public int Laser_hurtNum;
    /// <summary>
    /// Parsed from the skill table's releasetime and continuetime fields in InitMessDate.
    /// </summary>
    public int MissReleTime;
    public int LaserReleTime;
    public int LaserContinueTime;
    public int MissContinueTime;
    /// <summary>
    /// Derived in InitMessDate from the percent fields and FlutterPow.
    /// </summary>
    public int batterymin;
    public int missmin;
    public int missmax;
    public int lasermin;
    public int MoneyNum;
    public AppState AppState;
    public const string TestWeb = "http://test.gameapi.example";
    /// <summary>
    /// Relative paths; StringSplicing prefixes them with TestWeb when WebType is 0.
    /// </summary>
    public const string ItemWeb = "/api/joys/game/getItems";
    public const string costItemWeb = "/api/joys/game/costItems";
    public const string gameResult = "/api/joys/game/gameResult";
    public const string GameConfigDownloads = "/api/joys/game/getGameConfigDownloads";


    /// <summary>
    /// While true, LateUpdate runs the follow camera every frame; it is cleared whenever no enemy
    /// exists.
    /// </summary>
    bool CamTime;
    /// <summary>
    /// Power value set by SetPow and used to scale the skill thresholds.
    /// </summary>
    float FlutterPow;
    string Quest_url;
    string Skill_url;
    /// <summary>
    /// Set by LateUpdate once all six load flags are true; nothing here clears it.
    /// </summary>
    bool Ready;
    bool Quest;
    bool Skill;
    bool userflag;
    bool FltMsg;
    bool appstate;
    bool GameConflag;
    UserDate userDates;
    GameConfigDownloads gameConfig;
    /// <summary>
    /// Latest token from GetToken, sent as a bearer token.
    /// </summary>
    string token;
    /// <summary>
    /// Set by the first GetToken call; SoketLoad exits at once until then.
    /// </summary>
    bool isFinishedSetup;

    private void Awake()
    {
        // Asks Flutter for the token before anything else, since no request runs without it.
        InitRPG();
        instance = this;
        // The first poll comes one second after Awake; CheckGameMode reschedules itself until the
        // data is ready.
        Invoke("CheckGameMode", 1f);
        // OnDestroy removes this same handler.
        MessageCenter.Instance.Register("MSG_PropNum", PropNum);
        if (GameState == null)
        {
            GameState = Instantiate(Resources.Load<GameObject>("UI/GameState")).transform;
        }
    }
    void InitRPG()
    {
        SetFlutter();
    }
    private void handleMsg(int id, string msg)
    {
        // The ids match the request order in SettingToken; any other id, such as the -1 used for
        // item-cost posts, is ignored.
        switch (id)
        {
            case 0:
                // Extracting the two table URLs here is what lets requests 1 and 2 in SettingToken
                // find their files.
                gameConfig = JsonMapper.ToObject<GameConfigDownloads>(msg);
                GetGameConfig(gameConfig);
                GameConflag = true;
                break;
            case 1:
                //解析敌人JSON数据
                QuestjsonDates = JsonMapper.ToObject<List<EnemyJsonDate>>(msg);
                Quest = true;
                break;
            case 2:
                //解析技能JSON数据
                SkilljsonDates = JsonMapper.ToObject<List<PropJsonDate>>(msg);
                Skill = true;
                break;
            case 3:
                userDates = JsonMapper.ToObject<UserDate>(msg);
                GetInitMsg(userDates);
                userflag = true;
                break;
        }
    }
    string StringSplicing(string Web)
    {
        // For example, WebType 0 with ItemWeb gives TestWeb followed by that path.
        string Url = "";
        if (WebType == 0)
        {
            Url = TestWeb + Web;
        }

        return Url;
    }
    /// <summary>
    /// Runs one request and hands the body to handleMsg under id, which must be 0 to 3 to be parsed
    /// (config, enemies, items, user data); the item-cost and game-result posts pass -1, so their
    /// answers are not parsed. Nothing runs until the first token has arrived. Failed
    /// requests are only logged, so the matching ready flag never gets set.
    /// </summary>
    public IEnumerator SoketLoad(WWWForm _form, int id, string _text, string Web, Dictionary<string, string> headers = null)
    {
        if (!isFinishedSetup)
        {
            yield break;
        }
        // Asks Flutter for the token again before every request; because isFinishedSetup is
        // already true, GetToken then only refreshes the token.
        SetFlutter();
        yield return new WaitForEndOfFrame();//等待帧结束后接受协议
        WWW www;
        if (headers == null)
        {
            Debug.Log(_text + "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            // A non-null _text is used as the full URL (the table files named in the config);
            // otherwise the URL is built from the path.
            if (_text == null)
            {
                www = new WWW(StringSplicing(Web));
            }
            else
            {
                www = new WWW(_text);
            }
            Debug.Log(www + "确定通信");
        }
        else
        {
            // Sets the bearer token on each request, so the shared headers dictionary carries the
            // newest token that GetToken stored.
            headers["authorization"] = "Bearer " + token;
            // Form data, when given, is sent as the request body along with the headers.
            www = new WWW(StringSplicing(Web), (_form == null) ? null : _form.data, headers);
        }
        // Polls once per frame until the download completes.
        while (!www.isDone)
            yield return null;
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("进来了这个地方" + www.text);
            try
            {
                // Both branches call handleMsg the same way, so the body is parsed whether or not
                // it contains "success".
                if (www.text.Contains("success"))
                {
                    handleMsg(id, www.text);
                }
                else
                {
                    handleMsg(id, www.text);
                }
            }

            catch (Exception ex)
            {
                // A parse error is only logged, so the matching flag stays unset and CheckGameMode
                // keeps waiting.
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
    //向flutter发消息
    public void SetFlutter()
    {
        // Sends the plain string GetToken to Flutter; GetToken below stores whatever token is
        // passed to it.
        UnityMessageManager.Instance.SendMessageToFlutter("GetToken");
    }
    public void GetToken(string token)
    {
        this.token = token;
        // Only the first token starts the load chain; later calls just replace the token used in
        // headers.
        if (!isFinishedSetup)
        {
            isFinishedSetup = true;
            StartCoroutine(SettingToken());
        }

    }
    IEnumerator SettingToken()
    {
        // Each yield waits for the previous request to finish, so Quest_url and Skill_url are read
        // only after the config reply has set them.
        yield return SoketLoad(null, 0, null, RPGModel.GameConfigDownloads);
        yield return SoketLoad(null, 1, Quest_url, null);
        yield return SoketLoad(null, 2, Skill_url, null);
        yield return SoketLoad(null, 3, null, RPGModel.ItemWeb, headers);
    }
    /// <summary>
    /// 获取Flutter传递过来的功率
    /// </summary>
    /// <param name="date"></param>
    public void SetPow(string date)
    {
        if (date != null)
        {
            // Invariant culture makes a dot the decimal separator on any device locale; a
            // non-numeric string makes float.Parse throw.
            FlutterPow = float.Parse(date, CultureInfo.InvariantCulture);
            FltMsg = true;
        }
        else
        {
            // A null value clears FltMsg, but a Ready flag that is already set stays set.
            FltMsg = false;
        }


    }

    /// <summary>
    /// 获取指定ID敌人数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public EnemyJsonDate GetEnemyMsg(string id)
    {
        // When no id matches, an empty record comes back; because the loop does not stop at a
        // match, the last entry with a duplicate id wins.
        EnemyJsonDate enemyJson = new EnemyJsonDate();
        foreach (EnemyJsonDate date in QuestjsonDates)
        {
            if (date.id == id)
            {
                enemyJson = date;
            }
        }
        return enemyJson;
    }
    /// <summary>
    /// 初始化鼠标导弹
    /// </summary>
    void InitMessDate()
    {
        //数据初始化技能，初始装备的激光炮与导弹数量
        Skill_laser = GetInitialMsg(initialDates[1]);
        // Both counts come from GetInitialMsg, which returns the user's itemnum only if that item
        // id exists in the skill table.
        Skill_Missile = GetInitialMsg(initialDates[0]);

        //读取技能配置表
        battery_percentmin = float.Parse(GetSkillMsg("1").ftpmin, CultureInfo.InvariantCulture);
        miss_percentmax = float.Parse(GetSkillMsg("2").ftpmax, CultureInfo.InvariantCulture);
        miss_percentmin = float.Parse(GetSkillMsg("2").ftpmin, CultureInfo.InvariantCulture);
        laser_percentmin = float.Parse(GetSkillMsg("3").ftpmin, CultureInfo.InvariantCulture);

        // Adding 0.5 before Math.Round, which rounds halves to even: 0.3 × 100 gives 30.5, which
        // rounds to 30, while 0.31 × 100 gives 31.5, which rounds to 32.
        batterymin = (int)Math.Round(0.5 + battery_percentmin * FlutterPow);
        missmin = (int)Math.Round(0.5 + miss_percentmin * FlutterPow);
        missmax = (int)Math.Round(0.5 + miss_percentmax * FlutterPow);
        Battery_hurtNum = int.Parse(GetSkillMsg("1").dmg);
        Miss_hurtNum = int.Parse(GetSkillMsg("2").dmg);
        Laser_hurtNum = int.Parse(GetSkillMsg("3").dmg);

        MissReleTime = int.Parse(GetSkillMsg("2").releasetime);
        LaserReleTime = int.Parse(GetSkillMsg("3").releasetime);
        LaserContinueTime = int.Parse(GetSkillMsg("3").continuetime);
        MissContinueTime = int.Parse(GetSkillMsg("2").continuetime);

        // The UI is initialised only after every value above is set.
        RPG_UI.instance.InitUI();
    }
    /// <summary>
    /// 获取技能配置表
    /// </summary>
    void GetGameConfig(GameConfigDownloads game)
    {
        // Keys other than quest and item are ignored; a repeated key overwrites the earlier file.
        foreach (GameDate date in game.data)
        {
            switch (date.key)
            {
                case "quest":
                    Quest_url = date.file;
                    break;
                case "item":
                    Skill_url = date.file;
                    break;
            }
        }
        Debug.Log(Quest_url + "怪物地址");
        Debug.Log(Skill_url + "道具地址");
    }
    /// <summary>
    /// 获取初始值数据
    /// </summary>
    /// <param name="userDate"></param>
    void GetInitMsg(UserDate userDate)
    {
        // A null reply adds nothing, but handleMsg still sets userflag.
        if (userDate != null)
        {
            foreach (InitialDate date in userDate.data)
            {
                initialDates.Add(date);
            }
        }

    }
    /// <summary>
    /// 获取初始值
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    public int GetInitialMsg(InitialDate date)
    {
        // Each skill id is parsed as an int for the comparison; the result is 0 when no skill
        // matches, and the count itself comes from the user record.
        int records = 0;
        foreach (PropJsonDate skill in SkilljsonDates)
        {
            if (date.itemid == int.Parse(skill.id))
            {
                records = date.itemnum;
            }
        }
        return records;
    }
    /// <summary>
    /// 获取技能数据
    /// </summary>
    /// <param name="id"></param>

    /// <returns></returns>
    PropJsonDate GetSkillMsg(string id)
    {
        // Same lookup rule as GetEnemyMsg: an empty record when nothing matches, and the last
        // duplicate otherwise.
        PropJsonDate skillJson = new PropJsonDate();
        foreach (PropJsonDate skill in SkilljsonDates)
        {
            if (id == skill.id)
            {
                skillJson = skill;
            }
        }
        return skillJson;
    }
    void OnDestroy()
    {
        MessageCenter.Instance.Remove("MSG_PropNum", PropNum);
        StopAllCoroutines();
    }
    /// <summary>
    /// 消耗道具
    /// </summary>
    /// <param name="temp"></param>
    void PropNum(MessageData temp)
    {
        // Only every second message spends an item: the first is ignored, the second acts, the
        // third is ignored, and so on.
        propNumCount++;
        if (propNumCount % 2 == 0)
        {
            WWWForm _form = new WWWForm();
            string msg = "";
            // A true valueBool spends a missile and reports item 2; otherwise it spends a laser
            // and reports item 3, in the form "2:1".
            if (temp.valueBool)
            {
                Skill_Missile--;
                msg = "2" + ":" + 1;
            }
            else
            {
                Skill_laser--;
                msg = "3" + ":" + 1;
            }
            // In look mode the count drops locally but nothing is posted; the post uses id -1, so
            // its reply is not parsed.
            if (AppState != AppState.look)
            {
                _form.AddField("costItems", msg);
                StartCoroutine(SoketLoad(_form, -1, null, RPGModel.costItemWeb, headers));
            }

        }

    }
    /// <summary>
    /// 检测游戏模式
    /// </summary>
    void CheckGameMode()
    {
        // Rope-skipping mode disables this component and stops polling for good, since it does not
        // reschedule.
        if (Global.isRopeSkippingMode)
        {
            enabled = false;
            return;
        }
        if (GameManager.instance == null)
        {
            Invoke("CheckGameMode", 1f);
            return;
        }
        else if (GameManager.instance.player == null)
        {
            Invoke("CheckGameMode", 1f);
            return;
        }
        else if (!Quest || !Skill || !FltMsg || !userflag || !Ready)
        {
            Invoke("CheckGameMode", 1f);
            return;
        }

        // Exercise types other than Riding end polling without starting the battle loop.
        if (GameManager.instance.player_exerciseType == ExerciseType.Riding && Ready == true)
        {
            InitMessDate();
            RidingModeStart();
        }
    }
    int propNumCount;
    Rider rider;
    [HideInInspector]
    public int pow;
    bool battleStarted;
    /// <summary>
    /// 获取轮子转速，详见Rider脚本
    /// </summary>
    void UpdatePlayerPow()
    {
        pow = rider.pow;
    }

    /// <summary>
    /// RPG骑行模式启动
    /// </summary>
    void RidingModeStart()
    {
        // The as-cast gives null when the player is not a Rider.
        rider = GameManager.instance.player as Rider;
        // Schedules the first spawn before the tick loop starts.
        TimeRun();
        StartCoroutine(GameTimeRun());
    }
    /// <summary>
    /// Seconds counted by GameTimeRun since riding mode started.
    /// </summary>
    int TotalTime;
    IEnumerator GameTimeRun()
    {
        // Runs for as long as this component's coroutines do, ticking once per second.
        while (true)
        {
            TotalTime++;

            UpdatePlayerPow();
            MessageCenter.Instance.Send("MSG_GetPow", new MessageData(pow));
            // On the arrive second: tells Flutter MusicPlay:0, enters battle mode, spawns, and
            // hides the warning.
            if (TotalTime == arrive)
            {
                string msg = "MusicPlay" + ":" + 0;
                UnityMessageManager.Instance.SendMessageToFlutter(msg);
                Settings();
                Establish();
                HitCanvas.gameObject.SetActive(false);
                battleStarted = true;
            }
            // HitTime is five seconds before arrive, so the warning shows first.
            if (TotalTime == HitTime)
            {
                EnemyHit();
            }

            // Once the enemy is destroyed, the next arrival is counted from the current second:
            // TotalTime 40 plus a roll of 13 gives arrive 53 and HitTime 48.
            if (battleStarted && enemy == null)
            {
                TimeRun();
                battleStarted = false;
            }
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// 进入战斗模式
    /// </summary>
    void Settings()
    {
        // Onbattery lets Createbattery build the battery objects and lets CreateUIChang show the
        // UI.
        Onbattery = true;
        // Init sets the depth back to 1 whenever no enemy exists.
        Camera.main.depth = -1;
        CreateUIChang();
        Battery.LaunchChange = true;
    }
    /// <summary>
    /// 摄像机运作
    /// </summary>
    void Camera_Run()
    {
        // Places the camera 2 above and 5 behind the player in the player's rotated frame, aimed
        // at a point 2 above the player.
        RPG_Cam.transform.position = TranPlayer().position + TranPlayer().rotation * new Vector3(0f, 2f, -5f);
        RPG_Cam.transform.LookAt(TranPlayer().transform.position + new Vector3(0f, 2f, 0f));
    }

    #region 初始化UI
    /// <summary>
    /// 缓存敌人，摄像机，爆炸，Battery，UI
    /// </summary>
    void Init()
    {
        // Runs every frame while Ready; each prefab is created only when missing.
        if (EventSystem == null)
        {
            EventSystem = Instantiate(Resources.Load<GameObject>("UI/EventSystem")).transform;
        }
        if (RPG_MainCanvas == null)
        {
            RPG_MainCanvas = Instantiate(Resources.Load<GameObject>("UI/RPG_MainCanvas")).transform;
        }
        // With no enemy these reset steps repeat on every frame, including the MusicPlay:1 message
        // to Flutter.
        if (enemy == null)
        {
            // Must come before CloseLaser and EnemyChangType, which act only when Onbattery is
            // false.
            Onbattery = false;
            Camera.main.depth = 1;
            foreach (Transform battery in BatteryList)
            {
                battery.GetComponent<Battery>().flagtype = BatteryType.nothing;
            }
            // Needs RPG_MainCanvas, which is created just above.
            CloseUI();
            //关闭激光
            CloseLaser();
            EnemyChangType();
            string msg = "MusicPlay" + ":" + 1;
            UnityMessageManager.Instance.SendMessageToFlutter(msg);
        }

        if (RPG_Cam == null)
        {
            RPG_Cam = Instantiate(Resources.Load<GameObject>("Prefabs/RPG_Camera")).transform;
        }
        if (TranPlayer() != null)
        {
            // Parents the RPG camera to the player so its local position follows the player.
            RPG_Cam.transform.parent = TranPlayer();
        }
        if (HitCanvas == null)
        {
            HitCanvas = Instantiate(Resources.Load<GameObject>("UI/Hit_Canvas")).transform;
        }
        if (GameState == null)
        {
            GameState = Instantiate(Resources.Load<GameObject>("UI/GameState")).transform;
        }
    }
    /// <summary>
    /// 关闭战斗时关闭激光
    /// </summary>
    void CloseLaser()
    {
        // Acts only when both battery objects exist, the player is known and no battle is running.
        if (leftobj != null && rightobj != null && TranPlayer() != null && !Onbattery)
        {
            foreach (Transform battery in BatteryList)
            {
                battery.GetComponent<Battery>().ResetLaser();
            }
        }
    }
    #endregion
    #region  摄像机与敌人移动函数
    /// <summary>
    /// 间隔10-20秒
    /// </summary>
    /// <returns></returns>
    int RandomNum()
    {
        // Next excludes its upper bound, so the interval is 10 to 19 seconds.
        return new System.Random().Next(10, 20);

    }

    void TimeRun()
    {
        // For example, TotalTime 0 and a roll of 12 give arrive 12 and HitTime 7.
        arrive = TotalTime + RandomNum();
        HitTime = arrive - 5;


    }
    #endregion
    #region 敌人生成，创建Battery
    /// <summary>
    /// 敌人生成
    /// </summary>
    void Establish()
    {
        // Spawns only when no enemy exists.
        if (enemy == null)
        {
            // A roll from 0 to 99; with maxValue 70, rolls 0 to 69 give an ordinary enemy and the
            // rest a boss.
            int roll = new System.Random().Next(0, 100);
            EnemyTime = 0;
            int enemyHp, type;
            if (roll < maxValue)
            {
                var enemyMsg = GetEnemyMsg("2");
                EnemyTime = float.Parse(enemyMsg.escapetime, CultureInfo.InvariantCulture);
                enemyType = EnemyType.ordinary;
                maxValue -= 10;
                count++;
                enemy = Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/" + enemyMsg.monstermodel), tranPlayer, false);
                enemyHp = int.Parse(enemyMsg.hp);
                type = 0;
                // Tells the UI the new escape time right away; EnemyCountDown updates it each
                // frame after that.
                MessageCenter.Instance.Send("MSG_UITimeChang", new MessageData(EnemyTime));
            }
            else
            {
                var enemyMsg = GetEnemyMsg("1");
                EnemyTime = float.Parse(enemyMsg.escapetime, CultureInfo.InvariantCulture);
                enemyType = EnemyType.boss;
                count = 0;
                maxValue = 90;
                enemy = Instantiate(Resources.Load<GameObject>("Prefabs/Enemy/" + enemyMsg.monstermodel), tranPlayer, false);
                enemyHp = int.Parse(enemyMsg.hp);
                type = 1;
                MessageCenter.Instance.Send("MSG_UITimeChang", new MessageData(EnemyTime));
            }
            if (count == 10)
            {
                enemyType = EnemyType.boss;
            }
            // Runs after the enemy exists, so that battery objects appear with each spawn.
            Createbattery();
            if (enemy != null)
            {
                // Puts the enemy 10 ahead of the player and 2 up, turned to face the player.
                enemy.transform.localPosition = new Vector3(0f, 2f, 10f);
                enemy.transform.LookAt(TranPlayer());
                enemy.GetComponent<Enemy>().HP = enemyHp;
                enemy.GetComponent<Enemy>().enemyType = (EnemyType)type;
                enemy.GetComponent<Enemy>().EnemyTime = EnemyTime;
            }
        }
        // A boss sets the camera just above the enemy's first child and shakes it through
        // CamRecord for three seconds; an ordinary enemy switches to the follow camera at once.
        if (enemyType == EnemyType.boss)
        {


            RPG_Cam.transform.localPosition = new Vector3(enemy.transform.GetChild(0).localPosition.x, enemy.transform.GetChild(0).localPosition.y + 3.3f, enemy.transform.GetChild(0).localPosition.z);
            RPG_Cam.transform.localRotation = TranPlayer().localRotation;
            CloseUI();
            CamRecord = true;
            RPG_UI.instance.PlayAudio(0);
        }
        else
        {

            RPG_UI.instance.PlayAudio(1);
            CamTime = true;
        }


    }
    /// <summary>
    /// 进入战斗之前生成光球
    /// </summary>
    void Createbattery()
    {
        // The first battle creates the two battery objects, choosing the prefab by the name of the
        // player transform's parent; later battles reopen the existing ones.
        if (leftobj == null && rightobj == null && TranPlayer() != null && Onbattery == true)
        {
            if (TranPlayer().parent.name == "Player_0(Clone)")
            {
                leftobj = Instantiate(Resources.Load<GameObject>("Prefabs/Battery/GuideRobot_animated"), tranPlayer, false).transform;
                rightobj = Instantiate(Resources.Load<GameObject>("Prefabs/Battery/GuideRobot_animated"), tranPlayer, false).transform;
            }
            else
            {
                leftobj = Instantiate(Resources.Load<GameObject>("Prefabs/Battery/GuideRobot_rigged"), tranPlayer, false).transform;
                rightobj = Instantiate(Resources.Load<GameObject>("Prefabs/Battery/GuideRobot_rigged"), tranPlayer, false).transform;
            }
            // One unit to each side, 0.8 up and 0.5 forward of the player.
            leftobj.transform.localPosition = new Vector3(-1, 0.8f, 0.5f);
            rightobj.transform.localPosition = new Vector3(1, 0.8f, 0.5f);
            leftobj.transform.rotation = TranPlayer().rotation;
            rightobj.transform.rotation = TranPlayer().rotation;
            BatteryList.Add(leftobj);
            BatteryList.Add(rightobj);
        }
        else
        {
            foreach (Transform battery in BatteryList)
            {
                battery.GetComponent<Battery>().OpenBattert();
            }
        }

    }
    #endregion
    #region BOSS摄像机效果
    bool Onbattery;
    float CamrecordTime;
    bool CamRecord;

    /// <summary>
    /// BOSS开启摄像机
    /// </summary>
    void CamTime_Down()
    {
        // Adds frame time until it reaches 3 seconds, matching the 3-second shake, then hands over
        // to the follow camera.
        CamrecordTime += Time.deltaTime;
        if (CamrecordTime >= 3f)
        {
            CamrecordTime = 0f;
            CamRecord = false;
            CamTime = true;
        }

    }
    /// <summary>
    /// 敌人死亡进入战斗技能回合时取消Battle载体
    /// </summary>
    void EnemyChangType()
    {
        // Same guard as CloseLaser; it runs only outside battle.
        if (leftobj != null && rightobj != null && TranPlayer() != null && Onbattery == false)
        {
            foreach (Transform battery in BatteryList)
            {
                battery.GetComponent<Battery>().CloseBattery();
            }
        }
    }
    #endregion
    #region 总控开关

    /// <summary>
    /// 动态更新
    /// </summary>
    void LateUpdate()
    {
        // Nothing below the Ready check runs until all load flags are true.
        if (Ready)
        {
            Init();
            if (CamTime)
            {
                CreateUIChang();
                Camera_Run();
            }
            EnemyCountDown();
            if (CamRecord == true)
            {
                ShakeRPGCamera.ShakeFor(3f, 50f);
                CamTime_Down();
            }
            // Holding A loads Scenes6.
            if (Input.GetKey(KeyCode.A))
            {
                SceneManager.LoadScene("Scenes6");
            }
            if (enemy == null)
            {
                CamTime = false;
            }

        }
        // Ready is set here, so it takes effect from the next frame on.
        if (Quest && Skill && userflag && FltMsg && appstate && GameConflag)
        {
            Ready = true;
        }
    }

    #region 进入魔法CD
    /// <summary>
    /// 到达时间闪烁，音效
    /// </summary>
    void EnemyHit()
    {
        // Shows the warning canvas; GameTimeRun hides it again on the arrive second.
        HitCanvas.gameObject.SetActive(true);
    }
    int count;
    /// <summary>
    /// Second at which the next enemy spawns; set by TimeRun.
    /// </summary>
    public int arrive;
    int HitTime;
    public int EnemyarrTime;
    EnemyType enemyType;
    /// <summary>
    /// Seconds left before the enemy escapes; counted down by EnemyCountDown.
    /// </summary>
    public float EnemyTime;
    /// <summary>
    /// Created once by Createbattery and reused in later battles.
    /// </summary>
    Transform leftobj;
    Transform rightobj;

    #endregion
    #endregion
    #region 缓存与监听事件
    /// <summary>
    /// Null means no battle is running; several checks depend on this.
    /// </summary>
    [HideInInspector]
    public GameObject enemy;
    public Transform EventSystem;
    Transform RPG_Cam;
    Transform RPG_MainCanvas;
    Transform GameState;
    Transform HitCanvas;
    public int Num;

    /// <summary>
    /// 初始化所需缓存
    /// </summary>
    /// 
    Transform tranPlayer;
    /// <summary>
    /// 更新UI
    /// </summary>
    void EnemyCountDown()
    {
        // Zero or below means no countdown is running. The value is not clamped, so the frame
        // that takes it to zero or below still sends it, and the countdown then stops.
        if (EnemyTime > 0)
        {
            EnemyTime -= Time.deltaTime;
            MessageCenter.Instance.Send("MSG_UITimeChang", new MessageData(EnemyTime));
            // The same value goes out on both messages.
            MessageCenter.Instance.Send("MSG_EnemyEscape", new MessageData(EnemyTime));

        }
    }
    Transform TranPlayer()
    {
        // The transform found first is cached and returned from then on.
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

        // This throws if the player has no RiderAnimatorController child.
        tranPlayer = GameManager.instance.player.GetComponentInChildren<RiderAnimatorController>().transform;

        return tranPlayer;

    }
    #endregion

    #region WWW游戏模式
    /// <summary>
    /// 传递游戏模式
    /// </summary>
    /// <param name="msg"></param>
    public void GameMode(string msg)
    {
        Debug.Log("接受到传送过来的状态" + msg);
        // An unknown string keeps the previous AppState but still sets the appstate flag.
        switch (msg)
        {
            case "look":
                AppState = AppState.look;
                break;
            case "ble":
                AppState = AppState.ble;
                break;
            case "diy":
                AppState = AppState.diy;
                break;
        }
        appstate = true;

    }
    #endregion
    /// <summary>
    /// 关闭音效
    /// </summary>
    /// <param name="msg"></param>
    public void CloseAudio(string msg)
    {
        if (RPG_UI.instance != null)
        {
            RPG_UI.instance.CloseAduio();
        }
    }

    /// <summary>
    /// 关闭主要ui
    /// </summary>
    void CloseUI()
    {
        // Hides the main canvas and blocks its input; needs both RPG_MainCanvas and
        // RPG_UI.instance.
        RPG_MainCanvas.GetComponent<CanvasGroup>().alpha = 0;
        RPG_MainCanvas.GetComponent<CanvasGroup>().interactable = false;
        RPG_MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = false;
        RPG_UI.instance.CloseAduio();
    }
    /// <summary>
    /// 开启主要控制台
    /// </summary>
    void CreateUIChang()
    {
        // Acts only during battle; LateUpdate calls this every frame while the follow camera runs.
        if (Onbattery)
        {
            RPG_MainCanvas.GetComponent<CanvasGroup>().alpha = 1;
            RPG_MainCanvas.GetComponent<CanvasGroup>().interactable = true;
            RPG_MainCanvas.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }




}
