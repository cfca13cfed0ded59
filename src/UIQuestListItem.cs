/*
 * Reads row index+1 of the Quest sheet: column 0 holds the description key, 1 the base target, 2
 * the step per level and 3 the gem reward. UpdateData shows the description, progress and reward
 * and sets the new mark. Claiming pays only once the counter reaches the target; it then raises
 * the quest level, which moves the target, and refreshes GamePanel's quest mark.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Quest i of the Quest sheet: its target grows with AppData.QuestLevel[i]; claiming pays gems.
public class UIQuestListItem : UIListItem
{
	public Text txtDesc;
	public Text txtProgress;
	public Text txtReward;
	public GameObject imgNew;

	private int index;

	private double Target
	{
		// e.g. a base of 10 and a step of 5 at quest level 2 give a target of 20.
		get { return GoogleDocAPI.GetValue<double>("Quest", index + 1, 1) + GoogleDocAPI.GetValue<double>("Quest", index + 1, 2) * AppData.QuestLevel[index]; }
	}

	private int Reward
	{
		get { return GoogleDocAPI.GetValue<int>("Quest", index + 1, 3); }
	}

	// The counter each quest is checked against, as GamePanel, SharePopup and OptionPanel pass it.
	private double Counter
	{
		get
		{
			switch (index)
			{
				case 0: return AppData.DateCount;
				case 1: return AppData.TotalDatePoint;
				case 2: return AppData.Level + 1;
				case 3: return AppData.Level;
				case 4: return AppData.GiftLevelUp;
				case 5: return AppData.NoteCount;
				case 10: return AppData.TotalGem;
				case 11: return AppData.RealCount;
				case 12: return AppData.Rebirth;
				case 13: return AppData.Share;
				case 14: return AppData.Review;
				// Indexes 6 to 9 land here and read skill counts 1 to 4; any index past 14 also
				// lands here.
				default: return AppData.GetSkillCount(index - 5);
			}
		}
	}

	public override void UpdateData(int index)
	{
		this.index = index;
		txtDesc.text = string.Format(GoogleDocsLocalization.Instance.Get(GoogleDocAPI.GetValue<string>("Quest", index + 1, 0)), Target.ToMetricPrefixString());
		txtProgress.text = string.Format("{0} / {1}", Counter.ToMetricPrefixString(), Target.ToMetricPrefixString());
		txtReward.text = Reward.ToString();
		CheckNew();
	}

	public bool CheckNew(object value)
	{
		bool ret = Convert.ToDouble(value) >= Target;
		imgNew.SetActive(ret);
		return ret;
	}

	public bool CheckNew()
	{
		return CheckNew(Counter);
	}

	public void OnBtnGet()
	{
		if (!CheckNew())
			return;

		AppData.Gem += Reward;
		AppData.QuestLevel[index]++;
		UpdateData(index);
		GamePanel.Instance.imgQuestNew.SetActive(QuestPanel.Instance.CheckNew());
		SoundManager.Instance.Play("point_get");
	}
}
