/*
 * Scrolls a background sprite leftward at the owner's speed times both speed ratios until it
 * passes left of the camera view, then destroys it. Awake caches half the camera width before
 * CalculateStartUpValues needs it for destinationX.
 */
using UnityEngine;
using PathologicalGames;

public class AboveWaterBackgroundController : ScrollableBase
{
    float halfCameraWidth;

    protected override void Awake()
    {
        base.Awake();

        halfCameraWidth = CameraHelper.CameraWidth / 2f;
    }

    protected override void Scroll()
    {
        float oldLocalPositionX = transform.localPosition.x;
        float newLocalPositionX = Mathf.MoveTowards(oldLocalPositionX, destinationX, Owner.Speed.Value * Owner.speedRatio * speedRatio * Time.deltaTime);
        transform.localPosition = new Vector3(newLocalPositionX, transform.localPosition.y);

        // Draw order tracks x: at x = 2.345 the order is 235, so sprites further right draw on
        // top.
        spriteRenderer.sortingOrder = Mathf.RoundToInt(transform.localPosition.x * 100);

        if (transform.localPosition.x <= destinationX)
        {
            Destroy();
        }
    }

    //	Calculate destinationX, it lies left of the camera by half the camera width plus the background width and one unit.
    protected override void CalculateStartUpValues()
    {
        destinationX = -1 * (halfCameraWidth + spriteRenderer.sprite.bounds.size.x * transform.localScale.x + 1f);
    }
}
