/// <summary>Road surface sent to Flutter as "SetRoadMode:MODE:STRENGTH"; 0 is the plain road.</summary>
public enum RoadMode { Normal, SpeedHump }

/// <summary>A ShakeTrigger's road stretch: its surface and shake strength.</summary>
[System.Serializable]
public struct RoadModeInfo
{
    public RoadMode roadMode;
    public int strength;
}
