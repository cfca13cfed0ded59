using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The date: the selected girl comes, a number from 1 to 9 is rolled and the player guesses
/// whether the next is higher or lower. Each right guess pays more love points; a wrong one
/// angers her and ends the date.
/// </summary>
public class HighLowPanel : BasePanel
{
	public static HighLowPanel Instance { get; private set; }

	public Text txtNumber;
	public Text txtCount;
	public Text txtLovePoint;
	public GameObject btnHigh;
	public GameObject btnLow;

	private Girl girl;
	private int number;
	private int count;
	private bool playing;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();

		int index = UserDataManager.SelectedGirl;
		girl = GirlManager.Instance.GetGirl(index);
		if (GirlManager.Instance.Current != girl)
			GirlManager.Instance.Current.Disappear();
		girl.Appear(AppData.GetGirlClear(index) == 2);
		AppData.AddGirlMeet(index);

		count = 0;
		txtCount.text = "0";
		txtLovePoint.text = string.Empty;
		number = Roll();
		playing = true;
		btnHigh.SetActive(true);
		btnLow.SetActive(true);
	}

	private int Roll()
	{
		int next;
		do
		{
			next = Random.Range(1, 10);
		} while (next == number);
		txtNumber.text = next.ToString();
		SoundManager.Instance.Play("dice");
		return next;
	}

	public void OnBtnHigh()
	{
		Guess(true);
	}

	public void OnBtnLow()
	{
		Guess(false);
	}

	private void Guess(bool high)
	{
		if (!playing)
			return;

		int last = number;
		number = Roll();
		if (high == number > last)
		{
			SoundManager.Instance.Play("puzzle_good");
			if (++count % 2 == 1) girl.Feel();
			else girl.Smile();
			// Each right guess in a row pays one more girl's worth of love points.
			double love = DataManager.Girl.Bonus * count * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.PlayLovePoint));
			AppData.DatePoint += love;
			txtCount.text = count.ToString();
			txtLovePoint.text = "+" + Utils.ToMetricPrefixString(love);
		}
		else
		{
			SoundManager.Instance.Play("puzzle_error");
			girl.Anger();
			playing = false;
			btnHigh.SetActive(false);
			btnLow.SetActive(false);
			StartCoroutine(AnimEnd());
		}
	}

	private IEnumerator AnimEnd()
	{
		yield return new WaitForSeconds(1.5f);
		Hide();
	}

	public void OnBtnClose()
	{
		if (playing)
			Hide();
	}

	protected override void EndHide()
	{
		base.EndHide();
		if (girl == null)
			return;
		Girl current = GirlManager.Instance.Current;
		if (girl != null && girl != current)
			girl.Disappear();
		current.Appear();
		girl = null;
	}
}
