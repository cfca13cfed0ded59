/*
 * Shows a fixed list of options, one cell for each OPTION key. A tap on a cell passes its index to
 * OnOptionHandler. Sound, music and push entries toggle settings and mark the off state with
 * imgOff. Achievements and save game show at once when signed in to Google Play; otherwise they
 * connect first and attach a handler that removes itself. On the Play Store build the floating ad
 * shows with the panel and is hidden on Hide or before a screenshot.
 */
using UnityEngine;

public class OptionPanel : ListPanel<UIOptionListItem>
{
    /// <summary>
    /// The order here is the index used by the handler's switch and by Show for cells 8 to 10.
    /// </summary>
    private static string[] OPTION = new string[] {
        "book",
		"camera", 
		"community", 
		"attendance",
        "achivements",
        "save_game",
		"share", 
		"review", 
		"sound",
        "music",
        "push_message"
    };

    public static OptionPanel Instance { get; private set; }

    private int itemCount;
    
    public override int NumberOfCells()
    {
        return itemCount;
    }

    public override void UpdateCell(int index)
    {
        // Each cell gets its index, its OPTION key and the shared tap handler.
        cells[index].UpdateData(index, OPTION[index], OnOptionHandler);
    }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        // Eleven cells are built on wake, so Show can index cells 8 to 10 directly.
        UpdateData();
    }

    public override void Show()
    {
        base.Show();
        // imgOff is shown while sound is muted, music is off or push is off.
        cells[8].imgOff.SetActive(SoundManager.Instance.Mute);
        cells[9].imgOff.SetActive(!AppData.Music);
        cells[10].imgOff.SetActive(!AppData.PushMessage);
		if (AppData.Platform == AppData.ePlatform.PlayStore)
        {
            PurpleFriendsPlugin.ShowFloatingADUI();
        }
    }

    public override void Hide()
    {
        if (AppData.Platform == AppData.ePlatform.PlayStore)
        {
            PurpleFriendsPlugin.HideFloatingADUI();
        }
        base.Hide();
    }

    private void UpdateData()
    {
        itemCount = OPTION.Length;
        Create(itemCount);
    }

    private void OnOptionHandler(int index)
    {
        switch (index)
        {
            case 0:
                GamePanel.Instance.Show(HistoryPanel.Instance);
                break;
            case 1:
                if (AppData.Platform == AppData.ePlatform.PlayStore)
                {
                    PurpleFriendsPlugin.HideFloatingADUI();
                }
                // The floating ad and the panel are hidden before the screenshot is taken.
                Hide(true);
                GamePanel.Instance.OnBtnScreenshot("share_popup_desc");
                break;
            case 2:
                GamePanel.Instance.OnBtnCommunity();
                break;
            case 3:
                AttendancePopup.Instance.Show();
                break;
            case 4: // achivements
                if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
                {
                    AppData.CheckAchivements();
                    SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
                }
                else
                {
                    // When not signed in, a one-shot handler is attached that removes itself after
                    // it runs; it is taken off first so repeated taps attach it once.
                    GooglePlayConnection.ActionPlayerConnected -= OnActionPlayerConnectedAchivement;
                    GooglePlayConnection.ActionPlayerConnected += OnActionPlayerConnectedAchivement;
                    // The matching handler shows the achievements once a player connects.
                    SA_Singleton<GooglePlayConnection>.instance.connect();
                }
                break;
            case 5: // save game
                if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
                {
                    CloudPopup.Instance.Show();
                }
                else
                {
                    GooglePlayConnection.ActionPlayerConnected -= OnActionPlayerConnectedSaveGame;
                    // Same pattern as achievements; the cloud popup opens after connecting.
                    GooglePlayConnection.ActionPlayerConnected += OnActionPlayerConnectedSaveGame;
                    SA_Singleton<GooglePlayConnection>.instance.connect();
                }
                break;
            case 6: // share
                AndroidSocialGate.StartShareIntent(GoogleDocsLocalization.Instance.Get("title"),
                    string.Format("[{0}]\n{1}\n{2}", GoogleDocsLocalization.Instance.Get("title"), GoogleDocsLocalization.Instance.Get("desc"), AppData.MarketURL), string.Empty);
                break;
            case 7: // review
                Application.OpenURL(AppData.MarketURI);
                // Every tap adds one review and rechecks quest 14, which may mark quests as new.
                AppData.Review++;
                if (QuestPanel.Instance.CheckNew(14, AppData.Review))
                {
                    GamePanel.Instance.imgQuestNew.SetActive(true);
                }
                break;
            case 8: // sound/mute
                SoundManager.Instance.Mute = !SoundManager.Instance.Mute;
                cells[index].imgOff.SetActive(SoundManager.Instance.Mute);
                break;
            case 9:  // music
                AppData.Music = !AppData.Music;
                if (AppData.Music)
                {
                    GamePanel.Instance.bgm.Play();
                }
                else
                {
                    GamePanel.Instance.bgm.Stop();
                }
                cells[index].imgOff.SetActive(!AppData.Music);
                break;
            case 10:
                AppData.PushMessage = !AppData.PushMessage;
                // The setting is sent as the tag "enabled" with the value "True" or "False".
                OneSignal.SendTag("enabled", AppData.PushMessage.ToString());
                cells[index].imgOff.SetActive(!AppData.PushMessage);
                break;
        }
    }

    private void OnActionPlayerConnectedLeaderBoard()
    {
        // Runs once per subscription. It removes itself, submits the level reached, the rebirth
        // count and, when positive, PlayTime70High times 1000, then shows the leaderboards.
        GooglePlayConnection.ActionPlayerConnected -= OnActionPlayerConnectedLeaderBoard;
        SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("LEADERBOARD_LEVEL_ID", AppData.Level + 1);
        SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("LEADERBOARD_REBIRTH_ID", AppData.Rebirth);
        if (AppData.PlayTime70High > 0)
        {
            SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("LEADERBOARD_PLAYTIME_ID", AppData.PlayTime70High * 1000);
        }
        SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardsUI();
    }

    private void OnActionPlayerConnectedAchivement()
    {
        GooglePlayConnection.ActionPlayerConnected -= OnActionPlayerConnectedAchivement;
        AppData.CheckAchivements();
        SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
    }

    private void OnActionPlayerConnectedSaveGame()
    {
        GooglePlayConnection.ActionPlayerConnected -= OnActionPlayerConnectedSaveGame;
        CloudPopup.Instance.Show();
    }

    private void DeleteAll()
    {
        // Wipes all saved preferences, then quits.
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }
    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{
		// Only logs the outcome of a connection attempt.
		if(result.IsSuccess) 
        {
			Debug.Log("Connected!");
		} 
        else 
        {
			Debug.Log("Cnnection failed with code: " + result.code.ToString());
		}    
	}

    private void ShowLeaderboard()
    {
        // When connected, the scores are submitted and the leaderboards shown at once; otherwise
        // the one-shot handler does the same after connecting.
        if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) 
        {
            SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("LEADERBOARD_LEVEL_ID", AppData.Level + 1);
            SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("LEADERBOARD_REBIRTH_ID", AppData.Rebirth);
            if (AppData.PlayTime70High > 0)
            {
                SA_Singleton<GooglePlayManager>.instance.SubmitScoreById("LEADERBOARD_PLAYTIME_ID", AppData.PlayTime70High * 1000);
            }
            SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardsUI();
        } 
        else 
        {
            GooglePlayConnection.ActionPlayerConnected += OnActionPlayerConnectedLeaderBoard;
            SA_Singleton<GooglePlayConnection>.instance.connect();
        }
    }
}
