// Stand-in for the engine's value types and statics: Vector2/3, Color, Input, Time, Screen, Application, Debug, KeyCode.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed in this stub; Unity reports the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public static class Application
    {
        /// <summary>
        /// Here dataPath is the program's base directory; Unity gives the project's Assets folder
        /// in the editor or the player's data folder.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        /// <summary>
        /// The platform is fixed here, whatever the host system is.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Quit only raises a flag for the host loop to read; Unity shuts the player down.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    // Keys go down/up at the start of the next frame (host API: Press, Release, SetMousePosition).
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queue = new List<(KeyCode, bool)>();
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static void Press(KeyCode key) => queue.Add((key, true));
        public static void Release(KeyCode key) => queue.Add((key, false));
        public static void SetMousePosition(Vector3 p) => mousePosition = p;

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var (key, press) in queue)
                if (press ? held.Add(key) : held.Remove(key)) (press ? down : up).Add(key);
            queue.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); queue.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
