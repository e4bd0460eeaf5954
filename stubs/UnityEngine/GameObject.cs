// Stand-in for the Unity engine's GameObject: a named node with components, a Transform, a tag, a layer and an active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;

        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when an object is given
        /// a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            all.Add(this);
            foreach (Type type in components) AddComponent(type);
        }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy { get { return activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue != value)
            {
                activeSelfValue = value;
                Refresh();
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// A UI object's transform is a RectTransform: adding a RectTransform, a Graphic or a LayoutGroup turns
        /// the Transform into one (keeping its values, parent and children), as Unity does.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if ((type == typeof(RectTransform) || type.IsSubclassOf(typeof(UI.Graphic)) || type.IsSubclassOf(typeof(UI.LayoutGroup))) && !(transform is RectTransform))
            {
                RectTransform rect = new RectTransform();
                rect.gameObject = this;
                transform.MoveTo(rect);
                components[0] = rect;
                transform = rect;
            }
            if (type == typeof(RectTransform)) return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            (c as MonoBehaviour)?.UpdateState();
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            return Find<T>(new List<GameObject> { this });
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(list, includeInactive);
            foreach (GameObject go in list)
            {
                Component c = go.GetComponent(type);
                if (!(c is null)) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(list, includeInactive);
            return Find<T>(list);
        }

        static T[] Find<T>(List<GameObject> objects)
        {
            List<T> found = new List<T>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is T t) found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// This object and its descendants, depth first; without includeInactive only those active in the hierarchy.
        /// </summary>
        internal void Collect(List<GameObject> list, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                list.Add(this);
                foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
            }
        }

        /// <summary>
        /// Brings the scripts of this object and its descendants in line with their active and enabled state
        /// (Awake, OnEnable, OnDisable).
        /// </summary>
        internal void Refresh()
        {
            List<GameObject> list = new List<GameObject>();
            Collect(list, true);
            foreach (GameObject go in list)
            {
                foreach (Component c in go.components.ToArray()) (c as MonoBehaviour)?.UpdateState();
            }
        }
    }
}
