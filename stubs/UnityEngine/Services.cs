// Stand-in for the Unity engine's static services: Time, Input, Screen, Application, Debug, PlayerPrefs,
// Resources, Handheld and the inspector attributes. Values follow the host's frames, not the wall clock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0, value); }
        }

        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            deltaTime = frame * s_TimeScale;
            time += deltaTime;
            unscaledTime += frame;
            realtimeSinceStartup += frame;
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0;
        }
    }

    public static class Input
    {
        private static bool s_Down;
        private static bool? s_Pending;

        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Always 0 in this stub, while Unity reports the touches on a touch screen.
        /// </summary>
        public static int touchCount { get { return 0; } }

        /// <summary>
        /// Only button 0 can ever read as held here; Unity reports the other mouse buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Down; }

        /// <summary>The host presses the left button; it reads as down from the next frame.</summary>
        public static void Press(Vector3 position)
        {
            mousePosition = position;
            s_Pending = true;
        }

        /// <summary>The host releases the left button from the next frame.</summary>
        public static void Release()
        {
            s_Pending = false;
        }

        internal static void BeginFrame()
        {
            if (s_Pending.HasValue)
            {
                s_Down = s_Pending.Value;
                s_Pending = null;
            }
        }

        internal static void Reset()
        {
            s_Down = false;
            s_Pending = null;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 in this stub, where Unity gives the real screen size in pixels.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static int sleepTimeout { get; set; }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at 1.0.0 here, where Unity returns the version set in the player settings;
        /// isMobilePlatform below is likewise always false, even where Unity would report true.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
        public static int targetFrameRate { get; set; }
        public static bool isMobilePlatform { get { return false; } }

        /// <summary>
        /// From LANG: zh_CN gives ChineseSimplified, zh_TW ChineseTraditional, another known
        /// language its own value, anything else English.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Unity asks the operating system; this stub reads only LANG, so a missing or
                // unknown LANG gives English. For fr_FR.UTF-8 the code is fr, whose English name
                // French parses to SystemLanguage.French.
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK"))
                {
                    return SystemLanguage.ChineseTraditional;
                }
                if (lang.StartsWith("zh"))
                {
                    return SystemLanguage.ChineseSimplified;
                }
                string code = lang.Split('_', '.', '-')[0];
                try
                {
                    string english = new CultureInfo(code).EnglishName.Split(' ')[0];
                    SystemLanguage result;
                    if (code.Length > 0 && Enum.TryParse(english, out result))
                    {
                        return result;
                    }
                }
                catch (CultureNotFoundException)
                {
                }
                return SystemLanguage.English;
            }
        }

        /// <summary>The folder named by GAME_DATA_DIR, else a folder in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    // Unity uses a folder chosen by the platform and reads no GAME_DATA_DIR; this
                    // stub reads that variable first.
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

    }

    public static class Handheld
    {
        /// <summary>
        /// Unity vibrates the device; this stub only counts the call in Engine.Vibrations for the
        /// host to read.
        /// </summary>
        public static void Vibrate() { Engine.Vibrations++; }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }

        private static void Write(string kind, object message)
        {
            if (unityLogger.logEnabled)
            {
                // Unity sends these to its own log and console; the stub writes the kind and the
                // message as one line to standard error.
                Console.Error.WriteLine(kind + ": " + message);
            }
        }
    }

    /// <summary>
    /// Kept in one plain text file, prefs.txt, under Application.persistentDataPath: a line a key,
    /// "type key value" separated by tabs, with backslash, tab and newline escaped. Written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps prefs in a platform store and also writes them when the application quits;
        /// here they live in this dictionary and reach disk only through Save.
        /// </summary>
        private static Dictionary<string, object> s_Values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3)
                            {
                                continue;
                            }
                            string key = Unescape(parts[1]);
                            string value = Unescape(parts[2]);
                            if (parts[0] == "i")
                            {
                                s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                            }
                            else if (parts[0] == "f")
                            {
                                s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                s_Values[key] = value;
                            }
                        }
                    }
                }
                return s_Values;
            }
        }

        private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

        /// <summary>Every stored key with its value, sorted by key, for the host's prefs listing.</summary>
        public static SortedDictionary<string, object> All() { return new SortedDictionary<string, object>(Values, StringComparer.Ordinal); }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string value = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        /// <summary>Forgets what is in memory, so the next read loads the file of the current folder.</summary>
        internal static void Reset() { s_Values = null; }
    }

    /// <summary>
    /// Prefabs the host registered by path; ScriptableObjects read from Resources/&lt;path&gt;.json beside
    /// the program; blank art named after the path's last part.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) { s_Assets[path] = asset; }

        internal static void Reset() { s_Assets.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            Object asset;
            if (!s_Assets.TryGetValue(path, out asset))
            {
                asset = Create(path, type);
                if (asset == null)
                {
                    return null;
                }
                s_Assets[path] = asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object Create(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!File.Exists(file))
                {
                    return null;
                }
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = name;
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    Json.Fill(so, doc.RootElement);
                }
                return so;
            }
            // Unity returns null when no asset exists at the path; for these three types this stub
            // makes an empty one for any path.
            if (type == typeof(AudioClip) || type == typeof(Sprite) || type == typeof(Font))
            {
                Object art = (Object)Activator.CreateInstance(type, true);
                art.name = name;
                return art;
            }
            return null;
        }
    }

    /// <summary>Reads JSON into serialized fields: fields by name, enums by name, lists and arrays.</summary>
    internal static class Json
    {
        internal static void Fill(object target, JsonElement element)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    JsonElement value;
                    if (Engine.IsSerialized(f) && element.TryGetProperty(f.Name, out value))
                    {
                        f.SetValue(target, Read(value, f.FieldType));
                    }
                }
            }
        }

        private static object Read(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (type.IsEnum)
            {
                return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, e.GetInt32()) : Enum.Parse(type, e.GetString());
            }
            if (type == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            }
            if (type == typeof(bool))
            {
                return e.GetBoolean();
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array a = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    a.SetValue(Read(item, et), i++);
                }
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(Read(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object)
            {
                // A wrapper such as an obscured int converts from its plain value.
                object plain = e.ValueKind == JsonValueKind.String ? e.GetString()
                    : e.ValueKind == JsonValueKind.Number ? (object)e.GetInt32()
                    : e.GetBoolean();
                MethodInfo op = type.GetMethod("op_Implicit", new[] { plain.GetType() });
                return op != null ? op.Invoke(null, new[] { plain }) : plain;
            }
            object obj = Activator.CreateInstance(type, true);
            Fill(obj, e);
            return obj;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Unity's RangeAttribute keeps min and max, as Header and Tooltip keep their text; these
        /// stubs drop every argument.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }
}
