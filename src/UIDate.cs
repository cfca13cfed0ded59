/*
 * Displays the stored level value plus one as digit sprites, then slides and fades that display
 * in, holds it, and fades it out. Awake registers a change handler for key_level and hides the
 * group. Each change calls Refresh, which fills the digit images from right to left and then
 * starts AnimShow.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIDate : MonoBehaviour {
	public static UIDate Instance { get; private set; }

	public Transform tmNumbers;
	CanvasGroup group;
	Image[] numbers;

	void Awake() {
		Instance = this;

		group = GetComponent<CanvasGroup>();
		numbers = tmNumbers.GetComponentsInChildren<Image>();

		// 클리어한 레벨의 중앙에 일자표시 노출
		UserDataManager.AddValueChangedHandler("key_level", (object value) => {
			Refresh((int)value + 1);
		});
		group.alpha = 0f;
	}

	// 레벨 갱신
	void Refresh(int value) {
		int last = numbers.Length - 1;
		for (int i = last; i >= 0; i--) {
			// The rightmost image is always shown, so 0 still displays as one digit, and unused
			// leading positions are hidden. For example, 12 with three images gives 2, then 1,
			// then a hidden slot.
			if (i == last || value > 0) {
				numbers[i].gameObject.SetActive(true);
				numbers[i].sprite = UIDatePoint.Instance.numberSprites[value % 10];
				value /= 10;
			} else {
				numbers[i].gameObject.SetActive(false);
			}
		}
		StartCoroutine(AnimShow());
	}

	// 등장 연출
	IEnumerator AnimShow() {
		group.alpha = 0f;
		float time = 0f;
		float duration = 0.75f;
		Vector3 pos = group.transform.localPosition;
		while (time < duration) {
			yield return new WaitForFixedUpdate();
			time += Time.deltaTime;
			// Sine easing moves the group up from 300 to 350 while alpha rises from 0 to 1.
			pos.y = Mathf.Lerp(300f, 350f, Mathf.Sin((time / duration) * Mathf.PI * 0.5f));
			group.transform.localPosition = pos;
			group.alpha = Mathf.Sin((time / duration) * Mathf.PI * 0.5f);
		}
		yield return new WaitForSeconds(0.5f);
		time = 0f;
		duration = 0.7f;
		while (time < duration) {
			yield return new WaitForFixedUpdate();
			time += Time.deltaTime;
			pos.y = Mathf.Lerp(350f, 300f, Mathf.Sin((time / duration) * Mathf.PI * 0.5f));
			group.transform.localPosition = pos;
			group.alpha = 1f - Mathf.Sin((time / duration) * Mathf.PI * 0.5f);
		}
		group.alpha = 0f;
	}
}
