using UnityEngine;

/// <summary>
/// Gem packs sold through Google Play billing. isInited turns true once billing is connected and
/// the products are loaded; a paid pack gives the gems its SKU names through Tapjoy.
/// </summary>
public class csPay : MonoBehaviour {
	[HideInInspector]
	public bool isInited;

	// Index order of the store buttons and price labels; the number after "android.gem." is the gems given.
	public readonly string[] IAP_PRICE_ID = {"android.gem.100", "android.gem.300", "android.gem.500", "android.gem.1000", "android.gem.3000", "android.gem.5000"};

	static csPay inst;
	public static csPay Inst
	{
		get{return inst;}
	}

	void Awake () {
		inst = this;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.ActionRetrieveProductsFinished += OnProductsRetrieved;
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
	}

	void Start () {
		AndroidInAppPurchaseManager.Client.Connect();
	}

	// The events are static, so a reloaded scene must not keep this object's handlers.
	void OnDestroy () {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		AndroidInAppPurchaseManager.ActionRetrieveProductsFinished -= OnProductsRetrieved;
		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
	}

	public void Buy (int index) {
		AndroidInAppPurchaseManager.Client.Purchase(IAP_PRICE_ID[index]);
	}

	void OnBillingConnected (BillingResult result) {
		if(result.IsSucceeded)
		{
			AndroidInAppPurchaseManager.Client.RetrieveProductDetails();
		}
	}

	void OnProductsRetrieved (BillingResult result) {
		isInited = result.IsSucceeded;
	}

	void OnProductPurchased (BillingResult result) {
		// An unpaid or cancelled purchase gives nothing.
		if(!result.IsSucceeded)
		{
			return;
		}
		string sku = result.Purchase.SKU;
		// Gem packs are consumable, so the same pack can be bought again.
		AndroidInAppPurchaseManager.Client.Consume(sku);
		csTapjoy.Inst.AwardCurrency(int.Parse(sku.Substring(sku.LastIndexOf('.') + 1)));
	}
}
