/*
 * Handles ad plugin callbacks: a point query sets the coin popup's count, and a purchase logs its
 * values and calls GetCoin(0). A close of type 2 ends the session, may schedule a local push, and
 * quits the app.
 */
using UnityEngine;

public class TnkEventHandler : TnkAd.EventHandler
{

	public override void onReturnQueryPoint(int point)
	{
		FreeChargerPopup.Instance.TnkCoin = point;
	}

	public override void onReturnPurchaseItem(long curPoint, long seqId)
	{
		Debug.Log("##### onReturnPurchaseItem point = " + curPoint.ToString());
		Debug.Log("##### onReturnPurchaseItem seqId = " + seqId.ToString());
		FreeChargerPopup.Instance.GetCoin(0);
	}

	public override void onClose(int type)
	{
		if (type == 2)
		{
			IgaworksUnityPluginAOS.Common.endSession();
			if (AppData.PushMessage)
			{
				SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(GoogleDocsLocalization.Instance.Get("title"), GoogleDocsLocalization.Instance.Get("local_push"), 5);
			}
			PurpleFriendsPlugin.StopFloatingBtnUIService();
			Application.Quit();
		}
		// Cleared for every close type.
		AndroidBackButton.TnkExit = false;
	}
}
