/*
 * Static facade over the floating-ad plugin: each public method looks up the lazily created
 * singleton and forwards to its platform plugin, doing nothing when there is none. The singleton
 * is the first PurpleFriendsPlugin found in the scene or, failing that, a new GameObject named
 * after the class. Init runs only while _instance is null, so a found or created instance picks
 * its plugin once.
 */
using UnityEngine;

public class PurpleFriendsPlugin:MonoBehaviour {
    /// <summary>
    /// These are model values a caller can pass as the type argument of StartFloatingADUI, which
    /// forwards the argument unchanged.
    /// </summary>
    public const int FLOATING_AD_SINGLE_BUTTON_MODEL = 1;
    public const int FLOATING_AD_DRAWER_MODEL = 2;

    private static PurpleFriendsPlugin _instance;
    public static PurpleFriendsPlugin Instance {

        get {
            if(_instance == null){
                      // FindObjectOfType reuses a component already in the scene before a new one
                      // is made.
                      _instance = FindObjectOfType(typeof(PurpleFriendsPlugin)) as PurpleFriendsPlugin;  
                 
               //If it is still null, create a new instance
                  if (_instance == null) {
                    _instance = new GameObject().AddComponent<PurpleFriendsPlugin>();

                  _instance.gameObject.name = _instance.GetType().Name;
                   }
                _instance.Init();
            }           
            return _instance;
        }
    }
    
    private PurpleFriendsPluginInterface plugin;
    
    void Init() {
        // Only Android has a platform plugin; elsewhere every entry point stays a no-op.
        if (Application.platform == RuntimePlatform.Android)
            plugin = new PurpleFriendsPluginAndroid();
    }
    
    public static void Initialize (string appCode) {
        // Each wrapper reads Instance, so the first call to any of them creates the singleton and
        // chooses the plugin.
        if (Instance.plugin != null) {
            Instance.plugin.Initialize(appCode);
        }
    }
    
    public static void StartFloatingADUI (int type) {
        if (Instance.plugin != null) {
            Instance.plugin.StartFloatingADUI(type);
        }
    }
    
    public static void StopFloatingBtnUIService () {
        if (Instance.plugin != null) {
            Instance.plugin.StopFloatingBtnUIService();
        }
    }
    
    public static void ShowFloatingADUI () {
        if (Instance.plugin != null) {
            Instance.plugin.ShowFloatingADUI();
        }
    }
    
    public static void HideFloatingADUI () {
        if (Instance.plugin != null) {
            Instance.plugin.HideFloatingADUI();
        }
    }
    
    public static void Terminate () {
         if (Instance.plugin != null) {
            Instance.plugin.Terminate();
        }
    }
    
    public static void SetMovable (){
         if (Instance.plugin != null) {
            Instance.plugin.SetMovable();
        }
    }
    
    public static void SetFBInitPosition (int x, int y) {
        if (Instance.plugin != null) {
            Instance.plugin.SetFBInitPosition(x, y);
        }
    }
}
