/*
 * Drives the game from text commands, one line at a time. Setup resets the engine and the shared
 * input state and registers the resources and scenes; Start loads a scene; Run parses a line and
 * turns it into input for one Engine.Step or a run of steps. Mouse and touch input is written into
 * Input just before a step and cleared right after it, so each press, release or touch lasts one
 * frame. A target can be screen coordinates or an object name, resolved through Find and
 * ScreenPoint, and show prints the visible objects to Out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game: sets the player up, loads the first scene and plays typed
/// commands over frames of 1/60 s (mouse, touches, application pause, device orientation, show).
/// </summary>
public static class Game
{
    /// <summary>
    /// Where the show command writes; it can be replaced to send that output elsewhere.
    /// </summary>
    public static TextWriter Out = Console.Out;
    /// <summary>
    /// Last screen position of each finger still down, keyed by finger id, so the next touch of
    /// that finger can report how far it moved.
    /// </summary>
    private static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();

    /// <summary>A fresh player: prefs from the file (null: memory only), platform, screen and seed.</summary>
    public static void Setup(string prefsFile = null, RuntimePlatform platform = RuntimePlatform.WindowsWebPlayer,
        int width = 1024, int height = 768, int? seed = null)
    {
        Engine.Reset();
        // The recorded call lists and the finger table are emptied as well, so nothing carries
        // over from an earlier run into this one.
        Kongregate.Submitted.Clear();
        OpenFeint.Calls.Clear();
        fingers.Clear();
        PlayerPrefs.Use(prefsFile);
        Application.platform = platform;
        Screen.width = width;
        Screen.height = height;
        // With no seed given, the random state is left as it was.
        if (seed.HasValue) { UnityEngine.Random.seed = seed.Value; }
        LevelScenes.AddResources();
        MenuScenes.Register();
    }

    public static void Start(string scene)
    {
        Engine.LoadLevel(scene);
    }

    public static void Wait(float seconds)
    {
        // Rounds to the nearest whole frame: 0.5 s gives 30 steps, while 0.005 s gives 0.3, which
        // rounds to no step at all.
        int frames = (int)Math.Round(seconds * 60);
        for (int i = 0; i < frames; i++) { Engine.Step(); }
    }

    private static void Frame(Vector3 mouse, bool down, bool up)
    {
        // The down and up flags hold for this one step and are cleared afterwards, so a press or
        // release is seen on exactly one frame while the mouse stays where it was put.
        Input.SetMouse(mouse, down, up);
        Engine.Step();
        Input.SetMouse(mouse, false, false);
    }

    /// <summary>Plays one command line; unknown commands throw.</summary>
    public static void Run(string line)
    {
        // A null separator array splits on any whitespace, and empty entries are dropped, so extra
        // spaces between words do no harm.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # do nothing.
        if (words.Length == 0 || words[0].StartsWith("#")) { return; }
        switch (words[0])
        {
            case "wait":
                Wait(Number(words[1]));
                break;
            case "click":
                // A click takes two frames at the same point: the press on the first and the
                // release on the second.
                Vector3 at = Point(words, 1);
                Frame(at, true, false);
                Frame(at, false, true);
                break;
            case "press":
                Frame(Point(words, 1), true, false);
                break;
            case "drag":
                Frame(Point(words, 1), false, false);
                break;
            case "release":
                Frame(Point(words, 1), false, true);
                break;
            case "touch":
                // Written as touch ID PHASE then a point, e.g. "touch 0 Moved 300 200"; the phase
                // name is matched without regard to case.
                Touch(int.Parse(words[1]), words[2], Point(words, 3));
                break;
            case "pause":
            case "resume":
                // Pause sends true and resume sends false to OnApplicationPause, then one frame
                // runs.
                Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                Engine.Step();
                break;
            case "orient":
                Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), words[1], true);
                Engine.Step();
                break;
            case "show":
                foreach (string shown in Show()) { Out.WriteLine(shown); }
                break;
            default:
                throw new ArgumentException("Unknown command: " + line);
        }
    }

    private static void Touch(int id, string phase, Vector3 at)
    {
        var touch = new UnityEngine.Touch { fingerId = id, position = at };
        Vector2 last;
        // The first touch of a finger, or the first after it ended or was cancelled, has a zero
        // delta; later touches report the move: from (100, 100) to (130, 90) gives (30, -10).
        touch.deltaPosition = fingers.TryGetValue(id, out last) ? touch.position - last : new Vector2(0, 0);
        touch.phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), phase, true);
        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) { fingers.Remove(id); } else { fingers[id] = touch.position; }
        // Only this one touch is present, and only for this step; the mouse position follows it
        // too.
        Input.touches = new[] { touch };
        Input.mousePosition = at;
        Engine.Step();
        Input.touches = new UnityEngine.Touch[0];
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses with a point whatever the machine's locale.
    /// </summary>
    private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>X Y on the screen, or the centre of the object named NAME (NAME#N: the Nth of that name).</summary>
    private static Vector3 Point(string[] words, int at)
    {
        float x;
        // A first word that reads as a number makes this a screen point, with the next word as Y;
        // anything else is taken as an object name.
        if (float.TryParse(words[at], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
        {
            return new Vector3(x, Number(words[at + 1]), 0);
        }
        GameObject found = Find(words[at]);
        if (found == null) { throw new ArgumentException("Nothing named " + words[at] + " is shown"); }
        return ScreenPoint(found);
    }

    /// <summary>The visible object of that name (NAME#N: the Nth), else an active one with a collider.</summary>
    public static GameObject Find(string name)
    {
        int nth = 1;
        // Only a # after the first character splits the name, and the text after it must be an
        // integer counted from 1, so "Goal#2" is the second object named Goal.
        int hash = name.IndexOf('#');
        if (hash > 0)
        {
            nth = int.Parse(name.Substring(hash + 1));
            name = name.Substring(0, hash);
        }
        var visible = new List<GameObject>();
        var touchable = new List<GameObject>();
        foreach (GameObject go in Objects())
        {
            if (go.name != name) { continue; }
            if (Visible(go)) { visible.Add(go); }
            if (go.collider != null) { touchable.Add(go); }
        }
        // Visible matches win; the collider list is used only when fewer than nth objects are
        // visible. One object can be on both lists, and their order is the order FindObjectsOfType
        // returns.
        List<GameObject> from = visible.Count >= nth ? visible : touchable;
        return from.Count >= nth ? from[nth - 1] : null;
    }

    private static List<GameObject> Objects()
    {
        var list = new List<GameObject>();
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) { list.Add((GameObject)o); }
        return list;
    }

    private static bool Visible(GameObject go)
    {
        return (go.renderer != null && go.renderer.enabled) || go.guiText != null;
    }

    public static Vector3 ScreenPoint(GameObject go)
    {
        // The collider's bounds centre is preferred over the transform position, so an offset
        // collider is targeted where it is.
        Vector3 world = go.collider != null ? go.collider.bounds.center : go.transform.position;
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        // Rounded to whole pixels, with halves going to the even neighbour: 511.5 becomes 512 and
        // 510.5 becomes 510; z is set to 0.
        return new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), 0);
    }

    /// <summary>The scene's name, then each visible object: name, screen point, material and text.</summary>
    public static List<string> Show()
    {
        var lines = new List<string> { "scene " + Application.loadedLevelName };
        foreach (GameObject go in Objects())
        {
            if (!Visible(go)) { continue; }
            Vector3 p = ScreenPoint(go);
            // Gives e.g. "  PlayButton at 512 300"; a material name and any TextMesh or GUIText
            // text are then appended in that order.
            string line = string.Format("  {0} at {1} {2}", go.name, p.x, p.y);
            if (go.renderer != null && go.renderer.material != null) { line += " [" + go.renderer.material.name + "]"; }
            TextMesh text = go.GetComponent<TextMesh>();
            if (text != null) { line += " \"" + text.text + "\""; }
            if (go.guiText != null) { line += " \"" + go.guiText.text + "\""; }
            lines.Add(line);
        }
        return lines;
    }
}
