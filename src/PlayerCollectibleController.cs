/*
 * Handles what the player picks up through triggers, and only while the player is alive. A
 * collider tagged Coin plays a sound, bursts sparkles, raises the session coin counters and is
 * destroyed. Any other collider with a BonusCollectibleBase activates the bonus controller that
 * has the same BonusType, if that controller allows the pickup. Coins are checked first, and a
 * coin ends the handling.
 */
using UnityEngine;

public class PlayerCollectibleController : CustomMonoBehaviour {
	private PlayerController      playerController;
	private PlayerBonusController playerBonusController;

	private void Awake() {
		playerController = GetComponent<PlayerController>();
		playerBonusController = GetComponentInChildren<PlayerBonusController>();
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (playerController.IsDead.Value) { return; }
		if (HandleCollectCoin(other)) { return; }
		HandleCollectibles(other);
	}

	private bool HandleCollectCoin(Collider2D other) {
		if (!other.CompareTag("Coin")) return false;

		SoundFxManager.Instance.PlayPlayerCoinPickup(0.5f);

		// The burst is smaller while the player rides an underwater current: 3 sparkles instead of
		// 7.
		if (!playerController.PlayerUnderwaterCurrentMovementController.IsFollowingTheCurrent)
			SparkleParticleEffectManager.Instance.Burst(other.transform.position, 7);
		else
			SparkleParticleEffectManager.Instance.Burst(other.transform.position, 3);


		GamePlayObserver.Instance.CoinsCollectedInSession.Value++;

		// The coin counts as collected by magnet whenever the magnet collider is switched on.
		if (playerBonusController.MagnetBonusController.playerMagnetColliderController.IsOn) {
			GamePlayObserver.Instance.TotalCoinsCollectedUsingMagnet.Value++;
		}

		other.GetComponent<CustomMonoBehaviour>().Destroy();

		return true;
	}


	private void HandleCollectibles(Collider2D other) {
		BonusCollectibleBase bonusCollectible = other.GetComponent<BonusCollectibleBase>();
		if (!bonusCollectible) { return; }

		BonusControllerBase bonusController = playerBonusController.BonusControllers.Find(x => x.BonusType == bonusCollectible.BonusType);
		if (!bonusController.CheckCollectCondition()) { return; }

		SparkleParticleEffectManager.Instance.Burst(other.transform.position, 7);
		bonusController.OnBecomeActive();
		// Only bonuses with a positive duration and automatic deactivation are scheduled to end
		// here.
		if (bonusController.duration > 0f && bonusController.automaticDeactivation) {
			bonusController.RegisterForDeactivation();
		}

		bonusCollectible.Destroy();
	}
}
