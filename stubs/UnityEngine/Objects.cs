// Stand-in for the Unity engine: objects, components and behaviours, with the engine's null rules
// (a destroyed object equals null and is false as a bool).
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // equality is the engine's, hashing stays by reference
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        /// <summary>
        /// Only GameObjects can be cloned here, and the rotation is ignored; Unity also clones from
        /// a component and returns the copy's component, while a component given here fails.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original as GameObject, position) as T;
        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Component => Engine.Components<T>().ToArray();
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "GameObject") : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            Attach(new Transform());
            if (inScene) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            if (inScene) Engine.Awaken(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (inScene)
                foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                    Engine.Call(behaviour, value ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.active && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        /// <summary>
        /// This holds only a position, with no rotation, scale or parent.
        /// </summary>
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }
}
