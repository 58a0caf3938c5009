// Part of the engine stand-in: UnityEngine.Video.VideoPlayer, which shows nothing but keeps url, time and speed, advances time while playing and raises Unity's events.
using System;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }
    public enum VideoRenderMode { CameraFarPlane = 0, MaterialOverride = 3 }

    public sealed class VideoClip : Object
    {
        [SerializeField] internal double m_Length;
        [SerializeField] internal double m_FrameRate = 30.0;
        public double length => m_Length;
        public double frameRate => m_FrameRate;
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);

        /// <summary>Stand-in setting (not Unity's): the length in seconds given to videos played from a url; 0 means unknown, and then playback never reaches an end.</summary>
        public static double UrlVideoLength = 0.0;

        [SerializeField] VideoSource m_DataSource = VideoSource.VideoClip;
        [SerializeField] VideoClip m_VideoClip;
        [SerializeField] string m_Url = "";
        [SerializeField] float m_PlaybackSpeed = 1f;
        [SerializeField] bool m_Looping, m_PlayOnAwake = true, m_SendFrameReadyEvents;
        [SerializeField] VideoRenderMode m_RenderMode = VideoRenderMode.MaterialOverride;
        [NonSerialized] double m_Time;
        [NonSerialized] bool m_Prepared, m_Playing, m_Paused, m_PreparePending, m_StartPending, m_SeekPending;
        [NonSerialized] long m_LastFrame = -1;

        [field: NonSerialized] public event EventHandler prepareCompleted, started, loopPointReached, seekCompleted;
        [field: NonSerialized] public event ErrorEventHandler errorReceived;
        [field: NonSerialized] public event FrameReadyEventHandler frameReady;

        public VideoSource source { get => m_DataSource; set { m_DataSource = value; Unprepare(); } }
        public string url { get => m_Url; set { m_Url = value ?? ""; Unprepare(); } }
        public float playbackSpeed { get => m_PlaybackSpeed; set => m_PlaybackSpeed = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public VideoRenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }

        public bool isPlaying => m_Playing && !m_Paused;
        public double length => !m_Prepared ? 0.0 : m_DataSource == VideoSource.Url ? UrlVideoLength : m_VideoClip != null ? m_VideoClip.length : 0.0;
        public float frameRate => m_DataSource == VideoSource.VideoClip && m_VideoClip != null ? (float)m_VideoClip.frameRate : 30f;
        public long frame { get => m_Prepared ? (long)(m_Time * frameRate) : -1; set => time = value / (double)frameRate; }
        public double time
        {
            get => m_Time;
            set { m_Time = Math.Max(0.0, length > 0 ? Math.Min(value, length) : value); m_SeekPending = true; }
        }

        bool HasSource => m_DataSource == VideoSource.Url ? !string.IsNullOrEmpty(m_Url) : m_VideoClip != null;
        void Unprepare() { m_Prepared = m_Playing = m_Paused = m_StartPending = false; m_Time = 0; m_LastFrame = -1; }

        /// <summary>Preparation completes on the next frame, as it does asynchronously in Unity.</summary>
        public void Prepare()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Cannot Prepare a disabled VideoPlayer"); return; }
            if (!m_Prepared) m_PreparePending = true;
        }
        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Cannot Play a disabled VideoPlayer"); return; }
            if (m_Paused) { m_Paused = false; return; }
            if (m_Playing) return;
            Prepare();
            m_Playing = true; m_StartPending = true;
        }
        public void Stop() { m_Playing = m_Paused = m_StartPending = m_PreparePending = false; m_Time = 0; m_Prepared = false; m_LastFrame = -1; }

        internal override void EngineEnable() { if (m_PlayOnAwake && HasSource) Play(); }
        internal override void EngineDisable() => Stop();

        internal override void EngineUpdate()
        {
            if (m_PreparePending)
            {
                m_PreparePending = false;
                if (!HasSource)
                {
                    m_Playing = m_StartPending = false;
                    errorReceived?.Invoke(this, m_DataSource == VideoSource.Url ? "VideoPlayer cannot play url: " + m_Url : "VideoPlayer has no clip");
                    return;
                }
                m_Prepared = true;
                prepareCompleted?.Invoke(this);
                return; // playback (and the started event) begins on the following frame
            }
            if (!m_Prepared) return;
            if (m_SeekPending) { m_SeekPending = false; seekCompleted?.Invoke(this); }
            if (!m_Playing || m_Paused) return;
            if (m_StartPending) { m_StartPending = false; started?.Invoke(this); RaiseFrame(); return; }
            m_Time += Time.deltaTime * m_PlaybackSpeed;
            double len = length;
            if (len > 0 && m_Time >= len)
            {
                if (m_Looping) m_Time %= len; else { m_Time = len; m_Playing = false; }
                loopPointReached?.Invoke(this);
            }
            RaiseFrame();
        }
        void RaiseFrame()
        {
            long f = frame;
            if (!m_SendFrameReadyEvents || f == m_LastFrame) return;
            m_LastFrame = f;
            frameReady?.Invoke(this, f);
        }
    }
}
