/*
 * Forwards analytics events and offerwall calls to an Android plugin and tracks offerwall coin
 * rewards until the plugin confirms delivery. Init starts the plugin with the user id and hooks
 * the singleton's handlers to the plugin events. UpdateReward empties the queue and asks for
 * pending items, OnGetRewardInfo queues each reported reward, GetReward asks the plugin to deliver
 * the oldest one, and a successful result removes it and adds its coins to AppData.Coin.
 * FreeChargerPopup mirrors the queued total and the oldest reward's amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class IgaworksManager : MonoBehaviour {

	//Singletone Class
	private static IgaworksManager _instance = null;

	public static IgaworksManager Instance {
		get {
			//If _instance hasn't been set yet, we grab it from the scene!
			//This will only happen the first time this reference is used.
			if( _instance == null ){
				_instance = GameObject.FindObjectOfType(typeof(IgaworksManager)) as IgaworksManager;
				if( _instance == null ){
					// With no instance in the scene, a new GameObject named after the type is
					// created to hold it.
					_instance = new GameObject().AddComponent<IgaworksManager>();
					_instance.gameObject.name = _instance.GetType().Name;
				}
				
				// Keeps the singleton alive across scene loads so the plugin callbacks still have
				// a target.
				DontDestroyOnLoad(_instance);
			}

			return _instance;
		}
	}
	////////////////////

	public static void Init () {
		IgaworksUnityPluginAOS.InitPlugin();
		IgaworksUnityPluginAOS.Common.setUserId(UserDataManager.GetUniqueID());
		IgaworksUnityPluginAOS.Common.startApplication();
		IgaworksUnityPluginAOS.Common.setClientRewardEventListener();
		IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
		//AdPopcorn Async Callback Method Add
		IgaworksUnityPluginAOS.OnGetRewardInfo += Instance.OnGetRewardInfo;
		IgaworksUnityPluginAOS.OnDidGiveRewardItemRequestResult += Instance.OnDidGiveRewardItemRequestResult;
		IgaworksUnityPluginAOS.OnClosedOfferwallPage += Instance.UpdateReward;
	}

	public static void Retention (string name, string param = "") {
		// The default empty param selects the one-argument plugin call; a null param throws here.
		if (param.Length > 0) {
			IgaworksUnityPluginAOS.Adbrix.retention(name, param);
		} else {
			IgaworksUnityPluginAOS.Adbrix.retention(name);
		}
	}

	public static void FirstTimeExperience (string name, string param = "") {
		if (param.Length > 0) {
			IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name, param);
		} else {
			IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
		}
	}

	public static void Buy (string name, string param = "") {
		if (param.Length > 0) {
			IgaworksUnityPluginAOS.Adbrix.buy(name, param);
		} else {
			IgaworksUnityPluginAOS.Adbrix.buy(name);
		}
	}

    public static void Nanoo() {
        IgaworksUnityPluginAOS.Nanoo.openNanooFanPage(true);
    }

    public static void Offerwall() {
        IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
    }

    /*
     * APTOIDE POLICY
     * Rewarded mobile advertising on downloads or events in external marketplaces is not allowed.
     * The reward must only be given after the actual confirmation of the user action, and not while it is in process.
     * ex) downloading, playing and purchasing apps.
    */
    //AdPopcorn Integration
    
    private class AdPopcornRewardInfo {
        public string cv;
        public string rewardKey;
        public int coin;

        public AdPopcornRewardInfo(string cv, string rewardKey, int coin) {
            this.cv = cv;
            this.rewardKey = rewardKey;
            this.coin = coin;
        }
    }

    /// <summary>
    /// Rewards in arrival order; index 0 is the one GetReward delivers and the popup shows.
    /// </summary>
    private List<AdPopcornRewardInfo> rewards = new List<AdPopcornRewardInfo> ();

    void OnGetRewardInfo (string campaignKey, string campaignName, string quantity, string cv, string rewardKey) {
        // int.Parse throws on a non-numeric quantity, and then nothing is queued.
        int adQuantity = int.Parse(quantity);
        rewards.Add(new AdPopcornRewardInfo(cv, rewardKey, adQuantity));

        FreeChargerPopup.Instance.AdPopcornCoinTotal += adQuantity;
        // With rewards of 30 then 50 queued, the total is 80 and the shown coin is 30.
        FreeChargerPopup.Instance.AdPopcornCoin = rewards[0].coin;
    }
    void OnDidGiveRewardItemRequestResult (bool isSuccess, string rewardKey) {
        if (isSuccess) {
            AdPopcornRewardInfo r = null;
            // Only the first reward with a matching key is used; a failure or an unknown key
            // changes nothing.
            for (int i = 0, len = rewards.Count; i < len; i++) {
                if (rewards[i].rewardKey.Equals (rewardKey)) {
                    r = rewards[i];
                    break;
                }
            }
            if (r != null) {
                rewards.Remove(r);

                int q = r.coin;
                FreeChargerPopup.Instance.AdPopcornCoinTotal -= q;
                // Continuing the example, confirming the 30 leaves a total of 50, shows 50 and
                // adds 30 to AppData.Coin.
                FreeChargerPopup.Instance.AdPopcornCoin = rewards.Count > 0 ? rewards[0].coin : 0;
                AppData.Coin += q;
            }
        }
    }

    public void OnRewardRequestResult(string rewardInfo) {
		//String Callback Example
		//campaignKey,Reward,CampaignName,Currency,Quantity,CampaignKey/cv/RewardKey/quantity/RewardKey

	    string[] parts = rewardInfo.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
	    // Empty fields are removed before counting, so any empty field shifts the later indices.
	    if(parts.Length >= 8) {
            //parts[5] => campaign key
            //parts[4] => campaign name
            //parts[3] => conversion constant
            //parts[7] => point
            //parts[6] => reward key
	        OnGetRewardInfo(parts[5], parts[4], parts[7], parts[3], parts[6]);
	    }
    }

	public void OnRewardCompleteResult(string result) {
		//String Callback Example
		//campaignKey,Success,CampaignName,rewardKey?n=RewardKey
		//campaignKey,Fail,CampaignName,rewardKey?n=RewardKey

		string[] parts = result.Split (new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length < 4) {
			return;
		}

		// Any status other than exactly "Success" is treated as a failure.
		bool isSuccess = parts [1].Equals ("Success");
		// The fourth field is passed on whole as the reward key.
		string rewardKey = parts [3];

		OnDidGiveRewardItemRequestResult (isSuccess, rewardKey);
	}

    //on adPopcornWindowDidClose
    public void UpdateReward()
    {
        // The queue and total are cleared before the pending items are requested, so they are
        // rebuilt rather than added on top of old entries.
        FreeChargerPopup.Instance.AdPopcornCoinTotal = 0;
        rewards.Clear();
        IgaworksUnityPluginAOS.Common.getClientPendingRewardItems();
    }

    public void GetReward()
    {
        if (rewards.Count == 0)
        {
            return;
        }

        AdPopcornRewardInfo reward = rewards[0];
        // This only asks for delivery; coins are added when the success result arrives.
        IgaworksUnityPluginAOS.Common.didGiveRewardItem(reward.cv, reward.rewardKey);
    }

	//AdPopcorn Integration
}
