// Part of the engine stand-in: Time (simulated), Debug (log to stderr + event), Application, Screen and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>Each frame advances by EngineHost.FrameTime (scaled by timeScale for game time).</summary>
    public static class Time
    {
        internal static double s_Time, s_LevelLoad;
        internal static int s_Frame;
        internal static float s_Scale = 1f, s_FixedDelta = EngineHost.FrameTime;
        internal static bool s_InFixed;

        internal static void Reset() { s_Time = s_LevelLoad = 0; s_Frame = 0; s_Scale = 1f; s_FixedDelta = EngineHost.FrameTime; s_InFixed = false; }
        /// <summary>
        /// Each frame adds the fixed EngineHost.FrameTime (times timeScale), whatever real time has
        /// passed. Unity advances by the measured time of the frame.
        /// </summary>
        internal static void BeginFrame() { s_Frame++; s_Time += EngineHost.FrameTime * s_Scale; }
        static float Read(string what, double v) { Engine.CheckThread(what); return (float)v; }

        public static float time => Read("get_time", s_Time);
        public static float deltaTime => Read("get_deltaTime", s_InFixed ? s_FixedDelta : EngineHost.FrameTime * s_Scale);
        public static float unscaledDeltaTime => Read("get_unscaledDeltaTime", EngineHost.FrameTime);
        public static float fixedDeltaTime { get => Read("get_fixedDeltaTime", s_FixedDelta); set { Engine.CheckThread("set_fixedDeltaTime"); s_FixedDelta = Math.Max(0.0001f, value); } }
        public static float timeSinceLevelLoad => Read("get_timeSinceLevelLoad", s_Time - s_LevelLoad);
        public static float timeScale
        {
            get => Read("get_timeScale", s_Scale);
            set
            {
                Engine.CheckThread("set_timeScale");
                if (value < 0f || value > 100f) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
                s_Scale = value;
            }
        }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    /// <summary>Writes "[log] ", "[warning] " or "[error] " lines to standard error and raises EngineHost.LogMessage.</summary>
    public static class Debug
    {
        static readonly object s_Gate = new object();

        internal static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "[log] " : type == LogType.Warning ? "[warning] " : "[error] ";
            lock (s_Gate) Console.Error.WriteLine(prefix + text);
            EngineHost.RaiseLog(type, text);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        /// <summary>
        /// The context is ignored here. Unity uses it to link the message to that object.
        /// </summary>
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);
    }

    public static class Application
    {
        /// <summary>
        /// Unity reads this from the player settings. Here it is whatever the host sets, "1.0" if
        /// it sets nothing.
        /// </summary>
        internal static string s_Version = "1.0";
        internal static bool s_QuitRequested;

        internal static void Reset() { s_QuitRequested = false; }

        public static string version => s_Version;
        /// <summary>$UNITY_DATA_PATH, else a folder under the temp dir; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>Sends OnApplicationQuit to the scripts; the host ends the run (EngineHost.QuitCalled).</summary>
        public static void Quit()
        {
            s_QuitRequested = true;
            Engine.BroadcastAll("OnApplicationQuit", null);
        }
        /// <summary>
        /// This only logs the URL. Unity hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    /// <summary>
    /// Unity's enum also has Unknown = 0 and AutoRotation = 5, which this stub leaves out.
    /// </summary>
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920x1080 and changes only when Autorotate swaps it. Unity reports
        /// the real window or display size.
        /// </summary>
        internal static int s_Width = 1920, s_Height = 1080;
        internal static void Reset() { s_Width = 1920; s_Height = 1080; orientation = ScreenOrientation.LandscapeLeft; for (int i = 1; i < 5; i++) s_Autorotate[i] = true; }
        public static int width => s_Width;
        public static int height => s_Height;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        static readonly bool[] s_Autorotate = { false, true, true, true, true }; // by ScreenOrientation 1..4
        public static bool autorotateToPortrait { get => s_Autorotate[1]; set => Autorotate(1, value); }
        public static bool autorotateToPortraitUpsideDown { get => s_Autorotate[2]; set => Autorotate(2, value); }
        public static bool autorotateToLandscapeLeft { get => s_Autorotate[3]; set => Autorotate(3, value); }
        public static bool autorotateToLandscapeRight { get => s_Autorotate[4]; set => Autorotate(4, value); }
        /// <summary>As the player auto-rotates: once its orientation is no longer allowed, the screen turns to the first allowed one.</summary>
        static void Autorotate(int which, bool allowed)
        {
            s_Autorotate[which] = allowed;
            int now = (int)orientation, to = Array.IndexOf(s_Autorotate, true);
            if (now < 1 || now > 4 || s_Autorotate[now] || to < 0) return;
            if ((now <= 2) != (to <= 2)) { int w = s_Width; s_Width = s_Height; s_Height = w; }
            orientation = (ScreenOrientation)to;
        }
    }

    /// <summary>Kept in Application.persistentDataPath/PlayerPrefs.txt, written on every change.</summary>
    public class PlayerPrefs
    {
        static Dictionary<string, object> s_Data;
        static readonly object s_Gate = new object();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        internal static void Reset() { lock (s_Gate) s_Data = null; }

        static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        static string UnB64(string s) => Encoding.UTF8.GetString(Convert.FromBase64String(s));
        static Dictionary<string, object> Data
        {
            get
            {
                if (s_Data != null) return s_Data;
                s_Data = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            var p = line.Split('|');
                            if (p.Length != 3) continue;
                            var key = UnB64(p[1]);
                            if (p[0] == "i") s_Data[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
                            else if (p[0] == "f") s_Data[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
                            else s_Data[key] = UnB64(p[2]);
                        }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs could not be read: " + e.Message); }
                return s_Data;
            }
        }
        static void Set(string key, object value) { lock (s_Gate) { Data[key] = value; Write(); } }
        static T Get<T>(string key, T defaultValue) { lock (s_Gate) return Data.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
        static void Write()
        {
            var lines = Data.Select(kv => kv.Value is int i ? "i|" + B64(kv.Key) + "|" + i.ToString(CultureInfo.InvariantCulture)
                : kv.Value is float f ? "f|" + B64(kv.Key) + "|" + f.ToString("R", CultureInfo.InvariantCulture)
                : "s|" + B64(kv.Key) + "|" + B64((string)kv.Value));
            File.WriteAllLines(FilePath, lines.ToArray());
        }

        public static void SetInt(string key, int value) => Set(key, value);
        /// <summary>
        /// Unity also offers overloads that take a default value, plus SetFloat, GetFloat,
        /// DeleteAll and Save. This stub has none of them, though Data can read "f" lines.
        /// </summary>
        public static int GetInt(string key) => Get(key, 0);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static string GetString(string key) => Get(key, "");
        public static bool HasKey(string key) { lock (s_Gate) return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_Gate) { if (Data.Remove(key)) Write(); } }
    }
}
