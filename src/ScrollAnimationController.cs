using UnityEngine;

// Scrolls a seamless overlay sprite (two copies of its pattern side by side) left with the game,
// jumping back by half its width so it loops.
public class ScrollAnimationController : CustomMonoBehaviour
{
    [Space]
    [SerializeField]
    private float speedRatio = 1f;

    protected SpriteRenderer spriteRenderer;

    private float startX;
    private float offset;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        startX = transform.localPosition.x;
    }

    protected virtual void Update()
    {
        float loopWidth = spriteRenderer.bounds.size.x / 2f;
        offset = (offset + GameSceneController.Instance.FinalSpeed.Value * speedRatio * Time.deltaTime) % loopWidth;
        transform.localPosition = new Vector3(startX - offset, transform.localPosition.y, transform.localPosition.z);
    }
}
