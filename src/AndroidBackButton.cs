/*
 * Routes the device Back button (read as the Escape key, and also handled in the Windows and macOS
 * editors) to whatever is on top. Each press closes at most one thing, tried in a fixed order: the
 * TNK interstitial first, then the listed popups, then the current GamePanel view. With nothing
 * open, presses alternate between showing the exit interstitial and opening ExitPopup, using the
 * static TnkExit flag.
 */
using UnityEngine;

/*
 *   Simple class that manages the behaviour of y
 *   our device's Back Button, nothing more really.
 */
public class AndroidBackButton : MonoBehaviour
{
    public static bool TnkExit = false;

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The else-if chain gives priority by position: a popup listed earlier is
                // cancelled first, so reordering changes which one a press closes when several are
                // visible.
                if (TnkAd.Plugin.Instance.isInterstitialAdVisible())
                {
                    TnkAd.Plugin.Instance.onBackPressed();
                }
                else if (RebirthPopup.Instance.Visible)
                    RebirthPopup.Instance.OnBtnCancel();

                else if (FreeChargerPopup.Instance.Visible)
                    FreeChargerPopup.Instance.OnBtnCancel();

                else if (CloudPopup.Instance.Visible)
                    CloudPopup.Instance.OnBtnCancel();

                else if (SharePopup.Instance.Visible)
                    SharePopup.Instance.OnBtnCancel();

                else if (RealGirlPopup.Instance.Visible)
                    RealGirlPopup.Instance.OnBtnCancel();

                else if (NotePopup.Instance.Visible)
                    NotePopup.Instance.OnBtnCancel();

                else if (MessagePopup.Instance.Visible)
                    MessagePopup.Instance.OnBtnCancel();

                else if (AlbumPopup.Instance.Visible)
                    AlbumPopup.Instance.OnBtnCancel();

                else if (ExitPopup.Instance.Visible)
                    ExitPopup.Instance.OnBtnCancel();

                else if (GamePanel.Instance.Current != null && GamePanel.Instance.Current.Visible)
                    GamePanel.Instance.Current.Hide();

                else if (TnkExit == false)
                {
                    // Set before showing the ad, so the next press with nothing open skips this
                    // branch and reaches ExitPopup instead of showing the ad again.
                    TnkExit = true;

                    TnkAd.Plugin.Instance.showInterstitialAd("exit_ad");
                    // Loads the next "exit_ad" right after this one is shown, so it is ready for
                    // the next exit attempt.
                    TnkAd.Plugin.Instance.prepareInterstitialAd("exit_ad", "tnk_event_handler");
                }
                else
                {
                    // Cleared so a later exit attempt shows the exit interstitial again before the
                    // popup.
                    TnkExit = false;
                    ExitPopup.Instance.Show();
                }
            }
        }
    }
}
