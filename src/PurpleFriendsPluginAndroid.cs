/*
 * Android implementation of PurpleFriendsPluginInterface. It turns each call into a static call on
 * the Java class in CLASS_NAME through AN_ProxyPool.CallStatic, passing the Java method name and
 * the same arguments. Initialize is the only method that adds an argument, placing the current
 * activity before the app code.
 */
using UnityEngine;

public class PurpleFriendsPluginAndroid:PurpleFriendsPluginInterface {
    private const string CLASS_NAME = "com.soldefen.thirdparty.purplefriends.PurpleFriendsManager";
    
    public PurpleFriendsPluginAndroid() {
    }
    
    private static void CallActivityFunction(string methodName, params object[] args) {
        AN_ProxyPool.CallStatic(CLASS_NAME, methodName, args);
    }

    public void Initialize (string appCode) {
       	AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    	AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
    	CallActivityFunction("initialize", activity, appCode);
    }
    
    public void StartFloatingADUI (int type) {
    	CallActivityFunction("startFloatingADUI", type);
 	}
    
    public void StopFloatingBtnUIService () {
    	CallActivityFunction("stopFloatingBtnUIService");
    }
    
    public void ShowFloatingADUI () {
    	CallActivityFunction("showFloatingADUI");
    }
    
    public void HideFloatingADUI () {
    	CallActivityFunction("hideFloatingADUI");
    }
    
    public void Terminate () {
    	CallActivityFunction("terminate");
    }
    
    public void SetMovable (){
    	CallActivityFunction("setMovable");
   	}
    
    public void SetFBInitPosition (int x, int y) {
    	// x and y are sent as two separate int arguments, in that order.
    	CallActivityFunction("setFBInitPosition", x, y);
    }
}
