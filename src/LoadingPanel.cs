/*
 * Shows a loading screen that IntroPanel activates and that survives the scene change. It animates
 * its dots, then waits until the asset bundle is loaded. It then loads the main scene in the
 * background but holds activation. Activation happens when a Google Play connection result
 * arrives, or at once when there is no network.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel Instance { get; private set; }

    public Text txtRate;
    public Text txtLoading;

    private AsyncOperation async;

    private void Awake()
    {
        Instance = this;
        // Starts inactive, so Start and its coroutines run only once IntroPanel activates the
        // object.
        gameObject.SetActive(false);
    }

    private void Start()
    {
        DontDestroyOnLoad(this);
        StartCoroutine(AnimShow());
        StartCoroutine(AnimLoading());
    }

    private IEnumerator AnimShow()
    {
        string dots = "...";
        int count = 0;
        while (true)
        {
            txtLoading.text = string.Format("Loading{0}", dots.Substring(0, count));
            // The count cycles 0 to 3, so the text goes "Loading", "Loading.", "Loading..",
            // "Loading..." and repeats.
            count = (count + 1) % 4;
            yield return new WaitForSeconds(0.2f);
        }
    }

    private IEnumerator AnimLoading()
    {
        while(!IntroPanel.Instance.IsAssetLoaded)
        {
            yield return new WaitForSeconds(0.5f);
        }
        async = Application.LoadLevelAsync("Main");
        async.allowSceneActivation = false;

        // While activation is held the reported progress stops at 0.9, so the loop ends there and
        // the text is fixed at 99%.
        while (async.progress < 0.9f)
        {
            txtRate.text = async.progress.ToString("0%");
            yield return new WaitForEndOfFrame();
        }
        txtRate.text = "99%";
        
        // Any connection result, success or failure, lets the scene activate.
        GooglePlayConnection.ActionConnectionResultReceived += (result) =>
        {
            async.allowSceneActivation = true;
            txtRate.text = "100%";
        };
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            async.allowSceneActivation = true;
        }
        else
        {
            SA_Singleton<GooglePlayConnection>.instance.connect();
        }
    }
}
