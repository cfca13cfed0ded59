/*
 * Lists every girl as a toggle cell and shows details for the one whose toggle is on: her name,
 * bikini state, info items and whether a ticket is needed. Awake builds the cells, turns the first
 * one on and keeps the ticket label in step through a value-changed handler. OnBtnGo reads the
 * selected girl's clear state, charges one ticket when it is 1, sends tracking events and opens
 * HighLowPanel. Hiding can show a one-time hint, and the end of hiding can start the first-play
 * bonus timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProposalPanel : ListPanel<UIGirlThumbListItem>
{
	public static ProposalPanel Instance
	{
		get;
		private set;
	}
	public Text txtName;
	public GameObject panelInfo;
	public Text txtTicket;
	public GameObject hand;
	public Text txtBikini;
	public GameObject objTicket;

	private UIInfoItem[] items;
	
	public override int NumberOfCells()
	{
		return AppData.TotalGirlCount;
	}

	protected override void Awake()
	{
		base.Awake();
		
		Instance = this;
		items = panelInfo.GetComponentsInChildren<UIInfoItem>();		

		UpdateData();

		UserDataManager.AddValueChangedHandler("key_ticket", (value)=> {
			txtTicket.text = AppData.Ticket.ToString();
		});
	}

	public override void Show()
	{
		base.Show();

		txtTicket.text = AppData.Ticket.ToString();
		foreach(var cell in cells)
		{
			cell.Refresh();
		}

		hand.SetActive(!AppData.GetTutorial(4));
		GamePanel.Instance.hands[6].SetActive(false);

		UpdateInfo();
	}

	protected override void EndHide()
	{
		base.EndHide();

		// Starts the bonus only while its tutorial flag is unset and the timer is not already
		// visible.
		if(AppData.GetTutorial(AppData.TUTORIAL_FIRST_TIME_BONUS) == false && UIBonusTimer.Instance.Visible == false)
		{
			UIMessage.Instance.ShowLocalizedText("first_play_reward", 3);
			UINotice.Instance.ShowLocalizedText("first_play_reward");
			UIBonusTimer.Instance.Show();
		}
	}

	public void UpdateInfo()
	{
		// Refreshes the details for the first cell whose toggle is on; if none is on, the details
		// stay as they were.
		for(int i = 0; i < NumberOfCells(); i++)
		{
			if(cells[i].toggle.isOn)
			{
				Refresh(i);
				break;
			}
		}
	}

	public void UpdateData()
	{
		Create(NumberOfCells());

		// Default 0
		cells[0].toggle.isOn = true;
	}

	public void Refresh(int index)
	{
		int clear = AppData.GetGirlClear(index);
		// Girls at or beyond AppData.OpenedGirlCount show "???"; the key uses two digits, so index
		// 3 reads girl_03.
		txtName.text = index < AppData.OpenedGirlCount ? GoogleDocsLocalization.Instance.Get(string.Format("girl_{0:00}", index)) : "???";
		// Clear state 2 means the bikini is earned: the label shows O and the ticket object is
		// hidden; any other state shows X and keeps it.
		txtBikini.text = clear == 2 ? "O" : "X";

		
		for(int i = 0; i < items.Length; i++)
		{
			items[i].UpdateData(i, index);
		}

		objTicket.SetActive(clear != 2);
	}

	public override void Hide()
	{
		// The hint appears once, because the flag is set right after it is shown.
		if(AppData.GetTutorial(AppData.TUTORIAL_ROMANCE_HIDE) == false)
		{
			UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("tutorial_romance_hide"), AppData.LEVEL_LIMIT_ROMANCE), 3);
			UINotice.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("tutorial_romance_hide"), AppData.LEVEL_LIMIT_ROMANCE));
			AppData.SetTutorial(AppData.TUTORIAL_ROMANCE_HIDE, true);
		}

		base.Hide();
	}

	public void OnBtnGo()
	{
		// Does nothing when GirlManager returns no girl for the selected index.
		if(GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl) == null) return;

		if(AppData.GetTutorial(4) == false)
		{
			hand.SetActive(false);
			AppData.SetTutorial(4, true);
		}

		int clear = AppData.GetGirlClear(UserDataManager.SelectedGirl);
		// State 0 blocks the date with a message, state 1 costs one ticket, and state 2 goes on
		// without a charge.
		if(clear == 0)
		{
			UIMessage.Instance.ShowLocalizedText("clear_boss", 3);
			return;
		}

		if(clear == 1)
		{
			if(AppData.Ticket < 1)
			{
				UIMessage.Instance.ShowLocalizedText("not_enough_ticket", 3);
				return;
			}
			AppData.Ticket -= 1;
		}

		TnkAd.Plugin.Instance.actionCompleted("Romance");
		IgaworksManager.Retention("Romance", "Go");
		IgaworksManager.FirstTimeExperience("Romance", "Go");
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Romance", "Go", AppData.Level.ToString());

		TapjoyUnity.Tapjoy.TrackEvent("Romance", "Go", UserDataManager.SelectedGirl.ToString(), AppData.GetGirlClear(UserDataManager.SelectedGirl).ToString(), "Level", AppData.Level, "Rebirth", AppData.Rebirth);

		HighLowPanel.Instance.Show();

		AdsManager.Instance.ShowInterstitial(AdsManager.eInterstitialInterval.Count);

		UpdateInfo();
	}
}
