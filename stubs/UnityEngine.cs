// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): Unity
// can't run here, so this plain engine keeps a scene's objects and components, calls the scripts'
// messages, runs coroutines and the frame loop, and saves PlayerPrefs to a text file. It has no
// rendering, physics, sound or art: only the members the game's scripts use, plus Engine, the
// host's side that the start and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object
        {
            // Searches only scripts, so FindObjectOfType<Camera>() gives null in this stub, while
            // Unity finds any active component type.
            return Engine.behaviours.OfType<T>().FirstOrDefault(b => (b as Component).gameObject.activeInHierarchy);
        }

        /// <summary>
        /// True for any non-null reference; Unity's operator also gives false for a destroyed
        /// object.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        public readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only sets the flag, so Awake and Start wait for the next Wake, while Unity runs Awake
        /// during SetActive.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            if (component is MonoBehaviour)
                Engine.behaviours.Add(component as MonoBehaviour);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 eulerAngles;

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            // Does not remove the child from its old parent's list as Unity does, so reparenting
            // twice leaves it counted under both parents.
            parent = newParent;
            newParent.children.Add(this);
        }

        public void Rotate(Vector3 eulers)
        {
            // Adds each angle and keeps the remainder, so -30 stays -30, whereas Unity composes
            // rotations and reports eulerAngles between 0 and 360.
            eulerAngles = new Vector3((eulerAngles.x + eulers.x) % 360, (eulerAngles.y + eulers.y) % 360, (eulerAngles.z + eulers.z) % 360);
        }

        /// <summary>
        /// relativeTo is ignored in this stub.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }
    }

    public enum Space { World }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { owner = this, body = routine };
            Engine.Step(r);
            return r;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.routines.Remove((Engine.Routine)routine);
        }

        public void StopAllCoroutines()
        {
            Engine.routines.RemoveAll(r => r.owner == this);
        }
    }

    public class Coroutine { }

    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Camera : Behaviour { }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            // Triggers pile up and are never consumed, while Unity resets a trigger once a
            // transition uses it.
            triggers.Add(name);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            // Stays true until Stop is called, since there is no clip to end, while Unity's
            // isPlaying turns false when the clip finishes.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x; this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public static Vector3 operator *(Vector3 v, float d)
        {
            return new Vector3(v.x * d, v.y * d, v.z * d);
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum TouchPhase { Moved }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        /// <summary>The touches of this frame, which the host sets.</summary>
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>There is no browser here: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Kept as "key value" lines in PlayerPrefs.txt in the working directory.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int space = line.LastIndexOf(' ');
                        values[line.Substring(0, space)] = int.Parse(line.Substring(space + 1));
                    }
            }
            return values;
        }

        public static int GetInt(string key)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            // Rewrites the file on every SetInt, while Unity writes PlayerPrefs on Save or when
            // the application quits.
            File.WriteAllLines(file, values.Select(p => p.Key + " " + p.Value));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
            File.Delete(file);
        }
    }

    /// <summary>
    /// The host's side of the engine: the loaded scene's objects and scripts, the scripts' messages
    /// and coroutines, and the frame loop. Each frame is 0.02 s of game time times Time.timeScale.
    /// </summary>
    public static class Engine
    {
        public class Routine : Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        public const float frameTime = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        public static double time;
        public static int frameCount;
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>Replaces the loaded objects with the scene that SceneManager's builder makes.</summary>
        public static void Load(string scene)
        {
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            SceneManager.pending = null;
            SceneManager.active = scene;
            SceneManager.build(scene);
            Wake();
        }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            Wake();
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                        Send(b, message);
            foreach (Routine r in routines.ToList())
                if (r.frame < frameCount && time + 1e-4 >= r.resumeAt && routines.Remove(r))
                    Step(r);
            if (SceneManager.pending != null)
                Load(SceneManager.pending);
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            for (double end = time + seconds - 1e-4; time < end; )
                Frame();
        }

        /// <summary>Plays a trigger: the target's scripts get OnTriggerEnter or OnTriggerExit.</summary>
        public static void Trigger(GameObject target, Collider other, bool enter)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
                Send(b, enter ? "OnTriggerEnter" : "OnTriggerExit", other);
        }

        /// <summary>Awake for each script whose object is first active, then Start, until none is new.</summary>
        static void Wake()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (!b.awoken && b.gameObject.activeInHierarchy)
                    {
                        b.awoken = again = true;
                        Send(b, "Awake");
                    }
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                    {
                        b.started = again = true;
                        Send(b, "Start");
                    }
            }
        }

        /// <summary>Calls a script's message, private or public, as Unity finds them by name.</summary>
        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            string key = b.GetType().FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                Catch(() => method.Invoke(b, args));
        }

        /// <summary>Runs a coroutine to its next yield; a WaitForSeconds resumes it in a later frame.</summary>
        internal static void Step(Routine r)
        {
            if (!Catch(() => r.body.MoveNext()))
                return;
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.resumeAt = time + (wait == null ? 0 : wait.seconds);
            r.frame = frameCount;
            routines.Add(r);
        }

        /// <summary>As in Unity, a script's exception is printed and the game goes on.</summary>
        static bool Catch(Func<object> call)
        {
            try
            {
                return call() as bool? ?? false;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException) e = e.InnerException;
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
                return false;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0, 1); }
        }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Set by the host: the scenes in build order, and how to build one.</summary>
        public static string[] buildOrder;
        public static Action<string> build;
        public static string active, pending;

        /// <summary>The scene is replaced at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string name)
        {
            pending = name;
        }

        public static void LoadScene(int buildIndex)
        {
            pending = buildOrder[buildIndex];
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = active, buildIndex = Array.IndexOf(buildOrder, active) };
        }
    }
}
