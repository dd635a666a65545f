/*
 * Handles the pause menu buttons: each plays a tap sound, and the resume and main-menu paths
 * restore Time.timeScale to 1 before the game continues.
 */
using UnityEngine;

public class InGameMenuController : MenuBase
{
    public InGameMenuController()
    {
        Menu = Menu.InGame;
    }

    public void OnBackButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        Time.timeScale = 1f;
        MenuManager.Instance.DeactivateMenu();
    }

    public void OnContinueButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        Time.timeScale = 1f;
        MenuManager.Instance.DeactivateMenu();
    }

    public void OnOptionsButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        MenuManager.Instance.ActivateMenu(Menu.Options);
    }

    public void OnMainMenuButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        // The menu is deactivated and time restored before GoToMainMenu runs, so that call starts
        // with normal time.
        MenuManager.Instance.DeactivateMenu();
        Time.timeScale = 1f;
        GameManager.Instance.GoToMainMenu(false);
    }
}
