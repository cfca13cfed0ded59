// Stand-in for the Igaworks plug-in (Adbrix tracking, AdPopcorn offerwall, Nanoo): records calls and
// keeps the offerwall rewards handed to it with AddPendingReward until the game confirms them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IgaworksUnityPluginAOS
{
	public static event Action<string, string, string, string, string> OnGetRewardInfo;
	public static event Action<bool, string> OnDidGiveRewardItemRequestResult;
	public static event Action OnClosedOfferwallPage;

	static readonly List<KeyValuePair<string, int>> pending = new List<KeyValuePair<string, int>>();

	public static void AddPendingReward(string rewardKey, int quantity) { pending.Add(new KeyValuePair<string, int>(rewardKey, quantity)); }

	static void Log(string call) { Debug.Log("Igaworks." + call); }

	public static void InitPlugin() { Log("InitPlugin"); }

	public static class Common
	{
		public static void setUserId(string id) { Log("setUserId " + id); }
		public static void startApplication() { Log("startApplication"); }
		public static void setClientRewardEventListener() { Log("setClientRewardEventListener"); }
		public static void startSession() { Log("startSession"); }
		public static void endSession() { Log("endSession"); }

		public static void getClientPendingRewardItems()
		{
			foreach (var p in pending.ToArray())
				if (OnGetRewardInfo != null)
					OnGetRewardInfo(p.Key, "AdPopcorn", p.Value.ToString(), "1", p.Key);
		}

		public static void didGiveRewardItem(string cv, string rewardKey)
		{
			bool known = pending.RemoveAll(p => p.Key == rewardKey) > 0;
			Log("didGiveRewardItem " + rewardKey + " " + known);
			if (OnDidGiveRewardItemRequestResult != null)
				OnDidGiveRewardItemRequestResult(known, rewardKey);
		}
	}

	public static class Adpopcorn
	{
		public static void setAdpopcornOfferwallEventListener() { Log("setAdpopcornOfferwallEventListener"); }

		/// <summary>
		/// No offerwall page opens here; the close event fires at once, inside this call.
		/// </summary>
		public static void openOfferwall()
		{
			Log("openOfferwall");
			if (OnClosedOfferwallPage != null)
				OnClosedOfferwallPage();
		}
	}

	public static class Adbrix
	{
		public static void retention(string name, string param = "") { Log("retention " + name + " " + param); }
		public static void firstTimeExperience(string name, string param = "") { Log("firstTimeExperience " + name + " " + param); }
		public static void buy(string name, string param = "") { Log("buy " + name + " " + param); }
	}

	public static class Nanoo
	{
		public static void openNanooFanPage(bool openNow) { Log("openNanooFanPage"); }
	}
}
