/// <summary>
/// Wraps the spawned PlayerController; the constructor assigns it via AssignPlayer, which can later
/// swap in another controller.
/// </summary>
public class PlayerInfo
{
    // Constructor
    public PlayerInfo(PlayerController playerController)
    {
        AssignPlayer(playerController);
    }

    /// <summary>
    /// Get-only property
    /// </summary>
    public PlayerController PlayerController { get; private set; }    

    public void AssignPlayer(PlayerController playerController)
    {
        this.PlayerController = playerController;
    }
}
