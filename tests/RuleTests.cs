/*
 * Checks helper rules that need no server: masking names, turning a date into a long and back, and
 * reading the asset entries stored per id as type, file name and size. Parallel runs are off for
 * the assembly because the tests change process-wide state: environment variables, PlayerPrefs and
 * TestEnv's static fields.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules the jobs rest on: comment names, dates and the stored asset entries.
public class RuleTests
{
    [Fact]
    public void FilterUtilsMasksAMobileAndLeavesAName()
    {
        // An 11-digit number starting 13 has its middle four digits starred, while one starting 12
        // and a plain name come back unchanged.
        Assert.Equal("138****5678", FilterUtils.GetFilterName("13812345678"));
        Assert.Equal("12812345678", FilterUtils.GetFilterName("12812345678"));
        Assert.Equal("小明", FilterUtils.GetFilterName("小明"));
    }

    [Fact]
    public void TimeSyncConversionsRoundTripADate()
    {
        DateTime date = new DateTime(2026, 3, 5, 10, 20, 30);
        long ms = TimeSync.ConvertDataTimeLong(date);
        Assert.Equal(date, TimeSync.ConvertLongDateTime(ms));
        Assert.Equal("2026-03-05", TimeSync.GetDateString(ms));
    }

    [Fact]
    public void FileHelperReadsWhatInitAssetsStores()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", TestEnv.NewDir());
        PlayerPrefs.SetString("bundle7", "ab12#unity3d");
        FileHelper.SetFileWH("bundle7", 640, 480);
        FileHelper.SetFileWH("bundle8", 0, 480);
        // The type is the part of the stored entry after '#', and the file name is the id, a dot
        // and that type; an unknown id gives an empty name.
        Assert.Equal("unity3d", FileHelper.GetFileTypeByID("bundle7"));
        Assert.Equal("bundle7.unity3d", FileHelper.GetFileNameByID("bundle7"));
        Assert.Equal(string.Empty, FileHelper.GetFileNameByID("absent"));
        Dimensions d = FileHelper.GetFileWH("bundle7");
        Assert.Equal(640, d.width);
        Assert.Equal(480, d.height);
        Assert.Equal(0, FileHelper.GetFileWH("bundle8").width);
    }
}
