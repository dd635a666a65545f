/*
 * Base for one timed player bonus: Awake finds the PlayerController above it, and
 * RegisterForDeactivation runs OnBecomeDeactive after duration seconds.
 */
using UnityEngine;

// One bonus of the player, a child of its PlayerBonusController.
public abstract class BonusControllerBase : CustomMonoBehaviour
{
	[Space]
	public float duration;
	public bool automaticDeactivation = true;

	protected PlayerController playerController;

	private Coroutine deactivationCoroutine;

	public BonusType BonusType { get; protected set; }

	protected virtual void Awake()
	{
		playerController = GetComponentInParent<PlayerController>();
	}

	public virtual bool CheckCollectCondition()
	{
		return true;
	}

	public abstract void OnBecomeActive();

	public virtual void OnBecomeDeactive(bool shouldPlayDeactivationAnimation = true)
	{
	}

	// A new pickup restarts the countdown.
	public void RegisterForDeactivation()
	{
		// Stops any pending timer first, doing nothing when none has started, so each pickup
		// counts duration from now.
		deactivationCoroutine.StopCoroutine(this);
		deactivationCoroutine = StartCoroutine(RunDelayedCoroutine(duration, () => OnBecomeDeactive()));
	}

	protected virtual void PlayPickupSound()
	{
	}
}
