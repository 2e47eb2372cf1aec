// Stand-in for the Unity engine: time, saved preferences, resources, logging, the screen, the pointer,
// the camera, sprites and sounds (nothing is drawn or heard), the Android activity and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static long frames;

        /// <summary>
        /// Fixed at 1/60 s per frame, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        /// <summary>
        /// Game time is the frame count divided by 60 and moves only when Advance is called, so 90
        /// frames read as 1.5 s. Unity's time follows real frame durations instead.
        /// </summary>
        public static float time { get { return frames / 60f; } }
        /// <summary>
        /// Same as time here, so it never runs ahead of game time; in Unity it is real time since
        /// start-up and is not affected by timeScale.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }

        internal static void Advance() { frames++; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static string GetString(string key) { return strings.TryGetValue(key, out string v) ? v : string.Empty; }
        public static void SetString(string key, string value) { strings[key] = value; }

        public static void DeleteAll()
        {
            ints.Clear();
            strings.Clear();
        }

        /// <summary>Reads the file that Save writes: one "int" or "string" line per key, tab separated.</summary>
        public static void Load(string path)
        {
            DeleteAll();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t', 3);
                if (parts.Length == 3 && parts[0] == "int")
                {
                    ints[parts[1]] = int.Parse(parts[2]);
                }
                else if (parts.Length == 3 && parts[0] == "string")
                {
                    strings[parts[1]] = parts[2];
                }
            }
        }

        public static void Save(string path)
        {
            var sb = new StringBuilder();
            foreach (KeyValuePair<string, int> kv in ints)
            {
                sb.Append("int\t").Append(kv.Key).Append('\t').Append(kv.Value).Append('\n');
            }
            foreach (KeyValuePair<string, string> kv in strings)
            {
                sb.Append("string\t").Append(kv.Key).Append('\t').Append(kv.Value.Replace('\n', ' ')).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// Always Android, and productName is fixed too, unlike Unity, which reports the platform
        /// the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string productName { get { return "KnifeBattle"; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 pixels, unlike Unity, which reports the current window or display
        /// size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>One pointer that the host presses, moves and releases; Down and Up hold for the first
    /// frame after the change.</summary>
    public static class Input
    {
        static bool pressed;
        static int downFrame = -1;
        static int upFrame = -1;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is ever reported, unlike Unity, which also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == Engine.FrameCount; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && upFrame == Engine.FrameCount; }
        public static bool GetMouseButton(int button) { return button == 0 && (pressed || upFrame == Engine.FrameCount); }
        /// <summary>
        /// Ignores the index and returns the pointer position, unlike Unity, which returns that
        /// touch and throws for an index past touchCount.
        /// </summary>
        public static Touch GetTouch(int index) { return new Touch { position = mousePosition }; }

        public static void Press(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            pressed = true;
            downFrame = Engine.FrameCount + 1;
        }

        public static void Move(float x, float y) { mousePosition = new Vector3(x, y, 0); }

        public static void Release()
        {
            if (pressed)
            {
                pressed = false;
                upFrame = Engine.FrameCount + 1;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.Live<Camera>())
                {
                    if (c.tag == "MainCamera")
                    {
                        return (Camera)c;
                    }
                }
                return null;
            }
        }

        float PixelsPerUnit { get { return Screen.height / 2f / orthographicSize; } }

        /// <summary>
        /// Treats the camera as orthographic and unrotated, unlike Unity, which applies the
        /// camera's projection and rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) * PixelsPerUnit, Screen.height / 2f + (p.y - c.y) * PixelsPerUnit, p.z - c.z);
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public class Coroutine
    {
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second here, unlike Unity, where length is the real audio duration.
        /// </summary>
        public float length = 1f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float startedAt = -1f;

        public bool isPlaying { get { return clip != null && startedAt >= 0 && Time.time - startedAt < clip.length; } }

        public void Play() { startedAt = Time.time; }
        /// <summary>
        /// Forgets the start time, so it acts as a stop; Unity's Pause keeps the position so
        /// playback can resume.
        /// </summary>
        public void Pause() { startedAt = -1f; }
    }

    /// <summary>Assets registered by the host under their paths, JSON data assets next to the program,
    /// and blank sprites and clips named after their paths.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) { registered[path] = asset; }

        internal static void Unload() { loaded.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>
        /// Any path asked for as a Sprite or AudioClip gives a blank asset named after the path,
        /// unlike Unity, which returns null for a missing asset. ScriptableObjects come from JSON
        /// files beside the program.
        /// </summary>
        static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object cached))
            {
                return cached;
            }
            Object made = null;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = path;
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    Fill(so, doc.RootElement);
                }
                made = so;
            }
            else if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                made = (Object)Activator.CreateInstance(type);
                made.name = path;
            }
            if (made != null)
            {
                loaded[key] = made;
            }
            return made;
        }

        static void Fill(object target, JsonElement json)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                FieldInfo f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    f.SetValue(target, Read(p.Value, f.FieldType));
                }
            }
        }

        static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string path = json.GetString();
                return string.IsNullOrEmpty(path) ? null : Load(path, type);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (JsonElement e in json.EnumerateArray())
                {
                    items.Add(Read(e, element));
                }
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        a.SetValue(items[i], i);
                    }
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            if (type == typeof(string))
            {
                return json.GetString();
            }
            if (type == typeof(bool))
            {
                return json.GetBoolean();
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(json.GetDouble(), type);
            }
            object value = Activator.CreateInstance(type);
            Fill(value, json);
            return value;
        }
    }

    /// <summary>Stand-in for the phone: the activity prints each Java call it receives.</summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call the activity received, as printed.</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Holds no Java reference, so there is nothing to release.</summary>
        public void Dispose() { }

        public void Call(string methodName, params object[] args)
        {
            var parts = new List<string>();
            foreach (object a in args)
            {
                parts.Add(a is IEnumerable e && !(a is string) ? "[" + string.Join(", ", ToStrings(e)) + "]" : a + string.Empty);
            }
            string line = methodName + "(" + string.Join(", ", parts) + ")";
            Calls.Add(line);
            Console.WriteLine("[Android] " + line);
        }

        static IEnumerable<string> ToStrings(IEnumerable e)
        {
            foreach (object o in e)
            {
                yield return o + string.Empty;
            }
        }

        /// <summary>
        /// Only records the call and returns default(T), unlike Unity, which returns the Java
        /// method's result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();

        /// <summary>
        /// The class name is ignored, and GetStatic gives the one shared activity for
        /// currentActivity and default for any other field.
        /// </summary>
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName)
        {
            return fieldName == "currentActivity" ? (T)(object)activity : default(T);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
    }
}
