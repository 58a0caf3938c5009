// Part of the engine stand-in: Animator as a small state machine over controller data the host gives (states, events, transitions).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity's enum also has Bool = 4, which this stub leaves out, so a Bool parameter cannot be
    /// declared or set here.
    /// </summary>
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Trigger = 9 }
    /// <summary>
    /// Unity's enum also has NotEqual = 7, which this stub leaves out; Holds treats any mode not
    /// listed as not-equal.
    /// </summary>
    public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6 }
    /// <summary>
    /// Unity's enum also has a physics-step mode with value 1, which this stub leaves out; only the
    /// scaled and unscaled frame time drive Advance.
    /// </summary>
    public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;
    }

    /// <summary>One state of a controller: a clip of `length` seconds, looping or not, with events at normalized times.</summary>
    public class AnimatorState
    {
        public string name;
        public float length = 1f, speed = 1f;
        public bool loop;
        public readonly List<AnimatorEvent> events = new List<AnimatorEvent>();
        /// <summary>Adds an animation event: at normalizedTime (0..1 of the clip) the method is called through SendMessage on the animator's GameObject, with the parameter if given.</summary>
        public AnimatorState AddEvent(float normalizedTime, string functionName, object parameter = null)
        {
            events.Add(new AnimatorEvent { normalizedTime = normalizedTime, functionName = functionName, parameter = parameter });
            return this;
        }
    }
    public class AnimatorEvent
    {
        public float normalizedTime;
        public string functionName;
        public object parameter; // string, int, float or null
    }
    public class AnimatorCondition
    {
        public string parameter;
        public AnimatorConditionMode mode = AnimatorConditionMode.If;
        public float threshold;
    }
    /// <summary>From a state (null: any state) to a state (null: the default state), when all conditions hold and, if it has one, after its exit time.</summary>
    public class AnimatorTransition
    {
        public string from, to;
        public bool hasExitTime, canTransitionToSelf = true;
        public float exitTime = 1f;
        public readonly List<AnimatorCondition> conditions = new List<AnimatorCondition>();
        public AnimatorTransition When(string parameter, AnimatorConditionMode mode = AnimatorConditionMode.If, float threshold = 0f)
        {
            conditions.Add(new AnimatorCondition { parameter = parameter, mode = mode, threshold = threshold });
            return this;
        }
        public AnimatorTransition AtExitTime(float exitTime = 1f) { hasExitTime = true; this.exitTime = exitTime; return this; }
    }

    /// <summary>Controller data from the host's scene set-up; shared by the animators that use it.</summary>
    public class RuntimeAnimatorController : Object
    {
        public readonly List<AnimatorState> states = new List<AnimatorState>();
        public readonly List<AnimatorTransition> transitions = new List<AnimatorTransition>();
        public readonly List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        public string defaultState;

        public RuntimeAnimatorController() { }
        public RuntimeAnimatorController(string name) { m_Name = name; }
        /// <summary>Adds a state; the first one added is the default state unless defaultState is set.</summary>
        public AnimatorState AddState(string name, float length = 1f, bool loop = false)
        {
            var s = new AnimatorState { name = name, length = length, loop = loop };
            states.Add(s);
            if (defaultState == null) defaultState = name;
            return s;
        }
        public AnimatorTransition AddTransition(string from, string to)
        {
            var t = new AnimatorTransition { from = from, to = to };
            transitions.Add(t);
            return t;
        }
        public AnimatorTransition AddAnyStateTransition(string to) => AddTransition(null, to);
        public RuntimeAnimatorController AddParameter(string name, AnimatorControllerParameterType type, float defaultValue = 0f)
        {
            parameters.Add(new AnimatorControllerParameter { name = name, type = type, defaultFloat = defaultValue, defaultInt = (int)defaultValue, defaultBool = defaultValue != 0f });
            return this;
        }
        internal AnimatorState Find(string name) => states.FirstOrDefault(s => s.name == name || "Base Layer." + s.name == name);
    }

    public struct AnimatorStateInfo
    {
        readonly AnimatorState m_State;
        internal AnimatorStateInfo(AnimatorState state) { m_State = state; }
        string Name => m_State?.name ?? "";
        public bool IsName(string name) => m_State != null && (name == Name || name == "Base Layer." + Name);
    }

    public class Animator : Behaviour
    {
        sealed class Param { public AnimatorControllerParameterType type; public float f; public int i; public bool b; }

        [SerializeField] RuntimeAnimatorController m_Controller;
        [NonSerialized] Dictionary<int, Param> m_Params = new Dictionary<int, Param>();
        [NonSerialized] AnimatorState m_State;
        [NonSerialized] float m_Time;
        [NonSerialized] bool m_JustEntered;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool fireEvents { get; set; } = true;
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set { m_Controller = value; m_State = null; }
        }

        static readonly Dictionary<string, int> s_Hashes = new Dictionary<string, int>();
        /// <summary>CRC32 of the name, as Unity computes it.</summary>
        public static int StringToHash(string name)
        {
            lock (s_Hashes)
            {
                if (s_Hashes.TryGetValue(name ?? "", out int h)) return h;
                uint crc = 0xFFFFFFFF;
                foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
                {
                    crc ^= b;
                    for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
                return s_Hashes[name ?? ""] = (int)~crc;
            }
        }

        // ---- parameters ----
        Param GetParam(int hash, AnimatorControllerParameterType type, bool create)
        {
            if (m_Params.TryGetValue(hash, out var p)) return p;
            var decl = m_Controller?.parameters.FirstOrDefault(d => StringToHash(d.name) == hash);
            if (decl == null && !create) return null;
            // When create is set, a name the controller does not declare gets a new parameter
            // here. Unity instead logs that the parameter does not exist and ignores the set.
            p = decl == null ? new Param { type = type } : new Param { type = decl.type, f = decl.defaultFloat, i = decl.defaultInt, b = decl.defaultBool };
            m_Params[hash] = p;
            return p;
        }
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) { var p = GetParam(id, AnimatorControllerParameterType.Trigger, true); p.type = AnimatorControllerParameterType.Trigger; p.b = true; }
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => GetParam(id, AnimatorControllerParameterType.Float, true).f = value;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => GetParam(id, AnimatorControllerParameterType.Int, true).i = value;

        // ---- states ----
        void Ensure()
        {
            if (m_State == null && m_Controller != null && m_Controller.states.Count > 0)
                Enter(m_Controller.Find(m_Controller.defaultState ?? "") ?? m_Controller.states[0], 0f);
        }
        void Enter(AnimatorState s, float time) { m_State = s; m_Time = time; m_JustEntered = true; }

        /// <summary>
        /// layerIndex is ignored, because this stub runs a single layer. Unity gives the state of
        /// the layer that is asked for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { Ensure(); return new AnimatorStateInfo(m_State); }

        internal override void EngineUpdate() => Advance(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        /// <summary>
        /// Only the current state is dropped here; m_Params keeps its values. Unity also resets the
        /// parameters to their defaults on disable unless keepAnimatorControllerStateOnDisable is
        /// set.
        /// </summary>
        internal override void EngineDisable() { if (!keepAnimatorControllerStateOnDisable) m_State = null; }

        void Advance(float dt)
        {
            Ensure();
            var s = m_State;
            if (s == null) return;
            float prev = m_Time, step = s.length > 0f ? dt * speed * s.speed / s.length : (dt > 0f ? 1f : 0f);
            m_Time = prev + step;
            bool inclusive = m_JustEntered;
            m_JustEntered = false;
            if (fireEvents && step > 0f) FireEvents(s, prev, m_Time, inclusive);
            if (m_State == s) TryTransition();
        }

        void FireEvents(AnimatorState s, float prev, float cur, bool inclusive)
        {
            var due = new List<(float, AnimatorEvent)>();
            const float eps = 1e-5f; // windows (prev, cur] shifted by eps, so float steps neither miss nor repeat an event
            for (int k = (int)Math.Floor(prev + eps); k <= (int)Math.Floor(cur + eps) && (s.loop || k == 0); k++)
                foreach (var e in s.events)
                {
                    float t = k + e.normalizedTime;
                    if ((inclusive ? t >= prev - eps : t > prev + eps) && t <= cur + eps) due.Add((t, e));
                }
            foreach (var (_, e) in due.OrderBy(d => d.Item1))
            {
                if (m_Destroyed || !m_GO.ActiveInHierarchy) return;
                bool any = false;
                foreach (var c in m_GO.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && Engine.CallMessage(mb, e.functionName, e.parameter, e.parameter != null, true)) any = true;
                if (!any) Debug.LogError("'" + m_GO.m_Name + "' AnimationEvent '" + e.functionName + "' on animation '" + s.name + "' has no receiver! Are you missing a component?");
            }
        }

        void TryTransition()
        {
            foreach (var t in m_Controller.transitions.Where(t => t.from == null).Concat(m_Controller.transitions.Where(t => t.from == m_State.name)))
            {
                if (!t.hasExitTime && t.conditions.Count == 0) continue;
                if (t.from == null && !t.canTransitionToSelf && t.to == m_State.name) continue;
                if (t.hasExitTime && m_Time + 1e-5f < t.exitTime) continue;
                if (!t.conditions.All(Holds)) continue;
                foreach (var c in t.conditions)
                    if (m_Params.TryGetValue(StringToHash(c.parameter), out var p) && p.type == AnimatorControllerParameterType.Trigger) p.b = false;
                var target = m_Controller.Find(t.to ?? m_Controller.defaultState ?? "");
                // The state switches at once. Unity blends into the target over the transition's
                // duration.
                if (target != null) Enter(target, 0f);
                return;
            }
        }
        bool Holds(AnimatorCondition c)
        {
            var p = GetParam(StringToHash(c.parameter), AnimatorControllerParameterType.Float, false);
            float v = p == null ? 0f : p.type == AnimatorControllerParameterType.Int ? p.i : p.f;
            switch (c.mode)
            {
                case AnimatorConditionMode.If: return p != null && p.b;
                case AnimatorConditionMode.IfNot: return p == null || !p.b;
                case AnimatorConditionMode.Greater: return v > c.threshold;
                case AnimatorConditionMode.Less: return v < c.threshold;
                case AnimatorConditionMode.Equals: return v == c.threshold;
                default: return v != c.threshold;
            }
        }
    }
}
