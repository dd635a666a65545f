using UnityEngine;

// While the player's own box is inside a trigger tagged "UnderwaterCurrent" it swims faster; the
// contacts of its other colliders (magnet, damage) also arrive here and are told apart by IsTouching.
public class PlayerUnderwaterCurrentMovementController : CustomMonoBehaviour {
	private const string UNDERWATER_CURRENT_TAG = "UnderwaterCurrent";

	private PlayerController playerController;

	public bool IsFollowingTheCurrent { get; private set; }

	private void Awake() {
		playerController = GetComponent<PlayerController>();
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (IsFollowingTheCurrent || !other.CompareTag(UNDERWATER_CURRENT_TAG) || !playerController.BoxCollider.IsTouching(other)) return;

		IsFollowingTheCurrent = true;
		GamePlayObserver.Instance.TotalUnderwaterCurrentUsageCount.Value++;
		playerController.AnimationController.SwimFaster();
	}

	private void OnTriggerExit2D(Collider2D other) {
		if (!IsFollowingTheCurrent || !other.CompareTag(UNDERWATER_CURRENT_TAG) || playerController.BoxCollider.IsTouching(other)) return;

		IsFollowingTheCurrent = false;
		playerController.AnimationController.Swim();
	}
}
