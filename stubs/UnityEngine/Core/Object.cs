// Stand-in of Unity's Object, Component, Behaviour and MonoBehaviour (UnityEngine), for running the scripts outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; } = "";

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
                if (go.activeInHierarchy)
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
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag => go.tag;
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    /// <summary>
    /// Has no enabled property here, so a single script can't be switched off on its own; Unity's
    /// Behaviour has one.
    /// </summary>
    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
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
        readonly int startFrame = Player.frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal void Resume()
        {
            if (done || startFrame == Player.frame) return;
            if (!owner || !owner.gameObject.activeInHierarchy) done = true;
            else Step();
        }

        internal void Step()
        {
            try
            {
                while (stack.Count > 0 && !done)
                {
                    var top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    // Any other yielded value, a wait object such as WaitForSeconds included,
                    // pauses only until the next frame, whereas Unity waits as that object asks.
                    if (!(top.Current is IEnumerator nested)) return;
                    stack.Push(nested);
                }
            }
            catch (Exception e) { Lifecycle.Report(e); }
            done = true;
        }
    }

    public enum PrimitiveType { Quad }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
