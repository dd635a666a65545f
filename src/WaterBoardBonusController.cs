/*
 * Water board bonus. While it is active it shows the board sprite and sets the score multiplier
 * and speed ratio to 2. The multiplier then climbs to 3, 4 and 5 as the distance since activation
 * grows. Activating it ends the bubble shield bonus and switches to the water board swim.
 * Deactivating it resets the multiplier and speed ratio to 1 and, unless told not to, plays the
 * breaking effects and the damage animation.
 */
using UniRx;
using UnityEngine;

public class WaterBoardBonusController : BonusControllerBase
{
	[SerializeField]
	[Space]
	private GameObject waterBoardBrokenPrefab;
	[SerializeField]
	private GameObject waterSplashV2Prefab;

	private PlayerWaterSplashEffectController playerWaterSplashEffectController;

	private const float MAX_MULTIPLIER = 5;

	private SpriteRenderer spriteRenderer;
	private ParticleSystem bubbleParticles;

	private double latestPosition = 0;

	/// <summary>
	/// Whether it is active is simply whether the sprite renderer is enabled. The setter also
	/// drives the bubbles, score multiplier and speed ratio, so change the state through this
	/// property.
	/// </summary>
	public bool IsWaterBoardActive
	{
		get { return spriteRenderer.enabled; }
		private set
		{
			spriteRenderer.enabled = value;

			if(value == true)
			{
				// Bubbles only start if the player is already in the water.
				if(playerWaterSplashEffectController.IsPlayerOutsideOfTheWater.Value == false)
				{
					bubbleParticles.Play();
				}

				GamePlayObserver.Instance.ScoreMultiplier.Value = 2;
				GameSceneController.Instance.SpeedRatio.Value = 2;
			}
			else
			{
				bubbleParticles.Stop();

				GamePlayObserver.Instance.ScoreMultiplier.Value = 1;
				GameSceneController.Instance.SpeedRatio.Value = 1;
			}
		}
	}


	public WaterBoardBonusController()
	{
		BonusType = BonusType.WaterBoard;
	}

	protected override void Awake()
	{
		base.Awake();
		spriteRenderer = GetComponent<SpriteRenderer>();
		// The renderer is disabled directly, bypassing the setter, so startup leaves the shared
		// multiplier and speed ratio alone.
		spriteRenderer.enabled = false;

		bubbleParticles = GetComponentInChildren<ParticleSystem>();
		playerWaterSplashEffectController = GetComponentInParent<PlayerWaterSplashEffectController>();
	}

	private void Start()
	{
		// While the board is active, bubbles play when the player enters the water and stop when
		// the player leaves it.
		playerWaterSplashEffectController.IsPlayerOutsideOfTheWater
			.Where(_ => IsWaterBoardActive == true)
			.TakeUntilDestroy(gameObject)
			.Subscribe(value =>
			{
				if (value == false)
				{
					bubbleParticles.Play();
				}
				else
				{
					bubbleParticles.Stop();
				}
			});
	}

	private void Update()
	{
		if (IsWaterBoardActive == false)
			return;

		// Distance is measured from activation. Each step requires the previous multiplier, so it
		// rises at most one step per frame. For example, 250 units at multiplier 2 gives 3, and 4
		// only comes after 400.
		double travelledDistance = GamePlayObserver.Instance.DistanceTravelled.Value - latestPosition;
		int scoreMultiplier = GamePlayObserver.Instance.ScoreMultiplier.Value;

		if (travelledDistance > 200 && scoreMultiplier == 2)
		{
			SoundFxManager.Instance.PlayIncreaseBonusMultiplier(1);
			GamePlayObserver.Instance.ScoreMultiplier.Value = 3;
		}
		else if (travelledDistance > 400 && scoreMultiplier == 3)
		{
			SoundFxManager.Instance.PlayIncreaseBonusMultiplier(1);
			GamePlayObserver.Instance.ScoreMultiplier.Value = 4;
		}
		else if (travelledDistance > 600 && scoreMultiplier == 4)
		{
			SoundFxManager.Instance.PlayIncreaseBonusMultiplier(1);
			GamePlayObserver.Instance.ScoreMultiplier.Value = 5;
		}
	}

	public override bool CheckCollectCondition()
	{
		return IsWaterBoardActive == false;
	}

	public override void OnBecomeActive()
	{
		PlayPickupSound();

		IsWaterBoardActive = true;

		// Distance for the multiplier steps is counted from this point.
		latestPosition = GamePlayObserver.Instance.DistanceTravelled.Value;
		playerController.PlayerBonusController.BubbleShieldBonusController.StopAllCoroutines();
		playerController.PlayerBonusController.BubbleShieldBonusController.OnBecomeDeactive(false);
		playerController.AnimationController.SwimWithWaterBoard();
	}

	public override void OnBecomeDeactive(bool shouldPlayDeactivationAnimation = true)
	{
		IsWaterBoardActive = false;

		playerController.AnimationController.Swim();

		if (shouldPlayDeactivationAnimation == true)
		{
			SoundFxManager.Instance.PlayPlayerWaterBoardDown(1);
			// Alesta gets no broken board effect, but the splash always spawns.
			if (playerController.playableCharacter != PlayableCharacter.Alesta)
				waterBoardBrokenPrefab.Spawn(transform, Vector3.zero);
			waterSplashV2Prefab.Spawn(transform, Vector3.zero);
			playerController.AnimationController.GetDamage(true);
		}
	}
}
