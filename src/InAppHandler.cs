using System;

/// <summary>
/// In-app purchases through the store's billing service. Buying "continue" raises ContinuePurchased
/// when it is paid and PurchaseFailed with the error when it is not.
/// </summary>
public static class InAppHandler {

	public const string CONTINUE_PRODUCT = "continue";
	public static event Action ContinuePurchased;
	public static event Action<string> PurchaseFailed;
	static bool listening;

	public static void Purchase_Continue() {
		if (!listening) {
			listening = true;
			StoreBilling.purchaseSucceededEvent += purchaseSucceeded;
			StoreBilling.purchaseFailedEvent += purchaseFailed;
		}
		StoreBilling.purchaseProduct(CONTINUE_PRODUCT);
	}

	static void purchaseSucceeded(string productId) {
		if (productId == CONTINUE_PRODUCT && ContinuePurchased != null) {
			ContinuePurchased();
		}
	}

	static void purchaseFailed(string error) {
		if (PurchaseFailed != null) {
			PurchaseFailed(error);
		}
	}
}
