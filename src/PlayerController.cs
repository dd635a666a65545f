/*
 * Central player component: it collects sibling and child controllers, owns the input and damage
 * locks and the IsDead flag, and turns obstacle hits into bonus use, life loss or death. An active
 * water board absorbs a hit first, then a bubble shield, and only after that does the hit cost a
 * life. Losing the last life runs Die, which locks input and damage, stops the body once the
 * player is back in water, and ends all bonuses. Resurrect restores full lives and activates a
 * bubble shield. The nested CharacterAnimationController drives the Animator and two cancellable
 * coroutine tasks: random eye blinks, and the damage flicker that also serves as a short period of
 * invulnerability.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

public class PlayerController : CustomMonoBehaviour {
	[Space]
	public PlayableCharacter playableCharacter;

	[Space]
	[SerializeField]
	private ParticleSystem bubbleParticles;
	[SerializeField]
	private GameObject rotatingStarsAnimation;

	private PlayerInputController               inputController;
	private CharacterAnimationController        animationController;
	private MeshRenderer meshRenderer;

	public Rigidbody2D   Body                  { get; private set; }
	public BoxCollider2D BoxCollider           { get; private set; }
	public GameObject    PlayerDamageColliderObject { get; private set; }

	public CharacterAnimationController AnimationController {
		get { return animationController; }
	}

	public LockableBool IsInputEnabled  { get; private set; }
	public LockableBool IsDamageEnabled { get; private set; }

	public PlayerLivesController                   PlayerLivesController                   { get; private set; }
	public PlayerMovementController                 PlayerMovementController                 { get; private set; }
	public PlayerBonusController                    PlayerBonusController                    { get; private set; }
	public PlayerUnderwaterCurrentMovementController PlayerUnderwaterCurrentMovementController { get; private set; }
	public PlayerSkinController                     PlayerSkinController                      { get; private set; }
	public PlayerWaterSplashEffectController PlayerWaterSplashEffectController { get; private set; }

	public ReactiveProperty<bool> IsDead { get; private set; }

	private void Awake() {
		CollectComponents();

		// Turning the input lock off disables the PlayerInputController component, so its
		// per-frame polling stops.
		IsInputEnabled = new LockableBool(true, null, (isEnabled, callReason) =>
		{
			inputController.enabled = isEnabled;
		});

		IsDamageEnabled = new LockableBool(true, null, null);

		IsDead = new ReactiveProperty<bool>(false);
	}

	private void Start() {
		// StartEyeBlink disposes any running blink task first, so calling it again after the
		// constructor restarts the blink rather than running a second one.
		animationController = new CharacterAnimationController(this);
		animationController.StartEyeBlink();
	}

	private void CollectComponents() {
		Body                = GetComponent<Rigidbody2D>();
		BoxCollider         = GetComponent<BoxCollider2D>();
		// This object is found by tag across the whole scene, not only among this player's
		// children.
		PlayerDamageColliderObject = GameObject.FindGameObjectWithTag("PlayerDamage");
		PlayerMovementController                 = GetComponent<PlayerMovementController>();
		PlayerLivesController                   = GetComponent<PlayerLivesController>();
		PlayerBonusController                    = GetComponentInChildren<PlayerBonusController>();
		PlayerUnderwaterCurrentMovementController = GetComponent<PlayerUnderwaterCurrentMovementController>();
		PlayerSkinController                      = GetComponent<PlayerSkinController>();
		PlayerWaterSplashEffectController        = GetComponent<PlayerWaterSplashEffectController>();

		meshRenderer = GetComponentInChildren<MeshRenderer>();
		inputController = GetComponent<PlayerInputController>();
	}

	public void OnHit() {
		// Protections are checked in order, and the first active one absorbs the hit and returns,
		// with no sound and no life lost.
		if (PlayerBonusController.WaterBoardBonusController.IsWaterBoardActive) {
			PlayerBonusController.WaterBoardBonusController.OnBecomeDeactive(true);
			return;
		}
		if (PlayerBonusController.BubbleShieldBonusController.IsBubbleShieldActive) {
			PlayerBonusController.BubbleShieldBonusController.OnForceDeactivation();
			PlayerBonusController.BubbleShieldBonusController.StopAllCoroutines();
			return;
		}
		
		SoundFxManager.Instance.PlayPlayerGetDamage(1f);

		PlayerLivesController.Lives.Value--;

		// With MAX_LIVES at 3, the third unprotected hit brings Lives to 0 and kills the player.
		// The first two hits only play the damage animation and start the flicker.
		if (PlayerLivesController.Lives.Value <= 0) {
			Die();
		}
		else {
			animationController.GetDamage();
		}
	}

	public void Die() {
		SoundFxManager.Instance.PlayPlayerDied(0.5f);

		IsDead.Value = true;

		animationController.Die();
		IsInputEnabled.SetState(false, CallReason.Die);
		IsDamageEnabled.SetState(false, CallReason.Die);

		// Input is already disabled above, so clearing Jump here is not overwritten by the next
		// Update poll.
		inputController.Jump.Value = false;
		Body.velocity = Vector2.zero;

		// Waits for the first report that the player is inside the water, then after 0.25 seconds
		// freezes the body: no gravity, no velocity, upright, and taken out of the physics
		// simulation.
		PlayerWaterSplashEffectController.IsPlayerOutsideOfTheWater.Where(x => !x).Take(1).Delay(TimeSpan.FromSeconds(0.25f)).Subscribe(_ =>
		{
			Body.gravityScale = 0f;
			Body.velocity = Vector2.zero;
			Body.rotation = 0f;
			Body.simulated = false;
			transform.rotation = Quaternion.identity;
		});

		PlayerBonusController.DeactivateAllBonuses();

		bubbleParticles.Stop();
		rotatingStarsAnimation.SetActive(true);
	}

	public void Resurrect() {
		SoundFxManager.Instance.StopPlayerDied();

		PlayerLivesController.Lives.Value = PlayerLivesController.MAX_LIVES;
		IsDead.Value = false;
		animationController.Resurrect();

		// Puts the player back at its original x while keeping its current height.
		transform.localPosition = new Vector3(PlayerMovementController.OriginalPosX, transform.localPosition.y, 0f);
		Body.gravityScale = 1f;

		bubbleParticles.Play();
		rotatingStarsAnimation.SetActive(false);

		// Each resurrection starts with the bubble shield bonus activated.
		PlayerBonusController.BubbleShieldBonusController.OnBecomeActive();
	}

	/// <summary>
	/// Wraps the player's Animator using cached parameter hashes. It keeps at most one eye-blink
	/// task and one damage-flicker task, and disposes each before replacing it.
	/// </summary>
	public class CharacterAnimationController {
        private PlayerController playerController;
		private Animator animator;

		private readonly int jump                  = Animator.StringToHash("Jump");
		private readonly int isSwimmingFaster      = Animator.StringToHash("IsSwimmingFaster");
		private readonly int isSwimmingWithWaterBoard    = Animator.StringToHash("IsSwimmingWithWaterBoard");
		private readonly int isDead               = Animator.StringToHash("IsDead");
		private readonly int getDamage             = Animator.StringToHash("GetDamage");
		private readonly int eyeBlink              = Animator.StringToHash("EyeBlink");

		private IDisposable characterBlinkTask;
		private IDisposable eyeBlinkTask;

		public CharacterAnimationController(PlayerController playerController) {
			this.playerController = playerController;
			this.animator = playerController.GetComponentInChildren<Animator>();
			StartEyeBlink();
		}

		public void Jump() {
			// A jump trigger is ignored while the faster-swim or water board pose is on.
			if (animator.GetBool(isSwimmingFaster) || animator.GetBool(isSwimmingWithWaterBoard)) return;
			animator.SetTrigger(jump);
		}

		public void Swim() {
			StartEyeBlink();
			animator.SetBool(isSwimmingFaster, false);
			animator.SetBool(isSwimmingWithWaterBoard, false);
		}

		public void SwimFaster() {
			StopEyeBlink();
			animator.SetBool(isSwimmingFaster, true);
		}

		public void SwimWithWaterBoard() {
			StopEyeBlink();
			animator.SetBool(isSwimmingWithWaterBoard, true);
		}

		public void GetDamage(bool blinkOnly = false) {
			StopEyeBlink();
			// blinkOnly skips the damage animation trigger but still runs the flicker and the
			// damage lock.
			if (!blinkOnly) animator.SetTrigger(getDamage);
			// Damage stays locked for the length of the flicker, and CharacterBlinkCoroutine
			// releases the lock when it finishes.
			if (playerController.IsDamageEnabled) playerController.IsDamageEnabled.SetState(false, CallReason.GetDamage);

			StopCharacterBlink();
			characterBlinkTask = Observable.FromCoroutine(CharacterBlinkCoroutine)
			                               .TakeUntilDestroy(playerController.gameObject)
			                               .Subscribe();
		}

		public void Die() {
			StopCharacterBlink();
			StopEyeBlink();
			animator.SetBool(isDead, true);
		}

		public void Resurrect() {
			animator.ResetTrigger(getDamage);
			animator.SetBool(isDead, false);
		}

		public void StartEyeBlink() {
			StopEyeBlink();

			eyeBlinkTask = Observable.FromCoroutine(EyeBlinkCoroutine)
			                         .TakeUntilDestroy(playerController.gameObject)
			                         .Subscribe();
		}

		private void StopEyeBlink() {
			if (eyeBlinkTask != null) {
				eyeBlinkTask.Dispose();
				eyeBlinkTask = null;
				// Resetting the trigger keeps a blink that was queued before the stop from playing
				// afterwards.
				animator.ResetTrigger(eyeBlink);
			}
		}

		private void StopCharacterBlink() {
			if (characterBlinkTask != null) {
				characterBlinkTask.Dispose();
				characterBlinkTask = null;
			}
		}

		private IEnumerator CharacterBlinkCoroutine() {
			// 약 1초간 10회 깜빡임
			for (int i = 0; i < 10; i++) {
				// Ten toggles of at least 0.1 seconds each give about one second of flicker. An
				// even number of toggles ends on the starting state.
				playerController.meshRenderer.enabled = !playerController.meshRenderer.enabled;

				float time = 0f;
				do {
					time += Time.deltaTime;
					yield return null;
				} while (time < 0.1f);
			}

			// 깜빡임이 끝나면 메시는 반드시 보인상태로
			playerController.meshRenderer.enabled = true;

			// 샐행되었던 Lock도 풀어줌
			if (!playerController.IsDamageEnabled) playerController.IsDamageEnabled.SetState(true, CallReason.GetDamage);

			StartEyeBlink();
		}

		private IEnumerator EyeBlinkCoroutine() {
			// The loop ends once the IsDead Animator bool is set, and any pending blink trigger is
			// then cleared.
			while (!animator.GetBool(isDead)) {
				float time = 0f;
				// Integer Random.Range excludes its upper bound, so the wait is 1, 2 or 3 whole
				// seconds.
				float period = UnityEngine.Random.Range(1, 4);
				do {
					time += Time.deltaTime;
					yield return null;
				} while (time < period);

				animator.SetTrigger(eyeBlink);
			}
			animator.ResetTrigger(eyeBlink);
		}
	}
}
