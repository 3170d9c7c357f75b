// Stand-in for the Unity engine's services: Time, Input, Screen, Cursor, Application, PlayerPrefs,
// Resources, Debug and SceneManager. The host example and the tests set the input and read the flags.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }

        internal static void Advance(float frame)
        {
            deltaTime = frame * timeScale;
            time += deltaTime;
        }

        internal static void Restart()
        {
            time = deltaTime = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, BackQuote = 96,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>Input set by the host and the tests: a key or button reads as down for the one frame after it changes.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; } = new Vector3(Screen.width / 2, Screen.height / 2, 0);

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);
        public static void SetAxis(string name, float value) => axes[name] = value;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis never set reads 0, where Unity throws ArgumentException for an axis that is not
        /// set up. Values come back exactly as set, so GetAxis has none of Unity's smoothing and
        /// equals GetAxisRaw.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            axes.Clear();
            mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        /// <summary>The texture set last (stand-in: there is no real cursor).</summary>
        public static Texture2D current;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Italian, Japanese, Russian, Spanish, Unknown }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isPlaying { get; internal set; }
        /// <summary>Raised by Quit; the host stops when it sees it.</summary>
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// Fixed text; Unity returns the company name from the project's Player Settings.
        /// </summary>
        public static string companyName => "DefaultCompany";

        /// <summary>From the machine's LANG, such as ru_RU.UTF-8.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
                if (lang.StartsWith("zh_tw") || lang.StartsWith("zh_hk")) return SystemLanguage.ChineseTraditional;
                if (lang.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
                if (lang.StartsWith("ru")) return SystemLanguage.Russian;
                if (lang.StartsWith("de")) return SystemLanguage.German;
                if (lang.StartsWith("fr")) return SystemLanguage.French;
                if (lang.StartsWith("es")) return SystemLanguage.Spanish;
                if (lang.StartsWith("it")) return SystemLanguage.Italian;
                if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
                return lang.StartsWith("en") || lang == "" || lang.StartsWith("c") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void Quit() => quitRequested = true;
    }

    /// <summary>Saved values, kept for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static void DeleteAll() => ints.Clear();
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Stand-in only: an asset that the host makes and the scripts load by name.</summary>
        public static void Register(string path, Object asset) => registered[path] = asset;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
            if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
            // Only text assets come from disk: the folder is Resources beside the running program,
            // and the first file with the path's name and any extension is read whole, with no
            // caching, so each call builds a new TextAsset.
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    /// <summary>Writes to standard error and counts errors and exceptions, so that a test can check there were none.</summary>
    public static class Debug
    {
        public static int ErrorCount;
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogException(Exception exception)
        {
            ErrorCount++;
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public class AsyncOperation
    {
        /// <summary>
        /// Every asynchronous load takes this fixed number of frames whatever the scene, and
        /// progress reaches 1 with no hold at 0.9 such as Unity's allowSceneActivation gives.
        /// </summary>
        const int LoadFrames = 30;
        int frames;
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>One frame of loading; true when the scene may open.</summary>
        internal bool Step()
        {
            frames++;
            progress = Mathf.Min(0.9f, 0.9f * frames / LoadFrames);
            if (frames < LoadFrames) return false;
            progress = 1f;
            isDone = true;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.RequestLoad(sceneBuildIndex, null);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            EngineLoop.RequestLoad(sceneBuildIndex, op);
            return op;
        }
    }
}
