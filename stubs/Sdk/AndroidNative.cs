// Stand-in for Stan's Android Native plug-in (no Android device here): package info, native UI (preloader,
// message, toast, share), settings, Twitter and Instagram posting, licence result. Nothing reaches a
// device or a network: calls are logged, posts fail.
using System;
using System.Reflection;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;

public class PackageAppInfo
{
    public string packageName, versionName, versionCode;
}

// Reports THIS host program (the entry assembly), never the game's package.
public class AndroidAppInfoLoader : Singleton<AndroidAppInfoLoader>
{
    public static event Action<PackageAppInfo> ActionPacakgeInfoLoaded;
    static AndroidAppInfoLoader() { SdkStandIns.OnReset(() => ActionPacakgeInfoLoaded = null); }

    public PackageAppInfo PacakgeInfo { get; private set; }

    public void LoadPackageInfo()
    {
        AssemblyName a = (Assembly.GetEntryAssembly() ?? typeof(AndroidAppInfoLoader).Assembly).GetName();
        Version v = a.Version ?? new Version(0, 0);
        PacakgeInfo = new PackageAppInfo
        {
            packageName = a.Name,
            versionName = v.ToString(),
            versionCode = (v.Major * 10000 + v.Minor * 100 + Math.Max(v.Build, 0)).ToString()
        };
        SdkStandIns.Later(() => ActionPacakgeInfoLoaded?.Invoke(PacakgeInfo));
    }
}

public static class AndroidNativeUtility
{
    public static void ShowPreloader(string title, string message) { SdkStandIns.Log("Preloader shown: " + title + " " + message); }
    public static void HidePreloader() { SdkStandIns.Log("Preloader hidden"); }
}

public static class AndroidMessage
{
    public static void Create(string title, string message) { SdkStandIns.Log("Message: " + title + " " + message); }
}

public static class AndroidToast
{
    public static void ShowToastNotification(string text, int duration) { SdkStandIns.Log("Toast: " + text); }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, Texture2D texture)
    {
        SdkStandIns.Log("Share not delivered (no share targets): " + caption + " " + message);
    }
}

// The plug-in's settings asset; the key only seeds csGooglePlay's save encryption here.
public class AndroidNativeSettings
{
    public static AndroidNativeSettings Instance { get; } = new AndroidNativeSettings();
    public string base64EncodedPublicKey = "stand-in-public-key";
}

public class TWResult : Result
{
    public TWResult(bool succeeded) : base(succeeded) { }
}

// No Twitter account on this machine: never signed in, every post fails.
public class AndroidTwitterManager : Singleton<AndroidTwitterManager>
{
    public event Action<TWResult> OnPostingCompleteAction;

    public bool IsAuthed => false;
    public void Init() { SdkStandIns.Log("Twitter init"); }
    public void AuthenticateUser() { SdkStandIns.Log("Twitter sign-in failed: no account"); }

    public void Post(string text, Texture2D image)
    {
        SdkStandIns.Log("Twitter post not delivered: " + text);
        SdkStandIns.Later(() => OnPostingCompleteAction?.Invoke(new TWResult(false)));
    }
}

public enum InstagramPostResult { OK, NO_APPLICATION_INSTALLED }

// No Instagram app on this machine: every share fails.
public class AndroidInstagramManager : Singleton<AndroidInstagramManager>
{
    public static event Action<InstagramPostResult> OnPostingCompleteAction;
    static AndroidInstagramManager() { SdkStandIns.OnReset(() => OnPostingCompleteAction = null); }

    public void Share(Texture2D image, string message)
    {
        SdkStandIns.Log("Instagram post not delivered: " + message);
        SdkStandIns.Later(() => OnPostingCompleteAction?.Invoke(InstagramPostResult.NO_APPLICATION_INSTALLED));
    }
}

// Answer of a licence check; no licence server is reachable here, so a check would be refused.
public enum AN_LicenseRequestResult { NOT_LICENSED, LICENSED }
