/*
 * Creates game objects and their components in code. Obj makes, parents, tags and activates a
 * named object, and each other helper adds one UI or scene component to such an object. At and
 * Also are extensions that return what they were given, so a setup can be written as one chained
 * expression. The three named sprites are shared markers: every button starts with Off, and
 * Host.Show reports as selected any button whose image holds On.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Helpers that create scene objects in code as the engine's scene files would hold them.</summary>
static class Build
{
    public static readonly Sprite On = new Sprite { name = "on" }, Off = new Sprite { name = "off" }, Blank = new Sprite { name = "blank" };

    public static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        // The parent is passed at construction, so without one the object sits at the scene root.
        // The tag is set only when one is given, so otherwise the object keeps its default tag.
        var go = new GameObject(name, parent?.transform);
        if (tag != null) go.tag = tag;
        // Passing false hides the object from FindObject and Show, which look only at active
        // objects.
        go.SetActive(active);
        return go;
    }

    public static GameObject At(this GameObject go, float x, float y, float z)
    {
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A UI rectangle whose position is its pivot in screen pixels.</summary>
    public static GameObject Ui(string name, GameObject parent, float x, float y, float width, float height, bool active = true)
    {
        var go = Obj(name, parent, null, active);
        var rect = go.AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(width, height);
        // Only sizeDelta takes the width and height. The point is written to transform.position
        // after the RectTransform is added.
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    public static Text Text(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Obj(name, parent, null, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, GameObject parent, bool active = true) => Obj(name, parent, null, active).AddComponent<Image>();

    /// <summary>A button whose click calls each (target, method, arguments) in turn.</summary>
    public static Button Button(string name, GameObject parent, object target, string method, params object[] args)
    {
        var go = Obj(name, parent);
        // Every button starts with the Off sprite, so Show lists it as selected only once its
        // image sprite becomes On.
        go.AddComponent<Image>().sprite = Off;
        var b = go.AddComponent<Button>();
        b.onClick.AddCall(target, method, args);
        return b;
    }

    public static Button Also(this Button b, object target, string method, params object[] args)
    {
        b.onClick.AddCall(target, method, args);
        return b;
    }

    public static Animator Animator(GameObject go, params (string state, StateMachineBehaviour behaviour)[] states)
    {
        var a = go.AddComponent<Animator>();
        // Each pair attaches a behaviour to the named state. With no pairs, the Animator has no
        // state behaviours.
        foreach (var (state, behaviour) in states) a.AddBehaviour(state, behaviour);
        return a;
    }

    public static GameObject Prefab(GameObject go) => Engine.MakePrefab(go);
}
