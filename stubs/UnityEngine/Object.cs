// Stand-in for the Unity engine's Object: names, instance ids, Instantiate (copies as Unity's serializer does), Destroy, FindObjectOfType and the "destroyed is null" comparisons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        static List<KeyValuePair<Object, decimal>> pendingDestroys = new List<KeyValuePair<Object, decimal>>();

        readonly int id = ++lastId;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { Component c = this as Component; return c is null ? objectName : c.gameObject.objectName; }
            set { Component c = this as Component; if (c is null) objectName = value; else c.gameObject.objectName = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        /// <summary>
        /// The copy keeps its local position, rotation and scale under the new parent, as in Unity.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent);
        }

        /// <summary>
        /// Destruction happens in the frame's destroy step (Host.Frame), after Update and the coroutines, as in Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float delay)
        {
            // Any live object is queued, a Transform included, whereas Unity refuses to destroy a
            // Transform component and logs an error instead.
            if (obj) pendingDestroys.Add(new KeyValuePair<Object, decimal>(obj, Time.exactTime + (decimal)delay));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>
        /// Only components of GameObjects that are active in the hierarchy are found.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            // Only components are looked up, so a GameObject type finds nothing here, while
            // Unity's FindObjectOfType also returns GameObjects.
            foreach (GameObject go in GameObject.all)
            {
                Component c = go.activeInHierarchy ? go.GetComponent(type) : null;
                if (!(c is null)) return c;
            }
            return null;
        }

        internal static void DestroyDue()
        {
            for (int i = 0; i < pendingDestroys.Count; i++)
            {
                if (pendingDestroys[i].Value <= Time.exactTime)
                {
                    Object obj = pendingDestroys[i].Key;
                    pendingDestroys.RemoveAt(i--);
                    DestroyNow(obj);
                }
            }
        }

        internal static void ClearDestroys()
        {
            pendingDestroys.Clear();
        }

        /// <summary>
        /// A GameObject goes with its children: OnDisable to all running scripts, then OnDestroy to all awakened ones.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            MonoBehaviour[] scripts = !(go is null) ? go.GetComponentsInChildren<MonoBehaviour>(true) : obj is MonoBehaviour mb ? new[] { mb } : new MonoBehaviour[0];
            foreach (MonoBehaviour s in scripts) s.Disable();
            foreach (MonoBehaviour s in scripts) s.Kill();
            obj.destroyed = true;
            (obj as Component)?.gameObject.components.Remove((Component)obj);
            if (go is null) return;
            List<GameObject> objects = new List<GameObject>();
            go.Collect(objects, true);
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                GameObject.all.Remove(g);
            }
            go.transform.SetParent(null, false);
        }

        static Object Clone(Object original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            // An original that is neither a GameObject nor a Component, such as a Material, fails
            // this cast, while Unity's Instantiate copies any Object.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, typeof(Component), map);
            }
            root.name = source.name + "(Clone)";
            root.transform.SetParent(parent, false);
            if (parent is null)
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is GameObject) ((GameObject)pair.Value).activeSelfValue = ((GameObject)pair.Key).activeSelf;
            }
            root.Refresh();
            return map[original];
        }

        /// <summary>
        /// Builds the copies inactive, so that no script wakes before its fields are copied.
        /// </summary>
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.activeSelfValue = false;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.components)
            {
                map[c] = c is RectTransform || !(c is Transform) ? go.AddComponent(c.GetType()) : go.transform;
            }
            Transform t = go.transform, st = source.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            for (int i = 0; i < st.childCount; i++)
            {
                CloneTree(st.GetChild(i).gameObject, map).transform.SetParent(t, false);
            }
            return go;
        }

        /// <summary>
        /// Copies what Unity serializes: public or [SerializeField] instance fields that are not [NonSerialized],
        /// readonly or delegates, of serializable types, declared below stopType. Other fields keep the values
        /// their initializers gave the new object.
        /// </summary>
        static void CopyFields(object source, object target, Type stopType, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != stopType && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                    {
                        f.SetValue(target, CloneValue(f.GetValue(source), map));
                    }
                }
            }
        }

        static bool Serializable(Type t)
        {
            // Nested arrays or lists pass as serializable here and are copied deep, while Unity's
            // serializer skips fields of such nested collection types.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine"))
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        /// <summary>
        /// References into the copied tree point to the copies; arrays, lists and plain serializable classes are copied deep.
        /// </summary>
        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value is null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CloneValue(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list)
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) result.Add(CloneValue(item, map));
                return result;
            }
            object plain = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, plain, typeof(object), map);
            return plain;
        }
    }
}
