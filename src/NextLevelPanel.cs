/*
 * Runs the panel shown when a level is cleared. Its show routine first applies rewards and records
 * to AppData. These include a ticket or gem, block times for each ten levels, the highest level,
 * and an event offer. It then plays overlapping fade, slide and scale effects and changes the
 * background. At the end it hides itself and shows tutorial messages for certain levels. The hide
 * routine unlocks album entries at fixed milestone levels and releases the animation guard.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NextLevelPanel : BasePanel
{
    /// <summary>
    /// Scale factor at which fade-ins start and fade-outs end.
    /// </summary>
    private const float START_SIZE = 1.1f;

	private const int EVENT_LEVEL = 55;
    private const int EVENT_REBIRTH_LEVEL = 25;
    /// <summary>
    /// RealGirl[i] is the level that unlocks album slot StartRealGirlIndex + i. For example, level
    /// 100 unlocks slot 21.
    /// </summary>
    private const int StartRealGirlIndex = 20;
    public static int[] RealGirl = new int[] { 50, 100, 200, 500, 1000, 2000};

    public Image[] imgEffect;
    public Text txt;
    public Text txtGetTicket;
    public Text txtTip;

    /// <summary>
    /// Stops a second show from restarting the animations until AnimHide clears it; the rewards
    /// above the guard are still applied.
    /// </summary>
    private bool isAnim;
    
    public static NextLevelPanel Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override void Show()
    {
        // The tip count is refreshed on each show and limits the random tip picked in AnimShow.
        AppData.TipCount = GoogleDocAPI.GetValue<int>("Common", 7, 3, 0);
        base.Show();
        AppData.CheckAchivements();
    }

    protected override IEnumerator AnimShow()
    {
		AppData.Ticket++;
        if (AppData.Ticket == 1 && AppData.Level + 1 >= AppData.LEVEL_LIMIT_ROMANCE)
        {
            GamePanel.Instance.btnMenu[2].New(true);
        }

        // Level + 1 is the level just reached. From 70 on, every tenth level also gives a gem, for
        // example Level 79 reaching 80; the ticket above is given either way.
        if ( AppData.Level + 1 >= 70 && (AppData.Level + 1) % 10 == 0)
        {
            imgEffect[3].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "gem_diamond");
            imgEffect[3].SetNativeSize();
            txtGetTicket.text = GoogleDocsLocalization.Instance.Get("get_diamond");
            AppData.Gem++;
        }
        else
        {
            imgEffect[3].overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasUI", "ticket");
            imgEffect[3].SetNativeSize();
            txtGetTicket.text = GoogleDocsLocalization.Instance.Get("get_ticket");
        }

        // From level 50 on, every tenth level marks the free charger as new.
        if (AppData.Level + 1 >= 50 && (AppData.Level + 1) % 10 == 0)
        {
            GamePanel.Instance.imgFreeChargerNew.SetActive(true);
        }

        // 스테이지 기록
		if ((AppData.Level + 1) % 10 == 0)
        {
            // For example, Level 29 (level 30 reached) writes slot 2. The old time moves to the
            // previous slot, and the best time is replaced when it is unset (0) or slower.
            int history = Mathf.FloorToInt(AppData.Level / 10f);
            AppData.LevelHistoryPrev[history] = AppData.LevelHistory[history];
            AppData.LevelHistory[history] = AppData.CurrentPlayTime;
            if( AppData.LevelHistoryBest[history] == 0 || AppData.LevelHistoryBest[history] > AppData.CurrentPlayTime)
            {
                AppData.LevelHistoryBest[history] = AppData.CurrentPlayTime;
            }
		}

        if (AppData.LevelMax < AppData.Level)
        {
            AppData.LevelMax = AppData.Level;

            // The history list is rebuilt here only while it is visible, because it can now have
            // one more row.
            if (HistoryPanel.Instance.Visible)
            {
                HistoryPanel.Instance.Create();
            }
        }

        txt.text = string.Format(GoogleDocsLocalization.Instance.Get("date_count"), AppData.Level + 1);

        // Level 55 and every multiple of it get one offer, and level 25 gets an offer that depends
        // on the rebirth count. Because of &&, UIEventTimer.Show is called only when the level
        // matches.
        if ((AppData.Level + 1) % EVENT_LEVEL == 0 && UIEventTimer.Instance.Show())
		{
			AppData.EventType = "thekingoflove_coin_2640";
		}
        else if(AppData.Level + 1 == EVENT_REBIRTH_LEVEL && UIEventTimer.Instance.Show())
        {
            if (AppData.Rebirth > 0)
            {
                AppData.EventType = "thekingoflove_coin_1999";
            }
            else
            {
                AppData.EventType = "thekingoflove_coin_2640";
            }
        }

        if (isAnim)
            yield break;

        isAnim = true;

		SoundManager.Instance.Play("date_change");
        // Random.Range with ints excludes the maximum. For example, a TipCount of 7 picks from
        // tip_01 to tip_06.
        txtTip.text = GoogleDocsLocalization.Instance.Get(string.Format("tip_{0:00}", Random.Range(1, AppData.TipCount)));

       // The effects run side by side. Each of the reward icon, reward text and tip has a fade-in
       // starting after about half a second and a fade-out starting at 1.75 to 1.95 seconds.
       StartCoroutine(AnimEffect2(imgEffect[2], true));

		StartCoroutine(AnimEffect3(imgEffect[0], true));
		StartCoroutine(AnimEffect3(imgEffect[1], false));

        StartCoroutine(AnimEffect2(imgEffect[3], false, 1.75f));
        StartCoroutine(AnimEffect2(txtGetTicket, false, 1.85f));
        StartCoroutine(AnimEffect2(txtTip, false, 1.95f));
        StartCoroutine(AnimEffect2(imgEffect[3], true, 0.5f));
        StartCoroutine(AnimEffect2(txtGetTicket, true, 0.6f));
        StartCoroutine(AnimEffect2(txtTip, true, 0.5f));

        // Only the level text is awaited (0.75 s in, 1 s hold, 0.7 s out) before the background
        // changes.
        yield return StartCoroutine(AnimEffect4(txt));

        BackgroundManager.Instance.Change();

        EndShow();

        // The panel hides only after imgEffect[2] has faded out.
        yield return StartCoroutine(AnimEffect2(imgEffect[2], false));
		
        Hide();

        // Past level 10 the tip is repeated as a notice.
        if (AppData.Level > 10)
        {
            UINotice.Instance.Show(txtTip.text);
        }

        switch (AppData.Level + 1)
        {
            case AppData.LEVEL_LIMIT_ROMANCE:
                UIMessage.Instance.ShowLocalizedText("tutorial_romance_message", 3f);
                UINotice.Instance.Show(txtTip.text);
                break;
            // The level 31 tutorial is shown once, guarded by its saved flag.
            case 31:
                if (!AppData.GetTutorial(AppData.TUTORIAL_LEVEL31))
                {
                    AppData.SetTutorial(AppData.TUTORIAL_LEVEL31, true);
                    UIMessage.Instance.ShowLocalizedText("tutorial_31", 3f);
                    UINotice.Instance.ShowLocalizedText("tutorial_31");
                }
                break;
        }
          
    }

    protected override IEnumerator AnimHide()
    {
        // Each milestone is checked. The slot is unlocked and set to level 1 only when it is still
        // empty and the level just reached matches.
        for (int i = 0; i < RealGirl.Length; i++)
        {
            if (AppData.RealAlbum[StartRealGirlIndex + i] == 0 && AppData.Level + 1 == RealGirl[i])
            {
                AppData.RealAlbum[StartRealGirlIndex + i] = 1;
                AppData.RealLevel[StartRealGirlIndex + i] = 1;
                RealGirlPanel.Instance.Show(GirlManager.Instance.GetRealGirl(StartRealGirlIndex + i).Index);
                
            }
        }
        EndHide();
        // Clearing the guard lets the next level-up play its animations.
        isAnim = false;
        yield break;
    }

	private IEnumerator AnimEffect2(Graphic img, bool fade, float delay = 0f)
	{
        Color color = img.color;
        // With fade true, alpha goes from 0 to 1 and scale shrinks from START_SIZE times the
        // original to the original; with fade false both run in reverse.
        color.a = fade ? 0f : 1f;
		img.color = color;
        Transform tm = img.transform;
        Vector3 scale = tm.localScale;
        tm.localScale = scale * (fade ? START_SIZE: 1f);
		yield return new WaitForSeconds(delay);
		// At the romance level every call marks menu button 2 as new and shows hand 6, after its
		// own delay.
		if (AppData.Level + 1 == AppData.LEVEL_LIMIT_ROMANCE)
        {
            GamePanel.Instance.btnMenu[2].GetComponent<UIMenuButton>().New(true);
            GamePanel.Instance.hands[6].SetActive(true);
        }
        float time = 0f;
        float duration = DURATION;
        img.color = color;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            // The time steps by the fixed timestep on each fixed update.
            time += Time.fixedDeltaTime;
            color.a = Mathf.Lerp(fade ? 0f : 1f, fade ? 1f : 0f, time / duration);
            tm.localScale = scale * Mathf.Lerp(fade ? START_SIZE : 1f, fade ? 1f : START_SIZE, time / duration);
            img.color = color;
        }
        // The original scale is restored so repeated runs do not compound it.
        tm.localScale = scale;
	}

	// left : true -> right, false -> left 
	private IEnumerator AnimEffect3(Image img, bool left)
	{
        float time = 0f;
        float duration = 1f;
		img.gameObject.SetActive(true);
        Vector3 pos = img.transform.localPosition;
        // With true the image enters from -1000 and leaves toward +1000; with false it enters from
        // +1000 and leaves toward -1000.
        pos.x = left ? -1000f : 1000f;
        while (time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;
            // A sine ease-out brings it in over 1 second. It then holds for 1 second and slides
            // out over 0.5 seconds.
            pos.x = Mathf.Lerp(left ? -1000f : 1000f, 0f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            img.transform.localPosition = pos;
        }
        yield return new WaitForSeconds(1f);
        time = 0f;
        duration = 0.5f;
        while(time < duration)
        {
            yield return new WaitForFixedUpdate();
            time += Time.deltaTime;
            pos.x = Mathf.Lerp(0f, left ? 1000f : -1000f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
            img.transform.localPosition = pos;
        }
        img.gameObject.SetActive(false);
	}

	private IEnumerator AnimEffect4(Text txt)
	{
		float time = 0f;
		float duration = 0.75f;
		txt.gameObject.SetActive(true);
		txt.transform.localScale = Vector3.one;
		Color color = Color.white;
		color.a = 0f;
		txt.color = color;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.deltaTime;
			// The text shrinks from 1.5 to 1 while fading in, then reverses as it fades out.
			txt.transform.localScale = Vector3.one * Mathf.Lerp(1.5f, 1f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
			color.a = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
			txt.color = color;
		}
		yield return new WaitForSeconds(1f);
		time = 0f;
		duration = 0.7f;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.deltaTime;
			txt.transform.localScale = Vector3.one * Mathf.Lerp(1f, 1.5f, Mathf.Sin(time / duration * Mathf.PI * 0.5f));
			color.a = 1 - Mathf.Sin(time / duration * Mathf.PI * 0.5f);
			txt.color = color;
		}
		txt.gameObject.SetActive(false);
	}
}
