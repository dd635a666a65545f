/*
 * Short-lived sparkle effect: Burst emits particles, Scroll moves it left with its owner, and
 * Update destroys it once no particles are left alive.
 */
using UniRx;
using UnityEngine;

public class SparkleParticleEffectController : ScrollableBase
{
	private ParticleSystem sparkleParticles;

	protected override void Awake()
	{
		sparkleParticles = GetComponent<ParticleSystem>();
	}

	/// <summary>
	/// Left empty on purpose so the base OnEnable does not run.
	/// </summary>
	protected override void OnEnable()
	{

	}

	protected override void Update()
	{
		base.Update();

		if(sparkleParticles.IsAlive() == false)
		{
			Destroy();
		}
	}
		
	protected override void Scroll()
	{
		// Example: speed 4, owner ratio 1, own ratio 0.5 and a 0.02 s frame move it 0.04 left.
		transform.localPosition = new Vector3(transform.localPosition.x - (Owner.Speed.Value) * Owner.speedRatio * speedRatio * Time.deltaTime, transform.localPosition.y);
	}

	public void Burst(int particleCount = 7)
	{
		sparkleParticles.Emit(particleCount);
	}
}
