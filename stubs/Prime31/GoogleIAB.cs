// Stand-in for the Prime31 Google billing plug-in (billing, plain): billing is supported, the
// inventory lists each sku asked for that the host's price list holds, with its price, and no
// purchase is ever paid: each one asked for is refused and kept. Only a test's own call to
// recordPurchase records one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }
		public string productId;
		public GooglePurchaseState purchaseState;
	}

	public class GoogleSkuInfo
	{
		public string productId, title, price;
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent, queryInventoryFailedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;

		internal static void BillingSupported() => billingSupportedEvent?.Invoke();
		internal static void Inventory(List<GooglePurchase> p, List<GoogleSkuInfo> s) => queryInventorySucceededEvent?.Invoke(p, s);
		internal static void Purchased(GooglePurchase p) => purchaseSucceededEvent?.Invoke(p);
		internal static void PurchaseFailed(string error, int code) => purchaseFailedEvent?.Invoke(error, code);

		public static void Reset()
		{
			billingSupportedEvent = null;
			billingNotSupportedEvent = queryInventoryFailedEvent = null;
			queryInventorySucceededEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
		}
	}

	public static class GoogleIAB
	{
		public static readonly List<GooglePurchase> purchases = new List<GooglePurchase>();
		/// <summary>The store's products and their prices, as the host lists them.</summary>
		public static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
		/// <summary>The skus whose purchase was asked for and refused.</summary>
		public static readonly List<string> refused = new List<string>();

		public static void init(string publicKey) => GoogleIABManager.BillingSupported();

		public static void queryInventory(string[] skus) => GoogleIABManager.Inventory(purchases.ToList(),
			skus.Where(prices.ContainsKey).Select(s => new GoogleSkuInfo { productId = s, title = s, price = prices[s] }).ToList());

		/// <summary>Every purchase is refused: nothing is paid here.</summary>
		public static void purchaseProduct(string sku)
		{
			refused.Add(sku);
			GoogleIABManager.PurchaseFailed("unpaid: " + sku, 1);
		}

		/// <summary>For a test's own call only: records a paid purchase and reports it.</summary>
		public static void recordPurchase(string sku)
		{
			var p = new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
			purchases.Add(p);
			GoogleIABManager.Purchased(p);
		}
	}
}
