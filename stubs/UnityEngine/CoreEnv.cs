// Stand-in for Unity's environment classes (the engine is not rebuilt): Application, Screen, Input, SystemInfo, Debug, Random.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }

    public static class Application
    {
        /// <summary>
        /// This is always "1.0.0" here, whereas Unity returns the version set in the project's
        /// player settings.
        /// </summary>
        public static string version { get; } = "1.0.0";
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;

        // The folder the environment variable ZENDEBEX_DATA_PATH chooses; by default one under the system temp folder.
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("ZENDEBEX_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "ZendeBex", "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(Resources.RootPath, "StreamingAssets"); }
        }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public enum DeviceOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed defaults that any code may set, whereas Unity's Screen.width and
        /// Screen.height are read-only and report the actual screen size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public enum KeyCode
    {
        Escape = 27,
        JoystickButton0 = 330,
        JoystickButton1 = 331
    }

    // Input state a program or test sets; "down"/"up" keys and buttons last for one frame.
    public static class Input
    {
        private static readonly HashSet<KeyCode> _Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _Up = new HashSet<KeyCode>();
        private static readonly bool[] _MouseHeld = new bool[3];
        private static readonly bool[] _MouseDown = new bool[3];
        private static readonly bool[] _MouseUp = new bool[3];

        public static Vector3 mousePosition { get; set; }
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;

        public static bool GetKeyDown(KeyCode key) { return _Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _Up.Contains(key); }

        public static void SetKeyDown(KeyCode key)
        {
            _Down.Add(key);
        }

        public static void SetKeyUp(KeyCode key)
        {
            _Up.Add(key);
        }

        public static bool GetMouseButton(int button) { return _MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return _MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return _MouseUp[button]; }

        public static void SetMouseButtonDown(int button)
        {
            _MouseDown[button] = true;
            _MouseHeld[button] = true;
        }

        public static void SetMouseButtonUp(int button)
        {
            _MouseUp[button] = true;
            _MouseHeld[button] = false;
        }

        // No axis is driven here.
        public static float GetAxis(string axisName)
        {
            // Unity reads the named axis from the input settings and throws ArgumentException for
            // a name that is not set up. This stub returns 0 for any name.
            return 0f;
        }

        public static int touchCount { get; set; }

        internal static void EndFrame()
        {
            _Down.Clear();
            _Up.Clear();
            for (int i = 0; i < 3; i++)
            {
                _MouseDown[i] = false;
                _MouseUp[i] = false;
            }
        }

        internal static void ResetState()
        {
            EndFrame();
            touchCount = 0;
            for (int i = 0; i < 3; i++) _MouseHeld[i] = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; } = "ZendeBex Host";
        public static string operatingSystem { get; } = Environment.OSVersion.ToString();
        public static int maxTextureSize { get; } = 8192;
        public static UnityEngine.Rendering.GraphicsDeviceType graphicsDeviceType { get; } = UnityEngine.Rendering.GraphicsDeviceType.OpenGLES3;
    }

    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context object is ignored here and in the two context overloads below, whereas Unity
        /// uses it to point at that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }

        private static void Write(string prefix, object message)
        {
            string text = prefix + (message == null ? "Null" : message.ToString());
            if (prefix.Length == 0) Console.Out.WriteLine(text);
            else Console.Error.WriteLine(text);
        }
    }

    public static class Random
    {
        private static readonly System.Random _Rng = new System.Random();

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so the result can fall short of max, whereas Unity's float
            // Range treats max as inclusive.
            return min + (float)_Rng.NextDouble() * (max - min);
        }

        // Integer form: the upper bound is excluded.
        public static int Range(int min, int max)
        {
            return max <= min ? min : _Rng.Next(min, max);
        }
    }
}
