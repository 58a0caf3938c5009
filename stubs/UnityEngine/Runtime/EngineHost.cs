// Part of the engine stand-in: EngineHost, the API through which the host (the Unity player's part) and tests drive the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Game time of one frame in seconds (before Time.timeScale); one FixedUpdate runs per frame.</summary>
        public const float FrameTime = 0.02f;

        /// <summary>Raised for every Debug.Log* line (on the thread that logged it), after it is written to standard error.</summary>
        public static event Action<LogType, string> LogMessage;
        /// <summary>True once Application.Quit has been called since Boot.</summary>
        public static bool QuitCalled => Application.s_QuitRequested;

        internal static void RaiseLog(LogType type, string text) { try { LogMessage?.Invoke(type, text); } catch { } }

        /// <summary>Resets all engine state (scene objects are dropped without messages, time, input, coroutines, physics contacts,
        /// built prefabs, PlayerPrefs cache, SceneManager events) and makes the calling thread the main thread.
        /// Registrations (scenes, prefabs, assets) and the host's event subscriptions are kept. Leaves an empty unnamed active scene.</summary>
        public static void Boot() => Engine.Boot();

        /// <summary>Registers a scene set-up: build creates the scene's GameObjects (as a scene file would).
        /// Awake/OnEnable run only after build returns, for the whole scene, as a scene load does.</summary>
        public static void RegisterScene(string name, Action build) => Engine.SceneBuilds[name] = build;

        /// <summary>Registers a prefab for Resources.Load(path) (path as the game passes it, e.g. "Prefabs/Enemy/Dragon").
        /// build runs once, lazily (again after Boot), in asset mode: the GameObjects it creates belong to no scene and get no messages;
        /// the root it returns is renamed to the path's last part. Instantiate it to get live copies.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) => Resources.s_PrefabBuilds[Resources.Norm(path)] = build;
        /// <summary>Declares what kind of art a Resources folder holds, so that an untyped Resources.Load of a path under it gives a blank asset of that type.</summary>
        public static void RegisterArtFolder(string folder, Type type) => Resources.s_ArtFolders[Resources.Norm(folder)] = type;

        /// <summary>Loads a registered scene now (single mode: other scenes' objects, bar DontDestroyOnLoad ones, are destroyed with
        /// OnDisable/OnDestroy), then processes the Destroy calls made during Awake. Used at boot; games use SceneManager.LoadScene.</summary>
        public static void LoadScene(string name)
        {
            Engine.CheckThread("LoadScene");
            if (!Engine.SceneBuilds.ContainsKey(name)) throw new ArgumentException("No scene set-up registered as '" + name + "'.");
            Engine.LoadSceneNow(name, LoadSceneMode.Single);
            Engine.ProcessDestroysNow();
        }

        /// <summary>Runs one frame: Start for new scripts, FixedUpdate, trigger/collision messages, WaitForFixedUpdate coroutines,
        /// Update, coroutines (null, WaitForSeconds, WWW...), Invokes, Animators (and other engine updates),
        /// LateUpdate, WaitForEndOfFrame coroutines, pending scene loads, then Destroy takes effect.</summary>
        public static void Step() => Engine.Step();
        /// <summary>Runs frames for that much time: round(seconds / FrameTime) frames (unscaled by timeScale).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Engine.Step();
        }

        // ---- input feed: each event takes effect when the next frame starts; a key's Down and Up never share a frame ----
        /// <summary>Presses a key (GetKeyDown true for one frame, GetKey until released).</summary>
        public static void KeyDown(KeyCode key) => Input.KeyDown(key);
        /// <summary>Releases a key (GetKeyUp true for one frame).</summary>
        public static void KeyUp(KeyCode key) => Input.KeyUp(key);
        /// <summary>Parses Unity's KeyCode names ("Space", "A", "Alpha1", "UpArrow"), in any case.</summary>
        public static KeyCode ParseKey(string name) => Enum.TryParse(name, true, out KeyCode k) && !char.IsDigit(name[0]) ? k : throw new ArgumentException("Input Key named: " + name + " is unknown");
        /// <summary>Puts one finger on the screen at (x, y) pixels (TouchPhase.Began); also moves the mouse and presses mouse button 0.</summary>
        public static void TouchDown(float x, float y) => Input.FingerDown(new Vector2(x, y));
        /// <summary>Moves the finger (TouchPhase.Moved that frame, Stationary after) and the mouse.</summary>
        public static void TouchMove(float x, float y) => Input.FingerMove(new Vector2(x, y));
        /// <summary>Lifts the finger (TouchPhase.Ended for one frame, then no touch) and releases mouse button 0.</summary>
        public static void TouchUp() => Input.FingerUp();

        /// <summary>Like GameObject.Find, but also finds inactive objects (path "A/B/C" or a name; leading '/' anchors at a root).</summary>
        public static GameObject Find(string path) => Engine.FindByPath(path, true);
    }
}
