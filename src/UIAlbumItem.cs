using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A real girl of AlbumPopup: her icon once she is in the album, else a lock.
/// </summary>
public class UIAlbumItem : MonoBehaviour
{
	public Image imgIcon;
	public Text txtName;
	public GameObject imgLock;

	private int index;

	public void Init(int realIndex)
	{
		index = realIndex;
	}

	public void Show()
	{
		bool open = AppData.RealAlbum[index] == 1;
		RealGirlData data = GirlManager.Instance.GetRealGirl(index);
		imgIcon.overrideSprite = data.Icon;
		imgIcon.gameObject.SetActive(open);
		imgLock.SetActive(!open);
		txtName.text = open ? data.Name : "???";
	}
}
