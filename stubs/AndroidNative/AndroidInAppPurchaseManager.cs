// Stand-in for the Android Native plugin's Google Play billing manager: no store here; it lists the settings' products and owns nothing.
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

/// <summary>
/// Plugin settings that the host fills: the SKUs that the store lists.
/// </summary>
public static class AndroidNativeSettings
{
	public static List<string> InAppProducts = new List<string>();
}

public class BillingResult
{
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public bool isSuccess { get { return response == 0; } }

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
	{
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string sku) { return purchases.Exists(p => p.SKU == sku); }
}

/// <summary>
/// Answers come as a store's do, later: each is queued and dispatched in a later frame's Update.
/// </summary>
public class AndroidInAppPurchaseManager : EventDispatcher
{
	static List<string> payable = new List<string>();

	/// <summary>For tests only: lets a purchase of this SKU succeed. Nothing else makes a product owned.</summary>
	public static void MakePayable(string sku)
	{
		if (!payable.Contains(sku)) payable.Add(sku);
	}

	AndroidInventory _inventory = new AndroidInventory();
	// Each answer with the frame time it was queued at.
	List<KeyValuePair<float, System.Action>> answers = new List<KeyValuePair<float, System.Action>>();

	public AndroidInventory inventory { get { return _inventory; } }

	public void loadStore(string base64Key)
	{
		// The key is only checked for presence, never kept or logged.
		BillingResult r = string.IsNullOrEmpty(base64Key)
			? new BillingResult(5, "Billing setup failed: no public key.")
			: new BillingResult(0, "Setup successful.");
		answer("on_billing_setup_finished", r);
	}

	public void retrieveProducDetails()
	{
		later(() =>
		{
			_inventory.products.Clear();
			foreach (string sku in AndroidNativeSettings.InAppProducts)
			{
				GoogleProductTemplate p = new GoogleProductTemplate();
				p.SKU = sku;
				p.title = sku;
				p.description = "Product " + sku;
				p.price = "0.99 USD";
				p.priceAmountMicros = "990000";
				p.priceCurrencyCode = "USD";
				_inventory.products.Add(p);
			}
			dispatch("on_retrieve_produc_finished", new BillingResult(0, "Inventory refresh done."));
		});
	}

	public void purchase(string sku)
	{
		if (!payable.Contains(sku))
		{
			answer("on_product_purchased", new BillingResult(1, "User canceled."));
			return;
		}
		later(() =>
		{
			GooglePurchaseTemplate p = new GooglePurchaseTemplate();
			p.SKU = sku;
			if (!_inventory.IsProductPurchased(sku)) _inventory.purchases.Add(p);
			dispatch("on_product_purchased", new BillingResult(0, "Success.", p));
		});
	}

	void answer(string eventName, BillingResult result)
	{
		later(() => dispatch(eventName, result));
	}

	void later(System.Action a)
	{
		answers.Add(new KeyValuePair<float, System.Action>(Time.realtimeSinceStartup, a));
	}

	void Update()
	{
		// Answers queued in an earlier frame go now; those queued in this frame (or by these) wait.
		float now = Time.realtimeSinceStartup;
		int n = answers.FindIndex(a => a.Key >= now);
		if (n < 0) n = answers.Count;
		List<KeyValuePair<float, System.Action>> ready = answers.GetRange(0, n);
		answers.RemoveRange(0, n);
		foreach (KeyValuePair<float, System.Action> a in ready) a.Value();
	}
}
