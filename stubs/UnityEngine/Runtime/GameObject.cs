// Part of the engine stand-in: UnityEngine.GameObject (components, active state, tags, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds a GameObject's components, active flag, tag and layer, and sends lookups, messages and
    /// finders through the shared Engine state, calling Engine.CheckThread (and, on instances, a
    /// destroyed check) before most public members. PrimitiveType here has only Sphere, Capsule,
    /// Cylinder and Cube, unlike Unity, which also has Plane and Quad.
    /// </summary>
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal string m_Tag = "Untagged";
        internal int m_Layer;
        internal SceneData m_Scene; // null for assets (prefabs)

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            Engine.CheckThread("Internal_CreateGameObject");
            m_Name = name ?? "";
            bool rect = components != null && components.Contains(typeof(RectTransform));
            m_Transform = (Transform)Engine.CreateComponent(this, rect ? typeof(RectTransform) : typeof(Transform));
            Engine.PlaceNewRoot(this);
            if (components != null) foreach (var t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        /// <summary>Builds a GameObject without scene, messages or checks (used by Instantiate).</summary>
        internal GameObject(string name, bool rect)
        {
            m_Name = name;
            m_Transform = (Transform)Engine.CreateComponent(this, rect ? typeof(RectTransform) : typeof(Transform));
        }

        internal void Check(string what)
        {
            Engine.CheckThread(what);
            if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.\nYour script should either check if it is null or you should not destroy the object.");
        }

        public Transform transform { get { Check("get_transform"); return m_Transform; } }
        public GameObject gameObject => this;
        public bool activeSelf { get { Check("get_activeSelf"); return m_ActiveSelf; } }
        public bool activeInHierarchy { get { Check("get_activeInHierarchy"); return ActiveInHierarchy; } }
        internal bool ActiveInHierarchy
        {
            get { for (var t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GO.m_ActiveSelf) return false; return !m_Destroyed; }
        }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any string is stored as the tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the Tag Manager.
        /// </summary>
        public string tag { get { Check("get_tag"); return m_Tag; } set { Check("set_tag"); m_Tag = value ?? "Untagged"; } }
        /// <summary>
        /// Any int is stored in this stub, unlike Unity, which rejects a layer outside 0 to 31 with
        /// an error.
        /// </summary>
        public int layer { get { Check("get_layer"); return m_Layer; } set { Check("set_layer"); m_Layer = value; } }
        /// <summary>
        /// This stub only compares the strings, unlike Unity, which reports an error when the tag
        /// is not defined.
        /// </summary>
        public bool CompareTag(string tag) { Check("CompareTag"); return m_Tag == tag; }

        public void SetActive(bool value)
        {
            Check("SetActive");
            if (m_ActiveSelf == value) return;
            bool was = ActiveInHierarchy;
            m_ActiveSelf = value;
            if (was != ActiveInHierarchy) Engine.PropagateActive(this, !was);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            Check("AddComponent");
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform)) { Debug.LogError("Can't add component 'Transform' to " + m_Name + " because such a component is already added to the game object!"); return null; }
            if (componentType == typeof(RectTransform)) return m_Transform as RectTransform ?? m_Transform.ToRect();
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && !rt.IsAbstract && GetComponent(rt) == null) AddComponent(rt);
            var c = Engine.CreateComponent(this, componentType);
            if (Engine.MessagesOn(this)) Engine.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>() { Check("GetComponent"); return (T)(object)FindComponent(typeof(T)); }
        public Component GetComponent(Type type) { Check("GetComponent"); return FindComponent(type); }
        internal Component FindComponent(Type type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { Check("GetComponents"); return m_Components.Where(c => !c.m_Destroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { Check("GetComponentInChildren"); return InChildren(type, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { Check("GetComponentsInChildren"); return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false) { Check("GetComponentInParent"); return InParents(type, includeInactive).FirstOrDefault(); }

        /// <summary>Depth-first, this object first; inactive objects only when asked (assets count as active).</summary>
        internal IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !ActiveInHierarchy) yield break;
            foreach (var c in m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var child in m_Transform.m_Children.ToArray())
                if (includeInactive || child.m_GO.m_ActiveSelf)
                    foreach (var c in child.m_GO.InChildren(type, includeInactive)) yield return c;
        }
        internal IEnumerable<Component> InParents(Type type, bool includeInactive)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GO.ActiveInHierarchy)
                    foreach (var c in t.m_GO.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
        }

        // ---- messages ----
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Check("SendMessage");
            Engine.Deliver(new[] { this }, methodName, value, options);
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            Check("SendMessageUpwards");
            var list = new List<GameObject>();
            for (var t = m_Transform; t != null; t = t.m_Parent) list.Add(t.m_GO);
            Engine.Deliver(list, methodName, value, options);
        }

        // ---- static finders ----
        /// <summary>Finds an active GameObject by name, or by path ("A/B/C"; a leading '/' anchors at a root).</summary>
        public static GameObject Find(string name) { Engine.CheckThread("Find"); return Engine.FindByPath(name, false); }
        public static GameObject FindGameObjectWithTag(string tag) { Engine.CheckThread("FindGameObjectWithTag"); return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            Engine.CheckThread("FindGameObjectsWithTag");
            if (tag == null) throw new ArgumentNullException(nameof(tag));
            return Engine.AllSceneObjects().Where(g => g.m_Tag == tag && g.ActiveInHierarchy).ToArray();
        }

        /// <summary>
        /// MeshFilter and MeshRenderer are added only if those types exist in the stub's assembly,
        /// so a primitive may carry just its collider, unlike Unity, which always gives it both.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            foreach (var n in new[] { "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer" })
            {
                var t = typeof(GameObject).Assembly.GetType(n);
                if (t != null) go.AddComponent(t);
            }
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule: case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
                default: go.AddComponent<MeshCollider>(); break;
            }
            return go;
        }
    }
}
