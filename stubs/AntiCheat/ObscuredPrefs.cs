// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (the plug-in is not on this machine): values are kept in
// UnityEngine.PlayerPrefs under the same keys, unencrypted (a long as its text, a bool as 1/0).
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static string CryptoKey = "";

        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static int GetInt(string key) => PlayerPrefs.GetInt(key, 0);
        public static void SetLong(string key, long value) => PlayerPrefs.SetString(key, value.ToString());
        public static long GetLong(string key) => long.TryParse(PlayerPrefs.GetString(key, ""), out long v) ? v : 0;
        public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
        public static float GetFloat(string key) => PlayerPrefs.GetFloat(key, 0f);
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static string GetString(string key) => PlayerPrefs.GetString(key, "");
        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
        public static bool GetBool(string key) => PlayerPrefs.GetInt(key, 0) == 1;
        public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);
        public static void DeleteAll() => PlayerPrefs.DeleteAll();
    }
}
