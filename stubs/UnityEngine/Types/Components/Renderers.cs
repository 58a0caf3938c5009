// Part of the engine stand-in: Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, LineRenderer), MeshFilter; data only, nothing is drawn.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Arrays are replaced, never written into, so a clone that shares them by field copy stays independent.
        [SerializeField] Material[] m_Materials = new Material[0];
        [SerializeField] bool m_Enabled = true;
        [SerializeField] ShadowCastingMode m_CastShadows = ShadowCastingMode.On;
        [SerializeField] bool m_ReceiveShadows = true;
        [NonSerialized] internal bool m_WasVisible;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public ShadowCastingMode shadowCastingMode { get => m_CastShadows; set => m_CastShadows = value; }
        public bool receiveShadows { get => m_ReceiveShadows; set => m_ReceiveShadows = value; }

        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])(value ?? new Material[0]).Clone(); }
        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { var a = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1]; a[0] = value; m_Materials = a; }
        }

        /// <summary>As Unity: the first time, the shared material is replaced by a copy of this renderer's own.</summary>
        public Material material
        {
            get
            {
                Engine.CheckThread("get_material");
                Material m = sharedMaterial;
                if (m == null) return null;
                if (m.m_Owner != this) { m = Own(m); sharedMaterial = m; }
                return m;
            }
            set => sharedMaterial = value;
        }
        public Material[] materials
        {
            get
            {
                var a = (Material[])m_Materials.Clone();
                for (int i = 0; i < a.Length; i++) if (a[i] != null && a[i].m_Owner != this) a[i] = Own(a[i]);
                m_Materials = (Material[])a.Clone();
                return a;
            }
            set => sharedMaterials = value;
        }
        Material Own(Material source) => new Material(source)
        {
            name = source.name.EndsWith(" (Instance)") ? source.name : source.name + " (Instance)", m_Owner = this
        };

        internal virtual Mesh BoundsMesh => null;

        /// <summary>World-space box around the mesh (a point at the object's position when it has none).</summary>
        public Bounds bounds
        {
            get
            {
                Mesh mesh = BoundsMesh;
                Transform t = transform;
                if (mesh == null) return new Bounds(t.position, Vector3.zero);
                Bounds lb = mesh.bounds;
                var b = new Bounds(t.TransformPoint(lb.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 e = lb.extents;
                    b.Encapsulate(t.TransformPoint(lb.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                }
                return b;
            }
        }

        /// <summary>Whether any enabled camera that renders this object's layer has its bounds in view.</summary>
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy && Camera.SeenByAny(bounds, gameObject.layer);

        // Once a frame: OnBecameVisible / OnBecameInvisible to the object's scripts where visibility changed.
        internal override void EngineUpdate()
        {
            // Visibility here comes only from enabled game cameras seeing the bounds; Unity also
            // counts a renderer as visible when it is needed for shadows or seen by the editor's
            // scene view, so there these messages can come at other times.
            bool v = isVisible;
            if (v == m_WasVisible) return;
            m_WasVisible = v;
            gameObject.SendMessage(v ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
        }
        internal override void EngineDisable() { m_WasVisible = false; }
    }

    public class MeshRenderer : Renderer
    {
        internal override Mesh BoundsMesh { get { var f = GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; } }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] Mesh m_Mesh;
        [SerializeField] Transform[] m_Bones = new Transform[0];
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
        public Transform[] bones { get => (Transform[])m_Bones.Clone(); set => m_Bones = (Transform[])(value ?? new Transform[0]).Clone(); }
        internal override Mesh BoundsMesh => m_Mesh;
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
    }

    /// <summary>
    /// Gives no mesh for BoundsMesh, so bounds is a point at the object's position; Unity's line
    /// renderer bounds enclose its points.
    /// </summary>
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        public int positionCount { get => m_Positions.Length; set { var a = new Vector3[Math.Max(0, value)]; Array.Copy(m_Positions, a, Math.Min(a.Length, m_Positions.Length)); m_Positions = a; } }
        /// <summary>
        /// Replaces the whole array, so positionCount becomes its length; Unity keeps positionCount
        /// and sets at most that many points.
        /// </summary>
        public void SetPositions(Vector3[] positions) => m_Positions = (Vector3[])positions.Clone();
    }

    public sealed class FlareLayer : Behaviour { }
}
