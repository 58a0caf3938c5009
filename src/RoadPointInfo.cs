using UnityEngine;

namespace Assets.Scripts.Map
{
    /// <summary>
    /// A waypoint of the road under the path root: its index, pose, whole metres from the start and
    /// from the previous point (point 0 holds the closing leg from the last point).
    /// </summary>
    [System.Serializable]
    public struct RoadPointInfo
    {
        public int index;
        public Vector3 position;
        public Quaternion rotation;
        public int distance;
        public int distanceFromLastPoint;
    }
}
