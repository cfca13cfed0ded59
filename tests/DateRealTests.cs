/*
 * Drives the game through scripted runs to check dates with the high-low game, trips, bought real
 * girls and the album. Each test seeds prefs as key/value string pairs with HostRun.Seed and
 * starts a run with a script of commands: wait, click on a path with a method and arguments,
 * screen, swipe and tap. It then checks texts read from the captured screens and the prefs left
 * after the run. Screens are read back in the order of the script's "screen" commands, so every
 * index used below counts those commands. Menu and Owned build the shared script prefix and the
 * seed for owned real girls.
 */
using System.Linq;
using Xunit;

// J10-J13: dates (high-low), trips, real girls and the album.
public class DateRealTests
{
	/// <summary>
	/// Waits 2, dismisses AttendancePopup with OK, calls GamePanel Show with the panel name and
	/// waits 1, so the rest of the script starts on that panel.
	/// </summary>
	static string[] Menu(string panel) => new[] { "wait 2", "click AttendancePopup OnBtnOK", "click GamePanel Show " + panel, "wait 1" };

	// Slot i holds girl girls[i] at level 1.
	static (string, string)[] Owned(params int[] girls) => girls.SelectMany((g, i) => new[] { ($"key_real_slot_{i:00}", $"{g}"), ($"key_real_level_{g:00}", "1") })
		.Append(("key_real_count", $"{girls.Length}")).ToArray();

	/// <summary>
	/// Girl 0 has her boss cleared and there is one ticket. Cell32 is picked first to see a locked
	/// name, then Cell0 is picked and Go pressed. Six alternating guesses follow, with a screen
	/// after each.
	/// </summary>
	[Fact]
	public void DateListsTheGirlsThenGoPlaysHighLow()
	{
		string data = HostRun.Seed(("key_ticket", "1"), ("key_girl_clear_000", "1"));
		var script = Menu("ProposalPanel").Concat(new[] { "click ProposalPanel/grid/Cell32 OnToggle true", "screen",
			"click ProposalPanel/grid/Cell0 OnToggle true", "screen", "click ProposalPanel OnBtnGo", "screen" }).ToList();
		// Even rounds guess high and odd rounds guess low. screens[2 + i] shows the number before
		// guess i and screens[3 + i] the number after it.
		for (int i = 0; i < 6; ++i)
			script.AddRange(new[] { i % 2 == 0 ? "click HighLowPanel OnBtnHigh" : "click HighLowPanel OnBtnLow", "screen" });
		script.AddRange(new[] { "wait 2", "screen" });
		var run = HostRun.Start(data, script.ToArray());
		string[][] screens = run.Screens();

		// 33 girls, "???" from 31 on; the selected one's name, bikini mark and figures.
		Assert.Equal("???", HostRun.TextIn(screens[0], "ProposalPanel/txtName"));
		Assert.Equal("Amy", HostRun.TextIn(screens[1], "ProposalPanel/txtName"));
		Assert.Equal("X", HostRun.TextIn(screens[1], "ProposalPanel/txtBikini"));
		Assert.Equal("1", HostRun.TextIn(screens[1], "ProposalPanel/panelInfo/Info2/txtValue"));
		Assert.Contains("panel HighLowPanel", screens[2]);
		// Go spent the only ticket and marked girl 0 as met. The clear key pads the girl to three
		// digits (000) and the meet key to two (00).
		Assert.Equal("0", run.Prefs["key_ticket"]);
		Assert.Equal("1", run.Prefs["key_girl_meet_00"]);

		// The high-low comparison: a guess is right exactly when the next number lies on its side;
		// the first wrong one ends the date.
		int right = 0, wrong = 0;
		for (int i = 0; i < 6; ++i)
		{
			int a = int.Parse(HostRun.TextIn(screens[2 + i], "HighLowPanel/txtNumber")), b = int.Parse(HostRun.TextIn(screens[3 + i], "HighLowPanel/txtNumber"));
			bool good = screens[3 + i].Contains("log: Sound puzzle_good"), bad = screens[3 + i].Contains("log: Sound puzzle_error");
			// A sound plays only while no guess has failed. With right, right, wrong, rounds 0 to
			// 2 log a sound and rounds 3 to 5 log none.
			Assert.Equal(wrong == 0, good || bad);
			if (good || bad)
			{
				Assert.NotEqual(a, b);
				// Ties never happen, and on a high guess (even i) only a rise is good. For
				// example, 4 then 7 after High logs puzzle_good, while 7 then 4 logs puzzle_error.
				Assert.Equal(i % 2 == 0 ? b > a : b < a, good);
			}
			right += good ? 1 : 0;
			wrong += bad ? 1 : 0;
		}
		// Date points are earned exactly when at least one guess was right.
		Assert.Equal(right > 0, run.Pref("key_date_point") > 0);
		// screens[9], taken after the final wait, still shows HighLowPanel only if all six guesses
		// were right.
		Assert.Equal(wrong > 0, !screens[9].Contains("panel HighLowPanel"));
		// She comes for the date; the girl on stage comes back after it.
		Assert.Contains("sprite GirlManager/Girl00/Girl/imgBody: Girl00", screens[2]);
		// Once the date has ended, the body sprite on stage must match the one shown before Go.
		// The check compares the first imgBody line of each screen.
		if (wrong > 0)
			Assert.Equal(screens[1].First(l => l.Contains("/imgBody: ")), screens[9].First(l => l.Contains("/imgBody: ")));
	}

	/// <summary>
	/// Go is tried for girls 0, 1, 3 and 2 with one ticket. Girl 0 has no boss clear, girl 1 spends
	/// the ticket and girl 3 is refused for want of one. Girl 2, seeded with clear value 2 instead
	/// of 1, still opens the date.
	/// </summary>
	[Fact]
	public void GoNeedsHerBossClearedAndATicketUnlessHerBikiniIsOpen()
	{
		string data = HostRun.Seed(("key_ticket", "1"), ("key_girl_clear_001", "1"), ("key_girl_clear_002", "2"), ("key_girl_clear_003", "1"));
		// Selects the girl's cell, presses Go, captures one screen and closes HighLowPanel.
		string[] Go(int girl) => new[] { $"click ProposalPanel/grid/Cell{girl} OnToggle true", "click ProposalPanel OnBtnGo", "screen", "click HighLowPanel OnBtnClose", "wait 1" };
		var run = HostRun.Start(data, HostRun.Script(Menu("ProposalPanel"), Go(0), Go(1), Go(3), Go(2)));
		// Splitting on "end screen" keeps the screens in Go order, so index 2 belongs to girl 3
		// and index 3 to girl 2.
		string[] screens = run.Output.Split("end screen");
		Assert.Contains("UIMessage/txtMessage: Beat her as a boss first.", screens[0]);
		Assert.DoesNotContain("panel HighLowPanel", screens[0]);
		Assert.Contains("panel HighLowPanel", screens[1]);
		Assert.Contains("UIMessage/txtMessage: Not enough tickets.", screens[2]);
		Assert.DoesNotContain("panel HighLowPanel", screens[2]);
		Assert.Contains("panel HighLowPanel", screens[3]);
		Assert.Contains("sprite GirlManager/Girl02/Girl/imgBody: Girl02_", screens[3]);
		Assert.Equal("0", run.Prefs["key_ticket"]);
		// Only girls 1 and 2 reached the date, so only their key_girl_meet keys exist.
		Assert.Equal(new[] { false, true, true, false }, new[] { 0, 1, 2, 3 }.Select(g => run.Prefs.ContainsKey($"key_girl_meet_{g:00}")));
	}

	[Fact]
	public void TripSpendsATicketAndShowsThePlaceWithTheGirl()
	{
		// key_last_girl is 1, her boss clear value is 2 and there is one ticket. The first trip,
		// to Polaroid2, succeeds, and the second, to Polaroid1, finds no ticket left.
		string data = HostRun.Seed(("key_ticket", "1"), ("key_last_girl", "1"), ("key_girl_clear_001", "2"));
		var run = HostRun.Start(data, HostRun.Script(Menu("PolaroidPanel"), new[] { "screen",
			"click PolaroidPanel/tmPolaroid/Polaroid2 Select", "click PolaroidPanel OnBtnPolaroid true", "wait 1", "screen",
			"click TripPanel OnBtnClose", "wait 1", "screen",
			"click PolaroidPanel/tmPolaroid/Polaroid1 Select", "click PolaroidPanel OnBtnPolaroid true", "wait 1", "screen" }));
		string[] screens = run.Output.Split("end screen");
		// The background line before any trip, kept to check that closing TripPanel restores it.
		string back = screens[0].Split('\n').First(l => l.StartsWith("sprite BackgroundManager: "));
		Assert.Contains("Polaroid2/txtName: Ski resort", screens[0]);
		Assert.Contains("panel TripPanel", screens[1]);
		Assert.Contains("sprite BackgroundManager: Back2", screens[1]);
		Assert.Contains("sprite GirlManager/Girl01/Girl/imgBody: Girl01_", screens[1]);
		Assert.Contains("text TripPanel/txtName: Bella", screens[1]);
		Assert.Contains(back, screens[2]);
		Assert.DoesNotContain("panel TripPanel", screens[3]);
		Assert.Contains("UIMessage/txtMessage: Not enough tickets.", screens[3]);
		Assert.Equal("0", run.Prefs["key_ticket"]);
		// The trip is recorded under girl 1, the key_last_girl seeded above.
		Assert.Equal("1", run.Prefs["key_girl_trip_01"]);
		Assert.True(run.Pref("key_date_point") > 0);
	}

	[Fact]
	public void BuyingARealGirlRevealsHerAndSheLevelsUpAndSalvages()
	{
		// Starts with 100 gems and 1000 coins, buys a girl, levels her up once, then salvages her
		// and accepts the popup.
		string data = HostRun.Seed(("key_gem", "100"), ("key_coin", "1000"), ("key_item_level_00", "3"));
		var run = HostRun.Start(data, HostRun.Script(Menu("RealPanel"), new[] { "screen", "click RealPanel OnBtnBuy", "wait 3", "screen",
			"click RealGirlPanel OnBtnGo", "wait 2", "click RealPanel/grid/Cell0 OnBtnLevelUp", "screen",
			"click RealPanel/grid/Cell0 OnBtnSalvage", "wait 1", "screen", "click RealGirlPopup OnBtnOK", "wait 1", "screen" }));
		string[][] screens = run.Screens();
		// The first girl costs 1 gem, so after buying the count reads (1/20) and the gems read 99.
		Assert.Equal("1", HostRun.TextIn(screens[0], "RealPanel/txtPrice"));
		Assert.Contains("panel RealGirlPanel", screens[1]);
		string name = HostRun.TextIn(screens[1], "RealGirlPanel/txtName");
		Assert.Equal(name, HostRun.TextIn(screens[1], "RealPanel/grid/Cell0/txtName"));
		Assert.Equal("(1/20)", HostRun.TextIn(screens[1], "RealPanel/txtCount"));
		Assert.Equal("99", HostRun.TextIn(screens[1], "RealPanel/txtGem"));
		// Cell0's price is the level-up cost, so after levelling the gems must read 99 - price.
		int price = int.Parse(HostRun.TextIn(screens[1], "RealPanel/grid/Cell0/txtPrice"));
		Assert.StartsWith("Lv.2 ", HostRun.TextIn(screens[2], "RealPanel/grid/Cell0/txtLevel"));
		Assert.Equal(99 - price, int.Parse(HostRun.TextIn(screens[2], "RealPanel/txtGem")));
		// Substring(7) drops the first seven characters of the gift text before parsing its
		// number; levelling up must raise that number.
		Assert.True(int.Parse(HostRun.TextIn(screens[2], "GamePanel/txtGift").Substring(7)) > int.Parse(HostRun.TextIn(screens[1], "GamePanel/txtGift").Substring(7)));
		Assert.Equal(name, HostRun.TextIn(screens[3], "RealGirlPopup/txtName"));
		// Salvage returns 1 + price diamonds, the buy cost plus the level-up cost, so gems end at
		// 99 - price + 1 + price = 100.
		Assert.Equal(1 + price, int.Parse(HostRun.TextIn(screens[3], "RealGirlPopup/txtDiamond")));
		int fee = int.Parse(HostRun.TextIn(screens[3], "RealGirlPopup/txtCoin"));
		Assert.Equal("Salvaged.", HostRun.TextIn(screens[4], "UIMessage/txtMessage"));
		Assert.Equal("(0/20)", HostRun.TextIn(screens[4], "RealPanel/txtCount"));
		// 15 is the length of "key_real_album_", leaving the two-digit girl number. Her album
		// entry stays after salvage while her level drops to 0.
		string girl = run.Prefs.Keys.Single(k => k.StartsWith("key_real_album_")).Substring(15);
		Assert.InRange(int.Parse(girl), 0, 19);
		Assert.Equal("0", run.Prefs["key_real_level_" + girl]);
		Assert.Equal(100, run.Pref("key_gem"));
		// Coins must end at 1005 - fee, which is the seeded 1000 plus five, less the salvage fee.
		Assert.Equal(1005 - fee, run.Pref("key_coin"));
		Assert.Equal(1, run.Pref("key_ticket"));
	}

	[Fact]
	public void ABoughtRealGirlKeepsHerNameAtTheNextLaunch()
	{
		// Girl 14, the last one left, is the seventh of her group on the sheet.
		var owned = Owned(Enumerable.Range(0, 20).Where(g => g != 14).ToArray());
		string data = HostRun.Seed(owned.Append(("key_gem", "100000")).ToArray());
		var run = HostRun.Start(data, HostRun.Script(Menu("RealPanel"), new[] { "click RealPanel OnBtnBuy", "wait 3", "screen" }));
		Assert.Equal("14", run.Prefs["key_real_slot_19"]);
		Assert.Equal("Idol 7", HostRun.TextIn(run.Screens()[0], "RealGirlPanel/txtName"));
		// A second run from the same data must show her name in Cell19 again.
		run = HostRun.Start(data, HostRun.Script(Menu("RealPanel"), new[] { "screen" }));
		Assert.Equal("Idol 7", HostRun.TextIn(run.Screens()[0], "RealPanel/grid/Cell19/txtName"));
	}

	[Fact]
	public void RealGirlPricesLevelCapAndSalvageClosesTheSlots()
	{
		// Owns girls 5, 9 and 19 at levels 1, 1 and 5, with 12 gems. The buy fails and neither
		// level-up changes anything. Salvaging slot 1 (girl 9) pays back 3 diamonds for a 42-coin
		// fee.
		string data = HostRun.Seed(Owned(5, 9, 19).Append(("key_real_level_19", "5")).Append(("key_gem", "12")).Append(("key_coin", "1000")).ToArray());
		var run = HostRun.Start(data, HostRun.Script(Menu("RealPanel"), new[] { "screen", "click RealPanel OnBtnBuy", "screen",
			"click RealPanel/grid/Cell0 OnBtnLevelUp", "screen", "click RealPanel/grid/Cell2 OnBtnLevelUp",
			"click RealPanel/grid/Cell1 OnBtnSalvage", "wait 1", "screen", "click RealGirlPopup OnBtnOK", "wait 1", "screen" }));
		string[][] screens = run.Screens();
		// The fourth girl costs PRICE[3]; short of it, nothing is bought.
		Assert.Equal("13", HostRun.TextIn(screens[0], "RealPanel/txtPrice"));
		Assert.Equal("Not enough diamonds.", HostRun.TextIn(screens[1], "UIMessage/txtMessage"));
		Assert.Equal("(3/20)", HostRun.TextIn(screens[1], "RealPanel/txtCount"));
		// Girl 5's cap is 10 and girl 19's is 5, and neither level rose. Gems stay at 12 until
		// salvage adds 3, ending at 15.
		Assert.Equal("Lv.1 (MAX Lv.10)", HostRun.TextIn(screens[2], "RealPanel/grid/Cell0/txtLevel"));
		Assert.Equal("Lv.5 (MAX Lv.5)", HostRun.TextIn(screens[2], "RealPanel/grid/Cell2/txtLevel"));
		// Salvaging slot 1 (bought for PRICE[1] = 3): the fee is 5^log10(13 + 3) + 35, later slots move down.
		Assert.Equal("42", HostRun.TextIn(screens[3], "RealGirlPopup/txtCoin"));
		Assert.Equal("3", HostRun.TextIn(screens[3], "RealGirlPopup/txtDiamond"));
		// With two girls still owned, the next buy costs PRICE[2] = 7. Together with 1, 3 and 13
		// from these tests, the first four prices are 1, 3, 7 and 13.
		Assert.Equal("7", HostRun.TextIn(screens[4], "RealPanel/txtPrice"));
		// Girl 19 moves from slot 2 to slot 1 and the count drops to 2.
		Assert.Equal(new[] { 2, 5, 19 }, new[] { "key_real_count", "key_real_slot_00", "key_real_slot_01" }.Select(k => (int)run.Pref(k)));
		Assert.Equal(new[] { 1, 0, 5 }, new[] { 5, 9, 19 }.Select(g => (int)run.Pref($"key_real_level_{g:00}")));
		Assert.Equal(15, run.Pref("key_gem"));
		Assert.Equal(1005 - 42, run.Pref("key_coin"));

		// All twenty owned: the price holds at 12782, and they come among the girls and leave by a swipe.
		data = HostRun.Seed(Owned(Enumerable.Range(0, 20).ToArray()));
		run = HostRun.Start(data, HostRun.Script(Menu("RealPanel"), new[] { "screen" },
			Enumerable.Repeat(new[] { "screen", "swipe", "wait 1", "screen", "tap 15", "wait 1" }, 10).SelectMany(c => c).ToArray()));
		screens = run.Screens();
		// N0 formats with the current culture's group separator, for example 12,782 in en-US, so
		// the expected text follows the same culture as the shown price.
		Assert.Equal(12782.ToString("N0"), HostRun.TextIn(screens[0], "RealPanel/txtPrice"));
		Assert.Equal("(20/20)", HostRun.TextIn(screens[0], "RealPanel/txtCount"));
		int swiped = 0;
		// A round counts only when the girl named in UIHP is a real one (name starting "Real ").
		// Her swipe must then log heart_get, and at least one round must hit a real girl.
		for (int k = 1; k < 21; k += 2)
			if (HostRun.TextIn(screens[k], "UIHP/txtName").StartsWith("Real "))
			{
				Assert.Contains("log: Sound heart_get", screens[k + 1]);
				swiped++;
			}
		Assert.True(swiped > 0);
	}

	[Fact]
	public void AlbumGroupsShowTheirGirlsUnlockedOrLocked()
	{
		// Album keys 03, 20 and 26 fit eight girls per group, each named by position + 1. Key 3 is
		// group 0 slot 3 (Angel 4), 20 is group 2 slot 4 (Model 5, under Toggle2 labelled Models)
		// and 26 is group 3 slot 2 (Star 3).
		string data = HostRun.Seed(("key_real_album_03", "1"), ("key_real_album_20", "1"), ("key_real_album_26", "1"));
		var run = HostRun.Start(data, "wait 2", "click AlbumPopup Show", "wait 1", "screen",
			"click AlbumPopup/toggleGroup/Toggle2 isOn true", "screen", "click AlbumPopup/toggleGroup/Toggle3 isOn true", "screen");
		string[][] screens = run.Screens();
		string[] Names(int k) => Enumerable.Range(0, 8).Select(i => HostRun.TextIn(screens[k], $"AlbumPopup/tmGrid/Item{i}/txtName")).ToArray();
		Assert.Equal("Models", HostRun.TextIn(screens[0], "AlbumPopup/toggleGroup/Toggle2/Label"));
		Assert.Equal(new[] { "???", "???", "???", "Angel 4", "???", "???", "???", "???" }, Names(0));
		Assert.Equal(new[] { "???", "???", "???", "???", "Model 5", "???", "???", "???" }, Names(1));
		Assert.Equal(new[] { "???", "???", "Star 3", "???", "???", "???", "???", "???" }, Names(2));
	}

	[Fact]
	public void Day50AndTheFirstRebirthUnlockTheirAlbumGirls()
	{
		// From key_level 48, the tap 40 and the waits must unlock album girl 20 (Model 5) at level
		// 1, while girl 26 stays locked.
		string data = HostRun.Seed(("key_level", "48"), ("key_stage_count", "20"), ("key_skill_level_00", "2000"));
		var run = HostRun.Start(data, "wait 2", "click AttendancePopup OnBtnOK", "wait 3", "tap 40", "wait 6", "screen");
		Assert.Contains("panel RealGirlPanel", run.LastScreen());
		Assert.Equal("Model 5", run.Text("RealGirlPanel/txtName"));
		// Pref values compare as doubles, hence 1.0 in the expected array.
		Assert.Equal(new[] { 1.0, 1, 0 }, new[] { "key_real_album_20", "key_real_level_20", "key_real_album_26" }.Select(k => run.Pref(k)));

		// A first rebirth from level 79 unlocks album girl 26 (Star 3) at level 1 and sets
		// key_rebirth to 1.
		run = HostRun.Start(HostRun.Seed(("key_level", "79")), "wait 2", "click AttendancePopup OnBtnOK", "click RebirthPopup Show", "wait 1",
			"click RebirthPopup OnBtnOK", "wait 4", "click RebirthPanel OnBtnGo", "wait 3", "screen");
		Assert.Equal("Star 3", run.Text("RealGirlPanel/txtName"));
		Assert.Equal(new[] { 1.0, 1, 1 }, new[] { "key_rebirth", "key_real_album_26", "key_real_level_26" }.Select(k => run.Pref(k)));
	}
}
