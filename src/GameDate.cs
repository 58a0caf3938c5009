public class GameDate
{
    public int id;
    public string key;
    public string desc;
    /// <summary>
    /// The @ prefix lets the field be named file as a plain identifier.
    /// </summary>
    public string @file;
    public string version;
    public int uptime;
}
