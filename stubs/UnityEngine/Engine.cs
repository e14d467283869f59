// Stand-in for the Unity engine (UnityEngine): the player loop that the host drives a frame at a time, time,
// input, screen, application, console, PlayerPrefs (kept in a file) and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: it runs frames, pauses and resumes, and sees the scene.
    /// </summary>
    public static class Engine
    {
        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        private static readonly List<(Object obj, float time)> Pending = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private static float _fixedTime;

        /// <summary>
        /// The live scene objects, in order of creation.
        /// </summary>
        public static IEnumerable<GameObject> SceneObjects => Objects.Where(o => !o.Destroyed).ToList();

        /// <summary>
        /// Runs one frame: time, fixed steps with physics, the host's input, Update, then due destructions.
        /// </summary>
        public static void Frame(Action input = null)
        {
            // Every frame lasts exactly 1/targetFrameRate, or 0.02 s when no rate is set, whereas
            // Unity measures the real time that passed.
            var step = UnityEngine.Application.targetFrameRate > 0 ? 1f / UnityEngine.Application.targetFrameRate : 0.02f;
            Time.frameCount++;
            Time.unscaledDeltaTime = step;
            Time.unscaledTime += step;
            Time.realtimeSinceStartup += step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            var behaviours = Behaviours.ToList();
            while (_fixedTime + Time.fixedDeltaTime <= Time.time + 1E-06f)
            {
                _fixedTime += Time.fixedDeltaTime;
                // During FixedUpdate, Time.deltaTime and Time.time keep the frame's values here;
                // Unity returns fixedDeltaTime and fixedTime inside FixedUpdate.
                Run(behaviours, "FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            input?.Invoke();
            // No LateUpdate is sent here; Unity calls it after every Update.
            Run(behaviours, "Update");
            foreach (var due in Pending.Where(p => p.time <= Time.time).ToList())
            {
                Pending.Remove(due);
                DestroyNow(due.obj);
            }
            Behaviours.RemoveAll(b => b.Destroyed);
            Objects.RemoveAll(o => o.Destroyed);
        }

        public static void Pause(bool paused)
        {
            foreach (var behaviour in Behaviours.ToList().Where(b => b.isActiveAndEnabled))
            {
                Send(behaviour, "OnApplicationPause", paused);
            }
        }

        /// <summary>
        /// Clears the scene and the clock, as a new start of the player does.
        /// </summary>
        public static void Reset()
        {
            foreach (var obj in Objects.ToList().Where(o => o.transform.parent == null))
            {
                DestroyNow(obj);
            }
            Objects.Clear();
            Behaviours.Clear();
            Pending.Clear();
            Resources.Cache.Clear();
            _fixedTime = 0;
            Time.frameCount = 0;
            Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Input.Clear();
        }

        internal static void Register(GameObject obj) => Objects.Add(obj);

        internal static void Register(Behaviour behaviour) => Behaviours.Add(behaviour);

        private static void Run(List<Behaviour> behaviours, string method)
        {
            foreach (var behaviour in behaviours)
            {
                if (behaviour.Destroyed || !behaviour.isActiveAndEnabled)
                {
                    continue;
                }
                if (!behaviour.Started)
                {
                    behaviour.Started = true;
                    Send(behaviour, "Start");
                }
                Send(behaviour, method);
            }
        }

        internal static void SendMessage(GameObject obj, string method, object arg)
        {
            foreach (var behaviour in obj.Components.OfType<Behaviour>().Where(b => b.isActiveAndEnabled).ToList())
            {
                Send(behaviour, method, arg);
            }
        }

        internal static void Send(Behaviour behaviour, string method, params object[] args)
        {
            var type = behaviour.GetType();
            if (!Methods.TryGetValue((type, method), out var info))
            {
                for (var t = type; t != null && info == null; t = t.BaseType)
                {
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                }
                Methods[(type, method)] = info;
            }
            try
            {
                // A Start declared as IEnumerator only returns its iterator here, which is
                // dropped, so its body never runs; Unity runs such a Start as a coroutine.
                info?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null))
            {
                Pending.Add((obj, Time.time + t));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.Destroyed)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                var objects = new List<GameObject>();
                gameObject.Collect(objects);
                foreach (var behaviour in gameObject.Behaviours(true).ToList())
                {
                    Retire(behaviour);
                }
                gameObject.transform.SetParent(null, false);
                foreach (var o in objects)
                {
                    o.Destroyed = true;
                    o.Components.ForEach(c => c.Destroyed = true);
                }
            }
            else if (obj is Transform transform)
            {
                DestroyNow(transform.gameObject);
            }
            else if (obj is Component component)
            {
                if (component is Behaviour behaviour)
                {
                    Retire(behaviour);
                }
                component.Destroyed = true;
                component.gameObject.Components.Remove(component);
            }
            else
            {
                obj.Destroyed = true;
            }
        }

        private static void Retire(Behaviour behaviour)
        {
            if (behaviour.isActiveAndEnabled)
            {
                Send(behaviour, "OnDisable");
            }
            if (behaviour.Awoken)
            {
                Send(behaviour, "OnDestroy");
            }
        }

        /// <summary>
        /// Copies a component's serialized state into its copy; references inside the copied tree point at the
        /// copies, others stay as they are.
        /// </summary>
        internal static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (var type = source.GetType(); type != typeof(Component) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields without SerializeField are copied as well; Unity's
                    // Instantiate copies only serialized fields and leaves the others at their
                    // initial values.
                    if (field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType) || field.IsInitOnly && !field.FieldType.IsValueType)
                    {
                        continue;
                    }
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (map.TryGetValue(value, out var mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (!(value is Object) && !value.GetType().IsValueType && value.GetType().IsSerializable)
            {
                var copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    /// <summary>
    /// There are far fewer keys than in Unity, numbered from 0 in this order, whereas Unity's
    /// values follow character codes, so Space is 32 there.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow, KeypadEnter,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _previous = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _down = new HashSet<KeyCode>();

        /// <summary>
        /// The host can set this here; in Unity it is read-only and follows the real pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => Held.Contains(key);

        /// <summary>
        /// True only in the frame in which the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

        /// <summary>
        /// The host presses or releases a key; it counts from the next frame.
        /// </summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                Held.Add(key);
            }
            else
            {
                Held.Remove(key);
            }
        }

        internal static void BeginFrame()
        {
            _down = new HashSet<KeyCode>(Held.Except(_previous));
            _previous = new HashSet<KeyCode>(Held);
        }

        internal static void Clear()
        {
            Held.Clear();
            _previous.Clear();
            _down.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 unless the host changes it; Unity's width and height
        /// are read-only and report the actual screen.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// The device language: English unless the host sets another.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);

        /// <summary>
        /// Nothing draws here.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in the current folder, written on Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;

        private static string FilePath => Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.json");

        private static Dictionary<string, JsonElement> Values => _values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
            : new Dictionary<string, JsonElement>();

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void DeleteAll() => Values.Clear();

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        /// <summary>
        /// Forgets what is in memory, so the next read comes from the file, as on a new start.
        /// </summary>
        public static void Reload() => _values = null;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Serializes public fields and public properties through System.Text.Json, unlike Unity's
        /// JsonUtility, which writes public and SerializeField fields but no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });

        public static T FromJson<T>(string json) => (T)Resources.Read(JsonDocument.Parse(json).RootElement, typeof(T), null);
    }
}
