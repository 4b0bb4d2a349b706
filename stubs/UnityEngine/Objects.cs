// Stand-in for the Unity engine (not Unity's code): objects, components, scripts and coroutines.
// The frame loop that drives them is Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This stub has no == overload, so a destroyed object still compares unequal to null here,
    /// whereas Unity's Object overloads == so that a destroyed object equals null.
    /// </summary>
    public class Object
    {
        private string objectName = "";

        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Player.pendingDestroy.Add(obj);
            }
        }

        /// <summary>The live components of type T in the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Player.gameObjects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToArray();
    }

    public enum PrimitiveType
    {
        Sphere
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Player.gameObjects.Add(this);
        }

        public Transform transform { get; }

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Player.Invoke(behaviour, "Awake");
                Player.toStart.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>A sphere of diameter 1 that renders with its MeshRenderer's material.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject primitive = new GameObject(type.ToString());
            // The primitive gets only a MeshRenderer here, while Unity's CreatePrimitive also adds
            // a MeshFilter with the sphere mesh and a SphereCollider.
            primitive.AddComponent<MeshRenderer>();
            return primitive;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 right => rotation * Vector3.right;

        public Vector3 forward => rotation * Vector3.forward;
    }

    /// <summary>A script: Awake when added, Start before its first Update, Update every frame, OnDestroy when destroyed.</summary>
    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this);
            coroutine.stack.Push(routine);
            Player.coroutines.Add(coroutine);
            Player.Advance(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.done = true;
            }
        }
    }

    /// <summary>A running coroutine: a stack of iterators, each yielded IEnumerator running nested.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Coroutine waitingFor;
        internal int resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner)
        {
            this.owner = owner;
        }
    }
}
