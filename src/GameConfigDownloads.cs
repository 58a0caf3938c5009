/*
 * Response holding a status code, message and GameDate entries.
 */
using System.Collections.Generic;

public class GameConfigDownloads
{
    public int code;
    public string msg;
    public List<GameDate> data;
}
