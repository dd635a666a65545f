/// <summary>
/// Heart bonus that can only be collected while lives are below PlayerLivesController.MAX_LIVES.
/// When it activates, it plays the heart sound and adds one life.
/// </summary>
public class HeartBonusController : BonusControllerBase
{
	public HeartBonusController()
	{
		BonusType = BonusType.Heart;
	}

	public override bool CheckCollectCondition()
	{
		return playerController.PlayerLivesController.Lives.Value < PlayerLivesController.MAX_LIVES;
	}

	public override void OnBecomeActive()
	{
		PlayPickupSound();
		playerController.PlayerLivesController.Lives.Value++;
	}

	protected override void PlayPickupSound()
	{
		SoundFxManager.Instance.PlayPlayerHeartPickup(1);
	}
}
