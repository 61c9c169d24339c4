// A stand-in for the Unity engine, not the engine: only the members that the game's scripts and the host's part (the
// example, the tests) call. No physics simulation, rendering or sound: the host delivers contacts with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool dead;

        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));
        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).keep = true;
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() => Engine.all.Where(g => g.live).SelectMany(g => g.parts).OfType<T>().ToArray();

        // A copy in the scene with its own components and children; references into the original's hierarchy point at the copy's.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => c is not Transform))
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Map(f.GetValue(c), map));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var b in map.Values.OfType<MonoBehaviour>().ToArray()) b.Call("Awake");
            return copy;
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name) { tag = g.tag };
            map[g] = c;
            map[g.transform] = c.transform;
            c.transform.SetParent(parent);
            (c.transform.local, c.transform.localRotation) = (g.transform.local, g.transform.localRotation);
            foreach (var p in g.parts)
            {
                var k = (Component)p.MemberwiseClone();
                k.gameObject = c;
                c.parts.Add(k);
                map[p] = k;
            }
            foreach (var child in g.transform.children) Copy(child.gameObject, c.transform, map);
            return c;
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Map(b.GetValue(i), map), i);
                return b;
            }
            return v is Object o && map.TryGetValue(o, out var m) ? m : v;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> parts = new();
        internal bool prefab, keep;
        internal bool live => !dead && !prefab && (transform.parent == null || transform.parent.gameObject.live);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.all.Add(this);
        }

        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            parts.Add(c);
            if (live) (c as MonoBehaviour)?.Call("Awake");
            return c;
        }

        public void SendMessage(string method, object value)
        {
            // A message that no script handles is dropped silently here, while Unity's SendMessage
            // by default logs an error.
            foreach (var b in parts.OfType<MonoBehaviour>().ToArray()) b.Call(method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.GetComponentInParent<T>());
        public T GetComponentInChildren<T>() => GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal List<Transform> children = new();
        internal Vector3 local;
        internal Quaternion localRotation;

        public Vector3 position
        {
            get => parent == null ? local : parent.position + parent.rotation * local;
            set => local = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // Keeps the world position and rotation, as the scripts ask.
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var (pos, rot) = (position, rotation);
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            (position, rotation) = (pos, rot);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>
        /// This matches a direct child's name only, while Unity's Find also accepts a path such as
        /// a/b.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            r.Next();
        }

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
        public static void print(object message) => Debug.Log(message);
    }

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public float until;
        public int frame;

        public void Next()
        {
            if (!owner.gameObject.live || !body.MoveNext()) { Engine.routines.Remove(this); return; }
            until = Time.time + (body.Current is WaitForSeconds w ? w.seconds : 0);
            frame = Engine.frame;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // The host's part: runs frames, moves and presses the mouse, keeps prefabs out of the scene, sets serialized fields.
    public static class Engine
    {
        internal static List<GameObject> all = new();
        internal static List<(Object obj, float t)> doomed = new();
        internal static List<Routine> routines = new();
        internal static int frame;

        public static void Step(float seconds = 0.02f)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var scripts = Object.FindObjectsOfType<MonoBehaviour>();
            // Start and Update run on every live script whether it is enabled or not, while Unity
            // calls neither on a disabled behaviour.
            foreach (var b in scripts.Where(b => !b.started)) { b.started = true; b.Call("Start"); }
            foreach (var b in scripts) b.Call("Update");
            foreach (var r in routines.ToArray()) if (r.frame < frame && Time.time >= r.until) r.Next();
            foreach (var d in doomed.ToArray()) if (d.t <= Time.time) { d.obj.dead = true; doomed.Remove(d); }
            Input.was = Input.held;
        }

        public static void Mouse(float x, float y, bool pressed)
        {
            Input.mousePosition = new Vector3(x, y);
            Input.held = pressed;
        }

        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static T Set<T>(this T c, string field, object value)
        {
            c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
            return c;
        }

        public static void Reset()
        {
            all.Clear(); doomed.Clear(); routines.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0; Time.timeScale = 1;
            Input.was = false;
            Mouse(0, 0, false);
            Application.quitRequested = false;
            SceneManagement.SceneManager.LoadScene("");
        }
    }

    public static class Time { public static float deltaTime, time, timeScale = 1; }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool held, was;
        /// <summary>
        /// The button index is ignored, so every index reads the one mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => held && !was;
        public static bool GetMouseButtonUp(int button) => !held && was;
    }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class Random
    {
        static System.Random r = new();
        /// <summary>
        /// max is never returned here, while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
    }

    public static class Application
    {
        public static bool quitRequested;
        /// <summary>
        /// This only records the request, whereas Unity closes the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept in memory only, while Unity writes PlayerPrefs to disk.
        /// </summary>
        static Dictionary<string, object> saved = new();
        public static int GetInt(string key) => saved.GetValueOrDefault(key) is int i ? i : 0;
        public static float GetFloat(string key) => saved.GetValueOrDefault(key) is float f ? f : 0;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    // One world unit per screen pixel.
    public class Camera : Behaviour
    {
        /// <summary>
        /// This takes the first live camera of any tag, while Unity's Camera.main wants the
        /// MainCamera tag.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }

    public static class Physics2D
    {
        // The first enabled collider whose box holds the point.
        public static RaycastHit2D Raycast(Vector2 point, Vector2 direction)
        {
            // The direction is ignored and no ray is cast. Only a box around each collider's
            // position is tested, so a collider of size zero is never hit, unlike in Unity.
            var c = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled
                && Math.Abs(point.x - c.transform.position.x) * 2 < c.size.x && Math.Abs(point.y - c.transform.position.y) * 2 < c.size.y);
            return new RaycastHit2D { collider = c, point = point, transform = c == null ? null : c.GetComponentInParent<Rigidbody2D>()?.transform ?? c.transform };
        }
    }

    public struct RaycastHit2D { public Collider2D collider; public Transform transform; public Vector2 point; }
    public class Collision2D { public GameObject gameObject; }
    public class Collider2D : Behaviour { public Vector2 size; }
    public class Rigidbody2D : Component { public float angularVelocity; }
    public class Sprite : Object { }
    public class SpriteRenderer : Component { public Sprite sprite; }
    public class AudioClip : Object { public float length; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets a flag, so isPlaying stays true until Stop, while Unity clears it when a
        /// clip that does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> values = new();
        public void SetFloat(string n, float v) => values[n] = v;
        public float GetFloat(string n) => values.GetValueOrDefault(n);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static Vector2 zero => default;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 zero => default;
        public static Vector3 forward => new(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude < 1e-5f ? zero : this * (1 / magnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    // Turns about the z axis only, as a 2D game does.
    public struct Quaternion
    {
        float angle;
        public static Quaternion identity => default;
        public static Quaternion AngleAxis(float angle, Vector3 axis) => new() { angle = angle * axis.normalized.z };
        public static Quaternion Inverse(Quaternion q) => new() { angle = -q.angle };
        public static Quaternion operator *(Quaternion a, Quaternion b) => new() { angle = a.angle + b.angle };

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var (sin, cos) = MathF.SinCos(q.angle * MathF.PI / 180);
            return new(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component { public float value; }
    public class Toggle : Component { public bool isOn; }
    public class Button : Component { public bool interactable = true; }
    public class Text : Component { public string text; }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        System.Collections.Generic.Dictionary<string, float> values = new();
        public bool SetFloat(string n, float v) { values[n] = v; return true; }
        public bool GetFloat(string n, out float v) => values.TryGetValue(n, out v);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static Scene active;
        public static Scene GetActiveScene() => active;

        // Destroys every object but those kept with DontDestroyOnLoad; the host then builds the named scene.
        public static void LoadScene(string sceneName)
        {
            // The objects are marked dead at once here, while Unity completes the load in the next
            // frame.
            foreach (var g in Engine.all.Where(g => g.transform.parent == null && !g.keep)) g.dead = true;
            active.name = sceneName;
        }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour { public float intensity; }
}
