/*
 * Showing the panel swaps in the background chosen in PolaroidPanel and brings up the selected
 * girl in place of the current one. It also records the trip and adds the love points at once.
 * EndHide undoes the background and girl swap.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The trip: the selected girl at the place picked in PolaroidPanel; it pays love points once.
/// </summary>
public class TripPanel : BasePanel
{
	// A trip pays this many girls' worth of love points.
	private const int BONUS = 10;

	public static TripPanel Instance { get; private set; }

	public Text txtName;
	public Text txtLovePoint;

	private Girl girl;
	private bool away;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();

		BackgroundManager.Instance.Change(PolaroidPanel.Instance.GetBackground());
		// away makes EndHide restore only after a Show, and only once.
		away = true;

		int index = UserDataManager.SelectedGirl;
		girl = GirlManager.Instance.GetGirl(index);
		if (girl != null)
		{
			if (GirlManager.Instance.Current != girl)
				GirlManager.Instance.Current.Disappear();
			girl.Appear(AppData.GetGirlClear(index) == 2);
			girl.Feel();
		}
		// Girls past the opened count show ??? instead of their name.
		txtName.text = index < AppData.OpenedGirlCount ? GoogleDocsLocalization.Instance.Get(string.Format("girl_{0:00}", index)) : "???";
		AppData.AddGirlTrip(index);

		// e.g. a Bonus of 5 with a real girl effect of 0.2 gives 5 × 10 × 1.2 = 60.
		double love = DataManager.Girl.Bonus * BONUS * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.PlayLovePoint));
		AppData.DatePoint += love;
		txtLovePoint.text = "+" + Utils.ToMetricPrefixString(love);
		SoundManager.Instance.Play("point_get");
	}

	public void OnBtnClose()
	{
		Hide();
	}

	protected override void EndHide()
	{
		base.EndHide();
		if (!away)
			return;
		away = false;
		BackgroundManager.Instance.Restore();
		if (girl == null)
			return;
		Girl current = GirlManager.Instance.Current;
		// The trip girl leaves and the current one comes back; when they are the same girl, she
		// only appears again.
		if (girl != current)
			girl.Disappear();
		current.Appear();
		girl = null;
	}
}
