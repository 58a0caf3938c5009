/*
 * Defines the server's room-list reply: a code and msg wrapper around rooms, each with entry gold,
 * robot amplitude and power settings, difficulty and sort order.
 */
using System.Collections.Generic;

/// <summary>
/// 对应服务器的协议表
/// </summary>
public class JumpRoomData
{
    public int code;
    public string msg;
    public List<RoomData> data;
}

public class RoomData
{
    public int room_id;
    public string room_name;
    public int min_gold;
    public int robot_amp_up;
    public int robot_amp_down;
    public int difficulty_degree;
    public int robot_first_ftp;
    public int robot_min_ftp;
    public int rate_promote;
    public int sort;
}
