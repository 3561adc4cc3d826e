// Stand-in for the app store's billing on the device: it answers unpaid, as messages to the InAppPurchaseHelper object.
using System.Text.Json;
using UnityEngine;

namespace Android
{
	/// <summary>
	/// Only a test's own call makes it answer products or a paid transaction.
	/// </summary>
	public class InAppBillingHelper
	{
		private static bool _registered;
		private static string _productsJson;
		private static string _paidOrderIdentifier;

		/// <summary>For tests: the product list the store answers from now on.</summary>
		public static void AnswerProducts(string productListJson) { _productsJson = productListJson; }

		/// <summary>For tests: the next purchase is paid, under this order identifier.</summary>
		public static void AnswerPaid(string orderIdentifier) { _paidOrderIdentifier = orderIdentifier; }

		public void registerInAppTransactionCallback() { _registered = true; }

		public void canMakePayments() { Send("OnCanMakePaymentsComplete", "true"); }

		public void getAllProducts()
		{
			Send("OnLoadInAppProducts", _productsJson ?? "{\"IsSuccess\":false,\"AvailableProducts\":[]}");
		}

		public void purchaseInAppProductsFromStore(string productIdentifier)
		{
			bool paid = _paidOrderIdentifier != null;
			Send("OnInAppTransactionComplete", JsonSerializer.Serialize(new
			{
				OrderIdentifier = _paidOrderIdentifier ?? "",
				ProductIdentifier = productIdentifier,
				PurchaseTime = System.DateTime.UtcNow.ToString("o"),
				PurchaseState = paid ? 0 : 1,
				DeveloperPayload = "",
				NotificationIdentifier = "",
				StartId = 1,
				IsSuccess = paid
			}));
			_paidOrderIdentifier = null;
		}

		public void RestorePurchases() { Send("OnRestoredPurchases", "{\"IsSuccess\":true,\"RestoredProducts\":[]}"); }

		public void finishTransaction(int startId, string productIdentifier) { Send("OnInAppProductConsumeFinished", productIdentifier); }

		private static void Send(string method, string message)
		{
			GameObject receiver = GameObject.Find("InAppPurchaseHelper");
			if (_registered && receiver != null)
				receiver.SendMessage(method, message);
		}
	}
}
