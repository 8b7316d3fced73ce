// Stand-in for UnityEngine.SceneManagement: a scene's root objects come from the host's scene table (as the
// .unity files would); loading one destroys what is not DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => name != null;
        public bool IsValid() => name != null;
        public GameObject[] GetRootGameObjects() =>
            GameObject.live.Where(g => !g.destroyed && g.transform.parent == null && !g.keepOnLoad).ToArray();
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// The host's scene table: builds the root objects of a scene by name; null for a scene it does not know.
        public static Func<string, IEnumerable<GameObject>> Table;
        /// Every scene loaded, in order.
        public static readonly List<string> History = new List<string>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        static Scene active = new Scene { name = "", buildIndex = -1 };
        static readonly List<(string name, AsyncOperation op, int readyAt)> pending = new List<(string, AsyncOperation, int)>();

        public static Scene GetActiveScene() => active;
        /// <summary>
        /// Fixed at 1 in this stub.
        /// </summary>
        public static int sceneCount => 1;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The mode is ignored: an Additive load also destroys the previous roots, as a Single load
        /// does in Unity.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, 0);
        /// <summary>
        /// The build index is looked up in the order scenes were loaded, not in the build settings.
        /// </summary>
        public static void LoadScene(int buildIndex) => Queue(History.ElementAtOrDefault(buildIndex) ?? "LoadStart", 0);
        /// <summary>
        /// Async loads finish three frames later at the earliest.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(sceneName, 3);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(sceneName, 3);
        public static AsyncOperation LoadSceneAsync(int buildIndex) => LoadSceneAsync(History.ElementAtOrDefault(buildIndex) ?? "LoadStart");

        static AsyncOperation Queue(string name, int frames)
        {
            var op = new AsyncOperation();
            bool loaded = false;
            int readyAt = Time.frameCount + frames;
            op.done = () => loaded;
            op.progressOf = () => loaded ? 1f : Mathf.Min(0.9f, 0.9f * (Time.frameCount - (readyAt - frames)) / Math.Max(frames, 1));
            pending.Add((name, op, readyAt));
            op.completed += _ => loaded = true;
            return op;
        }

        internal static void ProcessPending()
        {
            foreach (var p in pending.ToArray())
            {
                if (Time.frameCount < p.readyAt || !p.op.allowSceneActivation) continue;
                pending.Remove(p);
                Load(p.name);
                p.op.Complete();
            }
        }

        /// Loads a scene now: what a queued load does at the end of its frame.
        public static void Load(string name)
        {
            if (Table == null) { Debug.LogError("No scene table"); return; }
            Scene old = active;
            var previous = GameObject.live.Where(g => !g.destroyed && g.transform.parent == null && !g.keepOnLoad).ToList();
            List<GameObject> made = null;
            bool known = EngineLoop.Building(() =>
            {
                IEnumerable<GameObject> r = Table(name);
                if (r == null) return false;
                made = r.ToList();
                EngineLoop.FillInspectorFields(made);
                return true;
            });
            if (!known)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in previous) if (!g.keepOnLoad) EngineLoop.DestroyNow(g);
            if (old.name != "") sceneUnloaded?.Invoke(old);
            active = new Scene { name = name, buildIndex = History.Count };
            History.Add(name);
            Debug.Log("[scene] " + name);
            Time.LevelLoaded();
            foreach (GameObject g in made) EngineLoop.Activate(g);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void ResetScenes()
        {
            pending.Clear();
            History.Clear();
            active = new Scene { name = "", buildIndex = -1 };
        }
    }
}
