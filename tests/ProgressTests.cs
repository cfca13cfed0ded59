/*
 * Tests rebirth, quests, the history table, the option menu, cloud save, rankings and sound. Each
 * test seeds prefs, scripts a run and reads its screen dumps back. Helpers cut a run's output into
 * its dumps, collect the marks lit in one dump, and turn option cell numbers into click-and-wait
 * pairs for a script.
 */
using System;
using System.Linq;
using Xunit;

// J14-J19, J30: rebirth, quests, history, options, cloud save, rankings, sound.
public class ProgressTests
{
	// Screen k of a run (from the end when negative): what was printed up to its "end screen".
	static string Screen(HostRun run, int k)
	{
		// A negative k counts from the end, so -1 is the last dump and -2 the one before it; the
		// dump's lines are joined back with '\n'.
		string[][] screens = run.Screens();
		return string.Join("\n", screens[k < 0 ? screens.Length + k : k]);
	}

	// The marks (badges, locks, off marks) that are on in screen k.
	static string[] Marks(HostRun run, int k = -1) => Screen(run, k).Split('\n').Where(l => l.StartsWith("mark ")).Select(l => l.Substring(5)).ToArray();

	/// <summary>
	/// Options(8, 9) gives a click on Cell8, wait 1, a click on Cell9, wait 1, in the order the
	/// cells are passed.
	/// </summary>
	static string[] Options(params int[] cells) => cells.SelectMany(c => new[] { "click OptionPanel/grid/Cell" + c + " OnClick", "wait 1" }).ToArray();

	[Fact]
	public void RebirthPaysTwiceTheBonusResetsAndRevealsANewMan()
	{
		string data = HostRun.Seed(("key_level", "88"), ("key_level_max", "88"), ("key_gift_levelup", "2500"), ("key_gem", "3"),
			("key_date_point", "5000"), ("key_skill_level_00", "20"), ("key_skill_level_01", "3"), ("key_item_level_00", "5"), ("key_tutorial", "3"));
		var run = HostRun.Start(data, "wait 2", "click RebirthPopup Show", "wait 1", "screen", "click RebirthPopup OnBtnOK", "wait 3", "screen",
			"click RebirthPanel OnBtnGo", "wait 3", "click GamePanel Show SkillPanel", "wait 1", "screen");
		// Worked numbers: a level bonus of 2 plus a gift bonus of 2 gives 4, the total paid is
		// twice that, 8, and the seeded 3 gems become the 11 checked below.
		foreach (string t in new[] { "txtLevelBonus: 2", "txtGiftBonus: 2", "txtTotalBonus: 4", "txtTotal: 8", "txtNextLevel0: Day 90", "txtNextLevel1: Day 100" })
			Assert.Contains("text RebirthPopup/" + t + "\n", Screen(run, 0));
		Assert.Contains("panel RebirthPanel", Screen(run, 1));
		// 28 is the length of the prefix 'text RebirthPanel/txtDesc0: ', which leaves the name of
		// the man revealed; it must then name the first skill.
		string man = Screen(run, 1).Split('\n').Single(l => l.StartsWith("text RebirthPanel/txtDesc0: ")).Substring(28);
		Assert.Equal(man, run.Text("SkillPanel/grid/Cell0/txtName"));
		Assert.Contains("panel RealGirlPanel", run.LastScreen());
		Assert.Equal("1 day", run.Text("GamePanel/txtLevel"));
		Assert.Equal(11, run.Pref("key_gem"));
		Assert.Equal(1, run.Pref("key_rebirth"));
		Assert.Equal(0, run.Pref("key_level"));
		Assert.Equal(0, run.Pref("key_date_point"));
		Assert.Equal(0, run.Pref("key_gift_levelup"));
		// On reset the first skill drops to level 1, not 0, while the other skills and the items
		// go to 0.
		Assert.Equal(1, run.Pref("key_skill_level_00"));
		Assert.Equal(0, run.Pref("key_skill_level_01"));
		Assert.Equal(0, run.Pref("key_item_level_00"));
		Assert.Equal(1, run.Pref("key_real_album_26"));
		Assert.Equal(0, run.Pref("key_real_album_27"));
	}

	[Fact]
	public void RebirthBonusTableRunsFrom70To4000AndIsNothingBeforeDay50()
	{
		string data = HostRun.Seed(("key_level", "48"), ("key_tutorial", "3"));
		var run = HostRun.Start(data, "wait 2", "click RebirthPopup Show", "wait 1", "screen");
		Assert.Equal("0", run.Text("RebirthPopup/txtLevelBonus"));
		Assert.Equal("0", run.Text("RebirthPopup/txtTotal"));
		// The popup text holds a literal backslash-n between rows, not a newline, so the split is
		// on those two characters; both columns must have as many rows.
		string[] days = run.Text("RebirthPopup/txtDateDays").Split("\\n");
		string[] bonus = run.Text("RebirthPopup/txtRebirthBonus").Split("\\n");
		Assert.Equal(days.Length, bonus.Length);
		Assert.Equal(new[] { "70", "80", "90" }, days.Take(3));
		Assert.Equal("4,000", days.Last());
		// ((day - 49) / 20) ^ 1.7, floored: 70 -> 1.09, 90 -> 3.38, 4000 -> 7991.9
		Assert.Equal(new[] { "1", "2", "3" }, bonus.Take(3));
		Assert.Equal("7,991", bonus.Last());
	}

	[Fact]
	public void QuestBadgeLightsAtTheTargetAndClaimingPaysAndLevelsUp()
	{
		string data = HostRun.Seed(("key_date_count", "49"), ("key_tutorial", "3"));
		// The first dump comes before any tap, at 49 dates, so the quest badge is off; after 30
		// taps the count reaches 50 and both the main badge and the cell badge light.
		var run = HostRun.Start(data, "wait 2", "screen", "tap 30", "wait 2", "click GamePanel Show QuestPanel", "wait 1", "screen",
			"click QuestPanel/grid/Cell0 OnBtnGet", "wait 1", "screen");
		Assert.DoesNotContain("GamePanel/imgQuestNew", Marks(run, 0));
		Assert.Contains("GamePanel/imgQuestNew", Marks(run, 1));
		Assert.Contains("QuestPanel/grid/Cell0/imgNew", Marks(run, 1));
		Assert.Contains("text QuestPanel/grid/Cell0/txtDesc: Date 50 girls\n", Screen(run, 1));
		Assert.True(run.Pref("key_date_count") >= 50);
		// Claiming pays 5 gems from none and raises the quest level to 1, whose target is 150.
		Assert.Equal(5, run.Pref("key_gem"));
		Assert.Equal(1, run.Pref("key_quest_level_00"));
		Assert.Equal("Date 150 girls", run.Text("QuestPanel/grid/Cell0/txtDesc"));
		Assert.DoesNotContain("QuestPanel/grid/Cell0/imgNew", Marks(run));
		Assert.DoesNotContain("GamePanel/imgQuestNew", Marks(run));
	}

	[Fact]
	public void QuestTargetIsBasePlusStepTimesLevelAndAnUnreachedOneDoesNotPay()
	{
		string data = HostRun.Seed(("key_date_count", "249"), ("key_quest_level_00", "2"), ("key_rebirth", "1"), ("key_tutorial", "3"));
		// Worked target: 50 at level 0 and 150 at level 1, so level 2 gives 250; 249 dates fall
		// one short, so the claim pays nothing.
		var run = HostRun.Start(data, "wait 2", "click GamePanel Show QuestPanel", "wait 1", "click QuestPanel/grid/Cell0 OnBtnGet", "wait 1", "screen");
		Assert.Equal("Date 250 girls", run.Text("QuestPanel/grid/Cell0/txtDesc"));
		Assert.Equal("249 / 250", run.Text("QuestPanel/grid/Cell0/txtProgress"));
		Assert.DoesNotContain("QuestPanel/grid/Cell0/imgNew", Marks(run));
		Assert.Equal(0, run.Pref("key_gem"));
		Assert.Equal(2, run.Pref("key_quest_level_00"));
		// Another quest cell is reached through the seeded rebirth, so the main badge stays lit
		// from that cell even though Cell0's badge is off.
		Assert.Equal("1 / 1", run.Text("QuestPanel/grid/Cell12/txtProgress"));
		Assert.Contains("QuestPanel/grid/Cell12/imgNew", Marks(run));
		Assert.Contains("GamePanel/imgQuestNew", Marks(run));
	}

	[Fact]
	public void HistoryShowsOneRowPerTenDaysWithLastPreviousAndBest()
	{
		// History values are seconds: 3725 is 1 h 2 min 5 s, printed 01:02:05; 4000 is 01:06:40,
		// 3600 is 01:00:00 and 7322 is 02:02:02. At level 25 only the rows for Day 10 and Day 20
		// exist, so Cell2 has no text.
		string data = HostRun.Seed(("key_level", "25"), ("key_level_max", "25"), ("key_tutorial", "3"),
			("key_level_history_0", "3725"), ("key_level_history_prev0", "4000"), ("key_level_history_best_0", "3600"),
			("key_level_history_1", "7322"), ("key_level_history_best_1", "7322"));
		var run = HostRun.Start(data, HostRun.Script(new[] { "wait 2", "click GamePanel Show OptionPanel", "wait 1" }, Options(0), new[] { "screen" }));
		Assert.Contains("panel HistoryPanel", run.LastScreen());
		Assert.Equal("Day 10", run.Text("HistoryPanel/grid/Cell0/txtLevel"));
		Assert.Equal("01:02:05", run.Text("HistoryPanel/grid/Cell0/txtTime"));
		Assert.Equal("01:06:40", run.Text("HistoryPanel/grid/Cell0/txtPrev"));
		Assert.Equal("01:00:00", run.Text("HistoryPanel/grid/Cell0/txtBest"));
		Assert.Equal("Day 20", run.Text("HistoryPanel/grid/Cell1/txtLevel"));
		Assert.Equal("02:02:02", run.Text("HistoryPanel/grid/Cell1/txtTime"));
		Assert.Null(run.Text("HistoryPanel/grid/Cell2/txtLevel"));
	}

	[Fact]
	public void EachOptionDoesWhatItSays()
	{
		string data = HostRun.Seed(("key_tutorial", "3"), ("key_date_count", "150"));
		// The script opens option cells 1 to 10 in turn, closing each popup that appears. It takes
		// three dumps, with the share popup, the attendance popup and the cloud popup open, as the
		// last asserts check.
		var run = HostRun.Start(data, HostRun.Script(new[] { "wait 2", "click GamePanel Show OptionPanel", "wait 1" }, Options(1),
			new[] { "screen", "click SharePopup OnBtnOK", "wait 1", "click SharePopup OnBtnCancel", "click GamePanel Show OptionPanel", "wait 1" },
			Options(2, 3), new[] { "screen", "click AttendancePopup OnBtnOK" }, Options(4, 5),
			new[] { "click CloudPopup OnBtnLoad", "wait 1", "screen", "click CloudPopup OnBtnCancel" }, Options(6, 7, 8, 9, 10), new[] { "screen" }));
		Assert.Contains("log: Share with image: Tap Date / [Tap Date]", run.Output);
		Assert.Equal(1, run.Pref("key_share"));
		Assert.Contains("log: OpenURL: https://community.example/", run.Output);
		Assert.Equal("True", run.Prefs["key_tutorial_flag_20"]);
		Assert.Contains("log: GooglePlay achievements: YOUR_ACHIEVEMENT_DATE_1", run.Output);
		Assert.Contains("log: Share: Tap Date / [Tap Date]", run.Output);
		Assert.Contains("log: OpenURL: market://", run.Output);
		Assert.Equal(1, run.Pref("key_review"));
		Assert.Equal(0, run.Pref("Sound"));
		Assert.Equal("False", run.Prefs["key_music"]);
		Assert.Equal("False", run.Prefs["key_push_message"]);
		Assert.Contains("log: OneSignal.SendTag enabled=False", run.Output);
		// Only cells 8, 9 and 10, clicked in the last pass, show an off mark, in cell order.
		Assert.Equal(new[] { "OptionPanel/grid/Cell8/imgOff", "OptionPanel/grid/Cell9/imgOff", "OptionPanel/grid/Cell10/imgOff" },
			Marks(run).Where(m => m.StartsWith("OptionPanel")));

		Assert.Contains("popup SharePopup", Screen(run, 0));
		Assert.Contains("popup AttendancePopup", Screen(run, 1));
		Assert.Contains("popup CloudPopup", Screen(run, 2));
		// Loading from the cloud before anything was saved reports that no save exists.
		Assert.Contains("No saved game found.", Screen(run, 2));
	}

	[Fact]
	public void CloudSaveBringsEveryKeyBackAfterTheDataIsWiped()
	{
		// The nickname holds a space and a tab, so the round trip must keep whitespace inside a
		// value.
		var values = new[] { ("key_level", "12"), ("key_level_max", "12"), ("key_date_point", "1234.5"),
			("key_skill_time_01", "1700000000"), ("key_skill_level_05", "1"), ("key_push_message", "False"), ("key_nickname", "Bo b\tx"),
			("key_level_history_0", "3725"), ("key_level_history_prev0", "4000"), ("key_real_slot_00", "4"), ("key_real_level_04", "3"),
			("key_real_level_30", "1"), ("key_real_album_30", "1"), ("key_quest_level_03", "2") };
		string data = HostRun.Seed(values.Append(("key_tutorial", "3")).Append(("key_gem", "100")).Append(("key_real_count", "1")).ToArray());
		// The purchase saves again, with the second girl's slot, level and album.
		var run = HostRun.Start(data, HostRun.Script(new[] { "wait 2", "click GamePanel Show OptionPanel", "wait 1" }, Options(5),
			new[] { "click CloudPopup OnBtnSave", "wait 1", "click GamePanel Show RealPanel", "wait 1", "click RealPanel OnBtnBuy", "wait 2",
				"click DevPanel Show", "wait 1", "click DevPanel/grid/Cell7 OnClick" }));
		// Cell 7 of the developer panel clears every pref and quits, as the empty Prefs below
		// show, so the second run starts fresh and replays the intro.
		Assert.Contains("log: GooglePlay snapshot saved: save", run.Output);
		Assert.Contains("log: Application.Quit", run.Output);
		Assert.Empty(run.Prefs);
		string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(data, "savedgames.json"));
		Assert.Contains("key_last_saved", saved);

		// Loading the snapshot also quits, so the restored prefs are read from storage after the
		// run.
		run = HostRun.Start(data, HostRun.Script(HostRun.Intro, new[] { "click GamePanel Show OptionPanel", "wait 1" }, Options(5),
			new[] { "click CloudPopup OnBtnLoad", "wait 1" }));
		Assert.Contains("log: Application.Quit", run.Output);
		foreach (var (key, value) in values)
			Assert.Equal(value, run.Prefs[key]);
		// The count is 2 because the purchase saved again after the first save; the new girl's
		// slot index picks which level and album keys must be 1.
		Assert.Equal("2", run.Prefs["key_real_count"]);
		string girl = run.Prefs["key_real_slot_01"];
		Assert.Equal("1", run.Prefs[$"key_real_level_{int.Parse(girl):00}"]);
		Assert.Equal("1", run.Prefs[$"key_real_album_{int.Parse(girl):00}"]);
		Assert.True(run.Pref("key_last_saved") > 0);
		run = HostRun.Start(data, "wait 2", "screen");
		// A plain relaunch on the restored data shows key_level 12 as '13 day'.
		Assert.Equal("13 day", run.Text("GamePanel/txtLevel"));
	}

	[Fact]
	public void RankingsConnectFirstThenSubmitDayRebirthAndDay70AndAchievementsUnlockByDates()
	{
		string data = HostRun.Seed(("key_level", "74"), ("key_rebirth", "2"), ("key_playtime_70_high", "5000"), ("key_date_count", "1000"), ("key_tutorial", "3"));
		// With sign-in declined, the ranking button must connect first, so the order declined,
		// connected, score is checked by position in the output.
		var run = HostRun.StartWith("--signin no", data, HostRun.Script(new[] { "wait 2", "click GamePanel OnBtnRanking", "wait 1", "click GamePanel Show OptionPanel", "wait 1" }, Options(4)));
		string o = run.Output;
		Assert.True(o.IndexOf("GooglePlay sign-in declined") < o.IndexOf("GooglePlay connected"));
		Assert.True(o.IndexOf("GooglePlay connected") < o.IndexOf("GooglePlay score"));
		// Level 74 is submitted as the shown day, 75, and the seeded 5000 is submitted as 5000000.
		Assert.Contains("log: GooglePlay leaderboards: [YOUR_LEADERBOARD_LEVEL_ID, 75], [YOUR_LEADERBOARD_REBIRTH_ID, 2], [YOUR_LEADERBOARD_PLAYTIME_ID, 5000000]", o);
		// With 1000 dates both date achievements unlock; the trailing newline, after dropping
		// carriage returns, shows that no third one follows.
		Assert.Contains("log: GooglePlay achievements: YOUR_ACHIEVEMENT_DATE_1, YOUR_ACHIEVEMENT_DATE_2\n", o.Replace("\r", ""));
	}

	[Fact]
	public void MuteAndMusicOffChangeWhatPlays()
	{
		string data = HostRun.Seed(("key_tutorial", "3"));
		// The first dump covers the start, a tap and the two toggles, so it holds the music start,
		// a tap sound and the music stop; after it, 30 taps must play no sound.
		var run = HostRun.Start(data, HostRun.Script(new[] { "wait 2", "tap 3", "click GamePanel Show OptionPanel", "wait 1" }, Options(8, 9), new[] { "screen", "tap 30", "wait 2" }));
		Assert.Contains("log: AudioSource.Play bgm", Screen(run, 0));
		Assert.Contains("log: Sound laugh", Screen(run, 0));
		Assert.Contains("log: AudioSource.Stop bgm", Screen(run, 0));
		Assert.DoesNotContain("log: Sound ", run.Output.Substring(run.Output.LastIndexOf("end screen")));
		Assert.True(run.Pref("key_date_count") >= 1);

		// A second launch on the same data keeps both settings off, so neither music nor sounds
		// play.
		run = HostRun.Start(data, "wait 2", "tap 3", "wait 1");
		Assert.DoesNotContain("AudioSource.Play bgm", run.Output);
		Assert.DoesNotContain("log: Sound ", run.Output);
	}
}
