// Stand-in for the Unity engine (UnityEngine): only the types and members that the game's scripts
// use, run frame by frame by StandIn.Engine in place of Unity's player loop. Not a rebuild of Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Like Unity, a missing or destroyed object tests false.
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        /// <summary>
        /// Destroying a component takes its whole object here, while Unity removes only that
        /// component; the object goes at the end of the first frame whose time reaches the delay.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add((GameObjectOf(obj), Time.time + t));
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            Engine.kept.Add(GameObjectOf(obj));
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(GameObjectOf(original), copies);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            foreach (Component component in copies.Values.OfType<Component>())
            {
                foreach (var field in component.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                {
                    if (field.GetValue(component) is Object value && copies.ContainsKey(value))
                    {
                        field.SetValue(component, copies[value]);
                    }
                }
            }
            return (T)copies[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent);
            GameObjectOf(copy).transform.position = position;
            GameObjectOf(copy).transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copies[original] = copy;
            foreach (Component component in original.components)
            {
                Component clone = component is Transform ? copy.transform : (Component)component.MemberwiseClone();
                if (component is Transform)
                {
                    clone.transform.position = original.transform.position;
                    clone.transform.rotation = original.transform.rotation;
                    clone.transform.localScale = original.transform.localScale;
                }
                else
                {
                    clone.gameObject = copy;
                    if (clone is MonoBehaviour behaviour)
                    {
                        behaviour.awoken = behaviour.started = false;
                    }
                    copy.components.Add(clone);
                }
                copies[component] = clone;
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, copies).transform.parent = copy.transform;
            }
            return copy;
        }

        static GameObject GameObjectOf(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// A missing method, or one with another parameter count, is skipped silently; Unity logs
        /// an error when no receiver exists.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToList())
            {
                Engine.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Position and rotation are world values that parents don't carry: moving a parent here
        /// leaves its children where they were, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world position, rotation and scale, as in Unity.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = lossyScale;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(world.x / parentScale.x, world.y / parentScale.y, world.z / parentScale.z);
            }
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time;
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress;
        internal int sceneBuildIndex;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only and are cleared by Engine.Reset; Unity keeps them on the
        /// device between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object value) && value is float number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Engine.Record("Link opened: " + url);
        }

        public static void Quit()
        {
            Engine.Record("Quit");
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Logs go to standard error, so the example's standard output holds only what the game
        /// shows.
        /// </summary>
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Social
    {
        /// <summary>
        /// Records the score and reports success at once, whether or not a user is signed in.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Record("Leaderboard " + board + ": " + score);
            callback(true);
        }
    }

    // Android's Java bridge: each object records the calls made on it.
    public class AndroidJavaObject
    {
        public readonly string className;
        public readonly List<object[]> calls = new List<object[]>();

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(new object[] { methodName }.Concat(args).ToArray());
            Engine.Record("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>
        /// Always returns the type's default, where Android returns the Java method's result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default;
        }

        /// <summary>
        /// Strings give className.fieldName and anything else the shared current activity, instead
        /// of the Java field's value.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)(className + "." + fieldName);
            }
            return (T)(object)AndroidJavaClass.currentActivity;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject("currentActivity");

        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class PropertyAttribute : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// Only flips isPlaying: no sound is made and the clip isn't checked.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Material : Object
    {
        public readonly HashSet<string> keywords = new HashSet<string>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void EnableKeyword(string keyword)
        {
            keywords.Add(keyword);
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            return colors.TryGetValue(propertyName, out Color color) ? color : Color.black;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
    }

    public class Collider : Component
    {
    }

    public class ParticleSystem : Component
    {
        bool loop = true;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool loop { get => system.loop; set => system.loop = value; }
        }
    }
}
