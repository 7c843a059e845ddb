// Stand-in for the Tapjoy Unity SDK (no Tapjoy servers here). Connects when online (GAME_ONLINE=1), on the
// frame after the game first asks (IsConnected) or listens (OnConnectSuccess). The gem balance is the
// server's: tapjoy_balance.txt in GAME_SERVICES_DIR (missing = 0), changed only by SpendCurrency/AwardCurrency.
// Placements are ready once requested; ShowContent shows one and dismisses it on the next frame.
// Answers come on the next frame.
using System;
using System.Globalization;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        const string BalanceFile = "tapjoy_balance.txt", Currency = "gems";
        internal static bool connected;
        static Action onConnectSuccess;

        // Listening starts the connection; a listener that comes after it hears of it on the next frame.
        public static event Action OnConnectSuccess
        {
            add { onConnectSuccess += value; if (connected) SdkStandIns.Later(value); else Connect(); }
            remove { onConnectSuccess -= value; }
        }
        public static event Action OnConnectFailure, OnVideoStart, OnVideoComplete;
        public static event Action<string> OnVideoError, OnGetCurrencyBalanceResponseFailure, OnSpendCurrencyResponseFailure, OnAwardCurrencyResponseFailure;
        public static event Action<string, int> OnEarnedCurrency, OnGetCurrencyBalanceResponse, OnSpendCurrencyResponse, OnAwardCurrencyResponse;

        static Tapjoy()
        {
            SdkStandIns.OnReset(() =>
            {
                connected = false; onConnectSuccess = null; OnConnectFailure = OnVideoStart = OnVideoComplete = null;
                OnVideoError = OnGetCurrencyBalanceResponseFailure = OnSpendCurrencyResponseFailure = OnAwardCurrencyResponseFailure = null;
                OnEarnedCurrency = OnGetCurrencyBalanceResponse = OnSpendCurrencyResponse = OnAwardCurrencyResponse = null;
            });
        }

        public static bool IsConnected { get { if (!connected) Connect(); return connected; } }

        static void Connect()
        {
            SdkStandIns.Later(() =>
            {
                if (connected) return;
                connected = SdkStandIns.Online;
                if (connected) { SdkStandIns.Log("Tapjoy connected"); onConnectSuccess?.Invoke(); }
                else OnConnectFailure?.Invoke();
            });
        }

        static int Balance => int.Parse(SdkStandIns.Read(BalanceFile) ?? "0", CultureInfo.InvariantCulture);

        public static void GetCurrencyBalance()
        {
            if (!connected) { SdkStandIns.Later(() => OnGetCurrencyBalanceResponseFailure?.Invoke("not connected")); return; }
            int b = Balance;
            SdkStandIns.Later(() => OnGetCurrencyBalanceResponse?.Invoke(Currency, b));
        }

        public static void SpendCurrency(int amount) { Change(amount, -1, OnSpendCurrencyResponse, OnSpendCurrencyResponseFailure); }
        public static void AwardCurrency(int amount) { Change(amount, 1, OnAwardCurrencyResponse, OnAwardCurrencyResponseFailure); }

        // The server refuses when not connected, amounts below 1, and spending more than the balance.
        static void Change(int amount, int sign, Action<string, int> done, Action<string> failed)
        {
            int b = Balance;
            string error = !connected ? "not connected" : amount < 1 ? "bad amount" : b + sign * amount < 0 ? "balance too low" : null;
            if (error == null) { b += sign * amount; SdkStandIns.Write(BalanceFile, b.ToString(CultureInfo.InvariantCulture)); }
            SdkStandIns.Log("Tapjoy " + (sign < 0 ? "spend " : "award ") + amount + ": " + (error ?? "balance " + b));
            SdkStandIns.Later(() => { if (error == null) done?.Invoke(Currency, b); else failed?.Invoke(error); });
        }

        public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData, string dataSignature, string campaignId)
        {
            // Only logs the product details, and the purchase data, signature and campaign id are
            // ignored. The real SDK reports the purchase to Tapjoy.
            SdkStandIns.Log("Tapjoy purchase tracked: " + skuDetails);
        }
    }

    public class TJPlacement
    {
        public static event Action<TJPlacement> OnRequestSuccess, OnContentReady, OnContentShow, OnContentDismiss;
        public static event Action<TJPlacement, string> OnRequestFailure;
        static TJPlacement() { SdkStandIns.OnReset(() => { OnRequestSuccess = OnContentReady = OnContentShow = OnContentDismiss = null; OnRequestFailure = null; }); }

        readonly string name;
        bool ready;
        TJPlacement(string name) { this.name = name; }

        public static TJPlacement CreatePlacement(string name) => new TJPlacement(name);
        public string GetName() => name;
        public bool IsContentReady() => ready;

        public void RequestContent()
        {
            SdkStandIns.Later(() =>
            {
                if (!Tapjoy.connected) { OnRequestFailure?.Invoke(this, "not connected"); return; }
                ready = true;
                OnRequestSuccess?.Invoke(this);
                OnContentReady?.Invoke(this);
            });
        }

        public void ShowContent()
        {
            if (!ready) return;
            ready = false;
            SdkStandIns.Log("Tapjoy placement " + name + " shown");
            OnContentShow?.Invoke(this);
            SdkStandIns.Later(() => { SdkStandIns.Log("Tapjoy placement " + name + " dismissed"); OnContentDismiss?.Invoke(this); });
        }
    }
}
