// Stand-in for Stan's Assets' Ultimate Mobile in-app purchases (UM_InAppPurchaseManagerClient): no store is connected, so every
// purchase answers "not paid" on a later frame (via StandInHost.Post); only a test's own StandInAnswerPaid(true) makes it answer "paid".
using System;
using System.Collections.Generic;

public class UM_InAppProduct
{
	public string id;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public static class UM_InAppPurchaseManagerClient
{
	static bool s_Paid;

	/// The product ids asked for, in order (the stand-in's record).
	public static readonly List<string> Requested = new List<string>();

	public static event Action<UM_PurchaseResult> OnPurchaseFinished;

	/// A test's own call: what the store answers to the purchases asked from now on (false, "not paid", is the default).
	public static void StandInAnswerPaid(bool paid) => s_Paid = paid;

	public static void Purchase(string productId)
	{
		Requested.Add(productId);
		// Paid or not is fixed at this call, not on delivery.
		var result = new UM_PurchaseResult { isSuccess = s_Paid, product = new UM_InAppProduct { id = productId } };
		UnityEngine.StandInHost.Post(() => OnPurchaseFinished?.Invoke(result));
	}
}
