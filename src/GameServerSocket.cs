/*
 * Runs the client side of the game-server link after the login server has supplied host, port,
 * name and secret. Progress is kept in the shared PCModeManager status. In Unconnet, the
 * uid@1@name@secret greeting sent on connect must be answered with a reply starting "200", which
 * lets SendPassword switch to Connected and send the protobuf password. In Connected only the
 * password verdict is read. After PassordVerifySuccess, each received chunk goes through a
 * reassembly path that rebuilds length-prefixed messages across chunks and hands each complete
 * body to MsgHandle. A background thread sends a numbered heartbeat every ten seconds while the
 * socket is connected.
 */
using Google.Protobuf;
using LitJson;
using Mars;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class GameServerSocket : SocketBase
{
    //当前解析出 消息体 的的协议type
    private int msgid;
    //消息体长度
    private int stringbufferLen;
    //心跳包索引，每10s发一次心跳包
    private int heartIndex = 0;
    // 存储要解析的消息体中上次没有读完的bytes数组
    private byte[] readBufTotal;
    //存储消息体中当前已经读取总长度  
    private int curreadBufSum;
    //将当前消息体是否读取完整
    private bool isFull;
    //是否已经具备发送密码的条件
    private bool isReadySendPassword = false;

    //标记现在是否需要读取头
    private bool isReadHand = true;

    public GameServerSocket(string ip, int port, int _readBuffCount) : base(ip, port, _readBuffCount)
    {
        // The base constructor has already begun the asynchronous connect, so this thread may
        // start before the link is up. As a background thread it does not keep the process alive,
        // and SocketBase.CloseThreads aborts it when the socket is closed.
        HeartbeatThread = new Thread(Heartbeat);
        HeartbeatThread.IsBackground = true;
        HeartbeatThread.Start();
    }

    /// <summary>
    /// 发送密码：
    /// 只有在收到连接成功的消息（返回码200）之后才会发送
    /// </summary>
    public void SendPassword()
    {
        // The flag is set only after a "200" reply in the Unconnet state.
        // SocketManager.StartLoginServerSocket can also call this method, and before that reply
        // the call does nothing.
        if (isReadySendPassword == false)
        {
            return;
        }
        // 到这里就LoginServer已经发的数据就成功了，就把连接状态设置为connnected
        PCModeManager.instance._GameServerSocketStatus = GameServerSocketStatus.Connected;
        //二进制序列化 protobuffer消息体(引用传递)
        byte[] passwordByte = ProtobufferManager.instance.EncodePassword(PCModeManager.instance.password);
        // The status has already been set to Connected, so a null encoding leaves the link waiting
        // for a password verdict that is never requested.
        if (passwordByte == null)
        {
            Tools.Log(this.ToString() + " 密码无效");
            return;
        }
        //组装需要发送的socket数据
        byte[] sendBytes = MsgBase.EncodeGameServerData((int)ServerType.MiracastPasswordCodeReq, passwordByte);
        //voidClientSend
        ClientSend(sendBytes);
    }

    /// <summary>
    /// 心跳包协议类型是 ServerType.Heartbeat , 每隔10s发送一次
    /// </summary>
    private void Heartbeat()
    {
        // Loops for the whole life of the thread. The ten-second sleep happens only while
        // connected, and heartIndex grows by one per beat, so the first beat carries 1.
        while (true)
        {
            if (socket != null)
            {
                if (socket.Connected)
                {
                    Thread.Sleep(10000);
                    heartIndex++;
                    //二进制序列化 protobuffer消息体(引用传递)
                    byte[] heartByte = ProtobufferManager.instance.EncodeHeartbeat(heartIndex);
                    //组装需要发送的socket数据
                    byte[] sendBytes = MsgBase.EncodeGameServerData((int)ServerType.toUP_HeartbeatReq, heartByte);
                    //voidClientSend
                    ClientSend(sendBytes);
                }
            }
        }
    }


    /// <summary>
    /// 客户端socket成功增加的方法
    /// </summary>
    protected override void OnConnectedHandle()
    {
        // 如果连接上GameServer，就发送userid
        ClientSend(PCModeManager.instance.uid + "@1@" + SocketManager.instance.gameServerLoginInfo.name + "@" + SocketManager.instance.gameServerLoginInfo.secret);
    }


    protected override void OnReciveHandle(byte[] buff, int count)
    {
        Tools.LogWarning(this.ToString() + "进入 OnReciveHandle ，_GameServerSocketStatus " + PCModeManager.instance._GameServerSocketStatus);
        // Each chunk is read according to the shared status. SendPassword and the password verdict
        // move it forward, and ReciveCallBack sets it back to Unconnet when the link ends.
        switch (PCModeManager.instance._GameServerSocketStatus)
        {
            case GameServerSocketStatus.Unconnet:
                {
                    // The handshake reply is plain text and only its first three characters are
                    // checked. A reply shorter than three characters makes Substring throw, and
                    // ReciveCallBack catches the exception and closes the socket.
                    string receiveMsg = MsgBase.DecodeStringByUtf8(buff);
                    Tools.Log(this.ToString() + " OnReciveHandle：" + PCModeManager.instance._GameServerSocketStatus + "  :  " + receiveMsg);
                    if (receiveMsg.Substring(0, 3) == "200")
                    {
                        isReadySendPassword = true;
                        SendPassword();
                    }
                    break;
                }

            case GameServerSocketStatus.Connected:
                {
                    //解析出 消息体
                    byte[] _buf = MsgBase.DecodeGameServerData(buff, count, ref msgid, ref stringbufferLen, ref isFull);
                    switch (msgid)
                    {
                        case (int)ServerType.MiracastPasswordCodeResp:
                            {
                                //解析密码是否验证通过
                                S2C.pc_enter_miracast_resp _passwordResp = ProtobufferManager.instance.DecodePasswordVerify(_buf);
                                // Result 1 means accepted. The status change sends later chunks
                                // through the reassembly branch below, while a refusal keeps the
                                // status at Connected.
                                if (_passwordResp.Result == 1)
                                {
                                    PCModeManager.instance._GameServerSocketStatus = GameServerSocketStatus.PassordVerifySuccess;
                                    PCUIManager.instance.SetPanelName(PanelName.SuccessPanel);
                                }
                                else
                                {
                                    Tools.Log(this.ToString() + " 密码验证失败 ， 失败原因 ： " + _passwordResp.Msg);
                                    PasswordManager.instance.SetPasswordInvalidVisble();
                                   
                                }
                                break;
                            }
                    }
                    break;
                }

            case GameServerSocketStatus.PassordVerifySuccess:
                {
                    Tools.LogWarning("开始解析 协议号 ： isReadHand : " + isReadHand);

                    //  存储 上一条消息体 没有处理玩的 bytes[] 数组身下的 多余的bytes[]
                    byte[] _rest = null;
                    //记录消息头中 ，消息体中需要 收到消息的字节数组的长度
                    int _restLen = 0;
                    // When isReadHand is true, the chunk begins with a header. When it is false, a
                    // body is still being collected in readBufTotal, which holds curreadBufSum of
                    // its stringbufferLen bytes.
                    if (isReadHand)
                    {

                        readBufTotal = null;
                        // Reads msgid and the body length from the header, plus as much of the
                        // body as the chunk holds. _restLen receives the number of bytes that
                        // follow the end of this message in the same chunk.
                        byte[] _buf = MsgBase.DecodeGameServerData(buff, count, ref msgid, ref stringbufferLen, ref isFull, ref _restLen);
                        Tools.LogWarning("收到GameServer 消息！ 协议号 ： " + msgid + " isFull: " + isFull + "     stringbufferLen: " + stringbufferLen + "  _buf.Length : " + _buf.Length);
                        //如果消息体解析完整
                        if (isFull)
                        {
                            MsgHandle(msgid, _buf);
                            if (_restLen > 0)  
                            {
                                // The next message starts right after this header and body, so
                                // with a 30-byte body the leftover is copied from offset 30 +
                                // HeadLength. The recursive call parses it as a new header because
                                // isReadHand is still true.
                                _rest = buff.Skip(stringbufferLen + MsgBase.HeadLength).Take(_restLen).ToArray();
                                this.OnReciveHandle(_rest, _restLen);
                            }
                        }
                        //否则将已读消息体中的bytes拷贝到 readBufTotal
                        else
                        {
                            // For a partial body, the bytes that arrived are kept and isReadHand
                            // is cleared, so the following chunks are appended to the body instead
                            // of being read as headers.
                            readBufTotal = new byte[_buf.Length];
                            Array.Copy(_buf, 0, readBufTotal, 0, _buf.Length);
                            isReadHand = false;
                            curreadBufSum = _buf.Length;
                        }
                    }
                    else
                    {
                        // A chunk may finish the body and also carry the start of the next
                        // message. Example: stringbufferLen 100, curreadBufSum 60 and count 50
                        // give _rtcount 40 to finish the body and _restLen 10 leftover bytes.
                        if ((curreadBufSum + count) > stringbufferLen)
                        {
                            int _rtcount = stringbufferLen - curreadBufSum;
                            _restLen = count - _rtcount;
                            Array.Resize(ref readBufTotal, stringbufferLen);
                            Array.Copy(buff, 0, readBufTotal, curreadBufSum, _rtcount);
                            _rest = buff.Skip(_rtcount).Take(_restLen).ToArray();
                            curreadBufSum = stringbufferLen;
                        }
                        else
                        {
                            // The chunk lies wholly inside the body, so the buffer grows by count
                            // and all count bytes are appended.
                            Array.Resize(ref readBufTotal, curreadBufSum + count);
                            Array.Copy(buff, 0, readBufTotal, curreadBufSum, count);
                            curreadBufSum += count;
                        }

                        // With the body complete, it is dispatched and a header is expected next.
                        // This has to happen before the leftover is processed so that the
                        // recursive call reads the leftover as a header.
                        if (curreadBufSum >= stringbufferLen)
                        {
                            MsgHandle(msgid, readBufTotal);
                            isReadHand = true;
                        }
                        if (_rest != null)
                        {
                            this.OnReciveHandle(_rest, _restLen);
                        }
                    }
                    break;
                }

        }


    }

    //消息处理方法
    private void MsgHandle(int _msgid, byte[] _readBufTotal)
    {
        Tools.Log(this.ToString() + " MsgHandle：enter!  _msgid : " + _msgid + "   _readBufTotal.Length :  " + _readBufTotal.Length);
        Tools.Log(PCModeManager.instance.loadSceneAsyncStatus);
        // Runs on the socket's receive-callback thread, once for each complete message body.
        switch (_msgid)
        {
            case (int)ServerType.toUP_Miracast_Data_Message:
                S2C.send_miracast_data_message _miracastData = ProtobufferManager.instance.DecodeMiracastData(_readBufTotal);

                // Miracast data drives scene loading. The first message picks the scene from
                // Assetid and starts an asynchronous load, messages that arrive while it loads are
                // dropped, and after LoadDone each message goes to GameManager if one exists.
                switch (PCModeManager.instance.loadSceneAsyncStatus)
                {

                    case LoadSceneAsyncStatus.Noload:
                        {
                            string _sceneName = GetSceneName(_miracastData.Assetid);
                            Tools.LogError(_miracastData.Assetid);
                            PCUIManager.instance.SetPanelName(PanelName.LoadingPanel, _sceneName);
                            PCModeManager.instance.loadSceneAsyncStatus = LoadSceneAsyncStatus.Loading;
                            LoadSceneAsyncController.instance.StartLoadSceneAsync(_sceneName);
                        }
                        break;
                    case LoadSceneAsyncStatus.Loading:
                        break;
                    case LoadSceneAsyncStatus.LoadDone:
                        if (GameManager.instance!= null)
                        {
                            Tools.Log(_miracastData.Assetid);
                            Tools.Log(_miracastData.Data);
                            GameManager.instance.Set_send_miracast_data_message(_miracastData);
                        }
                        break;
                }
                break;

            case (int)ServerType.MiracastQuitError:
                {
                    // Setting the status back to Noload makes the next data message start a new
                    // scene load, and the "PC_Void" scene is loaded now.
                    PCModeManager.instance.loadSceneAsyncStatus = LoadSceneAsyncStatus.Noload;
                    PCUIManager.instance.SetPanelName(PanelName.SuccessPanel);
                    LoadSceneAsyncController.instance.StartLoadScene("PC_Void");
                }
                break;
        }

    }

    /// <summary>
    /// Called on each completed receive. It must start the next BeginReceive itself, so an early
    /// return for a null or disconnected socket ends receiving on this link.
    /// </summary>
    protected override void ReciveCallBack(IAsyncResult asyncResult)
    {
        Tools.Log("------------------------------  GameServerSocket  -------------------------");
        Tools.Log(this.ToString() + " ReciveCallBack：enter!");
        try
        {
            Tools.Log(" 11111111  ");
            if (socket == null)
            {
                Tools.Log(this.ToString() + " socket == null");
                return;
            }
            if (!socket.Connected)
            {
                Tools.Log(this.ToString() + " !socket.Connected");
                return;
            }
            Tools.Log(" 22222222  ");
            var count = socket.EndReceive(asyncResult);
            Tools.LogError(count);
            if (count > 0)
            {
                Tools.Log(this.ToString() + " socket.RemoteEndPoint ：" + socket.RemoteEndPoint);
                this.OnReciveHandle(readBuff, count);
                // A fresh buffer is allocated for each receive, and the reassembly code copies
                // what it keeps into readBufTotal or into new arrays.
                readBuff = new byte[readBuffCount];
            }
            else
            {
                // Zero bytes: the server closed the connection.
                Tools.Log(this.ToString() + " closed by the server");
                // Resetting the shared status makes a new connection start again from the text
                // handshake.
                PCModeManager.instance._GameServerSocketStatus = GameServerSocketStatus.Unconnet;
                CloseSocket();
                return;
            }
            // buffcount starts at 0 in SocketBase, so each receive may fill up to readBuffCount
            // bytes.
            socket.BeginReceive(readBuff, buffcount, readBuffCount - buffcount, SocketFlags.None, ReciveCallBack, socket);
        }
        catch (Exception e)
        {
            Tools.Log(this.ToString() + " 链接出错 ： " + e.Message);
            PCModeManager.instance._GameServerSocketStatus = GameServerSocketStatus.Unconnet;
            CloseSocket();
        }
    }

    #region platform from 27.1

    /// <summary>
    /// Maps Assetid to a scene name: 1 and 2 give "Scenes2" and "Scenes1", 3 gives "Scenes_3", 4 to
    /// 9 give "Scenes" plus the number (5 gives "Scenes5"), and any other value gives null.
    /// </summary>
    private string GetSceneName(int Assetid)
    {
        switch (Assetid)
        {
            case 1:
                return "Scenes2";
            case 2:
                return "Scenes1";
            case 3:
                return "Scenes_3";
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                return "Scenes" + Assetid;
            default:
                return null;
        }
    }

    #endregion
}
