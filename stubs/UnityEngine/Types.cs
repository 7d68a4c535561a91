// Stand-in for the Unity engine (UnityEngine): the value types, the device (Screen, Application, Input,
// PlayerPrefs, Resources) and the immediate-mode GUI, with only the members that src/ calls.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        internal float x, y;
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        internal float x, y, z;
        internal Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public override string ToString() => FormattableString.Invariant($"({x:0.0}, {y:0.0}, {z:0.0})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x;
        internal float y, width, height;
        public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
        internal bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public struct Color
    {
        internal float r, g, b, a;
        internal Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);
        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public enum RenderMode { ScreenSpaceOverlay }
    public enum TextureFormat { RGB24, ARGB32 }
    public enum ScaleMode { StretchToFill, ScaleToFit }
    public enum RuntimePlatform { Android }
    public enum ScreenOrientation { Portrait }
    public enum TouchPhase { Began }
    public enum KeyCode { Escape }

    public class HideInInspector : Attribute { }
    public class WaitForEndOfFrame { }
    public class WaitForSeconds
    {
        /// <summary>
        /// The seconds are dropped. In Unity, yielding this object pauses a coroutine for that
        /// long.
        /// </summary>
        public WaitForSeconds(float seconds) { }
    }

    public static class Time
    {
        /// <summary>Advances a fixed step a frame.</summary>
        public static float time { get; internal set; }
    }

    /// <summary>A phone held upright.</summary>
    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
        public static ScreenOrientation orientation => ScreenOrientation.Portrait;
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>Laid out like an app's files folder on a phone, inside the working directory.</summary>
        public static string persistentDataPath =>
            Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "sdcard/Android/data/com.example.arphoto/files")).FullName;

        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Engine.quit = true;
        }
    }

    /// <summary>Kept in a file of the app's folder, so that the keys last from one start to the next.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static string GetString(string key) => Prefs.TryGetValue(key, out string value) ? value : "";
        public static void SetString(string key, string value) => Prefs[key] = value;
        /// <summary>
        /// The stored string is parsed, so SetString("k", "5") then GetInt("k") gives 5. Unity
        /// keeps int and string keys apart and would return 0.
        /// </summary>
        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        /// <summary>
        /// Nothing here saves automatically; Program calls Save at the end. Unity also writes
        /// PlayerPrefs when the application quits.
        /// </summary>
        internal static void Save() => File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static bool tap;
        internal static KeyCode? keyUp;

        public static Touch GetTouch(int index) =>
            tap && index == 0 ? new Touch { phase = TouchPhase.Began } : throw new ArgumentException("Index out of bounds.");

        public static bool GetKeyUp(KeyCode key) => keyUp == key;
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public Font font;
    }

    /// <summary>Draws nothing, since no renderer runs; a button is pressed by the frame's tap inside it.</summary>
    public static class GUI
    {
        internal static Vector2? click;

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            if (click is Vector2 point && position.Contains(point))
            {
                click = null;
                return true;
            }
            return false;
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
    }

    /// <summary>Finds the file of that name under the Resources folder beside the program.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            if (file.EndsWith(".wav"))
            {
                return new AudioClip { name = Path.GetFileName(path) };
            }
            byte[] png = File.ReadAllBytes(file);
            // Width and height are read from the PNG header's IHDR fields at bytes 16 and 20. The
            // pixels stay black, and any file that is not .wav is read as a PNG.
            return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)),
                TextureFormat.ARGB32, false) { name = Path.GetFileName(path) };
        }
    }
}
