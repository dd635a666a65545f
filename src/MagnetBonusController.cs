// While active the player's magnet collider is on and pulls coins in.
public class MagnetBonusController : BonusControllerBase
{
	public PlayerMagnetColliderController playerMagnetColliderController;

	public MagnetBonusController()
	{
		// The type is set in the constructor, before Awake runs.
		BonusType = BonusType.Magnet;
	}

	protected override void Awake()
	{
		base.Awake();
		// This searches under playerController after base.Awake has run.
		playerMagnetColliderController = playerController.GetComponentInChildren<PlayerMagnetColliderController>();
	}

	public override void OnBecomeActive()
	{
		playerMagnetColliderController.IsOn = true;
	}

	public override void OnBecomeDeactive(bool shouldPlayDeactivationAnimation = true)
	{
		// The collider turns off whatever shouldPlayDeactivationAnimation says.
		playerMagnetColliderController.IsOn = false;
	}
}
