/// <summary>Orientation of a recording: 0 landscape, 1 portrait.</summary>
public enum ScreenDirection { Landscape = 0, Portrait }

/// <summary>
/// Body codes, in the index order DressUpController.GetBodyTypeIndex reads them: 健硕, 标准, 精瘦, 肥胖.
/// </summary>
public enum CharacterBodyType { js, zb, jp, fp }

/// <summary>
/// The server build (FormalServer) and the PC mode game server's protocol ids, sent and read as int.
/// </summary>
public enum ServerType
{
    FormalServer,
    MiracastPasswordCodeReq = 1,
    MiracastPasswordCodeResp,
    toUP_HeartbeatReq,
    toUP_Miracast_Data_Message,
    MiracastQuitError,
}
