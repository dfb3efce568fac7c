// Stands in for the Ultimate Mobile plug-in's billing (the app stores). A plain stand-in: the store is
// reachable, so connecting succeeds (at once); every purchase is answered unpaid (isSuccess false,
// product.id the id asked for) unless a test sets UM_InAppPurchaseManager.AnswerPaid = true.

using System;

public class UM_InAppProduct {
	public string id;
}

public class UM_PurchaseResult {
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_BillingConnectionResult {
	public bool isSuccess;
}

public static class UM_InAppPurchaseManager {

	// test toggles: purchases answered paid; store reachable (connection succeeds)
	public static bool AnswerPaid = false;
	public static bool StoreReachable = true;

	public static bool IsConnected { get; private set; }

	public static void Connect(Action<UM_BillingConnectionResult> onConnected){
		IsConnected = StoreReachable;
		UM_BillingConnectionResult r = new UM_BillingConnectionResult();
		r.isSuccess = IsConnected;
		if (onConnected != null)
			onConnected(r);
	}

	public static void Purchase(string productId, Action<UM_PurchaseResult> onFinished){
		UM_PurchaseResult r = new UM_PurchaseResult();
		r.product = new UM_InAppProduct();
		r.product.id = productId;
		r.isSuccess = IsConnected && AnswerPaid;
		if (onFinished != null)
			onFinished(r);
	}
}
