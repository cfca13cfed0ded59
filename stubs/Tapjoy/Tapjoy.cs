// Stand-in for the Tapjoy SDK: records calls.
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static void SetUserID(string id) { Debug.Log("Tapjoy.SetUserID " + id); }
		public static void SetUserLevel(int level) { Debug.Log("Tapjoy.SetUserLevel " + level); }
		public static void TrackEvent(params object[] args) { Debug.Log("Tapjoy.TrackEvent " + string.Join(", ", args)); }
	}
}
