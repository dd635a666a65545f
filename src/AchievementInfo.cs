/*
 * Holds one achievement's ID, reported value, coin reward and unlock condition. When the condition
 * holds, it reports the achievement through SocialPlatformController, and the completion callback
 * awards coins, recolors the achievement's slot and drops the entry from the controller's pending
 * list.
 */
using System;

public class AchievementInfo 
{
    public string Achievement { get; private set; }
    public double achievementValue;
    private Func<bool> condition;
    private bool succeed;
    private int coinValue;

    public AchievementInfo(string achievement,double achievementValue ,int awardCoinValue, Func<bool> condition)
    {
        this.Achievement = achievement;
        this.condition = condition;
        this.achievementValue = achievementValue;
        this.coinValue = awardCoinValue;
    }

    public void CheckIfIsUnlocked()
    {
        // The `is object` test guards against a null delegate, so an entry built without a
        // condition is never reported.
        if (condition is object && condition())
        {
            SocialPlatformController.Instance.SetAchievement(Achievement, achievementValue,(isSucceed)=>
            {                
                SoundFxManager.Instance.PlayAchievementUnlocked();
                GamePlayObserver.Instance.Coins.Value += coinValue;
                AchievementsController.Instance.achievementSlotList[Achievement].achievementBackgroundImage.color = AchievementsController.Instance.unlockAchievementImageColor;
                AchievementsController.Instance.achievementList.Remove(this);
            });
        }
    }
}
