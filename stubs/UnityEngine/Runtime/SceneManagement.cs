// Part of the engine stand-in: SceneManager/Scene (scenes are the host's set-ups) and Resources (host prefabs, blank art placeholders).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, while Unity also has Additive, which keeps the scenes already
    /// loaded.
    /// </summary>
    public enum LoadSceneMode { Single = 0 }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }
        public string name => m_Data?.name;
        public int handle => m_Data?.handle ?? 0;
        public bool Equals(Scene other) => m_Data == other.m_Data;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static void Reset() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
        internal static void RaiseLoaded(Scene s, LoadSceneMode m) { try { sceneLoaded?.Invoke(s, m); } catch (Exception e) { Debug.LogException(e); } }
        internal static void RaiseUnloaded(Scene s) { try { sceneUnloaded?.Invoke(s); } catch (Exception e) { Debug.LogException(e); } }
        internal static void RaiseActiveChanged(Scene a, Scene b) { try { activeSceneChanged?.Invoke(a, b); } catch (Exception e) { Debug.LogException(e); } }

        public static Scene GetActiveScene() { Engine.CheckThread("GetActiveScene"); return new Scene(Engine.Active); }

        static string Clean(string name)
        {
            if (name == null) return null;
            name = name.Replace('\\', '/');
            if (name.EndsWith(".unity")) name = name.Substring(0, name.Length - 6);
            return Engine.SceneBuilds.ContainsKey(name) ? name : name.Substring(name.LastIndexOf('/') + 1);
        }
        /// <summary>The set-up's name, or null (after logging Unity's error) when the host has none of that name.</summary>
        static string Resolve(string name)
        {
            Engine.CheckThread("LoadScene");
            var n = Clean(name);
            if (n != null && Engine.SceneBuilds.ContainsKey(n)) return n;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return null;
        }

        /// <summary>Queues the load; it happens at the end of the current frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) { var n = Resolve(sceneName); if (n != null) Engine.PendingLoads.Add((n, mode, null)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(Resolve(sceneName), mode);
        static AsyncOperation Queue(string name, LoadSceneMode mode)
        {
            if (name == null) return null;
            var op = new AsyncOperation();
            Engine.PendingLoads.Add((name, mode, op));
            return op;
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilds = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, Type> s_ArtFolders = new Dictionary<string, Type>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> s_Blanks = new Dictionary<(string, Type), Object>();

        internal static void Reset() { s_Prefabs.Clear(); s_Blanks.Clear(); }
        internal static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');
        static string LastPart(string path) => path.Substring(path.LastIndexOf('/') + 1);

        /// <summary>The registered prefab, built once in asset mode (no scene, no messages).</summary>
        internal static GameObject Prefab(string path)
        {
            if (s_Prefabs.TryGetValue(path, out var go) && go != null) return go;
            if (!s_PrefabBuilds.TryGetValue(path, out var build)) return null;
            if (Engine.Active == null) Engine.Boot();
            Engine.AssetMode++;
            try { go = build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.AssetMode--; }
            if (go == null) return null;
            go.m_Name = LastPart(path);
            return s_Prefabs[path] = go;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            path = Norm(path);
            bool sceneType = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (type.IsInterface && type != typeof(Object));
            var go = (sceneType || type == typeof(Object)) ? Prefab(path) : null;
            if (go != null) return type == typeof(GameObject) || type == typeof(Object) ? go : go.FindComponent(type);
            if (type == typeof(Object) && go == null)
                type = s_ArtFolders.Where(f => path.StartsWith(f.Key + "/")).Select(f => f.Value).FirstOrDefault() ?? type;
            if (type == typeof(Object) || !typeof(Object).IsAssignableFrom(type)) return null;
            // Unity's Resources.Load returns null without logging when nothing is found, but this
            // stub also warns for scene types.
            if (sceneType) { Debug.LogWarning("Resources.Load<" + type.Name + ">(\"" + path + "\"): nothing at that path."); return null; }
            if (type.IsAbstract) return null;
            if (s_Blanks.TryGetValue((path, type), out var blank) && blank != null) return blank;
            // An art type with nothing registered at the path still yields a new blank instance
            // named after the path's last part, cached per path and type, whereas Unity returns
            // null when no asset exists there.
            try { blank = (Object)Activator.CreateInstance(type, true); }
            catch (Exception) { return null; }
            blank.m_Name = LastPart(path);
            return s_Blanks[(path, type)] = blank;
        }
        /// <summary>
        /// Completes at once and frees nothing, unlike Unity, which unloads unreferenced assets
        /// asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
