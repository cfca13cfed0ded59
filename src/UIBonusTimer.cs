/*
 * Hidden on Awake. Show starts a 180 s countdown; once it runs out, the label reads GET, and a
 * click pays 3 tickets, marks the first-time bonus tutorial done and hides the timer.
 */
using UnityEngine;
using UnityEngine.UI;

// The first-play reward: after its countdown a press pays tickets and sets tutorial 14.
public class UIBonusTimer : MonoBehaviour
{
	public static UIBonusTimer Instance { get; private set; }

	public Text txtTime;

	private const float DURATION = 180f;
	private const int REWARD = 3;
	private float time;

	public bool Visible { get { return gameObject.activeSelf; } }

	private void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		time = DURATION;
		gameObject.SetActive(true);
	}

	private void Update()
	{
		time -= Time.deltaTime;
		// Seconds round up, so 0.3 s left shows as 1 s.
		txtTime.text = time > 0f ? TimeManager.ToString((long)Mathf.Ceil(time), TimeManager.TimeFormat.HMS) : "GET";
	}

	public void OnClick()
	{
		if (time > 0f)
			return;

		AppData.Ticket += REWARD;
		AppData.SetTutorial(AppData.TUTORIAL_FIRST_TIME_BONUS, true);
		UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("noti_ticket_reward"), REWARD), 3f);
		gameObject.SetActive(false);
	}
}
