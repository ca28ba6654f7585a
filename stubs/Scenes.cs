// Stand-in for UnityEngine.SceneManagement (scenes built by the host's registered builders), Resources (the host's registered
// prefabs, blank placeholder art), PlayerPrefs (a file under Application.persistentDataPath) and Application.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneState
    {
        public int buildIndex; public string name; public bool loaded;
        public SceneState(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
    }

    public struct Scene
    {
        internal SceneState state;
        internal Scene(SceneState s) { state = s; }
        public int buildIndex => state?.buildIndex ?? -1;
        public string name => state?.name;
        public bool isLoaded => state != null && state.loaded;
        public GameObject[] GetRootGameObjects()
        {
            var s = state;
            return Engine.objects.Where(g => !g.destroyed && g.transform.parent == null && !g.assetRoot && g.ownScene == s).ToArray();
        }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<SceneState> loaded = new List<SceneState>();
        static readonly List<(AsyncOperation op, SceneState scene)> pending = new List<(AsyncOperation, SceneState)>();
        internal static SceneState active;

        static SceneManager() { ResetAll(); }

        // Driver API: the builder of scene buildIndex (run through Engine.Build when the scene loads).
        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;

        public static Scene GetActiveScene() => new Scene(active);
        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= loaded.Count) throw new ArgumentException("sceneIndex out of range");
            return new Scene(loaded[index]);
        }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene.state;
            return true;
        }

        // Destroys the loaded scenes' objects (not prefab assets) and builds scene buildIndex:
        // at once when the host or a test asks, at the end of the frame (or tap) when the game asks during one.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (Engine.deferDepth > 0) Engine.pendingLoad = sceneBuildIndex;
            else Load(sceneBuildIndex, null);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // Each scene is named "Scene" plus its build index here, unlike Unity, which names a
            // scene after its scene asset.
            var s = new SceneState(sceneBuildIndex, "Scene" + sceneBuildIndex);
            loaded.Add(s);
            var op = new AsyncOperation();
            pending.Add((op, s));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            var s = loaded.FirstOrDefault(x => x.buildIndex == sceneBuildIndex && x.loaded);
            if (s == null) return null;
            foreach (var g in Roots(x => x == s)) Engine.DestroyNow(g);
            s.loaded = false;
            loaded.Remove(s);
            if (active == s) active = loaded.FirstOrDefault(x => x.loaded) ?? loaded.FirstOrDefault() ?? s;
            // The unload is finished before this returns and the operation is already done, unlike
            // Unity, where an unload completes over later frames.
            return new AsyncOperation { isDone = true, progress = 1f };
        }

        static IEnumerable<GameObject> Roots(Func<SceneState, bool> which) =>
            Engine.objects.ToArray().Where(g => !g.destroyed && g.transform.parent == null && !g.assetRoot && which(g.ownScene));

        static void Load(int index, SceneState s)
        {
            // Unity queues scene loads in order: a LoadScene first finishes the async loads asked for before it.
            if (s == null) foreach (var p in pending.ToArray()) Activate(p);
            if (!builders.TryGetValue(index, out var build))
            {
                Debug.LogError($"Scene with build index: {index} couldn't be loaded because it has not been added to the build settings.");
                if (s != null) loaded.Remove(s);
                return;
            }
            foreach (var g in Roots(x => true)) Engine.DestroyNow(g);
            s ??= new SceneState(index, "Scene" + index);
            loaded.Clear();
            loaded.Add(s);
            active = s;
            Engine.Build(build);
            s.loaded = true;
        }

        // Each frame: async loads make progress (0.3 a frame up to 0.9), then activate when allowed.
        internal static void StepAsyncLoads()
        {
            foreach (var p in pending.ToArray())
            {
                if (p.op.progress < 0.9f) { p.op.progress = Math.Min(0.9f, p.op.progress + 0.3f); continue; }
                if (!p.op.allowSceneActivation) continue;
                Activate(p);
            }
        }

        static void Activate((AsyncOperation op, SceneState scene) p)
        {
            pending.Remove(p);
            Load(p.scene.buildIndex, p.scene);
            p.op.progress = 1f;
            p.op.isDone = true;
        }

        internal static void ResetAll()
        {
            builders.Clear(); pending.Clear(); loaded.Clear();
            active = new SceneState(-1, "Untitled") { loaded = true };
            loaded.Add(active);
        }
    }
}

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        // Driver API: what Resources.Load(name) answers. A GameObject (or a component's object) becomes a prefab asset.
        public static void Register(string name, Object asset)
        {
            registry[name] = asset;
            var g = asset as GameObject ?? (asset as Component)?.gameObject;
            if (g != null) { g.assetRoot = true; g.ownScene = null; }
        }

        public static Object Load(string path)
        {
            if (registry.TryGetValue(path, out var o) && !Object.Dead(o)) return o;
            // A missing path that contains a slash gives a blank texture here, unlike Unity, which
            // returns null for an asset it cannot find.
            return IsArtPath(path) ? Texture2D.Blank() : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (registry.TryGetValue(path, out var o) && !Object.Dead(o))
            {
                if (o is T t) return t;
                if (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return g.GetComponent<T>();
            }
            if (typeof(T) == typeof(Sprite)) return Sprite.Blank(path) as T;
            if (typeof(T) == typeof(Texture2D) || (IsArtPath(path) && typeof(T) == typeof(Object))) return Texture2D.Blank() as T;
            return null;
        }

        // Placeholder art for a folder: a 500x500 Texture2D, then a Sprite.
        public static Object[] LoadAll(string path)
        {
            // The path is ignored and a new texture and sprite come back on every call, unlike
            // Unity, which returns the assets found under that folder.
            var tex = Texture2D.Blank();
            return new Object[] { tex, Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2()) };
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance) =>
            LoadAll(path).Where(systemTypeInstance.IsInstanceOfType).ToArray();

        static bool IsArtPath(string path) => path.Contains('/') || path.Contains('\\');
    }

    public static class Application
    {
        static string dataPath;
        public static string persistentDataPath
        {
            get => dataPath ??= Path.Combine(Directory.GetCurrentDirectory(), "data");
            // Unity has no setter here, since its persistentDataPath is read-only.
            set => dataPath = value;
        }
        /// <summary>
        /// The version is fixed here, unlike Unity, which reports the version set for the project.
        /// </summary>
        public static string version => "1.0";
        /// <summary>
        /// Quitting only sets Engine.QuitRequested here, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
        /// <summary>
        /// The URL is printed to the console, unlike Unity, which opens it with the system's
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
    }

    // Kept in "playerprefs.txt" under Application.persistentDataPath, written on each change, re-read when the path changes.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, (char type, string value)> prefs = new Dictionary<string, (char, string)>();
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static void Ensure()
        {
            if (loadedFrom == Application.persistentDataPath) return;
            loadedFrom = Application.persistentDataPath;
            prefs.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var p = line.Split('\t');
                if (p.Length == 3 && p[0].Length == 1) prefs[Unescape(p[1])] = (p[0][0], Unescape(p[2]));
            }
        }

        static void Set(string key, char type, string value)
        {
            Ensure();
            prefs[key] = (type, value);
            Save();
        }

        static bool TryGet(string key, char type, out string value)
        {
            Ensure();
            value = null;
            if (!prefs.TryGetValue(key, out var v) || v.type != type) return false;
            value = v.value;
            return true;
        }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static int GetInt(string key, int defaultValue = 0) => TryGet(key, 'i', out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => TryGet(key, 'f', out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static bool HasKey(string key) { Ensure(); return prefs.ContainsKey(key); }

        public static void Save()
        {
            Ensure();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(kv => kv.Value.type + "\t" + Escape(kv.Key) + "\t" + Escape(kv.Value.value)));
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
