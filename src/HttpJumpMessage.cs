/*
 * Defines the JSON reply shapes for starting a jump match. Each reply is a code and msg wrapper
 * around a match with its room, the player's own per-step start power and the opponent's. Robot
 * entries also carry a win rate, and OneMatch returns only a match id.
 */
using Newtonsoft.Json;

/// <summary>
/// 对应服务器的协议表
/// </summary>
public class JumpRobotMatch
{
    public int code;
    public string msg;
    public MatchData data;
}
public class MatchData
{
    public int match_id;
    public int room_id;
    public SelfMSG my;
    public JumpOpper opper;
    public JumpRobot robot;
}
public class JumpRobot
{
    public RobotMSGInfo[] info;
}
public class JumpOpper
{
    public int uid;
    public MSGInfo[] info;
}
public class SelfMSG
{
    public MSGInfo[] info;
}

public class MSGInfo
{
    public int step;
    public int start_pow;
}
public class RobotMSGInfo
{
    public int step;
    public int start_pow;
    public int win_rate;
}
public class OneMatch
{
    public int code;
    public string msg;
    public OneMatchData data;
}
public class OneMatchData
{
    public int match_id;
}
