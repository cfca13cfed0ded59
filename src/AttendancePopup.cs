using UnityEngine;
using UnityEngine.UI;

// Daily attendance: the first show of a day counts the day and pays its reward.
public class AttendancePopup : BasePopup
{
	public static AttendancePopup Instance { get; private set; }

	public Text txtMessage;
	public GameObject[] objChecks;

	// Coins for days 1..7 of each week of attendance.
	private static int[] REWARD = { 5, 5, 10, 10, 15, 15, 30 };

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();
		int today = TimeManager.GetDate(TimeManager.CurrentTime, true);
		if (AppData.BonusLastDate < today)
		{
			AppData.BonusLastDate = today;
			AppData.Coin += REWARD[AppData.BonusDays % 7];
			AppData.BonusDays++;
		}

		int day = (AppData.BonusDays + 6) % 7;
		for (int i = 0; i < objChecks.Length; i++)
			objChecks[i].SetActive(i <= day);
		txtMessage.text = string.Format(GoogleDocsLocalization.Instance.Get("attendance_reward"), AppData.BonusDays, REWARD[day]);
	}
}
