/*
 * Global settings kept in static fields and filled once by Init. The Unity version and OS come
 * from the nested Android class, and the version, device, app and city identifiers come from
 * InterfaceCommon. InitSetting.Awake calls Init before ServerUrls.UpdateBaseUrl, which reads OS
 * and UnityVersionCode, so that order must hold.
 */
using UnityEngine;

/// <summary>
/// 设置详情
/// </summary>

public class AppSettings
{

    public static bool IsUnity = false;
    /// <summary>
    /// IsTest picks the test base URL in ServerUrls.UpdateBaseUrl; IsUnity makes InitAssets load
    /// ARScene once assets are ready.
    /// </summary>
    public static bool IsTest = false;
    public static string VersionName;
    public static int VersionCode;
    public static string DeviceId;
    public static string UnityVersionName;
    public static int UnityVersionCode;
    public static string OS;
    public static string AppOS;
    public static string AppId;
    public static string CityId;
    public static string AssetsPath;
    public static bool IsAndroid = true;

    public static void Init()
    {
        IsAndroid = true;

        UnityVersionName = AppSettings.Android.UnityVersionName;
        UnityVersionCode = AppSettings.Android.UnityVersionCode;
        OS = AppSettings.Android.OS;

        VersionName = InterfaceCommon.GetInstance().GetVersionName();
        VersionCode = InterfaceCommon.GetInstance().GetVersionCode();
        DeviceId = InterfaceCommon.GetInstance().GetDeviceId();
        AppId = InterfaceCommon.GetInstance().GetAppId();
        AppOS = InterfaceCommon.GetInstance().GetAppOS();
        CityId = InterfaceCommon.GetInstance().GetCityId();
        // InitAssets writes downloaded assets under this folder in Unity's per-app persistent
        // storage, and it rejects any file path that resolves outside the folder.
        AssetsPath = Application.persistentDataPath + "/QXBLite/Assets";
    }

    private static class Android
    {
        public static string UnityVersionName = "1.0.0";
        public static int UnityVersionCode = 1;
        public static string OS = "android";
    }

    private static class IOS
    {
        public static string UnityVersionName = "1.0.0";
        public static int UnityVersionCode = 1;
        public static string OS = "ios";
    }
}
