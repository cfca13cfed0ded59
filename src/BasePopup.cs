/*
 * Base for popups that scale a child named Box and fire OK or Cancel handlers. Show and Close both
 * set time to duration. Update pulses the box while time is positive. Once time goes negative,
 * Update either settles the box at full scale or deactivates the object, depending on show. Close
 * clears both events, so handlers registered for one showing never carry over to the next.
 */
using UnityEngine;

public class BasePopup : MonoBehaviour {
    public delegate void EventHandler();

    public event EventHandler OnOK;
    public event EventHandler OnCancel;

    protected const float duration = 0.1f;

    protected Transform tm;

    protected Transform box;

    protected float time;

    protected bool show;

    public bool Visible { get { return show; } private set { } }

    protected virtual void Awake() {
        tm = transform;
        // Update writes box.localScale whenever time is nonzero, so a subclass that calls Show
        // needs a Box child.
        box = tm.FindChild("Box");
        if (box != null) {
            box.localScale = Vector3.one * 0.01f;
        }

        Vector3 v = tm.localPosition;
        v.x = 0f;
        tm.localPosition = v;
    }

    protected virtual void Start() {
        gameObject.SetActive(false);
    }

    protected virtual void Update() {
        if (time > 0f) {
            // Scale is 1 at the start (time equal to duration gives sin(pi) = 0) and peaks at 1.1
            // when time is duration/2.
            box.localScale = Vector3.one * (1f + Mathf.Sin(Mathf.PI * time / duration) * duration);
            time -= Time.deltaTime;
            // An exact zero would leave the popup in the idle branch without finishing, so it is
            // pushed to -1.
            if (time == 0f) {
                time = -1f;
            }
        }
        else if (time < 0f) {
            if (show) {
                box.localScale = Vector3.one;
                time = 0f;
            } else {
                gameObject.SetActive(false);
            }
        }
    }

    protected virtual void Close() {
        time = duration;
        show = false;
        OnOK = null;
        OnCancel = null;
    }

    public virtual void OnBtnOK() {
        // The handler is captured before Close nulls the event, so it can still be raised after
        // closing.
        var e = OnOK;
        Close();
        if (e != null) {
            e();
        }
    }

    public void OnBtnCancel() {
        var e = OnCancel;
        Close();
        if (e != null) {
            e();
        }
    }

    protected virtual void OnBtnClose() {
        Close();
    }

    public virtual void Show() {
        time = duration;
        show = true;
        gameObject.SetActive(true);
    }
}
