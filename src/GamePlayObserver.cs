/*
 * Holds the game's statistics as UniRx reactive properties on a static singleton, so other code
 * can both change values and subscribe to changes. Awake creates every property once, on the first
 * instance; a later copy returns before InitVariables, leaving its own properties null. CleanUp
 * resets only the per-session values: distance, score, multiplier and session coins. Totals,
 * coins, high score and language keep their values across sessions.
 */
using UnityEngine;
using UniRx;

public class GamePlayObserver : CustomMonoBehaviour
{
    private static GamePlayObserver instance;

    /// <summary>
    /// Get-only.
    /// </summary>
    /// <value>The instance.</value>
    public static GamePlayObserver Instance
    {
        get
        {
            return instance;
        }
    }

    public ReactiveProperty<double> DistanceTravelled { get; private set; }

    public ReactiveProperty<int> CoinsCollectedInSession { get; private set; }

    public ReactiveProperty<int> Coins { get; private set; }

    public ReactiveProperty<int> TotalCoinsCollected { get; private set; }

    public ReactiveProperty<int> ScoreMultiplier { get; private set; }

    public ReactiveProperty<double> Score { get; private set; }

    public ReactiveProperty<int> HighScore { get; private set; }

    public ReactiveProperty<int> TotalOwnedCostumeCount { get; private set; }

    public ReactiveProperty<int> TotalInGameTime { get; private set; }

    public ReactiveProperty<int> TotalUnderwaterCurrentUsageCount { get; private set; }

    public ReactiveProperty<int> TotalCoinsCollectedUsingMagnet { get; private set; }

    public ReactiveProperty<string> CurrentLanguage { get; private set;}

    //	Awake
    void Awake()
    {
        //	This gameObject is root.
        if (instance)
        {
            return;
        }

        instance = this;

        InitVariables();
    }

    void InitVariables()
    {
        DistanceTravelled = new ReactiveProperty<double>();
        CoinsCollectedInSession = new ReactiveProperty<int>();
        Coins = new ReactiveProperty<int>(0);
        TotalCoinsCollected = new ReactiveProperty<int>();
        // The multiplier starts at 1, the value CleanUp also restores, because GameManager
        // multiplies each frame's distance by it to get score; at 0 no score would accrue.
        ScoreMultiplier = new ReactiveProperty<int>(1);
        Score = new ReactiveProperty<double>();
        HighScore = new ReactiveProperty<int>();
        TotalOwnedCostumeCount = new ReactiveProperty<int>();
        TotalInGameTime = new ReactiveProperty<int>();
        TotalUnderwaterCurrentUsageCount = new ReactiveProperty<int>();
        TotalCoinsCollectedUsingMagnet = new ReactiveProperty<int>();
        CurrentLanguage = new ReactiveProperty<string>();
    }

    /// <summary>
    /// Runs when NewGame cleans up before loading the game scene, so each run starts from zero
    /// distance and score.
    /// </summary>
    public void CleanUp()
    {
        DistanceTravelled.Value = 0;
        ScoreMultiplier.Value = 1;
        Score.Value = 0;
        CoinsCollectedInSession.Value = 0;
    }
}
