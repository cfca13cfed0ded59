using System.Linq;
using Xunit;

// J24, J25, J27: the chat panel, the back key with the exit ad and exit popup, the developer panel.
public class ChatBackDevTests
{
	const string SYSTEM = "<color=#dd3333><color=#ff6666>[SYSTEM]</color>";
	const string CHANNEL = " joined EverydayGirls_Android.default\\n";

	static int Count(HostRun run, string line) => run.Output.Split('\n').Count(l => l.TrimEnd('\r') == line);

	[Fact]
	public void ChatConnectsUnderTheSavedNicknameAndASentMessageComesBack()
	{
		string data = HostRun.Seed(("key_nickname", "Mina"));
		var run = HostRun.Start(data, "wait 2", "click GamePanel Show JiverPanel", "screen",
			"click JiverPanel/inputMessage text hello there", "click JiverPanel OnChatSubmit x",
			"click JiverPanel OnChatSubmit x", "screen");
		string joined = SYSTEM + "Mina" + CHANNEL;
		Assert.Contains("text JiverPanel/txtChat: " + joined, run.Screens()[0]);
		Assert.Equal(joined + "<color=#66ffff>Mina: </color> hello there\\n", run.Text("JiverPanel/txtChat"));
		Assert.Equal("Mina", run.Prefs["key_nickname"]);
	}

	// The nickname is trimmed (a tab survives the host's command line), cut to 8 and saved; a
	// reconnect clears the log. Under two letters after the trim nothing changes.
	[Fact]
	public void NicknameIsTrimmedAndCutAndReconnects()
	{
		string data = HostRun.Seed(("key_nickname", "Mina"));
		var run = HostRun.Start(data, "wait 2", "click GamePanel Show JiverPanel",
			"click JiverPanel OnNicknameSubmit \tAlexander the Great", "screen",
			"click JiverPanel OnNicknameSubmit \tA", "screen");
		Assert.Equal(SYSTEM + "Alexande" + CHANNEL, run.Text("JiverPanel/txtChat"));
		Assert.Equal("Alexande", run.Prefs["key_nickname"]);
	}

	[Fact]
	public void BackWithNothingOpenLeadsToTheExitPopupWhoseOkQuits()
	{
		string data = HostRun.Seed();
		// The promotion ad shown at start takes the first back; the second prepares the exit ad.
		var run = HostRun.Start(data, "wait 2", "back", "back", "back", "screen", "click ExitPopup OnBtnOK", "screen");
		Assert.Contains("popup ExitPopup", run.LastScreen());
		Assert.Contains("log: Application.Quit", run.Output);
		Assert.Equal(1, run.Output.Split('\n').Count(l => l.StartsWith("end screen")));
	}

	// Once prepared, the exit ad shows; its close clears TnkExit, so the next back shows it again
	// instead of the exit popup.
	[Fact]
	public void TheExitAdShowsOncePreparedAndItsCloseClearsTnkExit()
	{
		string data = HostRun.Seed();
		var run = HostRun.Start(data, "wait 2", "back", "back", "back", "back", "back", "back", "back", "screen");
		Assert.Equal(2, Count(run, "log: TnkAd.showInterstitialAd exit_ad"));
		Assert.DoesNotContain("popup ExitPopup", run.LastScreen());
	}

	// A visible interstitial takes the key first, then popups close in AndroidBackButton's order
	// (not the order they opened in), then the open panel.
	[Fact]
	public void BackClosesTheInterstitialThenPopupsInOrderThenThePanel()
	{
		string data = HostRun.Seed(("key_bonus_last_date", "99999999"));
		var run = HostRun.Start(data, "wait 2", "click GamePanel Show JiverPanel", "click GamePanel/btnDev onClick",
			"click DevPanel/grid/Cell15 OnClick", "click GamePanel OnBtnFreeCharger",
			"back", "screen", "back", "screen", "back", "wait 1", "screen", "back", "screen");
		string[] open = { "popup RebirthPopup", "popup FreeChargerPopup", "panel JiverPanel" };
		var left = run.Screens().Select(screen => screen.Where(open.Contains).ToArray()).ToArray();
		Assert.Equal(new[] { open, open.Skip(1).ToArray(), open.Skip(2).ToArray(), new string[0] }, left);
		Assert.Contains("panel GamePanel", run.LastScreen());
	}

	[Fact]
	public void DevPanelOptionsDoWhatTheySayAndDeleteAllDataWipesAndQuits()
	{
		string data = HostRun.Seed(("key_bonus_last_date", "99999999"), ("key_date_point", "100"), ("key_coin", "0"), ("key_skill_time_03", "9999999999"));
		var cells = new[] { 1, 2, 3, 4, 5, 6, 8, 16, 9, 11, 11, 17, 12, 13, 14, 10, 18, 21, 22, 23, 24, 25, 26, 30, 15, 31 };
		var script = cells.Select(i => "click DevPanel/grid/Cell" + i + " OnClick").Prepend("click GamePanel/btnDev onClick").Prepend("wait 2")
			.Concat(new[] { "wait 2", "screen", "click DevPanel/grid/Cell0 OnClick" }).ToArray();
		var run = HostRun.Start(data, script);
		Assert.DoesNotContain("error", run.Output);
		Assert.DoesNotContain("Exception", run.Output);
		Assert.InRange(run.Pref("key_date_point"), 200.001, 201);
		Assert.Equal(10, Count(run, "log: Sound heart_get"));
		Assert.Equal(10, run.Pref("key_ticket"));
		Assert.Equal(1, run.Pref("key_level"));
		Assert.Equal(10, run.Pref("key_gem"));
		Assert.Equal(1, run.Pref("key_note_count"));
		Assert.Equal(10, run.Pref("key_coin"));
		Assert.True(run.Pref("key_skill_time_03") < 9999999999);
		foreach (string log in new[] { "CaptureScreenshot: screenshot.png", "GooglePlay saved games: ", "Igaworks.openOfferwall", "TnkAd.showAdList",
			"AdColony video played YOUR_ADCOLONY_ZONE_ID", "AdMob banner shown", "AdMob banner hidden", "OneSignal.SendTag type=test", "Application.Quit" })
			Assert.Contains("log: " + log, run.Output);
		Assert.Contains("popup RebirthPopup", run.LastScreen());
		Assert.Contains("popup EventPopup", run.LastScreen());

		run = HostRun.Start(data, "wait 2", "click GamePanel/btnDev onClick", "click DevPanel/grid/Cell7 OnClick", "screen");
		Assert.Contains("log: Application.Quit", run.Output);
		Assert.Empty(run.Prefs);
		Assert.DoesNotContain("end screen", run.Output);
	}
}
