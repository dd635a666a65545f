/// <summary>
/// A HUD element that follows a value of the current player; the HUD hands it each new player.
/// </summary>
public abstract class DisplayControllerBase : CustomMonoBehaviour
{
    public abstract void SubscribeToPlayerValue();
}
