/*
 * Moves a fish left at the owner's scaled speed while it bobs up and down along a sine wave.
 */
using UnityEngine;

public class SnakeFishController : ObstacleController
{
	private float moveY;
	[Space]
	public float forceY = 5f;
	[Space]
	public float motionHeight = 2f;

    protected override void Scroll()
    {
        // Example: with the defaults of 2 and 5, vertical velocity swings between -2 and 2 about
        // every 1.26 seconds.
        moveY = motionHeight * Mathf.Sin(forceY * Time.time);
        var speed = this.Owner.speedRatio * this.Owner.Speed.Value * speedRatio;

        body.velocity = new Vector2(-1f * speed, moveY);

        if (this.body.position.x <= destinationX)
        {
            this.Destroy();
        }
    }
}
