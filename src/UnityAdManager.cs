/*
 * Wraps two Unity Ads placements, interstitial and rewarded, behind a static first-instance
 * accessor. Awake registers the instance and uses UniRx to poll each placement's readiness every
 * frame, invoking the matching ready action. Showing an interstitial raises a playing flag and
 * freezes Time.timeScale until the ad stops showing. Result callbacks clear that flag or fire the
 * reward and handled actions, so callers should assign the Action properties before showing ads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UniRx;

public class UnityAdManager : CustomMonoBehaviour
{
    [SerializeField]
    private string interstitialPlacementID;

    [SerializeField]
    private string rewardedAdPlacementID;

    private ShowOptions interstitialShowOptions = new ShowOptions();
    private ShowOptions rewardedShowOptions = new ShowOptions();

    private static UnityAdManager instance;

    public System.Action InterstitialAdReadyAction { get; set; }
    public System.Action RewardedAdHandledAction { get; set; }
    public System.Action RewardedAdRewardedAction { get; set; }
    public System.Action RewardedAdReadyAction { get; set; }

    public bool IsInterstitialAdReady => Advertisement.IsReady(interstitialPlacementID);

    public bool IsRewardedAdReady => Advertisement.IsReady(rewardedAdPlacementID);

    public bool IsInterstitialAdPlaying { get; private set; }

    public static UnityAdManager Instance => instance;

    /// <summary>Performs any initialization on instance load.</summary>
    private void Awake()
    {
        // A later component returns here, leaving the static instance and its subscriptions
        // unchanged.
        if (instance)
        {
            return;
        }

        instance = this;

        // ObserveEveryValueChanged emits the first observed value and then every change in either
        // direction, so the ready action also runs when readiness turns false.
        this.ObserveEveryValueChanged(x => x.IsInterstitialAdReady == true).Subscribe(_ =>
        {
            if (InterstitialAdReadyAction != null)
            {
                InterstitialAdReadyAction();
            }
        });

        this.ObserveEveryValueChanged(x => x.IsRewardedAdReady == true).Subscribe(_ =>
        {
            if (RewardedAdReadyAction != null)
            {
                RewardedAdReadyAction();
            }
        });
    }

    /// <summary>Displays an interstitial ad on the screen.</summary>
    public void ShowInterstitialAd()
    {
        // The lambda passes the configured placement ID, so the handler's ID check matches for
        // this call.
        interstitialShowOptions.resultCallback = showResult => InterstitialAdHandler(interstitialPlacementID, showResult);
        IsInterstitialAdPlaying = true;
        Advertisement.Show(interstitialPlacementID, interstitialShowOptions);
        StartCoroutine(WaitForAdCoroutine());
    }

    /// <summary>Displays a rewarded ad on the screen.</summary>
    public void ShowRewardedAd()
    {
        rewardedShowOptions.resultCallback = showResult => RewardedAdHandler(rewardedAdPlacementID, showResult);
        // Rewarded ads only clear the interstitial flag and do not pause game time.
        IsInterstitialAdPlaying = false;
        Advertisement.Show(rewardedAdPlacementID, rewardedShowOptions);
    }

    /// <summary>Handles the interstitial ad result.</summary>
    private void InterstitialAdHandler(string placementID, ShowResult result)
    {
        if (placementID == interstitialPlacementID)
        {
            IsInterstitialAdPlaying = false;
        }
    }
    /// <summary>Handles the rewarded ad result.</summary>
    private void RewardedAdHandler(string placementID, ShowResult result)
    {
        if (placementID == rewardedAdPlacementID)
        {
            // Only a full view grants the reward. Every result, skipped or failed too, is handled.
            if (result == ShowResult.Finished)
            {
                if (RewardedAdRewardedAction != null)
                {
                    RewardedAdRewardedAction();
                }
            }

            if (RewardedAdHandledAction != null)
            {
                RewardedAdHandledAction();
            }
        }
    }

    /// <summary>Pauses the game while the ad is playing.</summary>
    private IEnumerator WaitForAdCoroutine()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0;
        // Frame-based yields keep resuming even at timeScale 0, so the loop can still poll.
        yield return null;

        while (Advertisement.isShowing)
        {
            yield return null;
        }

        // The saved scale is restored rather than 1, so a game at 0.5 before the ad returns to
        // 0.5.
        Time.timeScale = currentTimeScale;
    }
}
