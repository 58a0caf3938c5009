/// <summary>
/// Enums shared across scenes. ExerciseType and Diraction moved here from VideoPlayerBase.cs; the
/// values added later keep the existing numbering.
/// </summary>
public enum ExerciseType { None, Hearthstone, Running, Rowing, Rope_skipping, Training, Cycling, Cycling100, Riding }
public enum Diraction { None, Left, Right, CheckArea, Backward, Center }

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
