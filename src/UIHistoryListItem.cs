using UnityEngine.UI;

// One row per ten days: the last, previous and best play time to reach that day.
public class UIHistoryListItem : UIListItem
{
	public Text txtLevel;
	public Text txtTime;
	public Text txtPrev;
	public Text txtBest;

	public override void UpdateData(int index)
	{
		txtLevel.text = string.Format(GoogleDocsLocalization.Instance.Get("date_count"), (index + 1) * 10);
		txtTime.text = TimeManager.ToString(AppData.LevelHistory[index], TimeManager.TimeFormat.HMS);
		txtPrev.text = TimeManager.ToString(AppData.LevelHistoryPrev[index], TimeManager.TimeFormat.HMS);
		txtBest.text = TimeManager.ToString(AppData.LevelHistoryBest[index], TimeManager.TimeFormat.HMS);
	}
}
