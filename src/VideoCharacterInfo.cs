/// <summary>
/// One character of the video mode's feed (GameManagerForVideoModel.VideoPeopleInfo), in the order
/// na#cc#se#sport#pow#rpm#isSwing#sp#x#midx#outsetY#di#visible distance#last delta#delta#tag#clothes.
/// deltaDistance is the test feed's step per push.
/// </summary>
public struct VideoCharacterInfo
{
    public string na;
    public string cc;
    public string se;
    public string sport;
    public int pow;
    public int rpm;
    public string isSwing;
    public float sp;
    public int x;
    public int midx;
    public int outsetY;
    public float di;
    public float _visible_distance;
    public float lastDeltaDistanceWithPlayer;
    public float deltaDistanceWithPlayer;
    public string tag;
    public string clothesDataList;
    public float deltaDistance;
}
