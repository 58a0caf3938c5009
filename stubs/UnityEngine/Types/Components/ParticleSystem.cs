// Part of the engine stand-in: UnityEngine.ParticleSystem, no particles but Unity's play state and the modules the scripts set.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        enum State { Stopped, Playing, Paused }

        [SerializeField] float m_Duration = 5f, m_StartLifetime = 5f, m_SimulationSpeed = 1f;
        [SerializeField] bool m_Looping = true, m_PlayOnAwake = true;
        [SerializeField] Color m_StartColor = Color.white;
        [SerializeField] bool m_EmissionEnabled = true;
        [NonSerialized] State m_State = State.Stopped;
        [NonSerialized] float m_PlayStart, m_PausedAfter;

        // As Unity: plays when its object becomes active if playOnAwake, and stops when it goes inactive.
        internal override void EngineEnable() { if (m_PlayOnAwake) Play(false); }
        internal override void EngineDisable() => Stop(false);

        State Current
        {
            get
            {
                if (m_State == State.Playing && !m_Looping
                    && (Time.time - m_PlayStart) * m_SimulationSpeed >= m_Duration + m_StartLifetime) m_State = State.Stopped;
                return m_State;
            }
        }

        public bool isPlaying => Current == State.Playing;
        public bool isPaused => Current == State.Paused;
        public bool isStopped => Current == State.Stopped;
        public bool isEmitting => isPlaying && m_EmissionEnabled;
        public float time => Current == State.Stopped ? 0f : (Current == State.Paused ? m_PausedAfter : (Time.time - m_PlayStart) * m_SimulationSpeed);

        [Obsolete("Use main.loop instead.")]
        public bool loop { get => m_Looping; set => m_Looping = value; }

        public void Play() => Play(true);
        public void Play(bool withChildren) => ForEach(withChildren, p =>
        {
            if (p.Current == State.Paused) p.m_PlayStart = Time.time - p.m_PausedAfter / p.m_SimulationSpeed;
            else if (p.Current != State.Playing) p.m_PlayStart = Time.time;
            p.m_State = State.Playing;
        });
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) => ForEach(withChildren, p =>
        {
            if (p.Current != State.Playing) return;
            p.m_PausedAfter = p.time; p.m_State = State.Paused;
        });
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => ForEach(withChildren, p => p.m_State = State.Stopped);
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren) => isPlaying;

        void ForEach(bool withChildren, Action<ParticleSystem> act)
        {
            if (!withChildren) { act(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>Like Unity's: a handle, so setting a property on a copy changes the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem p;
            internal MainModule(ParticleSystem p) { this.p = p; }
            public float duration { get => p.m_Duration; set => p.m_Duration = value; }
            public bool loop { get => p.m_Looping; set => p.m_Looping = value; }
            public bool playOnAwake { get => p.m_PlayOnAwake; set => p.m_PlayOnAwake = value; }
            public float simulationSpeed { get => p.m_SimulationSpeed; set => p.m_SimulationSpeed = value; }
            public float startLifetime { get => p.m_StartLifetime; set => p.m_StartLifetime = value; }
            public Color startColor { get => p.m_StartColor; set => p.m_StartColor = value; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem p;
            internal EmissionModule(ParticleSystem p) { this.p = p; }
            public bool enabled { get => p.m_EmissionEnabled; set => p.m_EmissionEnabled = value; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer { }
}
