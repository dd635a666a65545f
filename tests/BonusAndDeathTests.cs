/*
 * Plays short runs with the world's own spawning switched off, places pickups, coins and rocks
 * straight onto the player, then steps time with wait commands. Each test checks lives, bonuses,
 * HUD text, speed and the death and continue flow. The timings add up across a test's waits: after
 * a fatal hit the world slows to a stop by about 3 seconds, the ad pauses time, and the continue
 * prompt shows after the ad. The last test exercises LockableBool directly, with no game running.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BonusAndDeathTests : GameTest
{
    static GamePlayObserver Obs => GamePlayObserver.Instance;
    static GameSceneController World => GameSceneController.Instance;
    static PlayerBonusController Bonuses => Player.PlayerBonusController;
    static Animator Anim => Player.GetComponentInChildren<Animator>();
    static int Lives { get => Player.PlayerLivesController.Lives.Value; set => Player.PlayerLivesController.Lives.Value = value; }
    /// <summary>
    /// Counts HUD heart entries in the screen dump, one per remaining life.
    /// </summary>
    int Hearts => Regex.Matches(Screen, "Heart: <3").Count;
    /// <summary>
    /// Checks every audio source under the sound manager for a playing clip named playerDied.
    /// </summary>
    static bool DeathSoundPlays => SoundFxManager.Instance.GetComponentsInChildren<AudioSource>().Any(a => a.isPlaying && a.clip && a.clip.name == "playerDied");

    // Starts a run and stops the world's own spawning, so only what a test places meets the player.
    void Play(PlayableCharacter character = PlayableCharacter.Alesta)
    {
        GameManager.Instance.ActiveCharacter = character;
        Run("tap PlayButton", "wait 8");
        // A spawn distance of 1e9 stops these spawners from placing anything more during the run.
        foreach (var s in new DistanceBasedSpawner[] { ObstacleManager.Instance, GroundObstacleSpawner.Instance, BonusItemSpawnerController.Instance, CoinSpawnerController.Instance })
            s.spawnDistance = 1e9f;
        // Sends every scrollable object already spawned in the first 8 seconds back to its pool.
        foreach (var p in ObjectManager.PoolInfo.PoolInfos.Where(p => p.prefab.GetComponent<ScrollableBase>())) p.prefab.RecycleAll();
        Run("wait 0.5");
    }

    // Places a pooled prefab (a pickup, coin or obstacle) on the player, offset by (dx, dy).
    static GameObject Put(string prefab, float dx = 0, float dy = 0)
    {
        // Takes the first pool with that name; First throws if no pool has it.
        var go = ObjectManager.PoolInfo.PoolInfos.First(p => p.name == prefab).prefab.Spawn();
        go.GetComponent<ScrollableBase>().Owner = ObstacleManager.Instance;
        go.transform.position = Player.transform.position + new Vector3(dx, dy);
        return go;
    }

    /// <summary>
    /// The "(" after the name matches only spawned copies, and only active ones count, so a
    /// recycled effect reads as not shown.
    /// </summary>
    static bool Shown(string prefab) => Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Any(t => t.name.StartsWith(prefab + "(") && t.gameObject.activeInHierarchy);

    // Loses the last life (and any shield) to an obstacle and waits past the slow-down and the ad.
    void DieAndWaitForPrompt()
    {
        // The shield is switched off first so the rock takes the last life instead of popping the
        // shield. Six seconds cover the slow-down, the ad and the prompt.
        Bonuses.BubbleShieldBonusController.OnBecomeDeactive();
        Lives = 1;
        Put("Rock");
        Run("wait 6");
    }

    [Fact]
    public void HeartIsTakenOnlyUnderThreeLivesAndAddsAHudHeart()
    {
        Play();
        var full = Put("HeartPickup");
        Run("wait 0.1");
        // At full lives the heart stays in the world and changes nothing.
        Assert.True(full.activeSelf);
        Assert.Equal(3, Lives);

        Put("Rock");
        Run("wait 1.5");
        Assert.Equal(2, Lives);
        Assert.Equal(2, Hearts);

        var heart = Put("HeartPickup");
        Run("wait 0.5");
        Assert.False(heart.activeSelf);
        Assert.Equal(3, Lives);
        Assert.Equal(3, Hearts);
    }

    [Fact]
    public void MagnetPullsCoinsInItsFieldForItsDurationAndCountsThem()
    {
        Play();
        Put("MagnetPickup");
        Run("wait 0.2");
        Assert.True(Bonuses.MagnetBonusController.playerMagnetColliderController.IsOn);

        // A coin 3 units above the player is pulled in by the magnet and counted both as a session
        // coin and as a magnet coin.
        var coin = Put("Coin", 0, 3);
        Run("wait 0.3");
        Assert.False(coin.activeSelf);
        Assert.Equal(1, Obs.CoinsCollectedInSession.Value);
        Assert.Equal(1, Obs.TotalCoinsCollectedUsingMagnet.Value);

        // After 10 seconds the magnet is off. A coin on the player is still collected, giving 2
        // session coins, but the magnet count stays at 1.
        Run("wait 10");
        Assert.False(Bonuses.MagnetBonusController.playerMagnetColliderController.IsOn);
        Put("Coin");
        Run("wait 0.3");
        Assert.Equal(2, Obs.CoinsCollectedInSession.Value);
        Assert.Equal(1, Obs.TotalCoinsCollectedUsingMagnet.Value);
    }

    [Theory]
    [InlineData(PlayableCharacter.Alesta, false)]
    [InlineData(PlayableCharacter.Deniz, true)]
    public void WaterBoardDoublesAndAHitBreaksItInsteadOfALife(PlayableCharacter character, bool debris)
    {
        Play(character);
        Put("WaterBoardPickup");
        Run("wait 0.2");
        Assert.True(Bonuses.WaterBoardBonusController.IsWaterBoardActive);
        Assert.Equal(2, Obs.ScoreMultiplier.Value);
        Assert.Equal(2, World.SpeedRatio.Value);
        Assert.Contains("MultiplierText: 2", Screen);

        // The rock breaks the board instead of taking a life. Multiplier and speed ratio drop back
        // to 1, all 3 lives remain, and damage stays off for just over a second.
        Put("Rock");
        Run("wait 0.1");
        Assert.False(Bonuses.WaterBoardBonusController.IsWaterBoardActive);
        Assert.Equal(1, Obs.ScoreMultiplier.Value);
        Assert.Equal(1, World.SpeedRatio.Value);
        Assert.Equal(3, Lives);
        Assert.True(Shown("WaterSplashV2"));
        Assert.Equal(debris, Shown("WaterBoardBroken"));
        Assert.False(Player.IsDamageEnabled);
        Run("wait 1.2");
        Assert.True(Player.IsDamageEnabled);
    }

    [Fact]
    public void WaterBoardMultiplierStepsPastTwoFourAndSixHundredUnitsFromThePickup()
    {
        Play();
        // Moving the distance on by 1000 first shows that the steps count from the pickup, not
        // from the start of the run.
        Obs.DistanceTravelled.Value += 1000;
        Put("WaterBoardPickup");
        Run("wait 0.1");
        double start = Obs.DistanceTravelled.Value;
        var steps = new List<int>();
        // Each distance sits just either side of 200, 400 or 600 past the pickup: 190 gives 2, 210
        // gives 3, 410 gives 4, 610 gives 5, and 2000 still gives 5.
        foreach (var d in new[] { 190, 210, 390, 410, 590, 610, 2000 })
        {
            Obs.DistanceTravelled.Value = start + d;
            Run("wait 0.02");
            steps.Add(Obs.ScoreMultiplier.Value);
        }
        Assert.Equal(new[] { 2, 3, 3, 4, 4, 5, 5 }, steps);
    }

    [Fact]
    public void UnderwaterCurrentSwimsFasterWhileInside()
    {
        Play();
        Put("Current");
        Run("wait 0.1");
        Assert.True(Player.PlayerUnderwaterCurrentMovementController.IsFollowingTheCurrent);
        Assert.Equal(1, Obs.TotalUnderwaterCurrentUsageCount.Value);
        Assert.True(Anim.GetBool("IsSwimmingFaster"));

        Run("wait 1.5");
        Assert.False(Player.PlayerUnderwaterCurrentMovementController.IsFollowingTheCurrent);
        Assert.False(Anim.GetBool("IsSwimmingFaster"));
    }

    [Fact]
    public void AHitCostsALifeAndTheBlinkingPlayerCannotBeHurtForASecond()
    {
        Play();
        Put("Rock");
        Run("wait 0.1");
        Assert.Equal(2, Lives);
        Assert.False(Player.IsDamageEnabled);
        var mesh = Player.GetComponentInChildren<MeshRenderer>();
        var seen = new HashSet<bool>();
        // Six samples 0.05 seconds apart must see the mesh both shown and hidden, which is the
        // blink.
        for (int i = 0; i < 6; i++) { Run("wait 0.05"); seen.Add(mesh.enabled); }
        Assert.Equal(2, seen.Count);

        // 0.4 seconds after the first hit the player is still protected, so this rock costs
        // nothing. By 1.0 second protection has ended, the mesh is shown and the next rock takes a
        // life.
        Put("Rock");
        Run("wait 0.3");
        Assert.Equal(2, Lives);
        Assert.Equal(2, Hearts);

        Run("wait 0.6");
        Assert.True(Player.IsDamageEnabled);
        Assert.True(mesh.enabled);
        Put("Rock");
        Run("wait 0.1");
        Assert.Equal(1, Lives);
    }

    [Fact]
    public void DeathSlowsTheGameToAStopThenTheAdPausesItAndThePromptShows()
    {
        Play();
        Lives = 1;
        Put("Rock");
        Run("wait 0.1");
        Assert.True(Player.IsDead.Value);
        Assert.True(Anim.GetBool("IsDead"));
        Assert.True(DeathSoundPlays);
        Assert.False(Player.IsInputEnabled);
        Assert.False(Player.IsDamageEnabled);
        Assert.Equal(GameState.GameOver, GameManager.Instance.CurrentGameState.Value);
        // SpeedTemp keeps the speed from before the death and is the baseline for the slow-down
        // checks.
        float before = World.SpeedTemp;
        Assert.True(before > 9);

        // 1.5 seconds after the hit the speed is 30 to 70 percent of that baseline. At 3.1 seconds
        // it is zero and the ad has paused time, and 2.5 seconds later the prompt shows.
        Run("wait 1.4");
        Assert.InRange(World.Speed.Value, before * 0.3f, before * 0.7f);
        Assert.DoesNotContain("GameOverDialog", Screen);

        Run("wait 1.6");
        Assert.Equal(0, World.Speed.Value);
        Assert.True(UnityAdManager.Instance.IsInterstitialAdPlaying);
        Assert.Contains("time: paused", Screen);

        Run("wait 2.5");
        Assert.DoesNotContain("time: paused", Screen);
        Assert.Contains("MessageText: Continue for 100 coins?", Screen);
        // With the run's starting coins the button is not interactable; setting 1000 coins first,
        // as the next test does, makes it interactable.
        Assert.Contains("[ContinueButton] Yes (not interactable)", Screen);
    }

    [Fact]
    public void ContinuePaysTheCoinsAndResurrectsAfterTheCountdown()
    {
        Obs.Coins.Value = 1000;
        Play();
        DieAndWaitForPrompt();
        float before = World.SpeedTemp;
        // The newline right after Yes rules out a "(not interactable)" suffix.
        Assert.Contains("[ContinueButton] Yes\n", Screen);

        // Tapping pays at once, 1000 - 100 = 900, refills lives to 3 and grants a bubble shield. A
        // 3-second countdown then holds input and speed at 0.
        Assert.Equal("tapped ContinueButton", Run("tap ContinueButton").Trim());
        Assert.Equal(900, Obs.Coins.Value);
        Assert.Equal(3, Lives);
        Assert.Equal(3, Hearts);
        Assert.False(Player.IsDead.Value);
        Assert.True(Bonuses.BubbleShieldBonusController.IsBubbleShieldActive);
        Assert.Contains("CountDownText: 3", Screen);
        Run("wait 1.2");
        Assert.Contains("CountDownText: 2", Screen);
        Assert.False(Player.IsInputEnabled);
        Assert.Equal(0, World.Speed.Value);

        // About 3.2 seconds after the tap, input and damage are back. One second later the speed
        // matches its value from before the death to one decimal.
        Run("wait 2");
        Assert.True(Player.IsInputEnabled);
        Assert.True(Player.IsDamageEnabled);
        Run("wait 1");
        Assert.Equal(before, World.Speed.Value, 1);
    }

    [Fact]
    public void BubbleShieldFromAContinuePopsOnAHitInsteadOfALife()
    {
        // Exactly the 100-coin price is enough to continue.
        Obs.Coins.Value = 100;
        Play();
        DieAndWaitForPrompt();
        // 3.5 seconds clears the countdown, so the rock pops the shield and leaves 3 lives. After
        // 1.2 seconds of protection the next rock takes one.
        Run("tap ContinueButton", "wait 3.5");
        Put("Rock");
        Run("wait 0.1");
        Assert.False(Bonuses.BubbleShieldBonusController.IsBubbleShieldActive);
        Assert.Equal(3, Lives);
        Run("wait 1.2");
        Put("Rock");
        Run("wait 0.1");
        Assert.Equal(2, Lives);
    }

    [Fact]
    public void ContinuePriceGrowsInARunIsRefusedWhenCoinsFallShortAndResetsWithANewRun()
    {
        Obs.Coins.Value = 1000;
        Play();
        DieAndWaitForPrompt();
        Assert.Contains("Continue for 100 coins?", Screen);
        Run("tap ContinueButton", "wait 4.5");

        // A second death in the same run costs 200, so 150 coins are refused and stay untouched. A
        // new run resets the price to 100, leaving 150 - 100 = 50.
        Obs.Coins.Value = 150;
        DieAndWaitForPrompt();
        Assert.Contains("Continue for 200 coins?", Screen);
        Assert.Equal("ContinueButton is not interactable", Run("tap ContinueButton").Trim());
        Assert.Equal(150, Obs.Coins.Value);

        Run("tap GiveUpButton", "wait 1", "tap PlayAgainButton", "wait 8");
        Obs.Coins.Value = 150;
        DieAndWaitForPrompt();
        Assert.Contains("Continue for 100 coins?", Screen);
        Run("tap ContinueButton");
        Assert.Equal(50, Obs.Coins.Value);
    }

    [Fact]
    public void GivingUpStopsTheDeathSoundAndTheDifficultyAndOpensTheScoreMenu()
    {
        Play();
        DieAndWaitForPrompt();
        Assert.True(DeathSoundPlays);
        // Giving up must leave the obstacle spawn distance as it was and the difficulty unpaused.
        float distance = ObstacleManager.Instance.spawnDistance;

        Run("tap GiveUpButton");
        Assert.False(DeathSoundPlays);
        Run("wait 2");
        Assert.Contains("ScoreMenu", Screen);
        Assert.DoesNotContain("GameOverDialog", Screen);
        Assert.False(DifficultyController.Instance.IsPaused);
        Assert.Equal(0, World.Speed.Value);
        Assert.Equal(distance, ObstacleManager.Instance.spawnDistance);
    }

    [Fact]
    public void OnHitSpendsTheBoardThenTheShieldThenALifeAndDiesAtNone()
    {
        Play();
        Put("WaterBoardPickup");
        Run("wait 0.2");
        Bonuses.BubbleShieldBonusController.OnBecomeActive();

        // Called directly, OnHit spends the board first, then the shield, then one life per call,
        // even back to back. So 3 lives drop to 1 and the fifth call kills.
        Player.OnHit();
        Assert.False(Bonuses.WaterBoardBonusController.IsWaterBoardActive);
        Assert.True(Bonuses.BubbleShieldBonusController.IsBubbleShieldActive);
        Player.OnHit();
        Assert.False(Bonuses.BubbleShieldBonusController.IsBubbleShieldActive);
        Assert.Equal(3, Lives);
        Player.OnHit();
        Player.OnHit();
        Assert.Equal(1, Lives);
        Assert.False(Player.IsDead.Value);
        Player.OnHit();
        Assert.True(Player.IsDead.Value);
    }

    [Fact]
    public void LockableBoolHoldsEachReasonSeparatelyAndReportsOnlyFlips()
    {
        var changes = new List<(bool, CallReason)>();
        // Trace: Die false flips the value and is reported. GetDamage false, while already false,
        // is not reported. GetDamage true is not reported, and the value stays false while Die
        // holds it. Die true flips it back and is reported. NewGame true changes nothing and is
        // not reported.
        var value = new LockableBool(true, null, (v, r) => changes.Add((v, r)));
        value.SetState(false, CallReason.Die);
        value.SetState(false, CallReason.GetDamage);
        value.SetState(true, CallReason.GetDamage);
        Assert.False(value);
        value.SetState(true, CallReason.Die);
        Assert.True(value);
        value.SetState(true, CallReason.NewGame);
        Assert.Equal(new[] { (false, CallReason.Die), (true, CallReason.Die) }, changes);
    }
}
