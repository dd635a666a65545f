/*
 * Compares the player's height with the water surface's height. Start records the starting side
 * without a splash. Update spawns a splash only on the frame the side changes.
 */
using UniRx;
using UnityEngine;

// Tells whether the player is above the object tagged "WaterSurface"; each crossing spawns a splash.
public class PlayerWaterSplashEffectController : CustomMonoBehaviour {
	[Space]
	[SerializeField]
	private GameObject waterSplashPrefab;

	private Transform waterSurface;

	public ReactiveProperty<bool> IsPlayerOutsideOfTheWater { get; private set; }

	private void Awake() {
		IsPlayerOutsideOfTheWater = new ReactiveProperty<bool>(false);
	}

	private void Start() {
		// The tagged surface is looked up once, so it must exist when Start runs.
		waterSurface = GameObject.FindGameObjectWithTag("WaterSurface").transform;
		IsPlayerOutsideOfTheWater.Value = transform.position.y > waterSurface.position.y;
	}

	private void Update() {
		bool isOutside = transform.position.y > waterSurface.position.y;
		if (isOutside == IsPlayerOutsideOfTheWater.Value) return;

		IsPlayerOutsideOfTheWater.Value = isOutside;
		// The splash appears on the surface line at the player's x, with z set to 0.
		waterSplashPrefab.Spawn(new Vector3(transform.position.x, waterSurface.position.y));
	}
}
