/*
 * Keeps the first instance as a singleton and signs the local user in to the platform's social
 * service at start. Only after a successful sign-in does it wait for the achievement slots to be
 * filled and then ask the achievements controller to check which to unlock. Achievement progress
 * and leaderboard scores are passed straight to Social, with the caller's callback receiving the
 * result.
 */
using System;
using System.Collections;
using UnityEngine;

public class SocialPlatformController : CustomMonoBehaviour
{
    private static SocialPlatformController instance;

    public static SocialPlatformController Instance => instance;

    private void Awake()
    {
        // A later copy keeps the first instance and is not destroyed, so its Start must also check
        // whether it is the singleton.
        if (instance)
        {
            return;
        }
        instance = this;
    }

    private void Start()
    {
        if (instance != this)
        {
            return;
        }

        // When sign-in fails, nothing is retried and no achievements are checked.
        Social.localUser.Authenticate(isSucceed =>
        {
            if (isSucceed)
            {
                StartCoroutine(CheckUnlockAchievementsCoroutine());
            }
        });
    }

    /// <summary>
    /// CheckUnlockAchievements marks completed goals on the slots, so it waits until the
    /// achievements controller has filled them.
    /// </summary>
    private IEnumerator CheckUnlockAchievementsCoroutine()
    {
        while (!AchievementsController.Instance || AchievementsController.Instance.achievementSlotList.Count == 0)
        {
            yield return null;
        }

        AchievementsController.Instance.CheckUnlockAchievements();
    }

    public void SetAchievement(string achievementId, double progress, Action<bool> callback)
    {
        Social.ReportProgress(achievementId, progress, callback);
    }

    public void PostingScoretoLeaderboard(long score, string leaderboardId, Action<bool> callback)
    {
        Social.ReportScore(score, leaderboardId, callback);
    }
}
