/*
 * Lists one row per ten-level block reached, and rebuilds the rows on wake and on each show.
 */
using UnityEngine;

public class HistoryPanel : ListPanel<UIHistoryListItem>
{
	public static HistoryPanel Instance { get; private set; }

	public override int NumberOfCells()
	{
		// For example, LevelMax 29 gives floor(30 / 10) = 3 rows.
		return Mathf.FloorToInt((AppData.LevelMax + 1f) / 10f);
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
		Create();
	}

	public void UpdateData()
	{
		Create(NumberOfCells());
	}
}
