// Stand-in for Simple Waypoint System's splineMove: walks its transform along a PathManager's waypoints with a DOTween tween.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public enum TimeValue { speed = 1 }
        public enum LoopType { none, loop, pingPong }

        public PathManager pathContainer;
        /// <summary>Start moving in Start.</summary>
        public bool onStart;
        /// <summary>Walk from the current position to the path's first point instead of jumping there.</summary>
        public bool moveToPath;
        /// <summary>Walk the waypoints in reverse order.</summary>
        public bool reverse;
        /// <summary>Walk on from the last waypoint back to the first.</summary>
        public bool closeLoop;
        /// <summary>Index (in walking order) of the last waypoint passed.</summary>
        public int currentPoint;
        /// <summary>Whether <see cref="speed"/> is the whole walk's time or units per second.</summary>
        public TimeValue timeValue = TimeValue.speed;
        public float speed = 5f;
        public Ease easeType = Ease.Linear;
        public LoopType loopType = LoopType.none;
        /// <summary>Linear walks straight between waypoints; CatmullRom walks a smooth curve through them.</summary>
        public PathType pathType = PathType.Linear;
        /// <summary>Full3D turns the transform to face along the path; Ignore leaves its rotation alone.</summary>
        public PathMode pathMode = PathMode.Full3D;

        [System.NonSerialized] Tweener moveTween;
        /// <summary>The movement: its full position is the walk's time (the distance walked when speed-based at speed 1).</summary>
        public Tweener tween
        {
            get => moveTween ??= new Tweener(null, null, 0f);   // an idle tween until StartMove
            set => moveTween = value;
        }

        Vector3[] points;      // walked polyline
        float[] distances;     // distance along the polyline at each point
        int[] pointWaypoint;   // walking-order waypoint index each point lies on or after

        void Start()
        {
            if (onStart) StartMove();
        }

        void OnDestroy()
        {
            if (moveTween != null) moveTween.Kill();
        }

        /// <summary>Builds the walk along pathContainer and starts it from the first waypoint.</summary>
        public void StartMove()
        {
            if (pathContainer == null)
            {
                Debug.LogWarning(name + " has no path! Please set Path Container.");
                return;
            }
            CancelInvoke(nameof(Resume));
            if (moveTween != null) moveTween.Kill();
            BuildPath();
            float length = distances[distances.Length - 1];
            float duration = timeValue == TimeValue.speed ? (speed > 0f ? length / speed : 0f) : speed;
            currentPoint = 0;
            moveTween = DOTween.To(() => 0f, PlaceAt, length, duration)
                .SetEase(easeType).SetAutoKill(false).SetTarget(this).OnComplete(ReachedEnd);
            PlaceAt(0f);
        }

        void BuildPath()
        {
            var waypoints = new List<Vector3>(pathContainer.GetPathPoints());
            if (reverse) waypoints.Reverse();
            if ((closeLoop || pathContainer.isClosed) && waypoints.Count > 1) waypoints.Add(waypoints[0]);
            int firstWaypoint = 0;
            if (moveToPath && waypoints.Count > 0 && transform.position != waypoints[0])
            {
                waypoints.Insert(0, transform.position);
                firstWaypoint = -1;
            }

            var pts = new List<Vector3>();
            var owners = new List<int>();
            const int steps = 10;
            for (int i = 0; i < waypoints.Count; i++)
            {
                pts.Add(waypoints[i]);
                owners.Add(Mathf.Max(0, i + firstWaypoint));
                if (pathType != PathType.CatmullRom || i == waypoints.Count - 1) continue;
                Vector3 p0 = waypoints[Mathf.Max(i - 1, 0)], p1 = waypoints[i], p2 = waypoints[i + 1];
                Vector3 p3 = waypoints[Mathf.Min(i + 2, waypoints.Count - 1)];
                for (int s = 1; s < steps; s++)
                {
                    pts.Add(CatmullRom(p0, p1, p2, p3, s / (float)steps));
                    owners.Add(Mathf.Max(0, i + firstWaypoint));
                }
            }
            points = pts.ToArray();
            pointWaypoint = owners.ToArray();
            distances = new float[points.Length];
            for (int i = 1; i < points.Length; i++)
                distances[i] = distances[i - 1] + Vector3.Distance(points[i - 1], points[i]);
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t)
                           + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
        }

        /// <summary>Puts the transform <paramref name="distance"/> along the path, facing along it.</summary>
        void PlaceAt(float distance)
        {
            if (points == null || points.Length == 0) return;
            int i = 0;
            while (i < points.Length - 2 && distances[i + 1] <= distance) i++;
            if (points.Length == 1)
            {
                transform.position = points[0];
                currentPoint = 0;
                return;
            }
            float segment = distances[i + 1] - distances[i];
            float f = segment > 0f ? Mathf.Clamp01((distance - distances[i]) / segment) : 1f;
            transform.position = Vector3.Lerp(points[i], points[i + 1], f);
            int passed = f >= 1f ? i + 1 : i;
            int count = pathContainer ? pathContainer.waypoints.Length : points.Length;
            currentPoint = count > 0 ? pointWaypoint[passed] % count : 0;
            Vector3 direction = points[i + 1] - points[i];
            if (pathMode != PathMode.Ignore && direction.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(direction.normalized, Vector3.up);
        }

        void ReachedEnd()
        {
            switch (loopType)
            {
                case LoopType.loop:
                    moveTween.Restart();
                    break;
                case LoopType.pingPong:
                    reverse = !reverse;
                    bool toPath = moveToPath;
                    moveToPath = false;
                    float timeScale = moveTween.timeScale;
                    StartMove();
                    moveTween.timeScale = timeScale;
                    moveToPath = toPath;
                    break;
            }
        }

        /// <summary>Pauses the walk; resumes it after <paramref name="seconds"/> when more than 0.</summary>
        public void Pause(float seconds = 0f)
        {
            CancelInvoke(nameof(Resume));
            tween.Pause();
            if (seconds > 0f) Invoke(nameof(Resume), seconds);
        }

        public void Resume()
        {
            CancelInvoke(nameof(Resume));
            tween.Play();
        }
    }
}
