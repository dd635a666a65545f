/*
 * Exposes whether the magnet's circle collider is enabled as IsOn, and switches it off on Awake.
 */
using UnityEngine;

public class PlayerMagnetColliderController : CustomMonoBehaviour {
	private CircleCollider2D magnetCollider;

	public bool IsOn {
		get { return magnetCollider.enabled; }
		set { magnetCollider.enabled = value; }
	}

	private void Awake() {
		magnetCollider = GetComponent<CircleCollider2D>();
		IsOn = false;
	}
}
