/*
 * Runs the Init scene against the test server and checks what the sync leaves behind: asset files
 * under QXBLite/Assets, PlayerPrefs entries, the progress text and how often InitDone() is logged.
 * The second test stops the server at chosen frames so that each request fails in turn.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Job 1: the start-up sync of the Init scene.
public class StartupSyncTests
{
    /// <summary>
    /// For example, Asset("/p", "dict.json") gives "/p/QXBLite/Assets/dict.json" with a Unix path
    /// separator.
    /// </summary>
    static string Asset(string persistent, string name)
    {
        return Path.Combine(persistent, "QXBLite", "Assets", name);
    }

    [Fact]
    public void SyncDownloadsRefetchesOnlyChangesAndDeletesExpired()
    {
        string persistent = TestEnv.NewDir();
        Directory.CreateDirectory(Path.GetDirectoryName(Asset(persistent, "x")));
        // A local file that is not in the server list, which the sync must delete.
        File.WriteAllText(Asset(persistent, "old_banner.png"), "stale");
        TestEnv.Start("Init", persistent);
        TestEnv.Do("frames 30");

        Assert.Equal(1, TestEnv.Count("host: InitDone()"));
        Assert.Equal("100%", TestEnv.TextOf("Canvas/Progress"));
        Assert.True(File.Exists(Asset(persistent, "lbs_model.unity3d")));
        Assert.True(File.Exists(Asset(persistent, "dict.json")));
        Assert.EndsWith("#png", PlayerPrefs.GetString("lbs_pic"));
        Assert.Equal("8#4", PlayerPrefs.GetString("lbs_pic#wh"));
        Assert.False(File.Exists(Asset(persistent, "old_banner.png")));
        // A listed name containing "../" is refused with an error line, and no file is written
        // outside Assets.
        Assert.Contains("Error : Invalid asset file name ../escape.png", TestEnv.Lines);
        Assert.False(File.Exists(Path.Combine(persistent, "QXBLite", "escape.png")));

        // A second run: only the asset whose file changed on the server is fetched again.
        File.WriteAllText(Asset(persistent, "dict.json"), "kept");
        // The local lbs_pic.png is made stale and the server copy is changed, while dict.json
        // holds a marker; because the server is kept, only lbs_pic should be fetched again.
        File.WriteAllText(Asset(persistent, "lbs_pic.png"), "old");
        File.AppendAllText(Path.Combine(TestEnv.DataDir, "files", "lbs_pic.png"), "changed");
        TestEnv.Start("Init", persistent, true);
        TestEnv.Do("frames 30");

        Assert.Equal(1, TestEnv.Count("host: InitDone()"));
        Assert.Equal("kept", File.ReadAllText(Asset(persistent, "dict.json")));
        Assert.NotEqual("old", File.ReadAllText(Asset(persistent, "lbs_pic.png")));

        // An empty list is done at once.
        foreach (string f in Directory.GetFiles(Path.Combine(TestEnv.DataDir, "files"))) File.Delete(f);
        // With the server's files removed the list is empty, and the sync still finishes once at
        // 100%.
        TestEnv.Start("Init", persistent, true);
        TestEnv.Do("frames 30");
        Assert.Equal(1, TestEnv.Count("host: InitDone()"));
        Assert.Equal("100%", TestEnv.TextOf("Canvas/Progress"));
    }

    [Fact]
    public void FailedRequestsAreReportedAndAFailedAssetIsFetchedNextRun()
    {
        string persistent = TestEnv.NewDir();
        // The time request fails (server stopped at once), then on a new start the list request fails (after a frame).
        foreach (int before in new[] { 0, 1 })
        {
            TestEnv.Start("Init", persistent);
            TestEnv.Do("frames " + before);
            TestEnv.StopServer();
            TestEnv.Do("frames 2");
            // A failed request must not show up as an exception line.
            Assert.DoesNotContain(TestEnv.Lines, l => l.Contains("Exception"));
        }
        Assert.Contains(TestEnv.Lines, l => l.StartsWith("Error : Connection refused"));

        // The downloads fail: nothing is recorded and the sync is not reported done.
        TestEnv.Start("Init", persistent);
        TestEnv.Do("frames 2");
        // The server stops mid-download: the failed asset is not recorded in PlayerPrefs, and
        // InitDone() is never logged.
        TestEnv.StopServer();
        TestEnv.Do("frames 3");
        Assert.Contains(TestEnv.Lines, l => l.StartsWith("Error : Download "));
        Assert.False(TestEnv.Saw("host: InitDone()"));
        Assert.Equal("", PlayerPrefs.GetString("dict"));

        // A new server and the same persistent folder: the asset that failed before is now
        // downloaded and matches the server's file.
        TestEnv.Start("Init", persistent);
        TestEnv.Do("frames 30");
        Assert.Equal(1, TestEnv.Count("host: InitDone()"));
        Assert.Equal(File.ReadAllText(Path.Combine(TestEnv.DataDir, "files", "dict.json")), File.ReadAllText(Asset(persistent, "dict.json")));
    }
}
