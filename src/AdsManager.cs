using System;
using UnityEngine;
using UnityEngine.Advertisements;
using TapjoyUnity;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance
    { get; private set; }

    public const int None = -1;
    public const int eUnityAds = 0;
    public const int eAdColony = 1;
    public const int eVungle = 2;
    public const int Count = 3;

    private static string[] ADS = { "UnityAds", "AdColony", "Vungle" };

    private const long AD_INTERVAL = 180;
    private long lastAdTime;

    private const int LEVEL_LIMIT = 15;

    private int lastCount;
    private int showCount;

    private bool[] available = new bool[Count];

    public int Index
    { get; private set; }

    public const int iCauly = 0;
    public const int iTNK = 1;
    public const int iCount = 2;

    private int bottomBanner = None;
    private int interstitialIndex = 1;

    public enum eInterstitialInterval { Time, Count }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
#if !UNITY_ANDROID
        return;
#endif
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }

        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID");
        AdColony.Configure("1.2.0", "YOUR_ADCOLONY_APP_ID", "YOUR_ADCOLONY_ZONE_ID");

        Index = UnityEngine.Random.Range(0, Count);

        UpdateInterstitialShowCount();
    }

    public void ShowBottom()
    {
        if (SpyPanel.Instance.Visible == true
            || bottomBanner == 1)
            return;

        if (AdMob.Instance.BannerBottom.IsOnScreen == true)
            return;

        AdMob.Instance.BannerBottom.Show();
        bottomBanner = 1;
    }

    public void HideBottom()
    {
        if (SpyPanel.Instance.Visible == true)
            return;

        AdMob.Instance.BannerBottom.Hide();
        bottomBanner = 0;
    }

    public bool IsAvailable()
    {
        bool ret = false;

        ret |= CheckAds(eUnityAds);
        ret |= CheckAds(eAdColony);
        ret |= CheckAds(eVungle);
        
        return ret;
    }

    public bool CheckAds(int index)
    {
        bool isReady = false;

        switch (index)
        {
            case eUnityAds:
                isReady = Advertisement.isReady();
                break;
            case eVungle:
                isReady = Vungle.isAdvertAvailable();
                break;
            case eAdColony:
                isReady = AdColony.IsVideoAvailable("YOUR_ADCOLONY_ZONE_ID");
                break;
        }

        available[index] = isReady;

        return isReady;
    }

    public delegate void EventHandler();
    private event EventHandler onAdsEnd;

    public void Show(EventHandler onAdsEnd)
    {
        for (int i = 0; i < Count; i++)
        {
            if (++Index >= Count)
                Index = 0;

            if (available[Index])
                break;
        }

        switch (Index)
        {
            case eUnityAds:
                ShowOptions unityadsOptions = new ShowOptions();
                unityadsOptions.pause = true;
                unityadsOptions.resultCallback = delegate(ShowResult result)
                {
                    if (result == ShowResult.Finished && onAdsEnd != null)
                        onAdsEnd();
                };
                Advertisement.Show(null, unityadsOptions);
                break;
            case eAdColony:
                this.onAdsEnd = onAdsEnd;
                AdColony.OnVideoFinished += OnAdcolonyEnd;
                AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
                break;
            case eVungle:
                this.onAdsEnd = onAdsEnd;
                Vungle.onAdEndedEvent += OnVungleEnd;
                Vungle.playAd(false, string.Empty);
                break;
        }

        if (Index >= 0 && Index < Count)
        {
            AppData.AdsCount++;

            SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(ADS[Index]);
            TnkAd.Plugin.Instance.actionCompleted("Ads");

            IgaworksManager.Retention("Ads", ADS[Index]);
            IgaworksManager.FirstTimeExperience("Ads", ADS[Index]);

            SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Ads", ADS[Index], AppData.Level.ToString());
            Tapjoy.TrackEvent("Ads", ADS[Index], AppData.AdsCount.ToString(), string.Empty, "Level", AppData.Level, "Rebirth", AppData.Rebirth);
        }
    }

    private void OnAdcolonyEnd(bool ad_shown)
    {
        AdColony.OnVideoFinished -= OnAdcolonyEnd;
        if (ad_shown && onAdsEnd != null)
            onAdsEnd();
    }

    private void OnVungleEnd()
    {
        Vungle.onAdEndedEvent -= OnVungleEnd;
        if (onAdsEnd != null)
            onAdsEnd();
    }

    public void ShowInterstitial(eInterstitialInterval interval)
    {
        if (AppData.Premium)
            return;

        switch (interval)
        {
            case eInterstitialInterval.Time:
                ShowInterstitialByTime();
                break;
            case eInterstitialInterval.Count:
                ShowInterstitialByCount();
                break;
        }
    }

    private void ShowInterstitialByTime()
    {
        // 처음 실행인 경우에는 계속 넘어감.
        if (lastAdTime == 0)
        {
            lastAdTime = TimeManager.CurrentTime;
        }
        else
        {
            if (AppData.Level >= LEVEL_LIMIT && TimeManager.CurrentTime - lastAdTime > AD_INTERVAL)
            {
                switch (interstitialIndex)
                {
                    case iCauly:
                        CaulyPlugin.ShowCaulySquareDisplayAd();
                        break;
                    case iTNK:
                        TnkAd.Plugin.Instance.prepareInterstitialAd("full_ad");
                        TnkAd.Plugin.Instance.showInterstitialAd("full_ad");
                        break;
                }

                lastAdTime = TimeManager.CurrentTime;
            }
        }
    }

    private void ShowInterstitialByCount()
    {
        if (AppData.Level >= LEVEL_LIMIT)
        {
            if (++lastCount == showCount)
            {
                switch (interstitialIndex)
                {
                    case iCauly:
                        CaulyPlugin.ShowCaulySquareDisplayAd();
                        break;
                    case iTNK:
                        TnkAd.Plugin.Instance.prepareInterstitialAd("full_ad");
                        TnkAd.Plugin.Instance.showInterstitialAd("full_ad");
                        break;
                }

                UpdateInterstitialShowCount();
            }
        }
    }

    private void UpdateInterstitialShowCount()
    {
        showCount = 3;
        lastCount = 0;
    }
}
