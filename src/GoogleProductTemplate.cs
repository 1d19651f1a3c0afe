/*
 * Plain data holder for one product's SKU, price, texts and ownership flag.
 */
using UnityEngine;

public class GoogleProductTemplate 
{
	public string SKU;
	public string price;
	public string title;
	public string description;
	public string priceAmountMicros;
	public string priceCurrencyCode;
	public bool owned;
}
