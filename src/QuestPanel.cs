/*
 * Builds one quest cell per AppData.QuestCount, read from a sheet value in Awake, and on each show
 * asks every cell whether it has something new.
 */
using UnityEngine;

public class QuestPanel : ListPanel<UIQuestListItem>
{
	public static QuestPanel Instance
	{
		get;
		private set;
	}

	public override int NumberOfCells()
	{
		return AppData.QuestCount;
	}

	protected override void Awake()
	{
		base.Awake();

		Instance = this;

		UpdateData();
	}

	public override void Show()
	{
		base.Show();
		
		CheckNew();
	}

	public void UpdateData()
	{
		AppData.QuestCount = GoogleDocAPI.GetValue<int>("Common", 5, 3);
		Create(AppData.QuestCount);
	}

	public bool CheckNew(int index, object value)
	{
		return cells[index].CheckNew(value);
	}

	public bool CheckNew()
	{
		// No early exit, so CheckNew runs on each cell even after one has returned true.
		bool ret = false;
		foreach(var cell in cells)
		{
			if(cell.CheckNew()) ret = true;
		}

		return ret;
	}
}
