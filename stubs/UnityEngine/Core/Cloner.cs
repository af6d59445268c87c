// Stand-in of Unity's Object.Instantiate copy (a serialisation-like deep copy of a GameObject hierarchy), for running the scripts outside Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            GameObject copy = CopyTree(src, map, made);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            copy.transform.localRotation = src.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            foreach (var g in made)
                if (g.activeInHierarchy) foreach (var c in g.components.ToArray()) Lifecycle.Awaken(c);
            return copy;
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

        // Copies the serialized state: values, strings and object references (those inside the copied
        // hierarchy point at their copies). Other references (events, lists) stay as the new component
        // made them, since runtime listeners are not copied. A script's fields count when public or
        // [SerializeField]; the engine's own components copy all their fields.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var tp = from.GetType(); tp != typeof(Component); tp = tp.BaseType)
            {
                if (tp == typeof(Transform) || tp == typeof(MonoBehaviour)) continue;
                bool ours = tp.Assembly == typeof(Object).Assembly;
                foreach (var f in tp.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!ours && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
                    object v = f.GetValue(from);
                    if (v is Object o) f.SetValue(to, map.TryGetValue(o, out var m) ? m : o);
                    else if (v is string || v is ValueType) f.SetValue(to, v);
                }
            }
        }
    }
}
