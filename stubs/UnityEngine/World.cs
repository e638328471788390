// Engine stand-in (not Unity): the one world of objects, their lifecycle, the frame loop and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static int buildingAsset;
        static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static event Action BeforeFrame;
        internal static int frame;

        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name)
        {
            string key = t.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var ty = t; ty != null && m == null; ty = ty.BaseType)
                m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[key] = m;
        }

        internal static object Call(Behaviour b, string name)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToArray()) foreach (var g in Subtree(r)) yield return g;
        }
        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToArray()) foreach (var x in Subtree(c.gameObject)) yield return x;
        }
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var g in AllObjects())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static List<GameObject> ActiveSet(GameObject g) { return Subtree(g).Where(x => x.activeInHierarchy).ToList(); }

        internal static void ApplyActivation(List<GameObject> before, List<GameObject> after)
        {
            foreach (var g in before.Where(x => !after.Contains(x)))
                foreach (var b in g.components.OfType<Behaviour>().ToArray())
                {
                    CallDisable(b);
                    var mb = b as MonoBehaviour;
                    if (mb != null) mb.StopAllCoroutines();
                }
            foreach (var g in after.Where(x => !before.Contains(x)))
                foreach (var b in g.components.OfType<Behaviour>().ToArray())
                    if (g.activeInHierarchy && !b.destroyed) Awaken(b);
        }

        internal static void Awaken(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b._enabled && !b.destroyed && b.gameObject.activeInHierarchy) CallEnable(b);
        }
        internal static void CallEnable(Behaviour b) { if (!b.enabledCalled) { b.enabledCalled = true; Call(b, "OnEnable"); } }
        internal static void CallDisable(Behaviour b) { if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); } }

        internal static void SetAsset(GameObject g, bool asset)
        {
            foreach (var x in Subtree(g)) x.isAsset = asset;
            if (g.transform.parent == null) { if (asset) roots.Remove(g); else if (!roots.Contains(g)) roots.Add(g); }
        }

        /// <summary>Puts an object built as an asset into the world, waking it as a scene object.</summary>
        internal static void Place(GameObject g)
        {
            foreach (var x in Subtree(g)) x.sceneName = SceneManagement.SceneManager.activeName;
            SetAsset(g, false);
            ApplyActivation(new List<GameObject>(), ActiveSet(g));
        }

        internal static void Destroy(Object o, float t)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            o.destroyPending = true;
            pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            var g = o as GameObject;
            if (g != null)
            {
                var all = Subtree(g).ToList();
                ApplyActivation(ActiveSet(g), new List<GameObject>());
                foreach (var x in all)
                    foreach (var b in x.components.OfType<Behaviour>().ToArray())
                        if (b.awoken) Call(b, "OnDestroy");
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                else roots.Remove(g);
                foreach (var x in all) { x.destroyed = true; foreach (var c in x.components) c.destroyed = true; }
                return;
            }
            var comp = o as Component;
            if (comp != null)
            {
                var b = comp as Behaviour;
                if (b != null)
                {
                    CallDisable(b);
                    if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
                    if (b.awoken) Call(b, "OnDestroy");
                }
                comp.gameObject.components.Remove(comp);
            }
            o.destroyed = true;
        }

        internal static void Reset()
        {
            foreach (var g in roots.ToArray()) foreach (var x in Subtree(g)) { x.destroyed = true; foreach (var c in x.components) { c.destroyed = true; (c as MonoBehaviour)?.coroutines.Clear(); } }
            roots.Clear();
            pendingDestroy.Clear();
            frame = 0;
        }

        static IEnumerable<Behaviour> LiveBehaviours()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => !b.destroyed).ToList();
        }

        internal static void Frame(float dt)
        {
            frame++;
            Time.Advance(dt);
            BeforeFrame?.Invoke();
            SceneManagement.SceneManager.Process();
            foreach (var b in LiveBehaviours())
            {
                if (b.started || !b._enabled || !b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                var r = Call(b, "Start") as IEnumerator;
                if (r != null && b is MonoBehaviour) ((MonoBehaviour)b).StartCoroutine(r);
            }
            foreach (var b in LiveBehaviours()) if (b.started && b._enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
            StepCoroutines(false);
            foreach (var b in LiveBehaviours()) if (b.started && b._enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "LateUpdate");
            StepCoroutines(true);
            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.Value > Time.time) continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var mb in AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                foreach (var c in mb.coroutines.ToArray())
                    if (!c.done && c.Ready(endOfFrame)) c.Step();
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal bool done;
        Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int waitFrame;
        float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait == null || wait is int || wait is float || wait is double) return World.frame > waitFrame;
            if (wait is WaitForSeconds) return Time.time >= waitUntil;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            if (wait is CustomYieldInstruction) return !((CustomYieldInstruction)wait).keepWaiting;
            return World.frame > waitFrame;
        }

        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator) { stack.Push((IEnumerator)cur); continue; }
                wait = cur;
                waitFrame = World.frame;
                if (cur is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)cur).seconds;
                return;
            }
        }

        void Finish() { done = true; owner.coroutines.Remove(this); }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This advances only as the host steps frames, like unscaledTime. Unity reads the real
        /// clock, so its value also moves within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1;
        internal static void Advance(float dt)
        {
            unscaledTime += dt; unscaledDeltaTime = dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void Reset() { deltaTime = time = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; }
    }
}
