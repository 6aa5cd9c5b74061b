// Stand-in for the Prime31 Google billing plugin (the store is not rebuilt): the store lists the products the game asks for, owned by no one,
// and nothing is ever paid: every purchase request fails through its event.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleIAB
	{
		private const string NotAvailable = "Google Play billing not available";

		/// <summary>Billing response code "billing unavailable".</summary>
		private const int BillingUnavailable = 3;

		public static void init(string publicKey)
		{
			GoogleIABManager.raiseBillingSupported();
		}

		public static void setAutoVerifySignatures(bool shouldVerify)
		{
		}

		/// <summary>Each product asked for is listed (no price known); no purchase is owned.</summary>
		public static void queryInventory(string[] skus)
		{
			List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
			{
				skuInfos.Add(new GoogleSkuInfo { productId = sku, type = "inapp", price = string.Empty, title = sku, description = string.Empty });
			}
			GoogleIABManager.raiseQueryInventorySucceeded(new List<GooglePurchase>(), skuInfos);
		}

		public static void purchaseProduct(string sku)
		{
			GoogleIABManager.raise(GoogleIABManager.Failure.Purchase, NotAvailable, BillingUnavailable);
		}

		public static void consumeProduct(string sku)
		{
			GoogleIABManager.raise(GoogleIABManager.Failure.ConsumePurchase, NotAvailable, BillingUnavailable);
		}
	}

	/// <summary>
	/// The billing events. The stand-in raises no purchase success: only a test's own call may (through the event's delegate).
	/// </summary>
	public static class GoogleIABManager
	{
		internal enum Failure
		{
			Purchase,
			ConsumePurchase,
		}

		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;

		internal static void raiseBillingSupported()
		{
			if (billingSupportedEvent != null)
			{
				billingSupportedEvent();
			}
		}

		internal static void raiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null)
			{
				queryInventorySucceededEvent(purchases, skus);
			}
		}

		internal static void raise(Failure failure, string error, int response)
		{
			Action<string> handler = null;
			switch (failure)
			{
			case Failure.ConsumePurchase:
				handler = consumePurchaseFailedEvent;
				break;
			case Failure.Purchase:
				if (purchaseFailedEvent != null)
				{
					purchaseFailedEvent(error, response);
				}
				return;
			}
			if (handler != null)
			{
				handler(error);
			}
		}
	}

	public class GooglePurchase
	{
		public string orderId { get; set; }
		public string productId { get; set; }
		public string originalJson { get; set; }
		public string signature { get; set; }

		public override string ToString()
		{
			return string.Format("<GooglePurchase> orderId: {0}, productId: {1}", this.orderId, this.productId);
		}
	}

	public class GoogleSkuInfo
	{
		public string productId { get; set; }
		public string type { get; set; }
		public string price { get; set; }
		public string title { get; set; }
		public string description { get; set; }
	}
}
