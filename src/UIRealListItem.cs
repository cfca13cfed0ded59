/*
 * Shows the real girl in RealSlot[index] and records that slot on her data. Level up costs
 * data.Price gems, raises AppData.RealLevel at her own Index and rebuilds RealPanel. Salvage opens
 * RealGirlPopup with her data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bought real girl of RealPanel (slot i): level up for diamonds, or salvage.
/// </summary>
public class UIRealListItem : UIListItem
{
	public Image imgIcon;
	public Text txtName;
	public Text txtLevel;
	public Text txtDesc;
	public Text txtPrice;
	public GameObject btnLevelUp;
	public GameObject imgNew;

	private RealGirlData data;

	private bool Max
	{
		// A MaxLevel of 0 means no cap, so Max stays false and the level-up button always shows.
		get { return data.MaxLevel != 0 && data.Level >= data.MaxLevel; }
	}

	public override void UpdateData(int index)
	{
		data = GirlManager.Instance.GetRealGirl(AppData.RealSlot[index]);
		data.SlotIndex = index;
		imgIcon.overrideSprite = data.Icon;
		txtName.text = data.Name;
		txtLevel.text = data.MaxLevel == 0 ? string.Format("Lv.{0}", data.Level) : string.Format("Lv.{0} (MAX Lv.{1})", data.Level, data.MaxLevel);
		txtDesc.text = string.Format("{0}\n{1}", data.EffectXDesc, data.EffectYDesc);
		txtPrice.text = data.Price.ToString("N0");
		btnLevelUp.SetActive(!Max);
	}

	public bool CheckNew()
	{
		bool result = !Max && AppData.Gem >= data.Price;
		imgNew.SetActive(result);
		return result;
	}

	public void OnBtnLevelUp()
	{
		if (Max)
			return;
		if (AppData.Gem < data.Price)
		{
			UIMessage.Instance.ShowLocalizedText("not_enough_gem", 3);
			return;
		}
		// The price is kept before the level changes, so the gems taken are the price shown for
		// this level.
		int price = data.Price;
		AppData.RealLevel[data.Index] += 1;
		AppData.Gem -= price;
		SoundManager.Instance.Play("upgrade");
		// Rebuilds the cells and the panels that show the girls' effects.
		RealPanel.Instance.Create();
	}

	public void OnBtnSalvage()
	{
		RealGirlPopup.Instance.Show(data);
	}
}
