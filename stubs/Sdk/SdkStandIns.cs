// Shared plumbing of the SDK stand-ins (no SDK of its own): settings read at use time, the services' files,
// the "[Sdk] ..." log, callbacks delivered on the next frame (as a device SDK answers), and Reset.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class SdkStandIns
{
    static readonly List<Action> resets = new List<Action>();
    static SdkRunner runner;

    // Forgets every SDK's per-run state (static events, connection states), as a restarted app would.
    // Engine.Reset() calls this; the services' files stay.
    public static void Reset() { foreach (Action a in resets.ToArray()) a(); }

    internal static void OnReset(Action a) { resets.Add(a); }
    internal static bool Online => Environment.GetEnvironmentVariable("GAME_ONLINE") == "1";
    internal static void Log(string msg) { Console.WriteLine("[Sdk] " + msg); }

    // A file of the services' folder (GAME_SERVICES_DIR, default the current directory).
    internal static string FilePath(string name) => Path.Combine(Environment.GetEnvironmentVariable("GAME_SERVICES_DIR") ?? "", name);
    internal static string Read(string name) { string p = FilePath(name); return File.Exists(p) ? File.ReadAllText(p) : null; }
    internal static void Write(string name, string text)
    {
        string p = FilePath(name), dir = Path.GetDirectoryName(p);
        if (dir != "") Directory.CreateDirectory(dir);
        File.WriteAllText(p, text);
    }

    // Runs the callback on the next frame (a hidden object's Update; Engine.Reset destroys it with its queue).
    internal static void Later(Action a)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("SdkCallbacks");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<SdkRunner>();
        }
        runner.queue.Add(a);
    }
}

internal class SdkRunner : MonoBehaviour
{
    internal List<Action> queue = new List<Action>();

    void Update()
    {
        Action[] due = queue.ToArray();
        queue.Clear();
        foreach (Action a in due)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
