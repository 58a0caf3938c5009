// Part of the engine stand-in: UnityEngine.Random, a seeded xorshift128 generator like Unity's (fixed seed, so runs repeat).
namespace UnityEngine
{
    public static class Random
    {
        struct State { internal uint s0, s1, s2, s3; }

        static State st = Seed(0x5EED);

        static State Seed(int seed)
        {
            var s = new State { s0 = (uint)seed };
            s.s1 = s.s0 * 1812433253u + 1u; s.s2 = s.s1 * 1812433253u + 1u; s.s3 = s.s2 * 1812433253u + 1u;
            return s;
        }
        static uint Next()
        {
            Engine.CheckThread("Random"); // as Unity's, main thread only
            uint t = st.s0 ^ (st.s0 << 11);
            st.s0 = st.s1; st.s1 = st.s2; st.s2 = st.s3;
            st.s3 = st.s3 ^ (st.s3 >> 19) ^ t ^ (t >> 8);
            return st.s3;
        }

        /// <summary>0..1 inclusive.</summary>
        public static float value => (Next() & 0x7FFFFFu) / 8388607f;
        /// <summary>min..max inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        /// <summary>min..max-1; min when max &lt;= min.</summary>
        public static int Range(int min, int max) => max <= min ? min : min + (int)(Next() % (uint)(max - min));

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
    }
}
