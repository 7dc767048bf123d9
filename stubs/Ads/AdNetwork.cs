// Stands in for the mobile ad network SDK behind AdsManager (banner, interstitial and rewarded-video
// ads, and the user's consent to personalized ads). No ad server is reached: banners, interstitials
// and the consent are only written to the log, and a rewarded video answers at once that no ad is
// ready. A test may set another video answer with SetRewardedVideoAnswer; it holds only until the
// world is reset (Host.Reset).
using System;
using UnityEngine;

public static class AdNetwork
{
    public enum VideoResult
    {
        Finished,
        Skipped,
        Failed,
        NotReady
    }

    static VideoResult answer = VideoResult.NotReady;

    static AdNetwork()
    {
        Host.Resetting += () => answer = VideoResult.NotReady;
    }

    /// <summary>Test hook: how rewarded videos end from now on (until the world is reset).</summary>
    public static void SetRewardedVideoAnswer(VideoResult result)
    {
        answer = result;
    }

    public static void ShowRewardedVideo(Action<VideoResult> onResult)
    {
        Debug.Log("AdNetwork: rewarded video " + answer);
        onResult(answer);
    }

    public static void ShowBanner(string position)
    {
        Debug.Log("AdNetwork: banner " + position);
    }

    public static void ShowInterstitial(string placement)
    {
        Debug.Log("AdNetwork: interstitial " + placement);
    }

    public static void SetConsent(bool personalizedAds)
    {
        Debug.Log("AdNetwork: personalized ads " + (personalizedAds ? "allowed" : "refused"));
    }
}
