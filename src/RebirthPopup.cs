/*
 * Rebirth confirmation popup. Start fills a fixed table of bonuses for dates 70 to 4000 in steps
 * of 10. Show computes the level and gift bonuses for the current player and scrolls the table to
 * the current date. OnBtnOK closes the popup, grants twice the combined bonus as gems and restarts
 * the game. Level and table bonuses come from CalculateBonus, while the gift bonus applies the
 * same SalvageBonus multiplier to GiftLevelUp directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class RebirthPopup : BasePopup {
    public static RebirthPopup Instance { get; private set; }
    
    public Text txtLevelBonus;
    
    public Text txtGiftBonus;
    
    public Text txtTotalBonus;

    public Text txtTotal;

    public Text[] txtNextLevel;

    public Text[] txtNextLevelBonus;

    public Text txtRebirthBonus;
    
    public Text txtDateDays;
    
    public UnityEngine.UI.ScrollRect tableBonus;
    
    private int levelBonus;
    
    private int giftBonus;
    
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        string dates = string.Empty;
        string bonuses = string.Empty;

        dates = "70";
        // Rows start at 70 and then add 80, 90 and so on up to 4000, one per line in each column.
        bonuses = CalculateBonus(70).ToString("N0");
        for (int i = 80; i <= 4000; i += 10)
        {
            dates = string.Format("{0}\n{1:N0}", dates, i);
            bonuses = string.Format("{0}\n{1:N0}", bonuses, CalculateBonus(i));
        }

        txtDateDays.text = dates;
        txtRebirthBonus.text = bonuses;
    }
    
    public override void Show() {
        base.Show();
        
        // 환생 보너스 갱신
        levelBonus = CalculateBonus(AppData.Level + 1);
        // The gift bonus is GiftLevelUp per thousand, scaled by the multiplier and truncated:
        // GiftLevelUp 2500 with no effect gives 2.
        giftBonus = (int)(AppData.GiftLevelUp / 1000f * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.SalvageBonus)));
        txtLevelBonus.text = levelBonus.ToString("N0");
        txtGiftBonus.text = giftBonus.ToString("N0");
        txtTotalBonus.text = (levelBonus + giftBonus).ToString ("N0");
        // The displayed total is doubled to match the gems OnBtnOK grants.
        txtTotal.text = ((levelBonus + giftBonus) * 2).ToString("N0");

        int date = AppData.Level + 1;
        for (int i = 0; i < 2; i++) {
            // This shows the next two multiples of ten above the current date: date 125 gives 130
            // and 140.
            txtNextLevel[i].text = string.Format(GoogleDocsLocalization.Instance.Get("rebirth_next_level_bonus"), ((date / 10) + i + 1) * 10);
            txtNextLevelBonus[i].text = CalculateBonus(((date / 10) + i + 1) * 10).ToString("N0");
        }

        // Date 70 maps to 1 (top) and 4000 maps to 0 (bottom), spread over the 3930-unit span of
        // the table.
        tableBonus.verticalNormalizedPosition = 1 - (date - 70f) / (4000 - 70);
    }

    public override void OnBtnOK()
    {
        // The base handler closes the popup and raises OnOK before the gems and rebirth count
        // change.
        base.OnBtnOK();

        AppData.Gem += (int)((levelBonus + giftBonus) * 2f);
        AppData.Rebirth++;
        GamePanel.Instance.Restart();
        RebirthPanel.Instance.Show();
    }

    private int CalculateBonus(int date) {
        // The date is rounded down to a multiple of ten, reduced by 49, divided by 20 and raised
        // to 1.7, then scaled by 1 plus the SalvageBonus effect and truncated. Date 89 gives
        // 1.55^1.7, about 2.1, so 2 with no effect; dates below 50 give 0.
        return (int)(Mathf.Pow(Mathf.Max(0f, date - (date % 10) - 49f) / 20f, 1.7f) * (1 + GirlManager.Instance.GetRealGirlEffect(AppData.Real.SalvageBonus)));
    }
}
