/*
 * Android implementation of CaulyPluginInterface. Each method forwards its Java method name and
 * arguments to a static method of the Java class in CLASS_NAME through AN_ProxyPool.CallStatic.
 * Only Initialize adds context, passing Unity's current activity ahead of the app code.
 */
using UnityEngine;

public class CaulyPluginAndroid:CaulyPluginInterface {
    private const string CLASS_NAME = "com.soldefen.thirdparty.cauly.CaulyPluginManager";
    
    public CaulyPluginAndroid() {
    }    
    
    private static void CallActivityFunction(string methodName, params object[] args) {
        AN_ProxyPool.CallStatic(CLASS_NAME, methodName, args);
    }

    public void Initialize (string appCode) {
       	// UnityPlayer.currentActivity is the running Android activity, and it is passed first so
       	// the Java side receives it as its first parameter.
       	AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    	AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
    	CallActivityFunction("initialize", activity, appCode);
    }
    
    public void ShowCaulySquareOfferwall() {
        CallActivityFunction("showCaulySquareOfferwall");
    }
    
    public void ShowCaulySquareDisplayAd() {
        CallActivityFunction("showCaulySquareDisplayAd");
    }
    
    public void ShowCaulySquareCloseAd() {
        CallActivityFunction("showCaulySquareCloseAd");
    }
    
    public void ShowCaulySquareToastAd() {
        CallActivityFunction("showCaulySquareToastAd");
    }

    public void ShowAd() {
        CallActivityFunction("showAd");
    }

    public void HideAd() {
        CallActivityFunction("hideAd");
    }
}
