// Stand-in for the app store's billing service (Google Play billing / the App Store's StoreKit, reached through a
// store plug-in that cannot be had here): no payment can be made, so every purchase is answered unpaid. Only a
// test's own call (markPaid) may set a purchase: it marks a product paid for its next purchase.
using System.Collections.Generic;
using UnityEngine;

public static class StoreBilling
{
	/// <summary>The store's answer to a purchase: paid or not, and the store's reason when not.</summary>
	public delegate void PurchaseResult(string productId, bool paid, string error);

	private static readonly List<string> paidProducts = new List<string>();

	static StoreBilling()
	{
		Player.onReset += paidProducts.Clear;
	}

	/// <summary>
	/// Asks the store for one unit of a product; the answer goes to onResult. Unpaid unless a test marked the
	/// product paid, and one mark serves one purchase.
	/// </summary>
	public static void purchase(string productId, PurchaseResult onResult)
	{
		bool paid = productId != null && paidProducts.Remove(productId);
		if(onResult != null) {
			onResult(productId, paid, paid ? null : "Payment not completed");
		}
	}

	/// <summary>For tests only: the next purchase of productId is answered paid.</summary>
	public static void markPaid(string productId)
	{
		paidProducts.Add(productId);
	}
}
