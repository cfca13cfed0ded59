/*
 * On start, replaces the sibling Text's content with the localized string for key, inserting param
 * when isFormat is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Text))]
public class LocalizedText : MonoBehaviour {
	public string key;
	public bool isFormat;
	public string param;

	// 현재 국가언어에 따른 문자열 치환
	void Start () {
		Text text = GetComponent<Text> ();
		text.text = !isFormat ? GoogleDocsLocalization.Instance.Get (key) : string.Format (GoogleDocsLocalization.Instance.Get (key), param);
	}
}
