namespace Assets.Scripts.Parameter
{
    /// <summary>
    /// One slope segment of the lap, ending at distance (m): its length, angle (degrees, uphill
    /// positive), climb on it and climb from the start of the lap to its end.
    /// </summary>
    [System.Serializable]
    public struct SlopeInfo
    {
        public float distance;
        public float deltaDistance;
        public float angle;
        public float curslope;
        public float totalSlope;
    }
}
