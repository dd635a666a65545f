/*
 * Moves a pufferfish left at the owner's scaled speed while keeping its height, and ties its
 * bubble effect to the puff animation event.
 */
using UnityEngine;
using UniRx;

public class PufferFishController : ObstacleController
{
    private ParticleSystem bubbleEffect;

    protected override void Awake()
    {
        base.Awake();

        bubbleEffect = GetComponentInChildren<ParticleSystem>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Runs after the base class repositions the fish, so bubbles still playing from an earlier
        // puff are stopped.
        bubbleEffect.Stop();
    }

    protected override void Scroll()
    {
        var nextXPos = Mathf.MoveTowards(this.body.position.x, destinationX,
           this.Owner.Speed.Value * this.Owner.speedRatio * speedRatio * Time.fixedDeltaTime);

        this.body.MovePosition(new Vector2(nextXPos, body.position.y));

        if (this.body.position.x <= destinationX)
        {
            this.Destroy();
        }
    }

    public void OnAnimationPuffEvent()
    {
        SoundFxManager.Instance.PlayPufferfishInflate(1f);
        // Plays only from the animation event, so bubbles appear in step with the inflate sound.
        bubbleEffect.Play();
    }
}
