/*
 * Forwards UI events to the AdsManager singleton, one call per public method, and keeps no state
 * of its own. Banner, interstitial, rewarded video, screen-specific ad hooks, rate-us and
 * remove-ads pop-ups and in-app purchases are all handled by AdsManager.
 */
using UnityEngine;

public class AdsTestManager : MonoBehaviour 
{
	public void ShowBanner() 
	{
        AdsManager.Instance.ShowAdmobBannerBottom();
    }

    public void ShowAdmobInterstitial()
	{
        // The interstitial call takes AdsManager's own onLoadingInterstitial field by ref, so
        // AdsManager can change that field while it shows the ad.
        AdsManager.Instance.ShowAdmobInterstetials(ref AdsManager.Instance.onLoadingInterstitial);
    }

	public void ShowAdmobRewardBasedVideo()
	{
       // Asks for a rewarded video whose reward is 100 of type Cash.
       AdsManager.Instance.ShowRewardedVideo(RewardType.Cash, 100);
    }

    public void EveryLoadingScreen()
    {
        AdsManager.Instance.OnLoading();
    }

    public void GamePausePanel()
    {
        AdsManager.Instance.OnGamePause();
    }

    public void GameFailPanel()
    {
        AdsManager.Instance.OnGameFail();
    }

    public void GameCompletePanel()
    {
        AdsManager.Instance.OnGameComplete();
    }

    public void MoreGameExitPanel()
    {
        AdsManager.Instance.OnMoreGames();
    }

    public void ExitGamePanel()
    {
        AdsManager.Instance.OnExitScreen();
    }

    public void ReplayButton()
    {
        AdsManager.Instance.OnReplayButton();
    }

    public void HomeButton()
    {
        AdsManager.Instance.OnHomeButton();
    }

    public void SettingsGamePanel()
    {
        AdsManager.Instance.OnSettingsScreen();
    }

    public void PurchaseProduct(string InAppID)
	{
		// The handler is subscribed before the purchase starts, so the purchase result is already
		// being listened for when it arrives.
		AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
        AdsManager.Instance.PurchaseProduct(InAppID);
	}


	/// <summary>
	/// Logs the product ID and does not read _result.
	/// </summary>
	private void Instance_OnItemPurchased (bool _result, string _productID)
	{
		Debug.Log("Purchaed "+_productID);
	}

	public void GetLocalizedPrice(string InAppID)
	{
		Debug.Log(AdsManager.Instance.GetLocalizedPrice(InAppID));
	}        

    public void ShowRateUsPopUp()
    {
        AdsManager.Instance.ShowRateUsPopUp();
    }

    public void ShowRemoveAdsPopUp()
    {
        AdsManager.Instance.ShowRemoveAdsPopUp();
    }

    /// <summary>
    /// Makes the same call as ShowRateUsPopUp, just as ShowRemoveAdsDialog matches
    /// ShowRemoveAdsPopUp.
    /// </summary>
    public void ShowRateUsDialog()
    {
        AdsManager.Instance.ShowRateUsPopUp();
    }

    public void ShowRemoveAdsDialog()
    {
        AdsManager.Instance.ShowRemoveAdsPopUp();
    }

    public void PlayAdcolonyAd(){
    }
}
