// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Cursor, Application, SystemInfo, Debug, Random, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double sTime;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)sTime; } }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Returns the stepped unscaledTime, unlike Unity, where this reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1.0f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            sTime += deltaTime;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, LeftShift, RightShift, LeftControl, RightControl,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static HashSet<KeyCode> sHeld = new HashSet<KeyCode>(), sDown = new HashSet<KeyCode>();
        /// <summary>
        /// Settable here so the pointer can be placed directly; in Unity this property is
        /// read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static bool anyKey { get { return sHeld.Count > 0; } }
        public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
        public static bool GetMouseButton(int button) { return sHeld.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return sDown.Contains(KeyCode.Mouse0 + button); }

        /// <summary>The player presses (down) or releases (up) a key or mouse button (Mouse0..2) for the next frame.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && sHeld.Add(key)) sDown.Add(key);
            if (!held) sHeld.Remove(key);
        }

        /// <summary>Called by the player after each frame: a press lasts one frame.</summary>
        public static void EndFrame()
        {
            sDown.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed defaults that can be set directly, unlike Unity, where width and height are
        /// read-only and follow the real display.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; } = true;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }
        public static Vector2 hotspot { get; private set; }
        public static bool visible { get; set; } = true;

        /// <summary>
        /// The mode argument is ignored in this stub, unlike Unity, which uses it to choose between
        /// hardware and software cursors.
        /// </summary>
        public static void SetCursor(Texture2D tex, Vector2 hot, CursorMode mode)
        {
            texture = tex;
            hotspot = hot;
        }
    }

    public enum SystemLanguage { Unknown, English, French, Italian, German, Spanish, Portuguese, Dutch, Chinese, Japanese, Russian }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag in this stub, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }

        /// <summary>
        /// Prints the address instead of opening it, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only seven languages are mapped; Chinese, Japanese and Russian never come back
                // from this stub, though Unity reports them.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "fr": return SystemLanguage.French;
                    case "it": return SystemLanguage.Italian;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "pt": return SystemLanguage.Portuguese;
                    case "nl": return SystemLanguage.Dutch;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(seed));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Only prints in this stub; Unity pauses the editor.
        /// </summary>
        public static void Break() { Console.WriteLine("Debug.Break"); }
    }

    public static class Random
    {
        static System.Random sRandom = Create();

        static System.Random Create()
        {
            int seed;
            string s = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
            return int.TryParse(s, out seed) ? new System.Random(seed) : new System.Random();
        }

        public static void InitState(int seed) { sRandom = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }
        public static float value { get { return (float)sRandom.NextDouble(); } }
    }

    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        static readonly string[] sTextExt = { ".json", ".txt", ".xml", ".csv", ".bytes", ".html", ".yaml" };
        static readonly string[] sImageExt = { ".png", ".jpg", ".jpeg" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            foreach (string file in Files(path)) return LoadFile(file, type);
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(Root, path);
            List<string> files = new List<string>(Files(path));
            if (Directory.Exists(dir)) files.AddRange(Directory.GetFiles(dir));
            files.Sort(StringComparer.Ordinal);
            foreach (string f in files)
            {
                T o = LoadFile(f, typeof(T)) as T;
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Empty body: nothing is unloaded here, unlike Unity.
        /// </summary>
        public static void UnloadAsset(Object asset) { }

        static IEnumerable<string> Files(string path)
        {
            string basePath = Path.Combine(Root, path);
            foreach (string ext in sTextExt) if (File.Exists(basePath + ext)) yield return basePath + ext;
            foreach (string ext in sImageExt) if (File.Exists(basePath + ext)) yield return basePath + ext;
        }

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            string name = Path.GetFileNameWithoutExtension(file);
            if (Array.IndexOf(sTextExt, ext) >= 0)
            {
                return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllBytes(file)) { name = name } : null;
            }
            if (Array.IndexOf(sImageExt, ext) < 0) return null;
            Texture2D tex = new Texture2D(1, 1) { name = name };
            tex.LoadImage(File.ReadAllBytes(file));
            if (type == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            return type.IsAssignableFrom(typeof(Texture2D)) ? tex : null;
        }
    }
}
