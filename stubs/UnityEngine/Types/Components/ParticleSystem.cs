// Part of the engine stand-in: UnityEngine.ParticleSystem, no particles but Unity's play state.
using System;

namespace UnityEngine
{
    /// <summary>
    /// No particles are emitted or simulated: only the play, pause and stop state and the elapsed
    /// time are kept, whereas Unity's system simulates and draws particles.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        enum State { Stopped, Playing, Paused }

        [SerializeField] float m_Duration = 5f, m_StartLifetime = 5f, m_SimulationSpeed = 1f;
        [SerializeField] bool m_Looping = true, m_PlayOnAwake = true;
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

        void ForEach(bool withChildren, Action<ParticleSystem> act)
        {
            if (!withChildren) { act(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
        }
    }
}
