using UnityEngine;

// A menu button with a "new" mark.
public class UIMenuButton : MonoBehaviour
{
	public GameObject imgNew;

	public void New(bool value)
	{
		imgNew.SetActive(value);
	}
}
