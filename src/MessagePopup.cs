/*
 * Singleton message box built on BasePopup. It is reachable through static Show overloads that
 * forward to the instance, or through chained Set methods that each return the popup. Handlers
 * given by either path are added to the inherited OnOK and OnCancel events. The base Close clears
 * those events, so the handlers apply to one showing only.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : BasePopup {
    public static MessagePopup Instance { get; private set; }

    public enum eButtonStyle {
        OK, OKCancel
    }

    public Text txtOK;
    public Text txtCancel;
    public Text txtMessage;
    public Text txtTitle;

    public GameObject btnCancel;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public static void Show(string message) {
        Instance.ShowMessage(message, eButtonStyle.OK, null, null);
    }

    public static void Show(string message, EventHandler onOK) {
        Instance.ShowMessage(message, eButtonStyle.OK, onOK, null);
    }

    public static void Show(string message, eButtonStyle style, EventHandler onOK, EventHandler onCancel) {
        Instance.ShowMessage(message, style, onOK, onCancel);
    }

    /// <summary>
    /// The Set methods don't open the popup; a chain ends with the inherited Show, e.g.
    /// SetTitle(t).SetMessage(m).Show().
    /// </summary>
    public MessagePopup SetButtons(eButtonStyle style) { btnCancel.SetActive(style == eButtonStyle.OKCancel); return this; }
    public MessagePopup SetTitle(string title) { txtTitle.text = title; return this; }
    public MessagePopup SetMessage(string message) { txtMessage.text = message; return this; }
    public MessagePopup SetOKHandler(EventHandler onOK) { OnOK += onOK; return this; }
    public MessagePopup SetCancelHandler(EventHandler onCancel) { OnCancel += onCancel; return this; }
    
    private void ShowMessage(string message, eButtonStyle style, EventHandler onOK, EventHandler onCancel) {
        // Null handlers are skipped. Handlers are appended, so any added earlier through
        // SetOKHandler or SetCancelHandler also fire.
        if (onOK != null) {
            OnOK += onOK;
        }
        if (onCancel != null) {
            OnCancel += onCancel;
        }
        switch (style) {
            case eButtonStyle.OK:
                btnCancel.SetActive(false);
                break;
            case eButtonStyle.OKCancel:
                btnCancel.SetActive(true);
                break;
        }
        // The title is not touched here, so it keeps whatever text it last had.
        txtMessage.text = message;
        Show();
    }

    protected override void OnBtnClose()
    {
        // Closing counts as cancelling, so OnCancel handlers run when the popup is dismissed.
        OnBtnCancel();
    }
}
