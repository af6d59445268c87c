// Stand-in of Unity's PlayerPrefs and Application (settings kept in a file under persistentDataPath), for running the scripts outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; private set; } = RuntimePlatform.Android;
        public static void SetPlatform(RuntimePlatform p) => platform = p;
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                p = string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "persistent") : Path.GetFullPath(p);
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        static Dictionary<string, string> Values
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (f != file)
                {
                    file = f;
                    values = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Writes the whole file at every SetString, while Unity keeps changes until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }
    }
}
