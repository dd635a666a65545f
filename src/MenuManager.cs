/*
 * Keeps a single MenuManager and turns menu requests into Animator triggers on its GameObject.
 * ActivateMenu and DeactivateMenu go through SetMenuState, which maps each Menu value to one
 * AnimationController call. ActiveMenu is set by each menu's OnEnable through OnMenuActivated, not
 * by ActivateMenu. So DeactivateMenu targets whichever menu most recently enabled itself.
 */
using UnityEngine;

public class MenuManager : CustomMonoBehaviour
{
    private AnimationController animationController;

    private void Awake()
    {
        // A second MenuManager returns here without creating an AnimationController, so only the
        // first one can fire triggers.
        if(instance) return;
        
        instance = this;
        
        // AnimationController reads the Animator from this GameObject, so that component must be
        // present before Awake runs.
        animationController = new AnimationController(this);    
    }

    private static MenuManager instance;
    public static MenuManager Instance => instance;

    /// <summary>
    /// Stays at the enum's default value until some menu enables and reports itself.
    /// </summary>
    public Menu ActiveMenu { get; private set; }

    public void ActivateMenu(Menu menu)
    {
        SetMenuState(menu, true);
    }

    public void DeactivateMenu()
    {
        // Uses the last reported menu. For example, after the options menu enables, this sets the
        // options deactivate trigger.
        SetMenuState(ActiveMenu, false);
    }

    public void OnMenuActivated(Menu menu)
    {
        ActiveMenu = menu;
    }

    /// <summary>
    /// Menu.None ignores isActive and always sets the deactivate-all trigger. Values with no case
    /// here set no trigger.
    /// </summary>
    private void SetMenuState(Menu menu, bool isActive)
    {
        switch (menu)
        {
            case Menu.None:
                animationController.DeactivateAllMenus();
                break;
            case Menu.Main:
                animationController.SetMainMenuActivation(isActive);
                break;
            case Menu.Options:
                animationController.SetOptionsMenuActivation(isActive);
                break;
            case Menu.Shop:
                animationController.SetShopMenuActivation(isActive);
                break;
            case Menu.InGame:
                animationController.SetInGameMenuActivation(isActive);
                break;
            case Menu.Score:
                animationController.SetScoreMenuActivation(isActive);
                break;
            case Menu.Achievements:
                animationController.SetAchievementsMenuActivation(isActive);
                break;
            case Menu.Leaderboard:
                animationController.SetLeaderboardMenuActivation(isActive);
                break;
        }
    }

    /// <summary>
    /// Holds trigger hashes computed once with Animator.StringToHash, so each SetTrigger call
    /// passes an int instead of hashing a string. The strings must match the trigger parameter
    /// names in the Animator controller, or the triggers do nothing.
    /// </summary>
    public class AnimationController
    {
        private int activateMainMenu = Animator.StringToHash("ActivateMainMenu");
        private int deactivateMainMenu = Animator.StringToHash("DeactivateMainMenu");
        private int activateOptionsMenu = Animator.StringToHash("ActivateOptionsMenu");
        private int deactivateOptionsMenu = Animator.StringToHash("DeactivateOptionsMenu");
        private int activateShopMenu = Animator.StringToHash("ActivateShopMenu");
        private int deactivateShopMenu = Animator.StringToHash("DeactivateShopMenu");
        private int activateInGameMenu = Animator.StringToHash("ActivateInGameMenu");
        private int deactivateInGameMenu = Animator.StringToHash("DeactivateInGameMenu");
        private int activateScoreMenu = Animator.StringToHash("ActivateScoreMenu");
        private int deactivateScoreMenu = Animator.StringToHash("DeactivateScoreMenu");
        private int deactivateAllMenus = Animator.StringToHash("DeactivateAllMenus");
        private int activateAchievementsMenu = Animator.StringToHash("ActivateAchievementsMenu");
        private int deactivateAchievementsMenu = Animator.StringToHash("DeactivateAchievementsMenu");
        private int activateLeaderboardMenu = Animator.StringToHash("ActivateLeaderboardMenu");
        private int deactivateLeaderboardMenu = Animator.StringToHash("DeactivateLeaderboardMenu");

        private Animator animator;

        private MenuManager menuManager;

        public AnimationController(MenuManager menuManager)
        {
            this.menuManager = menuManager;
            this.animator = menuManager.GetComponent<Animator>();
        }

        /// <summary>
        /// Each Set…Activation method picks the activate or the deactivate trigger of one menu.
        /// Opening and closing are animator transitions, not direct SetActive calls.
        /// </summary>
        public void SetMainMenuActivation(bool isActive)
        {
            if (isActive)
            {
                animator.SetTrigger(activateMainMenu);
            }
            else
            {
                animator.SetTrigger(deactivateMainMenu);
            }
        }

        public void SetOptionsMenuActivation(bool isActive)
        {
            if (isActive)
            {
                animator.SetTrigger(activateOptionsMenu);
            }
            else
            {
                animator.SetTrigger(deactivateOptionsMenu);
            }
        }

        public void SetShopMenuActivation(bool isActive)
        {
            if (isActive)
            {
                animator.SetTrigger(activateShopMenu);
            }
            else
            {
                animator.SetTrigger(deactivateShopMenu);
            }
        }

        public void SetInGameMenuActivation(bool isActive)
        {
            if (isActive)
            {
                animator.SetTrigger(activateInGameMenu);
            }
            else
            {
                animator.SetTrigger(deactivateInGameMenu);
            }
        }

        public void SetScoreMenuActivation(bool isActive)
        {
            if (isActive)
            {
                animator.SetTrigger(activateScoreMenu);
            }
            else
            {
                animator.SetTrigger(deactivateScoreMenu);
            }
        }

        public void SetAchievementsMenuActivation(bool isActive)
        {
            if (isActive)
            {
                animator.SetTrigger(activateAchievementsMenu);
            }
            else
            {
                animator.SetTrigger(deactivateAchievementsMenu);
            }
        }

        public void SetLeaderboardMenuActivation(bool isActive)
        {
            if (isActive)
            {
                animator.SetTrigger(activateLeaderboardMenu);
            }
            else
            {
                animator.SetTrigger(deactivateLeaderboardMenu);
            }
        }

        /// <summary>
        /// Fires one trigger, and the Animator controller has to handle it for every menu.
        /// </summary>
        public void DeactivateAllMenus()
        {
            animator.SetTrigger(deactivateAllMenus);
        }
    }
}
