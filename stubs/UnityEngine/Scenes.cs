// Engine stand-in (not Unity): SceneManagement. Scenes are engine assets and are not written: loading a
// scene removes the roots not kept by DontDestroyOnLoad, makes the name active and raises sceneLoaded,
// from which the host builds that scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; private set; }
        public Scene(string name) : this() { this.name = name; }
    }

    public static class SceneManager
    {
        internal static string activeName = "";
        static List<string> loaded = new List<string>();
        static List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();
        static List<LoadSceneMode> pendingModes = new List<LoadSceneMode>();

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void ClearHandlers() { sceneLoaded = null; }

        public static int sceneCount { get { return Math.Max(1, loaded.Count); } }
        public static Scene GetActiveScene() { return new Scene(activeName); }

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) { Queue(name, mode); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) { return Queue(name, mode); }

        static AsyncOperation Queue(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            pendingModes.Add(mode);
            return op;
        }

        public static bool UnloadScene(string name)
        {
            foreach (var g in World.roots.Where(g => !g.dontDestroy && g.sceneName == name).ToArray()) World.DestroyNow(g);
            loaded.Remove(name);
            return true;
        }

        /// <summary>Called at the start of each frame: the first pending load reaches 0.9, then activates when allowed.</summary>
        internal static void Process()
        {
            if (pending.Count == 0) return;
            var name = pending[0].Key; var op = pending[0].Value; var mode = pendingModes[0];
            // Every load, LoadScene's too, only reaches 0.9 on its first Process and is applied on
            // the next one. That is a frame later than Unity's LoadScene, which completes in the
            // following frame.
            if (op.progress < 0.9f) { op.progress = 0.9f; return; }
            if (!op.allowSceneActivation) return;
            pending.RemoveAt(0); pendingModes.RemoveAt(0);
            Load(name, mode);
            op.progress = 1; op.isDone = true;
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in World.roots.Where(g => !g.dontDestroy).ToArray()) World.DestroyNow(g);
                loaded.Clear();
            }
            loaded.Add(name);
            // An Additive load also becomes the active scene here, while Unity leaves the active
            // scene unchanged.
            activeName = name;
            sceneLoaded?.Invoke(new Scene(name), mode);
        }

        internal static void Reset() { activeName = ""; loaded.Clear(); pending.Clear(); pendingModes.Clear(); ClearHandlers(); }
    }
}
