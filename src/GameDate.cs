/// <summary>
/// One entry with id, key, desc, file, version and uptime fields.
/// </summary>
public class GameDate
{
    public int id;
    public string key;
    public string desc;
    public string file;
    public string version;
    public int uptime;
}
