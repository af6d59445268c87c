// Stand-in of Unity's AndroidJavaClass/AndroidJavaObject with a stand-in of the native host activity, for running the scripts outside Unity.
using System;
using System.Linq;

namespace UnityEngine
{
    // The native activity: one test device's values (its location settable by the host).
    public static class AndroidHost
    {
        public static string Location = "121.470626,31.196298";

        internal static object Get(string method) => method switch
        {
            "GetVersionName" => "1.0.0",
            "GetVersionCode" => 1,
            "GetDeviceId" => "860000000000001",
            "GetUserId" => "u1001",
            "GetUserMobile" => "13800138000",
            "GetLocationInfo" => Location,
            "GetCityId" => "1",
            "GetAppOS" => "android",
            "GetAppId" => "1",
            _ => null
        };
    }

    public class AndroidJavaObject
    {
        // A notification to the native app, printed as "host: Name(args)".
        public void Call(string methodName, params object[] args) =>
            Player.Output("host: " + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");
        public T Call<T>(string methodName, params object[] args) => (T)Convert.ChangeType(AndroidHost.Get(methodName), typeof(T));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        // Only UnityPlayer.currentActivity is asked for.
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}
