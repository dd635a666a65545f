/// <summary>
/// The characters the player can pick as the active character.
/// </summary>
public enum PlayableCharacter
{
    Alesta,
    Deniz,
    Mavi
}
