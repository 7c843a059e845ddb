// Starts the game for a test as the host does (host/Scenes.cs, host/Program.cs), on a device of its own.
extern alias server;
using System;
using System.IO;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string Dir;
    static int serverPort;

    // A new device: empty prefs and services folders, online or not, in a language.
    public static void NewDevice(bool online = false, string language = "English")
    {
        Dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", Dir);
        Environment.SetEnvironmentVariable("GAME_SERVICES_DIR", Dir);
        Environment.SetEnvironmentVariable("GAME_ONLINE", online ? "1" : "0");
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
        Environment.SetEnvironmentVariable("GAME_HOSTS", online ? Hosts() : null);
    }

    // The stand-in web server (stubs/GameServer), started once on a free loopback port.
    static string Hosts()
    {
        if (serverPort == 0)
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start(); serverPort = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
            new Thread(() => server::Program.Main(new[] { serverPort.ToString() })) { IsBackground = true }.Start();
            Thread.Sleep(300);
        }
        return "time.example=127.0.0.1:" + serverPort + ";games.publisher.example=127.0.0.1:" + serverPort;
    }

    // Starts scene n as a new run of the host on this device: the engine and the game's statics begin anew.
    public static void Start(int scene, int frames = 30)
    {
        Engine.Reset();
        csGajja.isGajja = false; csGooglePlay.isRestoring = false; csInternet.isConnected = false;
        csApp42.isCheckComplete = true; csApp42.updateCode = -1;
        Scenes.Register();
        Scenes.Start(scene);
        Engine.Run(frames);
    }

    // A new device in the game's town with the first run's help closed, where most tests start.
    public static void Town(bool online = false, int frames = 30)
    {
        NewDevice(online);
        Start(2, frames);
        Do("click Tutorial ShowBattleUI BattleUI");
    }

    // One host command, e.g. Do("click GameController StartToBattle"); returns what it printed.
    public static string Do(string line)
    {
        TextWriter old = Console.Out;
        var sw = new StringWriter();
        Console.SetOut(sw);
        try { Program.Command(line.Split(' ')); }
        finally { Console.SetOut(old); }
        return sw.ToString();
    }

    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    public static string Label(string name) => Find<UILabel>(name).text;
}
