// The host's player: starts the scene and turns typed commands into time, touches, keys and button
// presses, printing the HUD after each. Everything goes out through EngineHost.Print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>Finger used for taps and drags; the screen centre is where drags and pinches start.</summary>
    static Vector2 ScreenCentre { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }
    const int GestureSteps = 5;
    const float PinchStart = 400f, PinchMin = 10f;

    static void Print(string line)
    {
        EngineHost.Print(line);
    }

    /// <summary>
    /// Starts the game as a fresh app process would: engine and game statics cleared, the data folder
    /// (PlayerPrefs, save files, screenshots) and the Resources folder set, the scene loaded, and one
    /// frame run so that every Start has happened. Prints the HUD.
    /// </summary>
    public static void Start(string dataFolder, string resourcesFolder = null)
    {
        var print = EngineHost.Print;
        EngineHost.Reset();
        EngineHost.Print = print;
        ResetGameStatics();
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(Scene.DeviceLanguage);
        Directory.CreateDirectory(dataFolder);
        EngineHost.DataFolder = Path.GetFullPath(dataFolder);
        EngineHost.ResourcesFolder = resourcesFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources");
        EngineHost.BuildScene = Scene.Build;
        EngineHost.LoadScene();
        EngineHost.Frame();
        PrintHud();
    }

    /// <summary>The game's own statics as a new process has them (the engine's are cleared by EngineHost.Reset).</summary>
    public static void ResetGameStatics()
    {
        StatsManager.STATS_LOADED = false;
        StatsManager.languageManager = null;
        BuildingSystem.BUILDINGS_SYSTEM_LOADED = false;
        GameData.data = null;
        GameData.dataLoaded = false;
        Sound.Instance = null;
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(TouchEvents).GetField("OnTouch", flags)?.SetValue(null, null);
        typeof(MyIAPManager).GetField("m_StoreController", flags)?.SetValue(null, null);
        typeof(MyIAPManager).GetField("m_StoreExtensionProvider", flags)?.SetValue(null, null);
    }

    /// <summary>Runs commands until the input ends or the app quits, then ends the app.</summary>
    public static void RunAll(TextReader input)
    {
        string line;
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
            Run(line);
        End();
    }

    /// <summary>End of input: the app goes to the background (it saves), then quits.</summary>
    public static void End()
    {
        Print("> (end of input: app to background, then quit)");
        EngineHost.Pause(true);
        EngineHost.Quit();
    }

    /// <summary>Runs one command line (blank lines and # comments are skipped), then prints the HUD and any message.</summary>
    public static void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        Print("> " + line);
        var parts = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
        string command = parts[0].ToLowerInvariant();
        try
        {
            switch (command)
            {
                case "wait": Wait(F(parts[1])); break;
                case "click": Click(parts[1], parts.Length > 2 ? parts[2] : null); break;
                case "tap": Tap(int.Parse(parts[1], CultureInfo.InvariantCulture), int.Parse(parts[2], CultureInfo.InvariantCulture)); break;
                case "drag":
                    var d = parts[2].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    Drag(F(parts[1]), F(d[0]));
                    break;
                case "pinch": Pinch(F(parts[1])); break;
                case "key": Key(parts[1]); break;
                case "pause": EngineHost.Pause(true); break;
                case "resume": EngineHost.Pause(false); EngineHost.Frame(); break;
                case "show": Show(); break;
                default: Print("unknown command: " + command + " (wait, click, tap, drag, pinch, key, pause, resume, show)"); break;
            }
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Print("error: " + e.GetType().Name + ": " + e.Message);
        }
        PrintHud();
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>`wait S`: S seconds of simulated time.</summary>
    public static void Wait(float seconds)
    {
        EngineHost.Run(seconds);
    }

    /// <summary>
    /// `click Component.Method [arg]`: what a UI button does. A call the scene wires to a Button goes
    /// through that button (nothing happens while it is inactive or not interactable); any other public
    /// method of the scene's component is called directly. Then one frame runs.
    /// </summary>
    public static void Click(string target, string arg)
    {
        string key = arg == null ? target : target + " " + arg.Trim();
        Button button;
        if (Scene.Wired.TryGetValue(key, out button))
        {
            if (button == null || !button.gameObject.activeInHierarchy)
                Print("(the button for " + key + " is not shown: nothing happens)");
            else if (!button.interactable)
                Print("(" + button.gameObject.name + " is not interactable: nothing happens)");
            else
                button.onClick.Invoke();
        }
        else
        {
            int dot = target.LastIndexOf('.');
            if (dot <= 0)
                throw new ArgumentException("click needs Component.Method, e.g. click GUI.SellPower");
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            Component component;
            if (!Scene.Components.TryGetValue(typeName, out component) || component == null)
                throw new ArgumentException("no component " + typeName + " in the scene");
            int argCount = arg == null ? 0 : 1;
            var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == argCount);
            if (method == null)
                throw new ArgumentException(typeName + " has no public method " + methodName + " with " + argCount + " argument(s)");
            object[] args = argCount == 0 ? new object[0] : new[] { Argument(arg.Trim(), method.GetParameters()[0].ParameterType) };
            object result = method.Invoke(component, args);
            if (result is IEnumerator routine && component is MonoBehaviour behaviour)
                behaviour.StartCoroutine(routine);
        }
        EngineHost.Frame();
    }

    /// <summary>int, float, double, bool, string, or a named scene object (GameObject, or its component of the parameter's type).</summary>
    static object Argument(string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(double)) return double.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(text);
        GameObject go;
        if (!Scene.Objects.TryGetValue(text, out go) || go == null)
            throw new ArgumentException("no scene object named " + text);
        if (type == typeof(GameObject)) return go;
        var c = go.GetComponent(type);
        if (c == null)
            throw new ArgumentException(text + " has no " + type.Name);
        return c;
    }

    /// <summary>`tap X Y`: one finger down and up (two frames) on the centre of grid cell (X, Y).</summary>
    public static void Tap(int x, int y)
    {
        WorldRect.SyncAll();
        var screen = Camera.main.WorldToScreenPoint(Scene.CellCentre(x, y));
        var p = new Vector2(screen.x, screen.y);
        Touches(p, TouchPhase.Began);
        Touches(p, TouchPhase.Ended);
    }

    /// <summary>`drag DX DY`: one finger from the screen centre moves DX, DY pixels, then lifts.</summary>
    public static void Drag(float dx, float dy)
    {
        WorldRect.SyncAll();
        var start = ScreenCentre;
        var delta = new Vector2(dx, dy);
        Touches(start, TouchPhase.Began);
        for (int k = 1; k <= GestureSteps; k++)
            Touches(start + delta * k / GestureSteps, TouchPhase.Moved);
        Touches(start + delta, TouchPhase.Ended);
    }

    /// <summary>`pinch D`: two fingers, 800 pixels apart around the centre, spread by D pixels (negative: closer; they stop 20 pixels apart).</summary>
    public static void Pinch(float d)
    {
        var c = ScreenCentre;
        for (int k = 0; k <= GestureSteps + 1; k++)
        {
            float half = Math.Max(PinchMin, PinchStart + d / 2 * Math.Min(k, GestureSteps) / GestureSteps);
            var phase = k == 0 ? TouchPhase.Began : k > GestureSteps ? TouchPhase.Ended : TouchPhase.Moved;
            EngineHost.SetTouches(Finger(0, c - new Vector2(half, 0), phase), Finger(1, c + new Vector2(half, 0), phase));
            EngineHost.Frame();
        }
        EngineHost.Frame();  // the fingers are up: a frame with no touches ends the pinch (TouchEvents.zooming)
    }

    /// <summary>`key NAME`: one press of a KeyCode (Escape is the phone's back button).</summary>
    public static void Key(string name)
    {
        EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
        EngineHost.Frame();
    }

    static void Touches(Vector2 position, TouchPhase phase)
    {
        EngineHost.SetMousePosition(new Vector3(position.x, position.y, 0));
        EngineHost.SetTouches(Finger(0, position, phase));
        EngineHost.Frame();
    }

    static Touch Finger(int id, Vector2 position, TouchPhase phase)
    {
        var t = new Touch();
        t.fingerId = id;
        t.position = position;
        t.phase = phase;
        return t;
    }

    /// <summary>
    /// `show`: the camera, every active, non-empty text of the scene with its object's name, then what the
    /// screen shows without a text: the OnGUI labels and grid lines of the last frame, the active objects with
    /// no text that the game's managers hold (and show or hide), each active UI image's picture, and each
    /// building, explosion and held world object (frames, the octopus) on the map with its cell.
    /// </summary>
    public static void Show()
    {
        var cam = Camera.main;
        if (cam != null)
            Print("  (camera at " + cam.transform.position.x.ToString("0.#", CultureInfo.InvariantCulture) + ", "
                + cam.transform.position.y.ToString("0.#", CultureInfo.InvariantCulture) + ", size "
                + cam.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture) + ")");
        foreach (var t in Scene.Texts)
            if (t != null && t.gameObject.activeInHierarchy && t.enabled && !string.IsNullOrEmpty(t.text))
                Print("  " + t.gameObject.name + ": " + t.text.Replace("\n", " / "));
        foreach (var label in UnityEngine.GUI.labels)
            Print("  (label) " + label);
        Print("  (grid lines) " + GL.vertices.Count / 2);
        var live = new HashSet<GameObject>(UnityEngine.Object.FindObjectsOfType<GameObject>());
        var held = Scene.Components.Values.Where(c => c != null && c.gameObject == Scene.MainCamera)
            .SelectMany(c => c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Select(f => f.GetValue(c)))
            .SelectMany(v => v is GameObject go ? new[] { go } : v is IEnumerable list ? list.OfType<GameObject>() : Enumerable.Empty<GameObject>())
            .Where(go => live.Contains(go) && go != Scene.MainCamera && go.GetComponent<TMPro.TextMeshProUGUI>() == null && go.GetComponent<Animator>() == null)
            .Distinct().ToList();
        Print("  (shown) " + string.Join(", ", held.Where(go => go.GetComponent<SpriteRenderer>() == null).Select(go => go.name)));
        foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>())
            if (image.enabled && image.sprite != null)
                Print("  (image) " + image.gameObject.name + ": " + EngineHost.AssetPath(image.sprite));
        foreach (var o in held.Where(go => go.GetComponent<SpriteRenderer>() != null)
            .Concat(UnityEngine.Object.FindObjectsOfType<Building>().Select(b => b.gameObject))
            .Concat(UnityEngine.Object.FindObjectsOfType<Explosion_Controller>().Select(e => e.gameObject)).Distinct())
            Print("  (map) " + o.name.Replace("(Clone)", "") + " at cell (" + Math.Round((o.transform.position.x + Scene.Cell / 2) / Scene.Cell)
                + ", " + Math.Round((o.transform.position.y + Scene.Cell / 2) / Scene.Cell) + ")");
    }

    /// <summary>The HUD line: money, power (stored/capacity), research, each with its gain per second.</summary>
    public static string Hud()
    {
        var gui = Camera.main != null ? Camera.main.GetComponent<GUI>() : null;
        if (gui == null || gui.moneyText == null)
            return "HUD (no scene)";
        return "HUD money " + gui.moneyText.text + " (" + gui.moneyGainTxt.text + ")"
            + " | power " + gui.powerText.text + " (" + gui.powerGainTxt.text + ")"
            + " | research " + gui.researchText.text + " (" + gui.researchGainTxt.text + ")";
    }

    /// <summary>The message on screen (GUI.messageText while active), or null.</summary>
    public static string Message()
    {
        var gui = Camera.main != null ? Camera.main.GetComponent<GUI>() : null;
        if (gui == null || gui.messageText == null || !gui.messageText.gameObject.activeInHierarchy)
            return null;
        return gui.messageText.text;
    }

    static void PrintHud()
    {
        Print(Hud());
        var message = Message();
        if (message != null)
            Print("MESSAGE " + message);
    }
}
