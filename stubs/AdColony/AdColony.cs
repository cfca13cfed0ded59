// Stand-in for the AdColony video ads SDK: a video is ready after Configure, and a shown one ends at once.
using System;
using UnityEngine;

public static class AdColony
{
	static bool ready;
	public static event Action<bool> OnVideoFinished;

	public static void Configure(string version, string appId, params string[] zoneIds) { ready = true; Debug.Log("AdColony.Configure " + appId); }
	public static bool IsVideoAvailable(string zoneId) { return ready; }

	public static void ShowVideoAd(string zoneId)
	{
		if (!ready)
			return;
		Debug.Log("AdColony video played " + zoneId);
		if (OnVideoFinished != null)
			OnVideoFinished(true);
	}
}
