// Part of the engine stand-in: UnityEngine.Object (identity, "destroyed equals null", Instantiate, Destroy, Find) and the core exceptions/attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gives each object an id from an Interlocked counter and makes a destroyed object compare
    /// equal to null through ==, Equals and the bool conversion, as Unity does; Instantiate,
    /// Destroy and the Find methods hand off to Cloner and Engine.
    /// </summary>
    public class Object
    {
        static int s_NextId;
        internal string m_Name = "";
        internal bool m_Destroyed, m_PendingDestroy;
        internal int m_Id = NextId();
        internal static int NextId() => System.Threading.Interlocked.Increment(ref s_NextId);

        public string name
        {
            get { Engine.CheckThread("get_name"); return this is Component c ? c.m_GO.m_Name : m_Name; }
            set { Engine.CheckThread("set_name"); if (this is Component c) c.m_GO.m_Name = value; else m_Name = value; }
        }
        public int GetInstanceID() => m_Id;
        public override int GetHashCode() => m_Id;
        public override bool Equals(object other)
        {
            var o = other as Object;
            if (o is null && other != null) return false;
            return Compare(this, o);
        }
        public override string ToString() => m_Destroyed ? "null" : (this is Component c ? c.m_GO.m_Name : m_Name) + " (" + GetType().FullName + ")";

        static bool Compare(Object a, Object b)
        {
            bool an = a is null, bn = b is null;
            if (an && bn) return true;
            if (bn) return a.m_Destroyed;
            if (an) return b.m_Destroyed;
            return ReferenceEquals(a, b);
        }
        public static implicit operator bool(Object exists) => !Compare(exists, null);
        public static bool operator ==(Object x, Object y) => Compare(x, y);
        public static bool operator !=(Object x, Object y) => !Compare(x, y);

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

        // ---- Destroy ----
        /// <summary>Destroys at the end of the frame; until then the object is still != null.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyImmediate(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static Object FindObjectOfType(Type type, bool includeInactive) => Engine.FindObjects(type, includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T), false).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Engine.FindObjects(type, false).ToArray();
    }

    /// <summary>Thrown, as by Unity, when engine API is called off the main thread.</summary>
    public class UnityException : SystemException
    {
        public UnityException() : base("A Unity Runtime error occurred!") { }
        public UnityException(string message) : base(message) { }
    }
    public class MissingReferenceException : SystemException
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
