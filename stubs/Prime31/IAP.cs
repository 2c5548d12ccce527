// Stand-in for Prime31's IAP combo (Google Play billing): answers unpaid, nothing is owned.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class IAPProduct
	{
		public string productId;
		public string title;
		public string price;

		public override string ToString()
		{
			return "<IAPProduct> ID: " + productId + ", title: " + title + ", price: " + price;
		}
	}

	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased }

		public string productId;
		public GooglePurchaseState purchaseState;
	}

	public static class IAP
	{
		// Store prices by product id, set by the player or a test; others get defaultPrice.
		public static Dictionary<string, string> prices = new Dictionary<string, string>();
		public static string defaultPrice = "$0.99";
		public static List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();
		public static List<string> purchaseRequests = new List<string>();
		// Test-only: when a test sets it, purchases succeed.
		public static bool testPaid;

		/// <summary>
		/// iOS identifiers are ignored; each Android SKU becomes a product titled with its own id,
		/// handed over before this returns.
		/// </summary>
		public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
		{
			List<IAPProduct> products = new List<IAPProduct>();
			foreach (string sku in androidSkus)
			{
				string price;
				if (!prices.TryGetValue(sku, out price))
					price = defaultPrice;
				products.Add(new IAPProduct { productId = sku, title = sku, price = price });
			}
			completionHandler(products);
		}

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			purchase(productId, completionHandler);
		}

		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			purchase(productId, completionHandler);
		}

		/// <summary>
		/// No store is contacted, and androidPurchasedItems is not filled here.
		/// </summary>
		static void purchase(string productId, Action<bool, string> completionHandler)
		{
			purchaseRequests.Add(productId);
			Debug.Log("IAP purchase requested: " + productId + (testPaid ? " (paid)" : " (unpaid)"));
			if (testPaid)
				completionHandler(true, null);
			else
				completionHandler(false, "Purchase of " + productId + " failed: payment not completed");
		}
	}
}
