/*
 * Runs the end-of-round score screen. On enable it raises the stored high score if this round beat
 * it, saves and posts that score, shows this round's results and the character portrait, and hooks
 * the rewarded-ad events. Those hooks are removed again on disable. A watched rewarded ad lets the
 * player add the session's coins to themselves once per round. Back and Play Again move the
 * session coins into the total coins and save.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using TMPro;
using Rewired.ComponentControls;
using UniRx;

public class ScoreMenuController : MenuBase
{
    [Space]
    [SerializeField]
    private PortraitContainerController portraitContainerController;

    [SerializeField]
    private TextMeshProUGUI yourScoreText;

    [SerializeField]
    private TextMeshProUGUI bestScoreText;

    [SerializeField]
    private TextMeshProUGUI coinText;

    [SerializeField]
    private TextMeshProUGUI rewardedAdsButtonCoinText;

    [SerializeField]
    private TouchButton rewardBasedAdButton;

    /// <summary>
    /// Cleared only by Back and Play Again, so one reward per round survives the screen being
    /// disabled and re-enabled.
    /// </summary>
    private bool isRewardInCurrentLevelEarned;

    public ScoreMenuController()
    {
        Menu = Menu.Score;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The score is cast to int before comparing. For example, with a high score of 120, a
        // score of 95.7 keeps 120, and a score of 130.2 stores 130.
        GamePlayObserver.Instance.HighScore.Value = Mathf.Max(GamePlayObserver.Instance.HighScore.Value, (int) GamePlayObserver.Instance.Score.Value);

        // The cloud save happens only when the local social user has a non-empty id.
        if( !string.IsNullOrEmpty(Social.localUser.id) )
        { 
            CloudController.Instance.SavedGameData(GamePlayObserver.Instance.HighScore.Value.ToString());
        }

        // The high score goes to the leaderboard; the result callback is ignored.
        SocialPlatformController.Instance.PostingScoretoLeaderboard(GamePlayObserver.Instance.HighScore.Value, 
            LeaderboardController.Instance.leaderboardId, (bool success) =>{});

        FacebookController.Instance.PostScore(GamePlayObserver.Instance.HighScore.Value);

        // Scans the returned scores for the local user's entry and stores its rank. It stops at
        // the first match and leaves the rank unchanged if there is none.
        LeaderboardController.Instance.RequestCallbackCurrentUserRank((scores) => {
          	foreach (IScore score in scores)
          	{
              if (Social.localUser.id == score.userID)
              {  
                LeaderboardController.Instance.currentUserRank = score.rank;
                break;
              }
            }
        });

        yourScoreText.text = ((int) GamePlayObserver.Instance.Score.Value).ToString();
        bestScoreText.text = GamePlayObserver.Instance.HighScore.Value.ToString();
        // The coin text follows the session coins until this object is disabled, so a reward added
        // later still appears on screen.
        GamePlayObserver.Instance.CoinsCollectedInSession
                .TakeUntilDisable(gameObject)
                .SubscribeToText(coinText);

        portraitContainerController.ActivatePortrait(GameManager.Instance.PlayerInfo.PlayerController.playableCharacter);
        portraitContainerController.ActivePortrait.SkeletonGraphic.Skeleton.SetSkin(GameManager.Instance.PlayerInfo.PlayerController.PlayerSkinController.Skin);
        // All three conditions must hold: no reward earned yet this round, an ad ready, and at
        // least one coin collected. A round with zero coins never offers the ad.
        rewardBasedAdButton.interactable = !isRewardInCurrentLevelEarned && UnityAdManager.Instance.IsRewardedAdReady && GamePlayObserver.Instance.CoinsCollectedInSession.Value > 0;
        // These handlers are added on every enable and removed in OnDisable. The pairing keeps
        // them from piling up as the screen reopens.
        UnityAdManager.Instance.RewardedAdReadyAction += OnRewardBasedVideoAdLoaded;
        UnityAdManager.Instance.RewardedAdRewardedAction += OnRewardBasedVideoAdRewarded;
    }

    private void OnDisable()
    {
        UnityAdManager.Instance.RewardedAdReadyAction -= OnRewardBasedVideoAdLoaded;
        UnityAdManager.Instance.RewardedAdRewardedAction  -= OnRewardBasedVideoAdRewarded;
    }

    private void OnRewardBasedVideoAdLoaded()
    {
        // Readiness is not checked again because this runs when an ad reports itself ready.
        rewardBasedAdButton.interactable = !isRewardInCurrentLevelEarned && GamePlayObserver.Instance.CoinsCollectedInSession.Value > 0;
    }

    private void OnRewardBasedVideoAdRewarded()
    {
        // Set right away, before the coins are added, so a later ready event cannot re-enable the
        // button during this round.
        isRewardInCurrentLevelEarned = true;
        // The reward is read before the dialog opens. For example, with 40 session coins the
        // dialog callback adds 40, giving 80, and Back or Play Again then adds 80 to the total
        // coins.
        var reward = GamePlayObserver.Instance.CoinsCollectedInSession.Value;
        
        var prompt = I2.Loc.ScriptLocalization.UI_ScoreMenu.RewardPrompt;
        
        // The localized prompt's {[coins]} token is replaced with the reward amount.
        prompt = prompt.Replace("{[coins]}", reward.ToString());
        
        PromptDialogController.Instance.Show(prompt, DialogType.Information, null, null, () =>
        {
            GamePlayObserver.Instance.CoinsCollectedInSession.Value += reward;
        });
    }

    public void OnBackButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        isRewardInCurrentLevelEarned = false;
        // The session coins are added to the total before saving, so any reward added by the
        // dialog is included in what gets saved.
        GamePlayObserver.Instance.Coins.Value += GamePlayObserver.Instance.CoinsCollectedInSession.Value;
        SaveManager.SaveGamePlayData();
        GameManager.Instance.GoToMainMenu(true);
    }

    public void OnPlayAgainButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        GamePlayObserver.Instance.Coins.Value += GamePlayObserver.Instance.CoinsCollectedInSession.Value;
        isRewardInCurrentLevelEarned = false;
        
        SaveManager.SaveGamePlayData();

            Observable.FromCoroutine(_ =>
                        FadeScreenEffectController.Instance.FadeOutScreenCoroutine())
                    .Subscribe(_ =>
                    {
                        MenuManager.Instance.ActivateMenu(Menu.None);
                        GameManager.Instance.NewGame();
                    });
    }

    public void OnShopButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        MenuManager.Instance.ActivateMenu(Menu.Shop);
    }

    public void OnLeaderboardButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        MenuManager.Instance.ActivateMenu(Menu.Leaderboard);
    }

     public void OnAchievementButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        MenuManager.Instance.ActivateMenu(Menu.Achievements);
    }

    public void OnRewardedAdButtonTapped()
    {
        // While an interstitial ad is playing the tap does nothing. Otherwise the button is
        // disabled first, so repeated taps cannot request more than one ad.
        if (!UnityAdManager.Instance.IsInterstitialAdPlaying)
        {
            rewardBasedAdButton.interactable = false;
            UnityAdManager.Instance.ShowRewardedAd();
        }
    }
}
