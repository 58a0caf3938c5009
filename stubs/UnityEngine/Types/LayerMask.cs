// Part of the engine stand-in: UnityEngine.LayerMask with a layer-name table (built-ins, then new names from 8 on).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;
        static readonly string[] names = new string[32];
        static readonly object gate = new object();

        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        /// <summary>The layer's index; a name not yet known takes the next free user layer (8..31), -1 when none is left.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (gate)
            {
                for (int i = 0; i < 32; i++) if (names[i] == layerName) return i;
                for (int i = 8; i < 32; i++) if (names[i] == null) { names[i] = layerName; return i; }
                return -1;
            }
        }
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l != -1) mask |= 1 << l; }
            return mask;
        }
    }
}
