using UnityEngine;
using UnityEngine.UI;

// A slot on the game screen that shows gift `index` once it is owned.
public class UIGiftSlot : MonoBehaviour
{
	public int index;
	public Image image;

	private void Start()
	{
		UserDataManager.AddValueChangedHandler(string.Format("key_item_level_{0:00}", index), (object value) => Refresh());
		Refresh();
	}

	public void Refresh()
	{
		bool owned = AppData.ItemLevel[index] > 0;
		image.gameObject.SetActive(owned);
		if (owned)
			image.sprite = AppData.ItemImage[index];
	}
}
