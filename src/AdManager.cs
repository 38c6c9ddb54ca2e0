using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Ads over Unity Ads: a banner, skippable videos (interstitials) and rewarded videos. Once
/// disabledAds is set no banner or skippable video is shown; rewarded videos stay, since the
/// player asks for them.
/// </summary>
public static class AdManager
{
    public const string gameId = "0000000";
    public const string bannerPlacementId = "banner";
    public const string videoPlacementId = "video";
    public const string rewardedVideoPlacementId = "rewardedVideo";

    /// <summary>
    /// ShowScheduledAd shows a skippable video on every scheduledAdFrequency-th call.
    /// </summary>
    public static int scheduledAdFrequency = 3;

    public static bool disabledAds;
    public static bool bannerShown { get; private set; }

    private static int scheduledAdCount;

    private static void Init()
    {
        if (!Advertisement.isInitialized)
            Advertisement.Initialize(gameId, true);
    }

    public static void LoadOrShowBanner()
    {
        if (disabledAds)
            return;

        Init();
        Advertisement.Banner.Show(bannerPlacementId);
        bannerShown = true;
        Debug.Log("Ads: banner shown");
    }

    public static void HideOrDestroyBanner()
    {
        if (!bannerShown)
            return;

        Advertisement.Banner.Hide(true);
        bannerShown = false;
        Debug.Log("Ads: banner hidden");
    }

    /// <summary>
    /// Unity Ads loads its videos itself; this only makes sure the service is started.
    /// </summary>
    public static void LoadIntestitial()
    {
        if (disabledAds)
            return;

        Init();
        Debug.Log("Ads: interstitial load");
    }

    public static void ShowScheduledAd()
    {
        if (disabledAds)
            return;

        scheduledAdCount++;
        if (scheduledAdCount % scheduledAdFrequency == 0)
            ShowSkippableVideo();
    }

    public static void ShowSkippableVideo()
    {
        if (disabledAds)
            return;

        Init();
        if (!Advertisement.IsReady(videoPlacementId))
            return;

        Debug.Log("Ads: skippable video shown");
        Advertisement.Show(videoPlacementId, new ShowOptions
        {
            resultCallback = result => Debug.Log("Ads: skippable video " + result)
        });
    }

    /// <summary>
    /// callback gets true only when the video was watched to the end.
    /// </summary>
    public static void ShowRewardedVideo(Action<bool> callback)
    {
        Init();
        if (!Advertisement.IsReady(rewardedVideoPlacementId))
        {
            Debug.Log("Ads: rewarded video not ready");
            if (callback != null)
                callback(false);
            return;
        }

        Debug.Log("Ads: rewarded video shown");
        Advertisement.Show(rewardedVideoPlacementId, new ShowOptions
        {
            resultCallback = result =>
            {
                Debug.Log("Ads: rewarded video " + result);
                if (callback != null)
                    callback(result == ShowResult.Finished);
            }
        });
    }
}
