/*
 * Drives the AR scan screen from outside through TestEnv. Each test starts ARScene and passes
 * command strings such as clicks, taps, drags, scrolls, found target names, scans and frame counts
 * to TestEnv.Do. It then asserts on scene objects by path, on UI text, and on the host lines that
 * TestEnv.Saw, Count and Lines search. Scanning is the shared start for most tests, closing the
 * first-use prompt so the image tracker runs. Several tests restart the scene or claim more than
 * once in a row, so what an earlier step did, such as a claimed prize, shapes the later results.
 */
using System;
using EasyAR;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 2-8: the AR scan screen (scene ARScene).
public class ArJobTests
{
    /// <summary>
    /// Both prefixes end in '/', so appending a child name gives a full path; for example, Prompt +
    /// "Text" is "Canvas/PromptBox/PromptBox_bg/Text".
    /// </summary>
    const string Box = "Canvas/InfoBox/", Prompt = "Canvas/PromptBox/PromptBox_bg/";

    // ARScene with its first-use prompt closed (ButtonOnclick.ClosePromptBox), scanning.
    static void Scanning()
    {
        TestEnv.StartIn("ARScene");
        TestEnv.Do("send ScriptManager ClosePromptBox", "frames 30");
    }

    /// <summary>
    /// activeInHierarchy is false when any ancestor is inactive, so On("1001/Model/Reel") is true
    /// only when the whole chain down to Reel is active.
    /// </summary>
    static bool On(string path) { return TestEnv.Obj(path).activeInHierarchy; }

    /// <summary>
    /// FindObjectOfType returns the first ImageTrackerBehaviour found, so these checks read that
    /// one tracker; in the EasyAR stub, IsTracking turns true on StartTrack.
    /// </summary>
    static bool Tracking() { return UnityEngine.Object.FindObjectOfType<ImageTrackerBehaviour>().IsTracking; }

    /// <summary>
    /// The ?. gives null when the Image has no sprite, which Job7 checks against with NotNull.
    /// </summary>
    static string Sprite(string path) { return TestEnv.Obj(path).GetComponent<Image>().sprite?.name; }

    [Fact]
    public void Job2_FirstUsePromptShowsThenItsButtonReturnsToScanning()
    {
        TestEnv.StartIn("ARScene");
        Assert.Equal("扫一扫攻略", TestEnv.TextOf(Prompt + "Text"));
        Assert.Equal("把摄像头对准星拾Logo，试试看有什么惊喜", TestEnv.TextOf(Prompt + "Text Context"));
        Assert.Equal("立即试", TestEnv.TextOf(Prompt + "Button_bg/Button_Text"));
        // The prompt counts as shown at scale one and hidden at scale zero, as the check after the
        // click confirms, and the tracker stays off while it is up.
        Assert.Equal(Vector3.one, TestEnv.Obj("Canvas/PromptBox").transform.localScale);
        Assert.False(Tracking());

        TestEnv.Do("click " + Prompt + "Button_bg", "frames 30");
        Assert.Equal(Vector3.zero, TestEnv.Obj("Canvas/PromptBox").transform.localScale);
        Assert.True(TestEnv.Saw("host: ShowController()") && TestEnv.Saw("host: ShowCloseButton()"));
        Assert.True(On("Canvas/CircleBg"));
        Assert.False(On("Canvas/InfoBox"));
        Assert.True(Tracking());
    }

    [Fact]
    public void Job3_TargetAtTheCentreIsShownOneOffCentreStaysHidden()
    {
        Scanning();
        // 1003 is logged with Record(13602, ...) like 1001 below, but it stays hidden and tracking
        // goes on; 1001 instead stops tracking and is moved onto CenterPoint.
        TestEnv.Do("found 1003", "frames 5");
        Assert.True(TestEnv.Saw("host: Record(13602, , 1003, , )"));
        Assert.False(On("1003"));
        Assert.True(Tracking());

        TestEnv.Do("found 1001", "frames 1");
        Assert.True(TestEnv.Saw("host: Record(13602, , 1001, , )"));
        Assert.False(Tracking());
        Assert.True(On("1001/Model/Reel"));
        Assert.Equal(TestEnv.Obj("CenterPoint").transform.position, TestEnv.Obj("1001").transform.position);
        // The 30 frames let the turn run before the angles are checked to two decimal places: the
        // item at 180 degrees about y and its model at 90 degrees about x.
        TestEnv.Do("frames 30");
        Assert.Equal(180f, TestEnv.Obj("1001").transform.eulerAngles.y, 2);
        Assert.Equal(90f, TestEnv.Obj("1001/Model").transform.eulerAngles.x, 2);
        Assert.Equal("Play", TestEnv.Obj("1001/Model").GetComponent<Animator>().CurrentState);
        Assert.True(On("ParticleEffectOne") && On("ParticleEffectTwo"));
        Assert.False(On("Canvas/CircleBg"));
        Assert.True(On(Box + "Left") && On("Canvas/Reset") && On("Canvas/OperationButton"));
        Assert.True(TestEnv.Saw("host: HideController()"));
    }

    [Fact]
    public void Job4_InfoPanelRowsCommentsTabsSlidesAndVideo()
    {
        Scanning();
        TestEnv.Do("found 1001", "frames 40");
        Transform rows = TestEnv.Obj(Box + "View1/Viewport/Content").transform;
        Assert.Equal("品牌：小熊", rows.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(3, rows.childCount);
        Assert.Equal("材质：不锈钢", TestEnv.Obj(Box + "View2/Viewport/Content").transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("当前剩余可参与<color=#FF0063>1</color>次", TestEnv.TextOf("Canvas/OperationButton/Text"));
        // On this article the Text3 tab, whose View3 holds the media player, is disabled; on the
        // 1002 article below, Text4 is disabled instead.
        Assert.False(TestEnv.Obj(Box + "Text3").GetComponent<Button>().interactable);
        Transform comments = TestEnv.Obj(Box + "View4/Viewport/Content").transform;
        Assert.Equal(5, comments.childCount);
        Transform first = comments.GetChild(0).Find("v1");
        Assert.Equal("138****5678", first.Find("Name").GetComponent<Text>().text);
        // Built through LocalDateTime, so the expected date follows the test machine's time zone,
        // as the shown Time text must.
        string date = DateTimeOffset.FromUnixTimeMilliseconds(1704067200000).LocalDateTime.ToString("yyyy-MM-dd");
        Assert.Equal(date, first.Find("Time").GetComponent<Text>().text);
        // Star5 is lit on the first comment and grey on the second, so each comment's stars are
        // set from its own data.
        Assert.Equal("star_light", first.Find("Star5").GetComponent<Image>().sprite.name);
        Assert.Equal("star_grey", comments.GetChild(1).Find("v1/Star5").GetComponent<Image>().sprite.name);

        // Tabs; the comment list pages at its end and stops after a short page.
        TestEnv.Do("click " + Box + "Text4", "scroll " + Box + "View4 0", "drag " + Box + "View4 0 0", "frames 2",
            "drag " + Box + "View4 0 0", "frames 2", "click " + Box + "Text2");
        // Five rows became seven and two GetComments lines were logged: one more page was fetched
        // at the list's end, and it held only two rows, so the second drag sent no third request.
        Assert.Equal(7, comments.childCount);
        Assert.Equal(2, TestEnv.Lines.FindAll(l => l.StartsWith("GetComments")).Count);
        Assert.True(TestEnv.Saw("host: Record(13814, , 1001, , )") && TestEnv.Saw("host: Record(13813, , 1001, , )"));
        // The selected tab's text is tinted while the others stay white.
        Assert.NotEqual(Color.white, TestEnv.Obj(Box + "Text2").GetComponent<Text>().color);
        Assert.Equal(Color.white, TestEnv.Obj(Box + "Text4").GetComponent<Text>().color);
        Assert.True(On(Box + "View2") && !On(Box + "View4"));

        // Slides: Left / Right buttons, drags, a tap on the model.
        TestEnv.Do("click " + Box + "Left", "frames 20");
        Assert.True(On(Box + "Right") && !On(Box + "Left"));
        // A drag of +20 on the InfoBox undoes the Left click, showing Left and hiding Right.
        TestEnv.Do("drag Canvas/InfoBox 20 0", "frames 20");
        Assert.True(On(Box + "Left") && !On(Box + "Right"));
        // A drag of -20 followed by Right ends with Left shown; the tap on the model then acts
        // like the Left click.
        TestEnv.Do("drag Canvas/InfoBox -20 0", "frames 20", "click " + Box + "Right", "frames 20");
        Assert.True(On(Box + "Left"));
        TestEnv.Do("tap 1001/Model", "frames 20");
        Assert.True(On(Box + "Right") && !On(Box + "Left"));

        // A video article: its tab opens and the video button toggles play and pause.
        TestEnv.Do("click Canvas/Reset", "found 1002", "frames 40", "click " + Box + "Text3");
        Assert.True(TestEnv.Saw("host: Record(13812, , 1002, , )"));
        Assert.False(TestEnv.Obj(Box + "Text4").GetComponent<Button>().interactable);
        MediaPlayer player = TestEnv.Obj(Box + "View3/MediaPlayer").GetComponent<MediaPlayer>();
        // EndsWith keeps the check independent of the server address in front of /media/.
        Assert.EndsWith("/media/promo.mp4", player.m_VideoPath);
        // Each click on AVProVideo toggles playback, and the VideoPlay overlay is hidden while the
        // video plays.
        TestEnv.Do("click " + Box + "View3/AVProVideo");
        Assert.True(player.Control.IsPlaying());
        Assert.False(On(Box + "View3/AVProVideo/VideoPlay"));
        TestEnv.Do("click " + Box + "View3/AVProVideo");
        Assert.False(player.Control.IsPlaying());
    }

    [Fact]
    public void Job5_PrizeClaimWinRefusalNoneAndGetFenviza()
    {
        Scanning();
        TestEnv.Do("found 1001", "frames 40", "click Canvas/OperationButton", "frames 30");
        Assert.True(TestEnv.Saw("host: Record(13603, , 1001, , )"));
        // The claim request is matched as raw JSON text, so userId and deviceId must be adjacent
        // in that order, and longitude must begin with 121.47.
        Assert.Contains(TestEnv.Lines, l => l.Contains("\"userId\":\"u1001\",\"deviceId\":\"860000000000001\"") && l.Contains("\"longitude\":121.47"));
        Assert.Equal("PrizeYes", Sprite("Canvas/PrizeDialog"));
        Assert.Equal("保温杯", TestEnv.TextOf("Canvas/PrizeDialog/Name"));
        Assert.NotNull(Sprite("Canvas/PrizeDialog/Image"));
        Assert.Equal(0.96f, TestEnv.Obj("Canvas/PrizeDialog").transform.localScale.x, 2);
        Assert.Equal(TestEnv.Obj("CenterPoint").transform.position, TestEnv.Obj("mould").transform.position);
        Assert.True(On("Plane"));
        Assert.False(On("1001") || On("Canvas/InfoBox"));

        // The same user again: the server's message in the prompt box.
        TestEnv.Do("send ScriptManager HideDialog", "frames 30", "found 1001", "frames 40", "click Canvas/OperationButton", "frames 30");
        Assert.Equal("您已经领取过这个奖品了", TestEnv.TextOf(Prompt + "Text Context"));
        Assert.Equal(Vector3.one, TestEnv.Obj("Canvas/PromptBox").transform.localScale);

        // No stock left: the no-prize dialog.
        TestEnv.Do("send ScriptManager HideBox", "frames 30", "found 1002", "frames 40", "click Canvas/OperationButton", "frames 30");
        Assert.Equal("PrizeNo", Sprite("Canvas/PrizeDialog"));
        Assert.Equal("什么都木有哦", TestEnv.TextOf("Canvas/PrizeDialog/Name"));

        // ButtonOperation.GetFenviza: type "4" puts the "04-02" text first; a second call while one runs sends nothing.
        Scanning();
        TestEnv.Do("found 1001", "frames 40", "send ScriptManager GetFenviza", "send ScriptManager GetFenviza", "frames 30");
        Assert.Equal(1, TestEnv.Count("host: Record(13603, , 1001, , )"));
        // The win goes to the prompt with the prize name in a color tag, and the item and both
        // buttons are hidden.
        Assert.Equal("恭 喜 你", TestEnv.TextOf(Prompt + "Text"));
        Assert.Equal("恭喜获得 <color=#FFCF3CFF>保温杯一个</color>", TestEnv.TextOf(Prompt + "Text Context"));
        Assert.False(On("1001") || On("Canvas/OperationButton") || On("Canvas/Reset"));

        // A failed claim (no network) leaves the item shown with both buttons back, to retry or go back.
        Scanning();
        TestEnv.Do("found 1001", "frames 40");
        // The server is stopped only after the item is shown, so just the claim request fails.
        TestEnv.StopServer();
        TestEnv.Do("click Canvas/OperationButton", "frames 30");
        Assert.True(On("1001") && On("Canvas/OperationButton") && On("Canvas/Reset") && On(Box + "Left"));
    }

    [Fact]
    public void Job6_ResetDialogButtonAndPromptButtonReturnToScanning()
    {
        TestEnv.StartIn("ARScene");
        // A tap at the centre while nothing is shown does not close the hidden (scale 0) dialog.
        TestEnv.Do("tap CenterPoint", "frames 2");
        // Tracking stays off, so the tap neither closed the prompt nor started scanning.
        Assert.False(Tracking());
        // Reset hides 1002, puts 1002/Video's local angles back to zero, and brings back the
        // scanning circle with tracking on.
        TestEnv.Do("send ScriptManager ClosePromptBox", "frames 30", "found 1002", "frames 40", "click Canvas/Reset", "frames 2");
        Assert.False(On("1002"));
        Assert.Equal(Vector3.zero, TestEnv.Obj("1002/Video").transform.localEulerAngles);
        Assert.True(On("Canvas/CircleBg") && Tracking());
        Assert.False(On("Canvas/Reset") || On("Canvas/OperationButton") || On("ParticleEffectOne") || On("Canvas/InfoBox"));

        // The prize dialog's "Button": a first tap only removes the mould, the next closes the dialog.
        TestEnv.Do("found 1001", "frames 40", "click Canvas/OperationButton", "frames 30", "tap Canvas/PrizeDialog/Button");
        Assert.Null(TestEnv.Obj("mould"));
        Assert.False(On("Plane"));
        Assert.NotEqual(Vector3.zero, TestEnv.Obj("Canvas/PrizeDialog").transform.localScale);
        // shown is a baseline, so the later checks count only the ShowController calls from
        // closing the dialog (+1) and then from the prompt's button (+2 in all).
        int shown = TestEnv.Count("host: ShowController()");
        TestEnv.Do("tap Canvas/PrizeDialog/Button", "frames 30");
        Assert.Equal(Vector3.zero, TestEnv.Obj("Canvas/PrizeDialog").transform.localScale);
        Assert.Equal(shown + 1, TestEnv.Count("host: ShowController()"));
        // Closing the dialog also sets the model's local angles back to zero, undoing its turn
        // from when 1001 was shown.
        Assert.Equal(Vector3.zero, TestEnv.Obj("1001/Model").transform.localEulerAngles);
        Assert.True(On("Canvas/CircleBg") && Tracking());

        // The prompt's button after a refusal.
        TestEnv.Do("found 1001", "frames 40", "click Canvas/OperationButton", "frames 30", "click " + Prompt + "Button_bg", "frames 30");
        Assert.Equal(Vector3.zero, TestEnv.Obj("Canvas/PromptBox").transform.localScale);
        Assert.Equal(Vector3.zero, TestEnv.Obj("1001/Model").transform.localEulerAngles);
        Assert.True(On("Canvas/CircleBg") && Tracking());
        Assert.Equal(shown + 2, TestEnv.Count("host: ShowController()"));
    }

    [Fact]
    public void Job7_DynamicUiSetsTheButtonIconAndPrizeText()
    {
        // TextContext is static on ButtonOperation, so clearing it first makes the check show what
        // starting ARScene sets, not a value left by another test.
        ButtonOperation.SetTextContext("");
        TestEnv.StartIn("ARScene");
        // The operation button's icon is already set at scene start, before any target is found.
        Assert.NotNull(Sprite("Canvas/OperationButton"));
        Assert.Equal("恭喜获得", ButtonOperation.TextContext);
    }

    [Fact]
    public void Job8_ScannedCodeGoesToTheNativeApp()
    {
        TestEnv.StartIn("ARScene");
        // In the EasyAR stub, Scan passes the text to each augmenter's TextMessage event, and the
        // check expects it forwarded to the host as onTextMessage.
        TestEnv.Do("scan HELLO");
        Assert.True(TestEnv.Saw("host: onTextMessage(HELLO)"));
    }
}
