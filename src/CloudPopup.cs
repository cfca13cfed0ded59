using UnityEngine.UI;

// Cloud save and load of the game, with the time of the last save.
public class CloudPopup : BasePopup
{
	public static CloudPopup Instance { get; private set; }

	public Text txtLastSaved;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	protected override void Update()
	{
		base.Update();
		txtLastSaved.text = AppData.LastSaved == 0 ? "-" : TimeManager.ToString(AppData.LastSaved, TimeManager.TimeFormat.DateTime, true);
	}

	public void OnBtnSave()
	{
		CloudSaveManager.Instance.Save(0f);
	}

	public void OnBtnLoad()
	{
		CloudSaveManager.Instance.Load();
	}
}
