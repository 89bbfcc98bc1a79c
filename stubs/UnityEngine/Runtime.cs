// Stand-in for UnityEngine: Debug (to the console), Time (a fixed step per frame), Input (set by the host's
// commands), PlayerPrefs (in memory and in a file), Resources (objects the host registers by path), and
// Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
  public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

  public partial class Logger
  {
    public bool logEnabled { get; set; } = true;
    public LogType filterLogType { get; set; } = LogType.Log;
  }

  public static partial class Debug
  {
    public static readonly Logger logger = new Logger();
    public static Logger unityLogger { get { return logger; } }
    public static bool isDebugBuild { get; set; } = true;
    /// <summary>Every line logged, for the host's dump and for tests.</summary>
    public static readonly List<string> lines = new List<string>();
    public static event Action<string, LogType> logged;

    static void Write(LogType type, object message)
    {
      // Only logEnabled is checked; filterLogType is never read here, while Unity's logger drops
      // the types its filter excludes.
      if (!logger.logEnabled) return;
      string text = (type == LogType.Log ? "" : type + ": ") + message;
      lines.Add(text);
      Console.WriteLine(text);
      if (logged != null) logged(Convert.ToString(message), type);
    }
    public static void Log(object message) { Write(LogType.Log, message); }
    public static void Log(object message, Object context) { Write(LogType.Log, message); }
    public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
    public static void LogWarning(object message) { Write(LogType.Warning, message); }
    public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
    public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
    public static void LogError(object message) { Write(LogType.Error, message); }
    public static void LogError(object message, Object context) { Write(LogType.Error, message); }
    public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
    public static void LogException(Exception e) { Write(LogType.Exception, e); }
    public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
    public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
    /// <summary>
    /// These draw calls and Break do nothing here; in Unity they draw in the Scene view and pause
    /// the editor.
    /// </summary>
    public static void DrawLine(Vector3 a, Vector3 b) { }
    public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
    public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
    public static void DrawRay(Vector3 a, Vector3 b) { }
    public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
    public static void Break() { }
  }

  public static partial class Time
  {
    /// <summary>Seconds each frame adds.</summary>
    public static float step = 1f / 30f;
    public static float time { get; private set; }
    /// <summary>
    /// unscaledTime is time here and so follows timeScale, stopping at timeScale 0, while Unity's
    /// unscaled clock ignores timeScale.
    /// </summary>
    public static float unscaledTime { get { return time; } }
    public static float timeScale { get; set; } = 1f;
    public static float deltaTime { get { return step * timeScale; } }
    public static float unscaledDeltaTime { get { return step; } }
    /// <summary>
    /// Setting fixedDeltaTime is ignored here; Unity changes its physics step.
    /// </summary>
    public static float fixedDeltaTime { get { return step; } set { } }
    public static float realtimeSinceStartup { get; private set; }
    public static float timeSinceLevelLoad { get { return time; } }
    public static int frameCount { get; private set; }
    internal static void Advance() { time += deltaTime; realtimeSinceStartup += step; frameCount++; }
    internal static void ResetClock() { time = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }
    /// <summary>Moves the clock on without running frames (tests).</summary>
    public static void Skip(float seconds) { time += seconds; realtimeSinceStartup += seconds; }
  }

  public static partial class Input
  {
    static readonly HashSet<int> held = new HashSet<int>();
    // The frame in which a press or a release is seen: the next frame the loop runs.
    static readonly Dictionary<int, int> downAt = new Dictionary<int, int>(), upAt = new Dictionary<int, int>();
    static readonly Dictionary<KeyCode, int> keyAt = new Dictionary<KeyCode, int>();
    public static Vector3 mousePosition { get; set; }
    public static int touchCount { get { return 0; } }
    public static bool GetMouseButton(int button) { return held.Contains(button); }
    public static bool GetMouseButtonDown(int button) { return At(downAt, button); }
    public static bool GetMouseButtonUp(int button) { return At(upAt, button); }
    public static bool GetKeyDown(KeyCode key) { return At(keyAt, key); }
    /// <summary>
    /// GetKey is true only in the frame of the press here, like GetKeyDown, while Unity's stays
    /// true for as long as the key is held.
    /// </summary>
    public static bool GetKey(KeyCode key) { return At(keyAt, key); }
    /// <summary>
    /// Always false here; Unity reads the named button from its input settings.
    /// </summary>
    public static bool GetButtonDown(string name) { return false; }
    static bool At<T>(Dictionary<T, int> frames, T key) { int f; return frames.TryGetValue(key, out f) && f == Time.frameCount; }

    /// <summary>The player's hands (the host's "touch" and "back" commands): seen in the next frame.</summary>
    public static void Press(int button) { held.Add(button); downAt[button] = Time.frameCount; }
    public static void Release(int button) { held.Remove(button); upAt[button] = Time.frameCount; }
    public static void PressKey(KeyCode key) { keyAt[key] = Time.frameCount; }
    internal static void ResetState() { held.Clear(); downAt.Clear(); upAt.Clear(); keyAt.Clear(); }
  }

  public enum KeyCode { None = 0, Escape = 27, Space = 32, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, A = 97, B = 98, C = 99, D = 100, E = 101, R = 114, S = 115 }

  public static partial class PlayerPrefs
  {
    static Dictionary<string, string> values;
    /// <summary>The file the values are kept in between runs.</summary>
    public static string path = Path.Combine(Path.GetTempPath(), "zaltanix-playerprefs.txt");

    static Dictionary<string, string> Values
    {
      get
      {
        if (values != null) return values;
        values = new Dictionary<string, string>();
        if (File.Exists(path))
          foreach (var line in File.ReadAllLines(path))
          {
            int i = line.IndexOf('\t');
            if (i > 0) values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
          }
        return values;
      }
    }
    static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
    static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

    public static void Save()
    {
      File.WriteAllLines(path, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
    }
    /// <summary>Forgets the values in memory and reads the file again on next use.</summary>
    public static void Reload() { values = null; }
    /// <summary>
    /// Each change writes the whole file at once, while Unity keeps changes in memory until Save or
    /// quitting.
    /// </summary>
    static void Set(string key, string value) { Values[key] = value; Save(); }
    public static bool HasKey(string key) { return Values.ContainsKey(key); }
    public static void DeleteKey(string key) { Values.Remove(key); Save(); }
    public static void DeleteAll() { Values.Clear(); Save(); }
    public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
    public static void SetString(string key, string value) { Set(key, value); }
    public static int GetInt(string key, int defaultValue = 0) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue; }
    public static float GetFloat(string key, float defaultValue = 0f) { string v; float r; return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue; }
    public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
  }

  public static partial class Resources
  {
    static readonly Dictionary<string, Func<Object>> assets = new Dictionary<string, Func<Object>>();
    static readonly Dictionary<string, Object> made = new Dictionary<string, Object>();
    /// <summary>The host registers what a Resources folder would hold, by path.</summary>
    public static void Add(string path, Func<Object> create) { assets[path] = create; made.Remove(path); }
    public static Object Load(string path) { return Load(path, typeof(Object)); }
    public static Object Load(string path, Type type)
    {
      Func<Object> create;
      if (!assets.TryGetValue(path, out create)) return null;
      Object o;
      if (!made.TryGetValue(path, out o) || o == null) made[path] = o = create();
      return type.IsInstanceOfType(o) ? o : null;
    }
    public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    public static T[] LoadAll<T>(string path) where T : Object
    {
      return assets.Keys.Where(k => k.StartsWith(path)).Select(k => Load(k, typeof(T))).OfType<T>().ToArray();
    }
    /// <summary>
    /// Nothing is freed here: the operation is finished at once and UnloadAsset does nothing, while
    /// Unity unloads the assets.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
    public static void UnloadAsset(Object o) { }
  }

  public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

  public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

  public static partial class Application
  {
    public static bool isEditor { get; set; }
    public static bool isPlaying { get { return true; } }
    public static string version { get; set; } = "1.0";
    public static int targetFrameRate { get; set; } = 30;
    public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
    /// <summary>The device's language; the host may set it.</summary>
    public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
    public static string persistentDataPath { get { return Path.GetTempPath(); } }
    public static string streamingAssetsPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"); } }
    public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
    public static bool quitRequested { get; private set; }
    /// <summary>
    /// Only a flag is set here; Unity closes the player.
    /// </summary>
    public static void Quit() { quitRequested = true; }
    public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    /// <summary>Sends the pause message Unity sends when the app is minimised or resumed.</summary>
    public static void Pause(bool paused)
    {
      foreach (var root in SceneManagement.SceneManager.AllLiveRoots())
        foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>(false)) Engine.Call(mb, "OnApplicationPause", paused);
    }
  }

  public static partial class Screen
  {
    public static int width { get; set; } = 1280;
    public static int height { get; set; } = 720;
    /// <summary>
    /// A fixed 160 here; Unity reports the device's own.
    /// </summary>
    public static float dpi { get { return 160f; } }
  }

  [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
  [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
  [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
  [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
  [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { }
  /// <summary>
  /// These attributes keep none of their arguments and do nothing in this stub; in Unity,
  /// RequireComponent adds the named components when the class is added to an object.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type t2) { } }
  [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
  [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
  [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
  [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
  [AttributeUsage(AttributeTargets.Class)]
  public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
  [AttributeUsage(AttributeTargets.Field)] public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string n) { } }
}
