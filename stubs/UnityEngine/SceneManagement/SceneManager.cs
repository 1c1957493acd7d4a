// Stand-in for Unity's UnityEngine.SceneManagement: scenes are built by the start's scene table, loaded at the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal int handle;

        public string name { get; internal set; }

        public bool isLoaded
        {
            get
            {
                int h = handle;
                return SceneManager.loaded.Any(s => s.handle == h);
            }
        }

        public bool IsValid() => handle != 0;

        /// <summary>
        /// Gives an empty array for an invalid or unloaded scene, whereas Unity throws an
        /// ArgumentException for either.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return GameObject.sceneObjects.Where(g => g.transform.parent == null && g.sceneHandle == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;

        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;

        public override bool Equals(object other) => other is Scene s && s.handle == handle;

        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        /// <summary>The start's table: for each scene name, what builds its root objects (Unity would read the scene file).</summary>
        public static readonly Dictionary<string, Action> SceneTable = new Dictionary<string, Action>();

        internal static readonly List<Scene> loaded = new List<Scene>();
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        private static int _nextHandle = 1;
        private static Scene _active;
        private static Scene? _loading;

        internal static readonly Scene dontDestroyOnLoadScene = new Scene { handle = -1, name = "DontDestroyOnLoad" };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount => loaded.Count;

        internal static Scene sceneForNewObjects
        {
            get
            {
                if (_loading.HasValue)
                    return _loading.Value;
                if (!_active.IsValid())
                {
                    _active = new Scene { handle = _nextHandle++, name = "Untitled" };
                    loaded.Add(_active);
                }
                return _active;
            }
        }

        internal static Scene FindByHandle(int handle) =>
            handle == dontDestroyOnLoadScene.handle ? dontDestroyOnLoadScene : loaded.FirstOrDefault(s => s.handle == handle);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                return false;
            _active = scene;
            return true;
        }

        public static Scene GetSceneAt(int index) => loaded[index];

        public static Scene GetSceneByName(string name) => loaded.FirstOrDefault(s => s.name == name);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => Pending.Add((sceneName, mode, new AsyncOperation()));

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        /// <summary>
        /// A name missing from SceneTable still returns an operation here, one that never completes
        /// because LoadPending skips it; Unity's LoadSceneAsync returns null for a scene it cannot
        /// load.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Pending.Add((sceneName, mode, op));
            return op;
        }

        internal static void LoadPending()
        {
            while (Pending.Count > 0)
            {
                var (name, mode, op) = Pending[0];
                Pending.RemoveAt(0);
                if (!SceneTable.TryGetValue(name, out Action build))
                {
                    Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the scene table.");
                    continue;
                }
                if (mode == LoadSceneMode.Single)
                    foreach (Scene s in loaded.ToList())
                        Unload(s);
                var scene = new Scene { handle = _nextHandle++, name = name };
                loaded.Add(scene);
                if (mode == LoadSceneMode.Single || !_active.IsValid())
                    _active = scene;
                var deferred = new List<MonoBehaviour>();
                _loading = scene;
                Lifecycle.deferred = deferred;
                try
                {
                    build();
                }
                finally
                {
                    _loading = null;
                    Lifecycle.deferred = null;
                }
                foreach (MonoBehaviour mb in deferred)
                    Lifecycle.Awaken(mb);
                Debug.Log("Scene loaded: " + name);
                op.Complete();
                sceneLoaded?.Invoke(scene, mode);
            }
        }

        private static void Unload(Scene scene)
        {
            foreach (GameObject root in scene.GetRootGameObjects())
                EngineLoop.DestroyNow(root);
            loaded.RemoveAll(s => s.handle == scene.handle);
            if (_active == scene)
                _active = loaded.FirstOrDefault();
        }

        internal static void ResetScenes()
        {
            loaded.Clear();
            Pending.Clear();
            _active = default;
            _loading = null;
        }
    }
}
