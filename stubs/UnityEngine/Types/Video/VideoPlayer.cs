// Part of the engine stand-in: UnityEngine.Video.VideoPlayer, which shows nothing but keeps url, time and speed, advances time while playing and raises Unity's events.
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }
    public enum VideoRenderMode { CameraFarPlane = 0, MaterialOverride = 3 }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        [SerializeField] VideoSource m_DataSource = VideoSource.VideoClip;
        [SerializeField] string m_Url = "";
        [SerializeField] float m_PlaybackSpeed = 1f;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] VideoRenderMode m_RenderMode = VideoRenderMode.MaterialOverride;
        [System.NonSerialized] double m_Time;
        [System.NonSerialized] bool m_Prepared, m_Playing, m_PreparePending, m_StartPending;

        [field: System.NonSerialized] public event EventHandler prepareCompleted, started;

        public VideoSource source { get => m_DataSource; set { m_DataSource = value; Unprepare(); } }
        public string url { get => m_Url; set { m_Url = value ?? ""; Unprepare(); } }
        public float playbackSpeed { get => m_PlaybackSpeed; set => m_PlaybackSpeed = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public VideoRenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }

        public bool isPlaying => m_Playing;
        /// <summary>A url's length is unknown, as nothing is played; so playback never reaches an end.</summary>
        public double length => 0.0;
        public double time => m_Time;

        // Only a url can be played: no clip is ever given.
        bool HasSource => m_DataSource == VideoSource.Url && !string.IsNullOrEmpty(m_Url);
        void Unprepare() { m_Prepared = m_Playing = m_StartPending = false; m_Time = 0; }

        /// <summary>Preparation completes on the next frame, as it does asynchronously in Unity.</summary>
        public void Prepare()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Cannot Prepare a disabled VideoPlayer"); return; }
            if (!m_Prepared) m_PreparePending = true;
        }
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Cannot Play a disabled VideoPlayer"); return; }
            if (m_Playing) return;
            Prepare();
            m_Playing = true; m_StartPending = true;
        }

        internal override void EngineEnable() { if (m_PlayOnAwake && HasSource) Play(); }
        internal override void EngineDisable() { Unprepare(); m_PreparePending = false; }

        internal override void EngineUpdate()
        {
            if (m_PreparePending)
            {
                m_PreparePending = false;
                if (!HasSource) { m_Playing = m_StartPending = false; return; }
                m_Prepared = true;
                prepareCompleted?.Invoke(this);
                return; // playback (and the started event) begins on the following frame
            }
            if (!m_Prepared || !m_Playing) return;
            if (m_StartPending) { m_StartPending = false; started?.Invoke(this); return; }
            m_Time += Time.deltaTime * m_PlaybackSpeed;
        }
    }
}
