/*
 * Holds the scene's reactive speed values and whether spawning is on. Awake creates the values and
 * keeps FinalSpeed recomputed when either input changes. ScrollAnimationController reads
 * FinalSpeed from this singleton.
 */
using UniRx;
using UnityEngine;

// The game scene's speed: FinalSpeed = Speed x SpeedRatio, which every spawner follows.
public class GameSceneController : CustomMonoBehaviour
{
    private static GameSceneController instance;

    public static GameSceneController Instance
    {
        get { return instance; }
    }

    public ReactiveProperty<float> Speed { get; private set; }
    public ReactiveProperty<float> SpeedRatio { get; private set; }
    public ReactiveProperty<float> FinalSpeed { get; private set; }

    // The speed saved at death, restored on a continue.
    public float SpeedTemp { get; set; }

    public bool IsSpawning { get; private set; }

    private void Awake()
    {
        if (instance)
        {
            return;
        }

        instance = this;

        Speed = new ReactiveProperty<float>(0f);
        SpeedRatio = new ReactiveProperty<float>(1f);
        FinalSpeed = new ReactiveProperty<float>(0f);
        // Subscribing fires at once with the current value, so FinalSpeed starts at 0 × 1 = 0.
        // Later, Speed 5 with SpeedRatio 1.5 gives 7.5.
        Speed.Subscribe(_ => FinalSpeed.Value = Speed.Value * SpeedRatio.Value);
        SpeedRatio.Subscribe(_ => FinalSpeed.Value = Speed.Value * SpeedRatio.Value);
    }

    public void StartSpawning()
    {
        IsSpawning = true;
        // Every start of spawning initializes the theme controller again.
        ThemeController.Instance.Initialize();
    }

    public void StopSpawning()
    {
        IsSpawning = false;
    }
}
