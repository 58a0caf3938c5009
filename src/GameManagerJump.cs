/*
 * Runs one head-to-head jump race in a Unity scene hosted by a Flutter app. It asks the host for a
 * token, room id, server environment and stake, then polls a matching endpoint until a real
 * opponent is returned or a random wait runs out and a robot match is requested instead. Flutter
 * then streams '#'-separated status strings for both players into selfInfo and userInfo, which
 * update shared UserInfo objects and, once InitGame has spawned both Player objects and set
 * sendbool, pass power and heart rate to them. GameResult compares platform counts and posts the
 * history form, and the server's reply picks the win, lose or draw panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class GameManagerJump : MonoBehaviour
{
      /// <summary>
      /// 整体流程
      /// 
      /// 1、建立soket连接，建立匹配map中的用户
      /// 
      /// 2、收到匹配结果数据，判断匹配结果，匹配对象，是否机器人匹配,还是玩家匹配，主要判断的是对方的头像，当然数据是通过soket传入的。
      /// 
      /// 3、初始化游戏界面
      /// 
      /// 4、进行比赛局域网服务器连接，建立龟速对比赛room
      /// 
      /// 5、游戏开始进行连接
      /// 
      /// 6、结算界面以及回链服务器
      /// </summary>
      ///
      #region 全局变量

      private MatchResult result;
      /// <summary>
      /// token
      /// </summary>
      string token="YOUR_ACCESS_TOKEN";
      /// <summary>
      /// 相机初始坐标
      /// </summary>
      private Vector3 _cameraRelativePosition;
      /// <summary>
      /// 自用玩家
      /// </summary>
      private Player self_Gameplayer;
      /// <summary>
      /// 对战玩家
      /// </summary>
      private Player other_Gameplayer;

      /// <summary>
      /// 自己出生点
      /// </summary>
      public Transform Self_Point;
      /// <summary>
      /// 对面出生点
      /// </summary>
      public Transform Other_Point;

      public Transform EndDivPre;
      public GameObject Water_Flower;
      /// <summary>
      /// Set only by Get_Token; SoketLoad holds every request until it turns true.
      /// </summary>
      private bool isFinishedSetup = false;
      /// <summary>
      /// Time.timeSinceLevelLoad of the latest opponent message, read by TimeDetection to spot a
      /// stalled stream.
      /// </summary>
      private float lastTime;
      private int ticket;
      private string TestWeb;
      [HideInInspector] public bool playGame = false;
      [HideInInspector] public int CurrDivID = 0;
      public string npcNames;
      private List<string> Names = new List<string>();
      [HideInInspector] public Texture2D selficon;
      [HideInInspector] public Texture2D othericon;
      [HideInInspector] public bool OpenGame = false;
      [HideInInspector] public int JumpCount;
      [HideInInspector] public int WinJumpCount;

      public Dictionary<string, string> headers = new Dictionary<string, string>();
      
      [HideInInspector] public Transform CurDiv;
      public static GameManagerJump instance;
      public Camera MainCam;
      public AudioSource audio;
      public UserInfo selfinfo;
      public int RandomDivPow;
      public Transform _Panel;
      public Transform DrawPanel;
      public Transform LosePanel;
      public Transform WinPanel;
      public UserInfo otherinfo;
      public bool isplay;
      public Transform Match;
      public Diving_Platform self_Div;
      public Diving_Platform other_Div;
      /// <summary>
      /// Gate for forwarding live pow and bpm to the Player objects; InitGame sets it once both
      /// players exist, and it is cleared when the opponent reaches the last platform.
      /// </summary>
      private bool sendbool = false;
      List<RoInfo> roInfos;
      private const string matching = "/api/hop/hop/matching";
      private const string uphistory = "/api/hop/hop/uphistory";
      /// <summary>
      /// Seconds of real-opponent matching allowed before falling back to a robot, drawn once in
      /// Awake as 10 to 19.
      /// </summary>
      private int MatchRan;
      /// <summary>
      /// Seconds spent matching, added up in LateUpdate while CheckBool is true and compared with
      /// MatchRan.
      /// </summary>
      private float IntMatch;
      private int WebType;
      
      HistoryResult history;
      public bool Robot;
      private bool CheckBool;
      private int match_id;
      private int room_id;
      [HideInInspector] public int selfDivNum = 0;
      [HideInInspector] public int otherDivNum = 0;
      private int CountSoket;
      public Transform Frame;
      private int matchcount;
      private MatchData matchingData;
      private JumpRobotMatch messagejumpData;
      public JumpOpper Opper;
      public JumpRobot robot;
      public SelfMSG mydata;
      /// <summary>
      /// Opponent uid from a player match; it stays 0 until a real opponent is found, which keeps
      /// the matching retry loop running.
      /// </summary>
      private int Uid;
      private int starttime;
      private int endtime;
      private int time;
      private int ave_win_rate;
      /// <summary>
      /// Sum of pow/1000*5 over every self status message, floored when sent and shown.
      /// </summary>
      private float selfsweat;
      public float othersweat;
      private float run;
      public string JsonText;
      private int count;
      private int selfcount;
      private int othercount;
      private UserInfo Testinfomsg;
      public bool GameOver = false;
      private UserInfo Testotherinfomsg;
      private int TimeCount;
      [HideInInspector] public bool selfflag = false;
      [HideInInspector] public bool otherflag = false;
      private int Usertime;
      /// <summary>
      /// Armed by any JumpInfo that is neither a platform count nor ChangMSG, so a ChangMSG stop is
      /// applied at most once per armed jump.
      /// </summary>
      private bool isjump;
      private int JumpStatus;
      private bool testuser;
      /// <summary>
      /// One shared generator; Next excludes its upper bound, so RandomMsg(0, 2) yields only 0 or
      /// 1.
      /// </summary>
      private readonly Random ran = new Random();

      #endregion

      #region  Ui相机调整

      /// <summary>
      /// Only the first three lowercase characters of the device model are checked: "ipa" gives
      /// true, while "iph" and every other prefix give false.
      /// </summary>
      public static bool IsPad()
      {
            //得到当前手机 移动设备信息
            string deviceModel = SystemInfo.deviceModel.ToLower().Trim();

            //是否为iphone手机
            if (deviceModel.Substring(0, 3) == "iph")
            {
                  //不是pad
                  return false;
            }
            //否则是否为iphone手机
            else if (deviceModel.Substring(0, 3) == "ipa")
            {
                  //是pad
                  return true;
            }
            //否则是其他机型
            else
            {
                  return false;
            }
      }

      #endregion

      #region 游戏流程

      private void Awake()
      {
            // Requests go to the host before the one-second Invokes below, so the token and room
            // id can arrive before the first matching request is built.
            Global.SetScreenAutorotateToLeftAndRight();
            SetFlutter();
            instance = this;
            Invoke("StartGame", 1);
            // npcNames holds a JSON array of RoInfo objects set in the Inspector; only their names
            // are kept, as the pool for robot opponents.
            roInfos = JsonMapper.ToObject<List<RoInfo>>(npcNames);
            foreach (var id in roInfos)
            {
                  Names.Add(id.name);
            }
            // Draws the matching deadline once per scene load, for example 14 means about 14
            // seconds of player matching before the robot request.
            MatchRan = RandomMsg(10, 20);
            
            Invoke("ConnectMatchingSoket", 1);
      }

      /// <summary>
      /// 解析字段
      /// </summary>
      /// <param name="msg"></param>
      /// <returns></returns>
      string[] Analysis(string msg)
      {
            // Splits an opponent JumpInfo command such as "ChangDivNum.7" into the command word
            // and its argument.
            return msg.Split('.');
      }

      private string[] ParsingData(string msg)
      {
            // Status messages carry twelve fields in a fixed order, so a field that itself
            // contained '#' would shift every later index.
            string pattern = "#";
            return Regex.Split(msg, pattern, RegexOptions.IgnoreCase);
      }

      /// <summary>
      /// 游戏结果界面,发送匹配返回结果值
      /// </summary>
      public void GameResult()
      {
            ///结算界面
            _Panel.gameObject.SetActive(false);
            endtime = (int)DateTimeOffset.Now.ToUnixTimeSeconds();
            // Match length in whole seconds, for example a start of 1000 and an end of 1090 gives
            // 90.
            time = endtime - starttime;
            // More platforms reached wins, so 12 against 9 is a win sent as 1, the reverse a loss
            // sent as -1, and equal counts a draw sent as 0.
            if (selfDivNum < otherDivNum)
            {
                  result = MatchResult.lose;
                  ResultsCompetition(-1);
            }
            else if (selfDivNum > otherDivNum)
            {
                  result = MatchResult.win;
                  ResultsCompetition(1);
            }
            else
            {
                  result = MatchResult.draw;
                  ResultsCompetition(0);
            }
            //发送返回下注对象的结果           
            UnityMessageManager.Instance.SendMessageToFlutter("OpperId:" + -1);
            isplay = false;
      }

      /// <summary>
      /// 当台子走时，让相机朝那边位移
      /// </summary>
      /// <param name="pos"></param>
      public void ChangCamera(Vector3 pos)
      {
            Water_Flower.transform.position = pos;
            // Viewport x above 0 means the splash point is right of the camera's left edge; this
            // method never hides it again.
            if (MainCam.WorldToViewportPoint(Water_Flower.transform.position).x > -0)
            {
                  Water_Flower.gameObject.SetActive(true);
            }
      }

      /// <summary>
      /// 移动相机
      /// </summary>
      public void MoveCamera()
      {
            // Lerp with t of 1 returns the target exactly, so the camera snaps to the player plus
            // the offset taken in InitGame, and then its height is fixed at 10.
            MainCam.transform.position = Vector3.Lerp(MainCam.transform.position,
                  self_Gameplayer.transform.position + _cameraRelativePosition, 1f);
            MainCam.transform.position = new Vector3(MainCam.transform.position.x, 10, MainCam.transform.position.z);
      }

      /// <summary>
      /// 获取随机数据进行初始化台子
      /// </summary>
      private void ChangRandomDivID(MSGInfo data)
      {
            // Stores the step and its start power, then broadcasts both so listeners can build the
            // platform for that step.
            CurrDivID = data.step;
            RandomDivPow = data.start_pow;
            MessageCenter.Instance.Send("MSG_RandomDivPow", new MessageData(CurrDivID, RandomDivPow));
      }

      /// <summary>
      /// 开始游戏
      /// </summary>
      private void StartGame()
      {
            // Polls once per second until playGame is set outside this method; InitGame clears it,
            // so a later set starts a new setup.
            if (playGame)
            {
                  Debug.Log("开始游戏");
                  starttime = (int)DateTimeOffset.Now.ToUnixTimeSeconds();
                  if (Robot)
                  { 
                        self_Div.CreatDiv();
                        other_Div.CreatDiv();
                  }
                  else
                  {
                        // Player matches build a route on both boards before creating platforms,
                        // while robot matches create platforms straight away.
                        self_Div.PlayerCreatRoute();
                        other_Div.PlayerCreatRoute();
                        self_Div.CreatDiv();
                        other_Div.CreatDiv();
                  }
                  InitGame();
            }
            else
            {
                  Invoke("StartGame", 1);
            }
      }

      /// <summary>
      /// 初始化游戏界面
      /// </summary>
      private void InitGame()
      {
            // Retries every second until both Player objects exist; each side is spawned only once
            // its UserInfo has arrived, so a missing opponent message delays the start.
            if (self_Gameplayer == null || other_Gameplayer == null)
            {
                  if (selfinfo != null && self_Gameplayer == null)
                  {
                        self_Gameplayer = Instantiate(Resources.Load<Transform>("Jump/Prefab/Self_Player"), Self_Point,
                              false).GetComponent<Player>();
                        self_Gameplayer.Init(selfinfo, true);
                        // Taken right after spawning, this offset is what MoveCamera keeps between
                        // the camera and the player.
                        _cameraRelativePosition = MainCam.transform.position - self_Gameplayer.transform.position;
                  }

                  if (otherinfo != null && other_Gameplayer == null)
                  {
                        other_Gameplayer = Instantiate(Resources.Load<Transform>("Jump/Prefab/Other_Player"),
                              Other_Point, false).GetComponent<Player>();
                        if (Robot)
                        {
                              // The extra true marks the opponent as a robot.
                              other_Gameplayer.Init(otherinfo, false, true);
                        }
                        else
                        {
                              other_Gameplayer.Init(otherinfo, false);
                        }
                        
                  }
                  Invoke("InitGame", 1);
            }
            else
            {
                  // Step 1 is the first platform, taken from the server's per-step data in mydata.
                  SetIntDivID(1);
                  sendbool = true;
                  playGame = false;
            }
      }

      /// <summary>
      /// 退出游戏
      /// </summary>
      public void QuitGame()
      {
            UnityMessageManager.Instance.SendMessageToFlutter("Quit_Tug");
      }


      /// <summary>
      /// 前往跳一跳游戏场馆
      /// </summary>
      public void JumpScene()
      {
            SceneManager.LoadScene("Take_A_Jump");
      }

      /// <summary>
      /// 处理网络游戏中断
      /// </summary>
      void TimeDetection()
      {
            // Every opponent message schedules this 2 seconds later, so pow and bpm are zeroed
            // only when no newer message came within 1.9 seconds.
            if (Time.timeSinceLevelLoad - lastTime > 1.9f)
            {
                  otherinfo.pow = 0;
                  otherinfo.bpm = 0;
            }
      }

      public void Get_Token(string token)
      {
            // Storing the token also releases any SoketLoad coroutine waiting on isFinishedSetup.
            this.token = token;
        if (!isFinishedSetup)
            {
                  isFinishedSetup = true;
            }
      }

      #endregion

      #region 跳一跳与Flutter通信

      public void SetFlutter()
      {
            // The host answers each GetInfo line by calling back the method named in its middle
            // part on this object.
            UnityMessageManager.Instance.SendMessageToFlutter("3DGameStart");
            UnityMessageManager.Instance.SendMessageToFlutter("GetInfo:GameManagerJump=Get_Token=Get_Token");//------------填写对应的flutter对应3D界面的方法名字------比如:GameManager中GetRoom_ID
            UnityMessageManager.Instance.SendMessageToFlutter("GetInfo:GameManagerJump=GetRoom_ID=GetFlutter_Room_Id");
            UnityMessageManager.Instance.SendMessageToFlutter("GetInfo:GameManagerJump=GetFlutter_Ambient=GetFlutter_Ambient");
            UnityMessageManager.Instance.SendMessageToFlutter("GetInfo:GameManagerJump=GetGold=GetFlutter_Gold");
      }
      

      public void GetRoom_ID(string msg)
      {
            // int.Parse throws on a non-numeric message, so room_id keeps its old value.
            room_id = int.Parse(msg);
            Debug.Log("======================获取到房间ID：" + room_id);
      }

      public void GetFlutter_Ambient(string msg)
      {
            // 0 selects the test server base URL and any other number the production one;
            // StringSplicing prefixes it to each endpoint path.
            if (int.Parse(msg) == 0)
            {
                  TestWeb = "http://test.jumpgame.example";
            }
            else
            {
                  TestWeb = "https://api.jumpgame.example";
            }
      }

      public void GetGold(string msg)
      {
            Debug.Log("==================收到了房间金币信息==================" + msg);
            // The stake shown as plus or minus on the result panels.
            ticket = int.Parse(msg);
            Debug.Log("==================房间金币信息===================" + ticket);
      }

      #endregion

      #region soket通信

public IEnumerator SoketLoad(int Url_id, WWWForm _form, string Web, Dictionary<string, string> headers = null)
{
    // 确保Token已经设置
    if (!isFinishedSetup)
    {
        // Asks the host again and then yields one frame at a time until Get_Token runs.
        SetFlutter();
        while (!isFinishedSetup) yield return null; // 等待Token设置完成
    }

    // 添加授权头
    if (!headers.ContainsKey("authorization"))
    {
        // Added only when absent, so a token that arrives later does not replace the header
        // already in the shared dictionary.
        headers.Add("authorization", "Bearer " + token);
    }

    WWW www;
    // With a form the request is a POST carrying the headers; without one it is a plain GET
    // without them.
    if (_form != null)
    {
        www = new WWW(Web, _form.data, headers);
    }
    else
    {
        www = new WWW(Web);
    }

    // 等待请求完成
    while (!www.isDone)
    {
        yield return null;
    }

    // 处理请求结果
    if (string.IsNullOrEmpty(www.error))
    {
        try
        {
            // A response counts as good only when its body contains "success"; its Url_id then
            // picks the handler: 0 player match, -2 robot match, 3 history upload.
            if (www.text.Contains("success"))
            {
                handleMsg(Url_id, www.text);
            }
            else
            {
                Debug.LogError("回调有误" + www.text);
                // A bad body starts the matching timeout loop instead of retrying the request.
                Invoke("MatchTimeout", 1);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
    else
    {
        Debug.Log("通信检测有误" + www.error);
        if (Url_id == 1)
        {
            SoketLoad(Url_id, _form, Web, headers);
        }

        // Network errors lead to the shutdown countdown in CloseGame.
        InvokeRepeating("CloseGame", 1, 1);
    }

    // 释放资源
    www.Dispose();
}
      

      /// <summary>
      /// 游戏断开
      /// </summary>
      public void CloseGame()
      {
            // Both the repeating invoke and its own one-second Invoke call this, and each pass
            // adds two while under ten, so the count passes ten after a few calls; CancelInvoke
            // then stops both before the host is told to quit.
            CountSoket++;
            if (CountSoket < 10)
            {
                  CountSoket++;
                  Frame.gameObject.SetActive(true);
                  // The data UI message is sent only once a real opponent uid is known.
                  if (Uid != 0)
                  {
                        MessageCenter.Instance.Send("MSG_JumpChangDataUI", new MessageData(1, 0, 0));
                  }

                  Invoke("CloseGame", 1f);
            }
            else
            {
                  CancelInvoke("CloseGame");
                  UnityMessageManager.Instance.SendMessageToFlutter("Quit_Tug");
            }
      }

      private void MatchTimeout()
      {
            matchcount += 1;
            Match.gameObject.SetActive(true);
            // Each pass counts one second, so with MatchRan 15 the sixteenth pass tells the host
            // to quit.
            if (matchcount > MatchRan)
            {
                  UnityMessageManager.Instance.SendMessageToFlutter("Quit_Tug");
            }
            else
            {
                  Invoke("MatchTimeout", 1);
            }
      }

      private void ConnectMatchingSoket()
      {
            // Starts the matching timer in LateUpdate; handleMsg clears it once a real opponent is
            // found.
            CheckBool = true;
            WWWForm _form = new WWWForm();
            _form.AddField("match_id", match_id);
            _form.AddField("room_id", room_id);
            // The scene must contain an object named PointList; its child count is sent as num.
            _form.AddField("num", GameObject.Find("PointList").transform.childCount);
            // Before the deadline a normal match is requested with id 0, whose reply may schedule
            // another attempt; afterwards one robot request is sent with id -2 and Robot is set
            // for StartGame and InitGame.
            if (IntMatch < MatchRan)
            {
                  _form.AddField("is_robot", 0);
                  StartCoroutine(SoketLoad(0, _form, StringSplicing(matching), headers));
            }
            else
            {
                  _form.AddField("is_robot", 1);
                  StartCoroutine(SoketLoad(-2, _form, StringSplicing(matching), headers));
                  Robot = true;
            }
      }

      public string StringSplicing(string Web)
      {
            string url = "";
            // Only WebType 0 builds a URL from TestWeb; any other value returns an empty string.
            if (WebType == 0)
            {
                  url = TestWeb + Web;
            }

            return url;
      }


      private void GetInfoMsg(string msg)
      {
            // A reply containing "win_rate" anywhere is treated as a robot match; otherwise the
            // opponent's uid is copied to Uid, which handleMsg uses to decide whether to retry.
            messagejumpData = JsonMapper.ToObject<JumpRobotMatch>(msg);
            matchingData = messagejumpData.data;
            //检测返回的Json数据中是否有“win_rate”这个关键值，有则代表为机器人否则为玩家
            if (msg.Contains("win_rate"))
            {
                  Debug.Log("进入机器人");
                  if (matchingData != null)
                  {
                        match_id = matchingData.match_id;
                        room_id = matchingData.room_id;
                        Opper = matchingData.opper;
                        robot = matchingData.robot;
                        mydata = matchingData.my;
                  }

                  RandomValue();
            }
            else
            {
                  match_id = matchingData.match_id;
                  room_id = matchingData.room_id;
                  Opper = matchingData.opper;
                  mydata = matchingData.my;
                  Uid = Opper.uid;
            }
      }

      private void RandomValue()
      {
            // Fills a made-up opponent profile for robot matches, because no opponent status
            // stream drives it.
            if (otherinfo == null)
            {
                  otherinfo = new UserInfo();
            }

            otherinfo.id = 1;
            // The upper bound is exclusive, so the index always falls inside Names.
            int nameIndex = RandomMsg(0, Names.Count);
            otherinfo.name = Names[nameIndex];
            // Sex 0 or 1 picks one of two avatar resource paths and also seeds the random role
            // style.
            otherinfo.sex = RandomMsg(0, 2);
            if (otherinfo.sex == 0)
            {
                  otherinfo.avatar = "Picture/Assembly";
            }
            else
            {
                  otherinfo.avatar = "Picture/Girl";
            }

            otherinfo.cc = "";
            otherinfo.pow = 0;
            otherinfo.bpm = 0;
            otherinfo.roleStyleInfo = Global.RandomRiderRoleStyleInfoStr(otherinfo.sex.ToString());
            // Random money from 1000 to 9999.
            otherinfo.money = RandomMsg(1000, 10000);
            otherinfo.timeStamp = 102856789;
            otherinfo.JumpInfo = "";
            otherinfo.JumpTime = Time.time;
            // The 1 marks the opponent side, as in userInfo.
            MessageCenter.Instance.Send("MSG_Loading_Jump", new MessageData(1, otherinfo));
      }

      /// <summary>
      /// 游戏结果
      /// </summary>
      public void ResultsCompetition(int win)
      {
            // Integer percentage of won jumps, for example 3 of 4 gives 300/4 = 75; no jumps gives
            // 0.
            ave_win_rate = JumpCount > 0 ? WinJumpCount * 100 / JumpCount : 0;
            Debug.Log("============比赛结果===========");
            var _form = new WWWForm();
            _form.AddField("room_id", room_id);
            _form.AddField("match_id", match_id);
            _form.AddField("opp_uid", otherinfo.id);
            _form.AddField("opp_nickname", otherinfo.name);
            _form.AddField("opp_avatar", otherinfo.avatar);
            //当前对方无姓名和称号，后面若是添加这种不是空的
            _form.AddField("name", "");
            _form.AddField("img_url", "");
            _form.AddField("win", win);
            _form.AddField("starttime", starttime);
            _form.AddField("endtime", endtime);
            _form.AddField("time", time);
            _form.AddField("ave_win_rate", ave_win_rate);
            // Sweat is floored, so 7.9 is sent as 7.
            _form.AddField("sweat", Mathf.FloorToInt(selfsweat));
            // Id 3 routes the server reply to the result panel branch in handleMsg.
            StartCoroutine(SoketLoad(3, _form, StringSplicing(uphistory),headers));
      }

      #endregion

      private void LateUpdate()
      {
       // Counts matching time only while CheckBool is set.
       if (CheckBool) IntMatch += Time.deltaTime;
            // The space key sends an all-zero message to the local player.
            if (Input.GetKeyUp(KeyCode.Space)) self_Gameplayer.ReceiveMSG(0, 0, 0,0);
      }

      private void handleMsg(int id, string msg)
      {
            switch (id)
            {
                  //匹配对手或机器人情况
                  case -2:
                        GetInfoMsg(msg);
                        break;
                  case 0:
                        GetInfoMsg(msg);

                        // An empty match leaves Uid at 0, so matching is retried after one second;
                        // once a uid exists the timer stops and the host receives the opponent id.
                        if (Uid == 0)
                        {
                              Invoke("ConnectMatchingSoket", 1f);
                        }
                        else
                        {
                              CheckBool = false;
                              testuser = true;
                              UnityMessageManager.Instance.SendMessageToFlutter("OpperId:" + Uid);
                        }

                        break;

                  case 3:
                        Debug.Log("============游戏结束==========");
                        history = JsonMapper.ToObject<HistoryResult>(msg);
                        // The result comes from GameResult, set before the upload; the loser's
                        // side shows minus the stake, the winner's plus it, and a draw shows plus
                        // on both sides.
                        switch (result)
                        {
                              case MatchResult.lose:
                                    LosePanel.gameObject.SetActive(true);
                                    LosePanel.GetComponent<GameResultPanel>().ResultUI(selfinfo.name,selfDivNum,"-" + ticket,Mathf.FloorToInt(selfsweat),
                                          otherinfo.name,otherDivNum,"+" + ticket,Mathf.FloorToInt(othersweat));
                                    break;
                              case MatchResult.win:
                                    WinPanel.gameObject.SetActive(true);
                                    WinPanel.GetComponent<GameResultPanel>().ResultUI(selfinfo.name,selfDivNum,"+" + ticket,Mathf.FloorToInt(selfsweat),
                                          otherinfo.name,otherDivNum,"-" + ticket,Mathf.FloorToInt(othersweat));
                                    break;
                              case MatchResult.draw:
                                    DrawPanel.gameObject.SetActive(true);
                                    DrawPanel.GetComponent<GameResultPanel>().ResultUI(selfinfo.name,selfDivNum,"+" + ticket,Mathf.FloorToInt(selfsweat),
                                          otherinfo.name,otherDivNum,"+" + ticket,Mathf.FloorToInt(othersweat));
                                    break;
                        }

                        break;
            }
      }

      #region 游戏接口

      public void SetIntDivID(int id)
      {
            Debug.Log("ID台子为:" + id);
            // Scans every entry, so a step with no match sends nothing and duplicate steps send
            // once each.
            for (int i = 0; i < mydata.info.Length; i++)
            {
                  if (id == mydata.info[i].step)
                  {
                        ChangRandomDivID(mydata.info[i]);
                  }
            }
      }

      
      /// <summary>
      /// 接收自己目前的数据
      /// </summary>
      /// <param name="MSG"></param>
      public void selfInfo(string MSG)
      {
            if (selfinfo == null)
            {
                  selfinfo = new UserInfo();
            }
            // Field order is id, name, avatar, sex, cc, pow, bpm, money, timeStamp, JumpInfo,
            // JumpTime, roleStyleInfo; a short message throws on a missing index.
            string[] ParsingMSG = ParsingData(MSG);

            selfinfo.id = int.Parse(ParsingMSG[0]);
            selfinfo.name = ParsingMSG[1];
            selfinfo.avatar = ParsingMSG[2];
            selfinfo.sex = int.Parse(ParsingMSG[3]);
            selfinfo.cc = ParsingMSG[4];
            selfinfo.pow = int.Parse(ParsingMSG[5]);
            selfinfo.bpm = int.Parse(ParsingMSG[6]);
            // Negative power and heart rate are clamped to 0 before use.
            if (selfinfo.pow < 0)
            {
                  selfinfo.pow = 0;
            }

            if (selfinfo.bpm < 0)
            {
                  selfinfo.bpm = 0;
            }

            selfinfo.money = int.Parse(ParsingMSG[7]);
            selfinfo.timeStamp = long.Parse(ParsingMSG[8]);
            selfinfo.JumpInfo = ParsingMSG[9];
            selfinfo.JumpTime = float.Parse(ParsingMSG[10]);
            selfinfo.roleStyleInfo = ParsingMSG[11];

            // A pow of 300 adds 300/1000*5 = 1.5 sweat per message.
            selfsweat += selfinfo.pow / 1000f * 5f;
            selfcount += 1;
            if (selfflag)
            {
                  // selfcount is already at least 1 here, so the loading message goes out on the
                  // first message after selfflag is set.
                  if (selfcount >= 1)
                  {
                        MessageCenter.Instance.Send("MSG_Loading_Jump", new MessageData(0, selfinfo));
                        selfflag = false;
                  }
            }

            if (sendbool)
            {
                  // Live values reach the player only after InitGame has finished.
                  self_Gameplayer.ReceiveMSG(0, selfinfo.pow, selfinfo.bpm, 0);
            }
      }

      /// <summary>
      /// 收到当前对面的玩家数据
      /// </summary>
      /// <param name="MSG"></param>
      public void userInfo(string MSG)
      {
            if (otherinfo == null)
            {
                  otherinfo = new UserInfo();
            }

            string[] ParsingMSG = ParsingData(MSG);

            otherinfo.id = int.Parse(ParsingMSG[0]);
            otherinfo.name = ParsingMSG[1];
            otherinfo.avatar = ParsingMSG[2];
            otherinfo.sex = int.Parse(ParsingMSG[3]);
            otherinfo.cc = ParsingMSG[4];
            otherinfo.pow = int.Parse(ParsingMSG[5]);
            otherinfo.bpm = int.Parse(ParsingMSG[6]);
            if (otherinfo.pow < 0)
            {
                  otherinfo.pow = 0;
            }

            if (otherinfo.bpm < 0)
            {
                  otherinfo.bpm = 0;
            }

            otherinfo.money = int.Parse(ParsingMSG[7]);
            otherinfo.timeStamp = long.Parse(ParsingMSG[8]);
            otherinfo.JumpInfo = ParsingMSG[9];
            otherinfo.JumpTime = float.Parse(ParsingMSG[10]);
            otherinfo.roleStyleInfo = ParsingMSG[11];


            othersweat += otherinfo.pow / 1000f * 5f;
            othercount += 1;
            if (otherflag)
            {
                  if (othercount >= 1)
                  {
                        MessageCenter.Instance.Send("MSG_Loading_Jump", new MessageData(1, otherinfo));
                        otherflag = false;
                  }
            }

            // JumpInfo commands: "ChangDivNum.N" reports the opponent's platform count,
            // "ChangMSG.T" stops the opponent's jump with T, and any other non-empty text arms
            // isjump.
            if (otherinfo.JumpInfo != string.Empty)
            {
                  string[] parsingJumpData = Analysis(otherinfo.JumpInfo);

                  //台子部分
                  if (parsingJumpData[0] == "ChangDivNum")
                  {
                        // The UI message uses 1 for the opponent side.
                        otherDivNum = int.Parse(parsingJumpData[1]);
                        Debug.Log("收到对方目前跳跃的台子数量:" + otherDivNum + "当前自己的跳跃台子的数量:" + selfDivNum);
                        MessageCenter.Instance.Send("MSG_JumpChangDivUI", new MessageData(1, otherDivNum));
                        //如果对方的台子大于己方的，那么提示结算界面
                        if (otherDivNum > other_Div.DivObjList.Count - 1)
                        {
                              // The opponent wins once its count passes the last index, so with 20
                              // platforms a count of 20 ends the match.
                              Debug.Log("接收到对方获胜的结果");
                              GameResult();
                              UnityMessageManager.Instance.SendMessageToFlutter("OpperId:" + -1);
                              GameOver = false;
                              sendbool = false;
                        }
                  }
                  else if (parsingJumpData[0] == "ChangMSG")
                  {
                        if (isjump)
                        {
                              // Kept after use and passed with every later ReceiveMSG call.
                              Usertime = int.Parse(parsingJumpData[1]);
                              other_Gameplayer.StopJump(Usertime);
                              isjump = false;
                        }
                  }
                  else isjump = true;
            }

            if (sendbool)
            {
                  other_Gameplayer.ReceiveMSG(1, otherinfo.pow, otherinfo.bpm, Usertime);
            }

            // Timestamp and watchdog for TimeDetection; each message adds another pending check.
            lastTime = Time.timeSinceLevelLoad;
            Invoke("TimeDetection", 2f);
      }

      #endregion

      /// <summary>
      /// 测试管理器
      /// </summary>
      private void TestManager()
      {
            if (Testinfomsg == null)
            {
                  Testinfomsg = new UserInfo();
            }

            // Builds a fake self status string in the same twelve-field format and feeds it
            // through selfInfo once per second.
            Testinfomsg.id = 0;
            Testinfomsg.name = "艾欧尼亚";
            Testinfomsg.avatar = "https://avatar.example/default0.png";
            Testinfomsg.sex = 1;
            Testinfomsg.cc = "";
            Testinfomsg.pow = RandomMsg(300, 310);
            Testinfomsg.bpm = RandomMsg(210, 250);
            Testinfomsg.roleStyleInfo = Global.RandomRiderRoleStyleInfoStr(Testinfomsg.sex.ToString());
            Testinfomsg.money = 10000;
            Testinfomsg.timeStamp = 102856789;
            Testinfomsg.JumpInfo = "";
            Testinfomsg.JumpTime = 123;
            string msg = Testinfomsg.id + "#" + Testinfomsg.name +
                         "#" + Testinfomsg.avatar + "#" + Testinfomsg.sex + "#" + Testinfomsg.cc +
                         "#" + Testinfomsg.pow + "#" + Testinfomsg.bpm + "#" + Testinfomsg.money +
                         "#" + Testinfomsg.timeStamp + "#" + Testinfomsg.JumpInfo + "#" +
                         Testinfomsg.JumpTime + "#" + Testinfomsg.roleStyleInfo;
            selfInfo(msg);
            // A fake opponent with pow 140 to 289 is added only after a real player match has set
            // testuser.
            if (testuser)
            {
                  string robot = 1 + "#洛克萨斯#" + Testinfomsg.avatar + "#" + Testinfomsg.sex + "#" +
                               Testinfomsg.cc +
                               "#" + RandomMsg(140, 290) + "#" + Testinfomsg.bpm + "#" + Testinfomsg.money +
                               "#" + Testinfomsg.timeStamp + "#" + Testinfomsg.JumpInfo + "#" +
                               Testinfomsg.JumpTime + "#"+Testinfomsg.roleStyleInfo;
                  userInfo(robot);
            }

            Invoke("TestManager", 1f);
      }
      /// <summary>
      /// 随机数
      /// </summary>
      /// <param name="minmsg"></param>
      /// <param name="maxmsg"></param>
      /// <returns></returns>
      public int RandomMsg(int minmsg, int maxmsg)
      {
            // One generator serves every call, so calls close together still draw different values.
            return ran.Next(minmsg, maxmsg);
      }
}
