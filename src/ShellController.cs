/*
 * Places a shell near the underwater bottom, starting off-screen right with its mirrored exit on
 * the left. Animation events open and close the mouth, playing and stopping its bubbles.
 */
using UnityEngine;
using UniRx;

public class ShellController : ObstacleController
{
	[Space]
	public ParticleSystem particleBubbles;

    protected override void OnEnable()
    {
        this.CalculateStartUpValues();
        // Stops bubbles left over from an earlier use, because only the mouth events turn them
        // back on.
        particleBubbles.Stop();
    }

    public override void Initialize(float bottomSpawnLimitY, float topSpawnLimitY, float spawnSafetyOffsetX)
    {
        var obstacleHeight = this.SpriteRenderer.bounds.size.y;
        // Adds the full sprite height rather than half, so the shell's centre ends up one whole
        // height above the limit.
        var y = bottomSpawnLimitY + obstacleHeight;

        this.transform.position = new Vector3(this.transform.position.x + spawnSafetyOffsetX, y);
    }

    protected override void CalculateStartUpValues()
    {
        var spriteWorldWidth = Mathf.Abs(this.SpriteRenderer.sprite.bounds.size.x * this.SpriteRenderer.transform.localScale.x);
        float cameraWidthPlusHalfSpriteSize = (CameraHelper.CameraWidth + spriteWorldWidth) / 2f + 0.5f;

        //Teki x noktasından çıkacağı ve giriş yapacağı noktalara belirlicez.
        destinationX = -1 * cameraWidthPlusHalfSpriteSize;

        //Teki spawn edicez
        this.transform.localPosition = new Vector2(cameraWidthPlusHalfSpriteSize, ObstacleManager.Instance.spawnBottomLimitUnderWater.position.y + 2f);
    }

    public void OnAnimationOpenMouth()
    {
        // Bubbles play only while the mouth-open animation is active.
        particleBubbles.Play();
    }

    public void OnAnimationCloseMouth()
    {
        particleBubbles.Stop();
    }
}
