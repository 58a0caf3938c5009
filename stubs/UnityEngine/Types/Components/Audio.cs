// Part of the engine stand-in: UnityEngine.AudioSource, silent but keeping its clip and play state.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_PlayOnAwake = true;
        [System.NonSerialized] bool m_Playing;
        [System.NonSerialized] float m_StartTime;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }

        /// <summary>Seconds into the clip.</summary>
        public float time => !m_Playing ? 0f : Time.time - m_StartTime;

        /// <summary>True from Play until Stop, or until a clip of known length has run out.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Clip == null) return false;
                if (m_Clip.length > 0f && time >= m_Clip.length) m_Playing = false;
                return m_Playing;
            }
        }

        // As Unity: plays its clip when enabled if playOnAwake, and stops when disabled.
        internal override void EngineEnable() { if (m_PlayOnAwake && m_Clip != null) Play(); }
        internal override void EngineDisable() => Stop();

        public void Play()
        {
            Engine.CheckThread("Play");
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            m_Playing = true; m_StartTime = Time.time;
        }
        public void Stop() { m_Playing = false; }

        /// <summary>As Unity: plays the clip from a new "One shot audio" object at that point, destroyed once the clip
        /// has played; the stand-in's clips are blank, of no length, so at the end of the frame.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var source = new GameObject("One shot audio").AddComponent<AudioSource>();
            source.transform.position = position;
            source.clip = clip;
            source.Play();
            Object.Destroy(source.gameObject);
        }
    }
}
