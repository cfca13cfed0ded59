using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of SkillPanel: skills 1..5 open from their SKILL_LEVEL_LIMIT day on (Level + 1 as shown).
/// </summary>
public class UISkillListItem : UIListItem
{
	public Text txtName;
	public Text txtLevel;
	public Text txtDesc;
	public Text txtPrice;
	public GameObject btnUpgrade;
	public GameObject imgLock;
	public Text txtLock;

	private int index;

	private bool Locked
	{
		get { return AppData.Level + 1 < SkillManager.SKILL_LEVEL_LIMIT[index]; }
	}

	private double Price
	{
		get { return DataManager.Skill.GetPrice(index, AppData.SkillLevel[index]); }
	}

	public override void UpdateData(int index)
	{
		this.index = index;
		Refresh();
	}

	public void Refresh()
	{
		var loc = GoogleDocsLocalization.Instance;
		txtName.text = index == 0 ? loc.Get(string.Format("man_name_{0:00}", AppData.ManName)) : loc.Get(SkillManager.SKILL_NAME[index]);
		txtLevel.text = string.Format("Lv.{0}", AppData.SkillLevel[index]);
		txtDesc.text = string.Format(loc.Get(SkillManager.SKILL_NAME[index] + "_desc"), Utils.ToMetricPrefixString(DataManager.Skill.Damage(index)));
		txtPrice.text = Utils.ToMetricPrefixString(Price);
		txtLock.text = string.Format("{0}{1}", SkillManager.SKILL_LEVEL_LIMIT[index], loc.Get("days"));
		imgLock.SetActive(Locked);
		btnUpgrade.SetActive(!Locked);
	}

	public bool CheckNew(double datePoint)
	{
		return !Locked && datePoint >= Price;
	}

	public void OnBtnUpgrade()
	{
		double price = Price;
		if (Locked || AppData.DatePoint < price)
			return;

		// Level and tutorial first, so the love point handlers see them.
		AppData.SkillLevel[index] += 1;
		// The first upgrade ends the skill tutorial; the gift one waits for love points (GamePanel).
		if (UserDataManager.GetInt(AppData.KEY_TUTORIAL) == 1)
			UserDataManager.SetInt(AppData.KEY_TUTORIAL, 2);
		AppData.DatePoint -= price;
		SoundManager.Instance.Play("upgrade");

		if (index > 0 && AppData.SkillLevel[index] == 1)
			GamePanel.Instance.btnSkill[index - 1].SetActive(true);

		GamePanel.Instance.UpdateInfo();
		SkillPanel.Instance.Refresh();
	}
}
