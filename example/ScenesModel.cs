// The model showcase (ModelScene): the 2D plan list (camera, canvas, grid) and the 3D view (camera,
// canvas with the info box and back buttons, ModelLocation, "Plane"), ScriptManager and ScriptManage.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the 2D list active and the 3D view inactive, both with cameras at z -10.
    /// </summary>
    static void Model()
    {
        GameObject cam2d = Cam("MainCamera2D", null, -10);
        // At z 90 the canvas is 100 units in front of the camera at z -10, the distance
        // CanvasScale assumes; Canvas3D repeats this.
        GameObject canvas2d = Canvas("Canvas2D", null, new Vector3(0, 0, 90));
        GameObject background = Pic("background", canvas2d, 1080, 1920).gameObject;
        GameObject title = Label("Title", canvas2d, "", 0, 860).gameObject;
        GameObject mask = Ui("GridLayoutMask", canvas2d, 1000, 1600, 0, -100);
        GameObject grid = Ui("Grid", mask, 1000, 1600);
        grid.AddComponent<GridLayoutGroup>();
        GameObject loading = Pic("Loading", canvas2d, 200, 200, 0, 0, false).gameObject;

        // Cam tags both cameras "MainCamera"; at load only the 2D one is active.
        GameObject cam3d = Cam("Camera3D", null, -10, false);
        GameObject canvas3d = Canvas("Canvas3D", null, new Vector3(0, 0, 90), false);
        Box box = InfoBox(canvas3d);
        // The back button starts inactive; Plan is an active Image without a Button.
        GameObject back = Pic("modelshowback", canvas3d, 140, 140, -440, 860, false).gameObject;
        GameObject plan = Pic("Plan", canvas3d, 140, 140, 440, 860).gameObject;
        GameObject location = Go("ModelLocation");
        Solid("Plane", null, null, 0, -3, 0, new Vector3(20, 0.01f, 20)); // the floor; a tap on it slides the box out
        // TopPoint sits 2 above CenterPoint at the world origin, with no camera parent as in the
        // other scenes.
        GameObject top = Go("TopPoint", null, 0, 2, 0), centre = Go("CenterPoint");

        GameObject sm = Go("ScriptManager");
        InitModel im = sm.AddComponent<InitModel>();
        im.gridlayoutgroup = grid; im.GridLayoutMask = mask; im.Title = title; im.background = background;
        im.ModelLocation = location; im.Canvas3D = canvas3d; im.Camera3D = cam3d; im.MainCamera2D = cam2d;
        // ModelCamera3D is the Camera component of the same object wired as Camera3D.
        im.Canvas2D = canvas2d; im.ModelCamera3D = cam3d.GetComponent<Camera>(); im.Loading = loading;
        im.modelshowback = back; im.Plan = plan;
        sm.AddComponent<InterfaceModel>();

        // The info box script lives on its own object, "ScriptManage", and unlike ARScene's
        // InitInfoBox gets no RenderCamera.
        InitModelShowInfoBox ii = Go("ScriptManage").AddComponent<InitModelShowInfoBox>();
        ii.TopPoint = top; ii.CenterPoint = centre; ii.Canvas = canvas3d;
        ii.InfoBox = box.Root; ii.Left = box.Left; ii.Right = box.Right;
        ii.Text1 = box.Texts[0]; ii.Text2 = box.Texts[1]; ii.Text3 = box.Texts[2]; ii.Text4 = box.Texts[3];
        ii.View1 = box.Views[0]; ii.View2 = box.Views[1]; ii.View3 = box.Views[2]; ii.View4 = box.Views[3];
        ii.Scrollbar = box.Bar; ii.MediaPlayer = box.Media; ii.VideoPlay = box.VideoPlay;
    }
}
