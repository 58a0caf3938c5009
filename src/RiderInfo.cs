namespace Assets.Scripts.Parameter
{
    /// <summary>
    /// One rider record of Flutter's feed (GameManager.UpdateRidersInfo), in the order
    /// na#id#di#se#cc#sp#isSwing#pow#sweat#ti#rpm#tag#[style]; di in metres once parsed.
    /// deltaDistance is the test feed's step per push (km).
    /// </summary>
    public struct RiderInfo
    {
        public string na;
        public string id;
        public float di;
        public string se;
        public string cc;
        public int sp;
        public string isSwing;
        public int pow;
        public int sweat;
        public int ti;
        public int rpm;
        public string tag;
        public string roleStyleInfo;
        public float deltaDistance;
    }

    /// <summary>
    /// One runner record of Flutter's feed (GameManager.UpdateRunnersInfo), in the order
    /// na#id#di#se#cc#sp#sweat#ti#runType#tag#bodyType#topID#topColorID#bottomID#bottomColorID#hairID#hairColorID#socksID#shoesID.
    /// </summary>
    public struct RunnerInfo
    {
        public string na;
        public string id;
        public float di;
        public string se;
        public string cc;
        public int sp;
        public int sweat;
        public int ti;
        public int runType;
        public string tag;
        public string bodyType;
        public string topID;
        public string topColorID;
        public string bottomID;
        public string bottomColorID;
        public string hairID;
        public string hairColorID;
        public string socksID;
        public string shoesID;
        public float deltaDistance;
    }
}
