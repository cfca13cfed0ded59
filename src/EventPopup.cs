/*
 * Shows an event offer by product id, with its localized description and, every frame, the time
 * left on that event's counter. OK buys through the store, or, for the bikini-for-diamonds offer,
 * takes 99 gems for a random bikini. When all bikinis are already owned, it only clears that
 * event's time.
 */
using UnityEngine.UI;

// An event offer: the bikini-for-diamonds one is paid in diamonds, the others through the store.
public class EventPopup : BasePopup
{
	public static EventPopup Instance { get; private set; }

	public Text txtDesc;
	public Text txtTime;

	private const int BIKINI_GEM = 99;
	private string productId;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public void Show(string productId)
	{
		this.productId = productId;
		txtDesc.text = GoogleDocsLocalization.Instance.Get(productId);
		Show();
	}

	protected override void Update()
	{
		base.Update();
		int time = productId == ShopPanel.ITEM_EVENT_BIKINI_GEM_99 ? AppData.EventBikiniTime : AppData.EventTime;
		txtTime.text = TimeManager.ToString(time, TimeManager.TimeFormat.HMS);
	}

	public override void OnBtnOK()
	{
		if (productId != ShopPanel.ITEM_EVENT_BIKINI_GEM_99)
		{
			BillingManager.Instance.Purchase(productId);
		}
		else if (AppData.CheckBikiniAll())
		{
			AppData.EventBikiniTime = 0;
		}
		else if (AppData.Gem < BIKINI_GEM)
		{
			UIMessage.Instance.ShowLocalizedText("not_enough_gem", 3f);
			return;
		}
		else
		{
			AppData.Gem -= BIKINI_GEM;
			AppData.GetRandomBikini();
			AppData.EventBikiniTime = 0;
			UIMessage.Instance.ShowLocalizedText("bought", 3f);
		}
		base.OnBtnOK();
	}
}
