// Part of the engine stand-in: Object.Instantiate's copying (hierarchy, components, serialized fields, references remapped into the clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            Engine.CheckThread("Instantiate");
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.m_GO;
            if (srcGo is null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(srcGo, map);
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component sc)
                {
                    if (sc is Behaviour sb) ((Behaviour)pair.Value).m_Enabled = sb.m_Enabled;
                    CopyFields(sc, pair.Value, sc.GetType(), map, 0);
                }
            clone.m_Name = srcGo.m_Name + "(Clone)";

            // Placement: under the parent (local values kept unless world space is asked), else a root of the current scene.
            Transform st = srcGo.m_Transform, t = clone.m_Transform;
            Vector3 wp = pos ?? st.WorldPos(), ws = st.WorldScale();
            Quaternion wr = rot ?? st.WorldRot();
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                Engine.SetScene(clone, parent.m_GO.m_Scene);
                if (worldStays)
                {
                    t.m_LocalPosition = parent.InvPoint(wp);
                    t.m_LocalRotation = Quaternion.Inverse(parent.WorldRot()) * wr;
                    if (pos == null) t.m_LocalScale = Transform.DivScale(ws, parent.WorldScale());
                }
            }
            else
            {
                Engine.PlaceNewRoot(clone);
                foreach (var g in Engine.Tree(clone)) g.m_Scene = clone.m_Scene;
                t.m_LocalPosition = wp; t.m_LocalRotation = wr;
                if (pos == null) t.m_LocalScale = ws;
            }
            Engine.Awaken(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.m_Name, src.m_Transform is RectTransform);
            map[src] = go;
            go.m_ActiveSelf = src.m_ActiveSelf; go.m_Tag = src.m_Tag; go.m_Layer = src.m_Layer; go.isStatic = src.isStatic;
            Transform st = src.m_Transform, t = go.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            foreach (var c in src.m_Components)
                if (c != st && !c.m_Destroyed) map[c] = Engine.CreateComponent(go, c.GetType());
            foreach (var child in st.m_Children)
            {
                var cg = CloneTree(child.m_GO, map);
                cg.m_Transform.m_Parent = t;
                t.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        /// <summary>Instantiate of a non-GameObject asset (material, texture...): a copy of all its fields.</summary>
        static Object CloneAsset(Object original)
        {
            var type = original.GetType();
            var copy = (Object)FormatterServices.GetUninitializedObject(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) ctor.Invoke(copy, null); else copy.m_Id = Object.NextId();
            CopyFields(original, copy, type, new Dictionary<Object, Object> { [original] = copy }, 0);
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }

        static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        internal static bool IsEngineAssembly(Assembly a) => a == typeof(Object).Assembly || a.GetName().Name == "Plugins";

        /// <summary>Fields declared by engine/plugin classes are all copied (bar [NonSerialized]); fields of game classes only when Unity serializes them.</summary>
        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
            {
                bool engine = IsEngineAssembly(t.Assembly);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (!engine && !IsSerialized(f)) continue;
                    try { f.SetValue(dst, CopyValue(f.GetValue(src), map, engine, depth)); }
                    catch (Exception e) { Debug.LogWarning("Instantiate could not copy " + t.Name + "." + f.Name + ": " + e.Message); }
                }
            }
        }

        /// <summary>
        /// As Unity's serializer does for a new game script: the serialized fields its code leaves null
        /// get an empty string, list or array, or a new [Serializable] object.
        /// </summary>
        internal static void FillSerializedDefaults(Component c)
        {
            for (var t = c.GetType(); t != null && !IsEngineBase(t) && !IsEngineAssembly(t.Assembly); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (f.IsNotSerialized || !IsSerialized(f) || ft.IsValueType || typeof(Object).IsAssignableFrom(ft) || f.GetValue(c) != null) continue;
                    f.SetValue(c, ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                        : ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : FormatterServices.GetUninitializedObject(ft));
                }
        }

        /// <summary>
        /// Unity also serializes fields marked [SerializeReference], including interface and
        /// abstract types. This stub never copies those and never fills them with defaults.
        /// </summary>
        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType, 0);

        static bool IsSerializableType(Type t, int level)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return level == 0 && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return level == 0 && IsSerializableType(t.GetGenericArguments()[0], 1);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly) return false;
            if (IsEngineAssembly(t.Assembly)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool engine, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (depth > 10) return engine ? v : null;
            if (v is Array a && t.GetArrayRank() == 1)
            {
                var arr = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, engine, depth + 1), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) list.Add(CopyValue(x, map, engine, depth + 1));
                return list;
            }
            if (engine && v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) nd[CopyValue(e.Key, map, true, depth + 1)] = CopyValue(e.Value, map, true, depth + 1);
                return nd;
            }
            if (t.IsValueType && IsEngineAssembly(t.Assembly)) return v;
            bool deep = engine ? t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly : IsSerializableType(t, 1);
            if (!deep) return engine || t.IsValueType ? v : null;
            var ctor = t.IsValueType ? null : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            object n = ctor != null ? ctor.Invoke(null) : FormatterServices.GetUninitializedObject(t);
            CopyFields(v, n, t, map, depth + 1);
            return n;
        }
    }
}
