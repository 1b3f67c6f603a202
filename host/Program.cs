/*
 * Runs the game without a window, driven by text commands: Main boots scene 0 with a data folder,
 * then passes each line of standard input to Execute. Command maps the first word to an action on
 * the scene or on the simulated Input. Every command that acted is followed by Settle, which runs
 * fixed frames until the engine stays idle. FindObject resolves slash-separated paths over active
 * objects for tap, type, slide, drag and lift. The pressed set ties the first drag on an object
 * (pointer down) to later drags and the lift.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part: loads scene 0 of the build list, runs frames, and turns typed commands into
/// the touches and tilts of the device.
/// </summary>
public static class Host
{
    /// <summary>
    /// A fixed step of about 0.0167 s, used by both Settle and wait.
    /// </summary>
    const float FrameLength = 1 / 60f;
    /// <summary>
    /// Objects that got a pointer-down from a drag and no lift yet. The first drag presses an
    /// object, and later drags move it.
    /// </summary>
    static readonly HashSet<GameObject> pressed = new HashSet<GameObject>();

    public static void Main(string[] args)
    {
        // Without an argument, "data" is resolved against the current directory.
        Boot(args.Length > 0 ? args[0] : "data");
        string line;
        while ((line = Console.ReadLine()) != null) Execute(line);
    }

    public static void Boot(string dataFolder)
    {
        Application.persistentDataPath = Path.GetFullPath(dataFolder);
        Resources.folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Resetting the engine, the pressed set and the simulated input lets a second Boot start
        // from the same state as the first.
        Engine.Reset();
        pressed.Clear();
        Input.acceleration = Vector3.zero;
        Input.mouseDown = false;
        Scenes.Register();
        // Register must come first, since LoadScene needs the builder stored at index 0.
        Engine.LoadScene(0);
        Settle();
    }

    /// <summary>Runs frames until a build or a scene load is over and a few calm frames have passed.</summary>
    static void Settle()
    {
        // calm counts consecutive frames after which Engine.Busy was false; three in a row end the
        // loop. The 20000 cap (about 333 s of game time) stops a run that never settles, and at
        // least three frames always run.
        for (int i = 0, calm = 0; calm < 3 && i < 20000; i++, calm = Engine.Busy ? 0 : calm + 1) Engine.Frame(FrameLength);
    }

    public static void Execute(string line)
    {
        // An empty line yields one empty word, which Command treats as no command.
        string[] words = line.Trim().Split(' ');
        // A bad number, a missing word or a missing target prints the message and skips Settle.
        try { if (Command(words)) Settle(); }
        catch (Exception e) { Console.WriteLine(e.Message); }
    }

    /// <summary>
    /// fromEnd counts from the last word: in "drag Joystick 150 200", 2 gives 150 and 1 gives 200.
    /// </summary>
    static float Number(string[] words, int fromEnd) => float.Parse(words[words.Length - fromEnd], CultureInfo.InvariantCulture);

    /// <summary>The words after the command, less the last ones; runs of spaces in a name survive.</summary>
    static string Named(string[] words, int numbers = 0) => string.Join(" ", words.Skip(1).Take(words.Length - 1 - numbers));

    /// <summary>Carries out one command; false when there was none to carry out.</summary>
    static bool Command(string[] w)
    {
        switch (w[0])
        {
            case "tap": Tap(Named(w)); break;
            // Only w[1] is the path, so a typed field's path cannot contain spaces. The remaining
            // words become the text, joined by single spaces.
            case "type": Find<InputField>(w[1]).text = string.Join(" ", w.Skip(2)); break;
            // "slide Sensitivity 0.5" sets that slider's value to 0.5; the name is every word
            // except the last.
            case "slide": Find<Slider>(Named(w, 1)).value = Number(w, 1); break;
            // "tilt x y" sets the acceleration's x and y and leaves z at 0.
            case "tilt": Input.acceleration = new Vector3(Number(w, 2), Number(w, 1), 0); break;
            // The pointer stays down at that screen point until "release".
            case "touch": Input.mousePosition = new Vector3(Number(w, 2), Number(w, 1), 0); Input.mouseDown = true; break;
            case "release": Input.mouseDown = false; break;
            case "drag": Drag(Named(w, 2), new Vector2(Number(w, 2), Number(w, 1))); break;
            case "lift": Lift(Named(w)); break;
            case "wait": Engine.Run(Number(w, 1), FrameLength); break;
            case "point":
                // If Camera.main is null, the first active scene object with a Camera is used
                // instead. If there is none, First throws and Execute prints the message.
                var camera = Camera.main ?? Engine.SceneObjects.Select(g => g.GetComponent<Camera>()).First(c => c != null && c.gameObject.activeInHierarchy);
                // Prints where the world point x y z lands on that camera's screen.
                Console.WriteLine(camera.WorldToScreenPoint(new Vector3(Number(w, 3), Number(w, 2), Number(w, 1))));
                break;
            case "show": Show(); break;
            // An empty line returns false, so no frames run.
            case "": return false;
            default: Console.WriteLine("unknown command: " + w[0]); return false;
        }
        return true;
    }

    static void Tap(string path)
    {
        // Only objects with a Button or a Toggle are tap targets. If none matches, FindObject has
        // already printed a message and the tap does nothing.
        var target = FindObject(path, g => g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null);
        if (target == null) return;
        var toggle = target.GetComponent<Toggle>();
        // The Toggle check comes first, so an object with both components is flipped rather than
        // clicked.
        if (toggle != null) toggle.isOn = !toggle.isOn;
        else target.GetComponent<Button>().onClick.Invoke();
    }

    static void Drag(string path, Vector2 point)
    {
        var target = FindObject(path, g => g.GetComponent<IDragHandler>() != null);
        if (target == null) return;
        var data = new PointerEventData { position = point };
        // The first drag on an object sends only pointer-down, at the given point; a target
        // without IPointerDownHandler gets nothing then. Every later drag sends OnDrag.
        if (pressed.Add(target)) Engine.Guard(() => target.GetComponent<IPointerDownHandler>()?.OnPointerDown(data));
        else Engine.Guard(() => target.GetComponent<IDragHandler>().OnDrag(data));
    }

    static void Lift(string path)
    {
        var target = FindObject(path, g => g.GetComponent<IPointerUpHandler>() != null);
        // A lift on an object that no drag has pressed does nothing. Removing the object lets the
        // next drag start a new press.
        if (target == null || !pressed.Remove(target)) return;
        Engine.Guard(() => target.GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData()));
    }

    static T Find<T>(string path) where T : Component
    {
        var go = FindObject(path, g => g.GetComponent<T>() != null);
        // Unlike tap, a missing target throws here. FindObject has then printed its own message as
        // well.
        return go == null ? throw new ArgumentException("nothing active named " + path) : go.GetComponent<T>();
    }

    /// <summary>
    /// The active object whose name, or whose button's label, is the last part of the path; the
    /// parts before it name objects above it.
    /// </summary>
    static GameObject FindObject(string path, Func<GameObject, bool> wanted)
    {
        // Every active object, not just the roots, is in the first scope, so the first part can
        // match at any depth.
        IEnumerable<GameObject> scope = Engine.SceneObjects.Where(g => g.activeInHierarchy);
        string[] parts = path.Split('/');
        for (int i = 0; i < parts.Length; i++)
        {
            var matches = scope.Where(g => g.name == parts[i] || Label(g) == parts[i]).ToList();
            if (i == parts.Length - 1)
            {
                // Among the matches of the last part, the first one the caller's test accepts
                // wins, in scene object order.
                var found = matches.FirstOrDefault(wanted);
                if (found == null) Console.WriteLine("nothing active to press named " + path);
                return found;
            }
            // Each later part searches only the active descendants of the previous matches. For
            // example, SaveWindow/SaveAs finds SaveAs only under an active SaveWindow.
            scope = matches.SelectMany(Descendants).ToList();
        }
        return null;
    }

    static string Label(GameObject g) =>
        g.GetComponent<Button>() != null || g.GetComponent<Toggle>() != null ? g.GetComponentInChildren<Text>()?.text : null;

    static IEnumerable<GameObject> Descendants(GameObject g)
    {
        foreach (Transform child in g.transform)
        {
            // An inactive child is skipped together with its whole subtree.
            if (!child.gameObject.activeInHierarchy) continue;
            yield return child.gameObject;
            foreach (var d in Descendants(child.gameObject)) yield return d;
        }
    }

    /// <summary>
    /// Collider children carry these tags too, so a piece can appear through its root, its collider
    /// or both.
    /// </summary>
    static readonly string[] shownTags = { "Player", "Finish", "Key", "DoorX", "DoorY", "Trap", "Round" };

    /// <summary>The scene, the active texts, and the active pieces with their positions and animator states.</summary>
    static void Show()
    {
        Console.WriteLine("scene " + Engine.sceneIndex);
        var live = Engine.SceneObjects.Where(g => g.activeInHierarchy).ToList();
        // Texts with an empty string are left out.
        foreach (var text in live.SelectMany(g => g.GetComponents<Text>()).Where(t => t.text.Length > 0))
        {
            var parent = text.transform.parent;
            // A text is marked locked when its parent has an active child named Lock, as on the
            // theme buttons.
            bool locked = parent != null && HasActiveChild(parent.gameObject, "Lock");
            Console.WriteLine(text.name + ": " + text.text + (locked ? " (locked)" : "") + State(text.gameObject));
        }
        // A button counts as selected when its image holds the shared On sprite.
        foreach (var b in live.SelectMany(g => g.GetComponents<Button>()).Where(b => b.image != null && b.image.sprite == Build.On))
            Console.WriteLine("selected: " + b.name);
        // Each tagged object prints its world position and, when it or a parent has an Animator,
        // that animator's state.
        foreach (var g in live.Where(g => shownTags.Contains(g.tag)))
            Console.WriteLine(g.tag + " " + g.name + " at " + g.transform.position + State(g));
    }

    static bool HasActiveChild(GameObject parent, string name)
    {
        foreach (Transform child in parent.transform)
            if (child.gameObject.name == name && child.gameObject.activeSelf) return true;
        return false;
    }

    static string State(GameObject g)
    {
        // Takes the nearest Animator on the object or above it. A door's collider child, for
        // example, reports its door's state.
        var animator = g.GetComponentInParent<Animator>();
        return animator == null ? "" : " [" + animator.state + "]";
    }
}
