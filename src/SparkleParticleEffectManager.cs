/*
 * Single manager for sparkle bursts. It copies GameSceneController.FinalSpeed into its own Speed.
 * Each Burst spawns an effect under the manager at a world position, emits the particles and sets
 * the manager as Owner, so the effect scrolls at that speed.
 */
using System;
using UnityEngine;
using UniRx;

public class SparkleParticleEffectManager : ScrollerBase
{
	[SerializeField]
	[Space]
	private GameObject sparkleEffectPrefab;

	private static SparkleParticleEffectManager instance;
	public static SparkleParticleEffectManager Instance { get { return instance; } }

	protected override void Awake()
	{
		// A second instance returns before base.Awake, and Instance stays on the first.
		if (instance)
			return;
		instance = this;

		base.Awake();
	}

	private void Start()
	{
		GameSceneController.Instance.FinalSpeed.TakeUntilDestroy(GameSceneController.Instance.gameObject).Subscribe(speed =>
		{
			Speed.Value = speed;
		});
	}

	public void Burst(Vector3 position, int particleCount = 7)
	{
		var sparkleEffect = sparkleEffectPrefab.Spawn(transform);
		sparkleEffect.transform.position = position;

		var controller = sparkleEffect.GetComponent<SparkleParticleEffectController>();
		controller.Burst(particleCount);
		controller.Owner = this;
	}
}
