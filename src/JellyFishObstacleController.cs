using UnityEngine;
using UniRx;

/// <summary>
/// RigidBody'sini modifiye ederek scroll kısmımızı çizeceğiz. Teki yukarı doğru hareket edebilsin diye
/// </summary>
public class JellyFishObstacleController : ObstacleController
{
    /// <summary>
    /// This is set and cleared only by animation events, and it picks which vertical speed Scroll
    /// uses.
    /// </summary>
    private bool speedBoost;

    //SMOOTH HAREKET ETSİN DİYE BU HESAPLAMALARI KULLANDIK.
    float destinationY;//Teki dönüş için belirlediğimiz kamera koordinatı
    [Space]
    public float speed = 2f;
    public float boostSpeed = 10f;
    private float topLimitY;
    private Transform waterSurfaceLine;

    public JellyFishObstacleController()
    {
        this.SpawnLocation = global::SpawnLocation.BottomUnderWater;
    }

    protected override void Awake()
    {
        base.Awake();

        // Throws if no object is tagged WaterSurface when Awake runs.
        waterSurfaceLine = GameObject.FindGameObjectWithTag("WaterSurface").transform;
    }

    protected override void OnEnable()
    {
        this.CalculateStartUpValues();
    }

    protected override void CalculateStartUpValues()
    {
        //Silme
        var spriteWorldWidth = Mathf.Abs(this.SpriteRenderer.sprite.bounds.size.x * this.transform.localScale.x);
        float cameraWidthPlusHalfSpriteSize = (CameraHelper.CameraWidth + spriteWorldWidth) / 2f + 0.5f;

        //Teki x noktasından çıkacağı ve giriş yapacağı noktalara belirlicez.
        destinationX = -1 * cameraWidthPlusHalfSpriteSize;

        //Silme
        var spriteWorldHeight = Mathf.Abs(this.SpriteRenderer.sprite.bounds.size.y * this.transform.localScale.y);
        // Aims above the top of the view so the jellyfish keeps rising until the cap stops it.
        float cameraHeightPlusHalfSpriteSize = (CameraHelper.CameraHeight + spriteWorldHeight) / 2 + 0.5f;

        destinationY = cameraHeightPlusHalfSpriteSize;

        // The cap keeps the whole sprite below the surface line. If that object has since been
        // destroyed, the cap becomes y 0.
        topLimitY = waterSurfaceLine ? waterSurfaceLine.position.y - spriteWorldHeight / 2f : 0f;
        //Yüzeyin en fazla ne kadar üstüne çıkacağını belirlemek için bir limit tanımlıyoruz.

        //Teki spawn edicez
        this.transform.localPosition = new Vector3(cameraWidthPlusHalfSpriteSize + (cameraWidthPlusHalfSpriteSize / 1.5f), this.body.position.y);
    }

    protected override void Scroll()
    {
        var nextXPos = Mathf.MoveTowards(this.body.position.x, destinationX,
            this.Owner.Speed.Value * this.Owner.speedRatio * speedRatio * Time.fixedDeltaTime);

        // Vertical speed ignores the game speed. It is 2 or 10 units per second, depending on the
        // boost flag.
        var nextYPos = speedBoost ? Mathf.MoveTowards(body.position.y, destinationY, Time.fixedDeltaTime * boostSpeed) : Mathf.MoveTowards(body.position.y, destinationY, Time.fixedDeltaTime * speed);

        // The cap is applied after the step, so it holds even when the boost would overshoot.
        nextYPos = Mathf.Min(nextYPos, topLimitY);

        this.body.MovePosition(new Vector2(nextXPos, nextYPos));

        // MoveTowards stops exactly on destinationX, so this check is always reached.
        if (this.body.position.x <= destinationX)
        {
            this.Destroy();
        }
    }

    public void OnAnimationBoostSpeedEvent()
    {
        speedBoost = true;
    }

    public void OnAniamationNormalSpeedEvent()
    {
        speedBoost = false;
    }
}
