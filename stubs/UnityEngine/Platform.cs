// Stands in for Unity's platform services (Time, Screen, Input, Application, PlayerPrefs, Resources, TextAsset, Texture2D, Sprite, Debug, SceneManager): a working replacement of the Unity engine part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)EngineHost.time;
        public static float deltaTime => EngineHost.deltaTime;
        public static float realtimeSinceStartup => (float)EngineHost.realTime;
        public static float timeScale { get => EngineHost.timeScale; set => EngineHost.timeScale = value; }
        public static int frameCount => EngineHost.frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here; Unity reports the real screen or window size in pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static Touch[] touchList = Array.Empty<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Vector3 mousePos;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Vector3 mousePosition => mousePos;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static string persistentDataPath => EngineHost.DataFolder;
        /// <summary>
        /// Always Android and never the editor in this stub, while Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        /// <summary>
        /// Only prints the URL to the host; Unity opens it in the system browser or handler.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.Print("OpenURL " + url);
        public static void Quit()
        {
            EngineHost.Print("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    /// <summary>PlayerPrefs in one readable file, DataFolder/prefs.txt: "key\ttype\tvalue" lines (type i, f or s; \ \t \n escaped). Loaded on first use, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, (char type, string value)> prefs;
        static string loadedFrom;
        static string FilePath => Path.Combine(EngineHost.DataFolder, "prefs.txt");

        internal static void Unload() { prefs = null; loadedFrom = null; }

        static Dictionary<string, (char type, string value)> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == FilePath) return prefs;
                prefs = new Dictionary<string, (char type, string value)>();
                loadedFrom = FilePath;
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length == 3 && p[1].Length == 1) prefs[Unescape(p[0])] = (p[1][0], Unescape(p[2]));
                    }
                return prefs;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static void Set(string key, char type, string value) { Prefs[key] = (type, value); Save(); }
        static string Get(string key, char type) => Prefs.TryGetValue(key, out var v) && v.type == type ? v.value : null;

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.DataFolder);
            File.WriteAllLines(FilePath, Prefs.Select(kv => Escape(kv.Key) + "\t" + kv.Value.type + "\t" + Escape(kv.Value.value)));
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }

    public enum FilterMode { Point, Bilinear }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored here, while Unity uses it to decide whether the texture gets
        /// mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; this.format = format; }

        /// <summary>Plain: the screen is blank, so the texture stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        /// <summary>
        /// Does nothing in this stub, while Unity's Apply uploads pixel changes to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>A real PNG of the texture's size; every pixel black (opaque where there is alpha).</summary>
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int bpp = alpha ? 4 : 3;
            var raw = new byte[(width * bpp + 1) * height];
            if (alpha)
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++) raw[y * (width * bpp + 1) + 1 + x * 4 + 3] = 255;
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BE(ihdr, 0, (uint)width); BE(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
            Chunk(ms, "IHDR", ihdr);
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", Array.Empty<byte>());
            return ms.ToArray();
        }

        static void BE(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[4]; BE(head, 0, (uint)data.Length); s.Write(head);
            var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(td);
            var crc = new byte[4]; BE(crc, 0, Crc32(td)); s.Write(crc);
        }
        static uint[] crcTable;
        static uint Crc32(byte[] data)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            foreach (var b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        /// <summary>
        /// rect, pivot and pixelsPerUnit are ignored in this stub, so the sprite keeps only the
        /// texture and its name; Unity builds the sprite from that region, pivot and scale.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, name = texture != null ? texture.name : "" };
    }

    /// <summary>Loads from EngineHost.ResourcesFolder: TextAsset from text files, Texture2D and Sprite from PNG files (size from the PNG header).</summary>
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly string[] textExt = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg" };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out var hit) && hit) return hit;
            Object result = null;
            string file = null;
            string Find(string[] exts) => exts.Select(e => Path.Combine(EngineHost.ResourcesFolder, path + e)).FirstOrDefault(File.Exists);
            bool wantsImage = typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite);
            if ((type == typeof(TextAsset) || type == typeof(Object)) && (file = Find(textExt)) != null)
                result = new TextAsset(File.ReadAllBytes(file));
            else if ((wantsImage || type == typeof(Object)) && (file = Find(imageExt)) != null)
            {
                var tex = ReadImage(file);
                result = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            if (result == null) return null;
            result.name = Path.GetFileNameWithoutExtension(file);
            cache[(path, type)] = result;
            return result;
        }

        static Texture2D ReadImage(string file)
        {
            var head = new byte[24];
            using (var fs = File.OpenRead(file)) fs.ReadExactly(head, 0, Math.Min(24, (int)fs.Length));
            int w = 0, h = 0;
            // Only a PNG header yields a size, so a JPG or JPEG file gives a 0 by 0 texture here,
            // while Unity imports such files at their real size.
            if (head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
            {
                w = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
                h = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
            }
            return new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The game has one scene: loading it destroys the scene and has the host build it again, at the end of the frame.</summary>
    public static class SceneManager
    {
        /// <summary>
        /// sceneBuildIndex is ignored in this stub, while Unity loads the scene with that build
        /// index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => EngineHost.sceneLoadRequested = true;
    }
}
