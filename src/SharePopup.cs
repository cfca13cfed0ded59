/*
 * Popup that previews an image. On OK it opens the Android share intent with the localized title,
 * the stored description and the market URL, then counts the share and reports it. Show must run
 * first, since it stores the texture, description and place that OnBtnOK reads; place serves only
 * as an analytics label.
 */
using UnityEngine.UI;
using UnityEngine;

public class SharePopup : BasePopup {
    public static SharePopup Instance { get; private set; }

    public RawImage image;

    private Texture2D tex;

    private string desc;

    public enum ePlace {
        Main,
        Rebirth,
        Real
    }

    private ePlace place;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void Show(Texture2D texture, string desc, ePlace place) {
        Show();

        image.texture = texture;
        tex = texture;
        this.desc = desc;
        this.place = place;
    }

    /// <summary>
    /// This override does not call the base handler, so it neither closes the popup nor raises
    /// OnOK.
    /// </summary>
    public override void OnBtnOK() {
        AndroidSocialGate.StartShareIntent(
            GoogleDocsLocalization.Instance.Get("title"),
            string.Format("[{0}]\n{1}\n{2}", GoogleDocsLocalization.Instance.Get("title"), desc, AppData.MarketURL),
            tex,
            string.Empty);
        
        AppData.Share++;
        // Quest 13 is checked against the updated share count, and the quest badge is switched on
        // when CheckNew returns true.
        if (QuestPanel.Instance.CheckNew(13, AppData.Share))
        {
            GamePanel.Instance.imgQuestNew.SetActive(true);
        }
        TnkAd.Plugin.Instance.actionCompleted("Share");

        IgaworksManager.FirstTimeExperience("Share", "Share");
        IgaworksManager.Retention("Share", "Share");
        SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Share", "Share", AppData.Level.ToString());
        TapjoyUnity.Tapjoy.TrackEvent("Share", "Share", place.ToString(), string.Empty,
            "Level", (long)AppData.Level,
            "Count", (long)AppData.Share,
            "PlayTime", UserDataManager.PlayTime);
    }
}
