// Stand-in for Stan's Android Native in-app billing (no Play Store here). The store's listing is
// products.txt beside this assembly; Connect succeeds, RetrieveProductDetails loads it into Inventory;
// every purchase answers unpaid, unless a test has set TestPaysNextPurchase for the next one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SA.Common.Models;

public class GoogleProductTemplate
{
    public string SKU, LocalizedPrice, OriginalJson;
    public float Price;
}

public class GooglePurchaseTemplate
{
    public string SKU, OrderId, OriginalJson;
}

public class BillingResult : Result
{
    public BillingResult(bool succeeded, string message, GooglePurchaseTemplate purchase = null) : base(succeeded) { Message = message; Purchase = purchase; }
    public string Message { get; }
    public GooglePurchaseTemplate Purchase { get; } // null unless paid
}

public class AndroidInventory
{
    internal readonly Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();
    internal readonly Dictionary<string, GooglePurchaseTemplate> purchases = new Dictionary<string, GooglePurchaseTemplate>();

    public GoogleProductTemplate GetProductDetails(string sku) => products.TryGetValue(sku, out var p) ? p : null;
    public GooglePurchaseTemplate GetPurchaseDetails(string sku) => purchases.TryGetValue(sku, out var p) ? p : null;
}

public class AndroidInAppPurchaseManager
{
    // Test-only: the next Purchase is paid (then the switch clears). Nothing in the game sets it.
    public static bool TestPaysNextPurchase;

    public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProductsFinished, ActionProductPurchased;

    static AndroidInAppPurchaseManager client;
    static int orders;

    static AndroidInAppPurchaseManager()
    {
        SdkStandIns.OnReset(() =>
        {
            client = null; TestPaysNextPurchase = false;
            ActionBillingSetupFinished = ActionRetrieveProductsFinished = ActionProductPurchased = null;
        });
    }

    public static AndroidInAppPurchaseManager Client => client ?? (client = new AndroidInAppPurchaseManager());

    public AndroidInventory Inventory { get; } = new AndroidInventory();

    public void Connect()
    {
        SdkStandIns.Later(() => ActionBillingSetupFinished?.Invoke(new BillingResult(true, "billing ready")));
    }

    // Loads the store's listing into Inventory; answers on the next frame.
    public void RetrieveProductDetails()
    {
        // line: sku price localized-price
        string file = Path.Combine(Path.GetDirectoryName(typeof(AndroidInAppPurchaseManager).Assembly.Location), "products.txt");
        foreach (string line in File.ReadAllLines(file))
        {
            string[] f = line.Trim().Split(' ', 3);
            if (f.Length < 3 || f[0].StartsWith("#")) continue;
            Inventory.products[f[0]] = new GoogleProductTemplate
            {
                SKU = f[0], Price = float.Parse(f[1], CultureInfo.InvariantCulture), LocalizedPrice = f[2],
                OriginalJson = "{\"productId\":\"" + f[0] + "\",\"price\":\"" + f[2] + "\"}"
            };
        }
        SdkStandIns.Later(() => ActionRetrieveProductsFinished?.Invoke(new BillingResult(true, Inventory.products.Count + " products")));
    }

    public void Purchase(string sku)
    {
        BillingResult r = new BillingResult(false, "payment declined");
        if (TestPaysNextPurchase && Inventory.products.ContainsKey(sku))
        {
            TestPaysNextPurchase = false;
            string order = "TEST." + ++orders;
            r = new BillingResult(true, "paid (test)", new GooglePurchaseTemplate
            {
                SKU = sku, OrderId = order, OriginalJson = "{\"orderId\":\"" + order + "\",\"productId\":\"" + sku + "\"}"
            });
            Inventory.purchases[sku] = r.Purchase;
        }
        SdkStandIns.Log("Billing: purchase " + sku + ": " + r.Message);
        SdkStandIns.Later(() => ActionProductPurchased?.Invoke(r));
    }

    // Uses up an owned purchase so the product can be bought again.
    public void Consume(string sku) { Inventory.purchases.Remove(sku); }
}
