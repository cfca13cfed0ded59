using UnityEngine.UI;

// The note's offer: OK runs the handler set for this show.
public class NotePopup : BasePopup
{
	public static NotePopup Instance { get; private set; }

	public Text txtMessage;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public NotePopup SetOKHandler(EventHandler handler)
	{
		OnOK += handler;
		return this;
	}

	public void Show(string text)
	{
		txtMessage.text = text;
		Show();
	}
}
