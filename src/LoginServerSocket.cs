/*
 * Makes a one-shot query to the login server. On connect it sends the uid as text. The first
 * non-empty reply is decoded from Base64 into an ip@port@name@secret string and handed to
 * SocketManager.SplitGameServerLoginInfo, which opens the game-server socket, and then this socket
 * closes itself.
 */
using LitJson;
using Mars;
using System;
using System.Net.Sockets;
using UnityEngine;

public class LoginServerSocket : SocketBase
{

    public LoginServerSocket(string ip, int port, int _readBuffCount) : base(ip, port, _readBuffCount)
    {
    }

    #region 外部调用函数
    #endregion

    #region 通讯相关函数

    /// <summary>
    /// A zero-byte read means the server closed the link, and any exception thrown during handling,
    /// including one from parsing the reply, closes the socket.
    /// </summary>
    protected override void ReciveCallBack(IAsyncResult asyncResult)
    {
        Tools.Log(this.ToString() + " ReciveCallBack：enter!");
        try
        {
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
            var count = socket.EndReceive(asyncResult);
            Tools.LogWarning(count);
            if (count > 0)
            {
                Tools.Log(this.ToString() + " socket.RemoteEndPoint ：" + socket.RemoteEndPoint);
                this.OnReciveHandle(readBuff, count);
                readBuff = new byte[readBuffCount];
            }
            else
            {
                // Zero bytes: the server closed the connection.
                Tools.Log(this.ToString() + " closed by the server");
                CloseSocket();
                return;
            }
            socket.BeginReceive(readBuff, buffcount, readBuffCount - buffcount, SocketFlags.None, ReciveCallBack, socket);
        }
        catch (Exception e)
        {
            Tools.Log(this.ToString() + " 链接出错 ： " + e.Message);
            CloseSocket();
        }
    }

    protected override void OnReciveHandle(byte[] buff, int count)
    {
        string strLoginServerJsonReceive = MsgBase.DecodeStringByBase64(buff);
        Tools.Log("OnReciveHandle：" + strLoginServerJsonReceive);

        SocketManager.instance.SplitGameServerLoginInfo(strLoginServerJsonReceive);
        // Only one reply is expected, so the connection is closed as soon as it has been used.
        CloseSocket();
    }


    protected override void OnConnectedHandle()
    {
        ClientSend(PCModeManager.instance.uid.ToString());
    }
    #endregion
}
