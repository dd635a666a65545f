/*
 * Drives a seagull that spawns in a random band above water and moves left by setting its
 * velocity. About half of the birds subscribe to the travelled distance and dive once they are
 * distanceFlyToDive past their spawn point. Scroll switches between the fly and swim animations as
 * the bird crosses the bottom limit above water. OnDisable clears the dive gravity so a reused
 * bird starts out level.
 */
using UnityEngine;
using UniRx;

public class SeagullController : ObstacleController
{
	private Animator anim;
	private int fly = Animator.StringToHash("Fly");
	private int swim = Animator.StringToHash("Swim");
    private ParticleSystem bubblesParticle;

	private bool inWater = false;
	[Space]
	public float distanceFlyToDive = 10f;
	[Space]
	public float diveSpeed = 40f;


    public SeagullController()
    {
        this.SpawnLocation = global::SpawnLocation.AboveWater;
    }

    protected override void Awake()
    {
        base.Awake();

        anim = this.GetComponent<Animator>();
        bubblesParticle = GetComponentInChildren<ParticleSystem>();
    }

    protected override void OnEnable()
    {
        this.CalculateStartUpValues();
        // Runs after CalculateStartUpValues has set x, so the 6 offset is added to the right-edge
        // spawn x.
        this.Initialize(ObstacleManager.Instance.spawnBottomLimitAboveWater.localPosition.y, ObstacleManager.Instance.spawnTopLimitAboveWater.localPosition.y, 6f);
        // Resets the water state so the first Scroll compares against flying, whatever state the
        // bird was in before.
        inWater = false;
        bubblesParticle.Stop();
    }

    private void OnDisable()
    {
	    // Undoes the gravity set by a dive, so the next use flies straight until its own dive
	    // fires.
	    body.gravityScale = 0f;
    }

    public override void Initialize(float bottomSpawnLimitY, float topSpawnLimitY, float spawnSafetyOffsetX)
    {
        float spriteWorldHeight = SpriteRenderer.bounds.size.y;
        float heightOffset = spriteWorldHeight / 2f;

        // Both ends are raised by half the sprite height. This differs from the base version,
        // which lowers the top end.
        float y = Random.Range(bottomSpawnLimitY + heightOffset, topSpawnLimitY + heightOffset);

        this.transform.localPosition = new Vector3(this.transform.localPosition.x + spawnSafetyOffsetX, y);
    }

    protected override void CalculateStartUpValues()
    {
        base.CalculateStartUpValues();


        // The integer overload returns -1 or 0, so a dive is scheduled about half the time.
        if (Random.Range(-1, 1) >= 0)
        {
            //Yaratıldıktan 10 metre sonra diveSpeed hızında suyun altına inmesi için hesaplamalarımızı yapalım.
            var startPos = GamePlayObserver.Instance.DistanceTravelled.Value;
            // Fires once, the first time the travelled distance passes distanceFlyToDive beyond
            // the spawn point, unless the bird is recycled before.
            GamePlayObserver.Instance.DistanceTravelled
	            .Where(value => value - startPos > distanceFlyToDive)
	            .Take(1)
	            .TakeUntilDisable(gameObject)
	            .Subscribe(_ =>
	            {
		            // A negative scale makes gravity act opposite to the project's gravity,
		            // working against the downward velocity set next.
		            body.gravityScale = -2f;
		            // Dive speed is scaled by 80 to 100 percent at random, so birds do not dive in
		            // lockstep.
		            body.velocity = new Vector2(body.velocity.x, -1f * diveSpeed * Random.Range(0.8f, 1f));
	            });

            //Yine burada küçük hız farkları yaratımızı yapıyoruz böylece dive hareketleri daha doğal görünüyor.

        }
    }

    protected override void Scroll()
    {
        this.PlayFlyOrSwimAnimation();

        // Only x is overwritten each call, so the vertical motion from the dive and gravity
        // carries on.
        body.velocity = new Vector2(-1f * this.Owner.speedRatio * this.Owner.Speed.Value * speedRatio, body.velocity.y);
        // Turns the body to follow its current velocity, offset by 180 degrees.
        body.rotation = Extensions.GetAngle(body.velocity) + 180;

        if (this.body.position.x <= destinationX)
        {
            this.Destroy();
        }
    }

	private void PlayFlyOrSwimAnimation()
	{
		// The inWater flag makes each trigger fire once per crossing instead of on every call.
		if(this.transform.localPosition.y <= ObstacleManager.Instance.spawnBottomLimitAboveWater.localPosition.y && !inWater)
		{
			inWater = true;
			anim.SetTrigger(swim);
            bubblesParticle.Play();
		}
		else if(this.transform.localPosition.y > ObstacleManager.Instance.spawnBottomLimitAboveWater.localPosition.y && inWater)
		{
			inWater = false;
			anim.SetTrigger(fly);
            bubblesParticle.Stop();
		}
	}
}
