/// <summary>
/// Pairs an itemid with its itemnum; UserDate's data array holds these.
/// </summary>
[System.Serializable]
public class InitialDate
{
    public int itemid;
    public int itemnum;
}
