/*
 * Runs one tug-of-war match. It asks the Flutter host for the token, environment, room, password
 * and gold, then polls the matching endpoint until a real opponent or a server-described robot is
 * assigned. Power for each side arrives as '#'-separated strings or from a robot loop that
 * re-rolls every second, and the difference between them sets the pull speed broadcast through
 * MessageCenter each frame. Between PlayGame start and stop it collects minimum, maximum and total
 * power plus sweat, which ResultsCompetition uploads; the reply picks the win, lose or draw panel.
 * Every web request goes through SoketLoad, which waits for the token and routes replies to
 * handleMsg by an integer id.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using LitJson;

public class OperationsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; AginBtnRun reads money and audio through it.
    /// </summary>
    public static OperationsManager instance; 
    
    /// <summary>
    /// -1 means no sample yet; the first sample taken while calcul is true sets both min and max.
    /// </summary>
    [HideInInspector] public int min_ftp = -1;
    [HideInInspector] public int max_ftp = -1;

    [HideInInspector] public float Self_power;
    [HideInInspector] public float Other_power;
    [HideInInspector] public int starttime;
    [HideInInspector] public int endtime;
    [HideInInspector] public float sweat;
    [HideInInspector] public int ave_ftp;
    [HideInInspector] public int second;
    //汗水值
    [HideInInspector] public float _sweat;

    [HideInInspector] public Texture2D selfimage;
    [HideInInspector] public Texture2D Otherimage;
    public string JsonText;
    //AI数据
    private List<RoInfo> roInfos;
    //宝箱
    public TextAsset m_TextAsset;
    //AI名称
    public string npcNames;
    public GameObject Win;
    public GameObject Lose;
    public int Results;
    public int selfMoney;
    public int ticket;
    public float angle;
    //判定赢得条件
    private int randomNum;
    //新手引导
    public Transform Tug_Panel;
    //比赛中音效
    public AudioSource audio;

    [HideInInspector] public bool IsFriend;//判断是否是匹配赛

    /// <summary>
    /// Scales the power difference into pull speed, e.g. 100 units apart gives 0.5.
    /// </summary>
    private float powerToSpeed = 0.005f;
    public Transform Frame;
    public Transform Draw;
    private float pullSpeed;
    /// <summary>
    /// While true, LateUpdate advances TimeRobot and broadcasts Move every frame. PlayGame sets it,
    /// and ButtonEvent.TimeStop clears it.
    /// </summary>
    public bool playBtn;
    //计时器
    public float TimeRobot;
    private Date_mes Robot_Obj;//机器人对象
    private List<string> Names = new List<string>();
    private int match_id; //匹配赛ID
    private int room_id;
    private int CountSoket;
    /// <summary>
    /// Set by Get_Token. Until then SoketLoad sends nothing.
    /// </summary>
    private bool isFinishedSetup; //判断是否初始化成功
    private int WebType;//0、Test\1、Pro
    private string TestWeb;//网址
    /// <summary>
    /// Grows only while CheckBool is true. CheckGameMode compares it with randomNum to switch from
    /// human to robot matching.
    /// </summary>
    private float UphisTime; //匹配时间计算器

    /// <summary>
    /// Stays 0 until a matching reply names a human opponent. CloseGame and handleMsg treat
    /// non-zero as a real person.
    /// </summary>
    private int Uid;//匹配对手ID（非机器人）
    private MatchingMessage messageData;
    private MatchingMessageNoRobot messageDataRobot;
    private MatchingData matchingData;
    public MatchingDataNoRobot matchingDataNo;
    private OpperData opperDatas;
    private HistoryResult history;
    private Robot robots;
    /// <summary>
    /// Replaced by Get_Token and sent as a Bearer authorization header.
    /// </summary>
    private string token = "YOUR_ACCESS_TOKEN";
    
    private string MatchingWeb = "/api/tugofwar/tugofwar/matching";
    public string UphistoryWeb = "/api/tugofwar/tugofwar/uphistory";
    public string OneMatchld = "/api/tugofwar/tugofwar/createOneMatchId";
    public string Heartbeat = "/api/tugofwar/tugofwar/setPasswordMatchingHeartbeat";
    
    public UserInfo selfinfo;
    public UserInfo otherinfo;
   
    /// <summary>
    /// One dictionary is passed to every request, and SoketLoad adds the authorization entry only
    /// the first time.
    /// </summary>
    public Dictionary<string, string> headers = new Dictionary<string, string>();
    private bool calcul;//计算值
    [HideInInspector] private int PassWord; //密钥
    public Transform Match;
    private int matchcount;

    /// <summary>
    /// networkChange clears this when the connection drops. That stops the robot loop from
    /// rescheduling and zeroes its power.
    /// </summary>
    private bool workFlag = true;
    private OneMatch oneMatch;
    public bool Robot;//机器人
    private bool CheckBool;

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        // The order matters: SetFlutter asks the host for the values SoketLoad needs, and PlayGame
        // is registered before any start message can arrive.
        Global.SetScreenAutorotateToLeftAndRight();
        //通知游戏准备启动
        UnityMessageManager.Instance.SendMessageToFlutter("3DGameStart");
        SetFlutter();

        MessageCenter.Instance.Register("MSG_PlayBtn", PlayGame);
        //机器人名称集合
        roInfos = JsonMapper.ToObject<List<RoInfo>>(npcNames);
        //获取名称
        foreach (var item in roInfos)
        {
            Names.Add(item.name);
        }
        // Between 10 and 14. It is both the matching wait limit in seconds and the MatchTimeout
        // retry limit.
        randomNum = RandomTime();
        Debug.Log(randomNum + "随机数");
        // Tug_Panel must carry an AudioSource; CloseGame and AginBtnRun stop it.
        audio = Tug_Panel.GetComponent<AudioSource>();
    }

    private int GetTimeStamp(DateTime dt)
    {
        DateTime Jan1970 = Convert.ToDateTime("1970-01-01 08:00:00");
        // Whole seconds since the parsed reference time, rounded by Convert. Only the difference
        // between the two stamps feeds the average, while both raw values are uploaded.
        return Convert.ToInt32((dt - Jan1970).TotalSeconds);
    }


    /// <summary>
    /// 确定按键是否被点击
    /// </summary>
    /// <param name="obj"></param>
    private void PlayGame(MessageData obj)
    {
        playBtn = obj.valueBool;
        // True starts the timer and the stat collection in selfInfo; false ends them and derives
        // the averages.
        if (playBtn)
        {
            starttime = GetTimeStamp(DateTime.Now);
            calcul = true;
        }
        else//停止计算值
        {
            //时间戳计算
            endtime = GetTimeStamp(DateTime.Now);
            //时长计算等于结束 - 开始
            var tims = endtime - starttime;
            // The average that follows divides total power by elapsed whole seconds, using integer
            // division and at least 1 second, e.g. 12000 over 60 s gives 200.
            calcul = false;
            second = Mathf.FloorToInt(TimeRobot);
            //计算平均值
            ave_ftp = totalpow / Mathf.Max(tims, 1);
        }
    }

    /// <summary>
    /// 改变玩家的移动
    /// </summary>
    private void Change_Self_Messager() //改变玩家的值
    {
        //获取差速
        pullSpeed = Mathf.Abs(Self_power - Other_power) * powerToSpeed;
        // A negative difference sends Move right, and equal or greater sends Move left. For
        // example, 300 against 200 gives speed 0.5 to the left, and equal power gives speed 0.
        if (Self_power - Other_power < 0)
        {
            MessageCenter.Instance.Send("Move", new MessageData(PlayerType.right, pullSpeed));
        }
        else
        {
            MessageCenter.Instance.Send("Move", new MessageData(PlayerType.left, pullSpeed));
        }
    }
    //机器人对象赋值
    public void RandomValue() //对象机器人赋值
    {
        // Builds a fake opponent from the npcNames list (Names must not be empty): a random name,
        // sex 0 or 1 choosing avatar and role style, and money. It then announces the loading
        // screen and starts the RobotChangMsg loop.
        Debug.Log("进入机器人");
        otherinfo = new UserInfo();

        Robot_Obj = new Date_mes();
        Robot_Obj.power_num = 0;
        //名字
        int nameIndex = new System.Random().Next(0, Names.Count);
        Robot_Obj.name = Names[nameIndex];
        otherinfo.name = Robot_Obj.name;
        otherinfo.id = 0;
        int Robot_sex = new System.Random().Next(0, 2);
        if (Robot_sex == 0)
            otherinfo.avatar = "Picture/Assembly";
        else
            otherinfo.avatar = "Picture/Girl";

        otherinfo.roleStyleInfo = Global.RandomRiderRoleStyleInfoStr(Robot_sex.ToString());

        MessageCenter.Instance.Send("ChangClothes", new MessageData(1));

        // power_num is still 0 here, so speed is 0 until the first RobotChangMsg tick.
        Robot_Obj.speed = Robot_Obj.power_num * 0.05f;  
        Robot_Obj.playerInt = 1;
        Robot_Obj.sex = Robot_sex;
        System.Random rd = new System.Random();

        // An upper bound of 10000 is exclusive, so money falls in 1000 to 9999.
        Robot_Obj.money = rd.Next(1000, 10000);
        otherinfo.money = Robot_Obj.money;
        Robot_Obj.hearttext = -1; 
        //启动加载页
        MessageCenter.Instance.Send("Loading_Tug", new MessageData(1, otherinfo));

        RobotChangMsg();
    }
    public void RobotChangMsg()
    {
        // Reschedules itself every second while workFlag holds. The first tick takes robot_ftp
        // from the server, and later ticks random-walk through RandomRobot. Once workFlag is false
        // it sets power to 0 and stops rescheduling. In either case Other_power and the shown data
        // are updated, and robots must already be set by GetInfoMsg.
        if (workFlag)
        {
            if (Robot_Obj.power_num == 0)
            {
                Robot_Obj.power_num = robots.robot_ftp;
                Mars.Tools.Log("目前功率为:" + Robot_Obj.power_num);
            }
            else
            {
                Robot_Obj.power_num = RandomRobot();
            }
            Invoke("RobotChangMsg", 1);
        }
        else
        {
            Robot_Obj.power_num = 0;
        }
        Other_power = Robot_Obj.power_num;
        Robot_Obj.speed = Robot_Obj.power_num * 0.05f;
        MessageCenter.Instance.Send("Date", new MessageData(1, Robot_Obj));
    }
    /// <summary>
    /// 过程中的计算值
    /// </summary>
    private void LateUpdate()
    {

        if (playBtn)//开始
        {
            //计算总值
            TimeRobot += Time.deltaTime;
            // Recomputes pull speed every frame from the latest power values, which arrive about
            // once a second.
            Change_Self_Messager();
        }
        if (CheckBool)
        {
            // Measures how long matching has been waiting since CheckGameMode first ran in
            // matchmaking mode.
            UphisTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// 人为随机数值变化(看着像机器人的值,实际上玩家可以参考)
    /// </summary>
    private int  RandomRobot()
    {
        // Shifts the current power up or down with even odds by a step drawn from [robot_amp_down
        // - 5, robot_amp_up). For example, power 200 with bounds 10 and 20 gives steps 5 to 19, so
        // 181 to 219. The result never goes below 0.
        int Fluctuate = 0;
        System.Random rd = new System.Random();

        //功率变换幅值
        int amplifier = rd.Next(robots.robot_amp_down -5, robots.robot_amp_up);
        //正负判断
        if (rd.Next(0, 10) < 5)
        {
            Fluctuate = Robot_Obj.power_num + amplifier;
        }
        else
        {
            Fluctuate = Robot_Obj.power_num - amplifier;
        }
        if (Fluctuate < 0)
        {
            Fluctuate = 0;
        }
        return Fluctuate;
    }

    public void QuitGame()
    {
        UnityMessageManager.Instance.SendMessageToFlutter("Quit_Tug");
    }
 
    public void JumpScene()//跳转场景函数
    {
        SceneManager.LoadScene("MiniGame_BH Export");
    }
    
    /// <summary>
    /// Each request names this object and one of its public methods: Get_Token, GetFlutter_Ambient,
    /// GetFlutter_Room_Id, GetFlutter_Room_Password and GetGold. SoketLoad sends the request again
    /// while the token is missing.
    /// </summary>
    public void SetFlutter()
    {
        //给Flutter发送数据
        UnityMessageManager.Instance.SendMessageToFlutter("GetInfo:OperationsManager=Get_Token=Get_Token");
        UnityMessageManager.Instance.SendMessageToFlutter("GetInfo:OperationsManager=GetFlutter_Ambient=GetFlutter_Ambient");
        UnityMessageManager.Instance.SendMessageToFlutter("GetInfo:OperationsManager=GetFlutter_Room_Id=GetFlutter_Room_Id");
        UnityMessageManager.Instance.SendMessageToFlutter("GetInfo:OperationsManager=GetFlutter_Room_Password=GetFlutter_Room_Password");
        UnityMessageManager.Instance.SendMessageToFlutter("GetInfo:OperationsManager=GetGold=GetFlutter_Gold");
    }

    /// <summary>
    /// 接受密钥Id
    /// </summary>
    /// <param name="MSG"></param>
    public void GetFlutter_Room_Password(string MSG)
    {
        //string转int
        PassWord = int.Parse(MSG);
        Debug.Log("___________________收到了房间密钥ID__________________");
        // int.Parse throws on text that is not a number. A password of 0 means public matchmaking,
        // and any other value is a friend room that first requests a new match id, handled as id
        // 2.
        if (PassWord==0)
        {
            IsFriend = false;
        }
        else
        {
            IsFriend = true;
            StartCoroutine(SoketLoad(2, null, StringSplicing(OneMatchld), headers));
        }
        // CheckGameMode runs in both cases, one second later.
        Invoke("CheckGameMode",1);
    }

    public void ResultsCompetition(int win)
    {
        // Uploads the result together with the stats collected during play; name and img_url are
        // sent blank. The reply is handled as id 1, which is also the only request SoketLoad
        // re-sends on a network error.
        WWWForm form = new WWWForm();
        form.AddField("room_id", room_id);
        form.AddField("match_id", match_id);
        form.AddField("opp_uid", otherinfo.id);
        form.AddField("opp_nickname", otherinfo.name);
        form.AddField("opp_avatar", otherinfo.avatar);
        form.AddField("name", "");
        form.AddField("img_url", "");
        form.AddField("win", win);
        form.AddField("starttime", starttime);
        form.AddField("endtime", endtime);
        form.AddField("time", second);
        form.AddField("min_ftp", min_ftp);
        form.AddField("max_ftp", max_ftp);
        form.AddField("ave_ftp", ave_ftp);
        form.AddField("sweat", Mathf.FloorToInt(_sweat));
        StartCoroutine(SoketLoad(1,form,StringSplicing(UphistoryWeb), headers));//游戏结果回传
    }

    public IEnumerator SoketLoad(int Url_id, WWWForm _form, string Web, Dictionary<string, string> headers = null)
    {
        // Until Get_Token arrives, this asks the host again and drops the request; the caller is
        // not called again.
        if (!isFinishedSetup)
        {//未初始化
            SetFlutter();
            yield break;
        }
        //鉴权
        if (!headers.ContainsKey("authorization"))
        {
            // Added only once. A token arriving after the first request does not change the stored
            // header.
            headers.Add("authorization", "Bearer " + token);
        }
        WWW www;
        if (_form != null)
        {
            www = new WWW(Web, _form.data, headers);
        }
        else
        {
            byte[] _form1 = null;
            www = new WWW(Web, _form1, headers);
        }
        // Polled once per frame until the request finishes.
        while (!www.isDone)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                // Success is judged by the substring "success" anywhere in the body. Other bodies
                // start the MatchTimeout countdown.
                if (www.text.Contains("success"))
                {
                    handleMsg(Url_id, www.text);
                }
                else
                {
                    Debug.Log("回调有误" + www.text);
                    Invoke("MatchTimeout", 1);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown while parsing inside the handlers are only logged.
                Debug.LogError(ex.ToString());
            }
        }
        else
        {
            //当无法连接到接口的时候重新访问一次
            Debug.Log("通信检测有误" + www.error);

            // Only the history upload is re-sent. CloseGame is scheduled in both cases.
            if (Url_id == 1)//如果是第一个发送当没有收到就重新发送一个
            {
                StartCoroutine(SoketLoad(Url_id, _form, Web, headers));
            }
            Invoke("CloseGame", 1);
        }
        www.Dispose();
        yield break;
    }
    /// <summary>
    /// 匹配时间
    /// </summary>
    void MatchTimeout()
    {
        // Shows the Match panel and retries every second. For example, with randomNum 12 the host
        // is told to quit on the 13th call.
        matchcount++;
        Match.gameObject.SetActive(true);
        if (matchcount > randomNum)//匹配轮询
        {
            UnityMessageManager.Instance.SendMessageToFlutter("Quit_Tug");
        }
        else
        {
            Invoke("MatchTimeout", 1);
        }
    }
    /// <summary>
    /// 拿到匹配数据
    /// </summary>
    /// <param name="msg"></param>

    private void GetInfoMsg(string msg)
    {
        Debug.Log("接收到数据:"+msg);
        // A reply containing "robot_ftp" describes a robot. Any other reply is read as human
        // matching data.
        if (msg.Contains("robot_ftp"))
        {
            messageData = JsonMapper.ToObject<MatchingMessage>(msg);
            Debug.Log("拿到数据:" + messageData);

            matchingData = messageData.data;
            Debug.Log("拿到内部数据：" + matchingData);

            robots = matchingData.robot;
            match_id = matchingData.match_id;
            room_id = matchingData.room_id;
            RandomValue();
        }
        else
        {
            messageDataRobot = JsonMapper.ToObject<MatchingMessageNoRobot>(msg);
            matchingDataNo = messageDataRobot.data;
            // Null data means no opponent yet, so Uid keeps its old value.
            if (matchingDataNo!=null)
            {
                match_id = matchingDataNo.match_id;
                room_id = matchingDataNo.room_id;
                opperDatas = matchingDataNo.opper;
                Uid = opperDatas.uid;
            } 
        }
    }
    /// <summary>
    /// ID选择走向
    /// </summary>
    /// <param name="id"></param>
    /// <param name="msg"></param>
    private void handleMsg(int id, string msg)
    {
        // Ids: -1 robot matching, 0 human matching, 1 result upload, 2 match id creation, 3
        // heartbeat.
        switch (id)
        {
            //播报比赛信息
            case -1://匹配非机器人
                GetInfoMsg(msg);
                break;
            case 0:
                GetInfoMsg(msg);
                // Uid 0 means no opponent yet, so matching polls again in a second. CheckGameMode
                // switches to a robot request once the wait passes randomNum.
                if (Uid==0)
                {
                    //伴随者开始
                    Invoke("CheckGameMode",1);
                }
                else
                {
                    // Stops the wait timer and hands the opponent id to the host.
                    CheckBool = false;
                    //伴随者开始
                    UnityMessageManager.Instance.SendMessageToFlutter("OpperId:" + Uid);
                }
                break;
            case 1://提交历史数据
                // Results picks the panel: 1 is a win, -1 a loss, and any other value a draw. In
                // every case selfMoney takes the server gold balance, which AginBtnRun compares
                // with ticket.
                history = JsonMapper.ToObject<HistoryResult>(msg);
                if (Results==1)
                {
                    Win.gameObject.SetActive(true);
                    Win.GetComponent<RobeSty>().GetValueText(1, history.data.gold, Mathf.FloorToInt(_sweat));
                    selfMoney = history.data.source.gold;
                }
                else if (Results==-1)
                {
                    Lose.gameObject.SetActive(true);
                    Lose.GetComponent<RobeSty>().GetValueText(-1, history.data.gold, Mathf.FloorToInt(_sweat));
                    selfMoney = history.data.source.gold;
                }
                else
                {
                    Draw.gameObject.SetActive(true);
                    // On a draw the host gets opponent id -1.
                    UnityMessageManager.Instance.SendMessageToFlutter("OpperId:" + (-1));
                    selfMoney = history.data.source.gold;
                }
              

                break;
            case 2 ://回传创建比赛ID
                oneMatch = JsonMapper.ToObject<OneMatch>(msg);
                match_id = oneMatch.data.match_id;
                Debug.Log("==========比赛ID========" + match_id);
                break;
            case 3://心跳包
                Debug.Log("收到心跳包");
                break;
        }
    }

    /// <summary>
    /// 关闭清晰度
    /// </summary>
    public void CloseGame()
    {
        // Each call shows the Frame panel, zeroes a human opponent's shown power and heart rate,
        // and reschedules itself after one second. Once the counter reaches 10 it stops the audio
        // and tells the host to quit. otherdate exists only after userInfo has run.
        CountSoket++;
        if (CountSoket < 10)
        {
            CountSoket++;
            Frame.gameObject.SetActive(true);
            if (Uid!=0)//说明是真人
            {
                otherdate.power_num = 0;
                otherdate.hearttext = 0;
                MessageCenter.Instance.Send("Date", new MessageData(1, otherdate));
            }
            Invoke("CloseGame", 1);
        }
        else
        {
            audio.Stop();
            UnityMessageManager.Instance.SendMessageToFlutter("Quit_Tug");
        }
    }
    /// <summary>
    /// 网址拼接
    /// </summary>
    /// <returns></returns>
    public string StringSplicing(string Web)
    {

        // Any WebType other than 0 yields an empty string.
        string Urls = "";
        if (WebType == 0)
            Urls = TestWeb + Web;
        return Urls;
    }

    //获取鉴权
    public void Get_Token(string token)
    {
        Debug.Log("____________收到Token数据");
        // The first token marks setup as finished, which lets SoketLoad send.
        this.token = token;
        if (!isFinishedSetup)
        {
            isFinishedSetup = true;
        }
    }

    private int RandomTime()
    {
        System.Random rd = new System.Random();
        // The upper bound is exclusive, so the result is 10 to 14.
        return rd.Next(10, 15);
    }

    /// <summary>
    /// 网络判断
    /// </summary>
    /// <param name="msg"></param>
    public void networkChange(string msg)
    {
        // Expects at least one '.' in msg. A second segment of "none" means the network is lost.
        // Clearing workFlag makes this run only once.
        if (msg.Split('.')[1] == "none" && workFlag)
        {
            InvokeRepeating("CloseGame",1,1);
            CancelInvoke("RandomValue");
            CancelInvoke("RobotChangMsg");
            workFlag = false;
            // A last RobotChangMsg call with workFlag off zeroes and shows the robot's power.
            if (Robot_Obj != null)
                RobotChangMsg();
        }
    }
    /// <summary>
    /// 查看模式
    /// </summary>
    void CheckGameMode()
    {
        // In matchmaking mode the wait timer starts. For example, with randomNum 12, requests
        // within 12 seconds of waiting ask for a human (id 0) and later ones ask for a robot
        // (is_robot 1, id -1). Friend rooms always ask for a human.
        if (!IsFriend)
        {
            CheckBool = true;
            if (UphisTime <= randomNum)
            {
                var form = new WWWForm();
                form.AddField("match_id", match_id);
                form.AddField("room_id", room_id);
                form.AddField("is_robot", 0);
                form.AddField("password", PassWord);
                StartCoroutine(SoketLoad(0, form, StringSplicing(MatchingWeb), headers));
            }
            else
            {
                var form = new WWWForm();
                form.AddField("match_id", match_id);
                form.AddField("room_id", room_id);
                form.AddField("is_robot", 1);
                form.AddField("password", PassWord);
                StartCoroutine(SoketLoad(-1, form, StringSplicing(MatchingWeb), headers));
                Robot = true;
            }
        }
        else
        {
            var form = new WWWForm();
            form.AddField("match_id", match_id);
            form.AddField("room_id", room_id);
            form.AddField("is_robot", 0);
            form.AddField("password", PassWord);
            StartCoroutine(SoketLoad(0, form, StringSplicing(MatchingWeb), headers));
        }
    }

    public void Init()
    {
        // Sends both players' outfits. Heartbeats repeat every 2 seconds, after a 2 second delay,
        // only in password rooms.
        MessageCenter.Instance.Send("ChangClothes", new MessageData(0,selfinfo));
        MessageCenter.Instance.Send("ChangClothes", new MessageData(1,otherinfo));
        if (PassWord!=0)
        {
            InvokeRepeating("SendServerHeartbeat",2,2);
        }
    }

    /// <summary>
    /// 发送心跳包
    /// </summary>
    void SendServerHeartbeat()
    {
        Debug.Log("房间ID"+room_id);
        //心跳包
        var form = new WWWForm();
        form.AddField("room_id", room_id);
        form.AddField("password", PassWord);
        StartCoroutine(SoketLoad(3, form, StringSplicing(Heartbeat), headers));
    }
    
    /// <summary>
    /// 接受房间ID
    /// </summary>
    /// <param name="msg"></param>
    public void GetFlutter_Room_Id(string msg)
    {
        // int.Parse throws if the text is not a number.
        if (msg != null)
        {
            room_id = int.Parse(msg);
            Debug.Log("___________________收到了房间ID__________________" + room_id);
        }
    }

    public void Banana(string msg)
    {
        Debug.Log(msg.ToString());
    }

    /// <summary>
    /// 自己用户数据接受
    /// </summary>
    /// <param name="msg"></param>

    public void selfInfo(string msg)
    {
        // Expects ten '#'-separated fields in this order: id, name, avatar, sex, cc, pow, bpm,
        // money, timeStamp, roleStyleInfo. A shorter message throws, and non-numeric numeric
        // fields throw.
        if (selfinfo == null)
        {
            selfinfo = new UserInfo();
        }
        var i = 0;

        string[] sArray = ParsingData(msg);
        selfinfo.id = int.Parse(sArray[i++]);//用户唯一标识
        selfinfo.name = sArray[i++];//昵称
        selfinfo.avatar = sArray[i++]; // 图片路径 http://xxx/1.jpg
        selfinfo.sex = int.Parse(sArray[i++]);//0:女 1:男
        selfinfo.cc = sArray[i++];
        selfinfo.pow = int.Parse(sArray[i++]);//用户当前功率值
        selfinfo.bpm = int.Parse(sArray[i++]);//心跳数值
        selfinfo.money = int.Parse(sArray[i++]);//金币数值
        selfinfo.timeStamp = long.Parse(sArray[i++]);//时间戳
        selfinfo.roleStyleInfo = sArray[i++];

        // Self_power takes the raw value before the negative clamp below.
        Self_power = selfinfo.pow;
        //计算玩家的加速度
        if (calcul)
        {
            //负数处理
            if (selfinfo.pow < 0)
            {
                selfinfo.pow = 0;
            }
            // Zero samples add nothing to total or sweat but still count toward min.
            if (selfinfo.pow > 0)
            {
                totalpow += selfinfo.pow;
                _sweat += selfinfo.pow / 1000f * 5;
            }
            
            // The first sample of the session sets both bounds.
            if (min_ftp == -1)
            {
                min_ftp = selfinfo.pow;
                max_ftp = selfinfo.pow;
            }
            //取值
            if (selfinfo.pow < min_ftp)
            {
                min_ftp = selfinfo.pow;
            }
            if (selfinfo.pow > max_ftp)
            {
                max_ftp = selfinfo.pow;
            }
        }
        // One Date_mes is reused for every update.
        if (selfdate == null)
        {
            selfdate = new Date_mes();
        }
        selfdate.power_num = selfinfo.pow;
        selfdate.name = selfinfo.name;
        selfdate.speed = selfinfo.pow * 0.05f;
        selfdate.sex = selfinfo.sex;
        selfdate.playerInt = 0;
        selfdate.money = selfinfo.money;
        selfdate.hearttext = selfinfo.bpm;

        MessageCenter.Instance.Send("Date", new MessageData(0, selfdate));

        selfInfoCount++;
        if (selfInfoCount >= 1)
        {
            // Loading_Tug is sent once, only while selfflag is true.
            if (selfflag)
            {
                selfflag = false;
                MessageCenter.Instance.Send("Loading_Tug", new MessageData(0, selfinfo));
            }
        }
    }

   /// <summary>
   /// 对方用户信息
   /// </summary>
   /// <param name="msg"></param>
    public void userInfo(string msg)
    {
        // Uses the same ten-field layout as selfInfo, but clamps negative power before it reaches
        // Other_power.
        if (otherinfo == null)//如果对手对象为空就创造
        {
            otherinfo = new UserInfo();
        }
        var i = 0;
        string[] sArray = ParsingData(msg);
        otherinfo.id = int.Parse(sArray[i++]);//用户唯一标识
        otherinfo.name = sArray[i++];//昵称
        otherinfo.avatar = sArray[i++]; // 图片路径 http://xxx/1.jpg
        otherinfo.sex = int.Parse(sArray[i++]);//0:女 1:男
        otherinfo.cc = sArray[i++];


        otherinfo.pow = int.Parse(sArray[i++]);//用户当前功率值
        if (otherinfo.pow < 0)
        {
            otherinfo.pow = 0;
        }
        otherinfo.bpm = int.Parse(sArray[i++]);//心跳数值
        otherinfo.money = int.Parse(sArray[i++]);//金币数值
        otherinfo.timeStamp = long.Parse(sArray[i++]);//时间戳
        otherinfo.roleStyleInfo = sArray[i++];

        Other_power = otherinfo.pow;

        if (otherdate == null)
        {
            otherdate = new Date_mes();
        }
        otherdate.power_num = otherinfo.pow;
        otherdate.name = otherinfo.name;
        otherdate.speed = otherinfo.pow * 0.05f;
        otherdate.playerInt = 1;
        otherdate.sex = otherinfo.sex;
        otherdate.money = otherinfo.money;
        otherdate.hearttext = otherinfo.bpm;


        MessageCenter.Instance.Send("Date", new MessageData(1, otherdate));

        otherInfoCount++;
        if (otherInfoCount >= 1)
        {
            if (otherflag)
            {
                otherflag = false;
                MessageCenter.Instance.Send("Loading_Tug", new MessageData(1, otherinfo));
            }
        }

        
        // For example, a message at t=10 schedules a check at t=12, and 2 > 1.9 zeroes the
        // opponent. Another message at 11.5 moves lastTime, so that check sees 0.5 and keeps the
        // values.
        lastTime = Time.timeSinceLevelLoad;
        Invoke("TimeDetection", 2);

    }

    
    private int selfInfoCount;
    private int otherInfoCount;
    private int totalpow;
    /// <summary>
    /// Returns its argument unchanged. It is an overload of the private string version.
    /// </summary>
    public UserInfo GetInfoMsg(UserInfo info)
    {
        return info;
    }

    private string[] ParsingData(string msg)
    {
        string pattern = "#"; //分隔符
        // '#' has no special regex meaning here, so this splits on every '#' and keeps empty
        // fields; IgnoreCase has no effect.
        return Regex.Split(msg, pattern, RegexOptions.IgnoreCase); //拆分
    }
    public bool selfflag;
    public bool otherflag;
    private float lastTime;
    private float endTime;
    Date_mes otherdate;
    Date_mes selfdate;
    private void TimeDetection()
    {
        // Treats a gap of more than 1.9 seconds since the last userInfo as a lost opponent signal.
        if (Time.timeSinceLevelLoad - lastTime > 1.9f)
        {
            otherdate.power_num = 0;
            otherdate.hearttext = 0;
            Debug.Log("进来检测了");
            MessageCenter.Instance.Send("Date", new MessageData(1, otherdate));
        }
    }

    public void GetGold(string msg)
    {
        // The stored value is the entry cost that AginBtnRun compares with selfMoney.
        ticket = int.Parse(msg);
        Debug.Log("______________收到金币____________" + ticket);
    }

    public void GetFlutter_Ambient(string msg)
    {
        // 0 selects the test base address and any other number selects production. Non-numeric
        // text throws.
        if (int.Parse(msg) == 0)
        {
            TestWeb = "http://test.tugapi.example";
            return;
        }
        TestWeb = "https://api.tugapi.example";
    }

    /// <summary>
    /// 测试玩家数据
    /// </summary>
    UserInfo Testinfomsg;
    /// <summary>
    /// Feeds selfInfo a generated sample every second: pow 400–449 and bpm 50–109, built in the
    /// same '#' layout.
    /// </summary>
    private void TestManager()
    {
        if (Testinfomsg==null)
        {
            Testinfomsg = new UserInfo();
        }
        
        Testinfomsg.id = 0;
        Testinfomsg.name = "艾欧尼亚";
        Testinfomsg.avatar = "https://avatar.tugapi.example/default0.png";
        Testinfomsg.sex = 1;
        Testinfomsg.cc = "";
        Testinfomsg.pow = RandomMsg(400, 450);
        Testinfomsg.bpm = RandomMsg(50, 110);
        Testinfomsg.roleStyleInfo = Global.RandomRiderRoleStyleInfoStr(Testinfomsg.sex.ToString());
        Testinfomsg.money = 10000;
        Testinfomsg.timeStamp = 102856789;
        Testinfomsg.JumpInfo = "";
        Testinfomsg.JumpTime = 123;
        string msg = Testinfomsg.id + "#" + Testinfomsg.name + "#" + Testinfomsg.avatar + "#" + Testinfomsg.sex + "#" + Testinfomsg.cc + "#" + Testinfomsg.pow + "#" + Testinfomsg.bpm + "#" +  Testinfomsg.money + "#" + Testinfomsg.timeStamp + "#" + Testinfomsg.roleStyleInfo;
        selfInfo(msg);
        Invoke("TestManager",1);
    }

    public int RandomMsg(int minmsg,int maxmsg)
    {
        System.Random rd = new System.Random();
        // maxmsg is exclusive.
        return rd.Next(minmsg, maxmsg);
    }
}
