// Stand-in for the game engine's platform services: Debug, Application, PlayerPrefs, Input, Screen,
// Camera, the yield instructions, assets, attributes, scene loading and the phone's Java bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// Unlike Unity, each error is also kept in Engine.Errors.
        /// </summary>
        public static void LogError(object message)
        {
            Engine.Errors.Add(message?.ToString());
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        static string dataPath;
        public static readonly List<string> OpenedURLs = new List<string>();
        public static int QuitCount { get; private set; }
        /// <summary>
        /// Fixed at false here; Unity reports true when running inside its editor.
        /// </summary>
        public static bool isEditor => false;

        /// <summary>
        /// Unlike Unity's read-only path, this one can be set. Until it is set, it is a new
        /// temporary folder for each process, created on first read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        /// <summary>
        /// Here the link is only recorded and printed; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>
        /// Here the process keeps running: the call only saves the preferences, counts itself and
        /// prints a line.
        /// </summary>
        public static void Quit()
        {
            QuitCount++;
            PlayerPrefs.Save();
            Console.WriteLine("Application.Quit");
        }

        internal static void Clear()
        {
            OpenedURLs.Clear();
            QuitCount = 0;
        }
    }

    /// <summary>Saved values, kept in a file under persistentDataPath and read back on the next start.</summary>
    public static class PlayerPrefs
    {
        class Values
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Values store;
        static bool dirty;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Values Store => store ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Values>(File.ReadAllText(FilePath))
            : new Values();

        static void Set<T>(Dictionary<string, T> into, string key, T value)
        {
            Store.ints.Remove(key);
            Store.floats.Remove(key);
            Store.strings.Remove(key);
            into[key] = value;
            dirty = true;
        }

        public static void SetInt(string key, int value) => Set(Store.ints, key, value);
        public static void SetFloat(string key, float value) => Set(Store.floats, key, value);
        public static void SetString(string key, string value) => Set(Store.strings, key, value);
        public static int GetInt(string key, int defaultValue = 0) => Store.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Store.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Store.strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static void DeleteAll()
        {
            store = new Values();
            dirty = true;
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Store));
            dirty = false;
        }

        internal static void Flush()
        {
            if (dirty) Save();
        }

        internal static void Unload()
        {
            store = null;
            dirty = false;
        }
    }

    public enum KeyCode { None, Escape }

    /// <summary>Keys, mouse buttons and position, set by the driver and seen from the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<object> held = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();
        static readonly List<(object key, bool press)> queued = new List<(object, bool)>();
        public static Vector3 mousePosition { get; set; }

        public static void Press(KeyCode key) => queued.Add((key, true));
        public static void Release(KeyCode key) => queued.Add((key, false));
        public static void PressMouse(int button) => queued.Add((button, true));
        public static void ReleaseMouse(int button) => queued.Add((button, false));

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);

        internal static void BeginFrame()
        {
            foreach (var (key, press) in queued)
                if (press) { held.Add(key); down.Add(key); }
                else { held.Remove(key); up.Add(key); }
            queued.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            queued.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, whatever the display; Unity reports the real screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; }
    }

    /// <summary>An orthographic camera of 100 pixels a unit, centred on the screen.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Made once at start-up here; Unity's main is the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get; } = new Camera();

        /// <summary>
        /// Ignores the camera's position and size, unlike Unity: screen point (540, 960) always
        /// maps to the world origin, and (640, 960) maps to x 1.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class UnassignedReferenceException : Exception
    {
        public UnassignedReferenceException(string message) : base(message) { }
    }

    /// <summary>The phone's Java bridge: calls are recorded and printed; an intent keeps its action,
    /// type, data and extras. No other app is installed, so a package's launch intent is null.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        public static readonly List<AndroidJavaObject> StartedActivities = new List<AndroidJavaObject>();
        public readonly string className;
        public string Action, Type, Data;
        public readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        void Record(string method, object[] args)
        {
            string call = className + "." + method + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a)) + ")";
            Calls.Add(call);
            Console.WriteLine("Java: " + call);
        }

        public void Call(string method, params object[] args)
        {
            Record(method, args);
            if (method == "startActivity") StartedActivities.Add(args.FirstOrDefault() as AndroidJavaObject);
        }

        public T Call<T>(string method, params object[] args)
        {
            Record(method, args);
            switch (method)
            {
                case "setAction": Action = (string)args[0]; return (T)(object)this;
                case "setType": Type = (string)args[0]; return (T)(object)this;
                case "setData": Data = (args[0] as AndroidJavaObject)?.Data; return (T)(object)this;
                case "putExtra": Extras[(string)args[0]] = args[1]; return (T)(object)this;
                case "getLaunchIntentForPackage": return default;
            }
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + method) : default;
        }

        public T GetStatic<T>(string field)
        {
            Record(field, Array.Empty<object>());
            if (typeof(T) == typeof(string)) return (T)(object)(className + "." + field);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + field) : default;
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            Record(method, args);
            var result = new AndroidJavaObject(method == "createChooser" ? "android.content.Intent" : className);
            if (method == "parse") result.Data = (string)args[0];
            if (method == "createChooser")
            {
                result.Action = "android.intent.action.CHOOSER";
                result.Extras["android.intent.extra.INTENT"] = args[0];
                result.Extras["android.intent.extra.TITLE"] = args[1];
            }
            return (T)(object)result;
        }

        /// <summary>
        /// Does nothing here; Unity's version releases the Java reference.
        /// </summary>
        public void Dispose() { }

        internal static void Clear()
        {
            Calls.Clear();
            StartedActivities.Clear();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame every object not kept by DontDestroyOnLoad goes, and the
        /// driver's Engine.SceneBuilder builds the named scene.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
