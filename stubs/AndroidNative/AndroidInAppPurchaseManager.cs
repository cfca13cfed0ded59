// Stand-in for the Android Native plug-in's billing: the store answers "not paid"; only a test's own call pays.
using System;
using UnityEngine;

public class BillingResult
{
	public bool IsSuccess;
	public string ProductId;
}

public class AndroidInAppPurchaseManager
{
	static AndroidInAppPurchaseManager client;
	public static AndroidInAppPurchaseManager Client { get { return client ?? (client = new AndroidInAppPurchaseManager()); } }

	public event Action<BillingResult> ActionProductPurchased;

	public void Purchase(string productId)
	{
		Debug.Log("Billing.Purchase " + productId + ": not paid");
		Raise(false, productId);
	}

	public void CompleteTestPurchase(string productId) { Raise(true, productId); }

	void Raise(bool paid, string productId)
	{
		if (ActionProductPurchased != null)
			ActionProductPurchased(new BillingResult { IsSuccess = paid, ProductId = productId });
	}
}
