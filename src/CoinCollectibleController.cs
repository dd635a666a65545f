using UnityEngine;

// A scrolling coin that keeps the place it was spawned at; inside the magnet's collider it flies
// to the player.
public class CoinCollectibleController : ScrollableBase
{
    [Space]
    [SerializeField]
    private float magnetFlySpeed = 40f;

    private Transform magnetTarget;

    protected override void OnEnable()
    {
        magnetTarget = null;
        base.OnEnable();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<PlayerMagnetColliderController>())
        {
            magnetTarget = other.transform;
        }
    }

    protected override void Scroll()
    {
        if (magnetTarget)
        {
            transform.position = Vector3.MoveTowards(transform.position, magnetTarget.position, magnetFlySpeed * Time.deltaTime);
            return;
        }

        base.Scroll();
    }

    protected override void CalculateStartUpValues()
    {
        destinationX = -1 * (CameraHelper.CameraWidth / 2f + 1f);
    }
}
