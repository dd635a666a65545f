using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void PlayStartsARunWithTheHud()
    {
        Assert.Contains("HighScoreText: 0", Screen);
        Run("tap PlayButton", "wait 8");
        var screen = Screen;
        Assert.Contains("ScoreText:", screen);
        Assert.Contains("lives=3", screen);
        Assert.Equal(GameState.InGame, GameManager.Instance.CurrentGameState.Value);
    }
}
