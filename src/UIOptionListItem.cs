/*
 * An option row: UpdateData stores the row index and a click handler, shows the localized name and
 * hides the off mark. A click passes the index to the handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIOptionListItem : UIListItem
{
	public Text txtName;
	public GameObject imgOff;

	private int index;
	private Action<int> handler;

	public void UpdateData(int index, string key, Action<int> handler)
	{
		this.index = index;
		this.handler = handler;
		txtName.text = GoogleDocsLocalization.Instance.Get(key);
		imgOff.SetActive(false);
	}

	public void OnClick()
	{
		handler(index);
	}
}
