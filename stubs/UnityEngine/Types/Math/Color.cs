// Part of the engine stand-in: UnityEngine.Color, Color32 and ColorUtility (HTML colour strings).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Only part of Unity's Color: there is no clear, gray or magenta constant, no clamped Lerp, no
    /// +, - or * between two colours and no conversion from a Vector4.
    /// </summary>
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f, 1f);

        public static Color LerpUnclamped(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);

        public static Color operator *(Color x, float d) => new Color(x.r * d, x.g * d, x.b * d, x.a * d);
        public static bool operator ==(Color x, Color y) => (Vector4)x == (Vector4)y;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);

        public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
        public override bool Equals(object o) => o is Color c && Equals(c);
        public override int GetHashCode() => ((Vector4)this).GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    [Serializable]
    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// Only this direction is defined; Unity also converts a Color implicitly to a Color32.
        /// </summary>
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public override string ToString() => string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
    }

    public static class ColorUtility
    {
        static readonly Dictionary<string, uint> names = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
        {
            ["red"] = 0xFF0000, ["cyan"] = 0x00FFFF, ["blue"] = 0x0000FF, ["darkblue"] = 0x0000A0, ["lightblue"] = 0xADD8E6,
            ["purple"] = 0x800080, ["yellow"] = 0xFFFF00, ["lime"] = 0x00FF00, ["fuchsia"] = 0xFF00FF, ["white"] = 0xFFFFFF,
            ["silver"] = 0xC0C0C0, ["grey"] = 0x808080, ["gray"] = 0x808080, ["black"] = 0x000000, ["orange"] = 0xFFA500,
            ["brown"] = 0xA52A2A, ["maroon"] = 0x800000, ["green"] = 0x008000, ["olive"] = 0x808000, ["navy"] = 0x000080,
            ["teal"] = 0x008080, ["aqua"] = 0x00FFFF, ["magenta"] = 0xFF00FF,
        };

        /// <summary>Parses #RGB, #RGBA, #RRGGBB, #RRGGBBAA or a colour name, as Unity does.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0, 0, 0, 1);
            if (string.IsNullOrEmpty(htmlString)) return false;
            if (htmlString[0] != '#')
            {
                if (!names.TryGetValue(htmlString, out uint rgb)) return false;
                color = new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
                return true;
            }
            string hex = htmlString.Substring(1);
            if (hex.Length != 3 && hex.Length != 4 && hex.Length != 6 && hex.Length != 8) return false;
            if (!uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v)) return false;
            byte R, G, B, A = 255;
            if (hex.Length <= 4)
            {
                int sh = hex.Length == 4 ? 4 : 0;
                byte Nibble(int s) => (byte)(((v >> s) & 0xF) * 17);
                R = Nibble(8 + sh); G = Nibble(4 + sh); B = Nibble(sh); if (sh > 0) A = Nibble(0);
            }
            else
            {
                int sh = hex.Length == 8 ? 8 : 0;
                R = (byte)(v >> (16 + sh)); G = (byte)(v >> (8 + sh)); B = (byte)(v >> sh); if (sh > 0) A = (byte)v;
            }
            color = new Color32(R, G, B, A);
            return true;
        }
    }
}
