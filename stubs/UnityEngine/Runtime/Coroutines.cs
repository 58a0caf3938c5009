// Part of the engine stand-in: coroutines and yield instructions (WaitForSeconds, WaitForEndOfFrame, AsyncOperation...) and MonoBehaviour.Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Waited on as a nested IEnumerator: the coroutine resumes once keepWaiting is false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>Base of asynchronous engine work (scene loads, web requests); coroutines wait until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        public virtual bool isDone => m_Done;
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>Marks the operation done (for subclasses such as web requests).</summary>
        protected internal void Complete() => m_Done = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Scheduler.Kind m_Kind;
        internal int m_Frame, m_Version;
        internal double m_Until;
        internal Func<bool> m_Ready;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    /// <summary>Runs coroutines and Invokes at their points of the frame.</summary>
    internal static class Scheduler
    {
        internal enum Kind { Update, Fixed, EndOfFrame, Coroutine }
        static readonly List<Coroutine> s_All = new List<Coroutine>();

        sealed class InvokeEntry { public MonoBehaviour owner; public MethodInfo method; public double at; public float rate; public bool cancelled; }
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static void Reset() { s_All.Clear(); s_Invokes.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Engine.CheckThread("StartCoroutine");
            var go = owner.m_GO;
            if (owner.m_Destroyed || !Engine.MessagesOn(go) || !go.ActiveInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + go.m_Name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Root = routine };
            c.m_Stack.Push(routine);
            s_All.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs the coroutine up to its next yield and files it under what it waits for.</summary>
        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                var top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, c.m_Owner); Finish(c); return; }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                c.m_Version++;
                c.m_Frame = Time.s_Frame;
                c.m_Until = double.NegativeInfinity;
                c.m_Ready = null;
                c.m_Kind = Kind.Update;
                switch (y)
                {
                    case null: return;
                    case WaitForSeconds w: c.m_Until = Time.s_Time + w.m_Seconds; return;
                    case WaitForFixedUpdate _: c.m_Kind = Kind.Fixed; return;
                    case WaitForEndOfFrame _: c.m_Kind = Kind.EndOfFrame; return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        c.m_Kind = Kind.Coroutine; other.m_Waiters.Add(c); return;
                    case IEnumerator nested: c.m_Stack.Push(nested); continue;
                    case AsyncOperation op: c.m_Ready = () => op.isDone; return;
                    // Any other yielded object is polled here through a public bool keepWaiting or
                    // isDone property found by reflection. Unity checks no such properties on
                    // arbitrary objects and simply resumes the coroutine on the next frame, as it
                    // does after yield null. When neither property exists, Poll returns null and
                    // the coroutine then behaves as after yield null.
                    default: c.m_Ready = Poll(y); return;
                }
            }
        }

        /// <summary>Any other yielded object exposing keepWaiting or isDone (e.g. WWW) is polled each frame.</summary>
        static Func<bool> Poll(object y)
        {
            var t = y.GetType();
            var kw = t.GetProperty("keepWaiting", BindingFlags.Instance | BindingFlags.Public);
            if (kw != null && kw.PropertyType == typeof(bool)) return () => !(bool)kw.GetValue(y, null);
            var done = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
            if (done != null && done.PropertyType == typeof(bool)) return () => (bool)done.GetValue(y, null);
            return null;
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            foreach (var w in c.m_Waiters.ToArray())
                if (!w.m_Done && w.m_Kind == Kind.Coroutine) Advance(w);
            c.m_Waiters.Clear();
        }

        internal static void Resume(Kind kind)
        {
            s_All.RemoveAll(c => c.m_Done);
            var snapshot = s_All.Where(c => c.m_Kind == kind).Select(c => (c, c.m_Version)).ToList();
            foreach (var (c, version) in snapshot)
            {
                if (c.m_Done || c.m_Version != version) continue;
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                if (kind != Kind.EndOfFrame && c.m_Frame >= Time.s_Frame) continue;
                if (c.m_Until > Time.s_Time + 1e-4) continue;
                if (c.m_Ready != null)
                {
                    bool ready;
                    try { ready = c.m_Ready(); }
                    catch (Exception e) { Debug.LogException(e, c.m_Owner); Finish(c); continue; }
                    if (!ready) continue;
                }
                Advance(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_All.ToArray()) if (c.m_Owner == (object)owner && !c.m_Done && which(c)) c.m_Done = true;
        }
        /// <summary>The script is gone: its coroutines and Invokes end.</summary>
        internal static void Forget(MonoBehaviour owner)
        {
            Stop(owner, _ => true);
            foreach (var e in s_Invokes) if (e.owner == (object)owner) e.cancelled = true;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            Engine.CheckThread("Invoke");
            var m = Engine.PickMethod(owner.GetType(), name, false);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { owner = owner, method = m, at = Time.s_Time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (var e in s_Invokes) if (e.owner == (object)owner && (name == null || e.method.Name == name)) e.cancelled = true;
        }
        internal static bool IsInvoking(MonoBehaviour owner, string name) =>
            s_Invokes.Any(e => !e.cancelled && e.owner == (object)owner && (name == null || e.method.Name == name));

        /// <summary>Calls each due Invoke once (in time order), also on disabled or inactive scripts, as Unity does.</summary>
        internal static void RunInvokes()
        {
            s_Invokes.RemoveAll(e => e.cancelled || e.owner.m_Destroyed);
            foreach (var e in s_Invokes.Where(e => e.at <= Time.s_Time + 1e-4).OrderBy(e => e.at).ToList())
            {
                if (e.cancelled || e.owner.m_Destroyed) continue;
                if (e.rate > 0f) e.at += e.rate; else e.cancelled = true;
                Engine.Invoke(e.owner, e.method, null);
            }
        }
    }
}
