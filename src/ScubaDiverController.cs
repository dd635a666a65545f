/*
 * Slides a diver left at a fixed height, and an animation event emits a burst of particleEmitValue
 * foot particles.
 */
using UnityEngine;
using UniRx;

public class ScubaDiverController : ObstacleController
{
    [Space]
    public ParticleSystem footParticleSystem;
    [Space]
    public int particleEmitValue = 5;


    protected override void Scroll()
    {
        // Each step is owner speed times both speed ratios times the fixed timestep, and
        // MoveTowards never passes destinationX.
        var nextXPos = Mathf.MoveTowards(this.body.position.x, destinationX,
            this.Owner.Speed.Value * this.Owner.speedRatio * speedRatio * Time.fixedDeltaTime);

        this.body.MovePosition(new Vector2(nextXPos, body.position.y));

        if (this.body.position.x <= destinationX)
        {
            this.Destroy();
        }
    }

    public void OnAnimationBurstParticleEmissionRate()
    {
        footParticleSystem.Emit(particleEmitValue);
    }
}
