// Stand-in for the Unity engine's object model: objects, game objects, components, behaviours and
// transforms, with the script messages that Unity sends through them. The frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Clone(original, null, position);
            GameObjectOf(clone).transform.rotation = rotation;
            return clone;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObjectOf(target).transform.root.gameObject.keptOnLoad = true;
        }

        static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        // Copies the object tree with its components; references inside the tree point at the copies.
        static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            var map = new Dictionary<object, object>();
            var root = GameObjectOf(original);
            var copy = CopyTree(root, map);
            foreach (var component in map.Values.OfType<Component>().ToList())
            {
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every field is copied here, private and unserialized ones too, and lists
                        // or arrays of non-Object values stay shared with the original; Unity's
                        // Instantiate copies only serialized fields, gives the copy its own lists
                        // and arrays, and leaves unserialized fields at their initial values.
                        field.SetValue(component, Remap(field.GetValue(component), map));
                    }
                }
                (component as MonoBehaviour)?.ClearRuntime();
            }
            copy.name = root.name + "(Clone)";
            copy.transform.SetParent(parent);
            copy.transform.localPosition = position ?? root.transform.localPosition;
            Engine.Created(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.tag, source.activeSelf);
            map[source] = copy;
            foreach (var component in source.components)
            {
                var c = (Component)component.MemberwiseClone();
                if (c is Transform t)
                {
                    copy.transform = t;
                }
                copy.components.Add(c);
                map[component] = c;
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, map);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : value;
            }
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        bool active = true;

        // Host side: the components' types; a Transform type among them replaces the plain Transform.
        public GameObject(string name, params Type[] componentTypes) : this(name, "Untagged", true)
        {
            var transformType = componentTypes.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            AddComponent(transformType);
            foreach (var type in componentTypes.Where(t => t != transformType))
            {
                AddComponent(type);
            }
            Engine.objects.Add(this);
        }

        internal GameObject(string name, string tag, bool active)
        {
            this.name = name;
            this.tag = tag;
            this.active = active;
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Engine.ActiveChanged(this, !was);
            }
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform t)
            {
                transform = t;
            }
            components.Add(component);
            if (component is MonoBehaviour script)
            {
                Engine.Added(script);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>());

        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        }

        /// <summary>
        /// A method name that no script has is passed over silently; Unity's SendMessage, by
        /// default, logs an error when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var script in GetComponents<MonoBehaviour>())
            {
                script.Send(methodName, value);
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour script && script.awoken && gameObject.activeInHierarchy)
                {
                    script.Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal string methodName;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<(string method, float time, float rate)> invokes = new List<(string, float, float)>();

        internal void ClearRuntime()
        {
            awoken = started = false;
            coroutines = new List<Coroutine>();
            invokes = new List<(string, float, float)>();
        }

        // Calls a message by name as Unity does, private methods included; a missing one is skipped.
        internal object Send(string methodName, object value = null)
        {
            var key = (GetType(), methodName);
            if (!methods.TryGetValue(key, out var method))
            {
                method = methods[key] = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == methodName);
            }
            try
            {
                return method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName) => Begin((IEnumerator)Send(methodName), methodName);

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            Engine.Step(this, coroutine);
            return coroutine;
        }

        public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.methodName == methodName);
        public void StopCoroutine(Coroutine routine) => coroutines.Remove(routine);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Time.time + time, repeatRate));
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
    }

    public enum Space { Self }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        float angle;

        public Transform parent => parentTransform;
        public Transform root => parent == null ? this : parent.root;

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent, and no
        /// OnEnable or OnDisable is sent; Unity's SetParent keeps the world position by default and
        /// does send those messages when the hierarchy's active state changes.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 position
        {
            // The parent's position is simply added, ignoring its rotation and scale; Unity's
            // Transform.position takes the parent's rotation and scale into account as well.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, (angle % 360 + 360) % 360);
            set => angle = value.z;
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(eulerAngles);
            set => eulerAngles = value.eulerAngles;
        }

        public Vector3 up => Turn(Vector3.up);

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += Turn(translation);
        }

        Vector3 Turn(Vector3 v)
        {
            float r = angle * Mathf.Deg2Rad;
            return new Vector3(v.x * Mathf.Cos(r) - v.y * Mathf.Sin(r), v.x * Mathf.Sin(r) + v.y * Mathf.Cos(r), v.z);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            // The anchored position is simply the local x and y here; in Unity it is measured from
            // the anchors and the pivot, so it differs from localPosition unless these are
            // centred.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
