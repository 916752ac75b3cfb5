// Stand-in for Unity's engine (UnityEngine): GameObject, with the scene's root objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        bool active = true;

        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            roots.Add(this);
        }

        /// <summary>
        /// In this stub SetActive only sets the flag. Unity's SetActive also calls OnEnable or
        /// OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), true); }

        internal Component AddComponent(Type type, bool required)
        {
            if (required)
                foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                    foreach (Type need in r.types)
                        if (need != null && GetComponentOfType(need) == null) AddComponent(need, true);
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            return c;
        }

        Component GetComponentOfType(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // Finds an active object by its path from a root, such as "Battle/xiaojingling".
        public static GameObject Find(string path)
        {
            // A name with no slash matches only a root object here. Unity finds an active object
            // of that name at any depth.
            string[] names = path.Split('/');
            foreach (GameObject root in roots.ToArray())
            {
                if (root.name != names[0] || !root.activeInHierarchy) continue;
                Transform t = names.Length == 1 ? root.transform : root.transform.Find(path.Substring(names[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // Calls the method of that name on every script of this object, private ones too.
        internal void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Engine.Call(b, methodName, value);
        }
    }
}
