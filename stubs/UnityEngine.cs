// Stand-in for the Unity engine (UnityEngine), not the real thing: only the members that the game's
// scripts and its start call. It sends the scripts' messages, runs coroutines and scene loads frame by
// frame, as Unity does, and draws nothing. Engine is the host's side: it starts the scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageSharp;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Component
        {
            return GameObject.all.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public static void DontDestroyOnLoad(Component target) => target.gameObject.kept = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            int first = GameObject.all.Count;
            GameObject clone = new GameObject(original.name + "(Clone)");
            original.fill(clone);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(GameObject.all.GetRange(first, GameObject.all.Count - first));
            return clone;
        }
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> all = new List<GameObject>();
        public readonly List<Component> components = new List<Component>();
        public readonly GameObject parent;
        public readonly Transform transform;
        internal Action<GameObject> fill;
        internal bool kept;
        private bool active = true;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        // A prefab: not in the scene; Instantiate makes a new object and fills it.
        public static GameObject Prefab(string name, Action<GameObject> fill)
        {
            GameObject prefab = new GameObject(name) { fill = fill };
            all.Remove(prefab);
            return prefab;
        }

        public bool activeInHierarchy => active && (parent == null || parent.activeInHierarchy);

        /// <summary>
        /// This stub only flips the flag; Unity also sends OnEnable or OnDisable, and Awake on
        /// first activation.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // This stub adds the component without sending Awake or OnEnable, which Unity sends at
            // once on an active object.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        // What a scene file holds for this component: its [SerializeField] and public fields.
        public void SetFields(params (string field, object value)[] fields)
        {
            foreach ((string field, object value) in fields)
                GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(this, value);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Send ignores this flag in this stub, so a disabled behaviour still gets Start and
        /// Update, unlike in Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Here any yielded value other than an IEnumerator waits one frame, so waits such as
        /// WaitForSeconds do not last as they do in Unity, which also returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            stack.Push(routine);
            if (Engine.Step(stack))
                Engine.coroutines.Add((this, stack));
        }
    }

    public static class Engine
    {
        internal static readonly List<(MonoBehaviour owner, Stack<IEnumerator> stack)> coroutines = new List<(MonoBehaviour, Stack<IEnumerator>)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly bool[] wasHeld = new bool[2];

        // Drops every object and loads scene 0 of these scenes, by build index.
        public static void Start(Dictionary<int, Action> scenes)
        {
            GameObject.all.Clear();
            coroutines.Clear();
            Application.hasQuit = false;
            SceneManager.Start(scenes);
            Frame();
        }

        public static void Frame()
        {
            if (SceneManager.pending is int index)
                SceneManager.Load(index);
            bool released = false;
            for (int button = 0; button < 2; button++)
            {
                Input.mouseDown[button] = Input.mouseHeld[button] && !wasHeld[button];
                released |= wasHeld[button] && !Input.mouseHeld[button];
                wasHeld[button] = Input.mouseHeld[button];
            }
            var waiting = coroutines.ToArray();
            List<GameObject> active = GameObject.all.FindAll(o => o.activeInHierarchy);
            active.ForEach(o => Send(o, "Start"));
            if (Input.pointerOver != null)
            {
                Send(Input.pointerOver, "OnMouseOver");
                if (released)
                    Send(Input.pointerOver, "OnMouseUp");
            }
            active.FindAll(o => o.activeInHierarchy).ForEach(o => Send(o, "Update"));
            foreach (var coroutine in waiting)
                if (!Step(coroutine.stack))
                    coroutines.Remove(coroutine);
        }

        internal static void Wake(List<GameObject> objects)
        {
            foreach (GameObject gameObject in objects)
            {
                Send(gameObject, "Awake");
                Send(gameObject, "OnEnable");
            }
        }

        // Runs a coroutine to its next `yield return null`, a yielded IEnumerator to its end first; false once it ends.
        internal static bool Step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                    stack.Pop();
                else if (stack.Peek().Current is IEnumerator inner)
                    stack.Push(inner);
                else
                    return true;
            }
            return false;
        }

        private static void Send(GameObject gameObject, string message)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (message == "Start")
                {
                    if (behaviour.started)
                        continue;
                    behaviour.started = true;
                }
                Type type = behaviour.GetType();
                if (!methods.TryGetValue((type, message), out MethodInfo method))
                    methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Degrees, turned about z, then x, then y, as Unity does.
        public static Quaternion Euler(float x, float y, float z) => Axis(0f, 1f, 0f, y) * Axis(1f, 0f, 0f, x) * Axis(0f, 0f, 1f, z);

        private static Quaternion Axis(float x, float y, float z, float degrees)
        {
            float half = degrees * MathF.PI / 360f, sin = MathF.Sin(half);
            return new Quaternion(x * sin, y * sin, z * sin, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0f ? -1f : 1f;
            float angle = MathF.Acos(Math.Min(dot * sign, 1f)), sin = MathF.Sin(angle);
            float wa = sin < 1e-5f ? 1f - t : MathF.Sin((1f - t) * angle) / sin;
            float wb = (sin < 1e-5f ? t : MathF.Sin(t * angle) / sin) * sign;
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            a = 1f;
        }

        public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
    }

    public enum KeyCode { LeftShift, RightShift, LeftControl, RightControl }

    public static class Input
    {
        // Set by the host for the coming frames: the object under the pointer, the buttons held (0 left, 1 right), the keys held.
        public static GameObject pointerOver;
        public static readonly bool[] mouseHeld = new bool[2];
        public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly bool[] mouseDown = new bool[2];

        public static bool GetMouseButtonDown(int button) => mouseDown[button];

        public static bool GetMouseButton(int button) => mouseHeld[button];

        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second in this stub, where Unity reports the real time of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        /// <summary>
        /// This stub writes to standard output, mixed with what the host prints, where Unity writes
        /// to its own log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool hasQuit;

        /// <summary>
        /// This stub only sets the flag that the start's loop checks; Unity closes the player.
        /// </summary>
        public static void Quit() => hasQuit = true;
    }

    public class Animator : Behaviour
    {
        public string state;

        /// <summary>
        /// This stub records the state name only; nothing animates, and Unity's transitions and
        /// events do not run.
        /// </summary>
        public void Play(string stateName) => state = stateName;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Collider2D : Component { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class WWW
    {
        public readonly Texture2D texture;

        /// <summary>
        /// This stub reads the argument as a local file path at once and keeps only the image's
        /// size, where Unity's WWW fetches a URL over time and holds its pixels.
        /// </summary>
        public WWW(string url)
        {
            ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(url));
            texture = new Texture2D(image.Width, image.Height) { name = Path.GetFileNameWithoutExtension(url) };
        }
    }
}
