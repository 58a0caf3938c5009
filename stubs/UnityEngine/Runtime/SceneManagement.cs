// Part of the engine stand-in: SceneManager/Scene (scenes are the host's set-ups) and Resources (host prefabs, blank art placeholders).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }
        public string name => m_Data?.name;
        public int buildIndex => m_Data?.buildIndex ?? -1;
        public string path => m_Data == null ? null : "Assets/Scenes/" + m_Data.name + ".unity";
        public int handle => m_Data?.handle ?? 0;
        public bool isLoaded => m_Data != null && m_Data.loaded;
        public bool isDirty => false;
        public int rootCount => m_Data?.roots.Count ?? 0;
        public bool IsValid() => m_Data != null && !m_Data.unloaded;
        public GameObject[] GetRootGameObjects() => m_Data == null ? new GameObject[0] : m_Data.roots.Where(g => !g.m_Destroyed).ToArray();
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }
        public bool Equals(Scene other) => m_Data == other.m_Data;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
        public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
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

        public static int sceneCount { get { Engine.CheckThread("get_sceneCount"); return Engine.Loaded.Count; } }
        public static int sceneCountInBuildSettings => Engine.SceneOrder.Count;
        public static Scene GetActiveScene() { Engine.CheckThread("GetActiveScene"); return new Scene(Engine.Active); }
        public static bool SetActiveScene(Scene scene)
        {
            Engine.CheckThread("SetActiveScene");
            if (!scene.isLoaded || !Engine.Loaded.Contains(scene.m_Data)) return false;
            var prev = Engine.Active; Engine.Active = scene.m_Data;
            if (prev != scene.m_Data) RaiseActiveChanged(new Scene(prev), scene);
            return true;
        }
        public static Scene GetSceneAt(int index) { Engine.CheckThread("GetSceneAt"); return new Scene(Engine.Loaded[index]); }
        public static Scene GetSceneByName(string name) { Engine.CheckThread("GetSceneByName"); return new Scene(Engine.Loaded.FirstOrDefault(s => s.name == Clean(name))); }
        public static Scene GetSceneByBuildIndex(int buildIndex) { Engine.CheckThread("GetSceneByBuildIndex"); return new Scene(Engine.Loaded.FirstOrDefault(s => s.buildIndex == buildIndex)); }
        public static Scene GetSceneByPath(string scenePath) => GetSceneByName(scenePath);

        static string Clean(string name)
        {
            if (name == null) return null;
            name = name.Replace('\\', '/');
            if (name.EndsWith(".unity")) name = name.Substring(0, name.Length - 6);
            return Engine.SceneBuilds.ContainsKey(name) ? name : name.Substring(name.LastIndexOf('/') + 1);
        }
        /// <summary>The set-up's name, or null (after logging Unity's error) when the host has none of that name/index.</summary>
        static string Resolve(string name, int index)
        {
            Engine.CheckThread("LoadScene");
            if (name == null)
            {
                if (index >= 0 && index < Engine.SceneOrder.Count) return Engine.SceneOrder[index];
                Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var n = Clean(name);
            if (Engine.SceneBuilds.ContainsKey(n)) return n;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return null;
        }

        /// <summary>Queues the load; it happens at the end of the current frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) { var n = Resolve(sceneName, -1); if (n != null) Engine.PendingLoads.Add((n, mode, null)); }
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { var n = Resolve(null, sceneBuildIndex); if (n != null) Engine.PendingLoads.Add((n, mode, null)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(Resolve(sceneName, -1), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Queue(Resolve(null, sceneBuildIndex), mode);
        static AsyncOperation Queue(string name, LoadSceneMode mode)
        {
            if (name == null) return null;
            var op = new AsyncOperation { m_Progress = 0.9f };
            Engine.PendingLoads.Add((name, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            Engine.CheckThread("UnloadSceneAsync");
            if (!scene.isLoaded || Engine.Loaded.Count < 2) return null;
            Engine.UnloadScene(scene.m_Data);
            if (Engine.Active == scene.m_Data) Engine.Active = Engine.Loaded[0];
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            Engine.CheckThread("MoveGameObjectToScene");
            if (go == null || !scene.isLoaded || go.m_Transform.m_Parent != null) return;
            go.m_Scene?.roots.Remove(go);
            Engine.SetScene(go, scene.m_Data);
            scene.m_Data.roots.Add(go);
        }
    }
}

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilds = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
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
            if (s_Assets.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
            bool sceneType = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (type.IsInterface && type != typeof(Object));
            var go = (sceneType || type == typeof(Object)) ? Prefab(path) : null;
            if (go != null) return type == typeof(GameObject) || type == typeof(Object) ? go : go.Find(type);
            if (type == typeof(Object) && go == null)
                type = s_ArtFolders.Where(f => path.StartsWith(f.Key + "/")).Select(f => f.Value).FirstOrDefault() ?? type;
            if (type == typeof(Object) || !typeof(Object).IsAssignableFrom(type)) return null;
            if (sceneType) { Debug.LogWarning("Resources.Load<" + type.Name + ">(\"" + path + "\"): nothing at that path."); return null; }
            if (type.IsAbstract) return null;
            if (s_Blanks.TryGetValue((path, type), out var blank) && blank != null) return blank;
            try { blank = (Object)Activator.CreateInstance(type, true); }
            catch (Exception) { return null; }
            blank.m_Name = LastPart(path);
            return s_Blanks[(path, type)] = blank;
        }
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { m_Asset = Load(path, type) };
            r.Complete();
            return r;
        }
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        /// <summary>The registered prefabs and assets in that folder (and below) that are of the type.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Norm(path);
            bool In(string p) => path == "" || p == path || p.StartsWith(path + "/");
            return s_PrefabBuilds.Keys.Concat(s_Assets.Keys).Where(In).Distinct().OrderBy(p => p, StringComparer.Ordinal)
                .Select(p => Load(p, systemTypeInstance)).Where(o => o != null && systemTypeInstance.IsInstanceOfType(o)).ToArray();
        }
        public static T GetBuiltinResource<T>(string path) where T : Object => Load<T>(path);
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
