using UnityEngine;
using UniRx;

public class ObstacleController : ScrollableBase
{
	/// <summary>
	/// Set only by subclass constructors. It stays at the enum default for types that never assign
	/// it.
	/// </summary>
	public SpawnLocation SpawnLocation { get; protected set; }

	public SpriteRenderer SpriteRenderer
	{
		get { return spriteRenderer; }
	}

    protected override void Awake()
    {
        this.body = this.GetComponent<Rigidbody2D>();
        // Takes the first SpriteRenderer found on this object or its children. All size maths
        // depends on that one.
        this.spriteRenderer = this.transform.GetComponentInChildren<SpriteRenderer>();
    }

    protected override void OnEnable()
    {
        this.CalculateStartUpValues();
    }

    /// <summary>
    /// Need to call for bottom and top limits
    /// </summary>
    /// <param name="bottomSpawnLimitY"></param>
    /// <param name="topSpawnLimitY"></param>
    /// <param name="spawnSafetyOffsetX"></param>
	public virtual void Initialize(float bottomSpawnLimitY, float topSpawnLimitY, float spawnSafetyOffsetX)
	{
		float spriteWorldHeight = SpriteRenderer.bounds.size.y;
		float heightOffset = spriteWorldHeight / 2f;

		// The centre is picked so the whole sprite stays between the limits. With limits -2 and 4
		// and a height of 2, y falls in [-1, 3].
		float y = Random.Range(bottomSpawnLimitY + heightOffset, topSpawnLimitY - heightOffset);

		this.transform.position = new Vector3(this.transform.position.x + spawnSafetyOffsetX, y);
	}

    /// <summary>
    /// Need to call only for under water bottom
    /// </summary>
    /// <param name="bottomSpawnPointY"></param>
    /// <param name="spawnSafetyOffsetX"></param>
    public virtual void Initialize(float bottomSpawnPointY, float spawnSafetyOffsetX)
    {
        float spriteWorldHeight = this.SpriteRenderer.bounds.size.y;
        float heightOffset = spriteWorldHeight / 2;

        float y = bottomSpawnPointY + heightOffset;

        this.transform.position = new Vector3(this.transform.position.x + spawnSafetyOffsetX, y);
    }

    protected override void CalculateStartUpValues()
    {
        var spriteWorldWidth = Mathf.Abs(spriteRenderer.sprite.bounds.size.x * spriteRenderer.transform.localScale.x);
        // Half the camera width plus half the sprite width plus 0.5. With width 10 and sprite 2,
        // that is 6.5: it spawns at x 6.5 and is removed at -6.5.
        float cameraWidthPlusHalfSpriteSize = (CameraHelper.CameraWidth + spriteWorldWidth) / 2f + 0.5f;

        //Teki x noktasından çıkacağı ve giriş yapacağı noktalara belirlicez.
        destinationX = -1 * cameraWidthPlusHalfSpriteSize;

        //Teki spawn edicez
        this.transform.localPosition = new Vector3(cameraWidthPlusHalfSpriteSize, this.transform.localPosition.y);
	}
}
