/*
 * Keeps a scene-persistent singleton that owns both client sockets. A socketIndex from 1 to 4,
 * saved in PlayerPrefs and switchable with Ctrl+Shift plus F1–F4 or 1–4, picks one of four
 * login-server endpoints. StartLoginServerSocket opens the login socket, whose reply comes back
 * through SplitGameServerLoginInfo. That method fills gameServerLoginInfo and opens the
 * game-server socket. ResetSockets tears both sockets down when the index changes and when the
 * component is disabled.
 */
using Mars;
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class SocketManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and used by both socket classes to reach gameServerLoginInfo and
    /// SplitGameServerLoginInfo.
    /// </summary>
    public static SocketManager instance;

    #region 第三方后台登陆 链接习近设置信息
    public SocketPath loginServerInnerSimulatorTestSocketPath;
    public SocketPath loginServerInnerComputerTestSocketPath;
    public SocketPath loginServerOuterTestSocketPath;
    public SocketPath loginServerFormalSocketPath;
    #endregion


    /// <summary>
    /// Default used only when PlayerPrefs has no saved "socketIndex".
    /// </summary>
    [SerializeField]
    private int socketIndex = 1;

    private LoginServerSocket loginServerSocket;
    private GameServerSocket gameServerSocket;

    public GameServerLoginInfo gameServerLoginInfo;

    private void Awake()
    {

        instance = this;
        DontDestroyOnLoad(gameObject);
        this.Settings();
    }

    private void Settings()
    {
    }


    // Use this for initialization
    void Start()
    {
        Init();
    }

    private void Init()
    {
        InitSocketIndex();
    }
    // Update is called once per frame
    void Update()
    {
        this.InputHandle();
    }


    #region 设置socket ip 和端口信息（内网外网切换）
    /// <summary>
    /// 长按ctrl+shift，再按F1\F2\F3\F4或数字1\2\3\4：用于切换socket ip 和端口信息（1线上服务器，2外测服务器，3内网电脑测试服务器，4内网模拟器测试服务器）
    /// </summary>
    void InputHandle()
    {

        // Both modifiers must be held while one of the number or function keys goes down in this
        // frame. If several go down together, the first in the order 1, 2, 3, 4 wins.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift))
        {
            if (Input.GetKeyDown(KeyCode.F1) || Input.GetKeyDown(KeyCode.Alpha1))
            {
                SetSocketIndex(1);
            }
            else if (Input.GetKeyDown(KeyCode.F2) || Input.GetKeyDown(KeyCode.Alpha2))
            {
                SetSocketIndex(2);
            }
            else if (Input.GetKeyDown(KeyCode.F3) || Input.GetKeyDown(KeyCode.Alpha3))
            {
                SetSocketIndex(3);
            }
            else if (Input.GetKeyDown(KeyCode.F4) || Input.GetKeyDown(KeyCode.Alpha4))
            {
                SetSocketIndex(4);
            }
        }
    }

    private void InitSocketIndex()
    {
        // A saved value overrides the inspector value. Without one, SetSocketIndex stores the
        // default, which also resets the sockets and updates the UI text.
        if (PlayerPrefs.HasKey("socketIndex"))
        {
            socketIndex = PlayerPrefs.GetInt("socketIndex");
        }
        else
        {
            SetSocketIndex(socketIndex);
        }
    }

    /// <summary>
    /// ResetSockets runs first and sets uid to 0, so after a switch the link must be started again
    /// through StartLoginServerSocket.
    /// </summary>
    private void SetSocketIndex(int _socketIndex)
    {
        //socket设置发生变化 先暂时断开socket连接
        ResetSockets();
        socketIndex = _socketIndex;
        Tools.Log("socketIndex : " + socketIndex);
        PCUIManager.instance.UpdateServerIndexText(socketIndex);
        PlayerPrefs.SetInt("socketIndex", socketIndex);
    }
    #endregion

    #region Socket连接用到的IP和端口

    public void StartLoginServerSocket()
    {
        StartLoginServerSocket(GetSocketPath());
    }
    /// <summary>
    /// Index 1 is the formal endpoint, and any value outside 1–4 also falls back to it.
    /// </summary>
    public SocketPath GetSocketPath()
    {
        switch (socketIndex)
        {
            case 1:
                return loginServerFormalSocketPath;
            case 2:
                return loginServerOuterTestSocketPath;
            case 3:
                return loginServerInnerComputerTestSocketPath;
            case 4:
                return loginServerInnerSimulatorTestSocketPath;
            default:
                return loginServerFormalSocketPath;
        }
    }
    private void StartLoginServerSocket(SocketPath socketPath)
    {
        // Re-sends the password on an existing game socket. GameServerSocket.SendPassword ignores
        // the call until that socket has had its "200" reply.
        if (gameServerSocket != null && gameServerLoginInfo.secret != "")
        {
            gameServerSocket.SendPassword();
        }

        // The field is cleared only in ResetSockets, so after the login socket closes itself a
        // later call does not open a new one until ResetSockets runs.
        if (loginServerSocket == null)
        {
            loginServerSocket = new LoginServerSocket(socketPath.ip, socketPath.port, 1024);
        }
    }
    #endregion
    #region 解析JsonStrign
    /// <summary>
    /// 解析 gameServerLoginInfo的数据
    /// 按 @ 拆分，格式为：ip@port@name@secret
    /// </summary>
    /// <param name="msg">TCP/IP传回的字符串数据</param>
    public void SplitGameServerLoginInfo(string msg)
    {
        // The reply must split into exactly four fields. For example, "host@9000@n@s" gives ip
        // "host", port 9000, name "n" and secret "s". A non-numeric port makes int.Parse throw,
        // and the login socket's receive callback catches that and closes it.
        string[] gameServerLoginInfoStrings = Regex.Split(msg, "@", Global.regexOptions);
        if (gameServerLoginInfoStrings.Length != 4)
        {
            Tools.Log("SplitGameServerLoginInfo 拆分结构错误 ： gameServerLoginInfoStrings.Length != 4      :   " + msg);
            return;
        }
        gameServerLoginInfo.ip = gameServerLoginInfoStrings[0];
        gameServerLoginInfo.port = int.Parse(gameServerLoginInfoStrings[1]);
        gameServerLoginInfo.name = gameServerLoginInfoStrings[2];
        gameServerLoginInfo.secret = gameServerLoginInfoStrings[3];
        
        //成功拿到数据后，创建一个Socket连接GameServer
        gameServerSocket = new GameServerSocket(gameServerLoginInfo.ip, gameServerLoginInfo.port, 2048);
    }

    #endregion

    private void OnDisable()
    {
        ResetSockets();
    }

    /// <summary>
    /// Clears uid, then closes the login socket and, after sending the leave message, the game
    /// socket. Both fields are cleared so that they can be created again.
    /// </summary>
    public void ResetSockets()
    {

        #region 重连相关
        PCModeManager.instance.uid = 0;

        Debug.Log("000");
        if (loginServerSocket != null)
        {
            Debug.Log("111");
            loginServerSocket.CloseSocket();
            loginServerSocket = null;
        }

        if (gameServerSocket != null)
        {
            Debug.Log("222");
            gameServerSocket.ClientSend(ProtobufferManager.instance.EncodePc_Leave_Miracast());
            gameServerSocket.CloseSocket();
            gameServerSocket = null;
        }
        #endregion
    }

}
