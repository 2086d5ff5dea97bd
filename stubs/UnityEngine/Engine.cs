// Stand-in for the Unity engine: the scene, the frame loop and the lifecycle calls by name. Engine is
// not an engine class; it is what the example and the tests use to do the engine's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        static readonly List<GameObject> dying = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static string pendingScene;

        /// <summary>Builds the scene named by SceneManager.LoadScene once the old one is removed.</summary>
        public static Action<string> BuildScene;
        /// <summary>The name last given to SceneManager.LoadScene.</summary>
        public static string RequestedScene { get; private set; }

        /// <summary>A GameObject kept out of the scene, as a prefab asset is.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>Sets a serialized field as the inspector does, private ones included.</summary>
        public static void SetField(Component component, string field, object value) =>
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);

        /// <summary>Empties the scene and the engine's state, as a fresh start of the player does.</summary>
        public static void Reset()
        {
            Clear();
            pendingScene = RequestedScene = null;
            Time.time = 0;
            Input.Reset();
            Application.quitRequested = false;
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            RunStarts();
            Send("FixedUpdate");
            // Bodies only move by their velocity, with no gravity and no collisions, unlike
            // Unity's Rigidbody2D.
            foreach (var body in Components<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            Triggers();
            RunStarts();
            Send("Update");
            foreach (var call in invokes.Where(c => c.due <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(call);
                if (call.behaviour) Call(call.behaviour, call.method);
            }
            foreach (var gameObject in dying.ToList()) Kill(gameObject);
            dying.Clear();
            Input.EndFrame();
            Time.time += Time.deltaTime;
            if (pendingScene == null) return;
            var scene = pendingScene;
            pendingScene = null;
            Clear();
            BuildScene?.Invoke(scene);
        }

        internal static void LoadScene(string name) => pendingScene = RequestedScene = name;

        internal static List<T> Components<T>() where T : Component =>
            objects.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToList();

        internal static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            var type = behaviour.GetType();
            if (!methods.TryGetValue((type, method), out var info))
                methods[(type, method)] = info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Awaken(Component component)
        {
            if (component is not MonoBehaviour behaviour) return;
            // Awake runs even on an inactive object, while Unity holds it back until the object is
            // first activated.
            Call(behaviour, "Awake");
            if (behaviour.gameObject.active) Call(behaviour, "OnEnable");
            starting.Add(behaviour);
        }

        static void RunStarts()
        {
            var ordered = starting.OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToList();
            starting.Clear();
            starting.AddRange(ordered);
            for (int i = 0; i < starting.Count;)
            {
                var behaviour = starting[i];
                if (behaviour.destroyed || dying.Contains(behaviour.gameObject)) starting.RemoveAt(i);
                else if (!behaviour.gameObject.active) i++;
                else
                {
                    starting.RemoveAt(i);
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        internal static void Send(string method, GameObject target = null, params object[] args)
        {
            var behaviours = target is null ? Components<MonoBehaviour>() : target.components.OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours)
                if (behaviour.gameObject.active && !behaviour.destroyed && (behaviour.started || target is not null))
                    Call(behaviour, method, args);
        }

        static void Triggers()
        {
            var colliders = Components<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    // Any overlapping pair with a trigger counts, even with no Rigidbody2D, which
                    // Unity needs on one of the two; OnTriggerStay2D and OnTriggerExit2D are never
                    // sent.
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                Send("OnTriggerEnter2D", a.gameObject, b);
                Send("OnTriggerEnter2D", b.gameObject, a);
            }
            touching = now;
        }

        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer, active = original.active };
            copy.transform.position = position;
            foreach (var component in original.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                // Serialized fields are copied: public ones and those marked SerializeField.
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(clone, field.GetValue(component));
                // References are copied as they are, so a field that points at the original's own
                // components still points there after cloning, and lists and arrays are shared;
                // Unity remaps such references to the copy and gives it its own collections.
                copy.Attach(clone);
            }
            foreach (var component in copy.components.Skip(1).ToList()) Awaken(component);
            return copy;
        }

        internal static void Destroy(Object obj)
        {
            // Destroying a component does nothing here, while Unity removes that component.
            if (obj is GameObject gameObject && !dying.Contains(gameObject)) dying.Add(gameObject);
        }

        static void Kill(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (gameObject.active) Call(behaviour, "OnDisable");
                Call(behaviour, "OnDestroy");
            }
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
        }

        static void Clear()
        {
            foreach (var gameObject in objects.ToList()) Kill(gameObject);
            starting.Clear();
            dying.Clear();
            invokes.Clear();
            touching.Clear();
            Input.pressed = null;
        }
    }
}
