// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, ScriptableObject): a plain replacement, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            var aNull = ReferenceEquals(a, null) || a.destroyed;
            var bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull == bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override string ToString() => name;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Instantiate(original, parent, null);
        }

        /// <summary>Destroys the object at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) Engine.ScheduleDestroy(obj, t);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.SceneComponents().OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy);
        }
    }

    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Whether the object lives in the scene rather than in a prefab asset.</summary>
        internal bool inScene => !destroyed && !Root.isAsset;
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public void SetActive(bool value)
        {
            if (_active == value) return;
            var before = Engine.Hierarchy(this).Where(g => g.activeInHierarchy).ToList();
            _active = value;
            if (value) Engine.Awaken(this);
            else foreach (var g in before) foreach (var c in g.components) Engine.NotifyEnabled(c);
        }

        public bool CompareTag(string value) => tag == value;

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (Engine.IsLive(this)) Engine.Wake(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public static GameObject Find(string name)
        {
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started, enabledNotified;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string value) => gameObject.CompareTag(value);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.NotifyEnabled(this);
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);

        public void CancelInvoke(string methodName) =>
            Engine.invokes.RemoveAll(i => i.owner == this && i.method.Name == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public partial class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;
        private Vector3 _forward = Vector3.forward;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Vector3 forward { get => _forward; set => _forward = value.normalized; }

        /// <summary>Setting the parent keeps the world position, as in the engine.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                var world = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetAsLastSibling()
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Add(this);
        }

        internal void SetParentLocal(Transform value)
        {
            _parent = value;
            value?.children.Add(this);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T { name = typeof(T).Name };
        }
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal double wakeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
