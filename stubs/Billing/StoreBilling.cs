// Stand-in for the app store's billing service: it answers unpaid. A purchase fails through
// purchaseFailedEvent unless a test's own call (SetPaying) makes it pay.
using System;
using UnityEngine;

public static class StoreBilling
{
	static bool paying;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	/// <summary>Stand-in only, for tests: whether purchases are paid.</summary>
	public static void SetPaying(bool pay) { paying = pay; }

	public static void purchaseProduct(string productId)
	{
		Debug.Log("[billing stand-in] purchase " + productId + (paying ? ": paid" : ": refused"));
		if (paying) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId); }
		else if (purchaseFailedEvent != null) purchaseFailedEvent("purchase refused: no billing service");
	}
}
