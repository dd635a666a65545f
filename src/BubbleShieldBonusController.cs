using UnityEngine;

// The shield's sprite shows while it is active; a hit pops it.
public class BubbleShieldBonusController : BonusControllerBase
{
	private SpriteRenderer spriteRenderer;

	public bool IsBubbleShieldActive
	{
		get { return spriteRenderer.enabled; }
		private set { spriteRenderer.enabled = value; }
	}

	public BubbleShieldBonusController()
	{
		BonusType = BonusType.BubbleShield;
	}

	protected override void Awake()
	{
		base.Awake();
		spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.enabled = false;
	}

	public override void OnBecomeActive()
	{
		IsBubbleShieldActive = true;
	}

	public override void OnBecomeDeactive(bool shouldPlayDeactivationAnimation = true)
	{
		IsBubbleShieldActive = false;
	}

	// The popped shield leaves the player blinking and unhurt for a moment.
	public void OnForceDeactivation()
	{
		OnBecomeDeactive();
		playerController.AnimationController.GetDamage(true);
	}
}
