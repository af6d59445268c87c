// The example host: plays Unity's player for the scripts in src/. It builds the scenes (Scenes*.cs),
// runs frames and turns each action line (DESIGN.md) into what Unity, EasyAR or the native app would do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using EasyAR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null) Host.Do(line);
    }
}

public static class Host
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    const int Steps = 5; // frames a swipe or pinch moves over

    /// <summary>Clears the player and loads the scene (Init, as the app starts: its Awake reads the settings).</summary>
    public static void Start(string scene = "Init")
    {
        // Unloads what a previous run left, so its scripts get OnDisable and OnDestroy (and drop their
        // static event handlers) as at the app's end.
        Player.Reset();
        Player.SceneBuilder = Scenes.Build;
        Player.LoadScene(scene);
    }

    static void Say(string s) => Player.Output("host: " + s);

    /// <summary>Performs one action line; blank lines are skipped.</summary>
    public static void Do(string line)
    {
        line = line.Trim();
        if (line.Length == 0) return;
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string Rest(int from) => string.Join(" ", w.Skip(from));
        string Mid(int tail) => string.Join(" ", w.Skip(1).Take(w.Length - 1 - tail));
        try
        {
            switch (w[0])
            {
                case "frames": Player.RunFrames(int.Parse(w[1], Inv)); break;
                case "load": Player.LoadScene(Rest(1)); break;
                case "send": Send(w[1], w[2], w.Length > 3 ? Rest(3) : null); break;
                case "click": Click(Need(Rest(1))); break;
                case "drag": Drag(Need(Mid(2)), F(w[w.Length - 2]), F(w[w.Length - 1])); break;
                case "scroll": Scroll(Need(Mid(1)), F(w[w.Length - 1])); break;
                case "tap": Tap(Need(Rest(1))); break;
                case "swipe": Swipe(F(w[1]), F(w[2])); break;
                case "pinch": Pinch(F(w[1])); break;
                case "found": EasyARHost.Found(Rest(1)); break;
                case "lost": EasyARHost.Lost(Rest(1)); break;
                case "scan": EasyARHost.Scan(Rest(1)); break;
                case "location": AndroidHost.Location = w[1] + "," + w[2]; break;
                case "gyro":
                    Input.SetGyroAttitude(new Quaternion(F(w[1]), F(w[2]), F(w[3]), F(w[4])));
                    Player.RunFrame();
                    break;
                case "add": Add(Need(Mid(1)), w[w.Length - 1]); break;
                case "new": New(Rest(1)); break;
                case "show": Show(w.Length > 1 ? Rest(1) : null); break;
                default: Say("unknown action: " + line); break;
            }
        }
        catch (HostError e) { Say(e.Message); }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
        {
            Say("bad action: " + line);
        }
    }

    sealed class HostError : Exception
    {
        public HostError(string message) : base(message) { }
    }

    static float F(string s) => float.Parse(s, NumberStyles.Float, Inv);

    // Script code that throws is logged as Unity logs it, and the host goes on.
    static void Guard(Action a)
    {
        try { a(); }
        catch (Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Player.Output(e.GetType().FullName + ": " + e.Message);
            Console.Error.WriteLine(e);
        }
    }

    /// <summary>Full hierarchy path of an object, e.g. "Canvas/InfoBox/Left".</summary>
    static string PathOf(GameObject go)
    {
        string p = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.gameObject.name + "/" + p;
        return p;
    }

    /// <summary>GameObject.Find (active objects), else a live object whose path is, or ends with, path
    /// (active ones first).</summary>
    public static GameObject Find(string path)
    {
        string[] want = path.Split('/');
        return GameObject.Find(path) ?? Player.AllObjects().OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => Matches(g, want));
    }

    static bool Matches(GameObject g, string[] want)
    {
        Transform t = g.transform;
        for (int i = want.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || t.gameObject.name != want[i]) return false;
        return true;
    }

    static GameObject Need(string path) => Find(path) ?? throw new HostError("no object " + path);

    static GameObject NeedActive(string action, GameObject go)
    {
        if (!go.activeInHierarchy) throw new HostError(action + " " + PathOf(go) + ": inactive");
        return go;
    }

    // UnitySendMessage: the public method (instance or static) of that name on each component of the object.
    // The native app always passes a string; a method taking a number or bool gets ARG converted.
    static void Send(string objName, string method, string arg)
    {
        GameObject go = Need(objName);
        bool any = false;
        foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = c.GetType()
                .GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Where(x => x.Name == method && Rank(x, arg) >= 0).OrderBy(x => Rank(x, arg)).FirstOrDefault();
            if (m == null) continue;
            any = true;
            ParameterInfo[] ps = m.GetParameters();
            Guard(() => m.Invoke(m.IsStatic ? null : c, ps.Length == 0 ? null : new[] { System.Convert.ChangeType(arg ?? "", ps[0].ParameterType, Inv) }));
        }
        if (!any) Say(objName + " has no receiver for " + method);
    }

    static int Rank(MethodInfo m, string arg)
    {
        ParameterInfo[] ps = m.GetParameters();
        if (ps.Length == 0) return arg == null ? 0 : 2;
        if (ps.Length > 1) return -1;
        Type t = ps[0].ParameterType;
        if (t == typeof(string)) return arg == null ? 1 : 0;
        return arg != null && t.IsPrimitive ? 1 : -1;
    }

    static void Click(GameObject go)
    {
        NeedActive("click", go);
        Button b = go.GetComponent<Button>();
        if (b && b.interactable) Guard(() => b.onClick.Invoke());
        foreach (EventTrigger t in go.GetComponents<EventTrigger>())
            Guard(() => t.OnPointerClick(new PointerEventData(null)));
    }

    static void Drag(GameObject go, float dx, float dy)
    {
        NeedActive("drag", go);
        foreach (EventTrigger t in go.GetComponents<EventTrigger>())
        {
            PointerEventData ped = new PointerEventData(null) { delta = new Vector2(dx, dy) };
            Guard(() => t.OnDrag(ped));
            Guard(() => t.OnEndDrag(ped));
        }
    }

    static void Scroll(GameObject go, float value)
    {
        Scrollbar sb = go.GetComponent<Scrollbar>() ?? Player.AllObjects()
            .Where(g => g.transform.IsChildOf(go.transform)).Select(g => g.GetComponent<Scrollbar>()).FirstOrDefault(s => s);
        if (!sb) throw new HostError("scroll " + PathOf(go) + ": no Scrollbar");
        Guard(() => sb.value = value);
    }

    static Touch T(Vector2 p, Vector2 d, TouchPhase ph, int id = 0) =>
        new Touch { position = p, deltaPosition = d, phase = ph, fingerId = id };

    static void Frame() => Player.RunFrame();

    // A finger down on the object's screen point for one frame, up the next.
    static void Tap(GameObject go)
    {
        Camera cam = Camera.main;
        if (!cam) throw new HostError("tap: no main camera");
        Vector3 s = cam.WorldToScreenPoint(go.transform.position);
        if (s.z <= 0) throw new HostError("tap " + PathOf(go) + ": behind the camera");
        Vector2 p = new Vector2(s.x, s.y);
        Input.SetTouches(T(p, Vector2.zero, TouchPhase.Began));
        Frame();
        Input.SetTouches(T(p, Vector2.zero, TouchPhase.Ended));
        Frame();
        Input.SetTouches();
    }

    static Vector2 Centre => new Vector2(Screen.width / 2f, Screen.height / 2f);

    // One finger from the screen centre moving by (dx, dy) over Steps frames; the mouse follows it.
    static void Swipe(float dx, float dy)
    {
        Vector2 p = Centre, step = new Vector2(dx / Steps, dy / Steps);
        Input.SetTouches(T(p, Vector2.zero, TouchPhase.Began));
        Frame();
        for (int i = 0; i < Steps; i++)
        {
            p += step;
            Input.SetTouches(T(p, step, TouchPhase.Moved));
            Input.SetAxis("Mouse X", step.x * 0.1f);
            Input.SetAxis("Mouse Y", step.y * 0.1f);
            Frame();
        }
        Input.SetTouches(T(p, Vector2.zero, TouchPhase.Ended));
        Frame();
        Input.SetTouches();
    }

    // Two fingers either side of the centre whose distance grows by d (shrinks when negative).
    static void Pinch(float d)
    {
        float half = 100 + Math.Max(0, -d / 2);
        Vector2 c = Centre, step = new Vector2(d / 2 / Steps, 0);
        Input.SetTouches(T(c - new Vector2(half, 0), Vector2.zero, TouchPhase.Began, 0), T(c + new Vector2(half, 0), Vector2.zero, TouchPhase.Began, 1));
        Frame();
        for (int i = 0; i < Steps; i++)
        {
            half += step.x;
            Input.SetTouches(T(c - new Vector2(half, 0), -step, TouchPhase.Moved, 0), T(c + new Vector2(half, 0), step, TouchPhase.Moved, 1));
            Frame();
        }
        Input.SetTouches(T(c - new Vector2(half, 0), Vector2.zero, TouchPhase.Ended, 0), T(c + new Vector2(half, 0), Vector2.zero, TouchPhase.Ended, 1));
        Frame();
        Input.SetTouches();
    }

    // As in the editor: attach the component, then fill its empty public object fields the way one
    // would drag them in: a component field takes that component of this object, else of an object
    // named like the field; a GameObject field takes an object named like the field (below this one
    // first, then anywhere).
    static void Add(GameObject go, string typeName)
    {
        Assembly[] asms = { typeof(InitModel).Assembly, typeof(GameObject).Assembly };
        List<Type> types = asms.SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToList();
        Type type = types.FirstOrDefault(t => t.Name == typeName || t.FullName == typeName) ?? throw new HostError("add: no component type " + typeName);
        Component c = go.AddComponent(type);
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            bool isGo = f.FieldType == typeof(GameObject);
            if (f.DeclaringType.Assembly != asms[0] || !(isGo || typeof(Component).IsAssignableFrom(f.FieldType))) continue;
            if (f.GetValue(c) is UnityEngine.Object o && o) continue;
            object v = isGo ? null : go.GetComponents<Component>().FirstOrDefault(x => x != c && f.FieldType.IsInstanceOfType(x));
            if (v == null)
            {
                List<GameObject> named = Player.AllObjects().Where(g => string.Equals(g.name, f.Name, StringComparison.OrdinalIgnoreCase)).ToList();
                GameObject src = named.FirstOrDefault(g => g != go && g.transform.IsChildOf(go.transform)) ?? named.FirstOrDefault();
                v = !src ? null : isGo ? src : src.GetComponent(f.FieldType);
            }
            if (v != null) f.SetValue(c, v);
        }
    }

    static void New(string path)
    {
        int i = path.LastIndexOf('/');
        GameObject parent = i < 0 ? null : Need(path.Substring(0, i));
        GameObject go = new GameObject(path.Substring(i + 1));
        if (parent) go.transform.SetParent(parent.transform, false);
    }

    // One line an object, children indented: name, on/off, world position, world rotation, local scale,
    // tag, then what its components show.
    static void Show(string path)
    {
        if (path == null)
            foreach (GameObject root in Player.AllObjects().Where(g => g.transform.parent == null).ToList()) Dump(root, 0);
        else Dump(Need(path), 0);
    }

    static void Dump(GameObject go, int depth)
    {
        Transform t = go.transform;
        string s = new string(' ', depth * 2) + go.name + (go.activeSelf ? " on" : " off")
            + " pos=" + V(t.position, false) + " rot=" + V(t.eulerAngles, true) + " scale=" + V(t.localScale, false);
        if (go.tag != "Untagged") s += " tag=" + go.tag;
        Text text = go.GetComponent<Text>();
        if (text) s += " text=\"" + (text.text ?? "").Replace("\n", "\\n") + "\"";
        Image img = go.GetComponent<Image>();
        if (img) s += " sprite=" + (!img.sprite ? "none" : img.sprite.name != "" ? img.sprite.name : "loaded");
        Button b = go.GetComponent<Button>();
        if (b) s += " interactable=" + b.interactable.ToString().ToLowerInvariant();
        Animator a = go.GetComponent<Animator>();
        if (a) s += " anim=" + (a.CurrentState ?? "none");
        if (DOTween.IsTweening(t)) s += " tweening";
        Player.Output(s);
        foreach (Transform ch in t) Dump(ch.gameObject, depth + 1);
    }

    static string V(Vector3 v, bool angles) => "(" + N(v.x, angles) + ", " + N(v.y, angles) + ", " + N(v.z, angles) + ")";

    static string N(float f, bool angle)
    {
        double d = Math.Round(f, 2);
        if (angle && d >= 360) d -= 360;
        if (d == 0) d = 0;
        return d.ToString("0.##", Inv);
    }
}
