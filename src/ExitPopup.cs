/*
 * Confirms leaving: OK closes the popup through the base class, then quits the app.
 */
using UnityEngine;

public class ExitPopup : BasePopup
{
	public static ExitPopup Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void OnBtnOK()
	{
		base.OnBtnOK();
		Application.Quit();
	}
}
