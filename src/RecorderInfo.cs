using System;

/// <summary>
/// One recorded highlight of a race, kept in Global.RecorderInfoList and sent to Flutter as JSON
/// (LitJson); id -1 means not yet in the list.
/// </summary>
[Serializable]
public class RecorderInfo
{
    public int id;
    public double score;
    public double x;
    public double y;
    public double z;
    public bool isStart;
    public bool isEnd;
    public bool isNight;
    public bool hasFish;
    public bool hasAirship;
    public CharactersInfo[] updateCharactersInfos;
}

/// <summary>One pushed characters message recorded for playback: which race block and its text.</summary>
[Serializable]
public struct CharactersInfo
{
    public ExerciseType exerciseType;
    public string info;
}
