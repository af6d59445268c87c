/*
 * Implements InterfaceBase over JNI. The constructor fetches the current activity from
 * UnityPlayer's static field, and each method calls the Java method of that name on it, passing
 * the arguments through and returning the result.
 */
using UnityEngine;
using System;
using System.Globalization;

public class InterfaceForAndroid : InterfaceBase
{

    AndroidJavaObject jo;
    public InterfaceForAndroid()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The activity is fetched once, and every later call goes to this same object.
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public string GetVersionName()
    {
        return jo.Call<string>("GetVersionName");
    }

    public int GetVersionCode()
    {
        return jo.Call<int>("GetVersionCode");
    }

    public string GetDeviceId()
    {
        return jo.Call<string>("GetDeviceId");
    }

    public string GetUserId()
    {
        return jo.Call<string>("GetUserId");
    }

    public string GetUserMobile()
    {
        return jo.Call<string>("GetUserMobile");
    }

    public Location GetLocation()
    {
        // Expects "longitude,latitude", so "121.5,31.2" gives longitude 121.5. The invariant
        // culture keeps '.' as the decimal mark on any device locale, and fewer than two parts
        // throws.
        string locationStr = jo.Call<string>("GetLocationInfo");
        string[] parts = locationStr.Split(',');
        return new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
    }

    public string GetCityId()
    {
        return jo.Call<string>("GetCityId");
    }

    public string GetAppOS()
    {
        return jo.Call<string>("GetAppOS");
    }

    public string GetAppId()
    {
        return jo.Call<string>("GetAppId");
    }
    public void InitDone()
    {
        jo.Call("InitDone");
    }

    public void SceneInited()
    {
        jo.Call("SceneInited");
    }

    public void ShowController()
    {
        jo.Call("ShowController");
    }

    public void HideController()
    {
        jo.Call("HideController");
    }

    public void ShowCloseButton()
    {
        jo.Call("ShowCloseButton");
    }

    public void HideCloseButton()
    {
        jo.Call("HideCloseButton");
    }

    public void OpenBrowser(string Url)
    {
        // The Java method is looked up by name, so the spelling "OpenBrower" must match the Java
        // side exactly.
        jo.Call("OpenBrower", Url);
    }
    // 向ios提供的捕捉宝藏照片接口
    public void Record(string arg1, string arg2, string arg3, string arg4, string arg5)
    {
        jo.Call("Record", arg1, arg2, arg3, arg4, arg5);
    }

    // 向ios提供的导航接口
    public void Navigation(string location)
    {
        jo.Call("Navigation", location);
    }
}
