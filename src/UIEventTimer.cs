using UnityEngine;
using UnityEngine.UI;

// The running offer's countdown on the game screen: AppData.EventTime for the level offers,
// AppData.EventBikiniTime for the bikini-for-diamonds offer. Both count real time down.
public class UIEventTimer : MonoBehaviour
{
	public static UIEventTimer Instance { get; private set; }

	public Text txtTime;

	private const int DURATION = 86400;
	private long last;

	private void Awake()
	{
		Instance = this;
		UserDataManager.AddValueChangedHandler("key_event_bikini", (value) =>
		{
			if (AppData.EventBikiniTime > 0)
				gameObject.SetActive(true);
		});
		gameObject.SetActive(AppData.EventBikiniTime > 0);
	}

	// Starts a level offer when none runs and the event interval has passed; shows a running one.
	public bool Show()
	{
		bool start = AppData.EventTime <= 0 && TimeManager.IsEvent;
		if (start)
		{
			UserDataManager.EventTime = TimeManager.CurrentTime;
			AppData.EventTime = DURATION;
		}
		if (AppData.EventTime > 0)
			gameObject.SetActive(true);
		return start;
	}

	private void Update()
	{
		long now = TimeManager.CurrentTime;
		if (last > 0 && now > last)
		{
			int passed = (int)(now - last);
			if (AppData.EventTime > 0)
				AppData.EventTime = Mathf.Max(0, AppData.EventTime - passed);
			if (AppData.EventBikiniTime > 0)
				AppData.EventBikiniTime = Mathf.Max(0, AppData.EventBikiniTime - passed);
		}
		last = now;

		int time = AppData.EventTime > 0 ? AppData.EventTime : AppData.EventBikiniTime;
		txtTime.text = TimeManager.ToString(time, TimeManager.TimeFormat.HMS);
		if (time <= 0)
		{
			last = 0;
			gameObject.SetActive(false);
		}
	}

	public void OnClick()
	{
		EventPopup.Instance.Show(AppData.EventTime > 0 ? AppData.EventType : ShopPanel.ITEM_EVENT_BIKINI_GEM_99);
	}
}
