// Part of the engine stand-in: Component, Behaviour and MonoBehaviour (Invoke, coroutines, forwarding to the GameObject).
using System;
using System.Collections;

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
        public T[] GetComponents<T>() => GO.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GO.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GO.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => GO.GetComponentInParent<T>(includeInactive);

        public void SendMessageUpwards(string methodName, SendMessageOptions options) => GO.SendMessageUpwards(methodName, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => GO.SendMessageUpwards(methodName, value, options);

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

        // ---- Invoke ----
        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1f);
        /// <summary>
        /// A repeatRate of zero or less makes a one-shot call here, because RunInvokes cancels an
        /// entry whose rate is not above zero after calling it; Unity instead rejects such a small
        /// repeat rate with an exception.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName);

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return Scheduler.Start(this, routine);
        }
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, c => c.m_Root == routine);
        public void StopAllCoroutines() => Scheduler.Stop(this, c => true);
    }
}
