// Part of the engine stand-in: the player loop behind Unity's API (script messages, active state, scenes, Destroy, the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A loaded scene (or the DontDestroyOnLoad scene); assets belong to none.</summary>
    internal sealed class SceneData
    {
        static int s_Handle;
        public readonly string name;
        public readonly int handle = ++s_Handle;
        public bool loaded;
        public readonly List<GameObject> roots = new List<GameObject>();
        public SceneData(string name) { this.name = name; }
    }

    internal static class Engine
    {
        internal static Thread MainThread;
        internal static SceneData Active, DontDestroy;
        internal static readonly List<SceneData> Loaded = new List<SceneData>(); // scenes SceneManager reports (not DontDestroyOnLoad)
        internal static SceneData Building;   // the scene whose set-up is running: its objects get messages only once it is built
        internal static int AssetMode;        // > 0 while a prefab is built: new GameObjects are assets
        internal static readonly Dictionary<string, Action> SceneBuilds = new Dictionary<string, Action>();

        static readonly List<MonoBehaviour> Live = new List<MonoBehaviour>();     // awoken scripts, in Awake order
        static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        static readonly List<Component> Updaters = new List<Component>();         // engine components overriding EngineUpdate
        static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> PendingLoads = new List<(string, LoadSceneMode, AsyncOperation)>();

        internal static void CheckThread(string what)
        {
            var m = MainThread;
            if (m != null && Thread.CurrentThread != m)
                throw new UnityException(what + " can only be called from the main thread.\nConstructors and field initializers will be executed from the loading thread when loading a scene.\nDon't use this function in the constructor or field initializers, instead move initialization code to the Awake or Start function.");
        }

        // ================= boot =================
        internal static void Boot()
        {
            MainThread = Thread.CurrentThread;
            foreach (var g in AllSceneObjects().ToList()) MarkDestroyed(g);
            Resources.Reset();
            Loaded.Clear(); Live.Clear(); PendingStart.Clear(); Updaters.Clear();
            PendingDestroy.Clear(); PendingLoads.Clear();
            Building = null; AssetMode = 0;
            DontDestroy = new SceneData("DontDestroyOnLoad") { loaded = true };
            Active = new SceneData("") { loaded = true };
            Loaded.Add(Active);
            Scheduler.Reset(); Time.Reset(); Input.Reset(); Physics.Reset();
            SceneManager.Reset(); Screen.Reset(); Application.Reset(); PlayerPrefs.Reset();
        }

        // ================= scene graph =================
        internal static bool MessagesOn(GameObject go) => go.m_Scene != null && go.m_Scene.loaded && !go.m_Destroyed;

        internal static void PlaceNewRoot(GameObject go)
        {
            if (Active == null) Boot();
            var s = AssetMode > 0 ? null : Building ?? Active;
            go.m_Scene = s;
            s?.roots.Add(go);
        }
        internal static void SetScene(GameObject go, SceneData s) { foreach (var g in Tree(go)) g.m_Scene = s; }

        /// <summary>The object and all its descendants, depth first.</summary>
        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.m_Transform.m_Children.ToArray())
                foreach (var g in Tree(c.m_GO)) yield return g;
        }
        /// <summary>Like Tree, but skips children whose own activeSelf is false (and their subtrees).</summary>
        static IEnumerable<GameObject> SelfActiveTree(GameObject go)
        {
            yield return go;
            foreach (var c in go.m_Transform.m_Children.ToArray())
                if (c.m_GO.m_ActiveSelf) foreach (var g in SelfActiveTree(c.m_GO)) yield return g;
        }
        internal static IEnumerable<SceneData> AllScenes() { foreach (var s in Loaded.ToArray()) yield return s; if (DontDestroy != null) yield return DontDestroy; }
        internal static IEnumerable<GameObject> AllSceneObjects() => AllScenes().SelectMany(s => s.roots.ToArray()).SelectMany(Tree);

        internal static Component CreateComponent(GameObject go, Type t)
        {
            var c = (Component)FormatterServices.GetUninitializedObject(t);
            c.m_GO = go;
            go.m_Components.Add(c);
            try { t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            if (!Cloner.IsEngineAssembly(t.Assembly)) Cloner.FillSerializedDefaults(c);
            if (c is Collider col) Physics.s_Colliders.Add(col);
            return c;
        }

        internal static GameObject FindByPath(string path, bool includeInactive)
        {
            if (path == null) throw new ArgumentNullException("name");
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var g in AllSceneObjects())
            {
                if (!includeInactive && !g.ActiveInHierarchy) continue;
                var t = g.m_Transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.m_GO.m_Name == parts[i]; i--) t = t.m_Parent;
                if (i < 0 && (!rooted || t == null)) return g;
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            CheckThread("FindObjectsOfType");
            foreach (var g in AllSceneObjects())
            {
                if (!includeInactive && !g.ActiveInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ================= messages =================
        /// <summary>A script method that can receive a message: no parameter (Param null) or one.</summary>
        internal sealed class Handler { public MethodInfo Method; public Type Param; }
        static readonly Dictionary<Type, Dictionary<string, Handler[]>> s_Methods = new Dictionary<Type, Dictionary<string, Handler[]>>();
        static readonly Dictionary<Type, bool> s_Updaters = new Dictionary<Type, bool>();

        /// <summary>The methods of that name declared by the most-derived script class that declares one (as Unity, base ones are hidden).</summary>
        static Handler[] Methods(Type type, string name)
        {
            lock (s_Methods)
            {
                if (!s_Methods.TryGetValue(type, out var byName)) s_Methods[type] = byName = new Dictionary<string, Handler[]>();
                if (byName.TryGetValue(name, out var found)) return found;
                found = new Handler[0];
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        .Select(m => new Handler { Method = m, Param = m.GetParameters().FirstOrDefault()?.ParameterType }).ToArray();
                    if (ms.Length > 0) { found = ms; break; }
                }
                return byName[name] = found;
            }
        }
        static Handler Pick(Type type, string name, bool hasArg)
        {
            var hs = Methods(type, name);
            if (hs.Length == 0) return null;
            foreach (var h in hs) if ((h.Param != null) == hasArg) return h;
            return hs[0];
        }
        internal static MethodInfo PickMethod(Type type, string name, bool hasArg) => Pick(type, name, hasArg)?.Method;

        /// <summary>Calls a script method as the engine does: exceptions are logged, an IEnumerator result runs as a coroutine.</summary>
        internal static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                // Any message whose method returns an IEnumerator is started as a coroutine here,
                // including Update and the other per-frame messages. Unity runs only some
                // messages, such as Start, as coroutines and logs a script error for an Update
                // that is a coroutine.
                if (m.Invoke(mb, args) is IEnumerator e && !mb.m_Destroyed) Scheduler.Start(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, mb); }
            catch (Exception ex) { Debug.LogException(ex, mb); }
        }
        /// <summary>A lifecycle message without argument; false when the script has no such method.</summary>
        internal static bool Message(MonoBehaviour mb, string name)
        {
            var h = Pick(mb.GetType(), name, false);
            if (h == null) return false;
            // A lifecycle method with one parameter is called here with that parameter type's
            // default value (null for a reference type). Unity instead logs a script error for
            // messages such as Awake, Start or Update that take a parameter, and does not call
            // them.
            Invoke(mb, h.Method, h.Param == null ? null : new[] { h.Param.IsValueType ? Activator.CreateInstance(h.Param) : null });
            return true;
        }
        /// <summary>Calls the named method with an optional argument; true when the script has one.</summary>
        internal static bool CallMessage(MonoBehaviour mb, string name, object arg, bool hasArg, bool fillDefault = false)
        {
            var h = Pick(mb.GetType(), name, hasArg);
            if (h == null) return false;
            if (h.Param == null) { Invoke(mb, h.Method, null); return true; }
            if (!hasArg && h.Param.IsValueType)
            {
                if (fillDefault) { Invoke(mb, h.Method, new[] { Activator.CreateInstance(h.Param) }); return true; }
                Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
                return true;
            }
            if (!TryCoerce(arg, h.Param, out var v))
            {
                Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + "\nCalling function " + name + " with the wrong type of parameter (" + arg.GetType().Name + ").");
                return true;
            }
            Invoke(mb, h.Method, new[] { v });
            return true;
        }
        static bool TryCoerce(object arg, Type t, out object v)
        {
            v = arg;
            if (arg == null || t.IsInstanceOfType(arg)) return true;
            try { if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) { v = Convert.ChangeType(arg, t); return true; } } catch { }
            return false;
        }

        /// <summary>SendMessage: every script on each active object (disabled scripts too, as in Unity).</summary>
        internal static void Deliver(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var go in targets.ToArray())
            {
                if (!MessagesOn(go) || !go.ActiveInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && CallMessage(mb, name, value, value != null)) any = true;
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ================= activation =================
        /// <summary>Awake (once) and OnEnable for a component whose object is active in a loaded scene.</summary>
        internal static void ActivateComponent(Component c)
        {
            var go = c.m_GO;
            if (c.m_Destroyed || !MessagesOn(go) || !go.ActiveInHierarchy) return;
            var mb = c as MonoBehaviour;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (mb != null) { Live.Add(mb); Message(mb, "Awake"); }
                else
                {
                    var t = c.GetType();
                    if (!s_Updaters.TryGetValue(t, out bool upd))
                        s_Updaters[t] = upd = t.GetMethod(nameof(Component.EngineUpdate), BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType != typeof(Component);
                    if (upd) Updaters.Add(c);
                    c.EngineAwake();
                }
            }
            bool enabled = !(c is Behaviour b) || b.m_Enabled;
            if (!enabled || c.m_EnabledCalled || c.m_Destroyed || !go.ActiveInHierarchy) return;
            c.m_EnabledCalled = true;
            if (mb == null) { c.EngineEnable(); return; }
            Message(mb, "OnEnable");
            if (!mb.m_Started && !mb.m_StartQueued) { mb.m_StartQueued = true; PendingStart.Add(mb); }
        }
        internal static void DeactivateComponent(Component c)
        {
            if (!c.m_EnabledCalled) return;
            c.m_EnabledCalled = false;
            if (c is MonoBehaviour mb) Message(mb, "OnDisable"); else c.EngineDisable();
        }
        /// <summary>The object's activeInHierarchy changed: messages for it and the descendants that follow it.</summary>
        internal static void PropagateActive(GameObject go, bool nowActive)
        {
            if (!MessagesOn(go)) return;
            foreach (var g in SelfActiveTree(go).ToList())
                foreach (var c in g.m_Components.ToArray())
                {
                    if (nowActive) ActivateComponent(c);
                    else if (!g.ActiveInHierarchy)
                    {
                        DeactivateComponent(c);
                        if (c is MonoBehaviour mb) Scheduler.Stop(mb, _ => true);
                    }
                }
        }
        /// <summary>Awake/OnEnable for a freshly placed hierarchy (scene load, Instantiate).</summary>
        internal static void Awaken(GameObject root)
        {
            if (!MessagesOn(root)) return;
            foreach (var g in Tree(root).ToList())
                if (g.ActiveInHierarchy) foreach (var c in g.m_Components.ToArray()) ActivateComponent(c);
        }

        // ================= destroy =================
        static bool IsAsset(Object o) => (o as GameObject ?? (o as Component)?.m_GO) is GameObject g && g.m_Scene == null;

        internal static void Destroy(Object obj)
        {
            CheckThread("Destroy");
            if (obj is null || obj.m_Destroyed) return;
            if (IsAsset(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (!obj.m_PendingDestroy) { obj.m_PendingDestroy = true; PendingDestroy.Add(obj); }
        }
        internal static void DestroyImmediate(Object obj)
        {
            CheckThread("DestroyImmediate");
            if (obj is null || obj.m_Destroyed) return;
            if (IsAsset(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            DestroyNow(obj);
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            switch (obj)
            {
                case Transform _: Debug.LogError("Destroying the transform component is not allowed."); return;
                case GameObject go:
                    var all = Tree(go).ToList();
                    if (MessagesOn(go))
                    {
                        foreach (var g in all) foreach (var c in g.m_Components.ToArray()) DeactivateComponent(c);
                        foreach (var g in all) foreach (var c in g.m_Components.ToArray()) SendDestroy(c);
                    }
                    go.m_Transform.Detach();
                    foreach (var g in all) MarkDestroyed(g);
                    return;
                case Component comp:
                    if (MessagesOn(comp.m_GO)) { DeactivateComponent(comp); SendDestroy(comp); }
                    comp.m_GO.m_Components.Remove(comp);
                    comp.m_Destroyed = true;
                    if (comp is MonoBehaviour m) Scheduler.Forget(m);
                    return;
                default: obj.m_Destroyed = true; return;
            }
        }
        static void SendDestroy(Component c)
        {
            if (!c.m_Awoken || c.m_Destroyed) return;
            if (c is MonoBehaviour mb) Message(mb, "OnDestroy"); else c.EngineDestroy();
        }
        static void MarkDestroyed(GameObject g)
        {
            g.m_Destroyed = true;
            foreach (var c in g.m_Components) { c.m_Destroyed = true; if (c is MonoBehaviour mb) Scheduler.Forget(mb); }
        }
        static void ProcessDestroys()
        {
            for (int guard = 0; PendingDestroy.Count > 0 && guard < 100; guard++)
            {
                var list = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (var o in list) { o.m_PendingDestroy = false; DestroyNow(o); }
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            CheckThread("DontDestroyOnLoad");
            var go = target as GameObject ?? (target as Component)?.m_GO;
            if (go is null || go.m_Destroyed || go.m_Scene == null || go.m_Scene == DontDestroy) return;
            if (go.m_Transform.m_Parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.m_Scene.roots.Remove(go);
            SetScene(go, DontDestroy);
            DontDestroy.roots.Add(go);
        }

        // ================= scenes =================
        /// <summary>Builds the host's set-up of that scene; its objects get Awake/OnEnable once the whole set-up is built.</summary>
        internal static void LoadSceneNow(string name, LoadSceneMode mode)
        {
            if (Active == null) Boot();
            if (mode == LoadSceneMode.Single)
                foreach (var old in Loaded.ToArray()) UnloadScene(old);
            var s = new SceneData(name);
            Loaded.Add(s);
            var (prevBuilding, prevAsset) = (Building, AssetMode);
            Building = s; AssetMode = 0;
            try { SceneBuilds[name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Building = prevBuilding; AssetMode = prevAsset; }
            var prevActive = Active;
            if (mode == LoadSceneMode.Single || Active == null || !Loaded.Contains(Active)) Active = s;
            s.loaded = true;
            Time.s_LevelLoad = Time.s_Time;
            foreach (var root in s.roots.Concat(DontDestroy.roots).ToArray()) Awaken(root);
            SceneManager.RaiseLoaded(new Scene(s), mode);
            if (prevActive != Active) SceneManager.RaiseActiveChanged(new Scene(prevActive), new Scene(Active));
        }
        internal static void UnloadScene(SceneData s)
        {
            foreach (var root in s.roots.ToArray()) DestroyNow(root);
            s.loaded = false;
            Loaded.Remove(s);
            SceneManager.RaiseUnloaded(new Scene(s));
        }
        static void ProcessLoads()
        {
            if (PendingLoads.Count == 0) return;
            var list = PendingLoads.ToArray();
            PendingLoads.Clear();
            foreach (var (name, mode, op) in list)
            {
                if (op != null && !op.allowSceneActivation) { PendingLoads.Add((name, mode, op)); continue; }
                LoadSceneNow(name, mode);
                op?.Complete();
            }
        }

        // ================= the frame =================
        /// <summary>Start for the scripts enabled since the last call (scripts enabled during these Starts wait for the next call).</summary>
        static void RunStarts()
        {
            var list = PendingStart.ToArray();
            PendingStart.Clear();
            foreach (var mb in list)
            {
                mb.m_StartQueued = false;
                if (mb.m_Destroyed || mb.m_Started || !mb.m_EnabledCalled) continue;
                mb.m_Started = true;
                Message(mb, "Start");
            }
        }
        static void Broadcast(string message)
        {
            foreach (var mb in Live.ToArray())
                if (mb.m_Started && mb.m_EnabledCalled && !mb.m_Destroyed) Message(mb, message);
        }

        /// <summary>One frame, in Unity's order.</summary>
        internal static void Step()
        {
            CheckThread("Step");
            if (Active == null) Boot();
            Networking.HttpTransfer.AwaitAnswers();
            Time.BeginFrame();
            Input.BeginFrame();
            Live.RemoveAll(m => m.m_Destroyed);
            Updaters.RemoveAll(c => c.m_Destroyed);
            RunStarts();
            // FixedUpdate, the physics step and the resumption of WaitForFixedUpdate coroutines
            // run exactly once per Step whenever the time scale is above zero. Unity instead runs
            // the fixed step zero or more times a frame, as often as the accumulated time and the
            // fixed timestep allow.
            if (Time.s_Scale > 0f)
            {
                Time.s_InFixed = true;
                try { Broadcast("FixedUpdate"); Physics.Simulate(); Scheduler.Resume(Scheduler.Kind.Fixed); }
                finally { Time.s_InFixed = false; }
            }
            RunStarts();
            Broadcast("Update");
            Scheduler.Resume(Scheduler.Kind.Update);
            Scheduler.RunInvokes();
            foreach (var c in Updaters.ToArray())
                if (!c.m_Destroyed && c.m_EnabledCalled)
                    try { c.EngineUpdate(); } catch (Exception e) { Debug.LogException(e, c); }
            // Step itself sends no rendering-phase messages such as OnGUI, which Unity sends each
            // frame. After LateUpdate come only end-of-frame coroutines, pending scene loads and
            // deferred destroys.
            Broadcast("LateUpdate");
            Scheduler.Resume(Scheduler.Kind.EndOfFrame);
            ProcessLoads();
            ProcessDestroys();
        }

        internal static void ProcessDestroysNow() => ProcessDestroys();
        internal static void BroadcastAll(string message, object arg)
        {
            foreach (var mb in Live.ToArray()) if (!mb.m_Destroyed) CallMessage(mb, message, arg, arg != null);
        }
    }
}
