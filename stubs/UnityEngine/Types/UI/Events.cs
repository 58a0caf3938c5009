// Part of the engine stand-in: UnityEngine.Events (UnityAction, UnityEvent) with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners are not serialized, so a clone made by Instantiate starts without them, as in Unity.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> m_Calls;
        List<Delegate> Calls => m_Calls ?? (m_Calls = new List<Delegate>());
        protected void Add(Delegate d) { if (d != null) Calls.Add(d); }
        // Over a copy, so listeners may add or remove listeners; an exception stops the rest, as in Unity.
        protected void InvokeAll(Action<Delegate> call) { foreach (Delegate d in Calls.ToArray()) call(d); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => InvokeAll(d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokeAll(d => ((UnityAction<T0>)d)(arg0));
    }
}
