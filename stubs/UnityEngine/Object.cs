// Engine stand-in (not Unity): Object, GameObject, Component, Behaviour, MonoBehaviour.
// Lifecycle messages are found by name (private ones too) and run as DESIGN.md describes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;
        internal bool destroyPending;
        public virtual string name { get { return _name; } set { _name = value; } }
        /// <summary>
        /// Identity hash codes can repeat across live objects, so two objects may share an ID here,
        /// unlike Unity, where IDs of loaded objects are unique.
        /// </summary>
        public int GetInstanceID() { return RuntimeHelpers(this); }
        static int RuntimeHelpers(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed;
            bool bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : ReferenceEquals(o, null) && destroyed; }
        public override int GetHashCode() { return RuntimeHelpers(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0) { World.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Marks the root of whatever object is given, even a child; Unity applies
            // DontDestroyOnLoad only to root objects and warns for a child.
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var o = (T)Cloner.Clone(original, null, false);
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return o;
        }
        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false); }

        public static Object FindObjectOfType(Type type) { return World.FindAll(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return World.FindAll(type).ToArray(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return World.FindAll(typeof(T)).Cast<T>().ToArray(); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public virtual Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type t) { return go.GetComponent(t); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string method, object value = null) { go.SendMessage(method, value); }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool awoken, started, enabledCalled;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (go != null && go.activeInHierarchy && awoken) { if (value) World.CallEnable(this); else World.CallDisable(this); }
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return new Coroutine(this, routine) { done = true };
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine c) { if (c != null) { c.done = true; coroutines.Remove(c); } }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) StopCoroutine(c); }

        /// <summary>
        /// Runs as a coroutine in this stub, so StopCoroutine and StopAllCoroutines cancel it and
        /// an inactive object logs the coroutine error; in Unity, Invoke is separate from
        /// coroutines and is cancelled by CancelInvoke.
        /// </summary>
        public void Invoke(string methodName, float time) { StartCoroutine(InvokeRoutine(methodName, time)); }
        IEnumerator InvokeRoutine(string methodName, float time)
        {
            if (time > 0) yield return new WaitForSeconds(time);
            World.FindMethod(GetType(), methodName).Invoke(this, null);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool dontDestroy;
        internal bool isAsset;
        internal string sceneName;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = World.buildingAsset > 0;
            sceneName = SceneManagement.SceneManager.activeName;
            AttachInternal(new Transform());
            if (!isAsset) World.roots.Add(this);
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy { get { return activeSelfField && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeSelf; } set { SetActive(value); } }
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(dontDestroy ? "DontDestroyOnLoad" : sceneName); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            var before = World.ActiveSet(this);
            activeSelfField = value;
            World.ApplyActivation(before, World.ActiveSet(this));
        }

        internal void AttachInternal(Component c)
        {
            c.go = this;
            if (c is Transform)
            {
                var old = transform;
                transform = (Transform)c;
                if (old != null) { transform.Replace(old); components[components.IndexOf(old)] = c; return; }
            }
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            if (typeof(Transform).IsAssignableFrom(type) && transform.GetType() == type) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            AttachInternal(c);
            if (c is Behaviour && activeInHierarchy) World.Awaken((Behaviour)c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t) { foreach (var c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string typeName) { foreach (var c in components) if (!c.destroyed && c.GetType().Name == typeName) return c; return null; }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool inactive)
        {
            if (!inactive && !g.activeInHierarchy && !g.isAsset) return;
            if (!inactive && g.isAsset && !g.activeSelf) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform ch in g.transform) Collect(ch.gameObject, list, inactive);
        }
        public T GetComponentInParent<T>()
        {
            // Walks every parent whether it is active or not; Unity's GetComponentInParent by
            // default returns only components on active GameObjects.
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
            {
                var m = World.FindMethod(c.GetType(), methodName);
                // A component without the method is skipped silently; Unity's SendMessage by
                // default requires a receiver and logs an error when no component has the method.
                if (m == null) continue;
                try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var r in World.roots.ToArray())
                    if (r.name == parts[0] && r.activeInHierarchy)
                    {
                        var t = parts.Length == 1 ? r.transform : r.transform.Find(string.Join("/", parts.Skip(1)));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return World.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }
}
