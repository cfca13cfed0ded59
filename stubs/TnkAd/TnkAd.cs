// Stand-in for the TNK ad plug-in: records tracking calls, keeps interstitial state and the player's points,
// and answers through the EventHandler on the object named by the game.
using System.Collections.Generic;
using UnityEngine;

namespace TnkAd
{
	public abstract class EventHandler : MonoBehaviour
	{
		public virtual void onReturnQueryPoint(int point) { }
		public virtual void onReturnPurchaseItem(long curPoint, long seqId) { }
		public virtual void onClose(int type) { }
	}

	public class Plugin
	{
		static Plugin instance;
		public static Plugin Instance { get { return instance ?? (instance = new Plugin()); } }

		public int Points;
		readonly Dictionary<string, string> ready = new Dictionary<string, string>();
		bool visible;
		string visibleHandler;
		long seqId;

		static void Log(string call) { Debug.Log("TnkAd." + call); }

		static EventHandler Handler(string name)
		{
			GameObject go = string.IsNullOrEmpty(name) ? null : GameObject.Find(name);
			return go == null ? null : go.GetComponent<EventHandler>();
		}

		public void applicationStarted() { Log("applicationStarted"); }
		public void setUserName(string name) { Log("setUserName " + name); }
		public void actionCompleted(string action) { Log("actionCompleted " + action); }
		public void showAdList() { Log("showAdList"); }

		public void prepareInterstitialAd(string ad, string handler = null) { ready[ad] = handler; }

		public void showInterstitialAd(string ad)
		{
			if (!ready.TryGetValue(ad, out visibleHandler))
				return;
			ready.Remove(ad);
			visible = true;
			Log("showInterstitialAd " + ad);
		}

		public bool isInterstitialAdVisible() { return visible; }

		public void onBackPressed() { closeInterstitialAd(0); }

		public void closeInterstitialAd(int type)
		{
			if (!visible)
				return;
			visible = false;
			EventHandler h = Handler(visibleHandler);
			if (h != null)
				h.onClose(type);
		}

		public void queryPoint(string handler) { Handler(handler).onReturnQueryPoint(Points); }

		public void purchaseItem(int cost, string itemName, string handler)
		{
			if (cost > Points)
			{
				Log("purchaseItem " + itemName + " refused: " + Points + " points");
				return;
			}
			Points -= cost;
			Handler(handler).onReturnPurchaseItem(Points, ++seqId);
		}
	}
}
