// Stand-in of Unity's Object.Instantiate copy (a serialisation-like deep copy of a GameObject hierarchy), for running the scripts outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            GameObject copy = CopyTree(src, map, made);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            copy.transform.localRotation = src.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, c.GetType(), map);
            if (!Player.building)
                foreach (var g in made)
                    if (g.activeInHierarchy) foreach (var c in g.components.ToArray()) Lifecycle.Awaken(c);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var g = new GameObject(src.name, true) { tag = src.tag };
            if (!src.activeSelf) g.SetActive(false);
            made.Add(g);
            map[src] = g;
            if (src.transform.GetType() != typeof(Transform)) g.AddComponent(src.transform.GetType());
            var t = g.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            map[src.transform] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                g.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform ch in src.transform)
            {
                var cg = CopyTree(ch.gameObject, map, made);
                cg.transform._parent = t;
                t.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var tp = type; tp != null && tp != typeof(Component) && tp != typeof(Object) && tp != typeof(object); tp = tp.BaseType)
            {
                if (tp == typeof(Transform) || tp == typeof(MonoBehaviour)) continue;
                bool ours = tp.Assembly == engine;
                foreach (var f in tp.GetFields(All))
                {
                    if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute)) || !ours && (f.IsInitOnly || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (Copy(f.GetValue(from), f.FieldType, map, depth, out object v)) f.SetValue(to, v);
                }
            }
        }

        static bool Copy(object v, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return !typeof(Delegate).IsAssignableFrom(type);
            if (v is Delegate) return false;
            if (v is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return true;
            if (depth > 7) return false;
            if (v is Array a)
            {
                var el = t.GetElementType();
                var list = new List<object>();
                foreach (var x in a) if (Copy(x, el, map, depth + 1, out var y)) list.Add(y);
                var na = Array.CreateInstance(el, list.Count);
                for (int i = 0; i < list.Count; i++) na.SetValue(list[i], i);
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var el = t.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) if (Copy(x, el, map, depth + 1, out var y)) nl.Add(y);
                result = nl;
                return true;
            }
            if (t.Assembly != engine && t.GetCustomAttribute<SerializableAttribute>() == null) return false;
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return false;
            if (typeof(IDictionary).IsAssignableFrom(t)) return false;
            result = Activator.CreateInstance(t, true);
            CopyFields(v, result, t, map, depth + 1);
            return true;
        }
    }
}
