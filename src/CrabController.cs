/*
 * Places a crab just past the right camera edge, on the underwater ground spawn point's height,
 * with the mirrored left point as its exit. Animation events change its speed ratio and play the
 * attack sound.
 */
using UnityEngine;

public class CrabController : ObstacleController
{
    protected override void OnEnable()
    {
        this.CalculateStartUpValues();
	    // Clears any earlier x mirroring each time the crab is enabled, after it has been
	    // repositioned.
	    this.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    protected override void CalculateStartUpValues()
    {
        //Silme
        var spriteWorldWidth = Mathf.Abs(this.SpriteRenderer.sprite.bounds.size.x * this.SpriteRenderer.transform.localScale.x);
        // Example: camera width 10 and sprite width 2 give (10 + 2) / 2 + 0.5 = 6.5, so the crab
        // spawns at x 6.5 and exits at -6.5.
        float cameraWidthPlusHalfSpriteSize = (CameraHelper.CameraWidth + spriteWorldWidth) / 2f + 0.5f;

        //Teki x noktasından çıkacağı ve giriş yapacağı noktalara belirlicez.
        destinationX = -1 * cameraWidthPlusHalfSpriteSize;

        //Teki spawn edicez
        this.transform.localPosition = new Vector2(cameraWidthPlusHalfSpriteSize, GroundObstacleSpawner.Instance.spawnGroundUnderWaterPoint.position.y);
    }

    public void OnAnimationAttackStart()
    {
        this.speedRatio = 1f;
    }

    public void OnAnimationAttackFinish()
    {
        // Runs at 1.2 between attacks and drops back to 1 when an attack starts.
        this.speedRatio = 1.2f;
    }

    public void OnAttack()
    {
        SoundFxManager.Instance.PlayCrabAttack(1f);
    }
}
