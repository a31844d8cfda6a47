// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that the game's scripts, the other stand-ins and the host call. Nothing is drawn or played;
// the host runs the frames on simulated time through Engine.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => (bool)a || (bool)b ? (object)a == b : true;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => this == o as Object;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Rotation is ignored here, unlike Unity. Components are copied field by field, so their
        /// references to other objects in the prefab still point at the prefab's objects, where
        /// Unity remaps them to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.parent = parent;
            foreach (Component c in original.components.Skip(1))
            {
                copy.Add(c.Clone());
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Destroys at once here; Unity defers destruction until the end of the current frame.
        /// </summary>
        public static void Destroy(GameObject go)
        {
            go.destroyed = true;
            Engine.live.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                Destroy(child.gameObject);
            }
        }

        public static void DontDestroyOnLoad(GameObject go)
        {
            go.kept = true;
        }

        // The components of type T on the live, active objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public Transform transform;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // An asset (a prefab) stays out of the scene: never updated, hit, listed or destroyed by LoadScene.
        public GameObject(string name, bool asset = false)
        {
            this.name = name;
            transform = Add(new Transform());
            if (!asset)
            {
                Engine.live.Add(this);
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return Add(new T());
        }

        internal T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive children are searched too here, while Unity by default returns only components
        /// on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            // The old parent keeps this child in its list here, and position is always a world
            // value that does not follow the parent, unlike Unity's Transform.
            set { parentTransform = value; value?.children.Add(this); }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    // The engine's loop, run by the host: one call is one frame of Time.deltaTime simulated seconds.
    public static class Engine
    {
        public static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> waiting = new List<(MonoBehaviour, IEnumerator, float)>();

        public static void RunFrame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b && b.started)
                {
                    Call(b, "Update");
                }
            }
            foreach (var w in waiting.ToArray())
            {
                if (!w.owner || Time.time >= w.at)
                {
                    waiting.Remove(w);
                    if (w.owner)
                    {
                        Resume(w.owner, w.routine);
                    }
                }
            }
            Input.buttonDown = false;
            Input.buttonUp = false;
        }

        /// <summary>
        /// Any yield but WaitForSeconds waits no time here, and a routine started in Start or
        /// Update resumes later in that same frame; Unity resumes a null yield in the next frame.
        /// </summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waiting.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
        }
    }

    public static class Time
    {
        public static readonly float deltaTime = 1f / 60f;
        public static float time;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public static Vector2 zero => new Vector2(0, 0);

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    // An orthographic camera centred on its position; the screen's origin is its bottom left corner.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Any camera qualifies here; Unity's Camera.main needs the MainCamera tag.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return new Vector3(transform.position.x + (p.x - Screen.width / 2f) * UnitsPerPixel, transform.position.y + (p.y - Screen.height / 2f) * UnitsPerPixel, 0);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return new Vector3((p.x - transform.position.x) / UnitsPerPixel + Screen.width / 2f, (p.y - transform.position.y) / UnitsPerPixel + Screen.height / 2f, 0);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }
    }

    // The host presses and releases; each lasts one frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool buttonDown;
        public static bool buttonUp;

        /// <summary>
        /// The button number is ignored here, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => buttonDown;

        public static bool GetMouseButtonUp(int button) => buttonUp;
    }

    public static class Physics2D
    {
        // Hits the live, active object whose BoxCollider2D (its sprite's size, 100 pixels a unit, times its scale) holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                Transform t = box.transform;
                Rect size = box.GetComponent<SpriteRenderer>().sprite.rect;
                float w = size.width / 100 * t.localScale.x;
                float h = size.height / 100 * t.localScale.y;
                if (new Rect(t.position.x - w / 2, t.position.y - h / 2, w, h).Contains(origin))
                {
                    return new RaycastHit2D { transform = t };
                }
            }
            return new RaycastHit2D();
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
    }

    public class BoxCollider2D : Component
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Sprite
    {
        public Rect rect;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Does nothing here; in Unity the attribute makes adding the script add the required
        /// component as well.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);

        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);

        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Random
    {
        // A test may replace the source to get a known board.
        public static System.Random source = new System.Random();

        public static int Range(int min, int max) => source.Next(min, max);
    }

    // The ints are kept in a file, one "key=value" a line; Open points at another file.
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, int> values;

        static PlayerPrefs()
        {
            Open(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NumberSlidingPuzzle", "PlayerPrefs.txt"));
        }

        public static void Open(string file)
        {
            path = file;
            values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        /// <summary>
        /// Values stay in memory until Save; Unity also writes them to disk when the application
        /// quits.
        /// </summary>
        public static void SetInt(string key, int value) => values[key] = value;

        public static int GetInt(string key) => values.GetValueOrDefault(key);

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers a builder for each scene, which makes its objects in code.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static string activeScene;

        /// <summary>
        /// Loads at once here, while Unity finishes the load in the next frame. Awake runs only for
        /// scripts the builder makes, not at AddComponent or Instantiate as in Unity.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in Engine.live.ToArray())
            {
                if (!go.kept)
                {
                    Object.Destroy(go);
                }
            }
            int first = Engine.live.Count;
            activeScene = sceneName;
            builders[sceneName]();
            foreach (MonoBehaviour b in Engine.live.Skip(first).SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
            {
                if (b)
                {
                    Engine.Call(b, "Awake");
                }
            }
        }
    }
}
