/*
 * Checks what happens at the end of a run and what is kept afterwards. This covers the score menu,
 * the high score posted to the leaderboard, friends scores and the cloud save file, the rewarded
 * ad that doubles the session's coins, the pause menu, and progress reloaded after Boot or
 * Restart. Die and ToScoreMenu chain the host commands that reach the game-over dialog and then
 * the score menu. Between them they set score and coins on the observer, so the menu shows chosen
 * values. Boot acts as a kill with no quit, so only what a button saved comes back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ScorePauseSaveTests : GameTest
{
    static GamePlayObserver Observer => GamePlayObserver.Instance;

    /// <summary>
    /// The button counts as on only when its dump line ends right after the Earn label; a
    /// non-interactable button carries a suffix on the same line.
    /// </summary>
    bool RewardButtonOn => Screen.Contains("[RewardedAdButton] Earn\n");

    // Loses the last life of the running game; the game-over dialog shows after the slowdown and the interstitial.
    void Die(float wait = 6)
    {
        // With a single life left, this one hit ends the run.
        Player.PlayerLivesController.Lives.Value = 1;
        Player.OnHit();
        // The default six seconds covers the slowdown and the interstitial; one test passes a
        // shorter wait so it stays inside the interstitial.
        Run("wait " + wait);
    }

    // Plays a run to the score menu with this score and these session coins.
    void ToScoreMenu(double score, int coins, bool play = true)
    {
        // Passing play as false lets the caller start the run itself, for example to change ad
        // readiness first.
        if (play) Run("tap PlayButton", "wait 8");
        Die();
        // Score and coins are set after death but before GiveUp, so the score menu shows these
        // values.
        Observer.Score.Value = score;
        Observer.CoinsCollectedInSession.Value = coins;
        Run("tap GiveUpButton", "wait 1");
    }

    long BoardScore()
    {
        // best stays -1 if the callback never runs; Single fails unless exactly one entry belongs
        // to the local user.
        long best = -1;
        Social.LoadScores("HighScores", s => best = s.Single(x => x.userID == Social.localUser.id).value);
        return best;
    }

    [Fact]
    public void ScoreMenuShowsTheRunPostsTheBestDoublesCoinsByAdAndBackBanksThem()
    {
        ToScoreMenu(1234.7, 30);
        var screen = Screen;
        Assert.Contains("ScoreMenu", screen);
        // The score is shown truncated, so 1234.7 reads as 1234.
        Assert.Contains("YourScoreText: 1234\n", screen);
        Assert.Contains("BestScoreText: 1234\n", screen);
        Assert.Contains("CoinText: 30\n", screen);
        Assert.Equal(1234, BoardScore());
        Assert.Equal(1234, Services.FriendsScores.Load().Single().Score);
        // The cloud save holds the high score as plain text.
        Assert.Equal("1234", File.ReadAllText(Path.Combine(DataDir, "CloudSave.txt")));

        Assert.True(RewardButtonOn);
        Run("tap RewardedAdButton", "wait 3");
        // The reward equals the session's 30 coins; the menu's count rises to 60 only after OK.
        Assert.Contains("MessageText: You earned 30 extra coins!", Screen);
        Assert.Contains("CoinText: 30\n", Screen);
        Run("tap OkButton", "wait 0.5");
        Assert.Contains("CoinText: 60\n", Screen);
        // Only one reward is allowed per run, so the button is off once it has been used.
        Assert.False(RewardButtonOn);

        int coins = Observer.Coins.Value;
        Run("tap BackButton", "wait 3");
        Assert.Contains("HighScoreText: 1234\n", Screen);
        Assert.DoesNotContain("ScoreMenu", Screen);
        // Back banks the session coins plus the reward, 30 + 30.
        Assert.Equal(coins + 60, Observer.Coins.Value);
        Boot(); // no quit: only what Back saved comes back
        Assert.Equal(coins + 60, Observer.Coins.Value);
        Assert.Equal(1234, Observer.HighScore.Value);
    }

    [Fact]
    public void ALowerScoreDoesNotLowerTheHighScoreAnywhere()
    {
        // A higher best is stored first; the lower run must not replace it on the board, in
        // friends scores or in the cloud file.
        Observer.HighScore.Value = 5000;
        ToScoreMenu(100.9, 0);
        Assert.Contains("YourScoreText: 100\n", Screen);
        Assert.Contains("BestScoreText: 5000\n", Screen);
        Assert.Equal(5000, BoardScore());
        Assert.Equal(5000, Services.FriendsScores.Load().Single().Score);
        Assert.Equal("5000", File.ReadAllText(Path.Combine(DataDir, "CloudSave.txt")));
        Run("tap BackButton", "wait 3");
        Assert.Contains("HighScoreText: 5000\n", Screen);
    }

    [Fact]
    public void RewardButtonNeedsCoinsAReadyAdAndNoRewardYetThisRun()
    {
        try
        {
            ToScoreMenu(50, 0);
            Assert.False(RewardButtonOn);
            // Readiness is toggled off and on with frames in between, so the menu gets a chance to
            // re-check; the button must stay off with no session coins.
            Advertisement.ready = false; Run("wait 0.5"); Advertisement.ready = true; Run("wait 0.5");
            Assert.False(RewardButtonOn);
            Run("tap BackButton", "wait 3");

            Run("tap PlayButton", "wait 8");
            // The ad is made unready before dying, so the button starts off and must turn on once
            // the ad becomes ready.
            Advertisement.ready = false;
            ToScoreMenu(50, 10, play: false);
            Assert.False(RewardButtonOn);
            Advertisement.ready = true;
            Run("wait 0.5");
            Assert.True(RewardButtonOn);
            Run("tap RewardedAdButton", "wait 3", "tap OkButton", "wait 0.5");
            // The 10 session coins are doubled to 20.
            Assert.Contains("CoinText: 20\n", Screen);
            Advertisement.ready = false; Run("wait 0.5"); Advertisement.ready = true; Run("wait 0.5");
            Assert.False(RewardButtonOn);
            // Run returns the host's output, which reports the refused tap; the wait after it
            // confirms no reward arrives.
            Assert.Contains("RewardedAdButton is not interactable", Run("tap RewardedAdButton"));
            Run("wait 3");
            Assert.Contains("CoinText: 20\n", Screen);
        }
        finally { Advertisement.ready = true; }
    }

    [Fact]
    public void RewardedAdWaitsWhileTheInterstitialPlaysWithTimeStopped()
    {
        Run("tap PlayButton", "wait 8");
        Observer.CoinsCollectedInSession.Value = 10;
        // A 3.3 s wait ends while the interstitial is playing, so time is still paused.
        Die(3.3f);
        Assert.Contains("time: paused", Screen);
        int handled = 0;
        UnityAdManager.Instance.RewardedAdHandledAction = () => handled++;
        // A tap on the reward during the interstitial must not run the ad; the button stays on and
        // the handled counter stays 0.
        Run("tap GiveUpButton", "wait 0.2", "tap RewardedAdButton", "wait 0.2");
        Assert.True(RewardButtonOn);
        Assert.Equal(0, handled);
        Run("wait 2");
        // Once the interstitial ends, time scale is back to 1 and the reward can be used.
        Assert.Equal(1f, Time.timeScale);
        Run("tap RewardedAdButton", "wait 2.5", "tap OkButton", "wait 0.5");
        Assert.Contains("CoinText: 20\n", Screen);
        Assert.Equal(1, handled);
    }

    [Fact]
    public void PlayAgainBanksTheCoinsSavesAndStartsARunThatMayEarnTheRewardAgain()
    {
        ToScoreMenu(80, 25);
        // The 25 session coins are doubled to 50 by the reward.
        Run("tap RewardedAdButton", "wait 3", "tap OkButton", "wait 0.5");
        int coins = Observer.Coins.Value;
        Run("tap PlayAgainButton", "wait 8");
        Assert.Equal(GameState.InGame, GameManager.Instance.CurrentGameState.Value);
        Assert.DoesNotContain("ScoreMenu", Screen);
        Assert.Contains("CoinsText: 0\n", Screen);
        // Play Again banks all 50 before starting the new run, and the HUD's session coins start
        // again from 0.
        Assert.Equal(coins + 50, Observer.Coins.Value);

        ToScoreMenu(90, 5, play: false);
        // The new run may earn the reward again.
        Assert.True(RewardButtonOn);
        Boot(); // no quit: only what Play Again saved comes back
        Assert.Equal(coins + 50, Observer.Coins.Value);
    }

    [Theory]
    [InlineData("ShopButton", "ShopMenu")]
    [InlineData("LeaderboardButton", "LeaderboardMenu")]
    [InlineData("AchievementsButton", "AchievementsMenu")]
    public void ScoreMenuOpensItsMenus(string button, string menu)
    {
        ToScoreMenu(10, 0);
        Run("tap " + button, "wait 1");
        // The screen dump begins with the name of the menu in front, so StartsWith checks which
        // menu is showing.
        Assert.StartsWith(menu + "\n", Screen);
        Assert.DoesNotContain("ScoreMenu", Screen);
        Run("tap BackButton", "wait 1");
        Assert.StartsWith("ScoreMenu\n", Screen);
    }

    [Fact]
    public void PauseStopsTimeAndTheInGameMenuResumesOpensOptionsOrLeaves()
    {
        Run("tap PlayButton", "wait 8", "tap PauseButton", "wait 0.5");
        Assert.StartsWith("InGameMenu\n", Screen);
        // Time scale zero keeps the score frozen through a second of waiting.
        Assert.Equal(0f, Time.timeScale);
        double score = Observer.Score.Value;
        Run("wait 1");
        Assert.Equal(score, Observer.Score.Value);

        Run("tap OptionsButton", "wait 0.5");
        Assert.StartsWith("OptionsMenu\n", Screen);
        Run("tap BackButton", "wait 0.5");
        Assert.StartsWith("InGameMenu\n", Screen);
        Run("tap ContinueButton", "wait 1");
        Assert.DoesNotContain("InGameMenu", Screen);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Observer.Score.Value > score);

        // Back from the in-game menu resumes the run just as Continue does.
        Run("tap PauseButton", "wait 0.5", "tap BackButton", "wait 0.5");
        Assert.DoesNotContain("InGameMenu", Screen);
        Assert.Equal(1f, Time.timeScale);

        Run("tap PauseButton", "wait 0.5", "tap MainMenuButton", "wait 3");
        Assert.StartsWith("MainMenu\n", Screen);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.MainMenu, GameManager.Instance.CurrentGameState.Value);
        Assert.False(HudController.Instance.IsVisible);
    }

    [Fact]
    public void ProgressOwnedItemsActiveCharacterLanguageAndVolumesComeBackAfterRestart()
    {
        Observer.Coins.Value = 5000;
        // Buys a character and a costume, equips the costume, then plays from the Characters tab,
        // which makes that character active.
        Run("tap ShopButton", "wait 0.5", "tap CharacterItem", "wait 0.5", "tap ActionButton", "wait 0.5", "tap YesButton", "wait 0.5");
        Run("tap CostumesTabButton", "wait 0.5", "tap CostumeItem", "wait 0.5", "tap ActionButton", "wait 0.5", "tap YesButton", "wait 0.5", "tap ActionButton", "wait 0.5");
        Run("tap CharactersTabButton", "wait 0.5", "tap ActionButton", "wait 8");
        Assert.Contains("player: Deniz (skin 01)", Screen);
        // Switches the language, lowers music once and effects twice; after the restart the
        // volumes are expected to read 75 and 50.
        Run("tap PauseButton", "wait 0.5", "tap OptionsButton", "wait 0.5", "tap TurkishButton", "tap MusicDownButton", "tap EffectsDownButton", "tap EffectsDownButton");
        Run("tap BackButton", "wait 0.5", "tap MainMenuButton", "wait 3");
        // These counters are set directly on the observer, so Restart must bring each of them
        // back.
        Observer.HighScore.Value = 4321;
        Observer.TotalCoinsCollected.Value = 11;
        Observer.TotalInGameTime.Value = 22;
        Observer.TotalUnderwaterCurrentUsageCount.Value = 33;
        Observer.TotalCoinsCollectedUsingMagnet.Value = 44;
        // Values flattens every persisted value into one string, so a single comparison covers
        // them all.
        var before = Values();

        Restart();
        Assert.Equal(before, Values());
        // The Play button's label in the chosen language shows that the language came back.
        Assert.Contains("[PlayButton] Oyna", Screen);
        Run("tap OptionsButton", "wait 0.5");
        Assert.Contains("MusicVolumeText: 75\n", Screen);
        Assert.Contains("EffectsVolumeText: 50\n", Screen);
        Run("tap BackButton", "wait 0.5", "tap PlayButton", "wait 8");
        Assert.Contains("player: Deniz (skin 01)", Screen);
    }

    /// <summary>
    /// Joins the counters, the active character and the language, then one token per character:
    /// name, owned flag, active skin, and a 1 or 0 per skin's ownership. Example: an owned
    /// character with skin 01 active and skins owned, not owned, owned gives its name followed by
    /// True01101.
    /// </summary>
    static string Values() => string.Join(" ", new object[] { Observer.Coins.Value, Observer.HighScore.Value, Observer.TotalCoinsCollected.Value,
        Observer.TotalOwnedCostumeCount.Value, Observer.TotalInGameTime.Value, Observer.TotalUnderwaterCurrentUsageCount.Value,
        Observer.TotalCoinsCollectedUsingMagnet.Value, GameManager.Instance.ActiveCharacter, I2.Loc.LocalizationManager.CurrentLanguage }
        .Concat(GameManager.Instance.playableCharacterInfos.Select(c => c.name + c.isOwned + c.ActiveSkin + string.Concat(c.skinInfos.Select(s => s.isOwned ? 1 : 0)))));
}
