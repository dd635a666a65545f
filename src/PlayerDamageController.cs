/*
 * Forwards trigger contacts tagged Obstacle to PlayerController.OnHit, but only while the damage
 * lock allows damage, so never during the flicker after a hit.
 */
using UnityEngine;

public class PlayerDamageController : CustomMonoBehaviour {
	private PlayerController playerController;

	private void Awake() {
		playerController = GetComponentInParent<PlayerController>();
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (playerController.IsDamageEnabled) {
			if (other.CompareTag("Obstacle"))
			{
				playerController.OnHit();
			}
		}
	}
}
