/*
 * Detail popup for one real-girl entry that also offers salvage. Show(data) fills the texts and
 * computes a coin cost from RealPanel.Price and the entry's Spent value. OnBtnOK charges that
 * cost, refunds Spent as gems, removes the entry from the player's slots and resets its level. It
 * then refreshes the panel and the girl manager, reports analytics, and closes through the base
 * handler. The salvaged flag blocks a second salvage during the same showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RealGirlPopup : BasePopup {
    public static RealGirlPopup Instance { get; private set; }

    public Text txtName;

    public Image imgIcon;

    public Text txtLevel;

    public Text txtX;

    public Text txtY;

    public GameObject objNext;

    public Text txtNextX;

    public Text txtNextY;

    public Text txtCoin;

    public Text txtDiamond;

    private int cost;

    private int spent;

    private RealGirlData data;

    private bool salvaged;

    protected override void Awake() {
        base.Awake();
        Instance = this;
    }

    public void Show(RealGirlData data) {
        Show();
        this.data = data;
        txtName.text = data.Name;
        imgIcon.overrideSprite = data.Icon;
        imgIcon.SetNativeSize();

        // A MaxLevel of 0 means no cap, so only the current level is shown.
        txtLevel.text = data.MaxLevel == 0 ? string.Format("Lv.{0}", AppData.RealLevel[data.Index]) : string.Format("Lv.{0} (MAX Lv.{1})", AppData.RealLevel[data.Index], data.MaxLevel);
        txtX.text = data.EffectXDesc;
        txtY.text = data.EffectYDesc;

        // The next-level block is hidden once the stored level equals MaxLevel.
        objNext.SetActive(data.MaxLevel != AppData.RealLevel[data.Index]);
        txtNextX.text = data.EffectNextXDesc;
        txtNextY.text = data.EffectNextYDesc;

        int price = RealPanel.Price;
        spent = data.Spent;
        // Cost is 5 raised to log10(price + spent), rounded, plus 35: price + spent = 100 gives
        // 5^2 = 25, so the cost is 60.
        cost = (int)Mathf.Round(Mathf.Pow(5f, Mathf.Log10(price + spent))) + 35;
        txtCoin.text = cost.ToString("N0");
        txtDiamond.text = spent.ToString("N0");

        salvaged = false;
    }

    public override void OnBtnOK()
    {
        if (salvaged) {
            return;
        }

        if (cost > AppData.Coin) {
            UIMessage.Instance.ShowLocalizedText("not_enough_coin", 3f);
            return;
        }

        salvaged = true;

        AppData.Coin -= cost;
        AppData.Gem += spent;
        // Each slot from SlotIndex up to RealCount - 1 takes the value of the next slot, closing
        // the gap before RealCount is decremented.
        for (int i = data.SlotIndex; i < AppData.RealCount; i++)
        {
            AppData.RealSlot[i] = AppData.RealSlot[i + 1];
        }
        AppData.RealCount--;
        AppData.RealLevel[data.Index] = 0;

        // The panel is rebuilt only after the slots, count and level are updated, so it already
        // sees the entry removed.
        RealPanel.Instance.Create();
        RealPanel.Instance.CheckNew();
        GirlManager.Instance.RemoveRealGirl(data.Index);

        UIMessage.Instance.ShowLocalizedText("salvaged", 3f);

        TnkAd.Plugin.Instance.actionCompleted("Salvage");
        IgaworksManager.Retention("Game", "Salvage");
        IgaworksManager.FirstTimeExperience("Game", "Salvage");

        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Game", "Salvage", AppData.Level.ToString());
        TapjoyUnity.Tapjoy.TrackEvent("Game", "Salvage", data.Index.ToString(),
            AppData.RealCount.ToString(),
            "Level", (long)AppData.Level,
            "Rebirth", (long)AppData.Rebirth,
            "PlayTime", UserDataManager.PlayTime);

        // Closing comes last, after the salvage is applied, and it also raises any OnOK handlers.
        base.OnBtnOK();
    }
}
