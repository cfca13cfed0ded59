/*
 * Runs the first screen of the app. On start it sets up analytics, ad and push-notification
 * plugins and checks the cache for the asset bundle. It downloads the bundle when it is cached or
 * on a local network, asks first on mobile data, and otherwise retries until the network is
 * reachable. Alongside this it plays a scripted chat of ten alternating lines. After the tenth
 * line the next send activates LoadingPanel, which polls IsAssetLoaded before loading the main
 * scene. If the intro tutorial was already seen, all ten lines are shown at once and the handover
 * happens after half a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class IntroPanel : MonoBehaviour
{
    public delegate void OnNotificationHandler();

    /// <summary>
    /// Both keys take a two-digit number equal to index / 2, so the girl and man lines of the same
    /// pair share a number.
    /// </summary>
    private const string GIRL_FORMAT = "intro_talk_girl_{0:00}";
    private const string MAN_FORMAT = "intro_talk_man_{0:00}";
    private const string BUNDLE_URL = "https://assets.example/bundles/realgirls.unity3d";

    /// <summary>
    /// Runs after a push notification's extra data has been stored in AppData.notification; it
    /// stays null until something subscribes.
    /// </summary>
    public static OnNotificationHandler onNotificationHandler = null;

    public Transform PrefabMan;
    public Transform PrefabGirl;
    public RectTransform rtGrid;
    public Transform tmExit;
    public ScrollRect scroll;
    public GameObject btnSend;
    public Slider barDownload;

    public static IntroPanel Instance { get; private set; }

    /// <summary>
    /// Counts the lines already shown, from 0 to 10; when it reaches 10 the next OnBtnSend ends the
    /// intro.
    /// </summary>
    public int index = 0;
    /// <summary>
    /// Set when a line starts and cleared only by AnimTalkEnd, so taps are ignored while a line is
    /// still playing.
    /// </summary>
    private bool isTalking;
    private CanvasGroup group;

    /// <summary>
    /// Turns true only after the bundle has been handed to ResourceCache; LoadingPanel waits on it
    /// before loading the next scene.
    /// </summary>
    public bool IsAssetLoaded { get; private set; }

    protected void Awake()
    {
        Instance = this;

        group = GetComponent<CanvasGroup>();
        IsAssetLoaded = false;
        barDownload.value = 0f;
    }

    protected void Start()
    {
        
        // The cache check and download run alongside the intro chat rather than before it.
        StartCoroutine(AnimCheckCache());
        SA_Singleton<AndroidGoogleAnalytics>.instance.StartTracking();
        TnkAd.Plugin.Instance.applicationStarted();
        OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
        IgaworksManager.Init();
		IgaworksUnityPluginAOS.Common.startSession();
        // Replays the whole chat at once. OnBtnSend(true) skips the isTalking guard and raises
        // index each call, so the loop runs exactly ten times. After the ninth call index is 9 and
        // the exit item goes in before the tenth line.
        if (AppData.GetTutorial(AppData.TUTORIAL_INTRO))
        {
            index = 0;
            while (index < 10)
            {
                OnBtnSend(true);
                if (index == 9)
                {
                    tmExit.parent = rtGrid;
                    tmExit.localScale = Vector3.one;
                    tmExit.gameObject.SetActive(true);
                }
            }
            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("LoadingPanel");
            // AnimIntroEnd later calls OnBtnSend with index at 10, which takes the ending branch.
            StartCoroutine(AnimIntroEnd());
        }
        else
        {
            // On a first run the panel becomes visible with only the first line; each further line
            // waits for a button tap.
            group.alpha = 1f;
            OnBtnSend();
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("IntroPanel");
        }
    }

    private IEnumerator AnimCheckCache()
    {
        // The cache cannot be queried until the caching system reports ready.
        while(!Caching.ready)
            yield return null;

        // Version 1 of the bundle is the one checked here and the version AnimAssetBunble loads by
        // default.
        if(Caching.IsVersionCached(BUNDLE_URL, 1)
            || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            StartCoroutine(AnimAssetBunble());
        }
        else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            // On mobile data the player confirms first. OK starts the download and Cancel quits
            // the app.
            MessagePopup.Instance
                .SetButtons(MessagePopup.eButtonStyle.OK)
                .SetTitle("DOWNLOAD")
                .SetMessage(GoogleDocsLocalization.Instance.Get("message_additional_download"))
                .SetOKHandler(() => StartCoroutine(AnimAssetBunble()))
                .SetCancelHandler(() => Application.Quit())
                .SetButtons(MessagePopup.eButtonStyle.OKCancel)
                .Show();
        }
        else
        {
            StartCoroutine(AnimUnreachable());
        }
    }

    private IEnumerator AnimUnreachable()
    {
        yield return new WaitForSeconds(1f);
        // Its OK button reruns the whole cache check, so the player is asked again until a network
        // is found.
        MessagePopup.Instance
            .SetButtons(MessagePopup.eButtonStyle.OK)
            .SetTitle("MESSAGE")
            .SetMessage(GoogleDocsLocalization.Instance.Get("message_network_unreachable"))
            .SetOKHandler(() => StartCoroutine(AnimCheckCache()))
            .SetButtons(MessagePopup.eButtonStyle.OK)
            .Show();
    }

    private IEnumerator AnimAssetBunble(int version = 1)
    {
        #region LoadFromCache
        using (WWW www = WWW.LoadFromCacheOrDownload(BUNDLE_URL, version))
        {
            // Progress is copied to the bar every 0.1 seconds until the request finishes.
            while (!www.isDone)
            {
                yield return new WaitForSeconds(0.1f);
                barDownload.value = www.progress;
            }
            // A failed download asks again, as when there is no network.
            if (www.error != null)
            {
                StartCoroutine(AnimUnreachable());
                yield break;
            }
            barDownload.value = 1f;
            AssetBundle bundle = www.assetBundle;
            ResourceCache.SetBundle(bundle);
            // Unload(false) releases the bundle itself but keeps any objects already loaded from
            // it.
            bundle.Unload(false);
        }
        #endregion
        IsAssetLoaded = true;
    }

    private IEnumerator AnimQuit()
    {
        // Shows a localized toast, waits for the end of the frame, then quits.
        AndroidToast.ShowToastNotification(GoogleDocsLocalization.Instance.Get("root_detected"), 1);
        yield return new WaitForEndOfFrame();
        Application.Quit();
    }

    /// <summary>
    /// Registered as the notification callback during Start.
    /// </summary>
    static private void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        AppData.notification = additionalData;
        if (onNotificationHandler != null)
        {
            onNotificationHandler();
        }
    }

    public void OnBtnSend(bool immediately = false)
    {
        // At ten lines the intro ends. The tutorial flag is saved so later launches skip ahead,
        // the send button is hidden, and LoadingPanel is activated.
        if (index >= 10)
        {
            AppData.SetTutorial(AppData.TUTORIAL_INTRO, true);
            btnSend.SetActive(false);
            LoadingPanel.Instance.gameObject.SetActive(true);
            
            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView("LoadingPanel");
            return;
        }
        if (!immediately && isTalking)
            return;

        isTalking = true;
        // Even indexes use the girl prefab and odd ones the man. For example, index 5 makes a man
        // line with the key built from 5 / 2 = 2, formatted as "02".
        Transform tmTalk = (Transform)GameObject.Instantiate(index % 2 == 0 ? PrefabGirl : PrefabMan);
        tmTalk.parent = rtGrid;
        tmTalk.localScale = Vector3.one;
        UIIntroTalkItem item = tmTalk.GetComponent<UIIntroTalkItem>();
        item.Talk(GoogleDocsLocalization.Instance.Get(string.Format(index % 2 == 0 ? GIRL_FORMAT : MAN_FORMAT, index / 2)), immediately);
        index++;

        // After a short wait the scroll view is set to its bottom so the new line is in view.
        StartCoroutine(AnimTalkStart());
    }

    public void OnTalkEnd()
    {
        // Ends the current line; AnimTalkEnd clears isTalking so the next tap is accepted.
        StartCoroutine(AnimTalkEnd());
    }

    private IEnumerator AnimTalkStart()
    {
        yield return new WaitForSeconds(0.1f);
        scroll.verticalNormalizedPosition = 0f;
    }

    private IEnumerator AnimTalkEnd()
    {
        yield return new WaitForSeconds(0.1f);
        scroll.verticalNormalizedPosition = 0f;
        // Once nine lines are shown, the exit item is moved into the grid below them and the view
        // scrolls down again.
        if (index == 9)
        {
            yield return new WaitForSeconds(0.5f);
            tmExit.parent = rtGrid;
            tmExit.localScale = Vector3.one;
            tmExit.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            scroll.verticalNormalizedPosition = 0f;
        }
        isTalking = false;
    }

    private IEnumerator AnimIntroEnd()
    {
        yield return new WaitForSeconds(0.5f);
        // Reveals the panel and, with index already at 10, ends the intro straight away.
        group.alpha = 1f;
        OnBtnSend();
    }
}
