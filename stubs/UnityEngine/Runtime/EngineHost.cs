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
        /// <summary>Raised when the game calls Application.Quit (with its exit code); the host decides whether to exit.</summary>
        public static event Action<int> QuitRequested;
        /// <summary>True once Application.Quit has been called since Boot.</summary>
        public static bool QuitCalled => Application.s_QuitRequested;

        internal static void RaiseLog(LogType type, string text) { try { LogMessage?.Invoke(type, text); } catch { } }
        internal static void RaiseQuit(int code) { try { QuitRequested?.Invoke(code); } catch (Exception e) { Debug.LogException(e); } }

        /// <summary>Resets all engine state (scene objects are dropped without messages, time, input, coroutines, physics contacts,
        /// built prefabs, PlayerPrefs cache, SceneManager events) and makes the calling thread the main thread.
        /// Registrations (scenes, prefabs, assets) and the host's event subscriptions are kept. Leaves an empty unnamed active scene.</summary>
        public static void Boot() => Engine.Boot();

        /// <summary>True on the thread that called Boot.</summary>
        public static bool IsMainThread => System.Threading.Thread.CurrentThread == Engine.MainThread;

        /// <summary>Registers a scene set-up: build creates the scene's GameObjects (as a scene file would). Build index = registration order.
        /// Awake/OnEnable run only after build returns, for the whole scene, as a scene load does.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!Engine.SceneBuilds.ContainsKey(name)) Engine.SceneOrder.Add(name);
            Engine.SceneBuilds[name] = build;
        }
        /// <summary>Names of the registered scenes, in build-index order.</summary>
        public static IReadOnlyList<string> SceneNames => Engine.SceneOrder;

        /// <summary>Registers a prefab for Resources.Load(path) (path as the game passes it, e.g. "Prefabs/Enemy/Dragon").
        /// build runs once, lazily (again after Boot), in asset mode: the GameObjects it creates belong to no scene and get no messages;
        /// the root it returns is renamed to the path's last part. Instantiate it to get live copies.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) => Resources.s_PrefabBuilds[Resources.Norm(path)] = build;
        /// <summary>Registers a ready-made asset (TextAsset, Sprite, Texture2D...) that Resources.Load(path[, type]) returns when the type fits.</summary>
        public static void RegisterAsset(string path, Object asset) => Resources.s_Assets[Resources.Norm(path)] = asset;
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
        /// Update, coroutines (null, WaitForSeconds, WaitUntil, WWW...), Invokes, timed Destroy, Animators (and other engine updates),
        /// LateUpdate, WaitForEndOfFrame coroutines, pending scene loads, then Destroy takes effect.</summary>
        public static void Step() => Engine.Step();
        /// <summary>Runs frames for that much time: round(seconds / FrameTime) frames (unscaled by timeScale).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Engine.Step();
        }
        /// <summary>Runs frames until the condition holds (checked before each frame) or maxSeconds pass; true if it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = (int)Math.Round(maxSeconds / FrameTime);
            for (int i = 0; i < frames; i++) { if (condition()) return true; Engine.Step(); }
            return condition();
        }

        // ---- input feed: each event takes effect when the next frame starts; a key's Down and Up never share a frame ----
        /// <summary>Presses a key (GetKeyDown true for one frame, GetKey until released).</summary>
        public static void KeyDown(KeyCode key) => Input.KeyDown(key);
        /// <summary>Releases a key (GetKeyUp true for one frame).</summary>
        public static void KeyUp(KeyCode key) => Input.KeyUp(key);
        /// <summary>Presses a key for exactly one frame: runs that frame and the next (where GetKeyUp is seen).</summary>
        public static void TapKey(KeyCode key) { KeyDown(key); Step(); KeyUp(key); Step(); }
        /// <summary>Parses Unity's KeyCode names ("Space", "A", "Alpha1", "UpArrow") or Input names ("space", "up").</summary>
        public static KeyCode ParseKey(string name) => Enum.TryParse(name, true, out KeyCode k) && !char.IsDigit(name[0]) ? k : Input.ParseKey(name);
        /// <summary>Puts one finger on the screen at (x, y) pixels (TouchPhase.Began); also moves the mouse and presses mouse button 0.</summary>
        public static void TouchDown(float x, float y) => Input.FingerDown(new Vector2(x, y));
        /// <summary>Moves the finger (TouchPhase.Moved that frame, Stationary after) and the mouse.</summary>
        public static void TouchMove(float x, float y) => Input.FingerMove(new Vector2(x, y));
        /// <summary>Lifts the finger (TouchPhase.Ended for one frame, then no touch) and releases mouse button 0.</summary>
        public static void TouchUp() => Input.FingerUp();
        /// <summary>Moves the mouse pointer (pixels, origin bottom-left).</summary>
        public static void SetMousePosition(float x, float y) => Input.SetMouse(new Vector2(x, y));
        /// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void MouseButton(int button, bool down) { if (down) Input.KeyDown(KeyCode.Mouse0 + button); else Input.KeyUp(KeyCode.Mouse0 + button); }
        /// <summary>Scrolls the mouse wheel for one frame.</summary>
        public static void Scroll(float x, float y) => Input.Scroll(new Vector2(x, y));

        // ---- settings ----
        /// <summary>Screen.width/height (default 1920x1080; Boot restores it).</summary>
        public static void SetScreenSize(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }
        /// <summary>Application.version (default "1.0").</summary>
        public static string Version { get => Application.s_Version; set => Application.s_Version = value; }
        /// <summary>Application.platform (default LinuxPlayer).</summary>
        public static RuntimePlatform Platform { get => Application.s_Platform; set => Application.s_Platform = value; }

        // ---- looking at the world ----
        /// <summary>Like GameObject.Find, but also finds inactive objects (path "A/B/C" or a name; leading '/' anchors at a root).</summary>
        public static GameObject Find(string path) => Engine.FindByPath(path, true);
        /// <summary>The active scene.</summary>
        public static Scene ActiveScene => new Scene(Engine.Active);
        /// <summary>Root GameObjects of the loaded scenes, then those kept by DontDestroyOnLoad.</summary>
        public static GameObject[] RootObjects => Engine.AllScenes().SelectMany(s => s.roots).Where(g => !g.m_Destroyed).ToArray();
        /// <summary>Every GameObject in the loaded scenes (and DontDestroyOnLoad), depth first, inactive ones too.</summary>
        public static IEnumerable<GameObject> AllObjects => Engine.AllSceneObjects();
        /// <summary>The path of an object as GameObject.Find takes it ("Root/Child/Leaf").</summary>
        public static string PathOf(GameObject go)
        {
            var parts = new List<string>();
            for (var t = go.m_Transform; t != null; t = t.m_Parent) parts.Insert(0, t.m_GO.m_Name);
            return string.Join("/", parts);
        }
    }
}
