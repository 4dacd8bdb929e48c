// Stand-in for the Unity engine's value types, physics query, input, assets, settings and
// services: plain versions of what the game's scripts call, with no rendering or physics solver.
// Input.SetButton and Resources.Add are the stand-in's own calls for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { var m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }

        // Yaw about the up axis, then pitch, so that forward turns onto the given direction.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            double yaw = Math.Atan2(f.x, f.z) / 2, pitch = -Math.Asin(f.y) / 2;
            return new Quaternion(0, (float)Math.Sin(yaw), 0, (float)Math.Cos(yaw)) * new Quaternion((float)Math.Sin(pitch), 0, 0, (float)Math.Cos(pitch));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }

        public void Encapsulate(Bounds b)
        {
            Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
            lo = new Vector3(Math.Min(lo.x, blo.x), Math.Min(lo.y, blo.y), Math.Min(lo.z, blo.z));
            hi = new Vector3(Math.Max(hi.x, bhi.x), Math.Max(hi.y, bhi.y), Math.Max(hi.z, bhi.z));
            center = (lo + hi) / 2;
            size = hi - lo;
        }

        public Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return new Vector3(Math.Clamp(p.x, lo.x, hi.x), Math.Clamp(p.y, lo.y, hi.y), Math.Clamp(p.z, lo.z, hi.z));
        }
    }

    public static class Mathf
    {
        public static float Min(float a, float b) { return Math.Min(a, b); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
        /// <summary>
        /// max is never returned here. Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    // A box of the object's scale around its position.
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public override Bounds bounds { get { return new Bounds(transform.position, Vector3.one * (2 * radius * transform.localScale.x)); } }
    }

    // Mass 1: a force changes the velocity over the frame's time.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool detectCollisions = true;
        /// <summary>
        /// isKinematic is not checked, so a kinematic body gains velocity here. Unity ignores
        /// forces on it.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
    }

    public class Collision
    {
        public Collider collider;
        public Collision(Collider collider) { this.collider = collider; }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            // Colliders are tested by their bounding box, so a sphere's box corners count, unlike
            // Unity's exact shape test.
            return Engine.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components.OfType<Collider>())
                .Where(c => c.enabled && (c.bounds.ClosestPoint(position) - position).magnitude <= radius).ToArray();
        }
    }

    public static class Input
    {
        public static int touchCount;
        static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>();

        // The host presses and releases a button before a frame.
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed)
                held.Add(buttonName);
            else
                held.Remove(buttonName);
        }

        /// <summary>
        /// Any name works here. Unity throws for a button not set up in its input settings.
        /// </summary>
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return held.Contains(buttonName) && !last.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !held.Contains(buttonName) && last.Contains(buttonName); }
        internal static void EndFrame() { last = new HashSet<string>(held); }

        internal static void Reset()
        {
            held.Clear();
            last.Clear();
            touchCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    // The asset table that the host fills; a GameObject put here leaves the scene, as a prefab.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            var go = asset as GameObject;
            if (go)
                foreach (var t in go.GetComponentsInChildren<Transform>(true))
                    Engine.objects.Remove(t.gameObject);
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            assets.TryGetValue(path, out asset);
            return asset as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
        }
    }

    public class Material : Object { }
    public class AudioClip : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying never turns false here, as no clip finishes. Unity clears it when playback
        /// ends.
        /// </summary>
        public void Play() { isPlaying = clip; }
        /// <summary>
        /// Plays nothing here, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// rect and pivot are ignored here.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
    }

    public static class Application
    {
        // The stand-in records the last address opened.
        public static string openedURL;
        public static void OpenURL(string url) { openedURL = url; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        /// <summary>
        /// A key saved as another type throws InvalidCastException here, where Unity gives the
        /// default. Nothing reaches disk.
        /// </summary>
        static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) ? (T)v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    // The Android bridge: a class name finds the stand-in class of that full name here and its
    // static members are called by reflection. With no such class it throws, as off a device.
    public class AndroidJavaObject : IDisposable
    {
        protected Type type;
        readonly object target;

        protected AndroidJavaObject() { }
        public AndroidJavaObject(object target) { this.target = target; type = target.GetType(); }
        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        protected object Invoke(string methodName, object[] args) { return type.GetMethod(methodName).Invoke(target, args); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (type == null)
                throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
        public T GetStatic<T>(string fieldName) { return (T)type.GetField(fieldName).GetValue(null); }
    }

    public delegate void AndroidJavaRunnable();
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;
        public void AddListener(UnityAction call) { listeners += call; }
        public void Invoke() { listeners?.Invoke(); }
    }
}
