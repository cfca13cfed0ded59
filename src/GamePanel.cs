/*
 * Runs the main game screen: change handlers on saved user values keep labels, quest badges and
 * tutorial hands current, and Update drives the DPS readout and the timed note button. Start waits
 * for the time sync before seeding skill cooldowns and play-time counters. It then wires each
 * quest counter and reassigns it to itself so the new handler can see the current value. Other
 * panels open through Show(BasePanel), which keeps one open at a time, and report through Damage,
 * UpdateInfo and EffectBonus. Restart clears run progress for a rebirth.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GamePanel : BasePanel
{
	public static GamePanel Instance { get; private set; }

	public AudioSource bgm;

	public Text txtBonusPoint;
	/// <summary>
	/// Tutorial love-point thresholds: [0] is the price of skill 0 at level 1 and [1] the price of
	/// item 0 at level 0, both filled in Start only while the tutorial stage is 0 or 1.
	/// </summary>
	private double[] tutorialPrice = new double[2];
	public Text txtDPS;
	public Text txtTap;
	public Text txtGift;
	public GameObject[] hands;
	public UIMenuButton[] btnMenu;
	public GameObject[] btnSkill;
	public Transform btnNote;
	public Text txtLevel;
	public Text txtCoin;
	public Text txtNoteSkill;
	public GameObject imgQuestNew;
	public UIGiftSlot[] giftSlots;
	public GameObject imgFreeChargerNew;
	public GameObject btnGift;
	public GameObject imgOptionNew;
	/// <summary>
	/// The panel last opened through Show(BasePanel); null until one is opened, and it stays set
	/// after that panel is hidden so a second press can reopen it.
	/// </summary>
	public BasePanel Current { get; private set; }

	/// <summary>
	/// Damage gathered since the last one-second DPS refresh in Update, which shows it and then
	/// clears it.
	/// </summary>
	private double totalDamage;
	private float timeUpdate;
	/// <summary>
	/// Non-skill hits counted toward the next laugh sound; -1 means no hit has landed since Start,
	/// so the first hit always laughs.
	/// </summary>
	private int tapCount;
	/// <summary>
	/// Hits between laughs; static, so UpdateData's value from the config sheet applies to every
	/// instance.
	/// </summary>
	private static int TapThreshold = 30;
	/// <summary>
	/// Seconds left before the note button slides in; it stays negative while the note is out, so
	/// Update stops counting until a hide resets it.
	/// </summary>
	private float timeNote;
	/// <summary>
	/// True while a note slide is running; it blocks overlapping slides and note clicks.
	/// </summary>
	private bool animNote;
	/// <summary>
	/// Tutorial stage read from key_tutorial in Start.
	/// </summary>
	private int tutorial;
	/// <summary>
	/// Which note effect the next click gives, cycling 0 to 4; starts random in Awake and is read
	/// again by AdsEnd once the ad finishes.
	/// </summary>
	private int noteIndex;
    private bool freeCharger;
    /// <summary>
    /// Gap between notes, shrinking with the zero-based level: below 40 gives 120s, 40–49 gives
    /// 110s, 50–59 gives 100s, 60 and up gives 90s. For example, level 45 waits 110s.
    /// </summary>
    public float NoteInterval
	{
		get
		{
			float time = 120f;
			if (AppData.Level < 40)
				time = 120f;
			else if (AppData.Level < 50)
				time = 110f;
			else if (AppData.Level < 60)
				time = 100f;
			else
				time = 90f;
			return time;
		}
	}

	protected override void Awake()
	{
		// Runs before base.Awake so the shared managers exist before anything below reads them.
		GlobalManager.Check();
		base.Awake();

		Instance = this;

		if (AppData.Music)
			bgm.Play();

        // The item count comes from the config sheet, and every item loop in both panels is
        // bounded by it.
        AppData.ItemCount = GoogleDocAPI.GetValue<int>("Common", 3, 3, 0);

        // Skill 0 is the base skill and must be at least level 1; Restart keeps the same rule.
        if (AppData.SkillLevel[0] == 0)
			AppData.SkillLevel[0] = 1;

		UserDataManager.AddValueChangedHandler("key_date_point", OnLovePointChangeHandler);

		// Levels are stored zero-based and shown one-based with the localized days suffix; the
		// level handler repeats this format.
		txtLevel.text = string.Format("{0}{1}", AppData.Level + 1, GoogleDocsLocalization.Instance.Get("days"));
		UserDataManager.AddValueChangedHandler("key_level", delegate(object value)
		{
			int level = (int)value;
			txtLevel.text = string.Format("{0}{1}", level + 1, GoogleDocsLocalization.Instance.Get("days"));

			// One-based level 70 and level 4 each show a tutorial hand once, guarded by its own
			// tutorial flag; level 4 also sets the event timer.
			if (level + 1 == 70 && !AppData.GetTutorial(AppData.TUTORIAL_DIAMOND))
            {
                hands[5].SetActive(true);
                AppData.SetTutorial(AppData.TUTORIAL_DIAMOND, true);
            }
            else if (level + 1 == 4 && !AppData.GetTutorial(AppData.TUTORIAL_LEVEL4))
            {
                hands[0].SetActive(true);
				AppData.SetTutorial(AppData.TUTORIAL_LEVEL4, true);
				AppData.EventBikiniTime = 6000;
			}
		});

		txtCoin.text = AppData.Coin.ToString();
		UserDataManager.AddValueChangedHandler("key_coin", delegate (object value)
		{
			txtCoin.text = AppData.Coin.ToString();
		});

		// A random starting note means the first note effect differs between sessions once the
		// first-click tutorial is done.
		noteIndex = Random.Range(0, 5);

		txtNoteSkill.text = string.Empty;
	}

	/// <summary>
	/// On pause the analytics session ends and the floating ad service stops; on resume both
	/// restart, and the floating ad is shown again if the option panel is open. The floating ad
	/// only applies to the PlayStore build.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			IgaworksUnityPluginAOS.Common.endSession();

            if (AppData.Platform == AppData.ePlatform.PlayStore)
                PurpleFriendsPlugin.StopFloatingBtnUIService();
        }
		else
		{
            IgaworksUnityPluginAOS.Common.startSession();

            if (AppData.Platform == AppData.ePlatform.PlayStore)
                PurpleFriendsPlugin.StartFloatingADUI(PurpleFriendsPlugin.FLOATING_AD_SINGLE_BUTTON_MODEL);

            if (OptionPanel.Instance.Visible && AppData.Platform == AppData.ePlatform.PlayStore)
            {
                PurpleFriendsPlugin.ShowFloatingADUI();
            }
        }
	}

	/// <summary>
	/// Any love-point change rechecks whether the skill and gift menu buttons need their new-badge;
	/// the value itself is not used.
	/// </summary>
	private void OnLovePointChangeHandler(object value)
	{
		double love = (double)value;

		btnMenu[0].New(SkillPanel.Instance.CheckNew());
		btnMenu[1].New(GiftPanel.Instance.CheckNew());
	}

	/// <summary>
	/// Walks the early tutorial by love points: reaching the skill price at stage 0 moves to stage
	/// 1 and reveals the skill menu. Reaching the item price at stage 2 moves to stage 3,
	/// unregisters this handler so it runs no more, and reveals the gift menu only if item 0 is
	/// still unbought.
	/// </summary>
	private void OnLovePointChangeTutorialHandler(object value)
	{
		double love = (double)value;

		if (love >= tutorialPrice[0] && UserDataManager.GetInt("key_tutorial") == 0)
		{
			hands[0].SetActive(true);
			btnMenu[0].gameObject.SetActive(true);
			UserDataManager.SetInt("key_tutorial", 1);
		}

		if (love >= tutorialPrice[1] && UserDataManager.GetInt("key_tutorial") == 2)
		{
			UserDataManager.SetInt("key_tutorial", 3);
			UserDataManager.RemoveValueChangedHandler("key_date_point", OnLovePointChangeTutorialHandler);

			if (AppData.ItemLevel[0] == 0)
			{
				hands[1].SetActive(true);
				btnMenu[1].gameObject.SetActive(true);
			}
		}
	}

	protected override void Start()
	{
		base.Start();

		// Start goes through the base show cycle once so the panel begins visible.
		BeginShow(); EndShow();

		// Cooldowns and play-time counters depend on synced server time, so this block waits for
		// the sync.
		TimeManager.Instance.AfterSync((time) =>
		{
			// 스킬 쿨타임 설정
			for (int i = 0; i < 5; ++i)
			{
				// A zero timestamp means the skill was never used; backdating it by its full
				// cooldown makes it ready at once. With cooldown 60 and time T it becomes T-60, so
				// exactly one cooldown has passed.
				if (AppData.SkillTime[i] == 0)
					AppData.SkillTime[i] = time - (long)SkillManager.SkillCooltime[i];
			}

            if (AppData.PlayTime70 == 0)
				AppData.PlayTime70 = UserDataManager.PlayTime;

			// Both play-time counters advance by one on each timer tick; Restart resets them to 1.
			TimeManager.Instance.AddTimerHandler((t) =>
			{
				++AppData.PlayTime70;
                ++AppData.CurrentPlayTime;
            });

			// 출석체크
			int today = TimeManager.GetDate(time, true);
			// The attendance popup opens once the last bonus date is before today's date.
			if (AppData.BonusLastDate < today)
				AttendancePopup.Instance.Show();
		});

        TimeManager.Instance.AfterEverySync((time) =>
        {
            UIBonus.Instance.Show();
        });

        Current = null;
		txtDPS.text = "DPS : 0";
        // -1 makes the first Damage call play the laugh before any counting starts.
        tapCount = -1;
        timeNote = NoteInterval;
		animNote = false;

		// Each quest counter follows the same pattern: a handler lights the quest badge if
		// QuestPanel reports a new quest for that counter index. The self-assignment after it
		// passes the current value through the setter so the badge can be set at startup. An
		// already visible badge skips the check.
		UserDataManager.AddValueChangedHandler("key_date_count", delegate(object value)
		{
			if (!imgQuestNew.activeInHierarchy && QuestPanel.Instance.CheckNew(0, value))
				imgQuestNew.SetActive(true);

            AppData.CheckAchivements();
        });
        AppData.DateCount = AppData.DateCount;

		UserDataManager.AddValueChangedHandler("key_date_point_total", delegate(object value)
		{
			if (!imgQuestNew.activeInHierarchy && QuestPanel.Instance.CheckNew(1, value))
				imgQuestNew.SetActive(true);
		});
		AppData.TotalDatePoint = AppData.TotalDatePoint;

		UserDataManager.AddValueChangedHandler("key_level", delegate(object value)
		{
			if (!imgQuestNew.activeInHierarchy)
			{
				// Quest index 2 is checked against the one-based level and index 3 against the raw
				// stored level.
				if (QuestPanel.Instance.CheckNew(2, (int)value + 1))
					imgQuestNew.SetActive(true);

				if (QuestPanel.Instance.CheckNew(3, value))
					imgQuestNew.SetActive(true);
			}
		});
		AppData.Level = AppData.Level;

		UserDataManager.AddValueChangedHandler("key_gift_levelup", delegate(object value)
		{
			if (!imgQuestNew.activeInHierarchy && QuestPanel.Instance.CheckNew(4, value))
				imgQuestNew.SetActive(true);
		});
		AppData.GiftLevelUp = AppData.GiftLevelUp;

		UserDataManager.AddValueChangedHandler("key_note_count", delegate(object value)
		{
			if (!imgQuestNew.activeInHierarchy && QuestPanel.Instance.CheckNew(5, value))
				imgQuestNew.SetActive(true);
		});
		AppData.NoteCount = AppData.NoteCount;

		UserDataManager.AddValueChangedHandler("key_gem", delegate(object value)
		{
			RealPanel.Instance.CheckNew();

			// Gem quests use the lifetime total rather than the changed current gem value.
			if (!imgQuestNew.activeInHierarchy && QuestPanel.Instance.CheckNew(10, AppData.TotalGem))
				imgQuestNew.SetActive(true);
		});
		AppData.Gem = AppData.Gem;

		UserDataManager.AddValueChangedHandler("key_real_count", delegate(object value)
		{
			if (!imgQuestNew.activeInHierarchy && QuestPanel.Instance.CheckNew(11, value))
				imgQuestNew.SetActive(true);
		});
		AppData.RealCount = AppData.RealCount;

		UserDataManager.AddValueChangedHandler("key_rebirth", delegate(object value)
		{
			if (!imgQuestNew.activeInHierarchy && QuestPanel.Instance.CheckNew(12, value))
				imgQuestNew.SetActive(true);
		});
		AppData.Rebirth = AppData.Rebirth;

		// Skill counts 1 to 4 map to quest indices 6 to 9 through SetSkillCountChangeHandler.
		for (int i = 1; i < 5; ++i)
		{
			SetSkillCountChangeHandler(i);
			AppData.SetSkillCount(i, AppData.GetSkillCount(i));
		}

		// Tutorial
		tutorial = UserDataManager.GetInt("key_tutorial");
		// Stages 0 and 1 are the early tutorial: all hands and menu buttons start hidden, and
		// stage 1 re-reveals the skill menu hand it had reached. Later stages leave the scene's
		// own hand and menu state alone.
		if (tutorial == 0 || tutorial == 1)
		{
			for (int i = 0; i < hands.Length; ++i)
				hands[i].SetActive(false);

			foreach (var menu in btnMenu)
				menu.gameObject.SetActive(false);

			// 알약 길들이기 튜토리얼 : 러브포인트에 도달
			tutorialPrice[0] = DataManager.Skill.GetPrice(0, 1);
			tutorialPrice[1] = DataManager.Item.GetPrice(0, 0);

			if (tutorial == 1)
			{
				hands[0].SetActive(true);
				btnMenu[0].gameObject.SetActive(true);
			}

			UserDataManager.AddValueChangedHandler("key_date_point", OnLovePointChangeTutorialHandler);
		}

        imgFreeChargerNew.SetActive(!AppData.GetTutorial(AppData.TUTORIAL_FREE_CHARGE));

        // A player with no lifetime love points gets the first-tap hand.
        if (AppData.TotalDatePoint == 0)
			hands[2].SetActive(true);

		if (!AppData.GetTutorial(AppData.TUTORIAL_COMMUNITY))
			imgOptionNew.SetActive(true);

        UpdateInfo();

        CheckNotification();
        // Also rechecked whenever IntroPanel reports a notification; this handler is added here
        // and not removed in this class.
        IntroPanel.onNotificationHandler += CheckNotification;

        // Jiver
        TapjoyUnity.Tapjoy.SetUserID(UserDataManager.GetUniqueID());
		Jiver.Init("YOUR_JIVER_APP_KEY");
		Jiver.Login(UserDataManager.GetUniqueID(), AppData.Nickname);
		Jiver.Join("EverydayGirls_Android.default");
		Jiver.Connect(50);

		AdsManager.Instance.ShowBottom();

		if (AppData.EventTime > 0)
			UIEventTimer.Instance.Show();

		TnkAd.Plugin.Instance.setUserName(UserDataManager.GetUniqueID());

        // The interstitial promotion ad is skipped on the TStore build.
        if (AppData.Platform != AppData.ePlatform.TStore)
        {
            TnkAd.Plugin.Instance.prepareInterstitialAd("promotion_ad");
            TnkAd.Plugin.Instance.showInterstitialAd("promotion_ad");
        }

        OneSignal.SendTag("store", AppData.Platform.ToString());

        PurpleFriendsPlugin.Initialize("YOUR_PURPLEFRIENDS_APP_ID");
        PurpleFriendsPlugin.SetFBInitPosition(Screen.width / 2 + 50, 190);

        if (AppData.Platform == AppData.ePlatform.PlayStore)
            PurpleFriendsPlugin.StartFloatingADUI(PurpleFriendsPlugin.FLOATING_AD_SINGLE_BUTTON_MODEL);
    }

    /// <summary>
    /// Shows the gift button when the push payload has a ticket or coin value that parses as an
    /// int, or any msg. For example, coin "50" shows it, but coin "abc" alone does not. A null
    /// payload hides it.
    /// </summary>
    private void CheckNotification()
    {
        bool hasValue = false;
        if (AppData.notification != null)
        {
            if (AppData.notification.ContainsKey("ticket"))
            {
                int t;
                if (int.TryParse(AppData.notification["ticket"].ToString(), out t))
                    hasValue = true;
            }

            if (AppData.notification.ContainsKey("coin"))
            {
                int c;
                if (int.TryParse(AppData.notification["coin"].ToString(), out c))
                    hasValue = true;
            }

            if (AppData.notification.ContainsKey("msg"))
                hasValue = true;
        }

        btnGift.SetActive(hasValue);
    }

	/// <summary>
	/// Wraps the handler in its own method so each closure captures its own i; quest index is 5 +
	/// i.
	/// </summary>
	private void SetSkillCountChangeHandler(int i)
	{
		UserDataManager.AddValueChangedHandler(string.Format("key_skill_count_{0}", i), delegate (object value)
		{
			if (!imgQuestNew.activeInHierarchy && QuestPanel.Instance.CheckNew(5 + i, value))
				imgQuestNew.SetActive(true);
		});
	}

	private IEnumerator AnimExit()
	{
		yield return new WaitForSeconds(1.0f);

        Application.Quit();
    }

	/// <summary>
	/// Subtracting one second, rather than zeroing, keeps the leftover fraction so the DPS refresh
	/// does not drift.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		timeUpdate += Time.deltaTime;
		if (timeUpdate > 1.0f)
		{
			timeUpdate -= 1.0f;
			txtDPS.text = string.Format("DPS : {0}", Utils.ToMetricPrefixString(totalDamage));
			totalDamage = 0;
        }

		if (timeNote > 0)
		{
			timeNote -= Time.deltaTime;
			// Only the frame that crosses below zero starts the slide; timeNote then stays
			// negative until the hide resets it.
			if (timeNote < 0)
				StartCoroutine(AnimNote(true));
		}
    }

	/// <summary>
	/// Slides the note button 250 units right to show or left to hide over one second in fixed-step
	/// increments, starting from its current position. A show then waits 10 seconds and hides the
	/// note only if it is still active. A click already hid it, so a second hide is not started.
	/// </summary>
	private IEnumerator AnimNote(bool show)
	{
		// A slide already running drops this call.
		if (animNote)
			yield break;

		if (!show)
			SpyPanel.Instance.imgNote.SetActive(false);

		animNote = true;
		btnNote.gameObject.SetActive(true);

		float time = 0;
		float duration = 1;
		Vector3 pos = btnNote.localPosition;

		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			btnNote.localPosition = new Vector3(Mathf.Lerp(pos.x, show ? pos.x + 250 : pos.x - 250, time / duration), pos.y, 0);
		}

		animNote = false;

		// The note hand appears only on a finished show while the note tutorial is unfinished, and
		// is cleared on every hide.
		if (show && !AppData.GetTutorial(AppData.TUTORIAL_NOTE))
			hands[3].SetActive(true);
		else
			hands[3].SetActive(false);

		if (show)
		{
			SpyPanel.Instance.imgNote.SetActive(true);
			yield return new WaitForSeconds(10f);
			if (btnNote.gameObject.activeInHierarchy)
				StartCoroutine(AnimNote(false));
		}
		else
		{
			btnNote.gameObject.SetActive(false);
			// The countdown restarts only after a hide finishes, so at most one note is out at a
			// time.
			timeNote = NoteInterval;
		}
	}

	/// <summary>
	/// Taps are ignored while a slide runs. Otherwise the note counter goes up and the next effect
	/// is chosen, then the note slides away and the click is reported to analytics.
	/// </summary>
	public void OnBtnNote()
	{
		if (animNote) return;

		++AppData.NoteCount;

		// 첫 실행시 힐링 노트
		if (!AppData.GetTutorial(AppData.TUTORIAL_NOTE_CLICK))
			noteIndex = 1;
		else
			noteIndex = (noteIndex + 1) % 5;

		// Effects 0 and 4 need a rewarded ad, so without one available they fall back to effect 1.
		if (!AdsManager.Instance.IsAvailable())
		{
			if (noteIndex == 0 || noteIndex == 4)
				noteIndex = 1;
		}

		// Index 0 offers a love-point bonus and index 4 a skill, both through an ad whose
		// completion calls AdsEnd. Other indices fire their skill at once.
		if (noteIndex == 0 || noteIndex == 4)
		{
			NotePopup.Instance.SetOKHandler(() =>
			{
				AdsManager.Instance.Show(AdsEnd);
				SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Game", "Ads", Utils.ToMetricPrefixString(AppData.DatePoint), UserDataManager.PlayTime);
			})
			.Show(noteIndex == 0 ? string.Format(GoogleDocsLocalization.Instance.Get("note_popup_bonus"), Utils.ToMetricPrefixString(DataManager.Girl.Bonus * 0.01f)) :
				string.Format(GoogleDocsLocalization.Instance.Get("skill_kiss_perfect_desc"), DataManager.Skill.Damage(5)));
		}
		else
		{
			SkillManager.Instance.Skill(noteIndex);

			if (!AppData.GetTutorial(AppData.TUTORIAL_NOTE_CLICK))
			{
				UIMessage.Instance.ShowLocalizedText("first_note", 3f);
				UINotice.Instance.ShowLocalizedText("first_note");
				AppData.SetTutorial(AppData.TUTORIAL_NOTE_CLICK, true);
			}
		}

		StartCoroutine(AnimNote(false));

		if(!AppData.GetTutorial(AppData.TUTORIAL_NOTE))
			AppData.SetTutorial(AppData.TUTORIAL_NOTE, true);

		TnkAd.Plugin.Instance.actionCompleted("Note");
		IgaworksManager.Retention("Game", "Note");
		IgaworksManager.FirstTimeExperience("Game", "Note");
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Game", "Note", AppData.Level.ToString());
		TapjoyUnity.Tapjoy.TrackEvent("Game", "Note", noteIndex.ToString(), AppData.NoteCount.ToString(),
			"Level", AppData.Level, "Rebirth", AppData.Rebirth, "PlayTime", UserDataManager.PlayTime);
    }

	/// <summary>
	/// Reads noteIndex when the ad ends, so it relies on no note click having changed it meanwhile.
	/// The bonus is ten hearts of Bonus × 0.001 each, totalling Bonus × 0.01, the amount the popup
	/// shows.
	/// </summary>
	private void AdsEnd()
	{
		if (noteIndex == 0)
		{
            for (int i = 0; i < 10; i++)
                HeartPool.Instance.Spawn(DataManager.Girl.Bonus * 0.001f);
        }
		else
		{
			SkillManager.Instance.Skill(noteIndex);
		}

		if (!AppData.GetTutorial(AppData.TUTORIAL_NOTE_CLICK))
		{
			UIMessage.Instance.ShowLocalizedText("first_note", 3f);
			UINotice.Instance.ShowLocalizedText("first_note");
			AppData.SetTutorial(AppData.TUTORIAL_NOTE_CLICK, true);
		}
	}

	/// <summary>
	/// Pressing the open panel's button again toggles it, and a different panel hides the open one
	/// first, so only one panel is open at a time. DevPanel is never opened here.
	/// </summary>
	public void Show(BasePanel panel)
	{
		if (panel == DevPanel.Instance) return;

		if (Current == panel)
		{
			if (Current.Visible) Current.Hide();
			else Current.Show();

			return;
		}

		if (Current != null && Current.Visible)
			Current.Hide();

		Current = panel;
		Current.Show();
	}

	/// <summary>
	/// Shows and hides by moving the panel off screen rather than deactivating it, so its Update
	/// countdowns and coroutines keep running.
	/// </summary>
	public override void Show()
	{
		Visible = true;

		this.transform.localPosition = Vector3.zero;
	}

	public override void Hide()
	{
		Visible = false;

		this.transform.localPosition = new Vector3(-3000, 0, 0);
	}

	public void UpdateInfo()
	{
		txtTap.text = string.Format("TAP : {0}", Utils.ToMetricPrefixString(AppData.AttackPoint));
		txtGift.text = string.Format("GIFT : {0}", Utils.ToMetricPrefixString(GetGiftDamage()));
	}

	/// <summary>
	/// Adds the damage of every item the player owns (level above 0); with nothing owned the total
	/// is 0.
	/// </summary>
	private double GetGiftDamage()
	{
		double damage = 0;
		for (int i = 0; i < AppData.ItemCount; ++i)
			if (AppData.ItemLevel[i] > 0) damage += DataManager.Item.Damage(i);
		return damage;
	}

	public void EndTutorial()
	{
		foreach (var menu in btnMenu)
			menu.gameObject.SetActive(true);
	}

	/// <summary>
	/// Laughs on the first hit after Start and then every TapThreshold non-skill hits. With a
	/// threshold of 30, the count reaches 30, laughs, drops back to 0 and counts on, so a laugh
	/// comes every 30 taps. Skill hits add damage without counting.
	/// </summary>
	public void Damage(double damage, bool skill)
	{
		if (tapCount == -1)
			SoundManager.Instance.Play("laugh{0:00}", 0, 10);
		else if (tapCount == TapThreshold)
		{
			SoundManager.Instance.Play("laugh{0:00}", 0, 10);
			tapCount -= TapThreshold;
		}

		totalDamage += damage;
		if (!skill) ++tapCount;
	}

	public void EffectBonus(double bonus)
	{
		StartCoroutine(AnimBonus(bonus));
	}

	/// <summary>
	/// Flies the bonus label to the love-point counter over two seconds, shrinking it from 1 to 0.5
	/// and fading it to half alpha. The love points are credited only when the flight ends. The
	/// path eases by squaring sin(progress·π/2): at halfway that is 0.707², about 0.5.
	/// </summary>
	private IEnumerator AnimBonus(double bonus)
	{
		txtBonusPoint.text = Utils.ToMetricPrefixString(bonus);
		txtBonusPoint.gameObject.SetActive(true);

		SoundManager.Instance.Play("point_get");

		float time = 0;
		float duration = 2f;
		Vector3 pos = txtBonusPoint.transform.position;
		Vector3 dest = UIDatePoint.Instance.transform.position;

		txtBonusPoint.CrossFadeAlpha(0.5f, duration, true);

		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			float t = Mathf.Sin(time / duration * Mathf.PI * 0.5f);
			txtBonusPoint.transform.position = Vector3.Lerp(pos, dest, t * t);
			txtBonusPoint.transform.localScale = Vector3.one * Mathf.Lerp(1f, 0.5f, time / duration);
		}

		txtBonusPoint.gameObject.SetActive(false);
		// The start position is restored so the next bonus flies from the same place.
		txtBonusPoint.transform.position = pos;

		AppData.DatePoint += bonus;
	}

	public void UpdateData()
	{
        TapThreshold = GoogleDocAPI.GetValue<int>("Common", 6, 3, 0);
	}

	/// <summary>
	/// Clears run progress for a rebirth: level, stage, love points, gift level-ups, skills (skill
	/// 0 back to level 1, others to 0, cooldowns reset) and item levels. It then refreshes every
	/// dependent panel and slot, clears hearts and the bonus, restarts the girl and hides the open
	/// panel. Play-time counters restart at 1, not 0.
	/// </summary>
	public void Restart()
	{
		AppData.Level = 0;
		AppData.StageCount = 0;
		AppData.DatePoint = 0;
		AppData.GiftLevelUp = 0;

		AppData.PlayTime70 = 1;
        AppData.CurrentPlayTime = 1;

        if (!AppData.CheckBikiniAll())
            AppData.EventBikiniTime = 6000;

        // 스킬 초기화
        AppData.SkillLevel[0] = 1;
		foreach (var skillButton in SkillManager.btnSkill)
			skillButton.ResetCooltime();
		for (int i = 1; i < SkillPanel.COUNT; ++i)
			AppData.SkillLevel[i] = 0;
		foreach (var btn in btnSkill)
			btn.SetActive(false);
		SkillPanel.Instance.UpdateData();

		// 아이템 초기화
		for (int i = 0; i < AppData.ItemCount; ++i)
			AppData.ItemLevel[i] = 0;
		GiftPanel.Instance.UpdateData();

		foreach (var giftSlot in giftSlots)
			giftSlot.Refresh();

		foreach (var menu in btnMenu)
			menu.New(false);

		HeartPool.Instance.DespawnAll();

		UpdateInfo();
		UIBonus.Instance.gameObject.SetActive(false);

		GirlManager.Instance.Restart();

		if (Current != null && Current.Visible)
			Current.Hide();
		
        if (!AppData.GetTutorial(AppData.TUTORIAL_REBIRTH))
        {
            hands[5].SetActive(true);
            AppData.SetTutorial(AppData.TUTORIAL_REBIRTH, true);
        }
        TnkAd.Plugin.Instance.actionCompleted("Rebirth");
		IgaworksManager.Retention("Game", "Rebirth");
		IgaworksManager.FirstTimeExperience("Game", "Rebirth");
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Game", "Rebirth", AppData.Level.ToString());
		TapjoyUnity.Tapjoy.TrackEvent("Game", "Rebirth", string.Empty, string.Empty,
			"Level", AppData.Level, "Rebirth", AppData.Rebirth, "PlayTime", UserDataManager.PlayTime);
    }

	public void OnBtnScreenshot(string key)
	{
		StartCoroutine(ShareScreenshot(key));
	}

	/// <summary>
	/// Waits for the end of the frame so ReadPixels reads a fully drawn screen. The share place is
	/// Rebirth if that panel is visible, otherwise Real, otherwise Main.
	/// </summary>
	private IEnumerator ShareScreenshot(string key)
	{
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		SharePopup.ePlace place = SharePopup.ePlace.Main;
		if (RebirthPanel.Instance.Visible)
			place = SharePopup.ePlace.Rebirth;
		else if (RealGirlPanel.Instance.Visible)
			place = SharePopup.ePlace.Real;

		SharePopup.Instance.Show(tex, GoogleDocsLocalization.Instance.Get(key), place);
	}

	public void Touch()
	{
		GirlManager.Instance.Current.attack.Attack();
	}

	/// <summary>
	/// Submits level (one-based), rebirth count and, if above zero, best play time × 1000 before
	/// showing the leaderboards. When not connected, it connects first, and a one-shot handler does
	/// the same work on connection.
	/// </summary>
	public void OnBtnRanking()
	{
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("YOUR_LEADERBOARD_LEVEL_ID", AppData.Level + 1);
			SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("YOUR_LEADERBOARD_REBIRTH_ID", AppData.Rebirth);
			if (AppData.PlayTime70High > 0)
				SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("YOUR_LEADERBOARD_PLAYTIME_ID", AppData.PlayTime70High * 1000);
			SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardsUI();
		}
		else
		{
			GooglePlayConnection.ActionPlayerConnected += OnActionPlayerConnectedLeaderBoard;
			SA_Singleton<GooglePlayConnection>.instance.connect();
		}
	}

	private void OnActionPlayerConnectedLeaderBoard()
	{
		// Unsubscribes first so a later connection does not submit again.
		GooglePlayConnection.ActionPlayerConnected -= OnActionPlayerConnectedLeaderBoard;

		SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("YOUR_LEADERBOARD_LEVEL_ID", AppData.Level + 1);
		SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("YOUR_LEADERBOARD_REBIRTH_ID", AppData.Rebirth);
		if (AppData.PlayTime70High > 0)
			SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("YOUR_LEADERBOARD_PLAYTIME_ID", AppData.PlayTime70High * 1000);
		SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardsUI();
	}

	public void OnBtnCommunity()
	{
		AppData.SetTutorial(AppData.TUTORIAL_COMMUNITY, true);
		Application.OpenURL("https://community.example/");

		TnkAd.Plugin.Instance.actionCompleted("Community");
		IgaworksManager.Retention("Game", "Community");
		IgaworksManager.FirstTimeExperience("Game", "Community");
		TapjoyUnity.Tapjoy.TrackEvent("Game", "Community", string.Empty, string.Empty,
			"Level", AppData.Level, "Rebirth", AppData.Rebirth, "PlayTime", UserDataManager.PlayTime);
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Game", "Community", AppData.Level.ToString());
    }

	/// <summary>
	/// Opening the free charger clears its new-badge for good through the tutorial flag.
	/// </summary>
	public void OnBtnFreeCharger()
	{
        imgFreeChargerNew.SetActive(false);

        AppData.SetTutorial(AppData.TUTORIAL_FREE_CHARGE, true);
        FreeChargerPopup.Instance.Show();
	}

    /// <summary>
    /// With a message, the gift is granted whether the popup is confirmed or cancelled; without
    /// one, it is granted at once.
    /// </summary>
    public void OnBtnGift()
    {
        if (AppData.notification.ContainsKey("msg"))
            MessagePopup.Instance.SetButtons(MessagePopup.eButtonStyle.OK)
                .SetTitle("GIFT")
                .SetMessage(AppData.notification["msg"].ToString())
                .SetOKHandler(ReceivePushGift).SetCancelHandler(ReceivePushGift).Show();
        else
            ReceivePushGift();


    }

    /// <summary>
    /// Grants each parsable ticket and coin value and picks the message by what was granted: 1 is
    /// tickets only, 2 coins only and 3 both. For example, ticket "2" with coin "100" gives sw 3.
    /// The payload is then cleared and the button hidden so the gift cannot be claimed twice.
    /// </summary>
    private void ReceivePushGift()
    {
        int sw = 0;
        int c = 0;
        int t = 0;
        if (AppData.notification.ContainsKey("ticket") && int.TryParse(AppData.notification["ticket"].ToString(), out t))
        {
            AppData.Ticket += t;
            SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Noti", "Reward", "Ticket", UserDataManager.PlayTime, "Ticket", t.ToString());
            sw = 1;
        }
        if (AppData.notification.ContainsKey("coin") && int.TryParse(AppData.notification["coin"].ToString(), out c))
        {
            AppData.Coin += c;
            SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Noti", "Reward", "Coin", UserDataManager.PlayTime, "Coin", c.ToString());
            sw = sw == 1 ? 3 : 2;
        }

        string msg = string.Empty;
        switch (sw)
        {
            case 1:
                msg = string.Format(GoogleDocsLocalization.Instance.Get("noti_ticket_reward"), t);
                break;
            case 2:
                msg = string.Format(GoogleDocsLocalization.Instance.Get("noti_coin_reward"), c);
                break;
            case 3:
                msg = string.Format(GoogleDocsLocalization.Instance.Get("noti_coin_ticket_reward"), c, t);
                break;
        }

        UIMessage.Instance.Show(msg, 3f);
        AppData.notification = null;
        btnGift.SetActive(false);
    }
}
