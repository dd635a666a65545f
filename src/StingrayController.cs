/*
 * Moves a stingray left toward destinationX at a fixed height, capped so it never passes that
 * point.
 */
using UnityEngine;
using UniRx;

public class StingrayController : ObstacleController
{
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
}
