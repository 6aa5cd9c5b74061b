// Stand-in for the Prime31 Google billing plugin (the store is not rebuilt): billing is not supported, nothing is ever paid; every request fails through its event.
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
			GoogleIABManager.raise(GoogleIABManager.Failure.BillingNotSupported, NotAvailable, BillingUnavailable);
		}

		public static void setAutoVerifySignatures(bool shouldVerify)
		{
		}

		public static void queryInventory(string[] skus)
		{
			GoogleIABManager.raise(GoogleIABManager.Failure.QueryInventory, NotAvailable, BillingUnavailable);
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
	/// The billing events. The stand-in raises only failures; a purchase success can be raised only
	/// by a test, calling the private raisePurchaseSucceeded by reflection.
	/// </summary>
	public static class GoogleIABManager
	{
		internal enum Failure
		{
			BillingNotSupported,
			QueryInventory,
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

		internal static void raise(Failure failure, string error, int response)
		{
			Action<string> handler = null;
			switch (failure)
			{
			case Failure.BillingNotSupported:
				handler = billingNotSupportedEvent;
				break;
			case Failure.QueryInventory:
				handler = queryInventoryFailedEvent;
				break;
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
