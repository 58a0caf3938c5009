// Stand-in for Simple Waypoint System's PathManager and PathRenderer: a path of waypoint transforms and its line.
using UnityEngine;

namespace SWS
{
    /// <summary>A path through waypoint transforms, in order.</summary>
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
        /// <summary>The path runs on from its last waypoint back to its first.</summary>
        public bool isClosed;

        void Awake()
        {
            // A path set up without a waypoint list takes its children, in order.
            if ((waypoints == null || waypoints.Length == 0) && transform.childCount > 0)
            {
                waypoints = new Transform[transform.childCount];
                for (int i = 0; i < waypoints.Length; i++) waypoints[i] = transform.GetChild(i);
            }
        }

        /// <summary>The waypoint at <paramref name="index"/>.</summary>
        public Transform GetWaypoint(int index)
        {
            return waypoints[index];
        }

        /// <summary>Waypoint positions, in world space or local to their parents.</summary>
        public Vector3[] GetPathPoints(bool local = false)
        {
            var points = new Vector3[waypoints.Length];
            for (int i = 0; i < points.Length; i++)
                points[i] = local ? waypoints[i].localPosition : waypoints[i].position;
            return points;
        }

        /// <summary>Makes the given transforms this path's waypoints, kept in place under this object.</summary>
        public void Create(Transform[] waypoints, bool isClosed = false)
        {
            foreach (var wp in waypoints) wp.SetParent(transform, true);
            this.waypoints = waypoints;
            this.isClosed = isClosed;
            var renderer = GetComponent<PathRenderer>();
            if (renderer) renderer.Draw();
        }
    }

    /// <summary>Shows the path of the PathManager on the same object through a LineRenderer.</summary>
    public class PathRenderer : MonoBehaviour
    {
        public bool onUpdate;
        LineRenderer line;

        void Awake()
        {
            line = GetComponent<LineRenderer>();
            if (!line) line = gameObject.AddComponent<LineRenderer>();
        }

        void Start() => Draw();

        void Update()
        {
            if (onUpdate) Draw();
        }

        public void Draw()
        {
            var path = GetComponent<PathManager>();
            if (!path || !line) return;
            var points = path.GetPathPoints();
            if (path.isClosed && points.Length > 1)
            {
                System.Array.Resize(ref points, points.Length + 1);
                points[points.Length - 1] = points[0];
            }
            line.positionCount = points.Length;
            line.SetPositions(points);
        }
    }
}
