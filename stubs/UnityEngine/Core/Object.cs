// Stand-in of Unity's Object, Component, Behaviour and MonoBehaviour (UnityEngine), for running the scripts outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value ?? ""; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && Dead(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Cloner.Clone(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

        public static void Destroy(Object obj)
        {
            if (obj) Player.destroyQueue.Add(obj);
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Player.scene)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && !destroyed && go.activeInHierarchy)
                {
                    if (value && !mb.onEnabled) { mb.onEnabled = true; Lifecycle.Call(mb, "OnEnable"); }
                    else if (!value && mb.onEnabled) { mb.onEnabled = false; Lifecycle.Call(mb, "OnDisable"); }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (destroyed || !go.activeInHierarchy)
            {
                Player.Output("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Player.coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopAllCoroutines()
        {
            foreach (var co in Player.coroutines) if (co.owner == this) co.done = true;
        }
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly int startFrame = Player.frame;
        internal bool done;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal void Resume()
        {
            if (done || startFrame == Player.frame) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            if (waitFor != null && !waitFor.done) return;
            waitFor = null;
            Step();
        }

        internal void Step()
        {
            try
            {
                while (stack.Count > 0 && !done)
                {
                    var top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    object cur = top.Current;
                    if (cur is IEnumerator nested) { stack.Push(nested); continue; }
                    if (cur is Coroutine c && !c.done) waitFor = c;
                    return;
                }
            }
            catch (Exception e) { Lifecycle.Report(e); }
            done = true;
            foreach (var w in Player.coroutines.ToArray())
                if (w.waitFor == this && !w.done)
                {
                    w.waitFor = null;
                    if (!w.owner || !w.owner.gameObject.activeInHierarchy) w.done = true; else w.Step();
                }
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
