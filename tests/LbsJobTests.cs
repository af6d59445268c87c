/*
 * Checks the location scene LBSScene end to end. Items are placed and scaled from their distance,
 * rebuilt after a move and refetched on a timer, and the camera follows the gyro. Tapping an item
 * opens its info box, and claiming leads to a prize, a refusal or nothing. A far item offers
 * navigation, and a venue scan fills a product grid. The helpers turn the camera toward an item
 * with a gyro command (Face), tap it (Open), claim it (Claim), and read rows and sprites. The
 * class saves the native app's location when each test instance is built and restores it in
 * Dispose.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 9-13: the location view (scene LBSScene).
public class LbsJobTests : IDisposable
{
    /// <summary>
    /// Paths under the scene's canvas: Box prefixes the info box's views and tabs, and Prompt is
    /// the refusal prompt.
    /// </summary>
    const string Box = "Canvas/InfoBox/", Prompt = "Canvas/PromptBox";
    /// <summary>
    /// Numbers are parsed and printed with the invariant culture, so a comma-decimal locale on the
    /// test machine cannot change the item names or the gyro commands.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so each test records
    /// the location at its start and Dispose restores it even after a failure.
    /// </summary>
    readonly string home = AndroidHost.Location; // the native app's location outlives a run: put it back

    public void Dispose() { AndroidHost.Location = home; }

    // LBSScene opened at the native app's location LON LAT.
    static void At(string lonLat)
    {
        TestEnv.Start();
        TestEnv.Do("frames 30", "location " + lonLat, "send ScriptManager JumpScene LBSScene", "frames 30");
    }

    /// <summary>
    /// Item names are '#'-separated with the id in field 2, as in 1#lbs_model#4001; returns null
    /// when no child has that id, so Face and Open need an id that is present.
    /// </summary>
    static GameObject Item(string id)
    {
        foreach (Transform t in TestEnv.Obj("Items").transform)
            if (t.name.Split('#')[2] == id) return t.gameObject;
        return null;
    }

    // The phone held upright, turned to face the item (IphoneGyro's attitude for that heading).
    static string Face(string id)
    {
        Vector3 p = Item(id).transform.position;
        // h is half the item's heading from +z toward +x, and r = √0.5, giving the quaternion (r
        // cos h, -r sin h, -r sin h, r cos h). An item straight ahead on +z gives h = 0 and "gyro
        // 0.7071 0 0 0.7071"; one due east gives h = π/4 and "gyro 0.5 -0.5 -0.5 0.5".
        double h = Math.Atan2(p.x, p.z) / 2, r = Math.Sqrt(0.5);
        return string.Format(Inv, "gyro {0} {1} {1} {0}", r * Math.Cos(h), -r * Math.Sin(h));
    }

    /// <summary>
    /// Turns the camera to the item first, then taps it by its full name under Items and waits 30
    /// frames before anything is read.
    /// </summary>
    static void Open(string id) { TestEnv.Do(Face(id), "tap Items/" + Item(id).name, "frames 30"); }

    /// <summary>
    /// Claims through the operation button and waits 40 frames for the dialog or prompt that
    /// follows.
    /// </summary>
    static void Claim() { TestEnv.Do("click Canvas/OperationButton", "frames 40"); }

    /// <summary>
    /// Uses activeInHierarchy, so an object counts as off when any of its parents is off.
    /// </summary>
    static bool On(string path) { return TestEnv.Obj(path).activeInHierarchy; }

    /// <summary>
    /// Row i is the Text on the i-th child of the view's scroll content, and Rows counts those
    /// children.
    /// </summary>
    static string Row(string view, int i) { return TestEnv.Obj(Box + view + "/Viewport/Content").transform.GetChild(i).GetComponent<Text>().text; }

    static int Rows(string view) { return TestEnv.Obj(Box + view + "/Viewport/Content").transform.childCount; }

    /// <summary>
    /// Returns null when the Image has no sprite, so a NotNull check proves that a sprite was set.
    /// </summary>
    static string Sprite(string path) { return TestEnv.Obj(path).GetComponent<Image>().sprite?.name; }

    [Fact]
    public void Job9_ItemsPlacedByOffsetAndDistanceRebuiltOnMoveAndRefreshCameraFollowsGyro()
    {
        TestEnv.StartIn("LBSScene");
        Assert.Equal(4, TestEnv.Obj("Items").transform.childCount);
        // Name fields: 0 a leading number, 1 the model name, 2 the id, 3 the distance in metres, 4
        // "3d" or "2d", 5 the id sent in the navigation Record, 6 the scale, 7 the coordinates
        // passed to Navigation.
        string[] m = Item("4001").name.Split('#');
        Assert.Equal("1 lbs_model 4001 3d 5001", string.Join(" ", m[0], m[1], m[2], m[4], m[5]));
        float dist = float.Parse(m[3], Inv), scale = float.Parse(m[6], Inv);
        Assert.InRange(dist, 27, 29);
        // The scale falls from 4 at 0 m to 0.64 at 1000 m; at 28 m it is (1.2 × 972/1000 + 0.8)² =
        // 1.9664² ≈ 3.867.
        Assert.Equal(Mathf.Pow(1.2f * (1000 - dist) / 1000 + 0.8f, 2), scale, 4);
        Transform model = Item("4001").transform; // offset (21 m E, 18 m N) times 2
        Assert.True(Vector3.Distance(new Vector3(41.5f, 0, 36), model.position) < 1.5f);
        // A model's localScale is 4.5 × scale, about 17.4 at 28 m, while the picture below uses 5
        // × scale.
        Assert.Equal(0.05f * scale * 90, model.localScale.x, 3);
        Assert.NotNull(model.Find("Reel"));
        string[] q = Item("4002").name.Split('#');
        Assert.Equal("2 lbs_pic 4002 2d", string.Join(" ", q[0], q[1], q[2], q[4]));
        Assert.Equal(float.Parse(q[6], Inv) * 5, Item("4002").transform.localScale.x, 3);
        // The 2D item is given a texture 8 pixels wide.
        Assert.Equal(8, Item("4002").GetComponent<Renderer>().material.mainTexture.width);
        // Each item has one radar dot, each at unit scale.
        Transform dots = TestEnv.Obj("Radar/plane").transform;
        Assert.Equal(4, dots.childCount);
        Assert.Equal(Vector3.one, dots.GetChild(0).localScale);
        Assert.NotNull(Sprite("Canvas/OperationButton")); // job 7 here: the "04-01" icon

        // Counts list requests by their log lines.
        int Lists() => TestEnv.Lines.Count(l => l.StartsWith("LbsList"));
        TestEnv.Do("location 121.470926 31.196298", "frames 61"); // 28 m: short of moveLimit
        Assert.Equal(1, Lists());
        TestEnv.Do("location 121.471626 31.196298", "frames 61"); // 95 m
        Assert.Equal(2, Lists());
        // After the move, the items and dots are rebuilt rather than added to: there are still
        // four of each, and 4001 is now 75 to 81 m away at x ≈ -157.
        Assert.Equal(4, TestEnv.Obj("Items").transform.childCount);
        Assert.Equal(4, dots.childCount);
        Assert.InRange(float.Parse(Item("4001").name.Split('#')[3], Inv), 75, 81);
        Assert.InRange(Item("4001").transform.position.x, -160, -155);
        // 905 frames with no move bring a third list, so the list is also refetched on a timer.
        TestEnv.Do("frames 905");
        Assert.Equal(3, Lists());

        TestEnv.Do(Face("4001"));
        Vector3 towards = (Item("4001").transform.position - TestEnv.Obj("Camera").transform.position).normalized;
        // A dot product above 0.999 puts the item within about 2.6° of the camera's forward
        // direction.
        Assert.True(Vector3.Dot(TestEnv.Obj("Camera").transform.forward, towards) > 0.999f);
    }

    [Fact]
    public void Job10_TapShowsTheItemAloneWithItsInfoByTypeAndReach()
    {
        At("121.4701 31.1958"); // 4002 55 m, 4003 56 m, 4001 103 m
        Open("4002");
        // Opening logs a Record with code 13605 and the item's id.
        Assert.True(TestEnv.Saw("host: Record(13605, , 4002, , )"));
        GameObject it = Item("4002");
        // The opened item is retagged LockObject, given the touch script for its type and moved to
        // TopPoint, while the other items and the radar are hidden.
        Assert.Equal("LockObject", it.tag);
        Assert.NotNull(it.GetComponent<Touch2DMode>());
        Assert.Equal(TestEnv.Obj("Camera/TopPoint").transform.position, it.transform.position);
        Assert.False(Item("4001").activeSelf || Item("4003").activeSelf || On("Radar"));
        Assert.Equal("名称：徐家汇自助售货机", Row("View1", 0));
        Assert.Equal("地址：上海市徐汇区肇嘉浜路1111号", Row("View1", 3));
        Transform skus = TestEnv.Obj(Box + "View5/Viewport/Content").transform;
        // The first three products show their stock as text, and the fourth shows its None marker
        // instead.
        Assert.Equal(new[] { "充足", "少量", "3件" }, Enumerable.Range(0, 3).Select(i => skus.GetChild(i).Find("CountBg/Count").GetComponent<Text>().text));
        Assert.True(skus.GetChild(3).Find("None").gameObject.activeSelf);
        Assert.Equal(2, Rows("View4"));
        Assert.True(TestEnv.Obj(Box + "TabB/TextB3").GetComponent<Button>().interactable);
        // The machine, at 55 m, shows neither the claim button nor the navigation bar.
        Assert.False(On("Canvas/OperationButton") || On("Canvas/NavigationLayout"));
        Quaternion cam = TestEnv.Obj("Camera").transform.rotation;
        TestEnv.Do("gyro 0 0 0 1"); // the gyro is closed
        // A new attitude leaves the camera where it was while an item is open.
        Assert.Equal(cam, TestEnv.Obj("Camera").transform.rotation);
        // The 35 frames let the close finish before the next item is opened.
        TestEnv.Do("click Canvas/CloseButton", "frames 35");

        Open("4001");
        Assert.NotNull(Item("4001").GetComponent<Touch3DMode>());
        // The 3D item takes the camera's rotation.
        Assert.Equal(TestEnv.Obj("Camera").transform.rotation, Item("4001").transform.rotation);
        Assert.Equal("品牌：小熊", Row("View1", 0));
        Assert.Equal("亮点：一键萃取", Row("View2", 0));
        Assert.True(TestEnv.Obj(Box + "TabA/TextA3").GetComponent<Button>().interactable);
        // The claim button's text carries the remaining count, 1 here.
        Assert.Equal("当前剩余可参与<color=#FF0063>1</color>次", TestEnv.TextOf("Canvas/OperationButton/Text"));
        Assert.Equal(5, Rows("View4"));
        // The comments start at 5 rows; scrolling to the end and dragging twice asks for more
        // pages. The first brings 2 and, being short, ends paging, so the second drag adds nothing
        // and 7 rows remain.
        TestEnv.Do("click " + Box + "TabA/TextA4", "scroll " + Box + "View4 0", "drag " + Box + "View4 0 0", "frames 2", "drag " + Box + "View4 0 0", "frames 2");
        Assert.Equal(7, Rows("View4"));
        // At 103 m, 4001 is beyond claiming reach: the navigation bar shows and the claim button
        // does not.
        Assert.True(On("Canvas/NavigationLayout"));
        Assert.False(On("Canvas/OperationButton"));
        TestEnv.Do("click Canvas/CloseButton", "frames 35");

        Open("4003");
        // The park uses TabC in place of TabA and, at 56 m, offers the claim button.
        Assert.True(On(Box + "TabC") && !On(Box + "TabA"));
        Assert.Equal(new[] { "名称：徐家汇公园", "开放时间：全天" }, new[] { Row("View1", 0), Row("View1", 1) });
        Assert.True(On("Canvas/OperationButton"));
        TestEnv.Do("click Canvas/CloseButton", "frames 35");

        Open("4002"); // a machine after the product's short last comment page
        // Two rows and an interactable tab show that 4002's comments start afresh, not from the
        // paging state 4001 left behind.
        Assert.Equal(2, Rows("View4"));
        Assert.True(TestEnv.Obj(Box + "TabB/TextB3").GetComponent<Button>().interactable);
    }

    [Fact]
    public void Job10_11_LostNetworkLeavesPagingAndClaimingToRetry()
    {
        TestEnv.StartIn("LBSScene");
        Open("4001");
        // From here on, every server call fails.
        TestEnv.StopServer();
        TestEnv.Do("click " + Box + "TabA/TextA4", "scroll " + Box + "View4 0", "drag " + Box + "View4 0 0", "frames 2", "drag " + Box + "View4 0 0", "frames 2");
        // The failed page requests write two error lines, and the row count is not checked.
        Assert.Equal(2, TestEnv.Lines.Count(l => l.StartsWith("error : ")));
        Claim();
        // A failed claim leaves the claim and close buttons up, so a second click sends a second
        // 13606 Record.
        Assert.True(On("Canvas/OperationButton") && On("Canvas/CloseButton"));
        Claim();
        Assert.Equal(2, TestEnv.Count("host: Record(13606, , 4001, , )"));
    }

    [Fact]
    public void Job9_RefreshRefetchesAfterAFailedFirstList()
    {
        TestEnv.Start();
        TestEnv.Do("frames 30");
        TestEnv.StopServer();
        // With the server stopped before the jump, 935 frames bring two failed list requests: the
        // first fetch and one timed retry.
        TestEnv.Do("send ScriptManager JumpScene LBSScene", "frames 935");
        Assert.Equal(2, TestEnv.Lines.Count(l => l.StartsWith("Error : GetLbsList")));
    }

    [Fact]
    public void Job11_ClaimGivesPrizeRefusalOrNothingAndClosingRestoresTheItem()
    {
        TestEnv.StartIn("LBSScene");
        Transform it = Item("4001").transform;
        // The pose before opening is kept, to check that closing puts the item back exactly.
        Vector3 scale = it.localScale, pos = it.position, rot = it.eulerAngles;
        Open("4001");
        Claim();
        Assert.True(TestEnv.Saw("host: Record(13606, , 4001, , )"));
        // A prize opens PrizeDialog with the PrizeYes sprite, the prize name and image at 0.96
        // scale, and places a mould object at CenterPoint.
        Assert.Equal("PrizeYes", Sprite("Canvas/PrizeDialog"));
        Assert.Equal("10元代金券", TestEnv.TextOf("Canvas/PrizeDialog/Name"));
        Assert.True(On("Canvas/PrizeDialog/Image"));
        Assert.Equal(0.96f, TestEnv.Obj("Canvas/PrizeDialog").transform.localScale.x, 2);
        Assert.Equal(TestEnv.Obj("Camera/CenterPoint").transform.position, TestEnv.Obj("mould").transform.position);
        Assert.False(it.gameObject.activeSelf || Item("4002").activeSelf || On("Radar"));

        // The first tap on the dialog button removes mould but leaves the dialog open; the second
        // tap and 35 frames shrink it to zero.
        TestEnv.Do("tap Canvas/PrizeDialog/Button");
        Assert.Null(TestEnv.Obj("mould"));
        Assert.True(TestEnv.Obj("Canvas/PrizeDialog").transform.localScale.x > 0.9f);
        TestEnv.Do("tap Canvas/PrizeDialog/Button", "frames 35");
        Assert.Equal(Vector3.zero, TestEnv.Obj("Canvas/PrizeDialog").transform.localScale);
        // Closing restores scale, position, rotation (within 0.01°) and the "lbs" tag, removes
        // Touch3DMode, shows every item and the radar again and reopens the gyro.
        Assert.Equal(scale, it.localScale);
        Assert.Equal(pos, it.position);
        Assert.True((rot - it.eulerAngles).magnitude < 0.01f);
        Assert.Equal("lbs", it.tag);
        Assert.Null(it.GetComponent<Touch3DMode>());
        Assert.True(it.gameObject.activeSelf && Item("4002").activeSelf && On("Radar"));
        Assert.True(TestEnv.Obj("Camera").GetComponent<IphoneGyro>().isOpen);

        Open("4001");
        Claim();
        // A second claim on the same item is refused through the prompt at unit scale; its button
        // shrinks the prompt to zero and brings the item back.
        Assert.Equal("您已经领取过这个奖品了", TestEnv.TextOf(Prompt + "/PromptBox_bg/Text Context"));
        Assert.Equal(Vector3.one, TestEnv.Obj(Prompt).transform.localScale);
        TestEnv.Do("click " + Prompt + "/PromptBox_bg/Button_bg", "frames 35");
        Assert.Equal(Vector3.zero, TestEnv.Obj(Prompt).transform.localScale);
        Assert.True(it.gameObject.activeSelf && it.tag == "lbs" && On("Radar"));

        Open("4003"); // none left
        Claim();
        // With none left, the dialog shows PrizeNo and hides the prize image.
        Assert.Equal("PrizeNo", Sprite("Canvas/PrizeDialog"));
        Assert.Equal("什么都木有哦", TestEnv.TextOf("Canvas/PrizeDialog/Name"));
        Assert.False(TestEnv.Obj("Canvas/PrizeDialog/Image").activeSelf);
    }

    [Fact]
    public void Job12_NavigationToAFarItemAndTheButtonScriptClosesThePrompt()
    {
        At("121.4701 31.1958");
        Open("4001"); // 103 m: beyond opDist
        // Field 7 of the name is what the host's Navigation receives, and field 5, 5001, goes into
        // the 13818 Record.
        string at = Item("4001").name.Split('#')[7];
        TestEnv.Do("click Canvas/NavigationLayout/Navigation");
        Assert.True(TestEnv.Saw("host: Record(13818, , 5001, , )"));
        Assert.StartsWith("121.4708", at);
        Assert.Contains("host: Navigation(" + at + ")", TestEnv.Lines);
        TestEnv.Do("click Canvas/CloseButton", "frames 35");

        TestEnv.Do("location 121.470626 31.196298", "frames 61"); // back within reach of 4001
        Open("4001");
        Claim();
        // Two taps close the prize dialog as in Job11, so the next claim on 4001 is refused.
        TestEnv.Do("tap Canvas/PrizeDialog/Button", "tap Canvas/PrizeDialog/Button", "frames 35");
        Open("4001");
        Claim(); // refused: the prompt opens
        Assert.Equal(Vector3.one, TestEnv.Obj(Prompt).transform.localScale);
        // n marks the log length, so only the lines written by ClosePromptBox are compared.
        int n = TestEnv.Lines.Count;
        TestEnv.Do("send LbsButtonOnclick ClosePromptBox", "frames 35");
        Assert.Equal(Vector3.zero, TestEnv.Obj(Prompt).transform.localScale);
        Assert.True(On("Radar"));
        // Closing the prompt through LbsButtonOnclick writes exactly these two host calls, in this
        // order.
        Assert.Equal(new[] { "host: ShowCloseButton()", "host: ShowController()" }, TestEnv.Lines.Skip(n).Where(l => l.StartsWith("host:")));
    }

    [Fact]
    public void Job13_VenueScanFillsThePanelAndTheSkuGrid()
    {
        TestEnv.StartIn("LBSScene");
        // "6#3001" fills FetPanel with venue 3001; the "5#3002" message further down does nothing.
        TestEnv.Do("send ScriptManager OnClickFetEvent 6#3001", "frames 3");
        Assert.Equal("徐家汇自助售货机", TestEnv.TextOf("FetPanel/FetName"));
        Assert.Equal("上海市徐汇区肇嘉浜路1111号", TestEnv.TextOf("FetPanel/FetAddr"));
        Assert.NotEqual("Fet_null", Sprite("FetPanel/FetIcon"));
        Transform grid = TestEnv.Obj("FetPanel/Grid").transform;
        // The grid's cells are named after their products, s1 to s4.
        Assert.Equal("s1 s2 s3 s4", string.Join(" ", Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name)));
        Assert.Equal("可乐", grid.Find("s2/ResName").GetComponent<Text>().text);
        // Counts show as a word or a number; s2 also shows NobRes, and s4 hides its count and
        // shows NotRes.
        Assert.Equal(new[] { "充足", "紧张", "3" }, new[] { "s1", "s2", "s3" }.Select(s => grid.Find(s + "/Count").GetComponent<Text>().text));
        Assert.True(grid.Find("s2/NobRes").gameObject.activeSelf);
        Assert.True(grid.Find("s4/NotRes").gameObject.activeSelf && !grid.Find("s4/Count").gameObject.activeSelf);
        Assert.NotNull(Sprite("FetPanel/Grid/s1/SkuIcon"));
        float cell = grid.GetComponent<GridLayoutGroup>().cellSize.y;
        // Four cells fill two rows, so the grid is two cell heights tall.
        Assert.Equal(2 * cell, grid.GetComponent<RectTransform>().rect.height, 2);

        // A second venue with fewer products: the cells are refilled with its products, the rest hidden.
        TestEnv.Do("send ScriptManager OnClickFetEvent 6#3002", "frames 3");
        // Venue 3002 fills the first two cells with s5 and s6; the other two stay in the grid but
        // inactive, so it keeps four children.
        Assert.Equal("s5 s6", grid.GetChild(0).name + " " + grid.GetChild(1).name);
        Assert.Equal("牛奶", grid.Find("s5/ResName").GetComponent<Text>().text);
        Assert.True(grid.Find("s5/NotRes").gameObject.activeSelf && !grid.Find("s5/Count").gameObject.activeSelf);
        Assert.False(grid.GetChild(2).gameObject.activeSelf || grid.GetChild(3).gameObject.activeSelf);

        int n = TestEnv.Lines.Count;
        // A "5#" prefix writes nothing to the log and leaves the grid's four cells as they were.
        TestEnv.Do("send ScriptManager OnClickFetEvent 5#3002", "frames 3");
        Assert.Equal(n, TestEnv.Lines.Count);
        Assert.Equal(4, grid.childCount);
    }
}
