/// <summary>
/// Contract between the Unity code and the native host: queries for version, device, user,
/// location, city, app OS and ID, plus notifications and UI commands sent back to the host.
/// </summary>
public interface InterfaceBase
{
    string GetVersionName();

    int GetVersionCode();

    string GetDeviceId();

    string GetUserId();

    string GetUserMobile();

    Location GetLocation();

    string GetCityId();

    string GetAppOS();

    string GetAppId();

    void InitDone();

    void SceneInited();

    void ShowController();

    void HideController();

    void ShowCloseButton();

    void HideCloseButton();

    void OpenBrowser(string Url);

    void Record(string arg1, string arg2, string arg3, string arg4, string arg5);

    void Navigation(string location);
}
