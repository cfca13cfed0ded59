/*
 * Tests the shop, event offers, free coins, attendance, the first-play bonus and push gifts in two
 * ways. Most tests launch the game as a separate host run on seeded prefs, send it a script of
 * waits, clicks and screen dumps, then read its output, texts and saved prefs. The paid-purchase,
 * SDK-side and girl's-face tests drive one game shared through the class fixture and step it frame
 * by frame. Those tests change AppData and the fixture's log for every later test in the class, so
 * each one reads values before it acts or sets the ones it needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J9, J20-J23: shop, event offers, free coins, attendance, the first-play bonus and push gifts.
// The paid-purchase, SDK-side and girl's-face tests run the game in this process (GameInProcess):
// the game's statics are shared, so they stay in this one class, whose tests xunit runs one at a time.
public class ShopEventTests : IClassFixture<ShopEventTests.GameInProcess>
{
	/// <summary>
	/// The one game launched for this class; every in-process test advances it through Frames.
	/// </summary>
	readonly GameInProcess game;

	public ShopEventTests(GameInProcess game) { this.game = game; }

	// Whether the gift button was active at each probe (`click GamePanel/btnGift shown`).
	static bool[] GiftShown(HostRun run) => run.Output.Split('\n').Where(l => l.Contains("GamePanel/btnGift"))
		.Select(l => l.StartsWith("error: no method")).ToArray();

	[Fact]
	public void ShopListsItsSlotsAndAStorePurchaseIsNotPaid()
	{
		// A far-future last bonus date keeps the attendance popup from opening and covering the
		// shop.
		var run = HostRun.Start(HostRun.Seed(("key_coin", "10"), ("key_bonus_last_date", "29991231")), "wait 2", "click GamePanel Show ShopPanel",
			"click ShopPanel/tmItem/Item1 OnClick", "wait 1", "screen");
		Assert.DoesNotContain(run.Output.Split('\n'), l => l.StartsWith("error"));
		Assert.Contains("panel ShopPanel", run.LastScreen());
		// The first slot shows 1,320 coins for 9,900 at 33% off; the texts are read as displayed,
		// with thousands separators.
		Assert.Equal(new[] { "1,320", "9,900", "33%" }, new[] { "txtValue", "txtPrice", "txtSale" }.Select(t => run.Text("ShopPanel/tmItem/Item1/" + t)));
		Assert.Contains("Billing.Purchase thekingoflove_coin_1320: not paid", run.Output);
		Assert.Equal("Purchase failed.", run.Text("UIMessage/txtMessage"));
		// A failed purchase must leave the seeded 10 coins untouched and set no premium flag.
		Assert.Equal(10, run.Pref("key_coin"));
		Assert.False(run.Prefs.ContainsKey("key_premium"));
	}

	[Fact]
	public void EventOfferStartsAtDay25AndCountsDown()
	{
		string data = HostRun.Seed(("key_level", "23"), ("key_stage_count", "10"), ("key_skill_level_00", "300"), ("key_event_start", "1000"));
		// Level 23 with ten stages played reaches day 25 after five taps, as the level check of 24
		// shows, and starting the event then records its type and timer.
		var run = HostRun.Start(data, "wait 2", "tap 5", "wait 3", "click GamePanel/UIEventTimer OnClick", "wait 1", "screen");
		Assert.Equal(24, run.Pref("key_level"));
		Assert.Equal("thekingoflove_coin_2640", run.Prefs["key_event_type"]);
		// The event lasts a day of 86400 seconds, and the few seconds already waited bring it just
		// under that.
		Assert.InRange(run.Pref("key_event_time"), 86000, 86399);
		Assert.Equal("Event: 2640 coins", run.Text("EventPopup/txtDesc"));
		// A second run on the same data pauses for an hour, so the timer must read 3600 seconds
		// lower, about 82400 to 82799.
		run = HostRun.Start(data, "wait 1", "pause 3600", "wait 1");
		Assert.InRange(run.Pref("key_event_time"), 82400, 82799);
	}

	[Fact]
	public void BikiniOfferCostsNinetyNineDiamonds()
	{
		string[] buy = { "wait 2", "click GamePanel/UIEventTimer OnClick", "wait 1", "click EventPopup OnBtnOK", "wait 1", "screen" };
		// With 50 diamonds the 99-diamond offer is refused, nothing is taken, and the 6000-second
		// bikini timer keeps counting down.
		var poor = HostRun.Start(HostRun.Seed(("key_event_bikini", "6000"), ("key_gem", "50")), buy);
		Assert.Equal("Not enough diamonds.", poor.Text("UIMessage/txtMessage"));
		Assert.Equal(50, poor.Pref("key_gem"));
		Assert.InRange(poor.Pref("key_event_bikini"), 5900, 5999);
		var rich = HostRun.Start(HostRun.Seed(("key_event_bikini", "6000"), ("key_gem", "150")), buy);
		// With 150 diamonds, 150 − 99 leaves 51, the bikini timer is cleared and exactly one girl
		// gets clear state 2.
		Assert.Equal(51, rich.Pref("key_gem"));
		Assert.Equal(0, rich.Pref("key_event_bikini"));
		Assert.Single(rich.Prefs, p => p.Key.StartsWith("key_girl_clear_") && p.Value == "2");
	}

	// J22 from the SDK's messages: rewards pile up, the oldest is shown; a confirmed key pays once;
	// a failed, unknown or short message and a request of under eight fields change nothing.
	[Fact]
	public void OfferwallRewardsAreKeptUntilConfirmed()
	{
		// The third request has six fields, under eight, so it is ignored. Before any confirmation
		// the popup shows the oldest reward over the total: 100 of 150.
		var run = HostRun.Start(HostRun.Seed(("key_coin", "10"), ("key_bonus_last_date", "29991231")), "wait 2", "click GamePanel OnBtnFreeCharger",
			"click IgaworksManager OnRewardRequestResult ck1,Reward,Camp,1,Camp,ck1,rk1,100",
			"click IgaworksManager OnRewardRequestResult ck2,Reward,Camp,1,Camp,ck2,rk2,50",
			"click IgaworksManager OnRewardRequestResult ck3,Reward,Camp,1,rk3,70", "wait 1", "screen",
			"click IgaworksManager OnRewardCompleteResult ck1,Success,Camp,rk1",
			"click IgaworksManager OnRewardCompleteResult ck1,Success,Camp,rk1",
			"click IgaworksManager OnRewardCompleteResult ck2,Fail,Camp,rk2",
			"click IgaworksManager OnRewardCompleteResult ck9,Success,Camp,rk9",
			"click IgaworksManager OnRewardCompleteResult ck2,Success,rk2", "wait 1", "screen");
		Assert.DoesNotContain(run.Output.Split('\n'), l => l.StartsWith("error"));
		Assert.Equal("50 / 50", run.Text("FreeChargerPopup/txtAdPopcorn"));
		Assert.Equal(110, run.Pref("key_coin"));
		Assert.Contains("text FreeChargerPopup/txtAdPopcorn: 100 / 150", run.Output);
	}

	[Fact]
	public void AttendancePaysOnceADay()
	{
		// A last bonus date in the past with three days counted makes the next start day 4.
		string data = HostRun.Seed(("key_bonus_last_date", "20000101"), ("key_bonus_days", "3"), ("key_coin", "5"));
		var first = HostRun.Start(data, "wait 2", "screen");
		Assert.Contains("popup AttendancePopup", first.LastScreen());
		Assert.Equal("Attendance day 4: 10 coins!", first.Text("AttendancePopup/txtMessage"));
		// Day 4 pays 10 coins: 5 + 10 = 15.
		Assert.Equal(15, first.Pref("key_coin"));
		// The same seed is run again to show a second start pays nothing more. The asserts read 15
		// coins and day 4 from that run's prefs, with no popup.
		var again = HostRun.Start(data, "wait 2", "screen");
		Assert.DoesNotContain("popup AttendancePopup", again.LastScreen());
		Assert.Equal(15, again.Pref("key_coin"));
		Assert.Equal(4, again.Pref("key_bonus_days"));
	}

	[Fact]
	public void FirstPlayBonusRunsAfterTheFirstDateAndPaysOnce()
	{
		// Opening the proposal panel twice is the first date that starts the bonus timer. The
		// click before 180 seconds have passed comes too early, the one after them claims, and two
		// more dates afterwards must not bring the timer back.
		var run = HostRun.Start(HostRun.Seed(("key_bonus_last_date", "29991231")), "wait 2", "screen",
			"click GamePanel Show ProposalPanel", "click GamePanel Show ProposalPanel", "wait 1", "click GamePanel/UIBonusTimer OnClick",
			"wait 180", "screen", "click GamePanel/UIBonusTimer OnClick",
			"click GamePanel Show ProposalPanel", "click GamePanel Show ProposalPanel", "wait 1", "screen");
		// Everything before the first screen dump is from the start, before the first date, when
		// the bonus timer must not appear yet.
		string[] start = run.Output.Split("end screen")[0].Split('\n');
		Assert.DoesNotContain(start, l => l.Contains("UIBonusTimer"));
		Assert.Contains("text GamePanel/UIBonusTimer/txtTime: GET", run.Output);
		Assert.Equal(3, run.Pref("key_ticket"));
		Assert.Equal("True", run.Prefs["key_tutorial_flag_14"]);
		Assert.Equal("A gift of 3 tickets!", run.Text("UIMessage/txtMessage"));
		// A null text means the bonus timer is gone after its one payment.
		Assert.Null(run.Text("GamePanel/UIBonusTimer/txtTime"));
	}

	[Fact]
	public void PushGiftShowsTheButtonAndClaimingPays()
	{
		// A coin push shows the gift button and claiming pays 100. After the claim the button is
		// hidden, and a push with the unknown key foo leaves it hidden. A push with a message
		// opens a popup, and its ticket gift is paid as well.
		var run = HostRun.Start(HostRun.Seed(("key_coin", "10"), ("key_bonus_last_date", "29991231")), "wait 2",
			"push coin=100", "click GamePanel/btnGift shown", "click GamePanel OnBtnGift", "wait 1", "screen", "click GamePanel/btnGift shown",
			"push foo=1", "click GamePanel/btnGift shown",
			"push msg=Hello ticket=2", "click GamePanel OnBtnGift", "wait 1", "screen", "click MessagePopup OnBtnOK", "wait 1");
		Assert.Equal(new[] { true, false, false }, GiftShown(run));
		Assert.Contains("text UIMessage/txtMessage: A gift of 100 coins!", run.Output);
		Assert.Equal("Hello", run.Text("MessagePopup/txtMessage"));
		Assert.Equal(110, run.Pref("key_coin"));
		Assert.Equal(2, run.Pref("key_ticket"));
	}

	// In process: every product-id branch of ShopPanel's handler, through the stand-in's test purchase.
	[Fact]
	public void PaidPurchasesCreditByProductId()
	{
		// The shop must be shown and given frames before purchases, because the sold-out check
		// reads the shop's Item7 slot.
		GamePanel.Instance.Show(ShopPanel.Instance);
		game.Frames(10);
		// The fixture's game keeps its coins and diamonds from earlier tests, so the expected
		// totals start from the current values.
		int coin = AppData.Coin, gem = AppData.Gem;
		Pay("thekingoflove_coin_1320");
		Assert.Equal(coin += 1320, AppData.Coin);
		Assert.True(AppData.Premium);
		Assert.Contains("Igaworks.buy thekingoflove_coin_1320 ", game.Log);
		Pay("thekingoflove_gem_999");
		Assert.Equal(gem += 999, AppData.Gem);
		Pay("thekingoflove_bikini5");
		// One bikini purchase clears girl 5 to state 2 but does not complete the whole set.
		Assert.Equal(2, AppData.GetGirlClear(5));
		Assert.False(AppData.CheckBikiniAll());
		// Event purchases must zero the event timer, so it is set to a nonzero 500 before each.
		AppData.EventTime = 500;
		Pay(ShopPanel.ITEM_EVENT_2640);
		Assert.Equal((coin += 2640, 0), (AppData.Coin, AppData.EventTime));
		AppData.EventTime = 500;
		Pay(ShopPanel.ITEM_EVENT_1999_GEM_199);
		Assert.Equal((coin += 1999, gem += 199, 0), (AppData.Coin, AppData.Gem, AppData.EventTime));
		// The diamond-priced bikini offer paid as a purchase credits neither coins nor diamonds.
		Pay(ShopPanel.ITEM_EVENT_BIKINI_GEM_99);
		Assert.Equal((coin, gem), (AppData.Coin, AppData.Gem));
		AppData.EventBikiniTime = 6000;
		Pay(ShopPanel.ITEM_BIKINI_ALL);
		Assert.True(AppData.CheckBikiniAll());
		Assert.Equal(0, AppData.EventBikiniTime);
		// After the all-bikini purchase its shop slot must show as sold out.
		var slot = GameObject.Find("ShopPanel/tmItem/Item7").GetComponent<UIShopListItem>();
		Assert.True(slot.objSoldOut.activeSelf);
	}

	/// <summary>
	/// Completes a test purchase of the id, then gives the game two frames to handle it before the
	/// asserts read AppData.
	/// </summary>
	void Pay(string id)
	{
		AndroidInAppPurchaseManager.Client.CompleteTestPurchase(id);
		game.Frames(2);
	}

	// In process: rewards the offerwall SDK holds and TNK points the SDK holds become coins.
	[Fact]
	public void FreeCoinsFromTheOfferwallAndTnkPoints()
	{
		// The offerwall reward of 100 and the 30 points are both paid out, so coins grow by 130
		// and every counter, the points included, returns to zero.
		int coin = AppData.Coin;
		IgaworksUnityPluginAOS.AddPendingReward("rk1", 100);
		TnkAd.Plugin.Instance.Points = 30;
		GamePanel.Instance.OnBtnFreeCharger();
		FreeChargerPopup popup = FreeChargerPopup.Instance;
		popup.OnBtnAdPopcorn();
		Assert.Equal((100, 100, 30), (popup.AdPopcornCoin, popup.AdPopcornCoinTotal, popup.TnkCoin));
		popup.OnBtnGetAdPopcorn();
		popup.OnBtnGetTnk();
		Assert.Equal((0, 0, 0, 0), (popup.AdPopcornCoin, popup.AdPopcornCoinTotal, popup.TnkCoin, TnkAd.Plugin.Instance.Points));
		Assert.Equal(coin + 130, AppData.Coin);
	}

	// In process (J3): a girl who left in the middle of her smile smiles again when she comes back.
	[Fact]
	public void AGirlWhoLeftMidSmileSmilesAgain()
	{
		// A girl leaves when damaged by all her HP; 30 frames let her go before she appears again
		// and smiles, after which her face colour must be white.
		Girl girl = GirlManager.Instance.Current;
		// Appear first, so no blink is under way to end the smile.
		girl.Appear();
		girl.Damage(girl.CurrentHP);
		game.Frames(30);
		girl.Appear();
		girl.Smile();
		game.Frames(1);
		Assert.Equal(Color.white, girl.imgFace.color);
	}

	// The game in this process: launched once on seeded data past the intro and attendance.
	public class GameInProcess
	{
		/// <summary>
		/// Lines the game logs. Game code may log from other threads, so writes lock the list.
		/// </summary>
		public readonly List<string> Log = new List<string>();

		public GameInProcess()
		{
			EngineLoop.Log = s => { lock (Log) Log.Add(s); };
			// A far-future last bonus date keeps the attendance popup out of the way; the launch
			// then runs 300 frames from the intro to get past it.
			EngineLoop.DataFolder = HostRun.Seed(("key_bonus_last_date", "29991231"));
			Scenes.TimeServerUrl = TimeServer.Start();
			Scenes.Register();
			EngineLoop.LoadScene("Intro");
			Frames(300);
		}

		public void Frames(int n)
		{
			for (int i = 0; i < n; ++i)
				EngineLoop.Frame();
		}
	}
}
