// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour): the members the game's scripts call, nothing more.
// Engine.Frame (Engine.cs) is the frame loop that drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>The first component of type T on an active object of the scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Roots().SelectMany(r => r.transform.GetComponentsInChildren<T>()).FirstOrDefault();
        }

        /// <summary>Removed at the end of the frame, as in Unity.</summary>
        public static void Destroy(Object obj) => Engine.toDestroy.Add(obj);

        /// <summary>
        /// Does nothing here, whereas Unity keeps the object alive across scene loads; Engine.Reset
        /// removes every root regardless.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            Engine.roots.Add(transform);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag, whereas Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // The name is copied once and does not follow later renames of the GameObject, unlike
            // Unity's Component.name.
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : class
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Active objects only, this one first, then depth-first, as Unity.</summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            var found = new List<T>();
            void Walk(Transform t)
            {
                if (!t.gameObject.activeSelf || !Alive(t.gameObject)) return;
                found.AddRange(t.gameObject.components.OfType<T>().Where(c => Alive(c as Object)));
                foreach (var child in t.children.ToArray()) Walk(child);
            }
            if (gameObject.activeInHierarchy) Walk(transform);
            return found.ToArray();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            Siblings().Remove(this);
            parent = newParent;
            Siblings().Add(this);
        }

        private List<Transform> Siblings() => parent == null ? Engine.roots : parent.children;

        /// <summary>
        /// Matches a direct child's name only, whereas Unity's Find also takes a slash-separated
        /// path.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => Siblings().IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            Siblings().Remove(this);
            Siblings().Insert(Math.Min(index, Siblings().Count), this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => Engine.coroutines.Remove(coroutine);
    }
}
