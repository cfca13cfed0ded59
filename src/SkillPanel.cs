using UnityEngine;

/// <summary>
/// Skill upgrades bought with love points: row 0 is the man's tap, rows 1..5 the skills whose
/// buttons sit on the game panel (button i is row i + 1).
/// </summary>
public class SkillPanel : ListPanel<UISkillListItem>
{
	public const int COUNT = 6;

	public static SkillPanel Instance { get; private set; }

	public override int NumberOfCells()
	{
		return COUNT;
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	protected override void Start()
	{
		base.Start();
		UpdateData();
	}

	public override void Show()
	{
		base.Show();
		// The hint hand points at this panel's menu button.
		GamePanel.Instance.hands[0].SetActive(false);
		Refresh();
	}

	public void UpdateData()
	{
		Create(COUNT);
		for (int i = 1; i < COUNT; ++i)
			GamePanel.Instance.btnSkill[i - 1].SetActive(AppData.SkillLevel[i] > 0);
	}

	public void Refresh()
	{
		foreach (var cell in cells)
			cell.Refresh();
	}

	public void UpdateName()
	{
		if (cells.Count > 0)
			cells[0].Refresh();
	}

	public bool CheckNew()
	{
		bool result = false;
		double dp = AppData.DatePoint;
		foreach (var cell in cells)
			if (cell.CheckNew(dp))
				result = true;
		return result;
	}
}
