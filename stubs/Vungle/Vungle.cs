// Stand-in for the Vungle video ads SDK: a video is ready after init, and a played one ends at once.
using System;
using UnityEngine;

public static class Vungle
{
	static bool ready;
	public static event Action onAdEndedEvent;

	public static void init(string androidAppId, string iosAppId) { ready = true; Debug.Log("Vungle.init " + androidAppId); }
	public static bool isAdvertAvailable() { return ready; }

	public static void playAd(bool incentivized, string user)
	{
		if (!ready)
			return;
		Debug.Log("Vungle video played");
		if (onAdEndedEvent != null)
			onAdEndedEvent();
	}
}
