/*
 * Checks the day-and-boss loop, the note and its ads, the away bonus and the interstitial and
 * banner ads. Each test seeds prefs, scripts a run and reads back printed text and prefs. Small
 * helpers pick printed lines by prefix, undo the shortened number format and repeat a block of
 * commands, so each test can build a long script and compare what it printed.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

// J4, J7, J8, J26: stages, the boss and the level up, the note, the away bonus and the ads.
public class LevelLoopTests
{
	/// <summary>
	/// Keeps only the lines starting with prefix and returns what follows it, in output order with
	/// duplicates kept; the trailing carriage return is dropped so values compare equal on Windows
	/// line endings.
	/// </summary>
	static string[] Lines(HostRun run, string prefix) => run.Output.Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length).TrimEnd('\r')).ToArray();

	// "23.91K" -> 23910, as Utils.ToMetricPrefixString prints it.
	static double Metric(string s)
	{
		// IndexOf gives -1 for a plain number, so the power is 0; 'K' gives 1 and 'T' gives 4. For
		// '1.5M', p is 2 and the result is 1.5 × 1000² = 1,500,000. The invariant culture makes
		// '.' the decimal point whatever the machine locale.
		int p = "KMGT".IndexOf(s[s.Length - 1]) + 1;
		return double.Parse(p > 0 ? s.Substring(0, s.Length - 1) : s, CultureInfo.InvariantCulture) * Math.Pow(1000, p);
	}

	/// <summary>
	/// Repeats the whole block n times in order: Repeat(2, "a", "b") gives a, b, a, b.
	/// </summary>
	static string[] Repeat(int n, params string[] commands) => Enumerable.Repeat(commands, n).SelectMany(c => c).ToArray();

	[Fact]
	public void TapsAloneBringTheBossAndBeatingHerRaisesTheDay()
	{
		string data = HostRun.Seed();
		var run = HostRun.Start(data, HostRun.Script(new[] { "wait 2" }, Repeat(18, "tap 20", "screen")));
		// key_level holds the day minus one, so level 1 matches the '2 day' label checked below.
		Assert.Equal(1, run.Pref("key_level"));
		Assert.Equal(1, run.Pref("key_ticket"));
		Assert.Equal(1, run.Pref("key_girl_clear_000"));
		Assert.True(run.Pref("key_stage_count") < 10);
		Assert.Contains("Day 2", Lines(run, "text NextLevelPanel/txt: "));
		Assert.Contains("You got a ticket!", Lines(run, "text NextLevelPanel/txtGetTicket: "));
		Assert.Equal("2 day", run.Text("GamePanel/txtLevel"));
	}

	[Fact]
	public void AFailedBossLeavesWithTheHintAndComesBackAfterTheNextGirl()
	{
		string data = HostRun.Seed(("key_stage_count", "9"));
		// The tenth girl leaves, the boss survives 20 taps and her time runs out; the next girl
		// leaves and the boss, back at full HP, takes 100 taps.
		var run = HostRun.Start(data, "wait 2", "tap 12", "wait 1", "tap 20", "wait 35", "screen",
			"tap 12", "wait 1", "tap 105", "wait 1", "screen");
		string[] notices = Lines(run, "text UINotice/txtNotice: ");
		Assert.Contains("Time is up! Upgrade and try her again.", notices);
		Assert.Equal("True", run.Prefs["key_tutorial_flag_2"]);
		Assert.Equal(3, run.Pref("key_date_count"));
		Assert.Equal(1, run.Pref("key_level"));
		Assert.Equal(0, run.Pref("key_stage_count"));
		Assert.Equal(1, run.Pref("key_girl_clear_000"));
	}

	[Fact]
	public void EachDayMayBringAnyOfTheBackgrounds()
	{
		// A stage count of 10 and a first skill at level 300 are the same seed the other tests use
		// to beat a boss with a few taps, so 100 rounds can pass well over 40 days.
		string data = HostRun.Seed(("key_stage_count", "10"), ("key_skill_level_00", "300"));
		var run = HostRun.Start(data, HostRun.Script(new[] { "wait 2" }, Repeat(100, "tap 30", "wait 6", "screen")));
		Assert.True(run.Pref("key_level") > 40);
		// Each screen dump prints the current background sprite; the test requires six distinct
		// names across all rounds.
		Assert.Equal(6, Lines(run, "sprite BackgroundManager: ").Distinct().Count());
	}

	[Theory]
	[InlineData(8, 0, 0)]
	[InlineData(68, 6, 1)]
	public void TenthDaysKeepTheirTimeAndFromDay70GiveADiamond(int level, int slot, int gem)
	{
		// Level 8 ends on Day 10, whose time goes in history slot 0; level 68 ends on Day 70, slot
		// 6, the case that pays a diamond. The seeded 400 s becomes the day's time, so the bound
		// allows up to 20 s for the run.
		string data = HostRun.Seed(("key_level", level.ToString()), ("key_stage_count", "10"), ("key_skill_level_00", "300"),
			("key_playtime_current", "400"), ("key_playtime_70", "500"));
		var run = HostRun.Start(data, "wait 2", "tap 3", "wait 1", "screen");
		Assert.Equal(level + 1, run.Pref("key_level"));
		Assert.Equal(1, run.Pref("key_ticket"));
		Assert.Equal(gem, run.Pref("key_gem"));
		Assert.Equal(gem == 1 ? "You got a diamond!" : "You got a ticket!", run.Text("NextLevelPanel/txtGetTicket"));
		Assert.Equal("Day " + (level + 2), run.Text("NextLevelPanel/txt"));
		// The tip must be shown as text, never as a raw sheet key.
		Assert.DoesNotContain("tip_", run.Text("NextLevelPanel/txtTip"));
		Assert.InRange(run.Pref("key_level_history_" + slot), 400, 420);
		Assert.Equal(run.Pref("key_level_history_" + slot), run.Pref("key_level_history_best_" + slot));
		// Day 70 keeps the best time to it.
		if (gem == 1)
			Assert.InRange(run.Pref("key_playtime_70_high"), 500, 520);
		else
			Assert.False(run.Prefs.ContainsKey("key_playtime_70_high"));
	}

	[Fact]
	public void TheFirstNoteFiresABonusSkillWhoseTextCountsDown()
	{
		string data = HostRun.Seed();
		// The first click comes before the note is active and only prints an error; the second,
		// 123 s in, opens it. Two dumps 2 s apart must then print different countdown texts.
		var run = HostRun.Start(data, "wait 5", "click GamePanel/btnNote onClick", "wait 118", "click GamePanel/btnNote onClick", "wait 1", "screen", "wait 2", "screen");
		Assert.Contains("error: no active object GamePanel/btnNote", run.Output);
		Assert.Equal(1, run.Pref("key_note_count"));
		Assert.Equal(1, run.Pref("key_skill_count_1"));
		Assert.Equal("True", run.Prefs["key_tutorial_flag_5"]);
		string[] texts = Lines(run, "text GamePanel/txtNoteSkill: ");
		Assert.Equal(2, texts.Length);
		Assert.All(texts, t => Assert.StartsWith("5 kisses a second", t));
		Assert.NotEqual(texts[0], texts[1]);
	}

	[Fact]
	public void NoteAdsRotateOverTheNetworksAndPayTenHeartsOrThePerfectKiss()
	{
		string data = HostRun.Seed(("key_tutorial_flag_5", "True"), ("key_level", "100"));
		// The note comes 90 s after the last one has left and stays for 10 s.
		var run = HostRun.Start(data, Repeat(10, "wait 93", "click GamePanel/btnNote onClick", "wait 1.2", "screen", "click NotePopup OnBtnOK", "wait 2"));
		string[] offers = Lines(run, "text NotePopup/txtMessage: ");
		Assert.Equal(4, offers.Length);
		Assert.Contains("Taps give 10% love points", offers);
		// Word 4 of 'Watch an ad for X ...' is the amount X.
		string bonus = offers.First(o => o.StartsWith("Watch an ad for ")).Split(' ')[4];
		// Each of the two bonus ads pays ten hearts worth a tenth of what the offer shows.
		Assert.InRange(run.Pref("key_date_point"), Metric(bonus) * 1.98, Metric(bonus) * 2.02);
		Assert.Equal(2, run.Pref("key_skill_count_4"));
		Assert.Equal(10, run.Pref("key_note_count"));
		Assert.Equal(4, run.Pref("key_ads_count"));
		Assert.Contains("log: Advertisement.Show ", run.Output);
		Assert.Contains("log: AdColony video played", run.Output);
		Assert.Contains("log: Vungle video played", run.Output);
	}

	[Fact]
	public void TheAwayBonusPaysWhatItShowsAfterAMinuteAwayAndNothingSooner()
	{
		string data = HostRun.Seed(("key_level", "100"));
		// The click after 30 s away finds no bonus object and prints one error; after an hour away
		// the bonus is up and pays.
		var run = HostRun.Start(data, "wait 2", "pause 30", "click UIBonus OnClick", "pause 3600", "click UIBonus OnClick",
			"wait 0.5", "screen", "wait 2");
		Assert.Single(Lines(run, "error: no active object UIBonus"));
		string shown = run.Text("GamePanel/txtBonusPoint");
		Assert.InRange(run.Pref("key_date_point"), Metric(shown) * 0.99, Metric(shown) * 1.01);
		Assert.Equal(1, run.Pref("key_bonus_count"));
	}

	[Theory]
	[InlineData("15", "False", 1)]
	[InlineData("14", "False", 0)]
	[InlineData("15", "True", 0)]
	public void InterstitialsComeByTimeAndCountFromDay16AndNeverForPremium(string level, string premium, int ads)
	{
		string data = HostRun.Seed(("key_level", level), ("key_premium", premium), ("key_girl_clear_000", "2"));
		string gift = "click GamePanel Show GiftPanel";
		string go = "click ProposalPanel OnBtnGo";
		// GiftPanel: the first opening starts the clock, one after 60 s is too soon, one after 185 s
		// shows an ad. The date: every third Go shows one.
		var run = HostRun.Start(data, "wait 2", gift, gift, "wait 60", gift, "screen", gift, "wait 125", gift, "screen",
			"click GamePanel Show ProposalPanel", "wait 1", go, "wait 1", go, "wait 1", "screen", go, "wait 1", "screen");
		// Splitting on 'end screen' gives one block per dump plus the tail after the last one,
		// five blocks here. Each block counts the interstitials shown since the previous dump. The
		// expected array puts an ad only in the block holding the gift opening at 185 s and in the
		// one holding the third Go.
		int[] counts = run.Output.Split("end screen").Select(s => s.Split('\n').Count(l => l.StartsWith("log: TnkAd.showInterstitialAd full_ad"))).ToArray();
		Assert.Equal(new[] { 0, ads, 0, ads, 0 }, counts);
	}

	[Fact]
	public void TheBannerHidesForTheDay50RevealAndComesBack()
	{
		string data = HostRun.Seed(("key_level", "48"), ("key_stage_count", "10"), ("key_skill_level_00", "300"));
		// key_level 48 becomes 49, shown as Day 50, whose reveal panel hides the banner until Go
		// is clicked.
		var run = HostRun.Start(data, "wait 2", "tap 3", "wait 5", "screen", "click RealGirlPanel OnBtnGo", "wait 2", "screen");
		string[] banner = Lines(run, "log: AdMob banner ");
		Assert.Equal(new[] { "shown", "hidden", "shown" }, banner);
		Assert.Contains("panel RealGirlPanel", run.Output.Split('\n').Select(l => l.TrimEnd('\r')));
		// The reveal panel must have shown at some point but be gone from the final dump.
		Assert.DoesNotContain("panel RealGirlPanel", run.LastScreen());
		Assert.Equal(1, run.Pref("key_real_album_20"));
	}
}
