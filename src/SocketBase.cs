/*
 * Gives a TCP client its shared connect, send and close steps. The constructor stores the
 * receive-buffer size and starts an asynchronous connect at once. When the connect completes, the
 * subclass sends its greeting in OnConnectedHandle, and then the first receive is started with the
 * subclass's ReciveCallBack, which must re-arm each later receive. CloseSocket and Disconnect also
 * stop the heartbeat thread a subclass may have started.
 */
using Mars;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Net.Sockets;
using UnityEngine;

public abstract class SocketBase
{
    /// <summary>
    /// socket对象
    /// </summary>
    protected Socket socket;
    /// <summary>
    /// Size of each receive buffer, and so the most bytes a single receive can deliver.
    /// </summary>
    protected int readBuffCount;
    /// <summary>
    /// 接收缓冲区
    /// </summary>
    protected byte[] readBuff;
    /// <summary>
    /// 缓冲区字节数
    /// </summary>
    protected int buffcount;
    /// <summary>
    /// 包数
    /// </summary>
    private int msgCount;
    /// <summary>
    /// 消息列表
    /// </summary>
    private List<MsgBase> msgList;
    /// <summary>
    /// 消息队列
    /// </summary>
    protected Queue<byte[]> readBufQueue;

    ////心跳线程
    protected Thread HeartbeatThread;

    protected abstract void OnConnectedHandle();
    /// <summary>
    /// 接收数据回调
    /// </summary>
    /// <param name="asyncResult"></param>
    protected abstract void ReciveCallBack(IAsyncResult asyncResult);
    protected abstract void OnReciveHandle(byte[] buff, int count);
    /// <summary>
    /// readBuffCount has to be set before InitClient, because the connect callback uses it. The
    /// connect starts before any subclass constructor body runs.
    /// </summary>
    public SocketBase(string ip, int port, int _readBuffCount)
    {
        msgCount = 0;
        buffcount = 0;
        msgList = new List<MsgBase>();
        readBufQueue= new Queue<byte[]>();
        readBuffCount = _readBuffCount;
        this.InitClient(ip, port);
    }

    #region 外部调用函数
    /// <summary>
    /// 初始化client
    /// </summary>
    /// <param name="ip"></param>
    /// <param name="port"></param>
    public void InitClient(string ip, int port)
    {
        Tools.Log("InitClient：" + ip + ":" + port);
        //socket
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        socket.BeginConnect(ip, port, ConnectCallBack, socket);

    }


    /// <summary>
    /// On failure only a SocketException is caught and logged. No receive is started then, and
    /// nothing retries the connect.
    /// </summary>
    private void ConnectCallBack(IAsyncResult asyncResult)
    {
        Tools.Log("ConnectCallBack enter!");
        try
        {
            Tools.Log("ConnectCallBack OK!");
            Socket socket = asyncResult.AsyncState as Socket;
            socket.EndConnect(asyncResult);
            // The greeting is sent before readBuff is allocated and the first receive is started.
            OnConnectedHandle();

            readBuff = new byte[readBuffCount];
            socket.BeginReceive(readBuff, buffcount, readBuffCount - buffcount, SocketFlags.None, ReciveCallBack, socket);

        }
        catch (SocketException ex)
        {
            Tools.Log("连接失败：" + ex);
        }
    }

    public void ClientSend(string msg)
    {
        Tools.Log("ClientSend：" + (msg == null ? 0 : msg.Length));
        this.ClientSend(MsgBase.EncodeString(msg));
    }

    public void ClientSend(byte[] data)
    {
        try
        {
            // A blocking send. Failures are only logged, so callers are never told that the data
            // was not sent.
            socket.Send(data);
        }
        catch (System.Exception ex)
        {
            Tools.Log("ClientSend 失败：" + ex.Message);
        }
    }


    public void Disconnect()
    {
        CloseThreads();
        if (socket == null)
        {
            return;
        }
        if (!socket.Connected)
        {
            return;
        }
        // Disconnects without allowing the socket to be reused, but keeps the socket object in the
        // field.
        socket.Disconnect(false);
    }

    // The receive callback closes the socket on its own thread when the link ends; one close at a time.
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void CloseSocket()
    {
        CloseThreads();
        if (socket == null)
        {
            Tools.Log(this + "~~~~~~~~~~~~~~~~~~~~~~：aaaaaa");
            return;
        }
        // A socket that is not connected is closed, but the field keeps pointing to it.
        if (!socket.Connected)
        {
            Tools.Log(this + "~~~~~~~~~~~~~~~~~~~~~~：bbbbbbb");
            socket.Close();
            return;
        }
        try
        {
            Tools.Log(this + "~~~~~~~~~~~~~~~~~~~~~~：cccccc");
            // Both directions are shut down before closing, and the field is cleared, so later
            // sends on this object fail inside ClientSend.
            socket.Shutdown(SocketShutdown.Both);
            socket.Close();
            socket = null;
        }
        catch (Exception ex)
        {
            Tools.Log(this + "~~~~~~~~~~~~~~~~~~~~~~：" + ex.Message);
        }
    }
    #endregion
    #region 内部函数
    /// <summary>
    /// The thread is aborted and the field cleared only while the thread is alive. A finished
    /// thread stays referenced.
    /// </summary>
    private void CloseThreads()
    {
        if (HeartbeatThread != null)
        {
            if (HeartbeatThread.IsAlive)
            {
                HeartbeatThread.Abort();
                HeartbeatThread = null;
            }
        }
    }
    #endregion

    #region 通讯相关函数



    #endregion
}
