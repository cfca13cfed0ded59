// Stand-in for the Android Native plug-in's device services (analytics, share, toast, notifications, Java calls): records calls.
using UnityEngine;

public class AndroidGoogleAnalytics
{
	public void StartTracking() { Debug.Log("GoogleAnalytics.StartTracking"); }
	public void SendView(string screen) { Debug.Log("GoogleAnalytics.SendView " + screen); }
	public void SendEvent(params object[] args) { Debug.Log("GoogleAnalytics.SendEvent " + string.Join(", ", args)); }
}

public class AndroidNotificationManager
{
	public void ScheduleLocalNotification(string title, string message, int seconds) { Debug.Log("LocalNotification in " + seconds + "s: " + title + " / " + message); }
}

public static class AN_ProxyPool
{
	public static void CallStatic(string className, string methodName, params object[] args) { Debug.Log("AN_ProxyPool.CallStatic " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, string packageNamePattern) { Debug.Log("Share: " + caption + " / " + message); }
	public static void StartShareIntent(string caption, string message, Texture2D image, string packageNamePattern) { Debug.Log("Share with image: " + caption + " / " + message); }
}

public static class AndroidToast
{
	/// <summary>
	/// Only logs the text and ignores the duration; the plug-in's call shows an Android toast on
	/// the device.
	/// </summary>
	public static void ShowToastNotification(string text, int duration) { Debug.Log("Toast: " + text); }
}
