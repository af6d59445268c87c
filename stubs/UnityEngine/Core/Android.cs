// Stand-in of Unity's AndroidJavaClass/AndroidJavaObject with a stand-in of the native host activity, for running the scripts outside Unity.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class AndroidHost
    {
        public static string Location = "121.470626,31.196298";
        public static string VersionName = "1.0.0";
        public static int VersionCode = 1;
        public static string DeviceId = "860000000000001";
        public static string UserId = "u1001";
        public static string UserMobile = "13800138000";
        public static string CityId = "1";
        public static string AppOS = "android";
        public static string AppId = "1";

        internal static object Get(string method)
        {
            switch (method)
            {
                case "GetVersionName": return VersionName;
                case "GetVersionCode": return VersionCode;
                case "GetDeviceId": return DeviceId;
                case "GetUserId": return UserId;
                case "GetUserMobile": return UserMobile;
                case "GetLocationInfo": return Location;
                case "GetCityId": return CityId;
                case "GetAppOS": return AppOS;
                case "GetAppId": return AppId;
            }
            return null;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args) =>
            Player.Output("host: " + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")");
        public T Call<T>(string methodName, params object[] args)
        {
            object v = AndroidHost.Get(methodName);
            if (v == null) { Call(methodName, args); return default; }
            return (T)Convert.ChangeType(v, typeof(T));
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject();
            throw new InvalidOperationException("No such static field: " + className + "." + fieldName);
        }
    }
}
