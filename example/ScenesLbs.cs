// The location view (LBSScene): the gyro camera with its canvas (info box, prompt, claim, close and
// navigation buttons, prize dialog, venue panel), the radar's overlay canvas, the items' root, ScriptManager.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // InfoBox/{Left, Right, TabA/TextA1-4, TabB/TextB1-3, TabC/TextC1, View1-5}, hidden.
    static void LbsInfoBox(GameObject canvas)
    {
        GameObject box = Pic("InfoBox", canvas, 1125, 900, 0, -510, false).gameObject;
        Btn("Left", box, 80, 200, 500, 0, null, false);
        Btn("Right", box, 80, 200, 590, 0, null, false);
        string[][] tabs = { new[] { "设计参数", "产品亮点", "视频", "评论" }, new[] { "机器信息", "商品", "评论" }, new[] { "设计参数" } };
        for (int t = 0; t < 3; t++)
        {
            string n = "ABC".Substring(t, 1);
            GameObject tab = Ui("Tab" + n, box, 1125, 80, 0, 380, t == 0);
            for (int i = 0; i < tabs[t].Length; i++) Tab("Text" + n + (i + 1), tab, tabs[t][i], -420 + 280 * i, 0);
        }
        View("View1", box);
        View("View2", box, false);
        GameObject v3 = Ui("View3", box, 1125, 700, 0, -60);
        v3.transform.localScale = new Vector3(0.001f, 0.001f, 1);
        Video(v3, out _, out _);
        Bar(View("View4", box, false));
        View("View5", box, false);
    }

    // The SKU cell template of the venue grid (GridHeightAutoController.item): a prefab, outside any canvas.
    static GameObject SkuItem()
    {
        GameObject item = Ui("SkuItem", null, 300, 300);
        Pic("SkuIcon", item, 200, 200, 0, 40);
        Label("ResName", item, "", 0, -80, 300, 50);
        Label("Count", item, "", 80, -120, 140, 40);
        Label("ResNobTxt", item, "库存", -60, -120, 140, 40);
        Pic("NobRes", item, 40, 40, 130, -120, false);
        Label("NotRes", item, "无货", 0, -120, 300, 40).gameObject.SetActive(false);
        return item;
    }

    static void Lbs()
    {
        GameObject camera = Cam("Camera");
        camera.AddComponent<IphoneGyro>();
        GameObject centre = Go("CenterPoint", camera, 0, 0, 10), top = Go("TopPoint", camera, 0, 2.5f, 10);
        GameObject p1 = Go("Particle1", camera, -1, 0, 10, false), p2 = Go("Particle2", camera, 1, 0, 10, false);
        GameObject plane = Go("Plane", camera, 0, 0, 15, false);
        GameObject items = Ui("Items", null, 1080, 1920); // where the nearby items are placed

        LBSInit lbs = null;
        GameObject canvas = Canvas("Canvas", camera, new Vector3(0, 0, 100));
        // The radar is on a screen-space-overlay canvas (scale 1, a unit a pixel), so the dots LBSInit
        // copies from `point` and parents to `plane` (keeping their world scale) stay dot-sized.
        // The radar's picture is the Radar object itself (LBSInit.Radar and LbsPublicObject.RadarImage).
        GameObject radar = Pic("Radar", Ui("RadarCanvas", null, 1080, 1920, 540, 960), 300, 300, -360, 760).gameObject;
        GameObject dots = Ui("plane", radar, 300, 300);
        GameObject point = Pic("point", radar, 10, 10).gameObject; // the user's dot, copied for each item
        LbsInfoBox(canvas);
        GameObject prompt = Prompt(canvas, () => lbs.ClosePromptBox());
        GameObject op = Btn("OperationButton", canvas, 400, 140, 300, -860, () => lbs.GetQunaTest(), false);
        Label("Text", op, "", 0, 0, 400, 140);
        GameObject close = Btn("CloseButton", canvas, 140, 140, 440, 860, () => lbs.CloseModel(), false);
        GameObject nav = Ui("NavigationLayout", canvas, 1080, 200, 0, -860, false);
        Btn("Navigation", nav, 400, 140, 0, 0, () => lbs.Navigation());
        GameObject prize = Prize(canvas, out GameObject pImage, out GameObject pName, out GameObject pHint, out GameObject pButton);

        GameObject fet = Ui("FetPanel", canvas, 1000, 800, 0, 200);
        Pic("FetIcon", fet, 200, 200, -350, 250);
        Label("FetName", fet, "", 100, 300);
        Label("FetAddr", fet, "", 100, 200);
        GameObject template = SkuItem();
        GameObject grid = Ui("Grid", fet, 900, 300, 0, -150);
        grid.AddComponent<GridLayoutGroup>();
        grid.AddComponent<GridHeightAutoController>().item = template;
        fet.AddComponent<FetInfoScript>();

        GameObject sm = Go("ScriptManager");
        lbs = sm.AddComponent<LBSInit>();
        lbs.canvas = items; lbs.camera = camera.GetComponent<Camera>(); lbs.plane = dots; lbs.point = point;
        lbs.Radar = radar; lbs.CenterPiont = centre; lbs.NavigationLayout = nav; lbs.Plane = plane;
        lbs.PrizeDialog = prize; lbs.Image = pImage; lbs.Name = pName; lbs.Hint = pHint; lbs.Button = pButton;
        LbsPublicObject lp = sm.AddComponent<LbsPublicObject>();
        lp.PromptBox = prompt; lp.OperationButton = op; lp.CloseButton = close; lp.RadarImage = radar;
        lp.particle_1 = p1; lp.particle_2 = p2;
        InitLbsInfoBox li = sm.AddComponent<InitLbsInfoBox>();
        li.RenderCamera = camera.GetComponent<Camera>(); li.TopPoint = top; li.CenterPoint = centre; li.Canvas = canvas;
        sm.AddComponent<InterfaceLbs>();
        Go("LbsButtonOnclick").AddComponent<LbsButtonOnclick>();
    }
}
