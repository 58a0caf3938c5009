// Part of the engine stand-in: UnityEngine.AnimationCurve and Keyframe (Hermite evaluation between keys, as Unity's).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        /// <summary>
        /// Unlike Unity's Keyframe, no weights or weighted mode are kept, so segments are never
        /// weighted.
        /// </summary>
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        }

        /// <summary>Value at time: clamped outside the keys, cubic Hermite with the keys' tangents between them.</summary>
        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            // Always clamps outside the keys, where Unity applies the curve's wrap modes.
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
            int i = 1;
            while (m_Keys[i].time < time) i++;
            Keyframe a = m_Keys[i - 1], b = m_Keys[i];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value; // stepped
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }
}
