// Part of the engine stand-in: Input (keys, mouse, one finger) fed by the host; Down/Up flags last exactly one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Buffers host events in a locked queue and applies them in BeginFrame, at most one per key
    /// (or per finger) per frame, so Down and Up sets hold for exactly one frame. Unlike Unity, it
    /// tracks a single finger with fingerId 0.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly List<(string key, Action apply)> s_Queue = new List<(string, Action)>(); // host events, applied at frame start
        static readonly object s_Gate = new object();
        static Vector3 s_Mouse, s_MouseBefore, s_MouseDelta;
        static Vector2 s_Scroll;
        static Touch? s_Touch;

        internal static void Reset()
        {
            lock (s_Gate) s_Queue.Clear();
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear();
            s_Mouse = s_MouseBefore = s_MouseDelta = Vector3.zero; s_Scroll = Vector2.zero; s_Touch = null;
        }

        // ---- host feed (queued; applied when the next frame starts) ----
        internal static void Enqueue(string key, Action apply) { lock (s_Gate) s_Queue.Add((key, apply)); }
        internal static void KeyDown(KeyCode k) => Enqueue(k.ToString(), () => { if (s_Held.Add(k)) s_Down.Add(k); });
        internal static void KeyUp(KeyCode k) => Enqueue(k.ToString(), () => { if (s_Held.Remove(k)) s_Up.Add(k); });
        internal static void FingerDown(Vector2 p) => Enqueue("finger", () =>
        {
            s_Touch = new Touch { fingerId = 0, position = p, rawPosition = p, phase = TouchPhase.Began, tapCount = 1, deltaTime = EngineHost.FrameTime, pressure = 1f };
            s_Mouse = p;
            if (s_Held.Add(KeyCode.Mouse0)) s_Down.Add(KeyCode.Mouse0);
        });
        internal static void FingerMove(Vector2 p) => Enqueue("finger", () =>
        {
            if (s_Touch == null || s_Touch.Value.phase == TouchPhase.Ended) return;
            var t = s_Touch.Value;
            t.deltaPosition = p - t.position; t.position = p; t.phase = TouchPhase.Moved;
            s_Touch = t; s_Mouse = p;
        });
        internal static void FingerUp() => Enqueue("finger", () =>
        {
            if (s_Touch == null) return;
            var t = s_Touch.Value;
            t.phase = TouchPhase.Ended; t.deltaPosition = Vector2.zero;
            s_Touch = t;
            if (s_Held.Remove(KeyCode.Mouse0)) s_Up.Add(KeyCode.Mouse0);
        });

        /// <summary>Clears last frame's Down/Up, advances the touch, then applies queued events (one per key per frame).</summary>
        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Up.Clear(); s_Scroll = Vector2.zero;
            s_MouseBefore = s_Mouse;
            if (s_Touch != null)
            {
                var t = s_Touch.Value;
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) s_Touch = null;
                else { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; s_Touch = t; }
            }
            List<Action> now = new List<Action>();
            lock (s_Gate)
            {
                var seen = new HashSet<string>();
                int i = 0;
                for (; i < s_Queue.Count && seen.Add(s_Queue[i].key); i++) now.Add(s_Queue[i].apply);
                s_Queue.RemoveRange(0, i);
            }
            foreach (var a in now) a();
            s_MouseDelta = s_Mouse - s_MouseBefore;
        }

        // ---- keys ----
        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

        // ---- mouse ----
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition => s_Mouse;
        /// <summary>
        /// Nothing in this stub sets s_Scroll, so this and the "Mouse ScrollWheel" axis stay zero,
        /// unlike Unity, which reports wheel movement.
        /// </summary>
        public static Vector2 mouseScrollDelta => s_Scroll;

        // ---- axes (the mouse's, as Unity's default Input Manager) ----
        public static float GetAxis(string axisName)
        {
            // Only the three mouse axes exist here, so Unity's other default axes such as
            // "Horizontal" or "Fire1" throw in this stub.
            switch (axisName)
            {
                case "Mouse X": return s_MouseDelta.x * 0.1f;
                case "Mouse Y": return s_MouseDelta.y * 0.1f;
                case "Mouse ScrollWheel": return s_Scroll.y * 0.1f;
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            }
        }

        // ---- touch ----
        public static int touchCount => s_Touch == null ? 0 : 1;
        public static Touch[] touches => s_Touch == null ? new Touch[0] : new[] { s_Touch.Value };
        public static Touch GetTouch(int index)
        {
            if (s_Touch == null || index != 0) throw new ArgumentException("Index out of bounds.");
            return s_Touch.Value;
        }
        /// <summary>
        /// Fixed at zero in this stub, unlike Unity, which reports the device's accelerometer.
        /// </summary>
        public static Vector3 acceleration => Vector3.zero;
    }
}
