/*
 * Lists one cell per configured item and keeps the owned count and new-badge current. During the
 * gift tutorial, Show moves the tutorial hand onto the first cell's upgrade button and hides the
 * other cells. Show records item 0's level so Hide can show a one-time hint if it was upgraded
 * below the romance level limit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftPanel : ListPanel<UIGiftListItem>
{
	public static GiftPanel Instance { get; private set; }

	public Transform hand;
	public Text txtCount;

	/// <summary>
	/// Item 0's level when the panel was last shown, compared on Hide.
	/// </summary>
	private int giftLevel;

	public override int NumberOfCells()
	{
		return AppData.ItemCount;
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateData();
	}

	public override void Show()
	{
		// The gift hand on the game screen marks the tutorial step; it is handed over to the first
		// cell here.
		if (GamePanel.Instance.hands[1].activeInHierarchy)
		{
			GamePanel.Instance.hands[1].SetActive(false);
			hand.parent = cells[0].btnUpgrade[0].transform;
			hand.GetComponent<UITutorialHand>().Position = new Vector3(-130, -60, 0);
			hand.gameObject.SetActive(true);

			for (int i = 1; i < AppData.ItemCount; ++i)
				cells[i].gameObject.SetActive(false);
		}

		base.Show();
		CheckNew();

		// 첫 진입시 레벨 기록
		giftLevel = AppData.ItemLevel[0];

		AdsManager.Instance.ShowInterstitial(AdsManager.eInterstitialInterval.Time);
	}

	public override void Hide()
	{
		base.Hide();

		if (AppData.Level + 1 < AppData.LEVEL_LIMIT_ROMANCE && giftLevel != AppData.ItemLevel[0] && !AppData.GetTutorial(AppData.TUTORIAL_GIFT_HIDE))
		{
			UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("tutorial_gift_hide"), AppData.LEVEL_LIMIT_ROMANCE), 3f);
			UINotice.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("tutorial_gift_hide"), AppData.LEVEL_LIMIT_ROMANCE));
			AppData.SetTutorial(AppData.TUTORIAL_GIFT_HIDE, true);
		}
	}

	public void UpdateData()
	{
		Create(AppData.ItemCount);
	}

	public void EndTutorial()
	{
		Instance.hand.gameObject.SetActive(false);
		UserDataManager.SetInt("key_tutorial", 4);
	}

	public void Refresh()
	{
		foreach (var cell in cells)
			cell.Refresh();
	}

	/// <summary>
	/// Updates the owned count label, for example (3/10), and reports whether any cell flags
	/// something new at the current love points. Every cell is checked, not just the first hit.
	/// </summary>
	public bool CheckNew()
	{
		int count = 0;
		for (int i = 0; i < AppData.ItemCount; ++i)
			if (AppData.ItemLevel[i] > 0) ++count;
		txtCount.text = string.Format("({0}/{1})", count, AppData.ItemCount);

		bool result = false;
		double datePoint = AppData.DatePoint;
		foreach (var cell in cells)
			if (cell.CheckNew(datePoint))
				result = true;

		return result;
	}
}
