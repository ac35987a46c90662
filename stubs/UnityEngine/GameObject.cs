// Stands in for the Unity engine: GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>False for prefabs and other assets (Engine.ToPrefab): never updated or found.</summary>
        internal bool inScene = true;
        bool active = true;

        /// <summary>A new object at the scene's top level.</summary>
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool addToScene)
        {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (addToScene) Engine.roots.Add(this);
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform => (Transform)components[0];

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t is not null; t = t.parent)
                {
                    if (!t.gameObject.active) return false;
                }
                return true;
            }
        }

        /// <summary>Activating runs Awake of components that have not had it yet.</summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value && inScene && activeInHierarchy) Engine.AwakeTree(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>Awake runs at once when the object is in the scene and active.</summary>
        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
            if (c is MonoBehaviour b && inScene && activeInHierarchy) Engine.Awake(b);
            return c;
        }

        /// <summary>Finds classes and interfaces alike.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        /// <summary>An active scene object of that name.</summary>
        public static GameObject Find(string name) => Engine.Find(name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }
}
