using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// One line of the intro chat; types its text out and tells IntroPanel when it is done.
/// </summary>
public class UIIntroTalkItem : MonoBehaviour
{
	private const float INTERVAL = 0.03f;

	public Text txtTalk;

	public void Talk(string text, bool immediately)
	{
		if (immediately)
		{
			txtTalk.text = text;
			return;
		}
		StartCoroutine(AnimTalk(text));
	}

	private IEnumerator AnimTalk(string text)
	{
		for (int i = 1; i <= text.Length; ++i)
		{
			txtTalk.text = text.Substring(0, i);
			yield return new WaitForSeconds(INTERVAL);
		}
		IntroPanel.Instance.OnTalkEnd();
	}
}
