using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's debug console: every trace line set to txtout is kept and logged.
/// </summary>
public static class cosoleData {
	public static List<string> lines = new List<string>();
	
	public static string txtout
	{
		set
		{
			lines.Add(value);
			Debug.Log(value);
		}
	}
	
	// starts a fresh console
	public static void init()
	{
		lines = new List<string>();
	}
	
	public static void cosoleBillingResult(BillingResult result)
	{
		txtout = "BillingResult isSuccess=" + result.isSuccess + " response=" + result.response + " message=" + result.message;
		if (result.purchase != null)
			cosolepurchase(result.purchase);
	}
	
	public static void cosolepurchase(GooglePurchaseTemplate purchase)
	{
		txtout = "Purchase SKU=" + purchase.SKU;
	}
}
