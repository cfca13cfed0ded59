// Stand-in for the OneSignal push SDK: records tags; Receive (the host's push) hands a notification to the kept handler.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	static NotificationReceived handler;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationHandler)
	{
		handler = notificationHandler;
		Debug.Log("OneSignal.Init " + appId);
	}

	public static void SendTag(string key, string value) { Debug.Log("OneSignal.SendTag " + key + "=" + value); }

	public static void Receive(string message, Dictionary<string, object> additionalData)
	{
		Debug.Log("OneSignal push: " + string.Join(", ", additionalData));
		if (handler != null)
			handler(message, additionalData, true);
	}
}
