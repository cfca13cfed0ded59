/*
 * Sells real girls for gems at a rising price and lists the bought ones as cells. Price reads
 * PRICE at AppData.RealCount, so each purchase moves to the next entry. OnBtnBuy charges the
 * price, stores AppData.NextRealGirl in the next slot, opens RealGirlPanel for her, rebuilds the
 * list, sends tracking events and asks for a cloud save. Create also sets the buy button, price
 * and count labels and refreshes GamePanel, SkillPanel and GiftPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class RealPanel : ListPanel<UIRealListItem>
{
	public static int[] PRICE = new int[] { 1, 3, 7, 13, 22, 36, 57, 88, 134, 201, 298, 439, 643, 934, 1352, 1947, 2793, 3992, 5689, 8085 };

	public static RealPanel Instance
	{
		get;
		private set;
	}

	public override int NumberOfCells()
	{
		return AppData.RealCount;
	}

	public static int Price
	{
		get
		{
			// With 3 bought the price is PRICE[3] = 13; once 20 are bought it stays at 12782.
			return AppData.RealCount < 20 ? PRICE[AppData.RealCount] : 12782;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		
		Instance = this;

        UserDataManager.AddValueChangedHandler("key_gem", (value)=> {
            txtGem.text = value.ToString();
        });
        txtGem.text = AppData.Gem.ToString("N0");
    }

	protected override void Start()
	{
		base.Start();

		if(AppData.RealCount > 0)
		{
			// Caps the list at 20 cells, the length of PRICE.
			Create(Mathf.Min(20, AppData.RealCount));
		}
		else
		{
			ClearAllCells();
		}
	}

	public override void Show()
	{
		base.Show();
		Create();

        GamePanel.Instance.hands[5].SetActive(false);
        
		if(AppData.GetTutorial(AppData.TUTORIAL_REBIRTH) || AppData.GetTutorial(AppData.TUTORIAL_DIAMOND))
        {
            if(AppData.GetTutorial(AppData.TUTORIAL_REAL_GIRL) == false)
            {
                hand.SetActive(true);
                AppData.SetTutorial(AppData.TUTORIAL_REAL_GIRL, true);
            }
        }        
    }	

	/// <summary>
	/// Next girl to sell, taken from AppData.NextRealGirl in Create; -1 hides the buy button.
	/// </summary>
	int next = -1;
	public Text txtGem;
	public Text txtPrice;
	public GameObject btnBuy;
	public GameObject txtDesc;
	public GameObject hand;
	public Text txtCount;
	

	public override void Create()
	{
		base.Create();

		next = AppData.NextRealGirl;
		btnBuy.SetActive(next != -1);        		
		txtPrice.text = Price.ToString("N0");
		txtDesc.SetActive(AppData.RealCount == 0);

		CheckNew();

		GamePanel.Instance.UpdateInfo();	
		SkillPanel.Instance.Refresh();	
		GiftPanel.Instance.Refresh();
    }

	public bool CheckNew()
	{
		bool ret = false;
		foreach(var cell in cells)
		{
			if(cell.CheckNew()) ret = true;
		}
		// Bought count over the table size, for example (3/20).
		txtCount.text = string.Format("({0}/{1})", AppData.RealCount, PRICE.Length);
		return ret;
	}

	public void OnBtnBuy()
	{
		// 돈이 모자람
		if(AppData.Gem < Price)
		{
			UIMessage.Instance.ShowLocalizedText("not_enough_gem", 3);
			return;
		}

		// 결제
		AppData.Gem -= Price;

		hand.SetActive(false);

		// 설정
		AppData.RealSlot[AppData.RealCount++] = next;

		AppData.RealLevel[next] = 1;
		AppData.RealAlbum[next] = 1;

		// 이미지 추가
		GirlManager.Instance.NewRealGirl(GirlManager.Instance.GetRealGirl(next).ImageIndex);

		RealGirlPanel.Instance.Show(next);

		Create(AppData.RealCount);

		TnkAd.Plugin.Instance.actionCompleted("Real");
		IgaworksManager.Retention("Real", "Buy");
		IgaworksManager.FirstTimeExperience("Real", "Buy");
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Real", "Buy", AppData.Level.ToString());
		TapjoyUnity.Tapjoy.TrackEvent("Real", "Buy", next.ToString(), string.Empty, "Level", AppData.Level, "Rebirth", AppData.Rebirth, "Diamond", AppData.Gem);
		CloudSaveManager.Instance.Save(0.75f);
    }	
}
