/*
 * Runs the shop list: each child UIShopListItem gets its slot index, and Item, Value, Price and
 * Sale are parallel tables read by that slot. Start subscribes to BillingManager.onPurchased and
 * grants what each purchased id carries: the all-bikini pack, a single bikini, gems or coins, with
 * the two coin event ids also clearing AppData.EventTime. Show works as a toggle, so calling it
 * while the panel is visible hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : BasePanel
{
    public Transform tmItem;

    private UIShopListItem[] items;
    
    public const string ITEM_EVENT_2640 = "thekingoflove_coin_2640";
    public const string ITEM_EVENT_1999_GEM_199 = "thekingoflove_coin_1999";
    public const string ITEM_EVENT_BIKINI_GEM_99 = "thekingoflove_bikini_gem_99";

    public const string ITEM_BIKINI_ALL = "thekingoflove_bikini";

    public static ShopPanel Instance
    {
        get;
        private set;
    }

	/// <summary>
	/// Thirteen slots shared with Value, Price and Sale; an empty string marks a slot with no store
	/// id.
	/// </summary>
	public static string[] Item = new string[] { "", "thekingoflove_coin_1320", "thekingoflove_coin_15600", "", "", "", "", ITEM_BIKINI_ALL, "thekingoflove_coin_200", "thekingoflove_coin_550", "thekingoflove_coin_3450", "thekingoflove_coin_7200", "thekingoflove_gem_999" };

    public static int[] Value = new int[] { 0, 1320, 15600, 0, 10, 120, 0, 0, 200, 550, 3450, 7200, 999 };

    public static int[] Price = new int[] { 0, 9900, 99000, 100, 100, 50, 0, 19900, 1900, 4900, 24900, 49900, 99000 };
    public static int[] Sale = new int[] {  0,   33,    56,   0,   0,  0, 0,   33,    0,   10,   38,    44, 0   };

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        items = tmItem.GetComponentsInChildren<UIShopListItem>();
    }

    protected override void Start()
    {
        base.Start();

        BillingManager.Instance.onPurchased += (item)=>
        {
            switch(item)
            {
                // The pack unlocks every bikini, refreshes slot 7 (the slot whose Item is this
                // id), sets Premium and clears AppData.EventBikiniTime.
                case ITEM_BIKINI_ALL:
					AppData.SetBikiniAll();
					items[7].Refresh();
                    AppData.Premium = true;
                    AppData.EventBikiniTime = 0;
                    break;

                default:
                    // The bikini gem event id contains both words and is kept out of both
                    // branches, so it reaches the coin branch, where its suffix does not parse and
                    // only Premium is set.
                    if(item.Contains("bikini") && item != ITEM_EVENT_BIKINI_GEM_99)
                    {
						// A single bikini id is the pack id followed by a girl index; removing the
						// pack id leaves that number, whose clear state is set to 2.
						AppData.SetGirlClear(int.Parse(item.Replace(ITEM_BIKINI_ALL, string.Empty)), 2);
                    }
                    // 보석
                    else if(item.Contains("gem") && item != ITEM_EVENT_BIKINI_GEM_99)
                    {
                        // The gem amount comes from the id itself, so the gem_999 id adds 999.
                        int amount = int.Parse(item.Replace("thekingoflove_gem_", string.Empty));
                        AppData.Gem += amount;
                        AppData.Premium = true;
                    }
                       
                    // 코인
                    else
                    {
                        // 이벤트 구매
                        if(item == ITEM_EVENT_2640)
                        {
                            AppData.EventTime = 0;
                        }
                        else if(item == ITEM_EVENT_1999_GEM_199)
                        {
                            // This event adds 199 gems here, and its coin suffix 1999 is also
                            // added by the parse below.
                            AppData.EventTime = 0;
                            AppData.Gem += 199;
                        }
                            
                        int amount = 0;
                        // TryParse leaves amount at 0 when the suffix is not a number, so such ids
                        // add no coins but still set Premium.
                        if(int.TryParse(item.Replace("thekingoflove_coin_", string.Empty), out amount))
                        {
                            AppData.Coin += amount;
                        }
                        AppData.Premium = true;
                    }
                    break;
            }

            UIMessage.Instance.ShowLocalizedText("bought", 3);
        };

        UpdateData();
    }

    public override void Show ()
    {
        // A second call while the panel is visible closes it instead.
        if(Visible)
        {
            Hide();
            return;
        }

        base.Show();

        for (int i = 0; i < items.Length; i++)
        {
            items[i].Refresh();
        }

        GamePanel.Instance.hands[7].SetActive(false);        
    }

    public void UpdateData()
    {
        for(int i = 0; i < items.Length; i++)
        {
            items[i].UpdateData(i);
        }
    }
}
