// Engine stand-in (not Unity): the host side, used by the player and the tests only. It plays the part
// of the Unity player: resets the world, sets the data folders, runs [RuntimeInitializeOnLoadMethod]s,
// hands in assets for Resources paths, builds blank placeholders, advances frames and runs an IMGUI pass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Raised by Reset, so replacements (tweens, stores) drop their state with the world.</summary>
        public static event Action Resetting;

        public static void Reset()
        {
            Resetting?.Invoke();
            World.Reset();
            Resources.assets.Clear();
            PlayerPrefs.Reset();
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            Application.ClearLogHandlers();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static void SetDataPaths(string persistent, string cache)
        {
            System.IO.Directory.CreateDirectory(persistent);
            System.IO.Directory.CreateDirectory(cache);
            Application.persistentDataPath = persistent;
            Application.temporaryCachePath = cache;
            PlayerPrefs.Reset();
        }

        /// <summary>
        /// Starts as the Unity player does: the [RuntimeInitializeOnLoadMethod]s of the assembly marked
        /// BeforeSceneLoad, then the first scene's load (sceneLoaded), then the AfterSceneLoad ones.
        /// </summary>
        public static void Start(Assembly assembly, string firstScene)
        {
            var methods = assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => new { m, a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() }).Where(x => x.a != null).ToList();
            SceneManagement.SceneManager.activeName = firstScene;
            foreach (var x in methods.Where(x => x.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad)) x.m.Invoke(null, null);
            SceneManagement.SceneManager.Load(firstScene, SceneManagement.LoadSceneMode.Single);
            foreach (var x in methods.Where(x => x.a.loadType == RuntimeInitializeLoadType.AfterSceneLoad)) x.m.Invoke(null, null);
        }

        /// <summary>Hands in the object Resources.Load returns for a path (a prefab stays out of the world).</summary>
        public static void SetAsset(string path, Object asset)
        {
            var g = asset as GameObject ?? (asset as Component)?.gameObject;
            if (g != null && !g.isAsset) World.SetAsset(g, true);
            Resources.assets[path] = asset;
        }

        /// <summary>
        /// A blank placeholder: a GameObject holding T, whose unset serialized references of a component or
        /// GameObject type are filled with blank children of their types. Built out of the world; setup may
        /// adjust it before it is placed (asset false: woken in the active scene) or kept as a prefab.
        /// </summary>
        public static T Blank<T>(Action<T> setup = null, bool asset = false) where T : Component
        {
            World.buildingAsset++;
            T c;
            try
            {
                var g = new GameObject(typeof(T).Name);
                c = g.GetComponent<T>() ?? g.AddComponent<T>();
                Fill(c, 0, new List<Type> { typeof(T) });
                setup?.Invoke(c);
            }
            finally { World.buildingAsset--; }
            if (!asset) World.Place(c.gameObject);
            return c;
        }

        /// <summary>A blank prefab handed in for a Resources path.</summary>
        public static T Prefab<T>(string path, Action<T> setup = null) where T : Component
        {
            var c = Blank(setup, true);
            SetAsset(path, c.gameObject);
            return c;
        }

        /// <summary>Adds a blank child holding T under parent (out of the world while a blank is built).</summary>
        public static T Child<T>(Component parent, string name = null) where T : Component
        {
            var g = new GameObject(name ?? typeof(T).Name);
            if (parent.gameObject.isAsset) World.SetAsset(g, true);
            g.transform.SetParent(parent.transform, false);
            var c = typeof(T) == typeof(Transform) ? (T)(Component)g.transform : g.GetComponent<T>() ?? g.AddComponent<T>();
            if (g.isAsset) Fill(c, 1, new List<Type> { typeof(T) });
            return c;
        }

        static void Fill(Component c, int depth, List<Type> chain)
        {
            if (depth > 5) return;
            // plug-in scripts in the global namespace (UnitygramBase...) are filled like the game's own
            for (var t = c.GetType(); t != null && (t.Assembly != typeof(Object).Assembly || t.Namespace == null); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.Serialized(f) || f.GetValue(c) is Object && (Object)f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    // as Unity's serializer does, a serialized plain class, list or array is never null
                    if (f.GetValue(c) == null && ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (f.GetValue(c) == null && (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)
                        || (ft.IsNested || typeof(Events.UnityEventBase).IsAssignableFrom(ft)) && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)) f.SetValue(c, Activator.CreateInstance(ft));
                    // a field named as a prefab takes a blank prefab of its own, out of the hierarchy
                    bool prefab = f.Name.ToLowerInvariant().Contains("prefab");
                    if (ft == typeof(GameObject))
                    {
                        var g = new GameObject(f.Name);
                        World.SetAsset(g, true);
                        if (!prefab) g.transform.SetParent(c.transform, false);
                        f.SetValue(c, g);
                    }
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !chain.Contains(ft))
                    {
                        var g = new GameObject(f.Name);
                        World.SetAsset(g, true);
                        if (!prefab) g.transform.SetParent(c.transform, false);
                        var child = typeof(Transform).IsAssignableFrom(ft) ? (ft == typeof(RectTransform) ? g.AddComponent<RectTransform>() : g.transform) : g.GetComponent(ft) ?? g.AddComponent(ft);
                        f.SetValue(c, child);
                        Fill(child, depth + 1, new List<Type>(chain) { ft });
                    }
                }
        }

        /// <summary>
        /// One IMGUI pass: OnGUI of every live behaviour, the layout button with the text press (if any)
        /// pressed; gives back the layout texts drawn.
        /// </summary>
        public static List<string> OnGUI(string press = null)
        {
            GUI.drawn.Clear();
            GUI.press = press;
            foreach (var b in World.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => !b.destroyed && b._enabled).ToList()) World.Call(b, "OnGUI");
            GUI.press = null;
            return new List<string>(GUI.drawn);
        }

        public static void Frame(float deltaTime = 1f / 30) { World.Frame(deltaTime); }
        public static void Frames(int n, float deltaTime = 1f / 30) { for (int i = 0; i < n; i++) World.Frame(deltaTime); }
        /// <summary>Runs frames until the condition holds or the limit passes; tells whether it held.</summary>
        public static bool FramesUntil(Func<bool> done, int max = 600, float deltaTime = 1f / 30)
        {
            for (int i = 0; i < max; i++) { if (done()) return true; World.Frame(deltaTime); }
            return done();
        }
    }
}
