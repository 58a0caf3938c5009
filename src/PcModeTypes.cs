using System;

/// <summary>PC mode's game server connection: connected until logged in, then verified by the cast password.</summary>
public enum GameServerSocketStatus { Unconnet, Connected, PassordVerifySuccess }
/// <summary>The race scene of a cast: not loaded, loading, loaded (the cast data then feeds GameManager).</summary>
public enum LoadSceneAsyncStatus { Noload, Loading, LoadDone }
/// <summary>PCUIManager's panels, named as their GameObjects; Null shows none.</summary>
public enum PanelName { Null, VersionCheckerPanel, VersionUpgradePanel, PasswordPanel, SuccessPanel, LoadingPanel, QuitPanel }
public enum BGImageStatus { Null, Default, ScenePreview }
public enum VisbleStatus { Show, Hide }
public enum PasswordStatusMessageType { Idle, Invalid, Connecting, Null }

/// <summary>A login server endpoint (SocketManager's inspector values).</summary>
[Serializable]
public class SocketPath
{
    public string ip;
    public int port;
}

/// <summary>The game server the login server assigns: ip@port@name@secret.</summary>
[Serializable]
public class GameServerLoginInfo
{
    public string ip = "";
    public int port;
    public string name = "";
    public string secret = "";
}

/// <summary>The version check's answer: {"msg":"success","data":{"version":..,"description":..}}.</summary>
public class JsonData_VersionMessage
{
    public string msg;
    public VersionData data;

    public class VersionData
    {
        public string version;
        public string description;
    }
}
