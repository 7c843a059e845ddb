/*
 * Requests Android package info on Awake and, when it arrives, stores the version code and sets
 * isGajja if the package name differs from csInfo.Inst.PKGName.
 */
using UnityEngine;


public class csGajja : MonoBehaviour {
	public static int currentCode;
	public static bool isGajja = false;

    void Awake()
    {
        AndroidAppInfoLoader.ActionPacakgeInfoLoaded += OnPackageInfoLoaded;
        AndroidAppInfoLoader.Instance.LoadPackageInfo();
    }

    void OnPackageInfoLoaded(PackageAppInfo PacakgeInfo)
    {
        // The handler unsubscribes first, so it runs once per Awake. int.Parse throws if
        // versionCode is not an integer string.
        AndroidAppInfoLoader.ActionPacakgeInfoLoaded -= OnPackageInfoLoaded;

        string x = AndroidAppInfoLoader.Instance.PacakgeInfo.versionCode;
        currentCode = int.Parse(x);

        x = AndroidAppInfoLoader.Instance.PacakgeInfo.packageName;
        if (x != csInfo.Inst.PKGName)
        {
            isGajja = true;
        }   
    }
}
