// Part of the engine stand-in: UnityEngine.Camera, with Unity's perspective projection over Screen.width/height; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Always a perspective camera; Unity's orthographic mode is absent.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f, m_NearClip = 0.3f, m_FarClip = 1000f, m_Depth;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] Color m_BackGroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = Mathf.Clamp(value, 0.00001f, 179f); }
        public float depth { get => m_Depth; set => m_Depth = value; }
        public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }
        public CameraClearFlags clearFlags { get => m_ClearFlags; set => m_ClearFlags = value; }
        public Color backgroundColor { get => m_BackGroundColor; set => m_BackGroundColor = value; }
        public Rect pixelRect => new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height);
        public float aspect => pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f;

        // Enabled cameras on active objects, in the order they were enabled.
        static readonly List<Camera> s_Enabled = new List<Camera>();
        internal override void EngineEnable() { s_Enabled.Remove(this); s_Enabled.Add(this); }
        internal override void EngineDisable() => s_Enabled.Remove(this);
        internal override void EngineDestroy() => s_Enabled.Remove(this);

        /// <summary>The first enabled camera tagged "MainCamera" on an active object, as Unity's.</summary>
        public static Camera main
        {
            get
            {
                Engine.CheckThread("get_main");
                foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                s_Enabled.RemoveAll(c => c == null);
                return s_Enabled.FindAll(c => c.isActiveAndEnabled).ToArray();
            }
        }

        // Half extents of the view at distance z in front of the camera.
        float HalfHeight(float z) => (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f) * z;

        /// <summary>Viewport x, y (0..1 across the view) and z = distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = HalfHeight(l.z), hw = hh * aspect;
            return new Vector3(0.5f + l.x / (2f * hw), 0.5f + l.y / (2f * hh), l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeight(position.z), hw = hh * aspect;
            var l = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        internal bool Sees(Bounds b, int layer)
        {
            if (!isActiveAndEnabled || (m_CullingMask & (1 << layer)) == 0) return false;
            Vector3 c = b.center, e = b.extents;
            // Tests only the box's eight corners and centre, so a box crossing the view with all
            // nine points outside counts as unseen; Unity culls the whole box against the frustum.
            for (int i = 0; i < 9; i++)
            {
                Vector3 p = i == 8 ? c : c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                Vector3 v = WorldToViewportPoint(p);
                if (v.z >= m_NearClip && v.z <= m_FarClip && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f) return true;
            }
            return false;
        }
        internal static bool SeenByAny(Bounds b, int layer)
        {
            foreach (Camera c in allCameras) if (c.Sees(b, layer)) return true;
            return false;
        }
    }

    public static class RenderSettings
    {
        public static float flareStrength { get; set; } = 1f;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Empty body: nothing is drawn, where Unity's editor draws the sphere in its views.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
