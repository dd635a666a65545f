using UniRx;
using UnityEngine;

// Reads PlayerInputController.Jump: while it is held the player swims up, otherwise it sinks; it
// stays between the sea bottom and the air limit above the surface.
public class PlayerMovementController : CustomMonoBehaviour {
	[Space]
	[SerializeField]
	private float swimUpSpeed = 6f;

	private PlayerController playerController;
	private PlayerInputController inputController;

	public float OriginalPosX { get; private set; }

	private void Awake() {
		playerController = GetComponent<PlayerController>();
		inputController = GetComponent<PlayerInputController>();
	}

	private void Start() {
		// Start runs after GameManager has placed the spawned player.
		OriginalPosX = transform.localPosition.x;

		// The animation's jump fires on the press only; PlayerController.Start has made the
		// animation controller before any Update can set Jump.
		inputController.Jump
			.Where(isPressed => isPressed)
			.Subscribe(_ => playerController.AnimationController.Jump());
	}

	private void FixedUpdate() {
		Rigidbody2D body = playerController.Body;
		Vector2 velocity = body.velocity;
		Vector2 position = body.position;

		// Swimming needs water; out of it the player falls back by gravity.
		if (inputController.Jump.Value && !playerController.PlayerWaterSplashEffectController.IsPlayerOutsideOfTheWater.Value) {
			velocity.y = swimUpSpeed;
		}

		float bottomY = GroundObstacleSpawner.Instance.spawnGroundUnderWaterPoint.position.y;
		float topY = ObstacleManager.Instance.spawnTopLimitAboveWater.position.y;
		if (position.y < bottomY) {
			body.position = new Vector2(position.x, bottomY);
			velocity.y = Mathf.Max(velocity.y, 0f);
		} else if (position.y > topY) {
			body.position = new Vector2(position.x, topY);
			velocity.y = Mathf.Min(velocity.y, 0f);
		}

		body.velocity = velocity;
	}
}
