/*
 * Hidden on Awake. Show sets the text and a countdown and activates the object, and Update hides
 * it once the countdown reaches zero. A new Show while a message is up replaces the text and
 * restarts the time.
 */
using UnityEngine;
using UnityEngine.UI;

// A message shown over the game for some seconds.
public class UIMessage : MonoBehaviour
{
	public static UIMessage Instance { get; private set; }

	public Text txtMessage;

	private float time;

	private void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	private void Update()
	{
		time -= Time.deltaTime;
		if (time <= 0f)
			gameObject.SetActive(false);
	}

	public void Show(string text, float seconds)
	{
		txtMessage.text = text;
		time = seconds;
		gameObject.SetActive(true);
	}

	public void ShowLocalizedText(string key, float seconds)
	{
		Show(GoogleDocsLocalization.Instance.Get(key), seconds);
	}
}
