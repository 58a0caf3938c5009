// Part of the engine stand-in: art assets as blank placeholders (Texture, Texture2D, Sprite, Material, Shader, Mesh, AudioClip, TextAsset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] internal int m_Width = 2, m_Height = 2;
    }

    public class Texture2D : Texture
    {
        [SerializeField] internal byte[] m_Data; // the encoded image it was loaded from, if any
        public Texture2D() { }
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

        /// <summary>Keeps the bytes (as its data) and takes the size from a PNG or JPEG header; false when it is neither.</summary>
        public bool LoadImage(byte[] data)
        {
            if (!TryReadSize(data, out int w, out int h)) { m_Width = m_Height = 8; return false; }
            m_Data = data; m_Width = w; m_Height = h;
            return true;
        }

        static bool TryReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19]; h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return true;
            }
            if (d[0] != 0xFF || d[1] != 0xD8) return false;
            for (int i = 2; i + 9 < d.Length;)
            {   // walk JPEG segments to the first start-of-frame
                if (d[i] != 0xFF) { i++; continue; }
                byte m = d[i + 1];
                int len = d[i + 2] << 8 | d[i + 3];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = d[i + 5] << 8 | d[i + 6]; w = d[i + 7] << 8 | d[i + 8];
                    return true;
                }
                i += 2 + len;
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] Texture2D m_Texture;

        /// <summary>A blank sprite (as Resources.Load gives) has a blank texture of its own.</summary>
        public Texture2D texture => m_Texture ?? (m_Texture = new Texture2D { name = name });
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Keeps its properties by name; nothing is drawn.</summary>
    public class Material : Object
    {
        [SerializeField] Shader m_Shader;
        [NonSerialized] internal Renderer m_Owner; // the renderer whose own copy this is (Renderer.material)
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(Shader shader) { m_Shader = shader; }
        public Material(Material source)
        {
            name = source.name; m_Shader = source.m_Shader;
            colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public void SetColor(string n, Color v) => colors[n] = v;
        public Color GetColor(string n) => colors.TryGetValue(n, out Color c) ? c : (n == "_Color" ? Color.white : new Color(0, 0, 0, 0));
        public void SetTexture(string n, Texture v) => textures[n] = v;
        public Texture GetTexture(string n) => textures.TryGetValue(n, out Texture t) ? t : null;
        public void SetTextureOffset(string n, Vector2 v) => offsets[n] = v;
    }

    public sealed class Mesh : Object
    {
        [SerializeField] Bounds m_Bounds;

        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Length in seconds; a blank clip has none (0), and then it plays until stopped.</summary>
        [SerializeField] internal float m_Length;
        public float length => m_Length;
    }

    public class TextAsset : Object
    {
        [SerializeField] string m_Text = "";
        public TextAsset() { }
        public override string ToString() => m_Text;
    }
}
