/*
 * Runs the model showcase from its plan list through the 3D view with its info box and back to 2D.
 * It then walks JumpScene and JumpToInitScene through every scene, checking the active scene and
 * the host's SceneInited count after each step. Last, it reads a location under a comma-decimal
 * locale, saving and restoring both the current culture and AndroidHost.Location in a finally
 * block. Items counts the rows of an info-box view by the children of its scroll content.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 14: the model showcase (ModelScene); job 15: scene switching and the native host bridge.
public class ModelJobTests
{
    const string Box = "Canvas3D/InfoBox";

    /// <summary>
    /// Counts the children of the named view's Viewport/Content under the 3D info box.
    /// </summary>
    static int Items(string content) { return TestEnv.Obj(Box + "/" + content + "/Viewport/Content").transform.childCount; }

    [Fact]
    public void PlanListShowsAModelWithItsInfoBoxAndBackReturnsTo2D()
    {
        TestEnv.StartIn("ModelScene");
        // The single list item is named id#model, here 6001#plan_a_3d.
        GameObject item = TestEnv.Obj("Grid/6001#plan_a_3d");
        Assert.Equal(1, TestEnv.Obj("Grid").transform.childCount);
        Assert.Equal("智能售货机", TestEnv.TextOf("6001#plan_a_3d/machinname"));
        Assert.NotNull(item.transform.Find("machinImage").GetComponent<Image>().sprite);

        // Clicking the item loads model 6001 under ModelLocation with Touch3DMode and its Animator
        // in Play, swaps the 2D camera and canvas for the 3D ones, and asks the host to hide its
        // close button and controller.
        TestEnv.Do("click 6001#plan_a_3d", "frames 30");
        GameObject model = TestEnv.Obj("ModelLocation/6001");
        Assert.NotNull(model.GetComponent<Touch3DMode>());
        Assert.Equal("Play", model.GetComponent<Animator>().CurrentState);
        Assert.True(TestEnv.Obj("Camera3D").activeSelf && TestEnv.Obj("Canvas3D").activeSelf);
        Assert.False(TestEnv.Obj("MainCamera2D").activeSelf || TestEnv.Obj("Canvas2D").activeSelf);
        Assert.True(TestEnv.Saw("host: HideCloseButton()") && TestEnv.Saw("host: HideController()"));
        // The info box starts in view at x 0, with 2 rows in View2 and 5 in View4.
        Assert.Equal(0f, TestEnv.Obj(Box).transform.localPosition.x, 2);
        Assert.Equal(2, Items("View2"));
        Assert.True(TestEnv.Obj(Box + "/Text3").GetComponent<Button>().interactable);
        Assert.Equal(5, Items("View4"));

        // The next page at the list's end: 2 more, and a short page ends paging.
        TestEnv.Do("click " + Box + "/Text4", "scroll " + Box + "/View4 0", "drag " + Box + "/View4 0 -50",
            "frames 2", "drag " + Box + "/View4 0 -50", "frames 2");
        Assert.Equal(7, Items("View4"));

        // Tapping the plane slides the box to -1080 × 0.94 = -1015.2 and shows Right.
        TestEnv.Do("tap Plane", "frames 20");
        Assert.Equal(-1080 * 0.94f, TestEnv.Obj(Box).transform.localPosition.x, 1);
        Assert.True(TestEnv.Obj(Box + "/Right").activeSelf);

        // Back destroys the model, restores the 2D camera and canvas and asks the host to show its
        // controls again.
        TestEnv.Do("click modelshowback", "frames 1");
        Assert.Equal(0, TestEnv.Obj("ModelLocation").transform.childCount);
        Assert.True(TestEnv.Obj("MainCamera2D").activeSelf && TestEnv.Obj("Canvas2D").activeSelf);
        Assert.False(TestEnv.Obj("Canvas3D").activeSelf);
        Assert.True(TestEnv.Saw("host: ShowCloseButton()") && TestEnv.Saw("host: ShowController()"));

        // A product with an empty video list: the video tab stays off and its comments still load.
        TestEnv.Do("send ScriptManager ShowModelandInfo 6002#plan_a_3d", "frames 30");
        Assert.False(TestEnv.Obj(Box + "/Text3").GetComponent<Button>().interactable);
        Assert.True(TestEnv.Saw("spuid 2002"));
    }

    [Fact]
    public void JumpSceneLoadsEachSceneWhichReportsSceneInited()
    {
        TestEnv.Start();
        TestEnv.Do("frames 30");
        // Each step pairs a ScriptManager message with the scene it should leave active.
        string[][] steps =
        {
            new[] { "JumpScene LBSScene", "LBSScene" }, new[] { "JumpScene ARScene", "ARScene" },
            new[] { "JumpScene ModelScene", "ModelScene" }, new[] { "JumpScene LBSScene", "LBSScene" },
            new[] { "JumpToInitScene", "Init" }, new[] { "JumpScene ARScene", "ARScene" },
            new[] { "JumpToInitScene", "Init" }, new[] { "JumpScene ModelScene", "ModelScene" },
            new[] { "JumpToInitScene", "Init" },
        };
        int inited = 0;
        foreach (string[] s in steps)
        {
            // Two frames give the scene time to load before the active scene is read.
            TestEnv.Do("send ScriptManager " + s[0], "frames 2");
            Assert.Equal(s[1], Player.ActiveScene);
            // SceneInited is counted only for the non-Init scenes, six of the nine steps, so the
            // count ends at 6.
            if (s[1] != "Init") inited++;
            Assert.Equal(inited, TestEnv.Count("host: SceneInited()"));
        }

        // The host's "longitude,latitude" reads the same under a comma-decimal locale.
        var culture = CultureInfo.CurrentCulture;
        string home = AndroidHost.Location; // the native app's location outlives a run: put it back
        try
        {
            // Under de-DE the dot is a group separator, so parsing "121.5" by the current culture
            // would give 1215; the location must still read 121.5 and 31.25.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            TestEnv.Do("location 121.5 31.25");
            Location loc = InterfaceCommon.GetInstance().GetLocation();
            Assert.Equal(121.5, loc.longitude);
            Assert.Equal(31.25, loc.latitude);
        }
        finally
        {
            // The culture and the location are put back even on failure, so later tests parse and
            // start as before.
            CultureInfo.CurrentCulture = culture;
            AndroidHost.Location = home;
        }
    }
}
