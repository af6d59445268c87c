// The AR scan screen (ARScene): EasyAR with its tracker and image targets, the render camera, the
// canvas objects, and ScriptManager with the AR scripts wired as in the inspector.
using EasyAR;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The info box of the AR and model screens: InfoBox/{Left, Right, Text1-4, View1-4}, hidden.
    sealed class Box
    {
        /// <summary>
        /// Handles kept from building the info box, so AR() and Model() can wire the same objects
        /// into their scripts' inspector fields.
        /// </summary>
        public GameObject Root, Left, Right, VideoPlay;
        /// <summary>
        /// Index i holds Text(i+1) and View(i+1), so each array has four entries.
        /// </summary>
        public GameObject[] Texts = new GameObject[4], Views = new GameObject[4];
        public Scrollbar Bar;
        public MediaPlayer Media;
    }

    /// <summary>
    /// Builds the info box hidden: the root, Left and Right start inactive, while the tabs and
    /// View1 stay active under the inactive root.
    /// </summary>
    static Box InfoBox(GameObject canvas)
    {
        Box b = new Box();
        // Centred at y -510 with height 900, the box spans -960 to -60, so its bottom edge is the
        // canvas's bottom edge (half of 1920).
        b.Root = Pic("InfoBox", canvas, 1125, 900, 0, -510, false).gameObject;
        b.Left = Btn("Left", b.Root, 80, 200, 500, 0, null, false);
        b.Right = Btn("Right", b.Root, 80, 200, 590, 0, null, false);
        string[] names = { "设计参数", "产品亮点", "视频", "评论" };
        // Tabs sit 280 apart from x -420, giving x -420, -140, 140 and 420.
        for (int i = 0; i < 4; i++) b.Texts[i] = Tab("Text" + (i + 1), b.Root, names[i], -420 + 280 * i, 380);
        b.Views[0] = View("View1", b.Root);
        b.Views[1] = View("View2", b.Root, false);
        // View3 is a plain UI object rather than a scroll view; it stays active but is shrunk to a
        // thousandth in x and y, so its video objects are active while drawn at almost no size.
        b.Views[2] = Ui("View3", b.Root, 1125, 700, 0, -60);
        b.Views[2].transform.localScale = new Vector3(0.001f, 0.001f, 1);
        // The out arguments fill the Box's own fields directly.
        Video(b.Views[2], out b.Media, out b.VideoPlay);
        b.Views[3] = View("View4", b.Root, false);
        // The only Scrollbar is under View4, with value 1 as Bar sets it.
        b.Bar = Bar(b.Views[3]);
        return b;
    }

    // An image target named by its article id, 10 units in front of the camera (x = 0 is the screen
    // centre), with one content child: "Model" (tag model, Animator, a "Reel" child) or "Video".
    static void Target(string id, float x, bool video)
    {
        // With no parent, the target's world position is (x, 0, 10), at the same depth as TopPoint
        // and CenterPoint.
        GameObject t = Go(id, null, x, 0, 10);
        t.AddComponent<EasyImageTargetBehaviour>();
        if (video)
        {
            // A video target gets only the "Video" child; the early return keeps it from also
            // getting a Model.
            Solid("Video", t, "video", 0, 0, 0, new Vector3(1.6f, 0.9f, 0.1f)).AddComponent<VideoPlayerBehaviour>();
            return;
        }
        GameObject m = Solid("Model", t, "model", 0, 0, 0, Vector3.one);
        m.AddComponent<Animator>();
        // Reel sits 0.2 above the model's origin with a half-size collider and its own Animator.
        Solid("Reel", m, null, 0, 0.2f, 0, new Vector3(0.5f, 0.5f, 0.5f)).AddComponent<Animator>();
    }

    static void AR()
    {
        GameObject easyAR = Go("EasyAR_Startup");
        easyAR.AddComponent<EasyARBehaviour>();
        GameObject augmenter = Go("Augmenter", easyAR);
        augmenter.AddComponent<AugmenterBehaviour>();
        // Cam tags RenderCamera "MainCamera" and it is the only camera this scene builds, so
        // Camera.main, which Host.Tap projects through, is this one.
        GameObject renderCamera = Cam("RenderCamera", augmenter);
        Go("ImageTracker", easyAR).AddComponent<ImageTrackerBehaviour>();
        Target("1001", 0, false);
        Target("1002", 0, true);
        // Targets 1001 and 1002 share x 0; 1003 sits at x 4.
        Target("1003", 4, false); // off the scan square
        GameObject top = Go("TopPoint", null, 0, 2.5f, 10), centre = Go("CenterPoint", null, 0, 0, 10);
        GameObject p1 = Go("ParticleEffectOne", null, -1, 0, 10, false), p2 = Go("ParticleEffectTwo", null, 1, 0, 10, false);
        GameObject plane = Go("Plane", null, 0, 0, 15, false);

        // The Reset handler below captures this variable, not its value, so a click reads the
        // ButtonOperation assigned further down.
        ButtonOperation ops = null;
        GameObject canvas = Canvas("Canvas", null, new Vector3(0, 0, 100));
        GameObject circleBg = Pic("CircleBg", canvas, 1125, 2001).gameObject;
        GameObject circle = Pic("Circle", circleBg, 729, 729).gameObject, inner = Pic("CircleInner", circleBg, 600, 600).gameObject;
        Box box = InfoBox(canvas);
        GameObject op = Btn("OperationButton", canvas, 400, 140, 300, -860, null, false); // wired by InitPrizeDialog
        Label("Text", op, "", 0, 0, 400, 140);
        GameObject reset = Btn("Reset", canvas, 140, 140, -440, 860, () => ops.HideObject(), false);
        GameObject prompt = Prompt(canvas); // its button is wired by InitPrizeDialog
        GameObject prize = Prize(canvas, out GameObject pImage, out GameObject pName, out GameObject pHint, out GameObject pButton);

        GameObject sm = Go("ScriptManager");
        PublicObject pu = sm.AddComponent<PublicObject>();
        pu.TopPoint = top; pu.CenterPoint = centre; pu.Augmenter = augmenter; pu.RenderCamera = renderCamera;
        pu.Reset = reset; pu.OperationButton = op; pu.PromptBox = prompt; pu.ParticleEffectOne = p1; pu.ParticleEffectTwo = p2;
        InitCircle ic = sm.AddComponent<InitCircle>();
        ic.Canvas = canvas; ic.CircleBg = circleBg; ic.Circle = circle; ic.CircleInner = inner;
        InitInfoBox ib = sm.AddComponent<InitInfoBox>();
        // InitInfoBox and InitPrizeDialog both get the Camera component of RenderCamera, the same
        // camera PublicObject holds as a GameObject.
        ib.RenderCamera = renderCamera.GetComponent<Camera>(); ib.TopPoint = top; ib.CenterPoint = centre; ib.Canvas = canvas;
        ib.InfoBox = box.Root; ib.Left = box.Left; ib.Right = box.Right;
        ib.Text1 = box.Texts[0]; ib.Text2 = box.Texts[1]; ib.Text3 = box.Texts[2]; ib.Text4 = box.Texts[3];
        ib.View1 = box.Views[0]; ib.View2 = box.Views[1]; ib.View3 = box.Views[2]; ib.View4 = box.Views[3];
        ib.Scrollbar = box.Bar; ib.MediaPlayer = box.Media; ib.VideoPlay = box.VideoPlay;
        sm.AddComponent<CheckARFoundObject>();
        sm.AddComponent<ArFirstOpen>();
        sm.AddComponent<ButtonOnclick>();
        ops = sm.AddComponent<ButtonOperation>();
        InitPrizeDialog pd = sm.AddComponent<InitPrizeDialog>();
        pd.Camera = renderCamera.GetComponent<Camera>(); pd.Canvas = canvas; pd.Plane = plane; pd.PrizeDialog = prize;
        pd.Image = pImage; pd.Name = pName; pd.Hint = pHint; pd.Button = pButton;
        // These scripts get no inspector fields here.
        sm.AddComponent<InitDynamic>();
        sm.AddComponent<InitBarcodeScanner>();
        sm.AddComponent<InterfaceAr>();
    }
}
