using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// Runs the app in-process as the start command does: the stand-in server on a copy of its data,
// the example host on a fresh (or kept) persistent data folder, every output line captured.
public static class TestEnv
{
    public static List<string> Lines = new List<string>();
    public static string DataDir;
    static AppServer server;

    public static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "apptest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A new server on a fresh copy of the data (unless keepServer), then the host on scene.</summary>
    public static void Start(string scene = "Init", string persistent = null, bool keepServer = false)
    {
        if (!keepServer || server == null)
        {
            if (server != null) server.Stop();
            DataDir = NewDir();
            Copy(AppServer.DefaultDataDir(), DataDir);
            server = new AppServer(DataDir);
            server.Start();
        }
        Environment.SetEnvironmentVariable("APP_SERVER_URL", server.Url);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", persistent ?? NewDir());
        Lines.Clear();
        Player.Output = s => Lines.Add(s);
        Host.Start(scene);
    }

    /// <summary>Stops the server, so every later request fails as on a lost network (the next Start makes a new one).</summary>
    public static void StopServer()
    {
        server.Stop();
        server = null;
    }

    /// <summary>Starts at Init, syncs, then jumps to scene as the native app would.</summary>
    public static void StartIn(string scene)
    {
        Start();
        Do("frames 30", "send ScriptManager JumpScene " + scene, "frames 30");
    }

    public static void Do(params string[] actions)
    {
        foreach (string a in actions) Host.Do(a);
    }

    public static bool Saw(string line) { return Lines.Contains(line); }

    public static int Count(string line) { return Lines.FindAll(l => l == line).Count; }

    public static GameObject Obj(string path) { return Host.Find(path); }

    public static string TextOf(string path) { return Obj(path).GetComponent<Text>().text; }

    static void Copy(string from, string to)
    {
        foreach (string d in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(d.Replace(from, to));
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            File.Copy(f, f.Replace(from, to));
    }
}
