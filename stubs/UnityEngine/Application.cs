// Stand-in for UnityEngine's Application, Time, Debug, Screen and SystemInfo (Unity is not on this machine).
// Settings come from environment variables: GAME_ONLINE, GAME_LANGUAGE.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Korean = 23, English = 10 }

    public static class Application
    {
        public static bool QuitRequested;
        public static NetworkReachability internetReachability =>
            Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        internal static bool Online => Environment.GetEnvironmentVariable("GAME_ONLINE") == "1";
        public static SystemLanguage systemLanguage =>
            Environment.GetEnvironmentVariable("GAME_LANGUAGE") == "Korean" ? SystemLanguage.Korean : SystemLanguage.English;
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
        /// <summary>
        /// Only logs and sets QuitRequested. Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { Console.Out.WriteLine("Quit"); QuitRequested = true; }
    }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here. Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.Out.WriteLine("[Log] " + message);
        public static void LogWarning(object message) => Console.Out.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + message);
        public static void LogException(Exception e) => Engine.LogException(e);
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size here. Unity reports the real screen.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
        public static int sleepTimeout = -2;
    }

    public static class SystemInfo
    {
        // Stable for this machine, like a device id.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }
}
