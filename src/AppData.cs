/*
 * Holds the game's fixed settings and exposes each saved player value as a static property over
 * UserDataManager. Each property is tied to a string key constant, and some keys are format
 * patterns that take an index. Keys builds the full list of stored key names from those constants
 * and from the current saved counts. Several accessors do more than store a value: Gem also raises
 * TotalGem, and Level also reports the level to Tapjoy. Helpers built on girl clear values,
 * real-girl slots and DateCount choose bikini girls, pick the next real girl and unlock Google
 * Play achievements.
 */
using System.Collections.Generic;
using UnityEngine;
using TapjoyUnity;

public class AppData
{
	public enum ePlatform
	{
		PlayStore,
		TStore,
		AppStore,
		Standalone,
	}
	
	/// <summary>
	/// Atlas that _ItemImage passes to ResourceCache.Load when it fetches an item sprite.
	/// </summary>
	public const string ATLAS_ITEM = "Atlas/AtlasItem";
	public const string ATLAS_UI = "Atlas/AtlasUI";

	/// <summary>
	/// These counts are read each time Keys is built, so they must be filled in before it is read.
	/// </summary>
	public static int ItemCount = 0;
	public static int QuestCount = 0;
	public static int TipCount = 0;
	public static int ManCount = 0;
	public static int ManDescCount = 0;

	public const string ASSET_BUNDLE_URL = "https://assets.example/thekingoflove/realgirls.unity3d";
	public const int ASSET_BUNDLE_VERSION = 1;

	/// <summary>
	/// OriginalGirlCount bounds the bikini helpers. OpenedGirlCount bounds the per-girl keys in
	/// Keys. RealGirlCount is both the size of the pool NextRealGirl draws from and the first girl
	/// with fixed real keys.
	/// </summary>
	public const int OriginalGirlCount = 30;
	public const int TotalGirlCount = 33;
	public const int OpenedGirlCount = 31;
	public const int RealGirlCount = 20;

	public static Dictionary<string, object> notification = null;

	public const string CommunityURL = "https://community.example/";

	/// <summary>
	/// Returns one fixed value, so MarketURL and MarketURI always take the PlayStore branch of
	/// their switch.
	/// </summary>
	public static ePlatform Platform
	{
		get {
			return AppData.ePlatform.PlayStore;
		}
	}
	
	public static string MarketURL
	{
		get {
			string url = string.Empty;
			// Standalone has no case here, so it would leave url as string.Empty.
			switch(Platform)
			{
			case AppData.ePlatform.PlayStore:
				url = "https://play.google.com/store/apps/details?id=com.norsazo.thekingoflove";
				break;
			case AppData.ePlatform.TStore:
				url = "http://onesto.re/0000688200";
				break;
			case AppData.ePlatform.AppStore:
				url = string.Empty;
				break;
			}
			return url;
		}
	}
	
	/// <summary>
	/// Uses the same switch as MarketURL. For PlayStore it returns an app-store scheme URI instead
	/// of a web link, and TStore gets the same link from both properties.
	/// </summary>
	public static string MarketURI
	{
		get {
			string uri = string.Empty;
			switch(Platform)
			{
			case AppData.ePlatform.PlayStore:
				uri = "market://details?id=com.norsazo.thekingoflove";
				break;
			case AppData.ePlatform.TStore:
				uri = "http://onesto.re/0000688200";
				break;
			case AppData.ePlatform.AppStore:
				uri = string.Empty;
				break;
			}
			return uri;
		}
	}

	public const string TSTORE_APP_ID = "YOUR_TSTORE_APP_ID";
	public const string ADMOB_INTERSTITIONAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";
	public const string ADMOB_BOTTOM_ID = "YOUR_ADMOB_BOTTOM_ID";
	public const string ADMOB_POPUP_ID = "YOUR_ADMOB_POPUP_ID";
	public const string CAULY_KEY = "YOUR_CAULY_KEY";
	public const string UNITY_ADS_KEY = "YOUR_UNITY_ADS_KEY";
	public const string ADCOLONY_KEY = "YOUR_ADCOLONY_KEY";
	public const string ADCOLONY_ZONE = "YOUR_ADCOLONY_ZONE";

	public const string TNK_EVENT_HANDLER = "tnk_event_handler";
	public const string TNK_APP_ID = "YOUR_TNK_APP_ID";
	public const string TNK_APP_KEY = "YOUR_TNK_APP_KEY";
	public const string TNK_INTERSTITIAL_FULL = "full_ad";
	public const string TNK_INTERSTITIAL_PROMOION = "promotion_ad";
	public const string TNK_INTERSTITIAL_EXIT = "exit_ad";

	public const string PURPLE_FRIENDS_APP_CODE = "YOUR_PURPLE_FRIENDS_APP_CODE";

	public const string VUNGLE_APP_ID_ANDROID = "YOUR_VUNGLE_APP_ID_ANDROID";
	public const string VUNGLE_APP_ID_IOS = "YOUR_VUNGLE_APP_ID_IOS";

	public const string IGAWORKS_APP_KEY = "YOUR_IGAWORKS_APP_KEY";
	public const string IGAWORKS_HASH_KEY = "YOUR_IGAWORKS_HASH_KEY";

	public const string JIVER_APP_ID = "YOUR_JIVER_APP_ID";
	public const string JIVER_CHANNEL = "EverydayGirls_Android.default";
	
	public const string ONESIGNAL_KEY = "YOUR_ONESIGNAL_KEY";
	public const string GCM_ID = "YOUR_GCM_SENDER_ID";

	/// <summary>
	/// These strings are the storage keys themselves. Renaming one leaves any value saved under the
	/// old name unreachable, and Keys must be updated to match.
	/// </summary>
	public const string KEY_COIN = "key_coin";
	public const string KEY_HEART_TOTAL = "key_heart_total";
	public const string KEY_HEART_LAST_COLLECT = "key_heart_last_collect";
	public const string KEY_LAST_PLAYED = "key_last_played";
	public const string KEY_LAST_GIRL = "key_last_girl";
	public const string KEY_TUTORIAL = "key_tutorial";
	private const string KEY_UPDATE_PLAY_TIME_151026 = "key_update_play_time_151026";

	private const string KEY_NICKNAME = "key_nickname";

	private const string KEY_BONUS_LAST_DATE = "key_bonus_last_date";
	private const string KEY_BONUS_DAYS = "key_bonus_days";
	public static long UpdatePlayTime151026
	{
		get { return UserDataManager.GetLong(KEY_UPDATE_PLAY_TIME_151026, 0); }
		set { UserDataManager.SetLong(KEY_UPDATE_PLAY_TIME_151026, value); }
	}

	/// <summary>
	/// Until a name is typed, the first read saves a random default, such as "User48213".
	/// </summary>
	public static string Nickname
	{
		get
		{
			if (!PlayerPrefs.HasKey(KEY_NICKNAME))
				Nickname = string.Format("User{0}", Random.Range(100, 10000000));
			return UserDataManager.GetString(KEY_NICKNAME);
		}
		set { UserDataManager.SetString(KEY_NICKNAME, value); }
	}

	public static int BonusLastDate
	{
		get
		{
			return UserDataManager.GetInt(KEY_BONUS_LAST_DATE, 0);
		}
		set
		{
			UserDataManager.SetInt(KEY_BONUS_LAST_DATE, value);
		}
	}

	public static int BonusDays
	{
		get
		{
			return UserDataManager.GetInt(KEY_BONUS_DAYS, 0);
		}
		set
		{
			UserDataManager.SetInt(KEY_BONUS_DAYS, value);
		}
	}

	private const string KEY_PREMIUM = "key_premium";
	/// <summary>
	/// An unset key reads as false.
	/// </summary>
	public static bool Premium
	{
		get {
			return UserDataManager.GetBool(KEY_PREMIUM, false);
		}
		set {
			UserDataManager.SetBool(KEY_PREMIUM, value);
		}
	}

	private const string KEY_HIGH_LOW_UPGRADE = "key_high_low_upgrade";
	public static int HighLowUpgrade
	{
		get { return UserDataManager.GetInt(KEY_HIGH_LOW_UPGRADE, 0); }
		set { UserDataManager.SetInt(KEY_HIGH_LOW_UPGRADE, value); }
	}

	private const string KEY_EVENT_TIME = "key_event_time";
	private const string KEY_EVENT_BIKINI_TIME = "key_event_bikini";
	private const string KEY_EVENT_TYPE = "key_event_type";
	public static int EventTime
	{
		get { return UserDataManager.GetInt(KEY_EVENT_TIME, 0); }
		set { UserDataManager.SetInt(KEY_EVENT_TIME, value); }
	}
	public static int EventBikiniTime
	{
		get { return UserDataManager.GetInt(KEY_EVENT_BIKINI_TIME, 0); }
		set { UserDataManager.SetInt(KEY_EVENT_BIKINI_TIME, value); }
	}
	public static string EventType
	{
		get { return UserDataManager.GetString(KEY_EVENT_TYPE); }
		set { UserDataManager.SetString(KEY_EVENT_TYPE, value); }
	}

	/// <summary>
	/// The list is built on every read, so it follows LevelMax, RealCount, RealSlot, ItemCount and
	/// QuestCount. A key missing from this list is left out of whatever reads Keys.
	/// </summary>
	public static List<string> Keys
	{
		get {
			// Keys are added in a fixed order: plain keys first, then the indexed families, then
			// the later additions at the end.
			List<string> keys = new List<string>();
			{
				keys.Add(KEY_COIN);
				keys.Add(KEY_HEART_TOTAL);
				keys.Add(KEY_HEART_LAST_COLLECT);
				keys.Add(KEY_LAST_PLAYED);
				keys.Add(KEY_LAST_GIRL);
				keys.Add(KEY_TUTORIAL);
				// This constant and several below it are declared further down the class; a const
				// can be used before its declaration.
				keys.Add(KEY_LAST_SAVED);
				keys.Add(KEY_PLAYTIME_70);
				keys.Add(KEY_PLAYTIME_70_HIGH);
				keys.Add(KEY_PLAYTIME_CURRENT);
				keys.Add(KEY_ADS_COUNT);
				keys.Add(KEY_BONUS_COUNT);
				keys.Add(KEY_SHARE);
				keys.Add(KEY_REVIEW);
				keys.Add(KEY_PUSH_MESSAGE);
				keys.Add(KEY_MAN_NAME);
				keys.Add(KEY_FREE_COIN_TIME);
				keys.Add(KEY_REBIRTH);
				keys.Add(KEY_GEM);
				keys.Add(KEY_TOTAL_GEM);
				keys.Add(KEY_NOTE_COUNT);
				keys.Add(KEY_GIFT_LEVELUP);
				// There are five skill slots, indices 0 to 4. Each slot has a count, a time and a
				// level key; skill 5 has a level only.
				for(int i = 0; i < 5; ++i)
				{
					keys.Add(string.Format(KEY_SKILL_COUNT, i));
					keys.Add(string.Format(KEY_SKILL_TIME, i));
					keys.Add(string.Format(KEY_SKILL_LEVEL, i));
				}
				keys.Add(string.Format(KEY_SKILL_LEVEL, 5));
				keys.Add(KEY_DATE_COUNT);
				// TUTORIAL_END is 21, so flags 0 to 20 are listed, TUTORIAL_BONUS_LP through
				// TUTORIAL_COMMUNITY.
				for (int i = 0; i < AppData.TUTORIAL_END; ++i)
				{
					keys.Add(string.Format(KEY_TUTORIAL_FLAG, i));
				}
				// Girls 0 to 30 get three keys each. The clear key pads to three digits and the
				// others to two, so girl 7 gives key_girl_clear_007, key_girl_meet_07 and
				// key_girl_trip_07.
				for(int i = 0; i < OpenedGirlCount; ++i)
				{
					keys.Add(string.Format(KEY_GIRL_CLEAR, i));
					keys.Add(string.Format(KEY_GIRL_MEET, i));
					keys.Add(string.Format(KEY_GIRL_TRIP, i));
				}
				keys.Add(KEY_TICKET);
				keys.Add(KEY_DATE_POINT);
				keys.Add(KEY_DATE_POINT_TOTAL);
				keys.Add(KEY_LEVEL);
				keys.Add(KEY_LEVEL_MAX);
				keys.Add(KEY_STAGE_COUNT);
				// This is integer division, so LevelMax 29 adds history indices 0, 1 and 2, while
				// any LevelMax below 9 adds none.
				for(int i = 0; i < (LevelMax + 1) / 10; ++i)
				{
					keys.Add(string.Format(KEY_LEVEL_HISTORY, i));
					keys.Add(string.Format(KEY_LEVEL_HISTORY_PREV, i));
					keys.Add(string.Format(KEY_LEVEL_HISTORY_BEST, i));
				}
				keys.Add(KEY_REAL_COUNT);
				// Each filled slot adds its own slot key plus the level and album keys of the girl
				// it holds. For example, slot 0 holding girl 12 adds key_real_slot_00,
				// key_real_level_12 and key_real_album_12. RealSlot therefore needs a value for
				// every slot below RealCount.
				for(int i = 0; i < RealCount; ++i)
				{
					keys.Add(string.Format(KEY_REAL_SLOT, i));
					keys.Add(string.Format(KEY_REAL_LEVEL, RealSlot[i]));
					keys.Add(string.Format(KEY_REAL_ALBUM, RealSlot[i]));
				}
				// Girls 20 to 31 have fixed level and album keys, whether or not they sit in a
				// slot.
				for(int i = RealGirlCount; i <= OpenedGirlCount; ++i)
				{
					keys.Add(string.Format(KEY_REAL_LEVEL, i));
					keys.Add(string.Format(KEY_REAL_ALBUM, i));
				}
				// While ItemCount or QuestCount is still 0, no item or quest level keys are
				// produced.
				for(int i = 0; i < ItemCount; ++i)
				{
					keys.Add(string.Format(KEY_ITEM_LEVEL, i));
				}
				for(int i = 0; i < QuestCount; ++i)
				{
					keys.Add(string.Format(KEY_QUEST_LEVEL, i));
				}
				keys.Add(KEY_HIGH_LOW_UPGRADE);
				keys.Add(KEY_EVENT_TIME);
				keys.Add(KEY_EVENT_TYPE);
				keys.Add(KEY_PREMIUM);
				keys.Add(KEY_EVENT_BIKINI_TIME);
				keys.Add(KEY_BONUS_LAST_DATE);
				keys.Add(KEY_BONUS_DAYS);
				keys.Add(KEY_NICKNAME);
				keys.Add(KEY_UPDATE_PLAY_TIME_151026);
			}
			return keys;
		}
	}

	public static class Real
	{
		public static double AllDamage
		{
			get
			{
				double effect = 100f;
				// Adds EffectY for real girls 0 through 31 onto a base of 100.
				for (int i = 0; i < 32; ++i)
				{
					effect += GirlManager.Instance.GetRealGirl(i).EffectY;
				}
				// The sum is read as a percentage and then scaled by the DPS effect. For example,
				// an EffectY total of 50 gives 150 × 0.01 = 1.5, and a DPS effect of 0.2 makes
				// that 1.5 × 1.2 = 1.8.
				return effect * 0.01f * (1f + GirlManager.Instance.GetRealGirlEffect(DPS));
			}
		}
		/// <summary>
		/// DPS is the one index here that AllDamage passes to GetRealGirlEffect.
		/// </summary>
		public const int LovePoint      =  0;
		public const int PlayLovePoint = 3;
		public const int TapDamage     =  5;
		public const int BonusLovePoint =  6;
		public const int BossHP        =  4;
		public const int BossLovePoint =  8;
		public const int BossTime      = 15;
		public const int UpgradeDiscount = 13;
		public const int DPS = 16;
		public const int SalvageBonus = 17;
		public const int StageCount = 19;

		public static int[] SkillDuration = new int[]{-1, 18, 10, 1, 12};
		public static int[] SkillCooltime = new int[] { 14, 11, 7, 2, 9 };
	}

	public static void CheckAchivements()
	{
		// Without a connected Google Play session nothing is unlocked, and the check has to run
		// again after connecting.
		if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
			return;
		for (int i = 0; i < 5; ++i)
		{
			// The thresholds are 100, 1000, 10000, 100000 and 1000000 dates, for i from 0 to 4.
			float count = 100.0f * Mathf.Pow(10, i);
			if (DateCount >= count)
			{
				// Every tier already reached is unlocked again on each call, not only the newly
				// crossed one.
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById(ACHIVEMENT_DATE[i]);
			}
		}
	}

	/// <summary>
	/// Entry i is the achievement for the threshold at 100 × 10^i in CheckAchivements.
	/// </summary>
	public static string[] ACHIVEMENT_DATE = new string[]{
		"YOUR_ACHIEVEMENT_DATE_1",
		"YOUR_ACHIEVEMENT_DATE_2",
		"YOUR_ACHIEVEMENT_DATE_3",
		"YOUR_ACHIEVEMENT_DATE_4",
		"YOUR_ACHIEVEMENT_DATE_5"
	};

	public const string LEADERBOARD_DATE = "YOUR_LEADERBOARD_DATE_ID";
	public const string LEADERBOARD_REBIRTH = "YOUR_LEADERBOARD_REBIRTH_ID";
	public const string LEADERBOARD_70DAYS = "YOUR_LEADERBOARD_70DAYS_ID";

	public const int LEVEL_LIMIT_ROMANCE = 5;

	public const string DOCS_COMMON = "Common";
	public const string DOCS_SKILL = "Skill";
	public const string DOCS_ITEM = "Item";
	public const string DOCS_GIRL = "Girl";
	public const string DOCS_LOCALIZATION = "Localization";
	public const string DOCS_QUEST = "Quest";
	public const string DOCS_TIP = "Tip";
	public const string DOCS_REAL = "Real";
	public const string DOCS_MAN = "Man";

	public const string KEY_LAST_SAVED = "key_last_saved";
	public const string KEY_PLAYTIME_70 = "key_playtime_70";
	public const string KEY_PLAYTIME_70_HIGH = "key_playtime_70_high";
	private const string KEY_PLAYTIME_CURRENT = "key_playtime_current";
	private const string KEY_ADS_COUNT = "key_ads_count";
	private const string KEY_BONUS_COUNT = "key_bonus_count";
	private const string KEY_SHARE = "key_share";
	private const string KEY_REVIEW = "key_review";
	private const string KEY_PUSH_MESSAGE = "key_push_message";
	private const string KEY_MAN_NAME = "key_man_name";
	private const string KEY_FREE_COIN_TIME = "key_free_coin_time";

	public const string KEY_REBIRTH = "key_rebirth";
	public const string KEY_GEM = "key_gem";
	private const string KEY_TOTAL_GEM = "key_gem_total";

	public const string KEY_NOTE_COUNT = "key_note_count";
	public const string KEY_GIFT_LEVELUP = "key_gift_levelup";
	public const string KEY_SKILL_COUNT = "key_skill_count_{0}";

	public const string KEY_DATE_COUNT = "key_date_count";

	public const string KEY_MUSIC = "key_music";

	/// <summary>
	/// The index comes from the TUTORIAL_ constants below. Only indices under TUTORIAL_END appear
	/// in Keys.
	/// </summary>
	public const string KEY_TUTORIAL_FLAG = "key_tutorial_flag_{0}";
	public const int TUTORIAL_BONUS_LP = 0;
	public const int TUTORIAL_NOTE = 1;
	public const int TUTORIAL_BOSS_FAILED = 2;
	public const int TUTORIAL_INTRO = 3;
	public const int TUTORIAL_TRIP = 4;
	public const int TUTORIAL_NOTE_CLICK = 5;
	public const int TUTORIAL_SKILL_HIDE = 6;
	public const int TUTORIAL_GIFT_HIDE = 7;
	public const int TUTORIAL_ROMANCE_HIDE = 8;
	public const int TUTORIAL_REBIRTH = 9;
	public const int TUTORIAL_REAL_GIRL = 10;
	public const int TUTORIAL_DIAMOND =11;
	public const int TUTORIAL_ROMANDE_DESC = 12;
	public const int TUTORIAL_LEVEL4 = 13;
	public const int TUTORIAL_FIRST_TIME_BONUS = 14;
	public const int TUTORIAL_QUEST_SHARE = 15;
	public const int TUTORIAL_QUEST_REVIEW = 16;
	public const int TUTORIAL_LEVEL31 = 17;
	public const int TUTORIAL_FREE_CHARGE = 18;
	public const int TUTORIAL_HIGHLOW_UPGRADE = 19;
	public const int TUTORIAL_COMMUNITY = 20;
    public const int TUTORIAL_END = 21;

	/// <summary>
	/// The padding differs by family: clear uses three digits and meet and trip use two.
	/// KEY_SKILL_COUNT above has no padding, so skill 3 gives key_skill_count_3 but
	/// key_skill_time_03.
	/// </summary>
	public const string KEY_GIRL_CLEAR = "key_girl_clear_{0:000}";
	public const string KEY_GIRL_MEET = "key_girl_meet_{0:00}";
	public const string KEY_GIRL_TRIP = "key_girl_trip_{0:00}";

	public const string KEY_TICKET = "key_ticket";
	public const string KEY_DATE_POINT = "key_date_point";
	public const string KEY_DATE_POINT_TOTAL = "key_date_point_total";
	public const string KEY_LEVEL = "key_level";
	public const string KEY_LEVEL_MAX = "key_level_max";
	public const string KEY_STAGE_COUNT = "key_stage_count";
	public const string KEY_REAL_COUNT = "key_real_count";
	private const string KEY_REAL_SLOT = "key_real_slot_{0:00}";
	private const string KEY_REAL_LEVEL = "key_real_level_{0:00}";
	private const string KEY_REAL_ALBUM = "key_real_album_{0:00}";
	private const string KEY_SKILL_TIME = "key_skill_time_{0:00}";
	private const string KEY_SKILL_LEVEL = "key_skill_level_{0:00}";
	private const string KEY_ITEM_LEVEL = "key_item_level_{0:00}";
	private const string KEY_QUEST_LEVEL = "key_quest_level_{0:00}";
	private const string KEY_LEVEL_HISTORY = "key_level_history_{0}";
	/// <summary>
	/// The prev key has no underscore before the index, unlike the other two.
	/// </summary>
	private const string KEY_LEVEL_HISTORY_PREV = "key_level_history_prev{0}";
	private const string KEY_LEVEL_HISTORY_BEST = "key_level_history_best_{0}";

	/// <summary>
	/// These are indexed wrappers over the patterns above. Keys and NextRealGirl read RealSlot[i]
	/// as the int index of the girl held in slot i.
	/// </summary>
	public static UserDataManager._Long LevelHistory = new UserDataManager._Long(KEY_LEVEL_HISTORY);
	public static UserDataManager._Long LevelHistoryPrev = new UserDataManager._Long(KEY_LEVEL_HISTORY_PREV);
	public static UserDataManager._Long LevelHistoryBest = new UserDataManager._Long(KEY_LEVEL_HISTORY_BEST);

	public static UserDataManager._Int RealSlot = new UserDataManager._Int(KEY_REAL_SLOT);
	public static UserDataManager._Int RealLevel = new UserDataManager._Int(KEY_REAL_LEVEL);
	public static UserDataManager._Int RealAlbum = new UserDataManager._Int(KEY_REAL_ALBUM);

	public static UserDataManager._Long SkillTime = new UserDataManager._Long(KEY_SKILL_TIME);
	public static UserDataManager._Int SkillLevel = new UserDataManager._Int(KEY_SKILL_LEVEL);
	public static UserDataManager._Int ItemLevel = new UserDataManager._Int(KEY_ITEM_LEVEL);
	public static UserDataManager._Int QuestLevel = new UserDataManager._Int(KEY_QUEST_LEVEL);

	public class _ItemImage
	{
		public Sprite this[int index]
		{
			get {
				// The third argument is (index + 1) × 2 + 1, so item 0 reads 3 and item 4 reads
				// 11. The string read there goes, together with ATLAS_ITEM, to ResourceCache.Load.
				return ResourceCache.Load<Sprite>(ATLAS_ITEM, GoogleDocAPI.GetValue<string>(DOCS_ITEM, 1, (index + 1) * 2 + 1, 0));
			}
		}
	}
	
	public static _ItemImage ItemImage = new _ItemImage();

	public static long LastSaved
	{
		get { return UserDataManager.GetLong(KEY_LAST_SAVED, 0); }
		set { UserDataManager.SetLong(KEY_LAST_SAVED, value); }
	}

	public static long PlayTime70
	{
		get { return UserDataManager.GetLong(KEY_PLAYTIME_70, 0); }
		set { UserDataManager.SetLong(KEY_PLAYTIME_70, value); }
	}

	public static long PlayTime70High
	{
		get { return UserDataManager.GetLong(KEY_PLAYTIME_70_HIGH, 0); }
		set { UserDataManager.SetLong(KEY_PLAYTIME_70_HIGH, value); }
	}

	public static long CurrentPlayTime
	{
		get { return UserDataManager.GetLong(KEY_PLAYTIME_CURRENT, 0); }
		set { UserDataManager.SetLong(KEY_PLAYTIME_CURRENT, value); }
	}

	public static int AdsCount
	{
		get { return UserDataManager.GetInt(KEY_ADS_COUNT, 0); }
		set { UserDataManager.SetInt(KEY_ADS_COUNT, value); }
	}
	
	public static int BonusCount
	{
		get { return UserDataManager.GetInt(KEY_BONUS_COUNT, 0); }
		set { UserDataManager.SetInt(KEY_BONUS_COUNT, value); }
	}
	
	public static int Share
	{
		get { return UserDataManager.GetInt(KEY_SHARE, 0); }
		set { UserDataManager.SetInt(KEY_SHARE, value); }
	}

	public static int Review
	{
		get { return UserDataManager.GetInt(KEY_REVIEW, 0); }
		set { UserDataManager.SetInt(KEY_REVIEW, value); }
	}

	public static bool PushMessage
	{
		get { return UserDataManager.GetBool(KEY_PUSH_MESSAGE, true); }
		set { UserDataManager.SetBool(KEY_PUSH_MESSAGE, value); }
	}

	public static int ManName
	{
		get { return UserDataManager.GetInt(KEY_MAN_NAME, 0); }
		set { UserDataManager.SetInt(KEY_MAN_NAME, value); }
	}

	public static long FreeCoinTime
	{
		get { return UserDataManager.GetLong(KEY_FREE_COIN_TIME, 0); }
		set { UserDataManager.SetLong(KEY_FREE_COIN_TIME, value); }
	}

	public static int Rebirth
	{
		get { return UserDataManager.GetInt(KEY_REBIRTH, 0); }
		set { UserDataManager.SetInt(KEY_REBIRTH, value); }
	}
	public static int Gem
	{
		get { return UserDataManager.GetInt(KEY_GEM, 0); }
		// The setter reads Gem before writing it, so only increases add to TotalGem. Going from 10
		// to 25 adds 15 to TotalGem, while spending down to 5 leaves TotalGem unchanged.
		set { if(value > Gem) TotalGem += value - Gem; UserDataManager.SetInt(KEY_GEM, value); }
	}
	public static int TotalGem
	{
		get { return UserDataManager.GetInt(KEY_TOTAL_GEM, 0); }
		set { UserDataManager.SetInt(KEY_TOTAL_GEM, value); }
	}

	public static int NoteCount
	{
		get { return UserDataManager.GetInt(KEY_NOTE_COUNT, 0); }
		set { UserDataManager.SetInt(KEY_NOTE_COUNT, value); }
	}
	
	public static int GiftLevelUp
	{
		get { return UserDataManager.GetInt(KEY_GIFT_LEVELUP, 0); }
		set { UserDataManager.SetInt(KEY_GIFT_LEVELUP, value); }
	}

	public static int GetSkillCount(int index)
	{
		return UserDataManager.GetInt(string.Format(KEY_SKILL_COUNT, index), 0);
	}
	public static void SetSkillCount(int index, int value)
	{
		UserDataManager.SetInt(string.Format(KEY_SKILL_COUNT, index), value);
	}
	public static void AddSkillCount(int index)
	{
		// Reads the current count and writes it back plus one; an unset count becomes 1.
		UserDataManager.SetInt(string.Format(KEY_SKILL_COUNT, index), GetSkillCount(index) + 1);
	}

	public static int DateCount
	{
		get { return UserDataManager.GetInt(KEY_DATE_COUNT, 0); }
		set { UserDataManager.SetInt(KEY_DATE_COUNT, value); }
	}

	public static int Coin
	{
		// An unset coin key reads as 5, so a new player starts with 5 coins.
		get { return UserDataManager.GetInt(AppData.KEY_COIN, 5); }
		set { UserDataManager.SetInt(AppData.KEY_COIN, value); }
	}

	public static bool Music
	{
		// Music and PushMessage default to true when unset, unlike the other flags.
		get { return UserDataManager.GetBool(KEY_MUSIC, true); }
		set { UserDataManager.SetBool(KEY_MUSIC, value); }
	}

	public static bool GetTutorial(int index)
	{
		return UserDataManager.GetBool(string.Format(KEY_TUTORIAL_FLAG, index), false);
	}

	public static void SetTutorial(int index, bool value)
	{
		UserDataManager.SetBool(string.Format(KEY_TUTORIAL_FLAG, index), value);
	}

	public static int GetGirlClear(int index)
	{
		return UserDataManager.GetInt(string.Format(KEY_GIRL_CLEAR, index), 0);
	}

	public static void SetGirlClear(int index, int value)
	{
		UserDataManager.SetInt(string.Format(KEY_GIRL_CLEAR, index), value);
	}

	public static void SetBikiniAll()
	{
		// Only girls 0 to 29 are set to 2; girls from OriginalGirlCount up are untouched.
		for(int i = 0; i < OriginalGirlCount; ++i)
		{
			SetGirlClear(i, 2);
		}
	}

	public static bool CheckBikiniAll()
	{
		for(int i = 0; i < OriginalGirlCount; ++i)
		{
			// A clear value of 2 or more counts as bikini-cleared, so the first girl below 2 ends
			// the check.
			if(GetGirlClear(i) < 2)
			{
				return false;
			}
		}
		return true;
	}

	public static int GetRandomBikini()
	{
		// Only the first count entries are filled; the rest stay 0.
		int[] indices = new int[OriginalGirlCount];
		int count = 0;
		for (int i = 0; i < OriginalGirlCount; ++i)
		{
			if(GetGirlClear(i) < 2) indices[count++] = i;
		}
		// The integer Random.Range excludes its upper bound. With girls 4 and 9 below 2, count is
		// 2 and the draw is 0 or 1. When count is 0, the draw returns 0, indices[0] is 0, and girl
		// 0 is set and returned.
		int index = indices[Random.Range(0, count)];
		SetGirlClear(index, 2);
		return index;
	}

	public static int GetGirlMeet(int index)
	{
		return UserDataManager.GetInt(string.Format(KEY_GIRL_MEET, index), 0);
	}
	
	public static void SetGirlMeet(int index, int value)
	{
		UserDataManager.SetInt(string.Format(KEY_GIRL_MEET, index), value);
	}

	public static void AddGirlMeet(int index)
	{
		UserDataManager.SetInt(string.Format(KEY_GIRL_MEET, index), GetGirlMeet(index) + 1);
	}

	public static int GetGirlTrip(int index)
	{
		return UserDataManager.GetInt(string.Format(KEY_GIRL_TRIP, index), 0);
	}
	
	public static void SetGirlTrip(int index, int value)
	{
		UserDataManager.SetInt(string.Format(KEY_GIRL_TRIP, index), value);
	}
	
	public static void AddGirlTrip(int index)
	{
		UserDataManager.SetInt(string.Format(KEY_GIRL_TRIP, index), GetGirlTrip(index) + 1);
	}

	public static int Ticket
	{
		get { return UserDataManager.GetInt(KEY_TICKET, 0); }
		set { UserDataManager.SetInt(KEY_TICKET, value); }
	}
	
	public static double DatePoint
	{
		// A stored NaN reads as 0 here; TotalDatePoint has no such guard.
		get { double point = UserDataManager.GetDouble(KEY_DATE_POINT, 0); return double.IsNaN(point) ? 0 : point; }
		set { UserDataManager.SetDouble(KEY_DATE_POINT, value); }
	}

	public static double TotalDatePoint
	{
		get { return UserDataManager.GetDouble(KEY_DATE_POINT_TOTAL, 0); }
		set { UserDataManager.SetDouble(KEY_DATE_POINT_TOTAL, value); }
	}

	public static double AttackPoint
	{
		get { 
			return DataManager.Skill.Damage(0);
		}
	}

	public static int Level
	{
		get { return UserDataManager.GetInt(KEY_LEVEL, 0); }
		// Each write also reports the new level through Tapjoy.SetUserLevel.
		set { UserDataManager.SetInt(KEY_LEVEL, value); TapjoyUnity.Tapjoy.SetUserLevel(value); }
	}
	
	public static int LevelMax
	{
		get { return UserDataManager.GetInt(KEY_LEVEL_MAX, 0); }
		set { UserDataManager.SetInt(KEY_LEVEL_MAX, value); }
	}

	public static int StageCount
	{
		get { return UserDataManager.GetInt(KEY_STAGE_COUNT, 0); }
		set { UserDataManager.SetInt(KEY_STAGE_COUNT, value); }
	}

	public static int RealCount
	{
		// A negative stored count reads as 0, so the loops over RealCount never see a negative
		// bound.
		get { return Mathf.Max(UserDataManager.GetInt(KEY_REAL_COUNT, 0), 0); }
		set { UserDataManager.SetInt(KEY_REAL_COUNT, value); }
	}

	public static int NextRealGirl 
	{
		get 
		{
			// This tests for equality only, so -1 is returned just when exactly 20 slots are
			// filled.
			if(RealCount == RealGirlCount) return -1;
			List<int> cands = new List<int>();
			for (int i = 0; i < RealGirlCount; ++i)
			{
				cands.Add(i);
			}
            for (int i = 0; i < RealCount; ++i)
			{
				// List.Remove drops the first match, and a slot value that is not in 0 to 19 is
				// ignored.
				cands.Remove(RealSlot[i]);
			}
			return Utils.GetRandom(cands.ToArray());
		}
	}
}
