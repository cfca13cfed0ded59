/*
 * Wraps the Android in-app purchase client. Purchase forwards a product id. The client's purchase
 * callback either shows a failure message or reports the product to IgaworksManager.Buy and then
 * to onPurchased subscribers.
 */
using System;
using UnityEngine;

// Store purchases: lives on the GlobalManager object; ShopPanel credits what onPurchased reports.
public class BillingManager : MonoBehaviour
{
	public static BillingManager Instance { get; private set; }

	public event Action<string> onPurchased;

	private void Awake()
	{
		Instance = this;
		AndroidInAppPurchaseManager.Client.ActionProductPurchased += OnProductPurchased;
	}

	public void Purchase(string productId)
	{
		AndroidInAppPurchaseManager.Client.Purchase(productId);
	}

	private void OnProductPurchased(BillingResult result)
	{
		if (!result.IsSuccess)
		{
			UIMessage.Instance.ShowLocalizedText("purchase_failed", 3f);
			return;
		}

		IgaworksManager.Buy(result.ProductId);
		if (onPurchased != null)
			onPurchased(result.ProductId);
	}
}
