using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The disguise screen: it covers the game (and its banner) but keeps showing the girl's HP and
/// the note.
/// </summary>
public class SpyPanel : BasePanel
{
	public static SpyPanel Instance { get; private set; }

	public GameObject imgNote;
	public Slider barHP;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	// The banner is hidden before Visible is set, and shown after it is cleared: AdsManager
	// leaves the banner alone while this panel is visible.
	public override void Show()
	{
		AdsManager.Instance.HideBottom();
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
		AdsManager.Instance.ShowBottom();
	}
}
