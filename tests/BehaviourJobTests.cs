/*
 * Attaches the scene's touch, idle-motion, info-box, animation, web and tap behaviours to fresh
 * objects and drives them with text commands to TestEnv such as frames, swipe, pinch, tap and
 * send. It then reads back transforms, component state and the host log lines. Attach creates an
 * object at a path and adds each named component, and Rot, Scale and Near read a transform and
 * compare it within a tolerance. Each test calls TestEnv.Start or StartIn first. The touch test
 * switches the platform and puts Android back in a finally block, so later tests run as on the
 * device.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WebManagerspacing;
using Xunit;

// Jobs 16-21: the behaviours a scene attaches to a model or a panel, attached from the host.
public class BehaviourJobTests
{
    /// <summary>
    /// Unity reports euler angles in the range 0 to 360, so a turn of -20° reads 340, and every
    /// expected angle here is written that way.
    /// </summary>
    static Vector3 Rot(string path) { return TestEnv.Obj(path).transform.eulerAngles; }

    /// <summary>
    /// Reads localScale.x alone, so a change to y or z only would go unseen.
    /// </summary>
    static float Scale(string path) { return TestEnv.Obj(path).transform.localScale.x; }

    /// <summary>
    /// Passes when got lies in [want - tol, want + tol]; with the default 0.05, Near(20, 20.04)
    /// passes and Near(20, 20.06) fails.
    /// </summary>
    static void Near(float want, float got, float tol = 0.05f) { Assert.InRange(got, want - tol, want + tol); }

    /// <summary>
    /// Creates the object first, then adds each component in the order given; with no components it
    /// only creates the object, as the Loading objects below use.
    /// </summary>
    static void Attach(string path, params string[] components)
    {
        TestEnv.Do("new " + path);
        foreach (string c in components) TestEnv.Do("add " + path + " " + c);
    }

    /// <summary>
    /// The expected scales fit a factor of 1 + 0.002 per pixel in each frame: 10 px gives 1.02, and
    /// the 400 px steps further down give 1.8.
    /// </summary>
    const float P50 = 1.10408f; // a 50 px pinch over 5 frames: 1.02^5

    [Fact]
    public void TouchScriptsTurnAndScaleAsEachSays()
    {
        TestEnv.Start();
        // Each script gets its own object named after it, so one swipe and one pinch reach all
        // eight at once and each result shows how that script alone reacts.
        string[] all = { "Touch2DMode", "Touch3DMode", "Touch3DSelfMode", "TouchMode", "TouchModeLimit", "Roiton", "Move", "Move2" };
        foreach (string s in all) Attach(s + "Obj", s);
        // Runs one frame before the gestures; the pinch of 50 px spread over 5 frames gives P50
        // wherever a script scales.
        TestEnv.Do("frames 1", "swipe 10 0", "pinch 50");

        // Touch2DMode and Touch3DMode stay put until SetTouchEnable true is sent to them below.
        Assert.Equal(Vector3.zero, Rot("Touch2DModeObj"));
        Assert.Equal(Vector3.zero, Rot("Touch3DModeObj"));
        Assert.Equal(1f, Scale("Touch3DModeObj"));
        Near(20, Rot("Touch3DSelfModeObj").z);
        Near(2, Rot("TouchModeObj").y);
        // 340, 350 and 355 are -20°, -10° and -5° of yaw for the same 10 px swipe, so these
        // scripts turn at different rates and in the opposite sense to Touch3DSelfMode's +20°
        // roll.
        Near(340, Rot("TouchModeLimitObj").y);
        Near(350, Rot("RoitonObj").y);
        Near(355, Rot("MoveObj").y);
        Assert.Equal(Vector3.zero, Rot("Move2Obj"));
        foreach (string s in new[] { "Touch3DSelfMode", "TouchMode", "TouchModeLimit" }) Near(P50, Scale(s + "Obj"), 0.001f);
        // Roiton ends at 1.5 rather than P50, and Move at 1.025^5 ≈ 1.131, so these two use their
        // own step rules.
        Near(1.5f, Scale("RoitonObj"), 0.001f);
        Near((float)Math.Pow(1.025, 5), Scale("MoveObj"), 0.001f);

        // UpdateAxis is sent after Touch3DMode is enabled; the vertical swipe then pitches it to
        // 340, which is -20°, while Touch2DMode only scales.
        TestEnv.Do("send Touch2DModeObj SetTouchEnable true", "send Touch3DModeObj SetTouchEnable true", "send Touch3DModeObj UpdateAxis",
            "swipe 0 -10", "pinch 50");
        Assert.Equal(Vector3.zero, Rot("Touch2DModeObj"));
        Near(P50, Scale("Touch2DModeObj"), 0.001f);
        Near(340, Rot("Touch3DModeObj").x);
        Near(P50, Scale("Touch3DModeObj"), 0.001f);
        // The release frame of one finger (one touch, mouse button 0 up) reads no second touch.
        Assert.DoesNotContain("ArgumentException: Index out of bounds.", TestEnv.Lines);
        // TouchModeLimit goes on from its pose on a new press, within ±60° yaw and ±40° pitch.
        Assert.Equal(new Vector3(20, 340, 0), Rot("TouchModeLimitObj"), new V3Near());
        // 358 is -2° of pitch from the downward swipe; after swipe 0 30 it reads 0.4, so it has
        // come back past zero to +0.4°.
        Near(358, Rot("Move2Obj").x);
        TestEnv.Do("swipe 0 30");
        Near(0.4f, Rot("Move2Obj").x);
        TestEnv.Do("swipe 100 100");
        // 320 and 300 are -40° of pitch and -60° of yaw, the two limits, reached by a 100 px swipe
        // that would go past both.
        Assert.Equal(new Vector3(320, 300, 0), Rot("TouchModeLimitObj"), new V3Near());

        // A pinch step past a bound is dropped whole (400 px a frame: ×1.8 a step; Roiton -0.6 a step).
        TestEnv.Do("pinch 2000");
        // Touch3DMode, at P50 ≈ 1.104, keeps one ×1.8 step to about 1.987 and drops the rest,
        // while TouchMode, at P50² ≈ 1.219 after the second pinch, keeps none.
        Near(P50 * 1.8f, Scale("Touch3DModeObj"), 0.001f);
        Near(P50 * P50, Scale("TouchModeObj"), 0.001f);
        // Starting Roiton at 0.8 puts every shrinking step of the reverse pinch past its bound, so
        // none is kept and the scale holds at 0.8.
        TestEnv.Obj("RoitonObj").transform.localScale = Vector3.one * 0.8f;
        TestEnv.Do("pinch -300");
        Near(0.8f, Scale("RoitonObj"), 0.001f);

        // Off the device Move turns with the mouse and scales by the wheel.
        Application.SetPlatform(RuntimePlatform.WindowsPlayer);
        // The finally block puts the platform back to Android even when an assertion fails,
        // because the other tests expect the device path.
        try
        {
            float y = Rot("MoveObj").y, s = Scale("MoveObj");
            TestEnv.Do("swipe 10 0");
            // A 10 px mouse move turns Move by -5° of yaw, the same rate as the touch swipe above.
            Near(y - 5, Rot("MoveObj").y);
            // One frame of wheel 0.1 adds 0.1025 = 0.1 × 1.025 to the scale, added to the current
            // value rather than multiplied.
            Input.SetAxis("Mouse ScrollWheel", 0.1f);
            TestEnv.Do("frames 1");
            Near(s + 0.1025f, Scale("MoveObj"), 0.001f);
        }
        finally { Application.SetPlatform(RuntimePlatform.Android); }
    }

    /// <summary>
    /// Lets Assert.Equal accept two vectors that lie within a distance of 0.05 of each other.
    /// </summary>
    sealed class V3Near : IEqualityComparer<Vector3>
    {
        public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.05f; }
        /// <summary>
        /// Every vector hashes to 0, so a hash lookup always falls through to Equals and the
        /// tolerance decides; hashing by value would split vectors that are nearly equal.
        /// </summary>
        public int GetHashCode(Vector3 v) { return 0; }
    }

    [Fact]
    public void IdleMotionSpinsTurnsBetweenStartAndStopAndSweeps()
    {
        TestEnv.Start();
        Attach("Spin", "Automaticrotation");
        Attach("Loading");
        Attach("Loading/Circle");
        Attach("Loading/CircleBg");
        TestEnv.Do("add Loading CircleAnim");
        Attach("Sweep", "Image", "LoadingTests");
        List<float> sweep = new List<float>();
        // One sample per frame, 242 in all, so sweep[i] holds the z angle after i + 1 frames.
        for (int i = 0; i < 242; i++)
        {
            TestEnv.Do("frames 1");
            sweep.Add(Rot("Sweep").z);
        }
        // 242 frames at 40/30° a frame is about 322.7°, read back as y within 0.1.
        Near(242 * 40 / 30f, Rot("Spin").y, 0.1f); // 40° a second at 30 frames a second
        // The circle has not turned yet, because CircleAnim waits for StartAnim.
        Assert.Equal(Vector3.zero, Rot("Loading/Circle"));
        // The samples fit 3° a frame: index 59 reads 177 and index 120 completes a turn; index 121
        // reads 357, which is -3°, so the next turn runs the other way, and index 241 is going
        // forward again at 3°.
        Near(177, sweep[59]);
        Near(0, sweep[120] % 360);
        Near(357, sweep[121]);
        Near(0, sweep[240]);
        Near(3, sweep[241]);

        TestEnv.Do("send Loading StartAnim", "frames 45");
        // After StartAnim the circle reaches 180° in 45 frames; after StopAnim and 30 more frames
        // it still reads 180, so stopping holds the angle rather than resetting it.
        Near(180, Rot("Loading/Circle").z);
        TestEnv.Do("send Loading StopAnim", "frames 30");
        Near(180, Rot("Loading/Circle").z);
    }

    [Fact]
    public void ShowInfoBoxShowsAndHidesItsBoxes()
    {
        TestEnv.Start();
        Attach("Box", "Animator");
        Attach("Box3D");
        Attach("Box3DCam", "Camera");
        Attach("Panel", "ShowInfoBox");
        // Close hides Box; ShowInfo then shows it and sets the Animator's isPlay flag, and
        // Close3dBox hides both the 3D box and its camera.
        TestEnv.Do("frames 1", "send Panel Close");
        Assert.False(TestEnv.Obj("Box").activeSelf);
        TestEnv.Do("send Panel ShowInfo");
        Assert.True(TestEnv.Obj("Box").activeSelf);
        Assert.True(TestEnv.Obj("Box").GetComponent<Animator>().GetBool("isPlay"));
        TestEnv.Do("send Panel Close3dBox");
        Assert.False(TestEnv.Obj("Box3D").activeSelf);
        Assert.False(TestEnv.Obj("Box3DCam").activeSelf);
    }

    [Fact]
    public void PlayAnimationPlaysOneNameDownToGrandchildren()
    {
        TestEnv.Start();
        Attach("Anim", "Animator");
        Attach("Anim/C1", "Animator");
        Attach("Anim/C1/G1", "Animator");
        Attach("Anim/C1/G1/GG", "Animator");
        // C2 has no Animator but its child G2 has one, and GG sits one level below the
        // grandchildren.
        Attach("Anim/C2");
        Attach("Anim/C2/G2", "Animator");
        Attach("Plain");
        Attach("Plain/C", "Animator");
        // "a#b" offers two names; one of them is played, and that same name must appear on every
        // Animator reached.
        AnimationUtils.PlayAnimation(TestEnv.Obj("Anim").transform, "a#b");
        AnimationUtils.PlayAnimation(TestEnv.Obj("Plain").transform, "a#b");

        string played = TestEnv.Obj("Anim").GetComponent<Animator>().CurrentState;
        Assert.Contains(played, new[] { "a", "b" });
        foreach (string p in new[] { "Anim/C1", "Anim/C1/G1", "Anim/C2/G2" })
            Assert.Equal(played, TestEnv.Obj(p).GetComponent<Animator>().CurrentState);
        // The great-grandchild is not reached, and Plain, with no Animator of its own, passes
        // nothing on to its child.
        Assert.Null(TestEnv.Obj("Anim/C1/G1/GG").GetComponent<Animator>().CurrentState);
        Assert.Null(TestEnv.Obj("Plain/C").GetComponent<Animator>().CurrentState);
    }

    [Fact]
    public void WebManagerGetsPostsAndReadsAStockList()
    {
        TestEnv.Start();
        Attach("Web", "WebManager");
        // The server address comes from APP_SERVER_URL; if that variable is unset, the
        // concatenation leaves only "/lua/system".
        string url = Environment.GetEnvironmentVariable("APP_SERVER_URL") + "/lua/system";
        WebManager web = TestEnv.Obj("Web").GetComponent<WebManager>();
        TestEnv.Do("send Web WebGetData " + url);
        // The request is still in flight right after the send; one frame later the flag is set and
        // m_info holds the response body.
        Assert.False(web._webRequestFinish);
        TestEnv.Do("frames 1");
        Assert.True(web._webRequestFinish);
        Assert.Contains("\"success\":true", web.m_info);

        // m_info is cleared so that the next assertion reads the POST's own response.
        web.m_info = null;
        web.webPostData(url, "a=1");
        Assert.False(web._webRequestFinish);
        TestEnv.Do("frames 1");
        Assert.True(web._webRequestFinish);
        Assert.Contains("\"success\":true", web.m_info);

        // A failed GET or POST leaves its error in m_info and is not flagged finished.
        TestEnv.Do("send Web WebGetData " + url + "x", "frames 2");
        // The flag, true after the POST above, reads false again, so starting a request clears it
        // and only a success sets it.
        Assert.False(web._webRequestFinish);
        Assert.Equal("404 Not Found", web.m_info);
        web.webPostData(url + "x", "a=1");
        TestEnv.Do("frames 2");
        Assert.False(web._webRequestFinish);
        Assert.Equal("404 Not Found", web.m_info);

        // The string begins with '#' before the JSON array; the second object's number and null
        // come back as null fields rather than as text.
        List<FetSku> skus = web.getJsonToList("#[{\"skuIcon\":\"a.png\",\"skuCount\":\"20\"},{\"skuIcon\":5,\"skuCount\":null}]");
        Assert.Equal(2, skus.Count);
        Assert.Equal("a.png", skus[0].skuIcon);
        Assert.Equal("20", skus[0].skuCount);
        Assert.Null(skus[1].skuIcon);
        Assert.Null(skus[1].skuCount);
    }

    [Fact]
    public void TapOnAColliderAsksTheNativeDialog()
    {
        TestEnv.StartIn("ARScene");
        Attach("Clicker", "OnclickScript");
        Attach("CenterPoint/Hit", "BoxCollider");
        // A tap on TopPoint, which has no collider, must not ask the host; the tap on the
        // BoxCollider under CenterPoint asks exactly once.
        TestEnv.Do("frames 1", "tap TopPoint");
        Assert.False(TestEnv.Saw("host: ShowDialog(shushushus)"));
        TestEnv.Do("tap CenterPoint/Hit");
        Assert.Equal(1, TestEnv.Count("host: ShowDialog(shushushus)"));
    }
}
