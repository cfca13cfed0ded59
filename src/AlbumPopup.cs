/*
 * Shows a grid of album items filtered by a row of toggles. Start labels the toggles with
 * localized text. The first Show collects the grid's items and applies the active toggle. Each
 * Show then refreshes every item, opens the popup and requests an interstitial ad. OnBtnToggle
 * reads the toggle array that Start fills, so Show must not run before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbumPopup : BasePopup {
    public static AlbumPopup Instance { get; private set; }

    public Transform tmGrid;
    public ToggleGroup toggleGroup;
    private UIAlbumItem[] items;
    private bool init;

    private Toggle[] toggles;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void Start()
    {
        toggles = toggleGroup.GetComponentsInChildren<Toggle>(true);
        for (int i = 0; i < toggles.Length; i++)
        {
            // Label keys use two-digit indices, so toggle 3 reads real_name_03.
            toggles[i].GetComponentInChildren<Text>().text = GoogleDocsLocalization.Instance.Get(string.Format("real_name_{0:00}", i));
        }

        base.Start();
    }

    private void Init() {
        if (!init) {
            init = true;
            items = tmGrid.GetComponentsInChildren<UIAlbumItem>(true);
            // This runs inside the one-time guard and after items is filled, because OnBtnToggle
            // indexes into items.
            OnBtnToggle(true);
        }
    }
    
    public override void Show ()
    {
        Init ();
        for (int i = 0, n = items.Length; i < n; i++) {
            items [i].Show ();
        }
        base.Show ();
        AdsManager.Instance.ShowInterstitial(AdsManager.eInterstitialInterval.Count);
    }

    public void OnBtnToggle(bool value) {
        // Only the first four toggles are checked, and the first one that is on picks group i. Its
        // entries fill items from index 0 and every remaining item is hidden, so the grid needs at
        // least as many items as that group has entries. The value argument is not read.
        for (int i = 0; i < 4; i++) {
            if (toggles[i].isOn) {
                for (int j = 0; j < RealGirlData.Group[i].Count; j++) {
                    items[j].Init(RealGirlData.Group[i][j].Index);
                    items[j].Show();
                    items[j].gameObject.SetActive(true);
                }
                for (int j = RealGirlData.Group[i].Count;j < items.Length; j++)
                    items[j].gameObject.SetActive(false);

                break;
            }
        }
    }
}
