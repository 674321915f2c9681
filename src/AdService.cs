/*
 * Shows rewarded ads through Unity Ads. Init initializes the SDK only on supported platforms,
 * HasAd reports whether the placement is ready, and PlayAd keeps the caller's callback and shows
 * the placement. When the ad closes, handleShowResult passes true to that callback only for a
 * finished view, and false when the ad was skipped or failed.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdService : IAdService, IBaseService
{
    private string gameId = "<UNITY_ADS_GAME_ID>";
    private string placementId = "rewardedVideo";

    private Action<bool> m_playDoneCallback;

    public void Init()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, false);
        }
    }

    public bool HasAd()
    {
        return Advertisement.IsReady(placementId);
    }

    public void PlayAd(Action<bool> onPlayDone)
    {
        m_playDoneCallback = onPlayDone;

        var options = new ShowOptions();
        options.resultCallback = handleShowResult;

        Advertisement.Show(placementId, options);
    }

    void handleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            m_playDoneCallback(true);
        }
        else if (result == ShowResult.Skipped)
        {
            m_playDoneCallback(false);
        }
        else if (result == ShowResult.Failed)
        {
            m_playDoneCallback(false);
        }
    }
}
