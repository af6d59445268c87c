/*
 * Implements InterfaceBase through C functions linked into the iOS app binary. Each instance
 * method forwards to a public static *_Unity method that calls the matching extern, so other code
 * can reach the native side without an instance. Several native names differ from the interface:
 * the controller calls go to _ShowSeg and _HideSeg, the close button calls go to _ShowCloseBtn and
 * _HideCloseBtn, and OpenBrowser goes to _OpenMyBrower.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using LitJson;

public class InterfaceForIOS : InterfaceBase
{
    /// <summary>
    /// "__Internal" tells the runtime to find these symbols in the main executable rather than in a
    /// separate library, so each name must match a function that the native code exports.
    /// </summary>
    [DllImport("__Internal")]
    private static extern string _getVersionName();

    [DllImport("__Internal")]
    private static extern int _getVersionCode();

    [DllImport("__Internal")]
    private static extern string _getUserId();

    [DllImport("__Internal")]
    private static extern string _getUserMobile();

    [DllImport("__Internal")]
    private static extern string _GetLocation();

    /// <summary>
    /// For externs that return string, the marshaler turns the native result into a managed string.
    /// </summary>
    [DllImport("__Internal")]
    private static extern string _GetCityId();

    [DllImport("__Internal")]
    private static extern string _GetAppOS();

    [DllImport("__Internal")]
    private static extern string _GetAppId();

    [DllImport("__Internal")]
    private static extern string _GetDeviceId();

    [DllImport("__Internal")]
    private static extern void _InitDone();

    [DllImport("__Internal")]
    private static extern void _SceneInited();

    [DllImport("__Internal")]
    private static extern void _ShowSeg();

    [DllImport("__Internal")]
    private static extern void _HideSeg();

    [DllImport("__Internal")]
    private static extern void _ShowCloseBtn();

    [DllImport("__Internal")]
    private static extern void _HideCloseBtn();

    [DllImport("__Internal")]
    private static extern void _OpenMyBrower(string url);

    /// <summary>
    /// The five strings are passed on in the order given, with no checks on any of them.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _Record(string arg1, string arg2, string arg3, string arg4, string arg5);

    [DllImport("__Internal")]
    private static extern void _Navigation(string location);

    public string GetVersionName()
    {
        return InterfaceForIOS.GetVersionName_Unity();
    }

    /// <summary>
    /// The static forms can be called directly, for example GetVersionName_Unity(), and give the
    /// same result as the instance method.
    /// </summary>
    public static string GetVersionName_Unity()
    {

        return InterfaceForIOS._getVersionName();
    }

    public int GetVersionCode()
    {
        return InterfaceForIOS.GetVersionCode_Unity();
    }

    public static int GetVersionCode_Unity()
    {
        return InterfaceForIOS._getVersionCode();
    }

    public string GetDeviceId()
    {
        return GetDeviceId_Unity();
    }

    public static string GetDeviceId_Unity()
    {
        return InterfaceForIOS._GetDeviceId();
    }

    public string GetUserId()
    {
        return InterfaceForIOS.GetUserId_Unity();
    }

    public static string GetUserId_Unity()
    {
        return InterfaceForIOS._getUserId();
    }

    public string GetUserMobile()
    {
        return InterfaceForIOS.GetUserMobile_Unity();
    }

    public static string GetUserMobile_Unity()
    {

        return InterfaceForIOS._getUserMobile();
    }

    public Location GetLocation()
    {
        return InterfaceForIOS.GetLocation_Unity();
    }

    /// <summary>
    /// Uses the same format as on Android, "longitude,latitude" parsed with the invariant culture.
    /// Fewer than two comma-separated parts throws IndexOutOfRangeException, and a null string
    /// throws at Split.
    /// </summary>
    public static Location GetLocation_Unity()
    {


        string locationStr = InterfaceForIOS._GetLocation();

        string[] parts = locationStr.Split(',');
        return new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
    }

    public string GetCityId()
    {
        return InterfaceForIOS.GetCityId_Unity();
    }

    public static string GetCityId_Unity()
    {
        return InterfaceForIOS._GetCityId();
    }

    public string GetAppOS()
    {
        return InterfaceForIOS.GetAppOS_Unity();
    }

    public static string GetAppOS_Unity()
    {
        return InterfaceForIOS._GetAppOS();
    }

    public string GetAppId()
    {
        return InterfaceForIOS.GetAppId_Unity();
    }

    public static string GetAppId_Unity()
    {
      
        return InterfaceForIOS._GetAppId();
    }

    public void InitDone()
    {
        InterfaceForIOS.InitDone_Unity();
    }

    public static void InitDone_Unity()
    {
        InterfaceForIOS._InitDone();
    }

    public void SceneInited()
    {
        InterfaceForIOS.SceneInited_Unity();
    }

    /// <summary>
    /// The native notification is sent only when AppSettings.IsUnity is false; otherwise the call
    /// does nothing.
    /// </summary>
    public static void SceneInited_Unity()
    {
        if (AppSettings.IsUnity == false)
        {
            InterfaceForIOS._SceneInited();
        }
    }

    public void ShowController()
    {

        InterfaceForIOS.ShowController_Unity();
    }

    public static void ShowController_Unity()
    {

        InterfaceForIOS._ShowSeg();
    }

    /// <summary>
    /// No visibility state is kept here, so each show or hide call, including a repeated one,
    /// reaches the native function.
    /// </summary>
    public void HideController()
    {

        InterfaceForIOS.HideController_Unity();
    }

    public static void HideController_Unity()
    {

        InterfaceForIOS._HideSeg();
    }

    public void ShowCloseButton()
    {

        InterfaceForIOS.ShowCloseButton_Unity();
    }

    /// <summary>
    /// The close button calls keep no state either; each one goes straight to its native function.
    /// </summary>
    public static void ShowCloseButton_Unity()
    {

        InterfaceForIOS._ShowCloseBtn();
    }

    public void HideCloseButton()
    {

        InterfaceForIOS.HideCloseButton_Unity();
    }

    public static void HideCloseButton_Unity()
    {

        InterfaceForIOS._HideCloseBtn();
    }

    public void OpenBrowser(string Url)
    {

        InterfaceForIOS.OpenBrower_Unity(Url);
    }

    /// <summary>
    /// The URL is passed to the native function unchanged.
    /// </summary>
    public static void OpenBrower_Unity(string Url)
    {

        InterfaceForIOS._OpenMyBrower(Url);
    }
    // 向ios提供的捕捉宝藏照片接口
    public void Record(string arg1, string arg2, string arg3, string arg4, string arg5)
    {
        Record_unity(arg1, arg2, arg3, arg4, arg5);
        
    }
    public static void Record_unity(string arg1, string arg2, string arg3, string arg4, string arg5)
    {
        _Record(arg1, arg2, arg3, arg4, arg5);
    }
    public void Navigation(string location)
    {
        Navigation_unity(location);
    }
    public static void Navigation_unity(string location)
    {
        _Navigation(location);
    }
}
