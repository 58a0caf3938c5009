// Part of the engine stand-in: Component, Behaviour and MonoBehaviour (Invoke, coroutines, forwarding to the GameObject).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GO;
        internal bool m_Awoken, m_EnabledCalled; // engine bookkeeping: Awake delivered, OnEnable delivered (and no OnDisable since)

        internal GameObject GO
        {
            get
            {
                Engine.CheckThread("get_gameObject");
                if (m_Destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.\nYour script should either check if it is null or you should not destroy the object.");
                return m_GO;
            }
        }
        public GameObject gameObject => GO;
        public Transform transform { get { Engine.CheckThread("get_transform"); return GO.m_Transform; } }
        public string tag { get => GO.tag; set => GO.tag = value; }
        public bool CompareTag(string tag) => GO.CompareTag(tag);

        public T GetComponent<T>() => GO.GetComponent<T>();
        public Component GetComponent(Type type) => GO.GetComponent(type);
        public Component GetComponent(string type) => GO.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => GO.TryGetComponent(out component);
        public T[] GetComponents<T>() => GO.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => GO.GetComponents(results);
        public Component[] GetComponents(Type type) => GO.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => GO.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => GO.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GO.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => GO.GetComponentsInChildren(includeInactive, results);
        public void GetComponentsInChildren<T>(List<T> results) => GO.GetComponentsInChildren(results);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => GO.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => GO.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false) => GO.GetComponentInParent(type, includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => GO.GetComponentsInParent<T>(includeInactive);
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => GO.GetComponentsInParent(type, includeInactive);

        public void SendMessage(string methodName) => GO.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => GO.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => GO.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => GO.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName) => GO.SendMessageUpwards(methodName);
        public void SendMessageUpwards(string methodName, object value) => GO.SendMessageUpwards(methodName, value);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => GO.SendMessageUpwards(methodName, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => GO.SendMessageUpwards(methodName, value, options);
        public void BroadcastMessage(string methodName) => GO.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => GO.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => GO.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => GO.BroadcastMessage(methodName, parameter, options);

        // Hooks for engine components (not MonoBehaviours, which get script messages instead). EngineUpdate runs once a
        // frame, after Update and before LateUpdate, for awake components on active objects that override it.
        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        internal virtual void EngineDestroy() { }
        internal virtual void EngineUpdate() { }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { Engine.CheckThread("get_enabled"); return m_Enabled; }
            set
            {
                Engine.CheckThread("set_enabled");
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Destroyed || !Engine.MessagesOn(m_GO) || !m_Awoken) return;
                if (value) Engine.ActivateComponent(this); else Engine.DeactivateComponent(this);
            }
        }
        public bool isActiveAndEnabled { get { Engine.CheckThread("get_isActiveAndEnabled"); return m_Enabled && !m_Destroyed && m_GO.ActiveInHierarchy && m_Awoken; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started, m_StartQueued;

        /// <summary>Made with new (or by a JSON reader) it belongs to no GameObject: allowed, with Unity's warning.</summary>
        public MonoBehaviour()
        {
            if (m_GO == null) Debug.LogWarning("You are trying to create a MonoBehaviour using the 'new' keyword.  This is not allowed.  MonoBehaviours can only be added using AddComponent(). Alternatively, your script can inherit from ScriptableObject or no base class at all");
        }

        public bool useGUILayout { get; set; } = true;
        public static void print(object message) => Debug.Log(message);

        // ---- Invoke ----
        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
        public bool IsInvoking() => Scheduler.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName);

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return Scheduler.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.PickMethod(GetType(), methodName, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Scheduler.Start(this, e, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, c => c.m_Root == routine);
        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, c => c == routine);
        public void StopCoroutine(string methodName) => Scheduler.Stop(this, c => c.m_MethodName == methodName);
        public void StopAllCoroutines() => Scheduler.Stop(this, c => true);
    }
}
