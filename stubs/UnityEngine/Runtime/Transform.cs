// Part of the engine stand-in: Transform (hierarchy, local/world position, rotation, scale) and RectTransform (UI layout data).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        void Check([CallerMemberName] string member = null)
        {
            Engine.CheckThread(member);
            if (m_Destroyed) throw new MissingReferenceException("The object of type 'Transform' has been destroyed but you are still trying to access it.");
        }

        // ---- local and world placement ----
        public Vector3 localPosition { get { Check(); return m_LocalPosition; } set { Check(); m_LocalPosition = value; } }
        public Quaternion localRotation { get { Check(); return m_LocalRotation; } set { Check(); m_LocalRotation = value; } }
        public Vector3 localScale { get { Check(); return m_LocalScale; } set { Check(); m_LocalScale = value; } }
        public Vector3 position
        {
            get { Check(); return m_Parent == null ? m_LocalPosition : m_Parent.Point(m_LocalPosition); }
            set { Check(); m_LocalPosition = m_Parent == null ? value : m_Parent.InvPoint(value); }
        }
        public Quaternion rotation
        {
            get { Check(); return WorldRot(); }
            set { Check(); m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.WorldRot()) * value; }
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

        internal Quaternion WorldRot() { var q = m_LocalRotation; for (var t = m_Parent; t != null; t = t.m_Parent) q = t.m_LocalRotation * q; return q; }
        internal Vector3 WorldScale() { var s = m_LocalScale; for (var t = m_Parent; t != null; t = t.m_Parent) s = Vector3.Scale(t.m_LocalScale, s); return s; }
        internal Vector3 WorldPos() => m_Parent == null ? m_LocalPosition : m_Parent.Point(m_LocalPosition);
        /// <summary>Local point of this transform to world.</summary>
        internal Vector3 Point(Vector3 p)
        {
            for (var t = this; t != null; t = t.m_Parent) p = t.m_LocalPosition + t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p);
            return p;
        }
        internal Vector3 InvPoint(Vector3 w)
        {
            var local = m_Parent == null ? w : m_Parent.InvPoint(w);
            return DivScale(Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition), m_LocalScale);
        }
        internal static Vector3 DivScale(Vector3 v, Vector3 s) => new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        public Vector3 TransformPoint(Vector3 position) { Check(); return Point(position); }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        // ---- movement ----
        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : TransformDirection(translation);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var worldAxis = relativeTo == Space.Self ? TransformDirection(axis) : axis;
            rotation = Quaternion.AngleAxis(angle, worldAxis) * rotation;
        }
        public void LookAt(Transform target) => LookAt(target, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        // ---- hierarchy ----
        public Transform parent { get { Check(); return m_Parent; } set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Check();
            if (p == m_Parent) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Can't set the parent of " + m_GO.m_Name + ": it would create a cycle in the hierarchy."); return; }
            Vector3 pos = WorldPos(), scale = WorldScale(); Quaternion rot = WorldRot();
            bool wasActive = m_GO.ActiveInHierarchy, msgsBefore = Engine.MessagesOn(m_GO);
            Detach();
            m_Parent = p;
            if (p != null) { p.m_Children.Add(this); Engine.SetScene(m_GO, p.m_GO.m_Scene); }
            else m_GO.m_Scene?.roots.Add(m_GO);
            if (worldPositionStays)
            {
                m_LocalPosition = p == null ? pos : p.InvPoint(pos);
                m_LocalRotation = p == null ? rot : Quaternion.Inverse(p.WorldRot()) * rot;
                m_LocalScale = p == null ? scale : DivScale(scale, p.WorldScale());
            }
            bool nowActive = m_GO.ActiveInHierarchy;
            if (msgsBefore && wasActive != nowActive) Engine.PropagateActive(m_GO, nowActive);
        }
        /// <summary>Removes this transform from its parent's children or its scene's roots.</summary>
        internal void Detach()
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else m_GO.m_Scene?.roots.Remove(m_GO);
            m_Parent = null;
        }

        public int childCount { get { Check(); return m_Children.Count; } }
        public Transform GetChild(int index)
        {
            Check();
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }
        public Transform root { get { Check(); var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public bool IsChildOf(Transform parent)
        {
            Check();
            for (var t = this; t != null; t = t.m_Parent) if (t == parent) return true;
            return false;
        }
        /// <summary>Finds a child (inactive ones too) by name or by path ("a/b").</summary>
        public Transform Find(string n)
        {
            Check();
            if (n == null) throw new ArgumentNullException("name");
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part == "") continue;
                if (part == "..") { t = t.m_Parent; if (t == null) return null; continue; }
                Transform next = null;
                foreach (var c in t.m_Children) if (c.m_GO.m_Name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>Index-based like Unity's: children moved away while iterating are skipped.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
        }

        /// <summary>Replaces this plain Transform by a RectTransform, as AddComponent&lt;RectTransform&gt; does.</summary>
        internal RectTransform ToRect()
        {
            var go = m_GO;
            var r = (RectTransform)Engine.CreateComponent(go, typeof(RectTransform));
            go.m_Components.Remove(r);
            go.m_Components[go.m_Components.IndexOf(this)] = r;
            r.m_LocalPosition = m_LocalPosition; r.m_LocalRotation = m_LocalRotation; r.m_LocalScale = m_LocalScale;
            r.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = r;
            foreach (var c in m_Children) { c.m_Parent = r; r.m_Children.Add(c); }
            go.m_Transform = r;
            r.m_Awoken = m_Awoken;
            m_Destroyed = true;
            return r;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        /// <summary>The point of the parent's rect (in its local space) that the anchors refer to: its centre, where Unity's default anchors and pivot sit.</summary>
        Vector2 AnchorReference => m_Parent is RectTransform p ? p.rect.position + p.rect.size * 0.5f : Vector2.zero;
        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorReference;
            set { var r = AnchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
        }
        /// <summary>Centred on the pivot; the anchors meet, so the size is sizeDelta.</summary>
        public Rect rect => new Rect(-0.5f * m_SizeDelta.x, -0.5f * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
    }
}
