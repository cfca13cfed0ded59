using UnityEngine.UI;

// Free coins: the offerwall's pending rewards and the TNK list's points turn into coins.
public class FreeChargerPopup : BasePopup
{
	public static FreeChargerPopup Instance { get; private set; }

	public Text txtAdPopcorn;
	public Text txtTnk;

	public int AdPopcornCoinTotal { get; set; }
	public int AdPopcornCoin { get; set; }
	public int TnkCoin { get; set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();
		TnkAd.Plugin.Instance.queryPoint(AppData.TNK_EVENT_HANDLER);
	}

	protected override void Update()
	{
		base.Update();
		txtAdPopcorn.text = string.Format("{0} / {1}", AdPopcornCoin, AdPopcornCoinTotal);
		txtTnk.text = TnkCoin.ToString();
	}

	public void OnBtnAdPopcorn()
	{
		IgaworksManager.Offerwall();
	}

	public void OnBtnTnk()
	{
		TnkAd.Plugin.Instance.showAdList();
	}

	public void OnBtnGetAdPopcorn()
	{
		GetCoin(1);
	}

	// Spends the TNK points; TnkEventHandler.onReturnPurchaseItem then calls GetCoin(0).
	public void OnBtnGetTnk()
	{
		if (TnkCoin > 0)
			TnkAd.Plugin.Instance.purchaseItem(TnkCoin, "coin", AppData.TNK_EVENT_HANDLER);
	}

	// Source 0: the TNK points just spent become coins; 1: the oldest offerwall reward is
	// confirmed, and IgaworksManager pays it when the confirmation comes back.
	public void GetCoin(int source)
	{
		if (source == 0)
		{
			AppData.Coin += TnkCoin;
			TnkCoin = 0;
		}
		else
		{
			IgaworksManager.Instance.GetReward();
		}
	}
}
