/*
 * Runs the main menu: on enable it shows the stored high score, and its buttons open other menus
 * through MenuManager. Play fades the screen out and only then hides every menu and starts a new
 * game.
 */
using TMPro;
using UniRx;
using UnityEngine;

public class MainMenuController : MenuBase
{
    [Space]
    [SerializeField]
    private TextMeshProUGUI highScoreText;

    public MainMenuController()
    {
        Menu = Menu.Main;
    }

    /// <summary>
    /// The base call records this menu as MenuManager's active menu before the high score text is
    /// written.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        highScoreText.text = GamePlayObserver.Instance.HighScore.Value.ToString();
    }

    public void OnPlayButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

            // FromCoroutine emits once the fade coroutine finishes, so the menus are cleared and
            // the new game starts only after the screen has faded out.
            Observable.FromCoroutine(_ =>
                        FadeScreenEffectController.Instance.FadeOutScreenCoroutine())
                    .Subscribe(_ =>
                    {
                        // Menu.None maps to the animator's deactivate-all trigger in MenuManager.
                        MenuManager.Instance.ActivateMenu(Menu.None);
                        GameManager.Instance.NewGame();
                    });
    }

    public void OnOptionsButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        MenuManager.Instance.ActivateMenu(Menu.Options);
    }

    public void OnShopButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        MenuManager.Instance.ActivateMenu(Menu.Shop);
    }

    public void OnAchievementsButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        MenuManager.Instance.ActivateMenu(Menu.Achievements);
    }

    public void OnLeaderboardButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        MenuManager.Instance.ActivateMenu(Menu.Leaderboard);
    }
}
