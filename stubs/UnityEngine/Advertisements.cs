// Stand-in for the Unity engine: UnityEngine.Advertisements (Unity Ads): ready after Initialize, a shown video finishes.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
		public string gamerSid { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported => true;
		public static bool isInitialized { get; private set; }
		public static bool isShowing => false;
		public static bool allowPrecache { get; set; }
		public static bool testMode { get; set; }

		public static void Initialize(string appId) => Initialize(appId, false);
		public static void Initialize(string appId, bool testMode) { isInitialized = true; Debug.Log("Advertisement.Initialize " + appId); }
		public static bool isReady(string zoneId = null) => isInitialized;
		public static bool IsReady(string zoneId = null) => isInitialized;
		/// <summary>
		/// Reports Finished to the callback at once and shows nothing, whereas Unity Ads calls back
		/// only after the ad closes.
		/// </summary>
		public static void Show(string zoneId = null, ShowOptions options = null)
		{
			Debug.Log("Advertisement.Show " + zoneId);
			options?.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
