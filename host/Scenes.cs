// The scenes and prefabs of the game, built in code as the scene files would hold them. Every
// serialized reference that is still empty is filled by Filler; only what the code looks up by
// structure or by name is built here by hand.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Read when Register builds the GlobalManager prefab, so it must be set before Register is
	/// called.
	/// </summary>
	public static string TimeServerUrl;

	public static void Register()
	{
		EngineLoop.RegisterScene("Intro", BuildIntro);
		EngineLoop.RegisterScene("Main", BuildMain);
		// Built and filled here, ahead of the Lengths entries set below, so those entries do not
		// yet apply to its array fields.
		EngineLoop.RegisterResource("Prefabs/GlobalManager", GlobalManagerPrefab());
		GameObject heart = EngineLoop.CreatePrefab("Heart");
		heart.AddComponent<EffectHeart>();
		// The effect prefabs are made by hand and registered under these paths; Filler is never
		// run on them.
		EngineLoop.RegisterResource("Prefabs/Effects/Heart", heart);
		GameObject damage = EngineLoop.CreatePrefab("Damage");
		damage.AddComponent<Text>();
		damage.AddComponent<EffectDamage>();
		EngineLoop.RegisterResource("Prefabs/Effects/Damage", damage);
		// These apply to every later Fill, that is, to the scene builds: a field named hands gets
		// eight elements, hands0 to hands7.
		Filler.Lengths["numberSprites"] = 10;
		Filler.Lengths["hands"] = 8;
		Filler.Lengths["objChecks"] = 7;
	}

	// The fixed labels that no code sets: a root's title and captions, with their sheet keys.
	static readonly Dictionary<string, string[]> Labels = new Dictionary<string, string[]>
	{
		["SkillPanel"] = new[] { "txtTitle", "title_skill" }, ["GiftPanel"] = new[] { "txtTitle", "title_gift" },
		["RealPanel"] = new[] { "txtTitle", "title_real" }, ["RebirthPanel"] = new[] { "txtTitle", "title_rebirth" },
		["QuestPanel"] = new[] { "txtTitle", "title_quest" }, ["HistoryPanel"] = new[] { "txtTitle", "title_history" },
		["OptionPanel"] = new[] { "txtTitle", "title_option" }, ["TripPanel"] = new[] { "txtTitle", "title_trip" },
		["ShopPanel"] = new[] { "txtTitle", "title_shop" }, ["ProposalPanel"] = new[] { "txtTitle", "title_date" },
		["JiverPanel"] = new[] { "txtTitle", "title_chat" }, ["AlbumPopup"] = new[] { "txtTitle", "title_album" },
		["AttendancePopup"] = new[] { "txtTitle", "title_attendance" }, ["FreeChargerPopup"] = new[] { "txtTitle", "title_free_charger" },
		["ExitPopup"] = new[] { "txtTitle", "title_exit" }, ["EventPopup"] = new[] { "txtTitle", "title_event" },
		["CloudPopup"] = new[] { "txtTitle", "title_cloud", "txtSave", "button_save", "txtLoad", "button_load" },
	};

	// A root object with its components and fixed labels, and a "Box" child for popups.
	static GameObject Root(string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in types)
			go.AddComponent(t);
		// Only the last type is checked, so a popup class must come last; an empty type list would
		// throw an index error here.
		if (typeof(BasePopup).IsAssignableFrom(types[types.Length - 1]))
			Child(go, "Box");
		string[] labels;
		if (Labels.TryGetValue(name, out labels))
			for (int i = 0; i < labels.Length; i += 2)
				Child(go, labels[i], typeof(Text), typeof(LocalizedText)).GetComponent<LocalizedText>().key = labels[i + 1];
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		go.transform.SetParent(parent.transform);
		return go;
	}

	static void Localization()
	{
		GoogleDocsLocalization loc = Root("Localization", typeof(GoogleDocsLocalization)).GetComponent<GoogleDocsLocalization>();
		// Adds English, then Korean, after whatever the component's list already holds.
		loc.languages.AddRange(new[] { "English", "Korean" });
	}

	static void BuildIntro()
	{
		Localization();
		Filler.Fill(Root("MessagePopup", typeof(MessagePopup)));
		GameObject intro = Root("IntroPanel", typeof(CanvasGroup), typeof(IntroPanel));
		IntroPanel panel = intro.GetComponent<IntroPanel>();
		panel.PrefabGirl = TalkPrefab("PrefabGirl");
		panel.PrefabMan = TalkPrefab("PrefabMan");
		// Set and hidden before Fill, which leaves set fields alone, so this tmExit is the one the
		// panel keeps.
		panel.tmExit = Child(intro, "tmExit").transform;
		panel.tmExit.gameObject.SetActive(false);
		Filler.Fill(intro);
		Filler.Fill(Root("LoadingPanel", typeof(LoadingPanel)));
	}

	static Transform TalkPrefab(string name)
	{
		// A prefab asset rather than a scene object; IntroPanel keeps only its Transform.
		GameObject go = EngineLoop.CreatePrefab(name);
		go.AddComponent<UIIntroTalkItem>();
		Filler.Fill(go);
		return go.transform;
	}

	static GameObject GlobalManagerPrefab()
	{
		GameObject go = EngineLoop.CreatePrefab("GlobalManager");
		go.AddComponent<TimeManager>().timeServer = TimeServerUrl;
		go.AddComponent<AdsManager>();
		go.AddComponent<SoundManager>();
		go.AddComponent<BillingManager>();
		go.AddComponent<CloudSaveManager>();
		go.AddComponent<AndroidBackButton>();
		// The handler sits on a named child, which Fill reaches through its child walk, one level
		// deeper.
		GameObject tnk = new GameObject("tnk_event_handler");
		tnk.transform.SetParent(go.transform);
		tnk.AddComponent<TnkEventHandler>();
		Filler.Fill(go);
		return go;
	}

	static void BuildMain()
	{
		Localization();
		GameObject skill = Root("SkillManager", typeof(SkillManager));
		skill.GetComponent<SkillManager>().tmSkill = Child(skill, "tmSkill", typeof(Image)).transform;
		Filler.Fill(skill);
		// Hidden only after Fill, since imgObesession is null until Fill creates it.
		skill.GetComponent<SkillManager>().imgObesession.SetActive(false);
		foreach (Type t in new[] { typeof(HeartPool), typeof(EffectManager),
			typeof(BossEffect), typeof(UIHP), typeof(UIMessage), typeof(UINotice), typeof(UIDatePoint), typeof(UILevel), typeof(UIBonus) })
			Filler.Fill(Root(t.Name, t));
		Filler.Fill(Root("BackgroundManager", typeof(SpriteRenderer), typeof(BackgroundManager)));
		GameObject girls = Root("GirlManager", typeof(GirlManager));
		// GirlManager's root is never passed to Fill, so prefab is the only reference set on it.
		girls.GetComponent<GirlManager>().prefab = GirlPrefab();
		GameObject date = Root("UIDate", typeof(CanvasGroup), typeof(UIDate));
		date.GetComponent<UIDate>().tmNumbers = Child(date, "tmNumbers").transform;
		// UIDate's digits: three Image children, Number0 to Number2, under tmNumbers.
		for (int i = 0; i < 3; ++i)
			Child(date.GetComponent<UIDate>().tmNumbers.gameObject, "Number" + i, typeof(Image));
		Filler.Fill(date);

		foreach (Type t in new[] { typeof(MessagePopup), typeof(NotePopup), typeof(RealGirlPopup), typeof(RebirthPopup), typeof(SharePopup),
			typeof(CloudPopup), typeof(EventPopup), typeof(FreeChargerPopup), typeof(AttendancePopup), typeof(ExitPopup) })
			Filler.Fill(Root(t.Name, t));
		Album();

		GameObject gift = Root("GiftPanel", typeof(GiftPanel));
		gift.GetComponent<GiftPanel>().hand = Child(gift, "hand", typeof(UITutorialHand)).transform;
		// The same pattern as tmExit: set, hidden, then left alone by Fill.
		gift.GetComponent<GiftPanel>().hand.gameObject.SetActive(false);
		Filler.Fill(gift);
		foreach (Type t in new[] { typeof(SkillPanel), typeof(RealPanel), typeof(RealGirlPanel),
			typeof(RebirthPanel), typeof(QuestPanel), typeof(HistoryPanel), typeof(OptionPanel), typeof(HighLowPanel), typeof(TripPanel),
			typeof(NextLevelPanel), typeof(JiverPanel) })
			Filler.Fill(Root(t.Name, t));
		GameObject spy = Root("SpyPanel", typeof(SpyPanel));
		Filler.Fill(spy);
		// As with imgObesession, imgNote exists only after Fill.
		spy.GetComponent<SpyPanel>().imgNote.SetActive(false);
		Polaroid();
		Shop();
		GameObject proposal = Root("ProposalPanel", typeof(ProposalPanel));
		proposal.GetComponent<ProposalPanel>().panelInfo = Child(proposal, "panelInfo");
		for (int i = 0; i < 3; ++i)
			Filler.Fill(Child(proposal.GetComponent<ProposalPanel>().panelInfo, "Info" + i, typeof(UIInfoItem)));
		Filler.Fill(proposal);

		GameObject game = Root("GamePanel", typeof(GamePanel));
		GamePanel panel = game.GetComponent<GamePanel>();
		GameObject skills = Child(game, "Skills");
		// An array set by hand is not null, so Fill adds no default elements to it; each button
		// gets its position as its index.
		panel.btnSkill = new GameObject[5];
		for (int i = 0; i < 5; ++i)
		{
			panel.btnSkill[i] = Child(skills, "Skill" + i, typeof(UISkillButton));
			panel.btnSkill[i].GetComponent<UISkillButton>().index = i;
		}
		panel.giftSlots = new UIGiftSlot[8];
		for (int i = 0; i < panel.giftSlots.Length; ++i)
		{
			panel.giftSlots[i] = Child(game, "GiftSlot" + i, typeof(UIGiftSlot)).GetComponent<UIGiftSlot>();
			panel.giftSlots[i].index = i;
		}
		Filler.Fill(Child(game, "UIEventTimer", typeof(UIEventTimer)));
		Filler.Fill(Child(game, "UIBonusTimer", typeof(UIBonusTimer)));
		// The note button is off until the note slides in.
		GameObject note = Child(game, "btnNote", typeof(Button));
		note.GetComponent<Button>().onClick.AddListener(panel.OnBtnNote);
		note.SetActive(false);
		panel.btnNote = note.transform;
		// The loops below use hands, btnMenu and imgQuestNew, which nothing here sets, so they
		// must run after this Fill. Objects that Fill creates are filled too, which gives each
		// menu button its imgNew.
		Filler.Fill(game);
		// The tutorial hands and the menus' new marks are off until the game shows them.
		foreach (GameObject hand in panel.hands)
			hand.SetActive(false);
		foreach (UIMenuButton menu in panel.btnMenu)
			menu.imgNew.SetActive(false);
		panel.imgQuestNew.SetActive(false);

		GameObject dev = Root("DevPanel", typeof(DevPanel));
		// DevPanel shares the Skills container built for GamePanel's skill buttons.
		dev.GetComponent<DevPanel>().tmSkills = skills.transform;
		Filler.Fill(dev);
		Child(game, "btnDev", typeof(Button)).GetComponent<Button>().onClick.AddListener(dev.GetComponent<DevPanel>().Show);
	}

	// A girl as GirlManager clones her: the body under "Girl/imgBody"; the attack is added per girl.
	static Girl GirlPrefab()
	{
		GameObject go = EngineLoop.CreatePrefab("Girl");
		go.AddComponent<SpriteRenderer>();
		Girl girl = go.AddComponent<Girl>();
		GameObject body = new GameObject("Girl");
		body.transform.SetParent(go.transform);
		GameObject img = new GameObject("imgBody");
		img.transform.SetParent(body.transform);
		img.AddComponent<SpriteRenderer>();
		Filler.Fill(go);
		return girl;
	}

	static void Album()
	{
		GameObject go = Root("AlbumPopup", typeof(AlbumPopup));
		AlbumPopup album = go.GetComponent<AlbumPopup>();
		album.toggleGroup = Child(go, "toggleGroup", typeof(ToggleGroup)).GetComponent<ToggleGroup>();
		for (int i = 0; i < 4; ++i)
		{
			Toggle toggle = Child(album.toggleGroup.gameObject, "Toggle" + i, typeof(Toggle)).GetComponent<Toggle>();
			Child(toggle.gameObject, "Label", typeof(Text));
			toggle.group = album.toggleGroup;
			// isOn is set before the listener is added, so turning the first toggle on does not
			// call OnBtnToggle.
			toggle.isOn = i == 0;
			toggle.onValueChanged.AddListener(album.OnBtnToggle);
		}
		album.tmGrid = Child(go, "tmGrid").transform;
		// Eight album items are made and filled one by one before the popup root is filled.
		for (int i = 0; i < 8; ++i)
			Filler.Fill(Child(album.tmGrid.gameObject, "Item" + i, typeof(UIAlbumItem)));
		Filler.Fill(go);
	}

	static void Polaroid()
	{
		GameObject go = Root("PolaroidPanel", typeof(CanvasGroup), typeof(PolaroidPanel));
		PolaroidPanel panel = go.GetComponent<PolaroidPanel>();
		panel.tmPolaroid = Child(go, "tmPolaroid").transform;
		panel.place = new PolaroidPanel.TripPlace[4];
		for (int i = 0; i < panel.place.Length; ++i)
		{
			// Keys and paths come from the index, e.g. i = 3 gives trip_place_03,
			// Sprites/Trip/Photo3 and Sprites/Trip/Back3. A sprite that is not found loads as
			// null.
			panel.place[i] = new PolaroidPanel.TripPlace { name = string.Format("trip_place_{0:00}", i),
				photo = Resources.Load<Sprite>("Sprites/Trip/Photo" + i), background = Resources.Load<Sprite>("Sprites/Trip/Back" + i) };
			Filler.Fill(Child(panel.tmPolaroid.gameObject, "Polaroid" + i, typeof(UIPolaroidItem)));
		}
		Filler.Fill(go);
	}

	static void Shop()
	{
		GameObject go = Root("ShopPanel", typeof(ShopPanel));
		go.GetComponent<ShopPanel>().tmItem = Child(go, "tmItem").transform;
		// One child per entry of ShopPanel.Item, named Item0 upward.
		for (int i = 0; i < ShopPanel.Item.Length; ++i)
			Filler.Fill(Child(go.GetComponent<ShopPanel>().tmItem.gameObject, "Item" + i, typeof(UIShopListItem)));
		Filler.Fill(go);
	}
}
