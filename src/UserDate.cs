/// <summary>
/// Response holding a status code, message and an InitialDate array.
/// </summary>
[System.Serializable]
public class UserDate
{
    public int code;
    public string msg;
    public InitialDate[] data;
}
