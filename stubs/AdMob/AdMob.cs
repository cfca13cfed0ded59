// Stand-in for the AdMob plug-in: a bottom banner with a shown/hidden state.
using UnityEngine;

public class AdMobBanner
{
	public bool IsOnScreen { get; private set; }
	public void Show() { IsOnScreen = true; Debug.Log("AdMob banner shown"); }
	public void Hide() { IsOnScreen = false; Debug.Log("AdMob banner hidden"); }
}

public class AdMob
{
	static AdMob instance;
	public static AdMob Instance { get { return instance ?? (instance = new AdMob()); } }
	public readonly AdMobBanner BannerBottom = new AdMobBanner();
}
