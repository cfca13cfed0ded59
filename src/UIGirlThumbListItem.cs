using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A girl of ProposalPanel: locked until her boss is beaten, marked when her bikini is open.
/// </summary>
public class UIGirlThumbListItem : UIListItem
{
	public Toggle toggle;
	public Image imgThumb;
	public GameObject imgLock;
	public GameObject imgBikini;

	private int index;

	public override void UpdateData(int index)
	{
		this.index = index;
		imgThumb.overrideSprite = ResourceCache.Load<Sprite>(AppData.ATLAS_UI, string.Format("GirlSmall{0:00}", index));
		Refresh();
	}

	public void Refresh()
	{
		int clear = AppData.GetGirlClear(index);
		imgLock.SetActive(clear == 0);
		imgBikini.SetActive(clear == 2);
		toggle.isOn = index == UserDataManager.SelectedGirl;
	}

	// The toggle's handler: one girl is selected at a time.
	public void OnToggle(bool on)
	{
		if (!on)
			return;
		foreach (var cell in transform.parent.GetComponentsInChildren<UIGirlThumbListItem>())
			cell.toggle.isOn = cell == this;
		UserDataManager.SelectedGirl = index;
		ProposalPanel.Instance.Refresh(index);
	}
}
