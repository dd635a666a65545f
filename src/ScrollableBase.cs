/*
 * Moves a sprite left at its owner's speed from a start point computed from the camera width to
 * the mirrored point, then calls Destroy. OnEnable recomputes that start point, so each reuse of
 * an instance begins again at the right.
 */
using UnityEngine;

// Starts just past the right edge of the view and scrolls left until destinationX, then recycles.
// Objects with a Rigidbody2D are scrolled in FixedUpdate, the others in Update.
public class ScrollableBase : CustomMonoBehaviour
{
    [Space]
    public float speedRatio = 1f;

    protected float destinationX;
    protected SpriteRenderer spriteRenderer;
    protected Rigidbody2D body;

    public ScrollerBase Owner { get; set; }

    protected virtual void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        body = GetComponent<Rigidbody2D>();
    }

    protected virtual void OnEnable()
    {
        CalculateStartUpValues();
    }

    protected virtual void Update()
    {
        if (!body)
        {
            Scroll();
        }
    }

    private void FixedUpdate()
    {
        if (body)
        {
            Scroll();
        }
    }

    protected virtual void Scroll()
    {
        // Three factors multiply: owner speed 4, owner ratio 1 and this ratio 0.5 give 2 units per
        // second.
        float speed = Owner.Speed.Value * Owner.speedRatio * speedRatio;
        if (body)
        {
            body.MovePosition(new Vector2(Mathf.MoveTowards(body.position.x, destinationX, speed * Time.fixedDeltaTime), body.position.y));
            // MovePosition takes effect in the next physics step, so this check sees the position
            // before that move.
            if (body.position.x <= destinationX)
            {
                Destroy();
            }
        }
        else
        {
            Vector3 localPosition = transform.localPosition;
            transform.localPosition = new Vector3(Mathf.MoveTowards(localPosition.x, destinationX, speed * Time.deltaTime), localPosition.y, localPosition.z);
            if (transform.localPosition.x <= destinationX)
            {
                Destroy();
            }
        }
    }

    protected virtual void CalculateStartUpValues()
    {
        float spriteWorldWidth = Mathf.Abs(spriteRenderer.sprite.bounds.size.x * transform.localScale.x);
        // Camera width 10 and sprite width 2 give (10 + 2) / 2 + 0.5 = 6.5, so destinationX is
        // -6.5.
        float startX = (CameraHelper.CameraWidth + spriteWorldWidth) / 2f + 0.5f;

        destinationX = -1 * startX;
        transform.localPosition = new Vector3(startX, transform.localPosition.y, transform.localPosition.z);
    }
}
