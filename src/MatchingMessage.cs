/// <summary>
/// Data shapes for server replies about matching, match history and user details; each reply wraps
/// a code, a msg and a data object. A match with a robot carries robot power settings, while the
/// no-robot variant lists robots as strings.
/// </summary>
public class MatchingMessageNoRobot
{
    public int code;
    public string msg;
    public MatchingDataNoRobot data;
}
public class MatchingDataNoRobot
{
    public int match_id;
    public int room_id;
    public OpperData opper;
    public string[] robot;
}
public class HistoryResult
{
    public int code;
    public string msg;
    public History data;
}

public class MatchingMessage
{
    public int code;
    public string msg;
    public MatchingData data;
}
public class MatchingData
{
    public int match_id;
    public int room_id;
    public OpperData opper;
    public Robot robot;
}
public class Robot
{
    public int robot_ftp;
    public int robot_amp_up;
    public int robot_amp_down;
}
public class OpperData
{
    public int uid;
    public int min_ftp;
    public int max_ftp;
    public int ave_ftp;
}
/// <summary>
/// UserInfo travels in MessageData.valueInfo. For a robot opponent, avatar is a Resources path;
/// negative pow or bpm shows as a red dash, and sex 0 selects the male pictures.
/// </summary>
public class UserInfo
{
    public string name;
    public int id;
    public string avatar;
    public int sex;
    public string cc;
    public int pow;
    public int bpm;
    public int money;
    public long timeStamp;
    public string JumpInfo;
    public float JumpTime;
    public string roleStyleInfo;
}

public class History
{
    public int new_level;
    public int gold;
    public HisMsg source;
}

public class HisMsg 
{
    public int gold;
    public int diamond;
}
