/*
 * Tests skill and gift upgrades, their buttons, prices, damage and timers through host runs of the
 * game on seeded prefs. Each test sends a script of waits, clicks and screen dumps and reads texts
 * by screen index and saved prefs. Clicking a path with Probe tells whether an object is active,
 * and Probes collects those answers in order. Seeded levels set the day and love points, so each
 * purchase's price can be read back from the love points left.
 */
using System;
using System.Linq;
using Xunit;

// J5, J6: skill upgrades and buttons, gift upgrades and their damage each second.
public class SkillGiftTests
{
	// `click PATH Probe` answers "no method" on an active object and "no active object" on another:
	// whether each probed object was shown, in order.
	static bool[] Probes(HostRun run) => run.Output.Split('\n').Where(l => l.Contains("Probe on ") || l.Contains("no active object"))
		.Select(l => l.Contains("Probe on ")).ToArray();

	[Fact]
	public void UpgradingASkillTurnsOnItsButtonWhichCountsAndCoolsDown()
	{
		// Level 49 is the day that unlocks the second skill, and 518 love points pay for both
		// upgrades, leaving 15.
		string data = HostRun.Seed(("key_level", "49"), ("key_tutorial", "1"), ("key_date_point", "518"));
		var run = HostRun.Start(data, "wait 1", "click GamePanel Show SkillPanel",
			"click SkillPanel/grid/Cell1 OnBtnUpgrade", "click SkillPanel/grid/Cell0 OnBtnUpgrade", "screen",
			"click GamePanel/btnMenu0/imgNew Probe", "click GamePanel/hands1 Probe",
			"click GamePanel Show SkillPanel", "click GamePanel/Skills/Skill0 OnClick", "wait 1", "screen");
		Assert.Equal("Lv.1", run.Text(0, "SkillPanel/grid/Cell1/txtLevel"));
		Assert.Equal("Lv.2", run.Text(0, "SkillPanel/grid/Cell0/txtLevel"));
		// After buying, both the skill menu's new mark and the second hands are shown.
		Assert.Equal(new[] { true, true }, Probes(run));
		Assert.Equal("TAP : 2", run.Text(1, "GamePanel/txtTap"));
		// One second after use the cooldown reads 8:49 or 8:50, depending on where the wait falls
		// on a second boundary.
		Assert.Matches("^8:(49|50)$", run.Text(1, "GamePanel/Skills/Skill0/txtTime"));
		Assert.Equal(15, run.Pref("key_date_point"));
		Assert.Equal(1, run.Pref("key_skill_level_01"));
		Assert.Equal(2, run.Pref("key_skill_level_00"));
		Assert.Equal(1, run.Pref("key_skill_count_0"));
		// The skill tutorial is done and, with the love points for a gift, the gift hand is on.
		Assert.Equal(3, run.Pref("key_tutorial"));
	}

	[Fact]
	public void BuyingGiftsEndsTheTutorialAndTheyHitTheGirlEachSecond()
	{
		// Level 199 with 333 love points; the first skill is bought before the gifts so the gift
		// tutorial starts.
		string data = HostRun.Seed(("key_level", "199"), ("key_tutorial", "1"), ("key_date_point", "333"), ("key_skill_level_03", "1"));
		var run = HostRun.Start(data, "wait 1", "click GamePanel Show SkillPanel", "click SkillPanel/grid/Cell0 OnBtnUpgrade",
			"click GamePanel Show GiftPanel", "screen",
			"click GiftPanel/grid/Cell0 OnBtnUpgrade 1", "click GamePanel/btnMenu1/imgNew Probe",
			"click GiftPanel/grid/Cell1 OnBtnUpgrade 0", "click GamePanel/btnMenu1/imgNew Probe",
			"click GamePanel/GiftSlot1/image Probe", "click GamePanel/GiftSlot2/image Probe", "screen",
			"click GamePanel Show GiftPanel", "wait 3", "screen", "click GamePanel/Skills/Skill2 OnClick", "wait 2", "screen");
		// The tutorial shows the first gift alone.
		Assert.Equal("(0/8)", run.Text(0, "GiftPanel/txtCount"));
		Assert.Null(run.Text(0, "GiftPanel/grid/Cell1/txtLevel"));
		// The menu's new mark is on after the first gift buy and off after the second. Of the two
		// gift slots on the game panel, only GiftSlot1 is shown.
		Assert.Equal(new[] { true, false, true, false }, Probes(run));
		Assert.Equal("(2/8)", run.Text(1, "GiftPanel/txtCount"));
		// Mode 1 buys ten levels at once, taking the first gift to Lv.10; the level-up count of 11
		// is those ten plus the other gift's one.
		Assert.Equal("Lv.10", run.Text(1, "GiftPanel/grid/Cell0/txtLevel"));
		Assert.Equal("GIFT : 108", run.Text(1, "GamePanel/txtGift"));
		Assert.Equal("DPS : 108", run.Text(2, "GamePanel/txtDPS"));
		// Sweet Gift doubles the gifts' damage while it runs.
		Assert.Equal("DPS : 215", run.Text(3, "GamePanel/txtDPS"));
		Assert.Equal(10, run.Pref("key_item_level_00"));
		Assert.Equal(11, run.Pref("key_gift_levelup"));
		Assert.Equal(18, run.Pref("key_date_point"));
		Assert.Equal(4, run.Pref("key_tutorial"));
	}

	[Fact]
	public void PricesAndValuesGrowWithLevel()
	{
		string data = HostRun.Seed(("key_tutorial", "4"), ("key_skill_level_00", "11"), ("key_item_level_00", "10"));
		var run = HostRun.Start(data, "wait 1", "click GamePanel Show SkillPanel", "screen", "click GamePanel Show GiftPanel", "screen");
		// With skill level 11 the tap damage is 11 × 1.035^10 ≈ 15.52, shown as 16, and the second
		// skill's hit is ten times that, ≈ 155.
		double tap = 11 * Math.Pow(1.035, 10);
		// Skill price is floor(3 × 1.07^L): 3 × 1.07^11 ≈ 6.32, shown as 6.
		Assert.Equal(Math.Floor(3 * Math.Pow(1.07, 11)).ToString(), run.Text(0, "SkillPanel/grid/Cell0/txtPrice"));
		Assert.Equal("Tap damage " + Math.Round(tap), run.Text(0, "SkillPanel/grid/Cell0/txtDesc"));
		Assert.Equal("A hit of " + Math.Round(10 * tap) + " damage", run.Text(0, "SkillPanel/grid/Cell1/txtDesc"));
		Assert.Equal(Math.Floor(15 * Math.Pow(1.08, 10)).ToString(), run.Text(1, "GiftPanel/grid/Cell0/txtPrice0"));
		// The ten-level price is the sum of the single prices from level 10 through 19.
		double ten = Enumerable.Range(10, 10).Sum(l => Math.Floor(15 * Math.Pow(1.08, l)));
		Assert.Equal(ten.ToString(), run.Text(1, "GiftPanel/grid/Cell0/txtPrice1"));
		// Gift damage at level 10 is round(5 × 10 × 1.05^9) ≈ round(77.6) = 78; an unbought gift
		// shows 0.
		Assert.Equal(Math.Round(5 * 10 * Math.Pow(1.05, 9)).ToString(), run.Text(1, "GiftPanel/grid/Cell0/txtDamage"));
		Assert.Equal("0", run.Text(1, "GiftPanel/grid/Cell1/txtDamage"));
	}

	[Fact]
	public void PurchasesAreRefusedWithoutLovePointsOrBeforeTheSkillsDay()
	{
		string data = HostRun.Seed(("key_tutorial", "4"), ("key_date_point", "600"));
		var run = HostRun.Start(data, "wait 1", "click GamePanel Show SkillPanel",
			"click SkillPanel/grid/Cell1 OnBtnUpgrade", "click SkillPanel/grid/Cell2 OnBtnUpgrade", "screen",
			"click GamePanel Show GiftPanel", "click GiftPanel/grid/Cell0 OnBtnUpgrade 2", "click GiftPanel/grid/Cell3 OnBtnUpgrade 0",
			"click GamePanel/Skills/Skill0 Probe");
		// The second skill is locked until day 50, and 600 love points buy nothing here: all
		// levels, love points and the level-up count stay unchanged.
		Assert.Equal("50 day", run.Text(0, "SkillPanel/grid/Cell1/txtLock"));
		Assert.Equal(new[] { false }, Probes(run));
		Assert.Equal(600, run.Pref("key_date_point"));
		Assert.Equal(0, run.Pref("key_skill_level_01"));
		Assert.Equal(0, run.Pref("key_item_level_00"));
		Assert.Equal(0, run.Pref("key_item_level_03"));
		Assert.Equal(0, run.Pref("key_gift_levelup"));
	}

	[Theory]
	// Charm: 30 s on, 1770 s to wait; girl 1 at level 10 makes it 45 s, girl 2 the wait 30 % shorter.
	[InlineData("0", "29:29", "16", "16")]
	[InlineData("10", "20:39", "49", "33")]
	public void SkillDurationAndCooldownFollowTheRealGirls(string realLevel, string cooldown, string tapAt40, string tapAt50)
	{
		// Level 299 with the charm skill at level 1; the two real-girl levels are both set by the
		// theory's first argument.
		string data = HostRun.Seed(("key_tutorial", "4"), ("key_level", "299"), ("key_skill_level_00", "11"), ("key_skill_level_04", "1"),
			("key_real_level_01", realLevel), ("key_real_level_02", realLevel));
		var run = HostRun.Start(data, "wait 1", "click GamePanel/Skills/Skill3 OnClick", "wait 1", "screen",
			"wait 39", "click GamePanel/Skills/Skill3 OnClick", "screen", "wait 10", "screen");
		Assert.Equal(cooldown, run.Text(0, "GamePanel/Skills/Skill3/txtTime"));
		Assert.Equal(realLevel == "0" ? "TAP : 23" : "TAP : 49", run.Text(0, "GamePanel/txtTap"));
		Assert.Equal("TAP : " + tapAt40, run.Text(1, "GamePanel/txtTap"));
		Assert.Equal("TAP : " + tapAt50, run.Text(2, "GamePanel/txtTap"));
		// A press while cooling down is refused.
		Assert.Equal(1, run.Pref("key_skill_count_3"));
	}
}
