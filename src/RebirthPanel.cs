/*
 * Plays the rebirth screen. Show picks a new random man name, hides the buttons and the bottom ad,
 * and then AnimShow slides in two images and fades in the name, profile and descriptions with
 * staggered delays before showing the buttons. Awake reads the name and description counts from
 * the sheet into AppData. When the hide finishes, AnimHide brings the bottom ad back and unlocks
 * any album entry whose rebirth count in RealGirl equals AppData.Rebirth, opening RealGirlPanel
 * for it. OnBtnGo hides the panel and shows the success message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RebirthPanel : BasePanel
{
	private const float START_SIZE = 1.1f;
	/// <summary>
	/// Rebirth counts that unlock an album entry; entry i maps to album index StartRealGirlIndex +
	/// i.
	/// </summary>
	public static int[] RealGirl = new int[] { 1, 5, 10, 20, 50, 100 };
	private const int StartRealGirlIndex = 26;

	public static RebirthPanel Instance
	{
		get;
		private set;
	}

	public Image[] imgEffect;
	public Text txtName;
	public Text[] txtDesc;
	public GameObject btnGo;
	public GameObject btnCamera;
    public CanvasGroup profile;
	private int lastDesc = -1;
		
	protected override void Awake()
	{
		base.Awake();

		Instance = this;

		AppData.ManCount = GoogleDocAPI.GetValue<int>("Common", 9, 3);
		AppData.ManDescCount = GoogleDocAPI.GetValue<int>("Common", 10, 3);
	}

	public override void Show()
	{
		base.Show();

		btnGo.SetActive(false);
		btnCamera.SetActive(false);

		int index = 0;
		// Rerolls until the pick differs from the previous AppData.ManName, so two shows in a row
		// never repeat a name; the integer Random.Range excludes its upper bound, giving 0 to
		// ManCount - 1.
		do
		{
			index = Random.Range(0, AppData.ManCount);	
		}
		while(index == AppData.ManName);	
		AppData.ManName = index;

		// Two-digit key, so index 7 reads man_name_07.
		txtDesc[0].text = GoogleDocsLocalization.Instance.Get(string.Format("man_name_{0:00}", AppData.ManName));

		AdsManager.Instance.HideBottom();

        SkillPanel.Instance.UpdateName();
    }

	protected override IEnumerator AnimShow()
	{
		// Each showing of this panel adds one to AppData.Ticket.
		AppData.Ticket++;

		SoundManager.Instance.Play("date_change");
		StartCoroutine(AnimSlide(imgEffect[0], true, true));
		StartCoroutine(AnimSlide(imgEffect[1], false, true));
		StartCoroutine(AnimScaleFade(imgEffect[2], true));
		StartCoroutine(AnimScaleFade(imgEffect[3], true, 0.1f));
        StartCoroutine(AnimScaleFade(imgEffect[4], true));

        StartCoroutine(AnimScaleFadeCanvas(profile, true, 0.5f));
        for(int i = 0; i < txtDesc.Length; i++)
        {
            // Descriptions appear one after another, at 0.5, 0.6 and 0.7 s for the first three.
            StartCoroutine(AnimScaleFade(txtDesc[i], true, 0.5f + 0.1f * i)); 
        }        
		// Only the name's fade is awaited before the buttons appear; the other coroutines run on
		// their own.
		yield return StartCoroutine(AnimScaleFade(txtName, true, 0.3f));
		
        btnGo.SetActive(true);
        btnCamera.SetActive(true);
		
		EndShow();
	}

	protected override IEnumerator AnimHide()
	{
		StartCoroutine(AnimSlide(imgEffect[0], true, false));
		StartCoroutine(AnimSlide(imgEffect[1], false, false));
        StartCoroutine(AnimScaleFadeCanvas(profile, false, 0.3f));
        StartCoroutine(AnimScaleFade(txtName, false));
        for (int i = 0; i < txtDesc.Length; i++)
        {
            // The descriptions leave in the same order, at 0.1, 0.2 and 0.3 s for the first three.
            StartCoroutine(AnimScaleFade(txtDesc[i], false, 0.1f + .1f * i)); 
        }
        StartCoroutine(AnimScaleFade(imgEffect[4], false, 0.45f));
		StartCoroutine(AnimScaleFade(imgEffect[3], false, 0.35f));
		yield return StartCoroutine(AnimScaleFade(imgEffect[2], false, 0.75f));

		EndHide();

		AdsManager.Instance.ShowBottom();

		int index = StartRealGirlIndex;
		for(int i = 0; i < RealGirl.Length; i++)
		{
			// Unlocks only at the exact rebirth count and only while the entry is still 0, so each
			// entry is granted once; at Rebirth 5, i is 1 and album index 27 unlocks.
			if(AppData.RealAlbum[index + i] == 0 && AppData.Rebirth == RealGirl[i])
			{
				AppData.RealAlbum[index + i] = 1;
				AppData.RealLevel[index + i] = 1;
				RealGirlPanel.Instance.Show(GirlManager.Instance.GetRealGirl(index + i).Index);
			}
		}
    }

	/// <summary>
	/// With fade true the graphic goes from transparent at 1.1 times its scale to opaque at its
	/// scale; false reverses it. The start state is set before the delay, the change is linear over
	/// DURATION, and the entry scale is put back at the end so repeated runs do not grow it.
	/// </summary>
	private IEnumerator AnimScaleFade(Graphic img, bool fade, float delay = 0)
	{
		Color color = img.color;
		color.a = fade ? 0 : 1;
		img.color = color;
		Transform tm = img.transform;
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
    /// Works like AnimScaleFade but drives the CanvasGroup's alpha, so everything under the profile
    /// fades together.
    /// </summary>
    private IEnumerator AnimScaleFadeCanvas(CanvasGroup group, bool fade, float delay = 0)
    {
		group.alpha = fade ? 0 : 1;
		Transform tm = group.transform;
		Vector3 scale = tm.localScale;
		tm.localScale = scale * (fade ? START_SIZE : 1);

		yield return new WaitForSeconds(delay);

		float time = 0;
		float duration = DURATION;
		while(time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			group.alpha = Mathf.Lerp(fade ? 0 : 1, fade ? 1 : 0, time / duration);
			tm.localScale = scale * Mathf.Lerp(fade ? START_SIZE : 1, fade ? 1 : START_SIZE, time / duration);
		}
		tm.localScale = scale;
    }

    /// <summary>
    /// Slides along x over 1 s with a sine ease-out: in from -1000 or 1000 to 0 on the side given
    /// by left, or out from 0 to the opposite side, after which the image is deactivated.
    /// </summary>
    private IEnumerator AnimSlide(Image img, bool left, bool isIn)
	{
		float time = 0;
		float duration = 1;
		img.gameObject.SetActive(true);
	  
		Vector3 pos = img.transform.localPosition;
		pos.x = isIn ? (left ? -1000 : 1000) : 0;
		while(time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.deltaTime;
			if(isIn)
			{
				pos.x = Mathf.Lerp((left ? -1000 : 1000), 0, Mathf.Sin(time / duration * Mathf.PI * 0.5f));	
			}
			else
			{
				pos.x = Mathf.Lerp(0, (left ? 1000 : -1000), Mathf.Sin(time / duration * Mathf.PI * 0.5f));	
			}						
			img.transform.localPosition = pos;
		}
		if(!isIn)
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
		while(time < duration)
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
		while(time < duration)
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
		UIMessage.Instance.ShowLocalizedText("rebirth_success", 4);
	}
}
