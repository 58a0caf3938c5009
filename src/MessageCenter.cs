/*
 * Provides an in-process publish and subscribe hub keyed by string names. Components register
 * handlers under a name from MessageName, and other code calls Send with a MessageData payload.
 * Every handler registered for that name then runs at once on the caller's thread. MessageData is
 * a loose bag of fields: each message decides which fields it fills, and the jump handlers read
 * valueInt as the rider side and twoInt and thirdInt as values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 消息类型的结构
/// </summary>
public class MessageData
{
    public bool valueBool;
    public int valueInt;
    public int twoInt;
    public int thirdInt;
    public float valueFloat;
    public GameObject valueobj;
    public Vector3 valueoffset;
    public Date_mes valueDate;
    public PlayerType playerType;
    public EnemyType enemyType;
    public UserInfo valueInfo;
    public MessageData(bool value)
    {
        valueBool = value;
    }
    public MessageData()
    {
    }
    /// <summary>
    /// Used for two-value messages, such as a rider side with a step or a target power.
    /// </summary>
    public MessageData(int id, int ran)
    {
        valueInt = id;
        twoInt = ran;
    }
    /// <summary>
    /// Carries side, power and heart rate for MSG_JumpChangDataUI, in the order Jump_Panel reads
    /// them.
    /// </summary>
    public MessageData(int id, int ran, int _third)
    {
        valueInt = id;
        twoInt = ran;
        thirdInt = _third;
    }
    public MessageData(bool value, EnemyType enemy)
    {
        valueBool = value;
        enemyType = enemy;
    }
    /// <summary>
    /// Carries side and rider details, read by the jump loading screen and by InitUIData.
    /// </summary>
    public MessageData(int id, UserInfo info)
    {
        valueInt = id;
        valueInfo = info;
    }
    public MessageData(int value)
    {
        valueInt = value;
    }
    public MessageData(float value)
    {
        valueFloat = value;
    }
    public MessageData(Vector3 value)
    {
        valueoffset = value;
    }
    public MessageData(GameObject obj, int type)
    {
        valueobj = obj;
        valueInt = type;
    }
    public MessageData(int id, Date_mes date)
    {
        valueInt = id;
        valueDate = date;
    }

    public MessageData(PlayerType playerType, float num)
    {
        this.playerType = playerType;
        valueFloat = num;
    }
}
//给消息固定一个名字，省的之后自己写错  
public class MessageName
{
    //对各个系统传递消息的名字
	public const string MSG_Move = "Move";
	/// <summary>
	/// Handlers are looked up by string value, so every value here must stay distinct; two names
	/// with the same string would share their handlers.
	/// </summary>
	public const string MSG_ChangeCam = "ChangeCam";
    public const string MSG_QiQiuChange = "QiQiuChange";
    public const string MSG_Win = "Win";
    public const string MSG_Competition = "Competition";
    public const string MSG_Close = "Close";
    public const string MSG_WinTime = "WinTime";
    public const string MSG_Date = "Date";
    public const string MSG_Flutter_Self = "Flutter_Self";
    public const string MSG_Flutter_Other = "Flutter_Other";
    public const string MSG_Sleep = "Sleep";
    public const string MSG_PlayBtn = "MSG_PlayBtn";
    public const string MSG_UITimeChang = "MSG_UITimeChang";
    public const string MSG_Loading_Tug = "Loading_Tug";
    
    public const string MSG_ChangClothes = "ChangClothes";
    public const string MSG_EnemyEscape = "MSG_EnemyEscape";
    public const string MSG_GameState = "MSG_GameState";
    public const string MSG_EnemyHit = "MSG_EnemyHit";
    public const string MSG_Reset = "MSG_Reset";
    public const string MSG_GetPow = "MSG_GetPow";
    public const string MSG_CloseFlag = "MSG_CloseFlag";
    public const string MSG_ChangLaser = "MSG_ChangLaser";
    public const string MSG_PropNum = "MSG_PropNum";
    public const string MSG_Model = "MSG_Model";
    public const string MSG_Battery = "MSG_Battery";

    public const string MSG_RandomDivPow = "MSG_RandomDivPow";
    public const string MSG_Loading_Jump = "MSG_Loading_Jump";
    public const string MSG_JumpDataUI = "MSG_JumpDataUI";
    public const string MSG_JumpChangDataUI = "MSG_JumpChangDataUI";
    public const string MSG_JumpChangDivUI = "MSG_JumpChangDivUI";
}
/// <summary>
/// 消息类型管理类（核心类）
/// </summary>
public class MessageCenter
{
    private static MessageCenter instance;  //本类的单例
    /// <summary>
    /// Created lazily on first access; the single instance is then kept in the static field.
    /// </summary>
    public static MessageCenter Instance   //单例的放松法方法
    {
        get
        {
            if (instance == null)//如果没有实例化一个消息类，就返回一个新的消息类，这种消息方法类方法，以后可以直接拿来用
                instance = new MessageCenter();
            return instance;
        }
    }
    private MessageCenter()
    {
        InitData();
    }
    //消息的事件，既消息的名字和消息类型的键值对
    Dictionary<string, Action<MessageData>> dictionaryMessage;
    /// <summary>
    /// 消息中心的数据初始化方法，初始化键值对
    /// </summary>
    private void InitData()
    {
        dictionaryMessage = new Dictionary<string, Action<MessageData>>();
    }
    /// <summary>
    /// 给某事件注册方法
    /// </summary>
    /// <param name="key">事件的名字</param>
    /// <param name="action">事件为这个key添加的方法</param>
    public void Register(string key, Action<MessageData> action)
    {
        //判断键值对里有没有这个key，如果没有的话在字典里添加个这个key的匹配的值
        if (!dictionaryMessage.ContainsKey(key))
        {
            // A null entry is added first so the += below has a key to combine onto; registering
            // the same handler twice makes it run twice per Send.
            dictionaryMessage.Add(key, null);
        }
        //然后添加事件，将这个事件添加到这个为这个key监听的事件内
        dictionaryMessage[key] += action;
    }
    /// <summary>
    /// 移除对一个事件的方法
    /// </summary>
    /// <param name="key">事件名</param>
    /// <param name="action">事件方法</param>
    public void Remove(string key, Action<MessageData> action)
    {
        // Removing a handler that was never added does nothing; removing the last one leaves the
        // key mapped to null, which Send treats as having no listeners.
        if (dictionaryMessage.ContainsKey(key) && dictionaryMessage[key] != null)
        {
            dictionaryMessage[key] -= action;
        }
    }

    /// <summary>
    /// 根据key触发一次事件
    /// </summary>
    /// <param name="key">事件对应的名字</param>
    /// <param name="data">触发事件携带的数据</param>
    public void Send(string key, MessageData data = null)
    {
        // Sending a name with no listeners does nothing. Handlers run in registration order before
        // Send returns; the default null payload suits only handlers that ignore it, since the
        // jump handlers read its fields.
        if (dictionaryMessage.ContainsKey(key) && dictionaryMessage[key] != null)
        {
            dictionaryMessage[key](data);
        }
    }

    public void Clear() 
    {
        // Drops every handler, including those of objects still alive; their later Remove calls
        // find no key and do nothing.
        dictionaryMessage.Clear();
    }
}
