/*
 * Shows slot index's amount, price and sale percent from ShopPanel's tables, hiding the sale tag
 * at 0 %. Refresh marks the all-bikini item sold out once every bikini is owned. A click on a slot
 * with an empty id, or on a sold-out slot, does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

// Shop slot i: ShopPanel.Value/Price/Sale; a slot with a store id buys it through BillingManager.
public class UIShopListItem : UIListItem
{
	public Text txtValue;
	public Text txtPrice;
	public Text txtSale;
	public GameObject objSale;
	public GameObject objSoldOut;

	private int index;

	public override void UpdateData(int index)
	{
		this.index = index;
		txtValue.text = ShopPanel.Value[index].ToString("N0");
		txtPrice.text = ShopPanel.Price[index].ToString("N0");
		txtSale.text = string.Format("{0}%", ShopPanel.Sale[index]);
		objSale.SetActive(ShopPanel.Sale[index] > 0);
		Refresh();
	}

	public void Refresh()
	{
		objSoldOut.SetActive(ShopPanel.Item[index] == ShopPanel.ITEM_BIKINI_ALL && AppData.CheckBikiniAll());
	}

	public void OnClick()
	{
		if (ShopPanel.Item[index].Length == 0 || objSoldOut.activeSelf)
			return;

		BillingManager.Instance.Purchase(ShopPanel.Item[index]);
	}
}
