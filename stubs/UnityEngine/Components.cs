// Stand-in for the Unity engine's camera, animation, line, audio, input, time, logging, settings and
// scene loading, and for TextMesh Pro's text and dropdown: they keep what the game sets, draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The size is fixed at 1600 by 900, where Unity takes it from the screen.
        /// </summary>
        public int pixelWidth = 1600, pixelHeight = 900;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        float HalfWidth => orthographicSize * pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (2 * p.x / pixelWidth - 1) * HalfWidth, c.y + (2 * p.y / pixelHeight - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z));

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((1 + (p.x - c.x) / HalfWidth) * pixelWidth / 2, (1 + (p.y - c.y) / orthographicSize) * pixelHeight / 2, p.z - c.z);
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var value) ? value : 0;
    }

    public class LineRenderer : Component
    {
        public bool loop;
        public float startWidth, endWidth;
        Vector3[] positions = new Vector3[0];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        bool paused;
        public bool isPlaying { get; private set; }
        public void Play() => (isPlaying, paused) = (true, false);
        public void Stop() => (isPlaying, paused) = (false, false);
        public void Pause() => (isPlaying, paused) = (false, paused || isPlaying);
        public void UnPause() => (isPlaying, paused) = (isPlaying || paused, false);
    }

    /// <summary>
    /// Only J and K exist here; their values match Unity's.
    /// </summary>
    public enum KeyCode { J = 106, K = 107 }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static GameObject pressed;

        /// <summary>Set by the example and the tests, as the mouse would move.</summary>
        public static Vector3 mousePosition { get; set; }
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // What the devices do: not engine members.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        /// <summary>The key reads as down during the next frame only.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);

        /// <summary>Sends OnMouseDown to the object under the mouse; its OnMouseUp follows the release.</summary>
        public static void PressMouse()
        {
            var point = Camera.main.ScreenToWorldPoint(mousePosition);
            pressed = Engine.Components<Collider2D>().LastOrDefault(c => c.Overlaps(point, Vector2.zero, 0))?.gameObject;
            // No OnMouseDrag is sent while the button is held, unlike Unity, which sends it each
            // frame.
            if (pressed) Engine.Send("OnMouseDown", pressed);
        }

        public static void ReleaseMouse()
        {
            if (pressed) Engine.Send("OnMouseUp", pressed);
            pressed = null;
        }

        internal static void EndFrame() => down.Clear();

        internal static void Reset()
        {
            axes.Clear();
            down.Clear();
            mousePosition = default;
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is always 0.02 seconds, where Unity measures each frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory only, while Unity saves them to disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Application
    {
        /// <summary>Set by Quit; the example ends on it.</summary>
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// This only sets the flag, while Unity closes the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>Lower orders start first; the default is 0.</summary>
    public class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) => this.order = order;
        public int order { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is swapped at the end of the frame, as the engine does.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }

    public class TMP_Dropdown : UnityEngine.Component
    {
        /// <summary>
        /// This is a plain field: setting it neither clamps to the options nor raises
        /// onValueChanged, as TextMesh Pro's dropdown does.
        /// </summary>
        public int value;
    }
}
