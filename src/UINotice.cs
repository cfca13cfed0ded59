using UnityEngine;
using UnityEngine.UI;

// The notice line: keeps the latest tip or hint in view.
public class UINotice : MonoBehaviour
{
	public static UINotice Instance { get; private set; }

	public Text txtNotice;

	private void Awake()
	{
		Instance = this;
	}

	public void Show(string text)
	{
		txtNotice.text = text;
		gameObject.SetActive(true);
	}

	public void ShowLocalizedText(string key)
	{
		Show(GoogleDocsLocalization.Instance.Get(key));
	}
}
