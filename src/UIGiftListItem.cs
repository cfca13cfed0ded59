using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gift of GiftPanel, bought 1, 10 or 100 levels at a time. Owned gifts hit the girl once a
/// second (the game clock's tick), harder while skill slot 2 runs.
/// </summary>
public class UIGiftListItem : UIListItem
{
	private static readonly int[] COUNT = { 1, 10, 100 };
	private static TimeManager clock;

	public Image imgIcon;
	public Text txtName;
	public Text txtLevel;
	public Text txtDamage;
	public GameObject[] btnUpgrade;
	public Text[] txtPrice;

	private int index;

	public override void UpdateData(int index)
	{
		this.index = index;
		// Cells are built while the panel is hidden, so the hook is set here rather than in Awake.
		if (clock != TimeManager.Instance)
		{
			clock = TimeManager.Instance;
			clock.AddTimerHandler(Hit);
		}
		Refresh();
	}

	private double Price(int count)
	{
		double price = 0;
		int level = AppData.ItemLevel[index];
		for (int i = 0; i < count; ++i)
			price += DataManager.Item.GetPrice(index, level + i);
		return price;
	}

	public void Refresh()
	{
		imgIcon.overrideSprite = AppData.ItemImage[index];
		txtName.text = GoogleDocsLocalization.Instance.Get(string.Format("item_{0:00}", index));
		txtLevel.text = string.Format("Lv.{0}", AppData.ItemLevel[index]);
		txtDamage.text = Utils.ToMetricPrefixString(DataManager.Item.Damage(index));
		for (int i = 0; i < COUNT.Length; ++i)
			txtPrice[i].text = Utils.ToMetricPrefixString(Price(COUNT[i]));
	}

	public bool CheckNew(double datePoint)
	{
		return datePoint >= Price(1);
	}

	// button 0, 1, 2: 1, 10, 100 levels
	public void OnBtnUpgrade(int button)
	{
		int count = COUNT[button];
		double price = Price(count);
		if (AppData.DatePoint < price)
			return;

		bool first = AppData.ItemLevel[index] == 0;
		AppData.ItemLevel[index] += count;
		AppData.GiftLevelUp += count;
		AppData.DatePoint -= price;
		SoundManager.Instance.Play("upgrade");

		if (UserDataManager.GetInt(AppData.KEY_TUTORIAL) == 3)
		{
			GiftPanel.Instance.EndTutorial();
			GamePanel.Instance.EndTutorial();
			// GiftPanel hid the other cells for the tutorial.
			Transform grid = transform.parent;
			for (int i = 0; i < grid.childCount; ++i)
				grid.GetChild(i).gameObject.SetActive(true);
		}

		if (first)
			foreach (var slot in GamePanel.Instance.giftSlots)
				slot.Refresh();
		GamePanel.Instance.UpdateInfo();
		Refresh();
		GiftPanel.Instance.CheckNew();
	}

	private static void Hit(long time)
	{
		Girl girl = GirlManager.Instance.Current;
		if (girl == null || !girl.CanAttack || girl.CurrentHP <= 0 || !GamePanel.Instance.Visible)
			return;
		double damage = 0;
		for (int i = 0; i < AppData.ItemCount; ++i)
			if (AppData.ItemLevel[i] > 0)
				damage += DataManager.Item.Damage(i);
		if (damage <= 0)
			return;
		if (SkillManager.Instance.IsActivated(2))
			damage *= 1 + DataManager.Skill.Damage(3) * 0.01;
		girl.Damage(damage, false, true);
	}
}
