// Stand-in for the iOS Native plugin's store access: reached only on iPhone, never in this Android build; it lists and restores nothing.
using System.Collections.Generic;
using UnityEngine;

public static class ISN_Singleton<T> where T : MonoBehaviour
{
	// Same store of kept objects as the Android plugin's SA_Singleton.
	public static T instance { get { return SingletonObjects.Get<T>(); } }
}

public class IOSProductTemplate
{
	public bool purchased;
	public string Id = "";
	public string DisplayName = "";
	public string Description = "";
	public float Price;
	public long PriceInMicros;
	public string CurrencyCode = "";
}

public class IOSInAppPurchaseManager : MonoBehaviour
{
	public List<IOSProductTemplate> Products = new List<IOSProductTemplate>();

	public static IOSInAppPurchaseManager Instance { get { return ISN_Singleton<IOSInAppPurchaseManager>.instance; } }

	public void restorePurchases() { }
}

public static class PaymentManagerExample
{
	public static void init() { }
	public static void buyItem(string productId) { }
}
