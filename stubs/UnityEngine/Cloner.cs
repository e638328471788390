// Engine stand-in (not Unity): Instantiate. Clones a hierarchy with its components and points every
// reference that led inside the original at the matching clone (fields, lists, arrays, delegates).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// worldStays is never read here, while Unity uses it to choose whether a clone placed
        /// under a parent keeps its world pose or its local values.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // A shallow copy of every field, serialized or not, so lists, arrays and other
                // referenced objects stay shared with the original, unlike Unity, which copies the
                // object's serialized data into the clone.
                var copy = (Object)memberwise.Invoke(original, null);
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            World.buildingAsset++;
            GameObject root;
            try { root = CloneTree(srcGo, map); }
            finally { World.buildingAsset--; }
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            if (parent != null)
            {
                var t = root.transform;
                t.parentField = parent;
                parent.children.Add(t);
            }
            World.Place(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name);
            map[src] = g;
            g.activeSelfField = src.activeSelfField;
            if (src.transform.GetType() != typeof(Transform)) g.AttachInternal((Transform)Activator.CreateInstance(src.transform.GetType(), true));
            g.transform.CopyFrom(src.transform);
            map[src.transform] = g.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.AttachInternal(n);
                if (c is Behaviour) ((Behaviour)n)._enabled = ((Behaviour)c)._enabled;
                map[c] = n;
            }
            foreach (var ct in src.transform.children)
            {
                var child = CloneTree(ct.gameObject, map);
                child.transform.parentField = g.transform;
                g.transform.children.Add(child.transform);
            }
            return g;
        }

        static bool EngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (EngineType(f.DeclaringType)) return true;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && !engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(dst, Remap(f.GetValue(src), map, depth));
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            if (v is Delegate)
            {
                var d = (Delegate)v;
                var parts = d.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out m) ? Delegate.CreateDelegate(x.GetType(), m, x.Method) : x);
                return Delegate.Combine(parts.ToArray());
            }
            if (depth > 8) return v;
            if (v is Array)
            {
                var a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in (IList)v) l.Add(Remap(x, map, depth + 1));
                return l;
            }
            var ty = v.GetType();
            if (ty.IsValueType && ty.IsPrimitive) return v;
            if (ty.IsValueType || ty.IsDefined(typeof(SerializableAttribute), false))
            {
                var c = memberwise.Invoke(v, null);
                CopyFields(v, c, map, depth + 1);
                return c;
            }
            return v;
        }
    }
}
