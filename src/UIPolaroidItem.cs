using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A trip place of PolaroidPanel; its toggle picks the place.
/// </summary>
public class UIPolaroidItem : MonoBehaviour
{
	public Image imgPhoto;
	public Text txtName;
	public Toggle toggle;

	public bool IsChecked
	{
		get { return toggle.isOn; }
	}

	public void UpdateData(Sprite photo, string name)
	{
		imgPhoto.sprite = photo;
		txtName.text = GoogleDocsLocalization.Instance.Get(name);
	}

	// Checks this place alone (the toggle's events, if any, go on to PolaroidPanel).
	public void Select()
	{
		foreach (var item in transform.parent.GetComponentsInChildren<UIPolaroidItem>())
			item.toggle.isOn = item == this;
	}
}
