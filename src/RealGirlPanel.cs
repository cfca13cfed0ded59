/*
 * Plays a reveal screen for one real girl. Show(int) runs the base show, then hides the buttons,
 * fills the name, effect text and picture from GirlManager and hides the bottom ad. AnimShow
 * slides two images in from opposite sides and fades and scales the rest in with staggered delays,
 * waiting only on the last one before showing the buttons and calling EndShow. AnimHide plays the
 * reverse and brings the bottom ad back after EndHide; OnBtnGo hides the buttons and starts that
 * hide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RealGirlPanel : BasePanel
{
	/// <summary>
	/// Factor the faded graphics shrink from when shown and grow to when hidden.
	/// </summary>
	private const float START_SIZE = 1.1f;

	public static RealGirlPanel Instance
	{
		get;
		private set;
	}
	public Image[] imgEffect;
	public Text txtName;
	public Text txtDesc;
    public GameObject btnGo;
    public GameObject btnCamera;

	protected override void Awake()
	{
		base.Awake();

		Instance = this;
	}

	public void Show(int index)
	{
		Show();

        btnGo.SetActive(false);
        btnCamera.SetActive(false);

        RealGirlData data = GirlManager.Instance.GetRealGirl(index);
        txtName.text = data.Name;
		txtDesc.text = string.Format("{0}\n{1}", data.EffectXDesc, data.EffectYDesc);
		// Only imgEffect[3] takes the girl's picture; the other effect images keep their own
		// sprites.
		imgEffect[3].overrideSprite = data.Image;

		AdsManager.Instance.HideBottom();
    }

	protected override IEnumerator AnimShow()
	{
		// Each showing of this panel adds one to AppData.Ticket.
		AppData.Ticket++;

		SoundManager.Instance.Play("date_change");
		StartCoroutine(AnimSlide(imgEffect[0], true, true));
		StartCoroutine(AnimSlide(imgEffect[1], false, true));
		StartCoroutine(AnimScaleFade(imgEffect[2], true));
		StartCoroutine(AnimScaleFade(imgEffect[3], true, 0.5f));
		StartCoroutine(AnimScaleFade(txtName, true, 0.3f));
		// Only the description's fade, delayed 0.6 s, is awaited; the other coroutines started
		// above are not waited on.
		yield return StartCoroutine(AnimScaleFade(txtDesc, true, 0.6f));
		
        btnGo.SetActive(true);
        btnCamera.SetActive(true);

		EndShow();
    }

	protected override IEnumerator AnimHide()
	{
		StartCoroutine(AnimSlide(imgEffect[0], true, false));
		StartCoroutine(AnimSlide(imgEffect[1], false, false));
		StartCoroutine(AnimScaleFade(imgEffect[3], false, 0.3f));
		StartCoroutine(AnimScaleFade(txtName, false));
		StartCoroutine(AnimScaleFade(txtDesc, false, DURATION));
		// EndHide follows only the fade of imgEffect[2], delayed 0.75 s.
		yield return StartCoroutine(AnimScaleFade(imgEffect[2], false, 0.75f));

		EndHide();

        AdsManager.Instance.ShowBottom();
    }

	/// <summary>
	/// With fade true the graphic fades in, alpha 0 to 1 and scale from 1.1 times its current scale
	/// down to it; false runs the reverse. The start values are applied before the delay so the
	/// graphic sits at its starting look while it waits, and the run is linear over DURATION.
	/// </summary>
	private IEnumerator AnimScaleFade(Graphic img, bool fade, float delay = 0)
    {
        Color color = img.color;
        color.a = fade ? 0 : 1;
        img.color = color;
		Transform tm = img.transform;
		// The scale at entry is treated as the rest size and restored at the end, so repeated runs
		// do not stack the 1.1 factor.
		Vector3 scale = tm.localScale;
        tm.localScale = scale * (fade ? START_SIZE : 1);

		yield return new WaitForSeconds(delay);

		float time = 0;
        float duration = DURATION;
        img.color = color;
		while(time < duration)
        {
			yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            color.a = Mathf.Lerp(fade ? 0 : 1, fade ? 1 : 0, time / duration);
            tm.localScale = scale * Mathf.Lerp(fade ? START_SIZE : 1, fade ? 1 : START_SIZE, time / duration);
			img.color = color;
        }
        tm.localScale = scale;
    }

    /// <summary>
    /// Moves the image along x between plus or minus 1000 and 0 over 1 s with a sine ease-out.
    /// Slides in start on the side given by left; slides out leave toward the opposite side and
    /// deactivate the image at the end. Example: sliding in from the left at half time gives
    /// sin(π/4) ≈ 0.71, so x ≈ -293.
    /// </summary>
    private IEnumerator AnimSlide(Image img, bool left, bool isIn)
    {
        float time = 0;
        float duration = 1;
        img.gameObject.SetActive(true);

        Vector3 pos = img.transform.localPosition;
        pos.x = isIn ? (left ? -1000 : 1000) : 0;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;
            if (isIn)
            {
                pos.x = Mathf.Lerp((left ? -1000 : 1000), 0, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            }
            else
            {
                pos.x = Mathf.Lerp(0, (left ? 1000 : -1000), Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            }
            img.transform.localPosition = pos;
        }
        if (!isIn)
        {
            img.gameObject.SetActive(false);
        }
    }

    private IEnumerator AnimEffect4(Text txt)
    {
        float time = 0;
        float duration = 0.75f;
        txt.gameObject.SetActive(true);
        txt.transform.localScale = Vector3.one;
        Color color = Color.white;
        color.a = 0;
        txt.color = color;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            txt.transform.localScale = Vector3.one * (Mathf.Lerp(1.5f, 1, Mathf.Sin(time / duration * Mathf.PI * 0.5f)));
            color.a = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            txt.color = color;
        }

        yield return new WaitForSeconds(1);

        time = 0;
        duration = 0.7f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;

            txt.transform.localScale = Vector3.one * (Mathf.Lerp(1, 1.5f, Mathf.Sin(time / duration * Mathf.PI * 0.5f)));
            color.a = 1 - Mathf.Sin(time / duration * Mathf.PI * 0.5f);
            txt.color = color;
        }
        txt.gameObject.SetActive(false);
    }

    public void OnBtnGo()
    {
		btnGo.SetActive(false);
        btnCamera.SetActive(false);
		Hide();
	}
}
