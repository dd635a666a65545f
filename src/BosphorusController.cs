/*
 * On enable, places the sprite at a positive x offset and stores the mirrored negative offset as
 * its destination, both taken from camera and sprite width.
 */
using UnityEngine;

public class BosphorusController : ScrollableBase
{
    private float posY = 5.12f;

    protected override void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    protected override void OnEnable()
    {
        this.CalculateStartUpValues();
    }

    protected override void CalculateStartUpValues()
    {
        float width = Mathf.Abs(this.spriteRenderer.sprite.bounds.size.x * this.spriteRenderer.transform.localScale.x);
        // For example, camera width 10 and sprite width 4 give a start x of 7.5 and a destination
        // of -7.5.
        float destinationX = ((CameraHelper.CameraWidth + width) / 2f) + 0.5f;
        this.destinationX = -1 * destinationX;
        this.transform.localPosition = new Vector3(destinationX, this.posY); 
    }
}
