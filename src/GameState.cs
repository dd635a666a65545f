/// <summary>
/// The stages of play, from the main menu through a game over.
/// </summary>
public enum GameState
{
    MainMenu,
    NewGame,
    InGame,
    GameOver
}
