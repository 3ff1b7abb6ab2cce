// Stand-in for Unity's engine (UnityEngine): value types and static services (Vector2/3, Rect, Color, Mathf, Time,
// Input, KeyCode, Debug, Application, SystemInfo).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        internal static double now; // game seconds since Host.Reset
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.KeyDown(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Settable in this stub; in Unity, persistentDataPath is read-only and chosen by the
        /// engine.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.GetFullPath(".userdata");
        /// <summary>
        /// This stub only prints the link to the console, unlike Unity, which opens it in the
        /// system's browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Read("/etc/machine-id") ?? Environment.MachineName;
        public static string deviceModel => Read("/sys/class/dmi/id/product_name") ?? RuntimeInformation.OSDescription;
        public static string deviceName => Environment.MachineName;

        static string Read(string path) => File.Exists(path) ? File.ReadAllText(path).Trim() : null;
    }
}
