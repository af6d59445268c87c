// The scenes of the app, built in code as the Unity scene files would hold them: only the objects,
// names, tags, components and inspector fields that the scripts look up, find or are wired with.
// UI canvases are "screen space - camera" canvases 100 units in front of their camera, scaled so one
// canvas unit is one screen pixel (1080x1920); so a UI object's screen point is where it is drawn.
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>World size of one canvas unit 100 units in front of a 60° camera 1920 pixels high.</summary>
    const float CanvasScale = 0.0601407f;

    /// <summary>Player.SceneBuilder: builds scene NAME.</summary>
    public static void Build(string name)
    {
        switch (name)
        {
            case "Init": Init(); break;
            case "ARScene": AR(); break;
            case "LBSScene": Lbs(); break;
            case "ModelScene": Model(); break;
            default: Player.Output("host: no scene " + name); break;
        }
    }

    // Start-up screen: settings, asset sync with its progress text, and the native app's JumpScene.
    static void Init()
    {
        GameObject canvas = Canvas("Canvas", null, new Vector3(0, 0, 100));
        Text progress = Label("Progress", canvas, "0%", 0, -600);
        GameObject sm = Go("ScriptManager");
        sm.AddComponent<InitSetting>();
        sm.AddComponent<InitAssets>().text = progress;
        sm.AddComponent<InitInterface>();
    }

    // ---- building blocks ----

    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    static GameObject Ui(string name, GameObject parent, float w, float h, float x = 0, float y = 0, bool active = true)
    {
        GameObject g = Go(name, parent, x, y, 0, active);
        g.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        return g;
    }

    static GameObject Canvas(string name, GameObject parent, Vector3 local, bool active = true)
    {
        GameObject c = Ui(name, parent, 1080, 1920, 0, 0, active);
        c.transform.localPosition = local;
        c.transform.localScale = Vector3.one * CanvasScale;
        return c;
    }

    static Text Label(string name, GameObject parent, string text = "", float x = 0, float y = 0, float w = 600, float h = 80)
    {
        Text t = Ui(name, parent, w, h, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Pic(string name, GameObject parent, float w, float h, float x = 0, float y = 0, bool active = true) =>
        Ui(name, parent, w, h, x, y, active).AddComponent<Image>();

    // A UI button (Image + Button); onClick is the handler wired in the inspector, if any.
    static GameObject Btn(string name, GameObject parent, float w, float h, float x, float y, UnityAction onClick = null, bool active = true)
    {
        GameObject g = Pic(name, parent, w, h, x, y, active).gameObject;
        Button b = g.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return g;
    }

    // A tab label that is also a button.
    static GameObject Tab(string name, GameObject parent, string text, float x, float y)
    {
        GameObject g = Label(name, parent, text, x, y, 260, 80).gameObject;
        g.AddComponent<Button>();
        return g;
    }

    // A scroll view: NAME/Viewport/Content.
    static GameObject View(string name, GameObject parent, bool active = true)
    {
        GameObject v = Ui(name, parent, 1125, 700, 0, -60, active);
        Ui("Content", Ui("Viewport", v, 1125, 700), 1125, 700);
        return v;
    }

    static Scrollbar Bar(GameObject parent)
    {
        Scrollbar s = Ui("Scrollbar", parent, 20, 700, 550, 0).AddComponent<Scrollbar>();
        s.value = 1; // a list starts at its top
        return s;
    }

    // The video view: VIEW/AVProVideo (Button) with its VideoPlay overlay, and VIEW/MediaPlayer.
    static void Video(GameObject view, out MediaPlayer player, out GameObject videoPlay)
    {
        GameObject av = Btn("AVProVideo", view, 1000, 560, 0, 0);
        videoPlay = Pic("VideoPlay", av, 150, 150).gameObject;
        player = Go("MediaPlayer", view).AddComponent<MediaPlayer>();
    }

    // The modal prompt: PromptBox/PromptBox_bg/{Text, Text Context, Button_bg/Button_Text}, closed (scale 0).
    static GameObject Prompt(GameObject canvas, UnityAction onButton = null)
    {
        GameObject box = Ui("PromptBox", canvas, 1080, 1920);
        box.transform.localScale = Vector3.zero;
        GameObject bg = Pic("PromptBox_bg", box, 900, 700).gameObject;
        Label("Text", bg, "", 0, 250);
        Label("Text Context", bg, "", 0, 50, 800, 200);
        Label("Button_Text", Btn("Button_bg", bg, 500, 120, 0, -220, onButton), "", 0, 0, 500, 120);
        return box;
    }

    // The prize dialog (scale 0 until shown): Image, Name, Hint, and "Button" whose collider the
    // scripts' raycast looks for.
    static GameObject Prize(GameObject canvas, out GameObject image, out GameObject name, out GameObject hint, out GameObject button)
    {
        GameObject d = Pic("PrizeDialog", canvas, 900, 1100).gameObject;
        d.transform.localScale = Vector3.zero;
        image = Pic("Image", d, 400, 400, 0, 150).gameObject;
        name = Label("Name", d, "", 0, -120).gameObject;
        hint = Label("Hint", d, "", 0, -220).gameObject;
        button = Pic("Button", d, 500, 120, 0, -420).gameObject;
        button.AddComponent<BoxCollider>().size = new Vector3(500, 120, 1);
        return d;
    }

    static GameObject Cam(string name, GameObject parent = null, float z = 0, bool active = true)
    {
        GameObject c = Go(name, parent, 0, 0, z, active);
        c.AddComponent<Camera>();
        c.tag = "MainCamera";
        return c;
    }

    static GameObject Solid(string name, GameObject parent, string tag, float x, float y, float z, Vector3 size)
    {
        GameObject g = Go(name, parent, x, y, z);
        g.AddComponent<BoxCollider>().size = size;
        if (tag != null) g.tag = tag;
        return g;
    }
}
