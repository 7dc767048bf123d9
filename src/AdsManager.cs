using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's wrapper over ads, in-app billing and analytics, kept for the whole run. Its popups are
/// DialogBoxes shown under CanvasObj; purchases and rewarded videos answer through OnItemPurchased and
/// OnRewardedVideoCallBack.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    /// <summary>The canvas the popups are shown under (kept with this object).</summary>
    public GameObject CanvasObj;
    [SerializeField] private DialogBox dialogBoxPrefab;

    /// <summary>(paid, sku) of each purchase started with PurchaseProduct.</summary>
    public event Action<bool, string> OnItemPurchased;
    /// <summary>(result, reward type, reward value) of each ShowRewardedVideo.</summary>
    public event Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

    /// <summary>Set once the loading screen's interstitial was shown.</summary>
    public bool onLoadingInterstitial;

    private void Awake()
    {
        // A scene loaded again brings its own copy; the one kept from before stays.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // First run: ask the age, then the consent to personalized ads (DialogBox's AgePopUp and Consent).
        if (!PlayerPrefs.HasKey("Consent"))
        {
            ShowPopUp("AgePopUp", "Age", "Yes", "No", "Are you under 16 years old?", null);
        }
    }

    /// <summary>Set by the remove_ads purchase (DialogBox); banners and interstitials stop.</summary>
    private bool IsAdsRemoved
    {
        get
        {
            return PlayerPrefs.GetString("RemoveAds", "false") == "true";
        }
    }

    #region In-App
    public void PurchaseProduct(string sku)
    {
        InAppBilling.Purchase(sku, (paid, productID) =>
        {
            if (OnItemPurchased != null)
            {
                OnItemPurchased(paid, productID);
            }
        });
    }

    public string GetLocalizedPrice(string sku)
    {
        return InAppBilling.GetLocalizedPrice(sku);
    }
    #endregion

    #region Ads
    /// <summary>
    /// A finished video grants a Cash reward here; other rewards are granted by the callback's
    /// subscribers.
    /// </summary>
    public void ShowRewardedVideo(RewardType rewardType, int valueOfReward)
    {
        AdNetwork.ShowRewardedVideo(videoResult =>
        {
            RewardVideoResults result = RewardVideoResults.Unknown;
            switch (videoResult)
            {
                case AdNetwork.VideoResult.Finished: result = RewardVideoResults.Success; break;
                case AdNetwork.VideoResult.Skipped: result = RewardVideoResults.Cancelled; break;
                case AdNetwork.VideoResult.Failed: result = RewardVideoResults.Failed; break;
                case AdNetwork.VideoResult.NotReady: result = RewardVideoResults.NotReady; break;
            }
            if (result == RewardVideoResults.Success && rewardType == RewardType.Cash)
            {
                Generic.Instance.Cash = valueOfReward;
            }
            if (OnRewardedVideoCallBack != null)
            {
                OnRewardedVideoCallBack(result, rewardType, valueOfReward);
            }
        });
    }

    public void ShowAdmobBannerBottom()
    {
        if (!IsAdsRemoved)
        {
            AdNetwork.ShowBanner("Bottom");
        }
    }

    /// <summary>Shows an interstitial and marks the flag passed as shown.</summary>
    public void ShowAdmobInterstetials(ref bool isShown)
    {
        ShowInterstitial("Interstitial");
        isShown = true;
    }

    private void ShowInterstitial(string placement)
    {
        if (!IsAdsRemoved)
        {
            AdNetwork.ShowInterstitial(placement);
        }
    }

    public void OnLoading()
    {
        ShowAdmobInterstetials(ref onLoadingInterstitial);
    }

    public void OnGamePause() { ShowInterstitial("GamePause"); }
    public void OnGameFail() { ShowInterstitial("GameFail"); }
    public void OnGameComplete() { ShowInterstitial("GameComplete"); }
    public void OnMoreGames() { ShowInterstitial("MoreGames"); }
    public void OnExitScreen() { ShowInterstitial("ExitScreen"); }
    public void OnReplayButton() { ShowInterstitial("ReplayButton"); }
    public void OnHomeButton() { ShowInterstitial("HomeButton"); }
    public void OnSettingsScreen() { ShowInterstitial("SettingsScreen"); }
    #endregion

    #region Analytics
    public void SetEvent(string eventName)
    {
        Debug.Log("Analytics: " + eventName);
    }

    public void SetEventWithParam(string category, string action, int value)
    {
        Debug.Log("Analytics: " + category + " / " + action + " / " + value);
    }

    public void CustomEvent(int missionNo, string eventName)
    {
        Debug.Log("Analytics: mission " + missionNo + " " + eventName);
    }

    public void SetLevelFailedProblem(int missionNo, string problem)
    {
        Debug.Log("Analytics: mission " + missionNo + " failed: " + problem);
    }

    public void SetLevelEndEvent(int missionNo)
    {
        Debug.Log("Analytics: mission " + missionNo + " end");
    }

    public void SetBattleRoyalEvent(string result)
    {
        Debug.Log("Analytics: battle royal " + result);
    }

    public void SetRemoveAdsAction(int missionNo, string answer)
    {
        Debug.Log("Analytics: mission " + missionNo + " remove ads " + answer);
    }

    /// <summary>Stores the answer of the age / consent popups and hands it to the ad network.</summary>
    public void SetConsent(bool isConsent)
    {
        PlayerPrefs.SetInt("Consent", isConsent ? 1 : 0);
        AdNetwork.SetConsent(isConsent);
        Debug.Log("Analytics: consent " + isConsent);
    }
    #endregion

    #region PopUps
    /// <summary>
    /// Shows a DialogBox under CanvasObj; its name picks what its buttons do. An empty negative
    /// text shows the one-button box.
    /// </summary>
    public void ShowPopUp(string popUpName, string heading, string positiveButtonText, string negativeButtonText, string instruction, Sprite image)
    {
        DialogBox popUp = Instantiate(dialogBoxPrefab, CanvasObj.transform);
        if (string.IsNullOrEmpty(negativeButtonText))
        {
            popUp.SetPopUpDetails(popUpName, heading, positiveButtonText, instruction, image);
        }
        else
        {
            popUp.SetPopUpDetails(popUpName, heading, positiveButtonText, negativeButtonText, instruction, image, string.Empty);
        }
    }

    /// <summary>Shown until the player has tapped Rate once (DialogBox stores RateUsClicked).</summary>
    public void ShowRateUsPopUp()
    {
        if (PlayerPrefs.GetString("RateUsClicked", "false") != "true")
        {
            ShowPopUp("RateUsPopUp", "Rate Us", "Rate", "Later", "Enjoying the game? Please take a moment to rate it.", null);
        }
    }

    public void ShowRemoveAdsPopUp()
    {
        if (!IsAdsRemoved)
        {
            ShowPopUp("RemoveAdsPopUp", "Remove Ads", "Yes", "No", "Play without any ads.", null);
        }
    }

    public void ShowConsentPopup()
    {
        ShowPopUp("Consent", "Personalized Ads", "Yes", "No", "Can we use your data to show you ads that suit you better?", null);
    }
    #endregion

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
