/*
 * Implements InterfaceBase without a native host. Each query returns a value fixed in this class,
 * and each notification or UI command has an empty body and does nothing.
 */
using UnityEngine;

public class InterfaceForUnity : InterfaceBase
{
    string VersionName = "1.0.0";
    int VersionCode = 1;
    /// <summary>
    /// The device and user identifiers are fixed strings, so every run reports the same ones.
    /// </summary>
    string DeviceId = "000000";
    string UserId = "00000000000000000000000000000001";
    string UserMobile = "10000000000";
    string CityId = "1";
    /// <summary>
    /// GetAppOS returns this field, "1", not AppSettings.OS.
    /// </summary>
    string OS = "1";
    string AppId = "1";

    public string GetVersionName()
    {
        return VersionName;
    }

    public int GetVersionCode()
    {
        return VersionCode;
    }

    public string GetDeviceId()
    {
        return DeviceId;
    }

    public string GetUserId()
    {
        return UserId;
    }

    public string GetUserMobile()
    {
        return UserMobile;
    }

    public Location GetLocation()
    {
        // Longitude comes first, as the Location constructor expects.
        return new Location(121.470626, 31.196298);
    }

    public string GetCityId()
    {
        return CityId;
    }

    public string GetAppOS()
    {
        return OS;
    }

    public string GetAppId()
    {
        return AppId;
    }

    public void InitDone()
    {
    }

    public void SceneInited()
    {
    }

    public void ShowController()
    {
    }

    public void HideController()
    {
    }

    public void ShowCloseButton()
    {
    }

    public void HideCloseButton()
    {
    }

    /// <summary>
    /// The URL argument is ignored.
    /// </summary>
    public void OpenBrowser(string Url)
    {
    }
    // 向ios提供的捕捉宝藏照片接口
    public void Record(string arg1, string arg2, string arg3, string arg4, string arg5)
    {

    }
    // 向ios提供的导航接口
    public void Navigation(string location)
    {

    }
}
