/// <summary>
/// Picks one platform implementation of InterfaceBase when the single instance is first built, then
/// forwards each public call to it unchanged, adding no logic of its own. Callers reach it only
/// through GetInstance, so the platform is chosen once and later changes to AppSettings do not
/// affect it.
/// </summary>
public class InterfaceCommon : InterfaceBase
{
    /// <summary>
    /// Set only in the constructor and never reassigned, so every forwarded call goes to the same
    /// platform object.
    /// </summary>
    private InterfaceBase interfaceBase;
    private InterfaceCommon()
    {
        // Unity is checked first, so it wins even if IsAndroid is also true; when neither flag is
        // set, iOS is the fallback.
        if (AppSettings.IsUnity)
        {
            interfaceBase = new InterfaceForUnity();
        }
        else if (AppSettings.IsAndroid)
        {
            interfaceBase = new InterfaceForAndroid();
        }
        else
        {
            interfaceBase = new InterfaceForIOS();
        }
    }

	private static InterfaceCommon instance = null;

	public static InterfaceCommon GetInstance()
    {
		// Built lazily on the first call; later calls return the same object.
		if (instance == null) 
		{
			instance = new InterfaceCommon ();
		}
		return instance;
	}

    public string GetVersionName()
    {
        return interfaceBase.GetVersionName();
    }

    public int GetVersionCode()
    {
        return interfaceBase.GetVersionCode();
    }

    public string GetDeviceId()
    {
        return interfaceBase.GetDeviceId();
    }

    public string GetUserId()
    {
        return interfaceBase.GetUserId();
    }

    public string GetUserMobile()
    {
        return interfaceBase.GetUserMobile();
    }

    public Location GetLocation()
    {
        return interfaceBase.GetLocation();
    }

    public string GetCityId()
    {
        return interfaceBase.GetCityId();
    }

    public string GetAppOS()
    {
        return interfaceBase.GetAppOS();
    }

    public string GetAppId()
    {
        return interfaceBase.GetAppId();
    }

    public void InitDone()
    {
        interfaceBase.InitDone();
    }

    public void SceneInited()
    {
        interfaceBase.SceneInited();
    }

    public void ShowController()
    {
        interfaceBase.ShowController();
    }

    public void HideController()
    {
        interfaceBase.HideController();
    }

	public void ShowCloseButton()
	{
		interfaceBase.ShowCloseButton ();
	}

	public void HideCloseButton()
	{
		interfaceBase.HideCloseButton ();
	}

	public void OpenBrowser(string Url)
	{
		interfaceBase.OpenBrowser (Url);
	}

	/// <summary>
	/// The five strings pass through in order without checks; their meaning rests with the platform
	/// implementation.
	/// </summary>
	public void Record(string arg1, string arg2, string arg3, string arg4, string arg5){
		interfaceBase.Record (arg1, arg2, arg3, arg4, arg5);
	}

    public void Navigation(string location)
    {
        interfaceBase.Navigation(location);
    }
}
