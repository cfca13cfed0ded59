/*
 * Shows a list of debug options and runs an action when one is picked. Awake stores the static
 * instance, creates one cell per OPTION entry and caches the skill buttons under tmSkills.
 * UpdateCell gives each cell its index, its label and OnOptionHandler, and the handler switches on
 * that index. Each label's position in OPTION must therefore match its case in the switch.
 */
using UnityEngine;

public class DevPanel : ListPanel<UIOptionListItem> {
	#region Singleton
	public static DevPanel Instance 	{ get; private set;}
	#endregion	

	#region variables
	public 	Transform		tmSkills;
	private	UISkillButton[] skills;
	/// <summary>
	/// The array index is the value passed back to OnOptionHandler, so adding or removing an entry
	/// shifts every later case.
	/// </summary>
	private static string[] OPTION = {
		"exit",
		
		"sync_common",
		"sync_skill",
		"sync_item",
		"sync_localization",
		"sync_girl",
		"sync_level_balancing",
		
		"delete_all_data",

		"DOUBLE LOVEPOINT",
		"GET 10 TICKETS",
		"RESET SKILL COOLTIME",
		"NEXT LEVEL",
		"GET 10 DIAMONDS",
		"USE NOTE",
		"GET 10 COINS",
		"REBIRTH",
		"GEN 10 HEARTS",
		"PREV LEVEL",
		"TAKE SCREENSHOT",

		"SAVE GAME",
		"LOAD GAME",
		"SHOW SAVED GAME",
		
		//ad
		"SHOW ADPOPCORN",
		"SHOW TNK",
		"SHOW ADCOLONY",
		"SHOW ADMOB",
		"HIDE ADMOB",
		"SHOW TNK EXIT",
		"SHOW TNK FULL",
		"SHOW CAULY FULL",
		
		//push
		"SEND TAG",
		
		//EVENT
		"SHOW EVENT BIKINI POPUP",
	};

	/// <summary>
	/// Set from OPTION.Length in UpdateData, and NumberOfCells reports it.
	/// </summary>
	private int itemCount;

	#endregion

	public override int NumberOfCells()
	{		
		return itemCount;
	}
	
	public override void UpdateCell(int index)
	{
		cells[index].UpdateData(index, OPTION[index], OnOptionHandler);	
	}
	
	// Use this for initialization
	protected override void Awake () {
		base.Awake ();
		Instance = this;

		UpdateData();	
		// The cooltime reset option (index 10) reads skills, so this array must be filled before
		// that option is picked.
		skills = tmSkills.GetComponentsInChildren<UISkillButton>();
	}
	
	private void UpdateData(){
		itemCount	= OPTION.Length;
		
		Create (itemCount);
	}
	
	void OnOptionHandler(int  index){
		switch(index){
		case 0	: Application.Quit();		break;
		
		case 1	: 
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
			// Indices 1 to 6 map to docs[0] to docs[5]; for example, sync_skill at index 2 reads
			// docs[1]. The localization and the game, skill and gift panels then refresh their
			// data.
			GoogleDocReader.RetivePublicSheetData(GoogleDocConnectorSettings.Instance.docs[index - 1], false);
			GoogleDocsLocalization.Instance.UpdateData();
			GamePanel.Instance.UpdateData();
			SkillPanel.Instance.UpdateData();
			GiftPanel.Instance.UpdateData();
			break;
		
		case 7 : DeleteAll();				break;
		
		// Adds the value to itself, doubling it: 50 becomes 100.
		case 8 : AppData.DatePoint 	+= AppData.DatePoint;						break;
		case 9 : AppData.Ticket		+= 10;										break;
		case 10: foreach(UISkillButton skill in skills) skill.ResetCooltime();	break;
		case 11: AppData.Level++;													break;
		case 12: AppData.Gem		+= 10;										break;
		case 13: GamePanel.Instance.OnBtnNote();								break;
		case 14: AppData.Coin		+= 10;										break;
		case 15: RebirthPopup.Instance.Show();									break;
		// Spawns ten hearts, each passed the current girl's Bonus times 0.001, so a Bonus of 500
		// gives 0.5.
		case 16: for(int i = 0; i < 10; i++) HeartPool.Instance.Spawn(DataManager.Girl.Bonus * 0.001f);	break;
		case 17: AppData.Level--;												break;
		case 18: Application.CaptureScreenshot("screenshot.png");				break;		

		case 19	: 																break;
		case 20	: 																break;		
		case 21	: SA_Singleton<GooglePlaySavedGamesManager>.instance.ShowSavedGamesUI("See My Saves", 1, true, true); break;
		
			//AD
		case 22	: IgaworksManager.Offerwall();									break;
		case 23	: TnkAd.Plugin.Instance.showAdList();							break;
		case 24	: AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");				break;
		case 25	: AdMob.Instance.BannerBottom.Show();							break;
		case 26	: AdMob.Instance.BannerBottom.Hide();							break;
		case 27	: TnkAd.Plugin.Instance.prepareInterstitialAd("exit_ad", "tnk_event_handler"); 
				  TnkAd.Plugin.Instance.showInterstitialAd("exit_ad");				break;
		case 28	: 																break;	
		case 29	: 																break;		
		
		//PUSH
		case 30: OneSignal.SendTag("type", "test");								break;
		
		//EVENT
		case 31: EventPopup.Instance.Show("thekingoflove_bikini_gem_99");		break;
		}
		
		
	}

	private void DeleteAll(){
		
		// Clears every stored PlayerPrefs key, then quits the application.
		PlayerPrefs.DeleteAll();
		Application.Quit();
	}
	

}
