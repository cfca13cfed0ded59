/*
 * Offline bonus popup: Show compares now with the stored "key_last_played" time and prepares a
 * reward that grows with the elapsed time. OnClick pays it through GamePanel.EffectBonus, stamps
 * the time again and sets the tutorial flag. Both steps send analytics events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIBonus : MonoBehaviour
{
	public Text txtDatePoint;

	public GameObject hand;

	private double dp;

	public static UIBonus Instance
	{
		get;
		private set;
	}

	private void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		long lastPlayed = UserDataManager.GetLong("key_last_played", 0L);
		if (lastPlayed == 0)
		{
			// The first run only records the time and gives no bonus.
			UserDataManager.SetLong("key_last_played", TimeManager.CurrentTime);
			return;
		}
		// Skipped if under 60 has passed since the last pause or the last claim. Show never
		// updates the stamp, so repeated shows keep growing until a click.
		if (TimeManager.CurrentTime - TimeManager.PausedTime < 60 || TimeManager.CurrentTime - lastPlayed < 60)
		{
			return;
		}
		long elapsed = TimeManager.CurrentTime - lastPlayed;
		// Bonus share is elapsed/60 * 0.0001, capped at 1. For example, 3600 gives 0.6% of Bonus. The
		// full bonus is reached at 600000 and beyond, and the result is never below 1.
		dp = Math.Max(1.0, DataManager.Girl.Bonus * Mathf.Clamp01((float)elapsed / 60f * 0.0001f));
		gameObject.SetActive(true);
		// A hand hint shows until the first claim sets the tutorial flag; after that the popup
		// pulses in scale.
		if (!AppData.GetTutorial(AppData.TUTORIAL_BONUS_LP))
		{
			hand.SetActive(true);
		}
		else
		{
			iTween.ScaleTo(gameObject, iTween.Hash("x", 1.05f, "y", 1.05f, "time", 0.1f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutExpo));
		}
		IgaworksManager.Retention("Bonus", "Show");
		IgaworksManager.FirstTimeExperience("Bonus", "Show");
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Bonus", "Show", AppData.Level.ToString());
		TapjoyUnity.Tapjoy.TrackEvent("Bonus", "Show", TimeManager.GetHour(elapsed).ToString(), TimeManager.GetMinute(elapsed).ToString(), "Level", AppData.Level, "Rebirth", AppData.Rebirth, "PassedTime", elapsed);
	}

	public void OnClick()
	{
		UserDataManager.SetLong("key_last_played", TimeManager.CurrentTime);
		EffectManager.Instance.Effect(EffectManager.eType.Bonus);
		GamePanel.Instance.EffectBonus(dp);
		gameObject.SetActive(false);
		AppData.SetTutorial(AppData.TUTORIAL_BONUS_LP, true);
		TnkAd.Plugin.Instance.actionCompleted("Bonus");
		IgaworksManager.Retention("Bonus", "Get");
		IgaworksManager.FirstTimeExperience("Bonus", "Get");
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Bonus", "Get", AppData.Level.ToString());
		// BonusCount is incremented before it is sent.
		TapjoyUnity.Tapjoy.TrackEvent("Bonus", "Get", string.Empty, string.Empty, "Level", AppData.Level, "Rebirth", AppData.Rebirth, "Count", ++AppData.BonusCount);
	}
}
