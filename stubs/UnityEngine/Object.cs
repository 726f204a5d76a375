// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject and the attributes the scripts use): plain C#, no renderer.
// Unity's messages reach the scripts' private methods by reflection (see Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component component ? component.gameObject.name : objectName; }
            // Setting name on a component stores a value that the getter above never reads, unlike
            // Unity, where it renames the GameObject.
            set { objectName = value; }
        }

        private static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return !Alive(a) && !Alive(b);
            return false;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        // Clones the GameObject tree; references into the tree point at the clone. The clone is
        // active and its components get Awake at once.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned here: a component throws InvalidCastException, while
            // Unity clones the component's GameObject and returns the copied component.
            var clone = CloneTree((GameObject)original, map);
            foreach (var pair in map) {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // Unity keeps the original's activeSelf, but here an inactive original still gives an
            // active clone.
            clone.SetActive(true);
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name);
            clone.activeSelf = original.activeSelf;
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (var component in original.components) {
                if (component is Transform)
                    continue;
                var copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in original.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType) {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object o && map.TryGetValue(o, out mapped))
                return mapped;
            if (value is Array array) {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Lists and other objects that are neither an Object nor an array are shared between
            // original and clone, while Unity gives the clone its own copy of serialized ones.
            return value;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            Engine.destroyAt.Add(new KeyValuePair<Object, float>(obj, -1));
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.destroyAt.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!Alive(obj))
                return;
            if (obj is GameObject gameObject) {
                gameObject.DestroyTree();
            } else if (obj is Component component) {
                component.gameObject.components.Remove(component);
                component.Destroyed();
            } else {
                obj.destroyed = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var gameObject in Engine.objects) {
                if (gameObject.activeInHierarchy) {
                    var found = gameObject.GetComponent<T>();
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            var transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            AwakeTree();
        }

        internal void AwakeTree()
        {
            if (!activeInHierarchy)
                return;
            foreach (var component in components.ToArray()) {
                if (!component.awakened && !component.destroyed) {
                    component.awakened = true;
                    Engine.Send(component, "Awake");
                }
            }
            foreach (var child in transform.children.ToArray())
                child.gameObject.AwakeTree();
        }

        // OnDestroy comes first, so a component may move a child out before the children go.
        internal void DestroyTree()
        {
            foreach (var component in components.ToArray())
                component.Destroyed();
            foreach (var child in transform.children.ToArray())
                child.gameObject.DestroyTree();
            transform.SetParent(null);
            Engine.objects.Remove(this);
            destroyed = true;
        }

        // An active GameObject of that name.
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(found => found.name == name && found.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            AwakeTree();
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components) {
                if (component is T found && !component.destroyed)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var component in components) {
                if (component is T t && !component.destroyed)
                    found.Add(t);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            var found = GetComponent<T>();
            foreach (var child in transform.children) {
                if (found != null)
                    break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            // Parents are searched whether or not they are active, while Unity by default skips
            // inactive GameObjects.
            var found = GetComponent<T>();
            if (found == null && transform.parent != null)
                return transform.parent.gameObject.GetComponentInParent<T>();
            return found;
        }
    }

    public class Component : Object
    {
        internal bool awakened;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        internal void Destroyed()
        {
            if (awakened && !destroyed)
                Engine.Send(this, "OnDestroy");
            destroyed = true;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to the first yield at once; the rest goes on in the frames (see Engine).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine, this);
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutine.done = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public sealed class Coroutine
    {
        private IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal float resumeTime;
        internal int frame;

        internal Coroutine(IEnumerator routine, MonoBehaviour owner)
        {
            this.routine = routine;
            this.owner = owner;
        }

        internal void Advance()
        {
            frame = Engine.frame;
            if (done || !routine.MoveNext()) {
                done = true;
                return;
            }
            // Only WaitForSeconds sets a resume time; a yielded Coroutine gets none, unlike Unity,
            // which holds the caller until that coroutine ends.
            var wait = routine.Current as WaitForSeconds;
            resumeTime = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so AddComponent adds no required components, unlike Unity.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
        public string fileName;
    }
}
