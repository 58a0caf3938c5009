// Part of the engine stand-in: art assets as blank placeholders (Texture, Texture2D, Sprite, Material, Shader, Mesh, AudioClip, TextAsset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>The image is not decoded; true for a PNG or JPEG.</summary>
        public bool LoadImage(byte[] data) => data != null && data.Length >= 24 && (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G' || data[0] == 0xFF && data[1] == 0xD8);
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
