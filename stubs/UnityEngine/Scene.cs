// Stands in for Unity's camera, 2D/3D physics queries, renderer, audio, animation, GL, GUI, Gizmos and Social (UnityEngine.SocialPlatforms) parts: a working replacement of the Unity engine part (records instead of drawing and sound).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic camera over the fixed 1080x1920 screen; world and screen meet at the camera's position.</summary>
    public class Camera : Behaviour
    {
        internal static Camera mainCache;
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                if (IsMain(mainCache)) return mainCache;
                mainCache = EngineHost.FindAll<Camera>().FirstOrDefault(IsMain);
                return mainCache;
            }
        }
        static bool IsMain(Camera c) => !IsNull(c) && c.enabledValue && !c.go.isPrefab && c.go.activeInHierarchy && c.go.CompareTag("MainCamera");
        public static Camera current => main;

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float UnitsPerPixel => 2f * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (w.y - c.y) / UnitsPerPixel + pixelHeight / 2f, w.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward);
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 p) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override bool Contains(Vector2 p)
        {
            Vector2 c = transform.position;
            return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
        }
    }

    public static class Physics2D
    {
        /// <summary>The first active, enabled collider whose box holds the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point) =>
            EngineHost.FindAll<Collider2D>().FirstOrDefault(c => c.enabledValue && c.Contains(point));
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    /// <summary>There are no 3D colliders: nothing is ever hit.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }
    public class Material : Object
    {
        public Material() { }
        public bool SetPass(int pass) => true;
    }

    public class AudioClip : Object { }

    /// <summary>Plays are records printed through EngineHost.Print.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            EngineHost.Print("Sound " + ClipName(clip));
        }
        static string ClipName(AudioClip c) => IsNull(c) ? "(no clip)" : c.name;
    }

    /// <summary>Parameters are kept; SetTrigger and changed bools are printed through EngineHost.Print.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name)
        {
            EngineHost.Print("Animator " + gameObject.name + " SetTrigger " + name);
        }
        public void SetBool(string name, bool value)
        {
            if (parameters.TryGetValue(name, out var old) && old is bool b && b == value) return;
            parameters[name] = value;
            EngineHost.Print("Animator " + gameObject.name + " SetBool " + name + " " + value);
        }
    }

    /// <summary>Play and Stop are printed through EngineHost.Print; isPlaying lasts until Stop.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            isPlaying = true;
            EngineHost.Print("Particles " + gameObject.name + " Play");
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            isPlaying = false;
        }
    }

    /// <summary>Immediate-mode lines: the vertices of the frame's lines are kept in GL.vertices (cleared each frame before OnPostRender).</summary>
    public static class GL
    {
        public const int LINES = 1;
        public static readonly List<Vector3> vertices = new List<Vector3>();
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(UnityEngine.Color c) { }
        public static void Vertex3(float x, float y, float z) => vertices.Add(new Vector3(x, y, z));
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
    }

    /// <summary>Immediate-mode GUI: the labels drawn in the last OnGUI pass are kept in GUI.labels.</summary>
    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();
        public static int depth { get; set; }
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    /// <summary>Editor-only drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    /// <summary>Social API front: a local platform that signs in and prints.</summary>
    public static class Social
    {
        static SocialPlatforms.ISocialPlatform local;
        public static SocialPlatforms.ISocialPlatform Active => local ??= new SocialPlatforms.LocalPlatform();
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    public class LocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback) { callback?.Invoke(true); }
    }

    /// <summary>Plain stand-in: signs in at once; scores and the leaderboard are printed.</summary>
    public class LocalPlatform : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();
        public ILocalUser localUser => user;
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            EngineHost.Print("Social: score " + score + " reported to " + board);
            callback?.Invoke(true);
        }
    }
}
