// Engine stand-in (UnityEngine): time, screen, input, prefs, resources, logging, application,
// attributes and the plain holders for audio, animation and 2D physics (nothing is simulated).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Simulated clocks, advanced by the host's frames.</summary>
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// The value is fixed at 0.02 with no setter. In Unity, fixedDeltaTime defaults to 0.02 but
        /// can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public struct Touch
    {
        public int fingerId;
    }

    /// <summary>The host presses, holds and releases the pointer at a screen point.</summary>
    public static class Input
    {
        static bool _held, _down, _up;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// No touches are ever reported, and GetTouch gives an empty Touch for any index. Only the
        /// mouse pointer, on button 0, carries input here.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return new Touch(); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }

        public static void Press(Vector2 point)
        {
            mousePosition = point;
            if (!_held) _down = true;
            _held = true;
        }

        public static void Release(Vector2 point)
        {
            mousePosition = point;
            if (_held) _up = true;
            _held = false;
        }

        internal static void EndFrame() { _down = _up = false; }
        internal static void Reset() { _held = _down = _up = false; }
    }

    /// <summary>In memory; loaded from and saved to the file the host names, if any.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string _file;

        public static void UseFile(string path)
        {
            _file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string s;
            int i;
            return values.TryGetValue(key, out s) && int.TryParse(s, out i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue = "")
        {
            string s;
            return values.TryGetValue(key, out s) ? s : defaultValue;
        }
        public static void SetString(string key, string value) { values[key] = value ?? string.Empty; }

        public static void Save()
        {
            if (_file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(_file, lines);
        }
    }

    /// <summary>Returns what the host registered at a path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) { assets[path] = asset; }
        internal static void Clear() { assets.Clear(); }

        public static T Load<T>(string path) where T : Object
        {
            Object o;
            if (!assets.TryGetValue(path, out o)) return null;
            if (o is T) return (T)o;
            GameObject go = o as GameObject;
            return go == null ? null : go.GetComponent<T>();
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger logger = new Logger();
        public static void Log(object message) { Print(message); }
        public static void LogWarning(object message) { Print("warning: " + message); }
        public static void LogError(object message) { Print("error: " + message); }
        static void Print(object message)
        {
            if (logger.logEnabled) Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isMobilePlatform { get { return false; } }
        public static string version = "1.0";
        public static string identifier = "com.DefaultCompany.Game";
        /// <summary>
        /// The URL is printed with an "[open url]" prefix instead of being opened as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        /// <summary>
        /// The point is returned unchanged. Unity maps screen pixels through the camera's
        /// projection into world space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { }

    /// <summary>A blank clip: only its length matters here.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays for its clip's length on real (unscaled) time; no sound is made.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        float _startedAt = -1f;
        public void Play() { _startedAt = Time.realtimeSinceStartup; }
        public bool isPlaying
        {
            get { return _startedAt >= 0 && clip != null && (loop || Time.realtimeSinceStartup - _startedAt < clip.length); }
        }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        /// <summary>
        /// The force is added straight to velocity at once, with no mass or time step. Unity
        /// applies it during the physics step, scaled by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D { }

    public class Collision2D { }

    public struct RaycastHit2D
    {
        public Vector2 normal;
    }
}
