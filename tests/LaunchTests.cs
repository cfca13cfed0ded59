/*
 * Drives the game end to end through HostRun. Each test makes a data folder and runs one or more
 * launches on it, each with a script of commands such as wait, tap, click, net, pause and screen.
 * It then checks the printed output, the text of named UI objects and the saved prefs. Passing the
 * same folder to a later Start is how a relaunch is tested, so state from one run carries into the
 * next.
 */
using System;
using System.Linq;
using Xunit;

// J1, J2, J3, J28, J29: the launch, the first loop, the sheet's language and the time server.
public class LaunchTests
{
	[Fact]
	public void FirstLaunchPlaysTheIntroChatThenLoadsMain()
	{
		string data = HostRun.NewData();
		var script = HostRun.Intro.ToList();
		// Inserting a screen dump partway through the intro prints the chat grid while it is open;
		// the count below covers every line of the output, across both dumps.
		script.Insert(19, "screen");
		script.Add("screen");
		var run = HostRun.Start(data, script.ToArray());
		Assert.Equal(10, run.Output.Split('\n').Count(l => l.StartsWith("text IntroPanel/rtGrid/")));
		Assert.Contains("panel GamePanel", run.LastScreen());
		Assert.Equal("100%", run.Text("LoadingPanel/txtRate"));
		Assert.Equal("True", run.Prefs["key_tutorial_flag_3"]);
	}

	[Fact]
	public void LaterLaunchGoesStraightToMain()
	{
		string data = HostRun.NewData();
		// The first run only plays the intro, so the second run on the same folder shows that the
		// saved state skips the chat.
		HostRun.Start(data, HostRun.Intro);
		var run = HostRun.Start(data, "wait 2", "screen");
		Assert.Contains("panel GamePanel", run.LastScreen());
		Assert.Equal("1 day", run.Text("GamePanel/txtLevel"));
	}

	[Fact]
	public void OnMobileDataTheDownloadAsksFirstAndALaterOfflineLaunchLoadsFromTheCache()
	{
		string data = HostRun.NewData();
		// Cancelling the download prompt on mobile data must quit before the main panel ever
		// appears.
		var run = HostRun.StartWith("--net carrier", data, HostRun.Script(HostRun.Intro, new[] { "screen", "click MessagePopup OnBtnCancel", "wait 1" }));
		Assert.Equal("DOWNLOAD", run.Text("MessagePopup/txtTitle"));
		Assert.Contains("log: Application.Quit", run.Output);
		Assert.DoesNotContain("panel GamePanel", run.Output);
		// The network drops before OK: the download fails and the network popup asks again.
		run = HostRun.StartWith("--net carrier", data, "wait 2", "net none", "click MessagePopup OnBtnOK", "wait 2", "screen",
			"net wifi", "click MessagePopup OnBtnOK", "wait 4", "screen");
		Assert.Equal("No network connection.", HostRun.TextIn(run.Screens()[0], "MessagePopup/txtMessage"));
		Assert.Contains("panel GamePanel", run.LastScreen());
		// The third launch has no network at all, so reaching GamePanel without a popup shows that
		// the finished download was kept on disk.
		run = HostRun.StartWith("--net none", data, "wait 3", "screen");
		Assert.Contains("panel GamePanel", run.LastScreen());
		Assert.DoesNotContain("popup MessagePopup", run.LastScreen());
	}

	[Fact]
	public void OfflineTheNetworkPopupChecksAgainUntilANetworkComes()
	{
		string data = HostRun.NewData();
		var run = HostRun.StartWith("--net none", data, HostRun.Script(HostRun.Intro,
			new[] { "click MessagePopup OnBtnOK", "wait 2", "screen", "net wifi", "click MessagePopup OnBtnOK", "wait 3", "screen" }));
		Assert.Equal("No network connection.", HostRun.TextIn(run.Screens()[0], "MessagePopup/txtMessage"));
		Assert.Contains("panel GamePanel", run.LastScreen());
	}

	[Fact]
	public void TappingTheGirlDealsDamageAndHerLeavingBringsLovePoints()
	{
		string data = HostRun.NewData();
		var run = HostRun.Start(data, HostRun.Script(HostRun.Intro, new[] { "tap 30", "screen", "wait 2" }));
		Assert.NotEqual("DPS : 0", run.Text("GamePanel/txtDPS"));
		Assert.Equal("TAP : 1", run.Text("GamePanel/txtTap"));
		Assert.True(run.Pref("key_date_count") >= 2);
		Assert.True(run.Pref("key_date_point") > 0);
		Assert.Equal(run.Pref("key_date_count"), run.Pref("key_stage_count"));
	}

	[Fact]
	public void SystemLanguagePicksTheSheetColumn()
	{
		string data = HostRun.Seed();
		var korean = HostRun.StartWith("--lang Korean", data, "wait 2", "click GamePanel Show OptionPanel", "wait 1", "screen");
		var other = HostRun.StartWith("--lang French", data, "wait 2", "click GamePanel Show OptionPanel", "wait 1", "screen");
		// The Korean run reads the Korean column of the sheet; any other system language, French
		// here, gets the English text.
		Assert.Equal("1일", korean.Text("GamePanel/txtLevel"));
		Assert.Equal("1 day", other.Text("GamePanel/txtLevel"));
		// A fixed label of the scene, through LocalizedText.
		Assert.Equal("옵션", korean.Text("OptionPanel/txtTitle"));
		Assert.Equal("OPTION", other.Text("OptionPanel/txtTitle"));
	}

	[Fact]
	public void TheClockComesFromTheTimeServerAndMovesOnWhileAway()
	{
		string data = HostRun.NewData();
		// The bounds on the saved tick and play time allow up to a minute of startup and script on
		// top of the clock read here.
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		var run = HostRun.Start(data, HostRun.Intro);
		long played = (long)run.Pref("key_last_tick");
		Assert.InRange(played, now, now + 60);
		Assert.InRange(run.Pref("key_play_time"), 1, 60);
		// The pause moves the clock on an hour while the app is away, so the saved tick must land
		// at least 3600 s past now.
		run = HostRun.Start(data, "wait 1", "pause 3600", "wait 1");
		Assert.InRange((long)run.Pref("key_last_tick"), now + 3600, now + 3700);
	}
}
