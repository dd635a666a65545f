/*
 * Builds, in code, the objects the Initializer, LoadingScene and MainMenu scenes hold. MainMenu
 * makes one root holding the GameManager, the camera, the sound, music, ad and social controllers,
 * and a canvas of menus, HUD, dialogs, count-down and fade screen. Managers keeps the
 * achievements, leaderboard and Facebook controllers in static fields, and AchievementsScreen and
 * LeaderboardScreen fill those fields later, so Managers has to run before those screens.
 * MenuStack owns the menu screens and turns each Menu value into named actions for the canvas
 * animator. The two online screens close themselves by setting that animator's triggers.
 */
using System;
using System.Collections.Generic;
using Rewired.ComponentControls;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Build;

// The scenes "Initializer", "LoadingScene" and "MainMenu" as their scene files would hold them.
static partial class Scenes
{
    public static void Initializer() => Go("Initializer").Add<InitializerController>();

    public static void Loading()
    {
        ObjectManager.PoolInfo = Assets.Pools;
        Go("LoadingIcon").Add<LoadingSceneIndicatorController>();
    }

    // The persistent root: managers, camera, menus, HUD and dialogs. A second load of the scene
    // would bring a copy that GameManager.Awake destroys at once, so it is only built the first time.
    public static void MainMenu()
    {
        // Unity's bool test on an object is false once the object is destroyed, so only a live
        // GameManager stops the build.
        if (GameManager.Instance) return;
        var root = Go("GameManager");
        var gm = root.Add<GameManager>();
        gm.playableCharacterInfos = Assets.Characters;
        root.Add<GamePlayObserver>();
        root.Add<FpsDisplayController>();

        var cam = Go("Main Camera", root.transform, 0, 0, "MainCamera");
        // At z = -10 the camera sits in front of sprites at z = 0 and looks toward them along +z.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        var camera = cam.Add<Camera>();
        // This is half the view height. CameraHelper.CameraHeight is 5.4 × 2 = 10.8 world units,
        // and at a 16:9 aspect CameraWidth is 10.8 × 16/9 = 19.2, so a coin's exit point is -(19.2
        // / 2 + 1) = -10.6.
        camera.orthographicSize = 5.4f;
        camera.backgroundColor = new Color(0.3f, 0.7f, 0.9f);
        // Keeps the camera from following its targets sideways.
        cam.Add<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().FollowHorizontal = false;

        // Must come before the screens: it sets the static achievements, leaderboard and facebook
        // fields that AchievementsScreen and LeaderboardScreen write into, and those fields would
        // otherwise still be null.
        Managers(root.transform);
        var canvas = Go("Canvas", root.transform);
        var menus = new MenuStack();
        // The rules look menus up only when they run, so they can be built here before any screen
        // is added below. The animator they feed goes to the two screens whose back buttons set
        // its triggers.
        var animator = canvas.Anim(menus.Rules());
        canvas.Add<MenuManager>();

        // Each Add hides its screen, so every menu starts inactive until a rule shows it.
        menus.Add(Menu.Main, MainMenuScreen(canvas.transform));
        menus.Add(Menu.Options, OptionsScreen(canvas.transform));
        menus.Add(Menu.Shop, ShopScreen(canvas.transform));
        menus.Add(Menu.InGame, InGameScreen(canvas.transform));
        menus.Add(Menu.Score, ScoreScreen(canvas.transform));
        menus.Add(Menu.Achievements, AchievementsScreen(canvas.transform, animator));
        menus.Add(Menu.Leaderboard, LeaderboardScreen(canvas.transform, animator));
        // The HUD, dialogs, count-down and fade are not in the stack, so they are not hidden here
        // and no rule names them.
        Hud(canvas.transform);
        GameOverDialog(canvas.transform);
        PromptDialog(canvas.transform);
        var countDown = Go("CountDown", canvas.transform).Add<CountDownController>();
        Set(countDown, "countDownText", Text(countDown.transform, "CountDownText"));
        var fade = Go("Fade", canvas.transform).Add<FadeScreenEffectController>();
        // The curtain is black; the fade controller changes only its alpha and turns the image off
        // at 0.
        var curtain = Image(fade.transform, "Curtain");
        curtain.color = Color.black;
        Set(fade, "image", curtain);
    }

    /// <summary>
    /// Managers sets these once, and AchievementsScreen and LeaderboardScreen read them during the
    /// same MainMenu build.
    /// </summary>
    static AchievementsController achievements;
    static LeaderboardController leaderboard;
    static FacebookController facebook;

    static void Managers(Transform root)
    {
        var m = Go("Managers", root).transform;
        Set(Go("AudioManager", m).Add<AudioManager>(), "audioMixer", new AudioMixer { name = "Mixer" });

        var sfx = Go("SoundFxManager", m);
        var fx = sfx.Add<SoundFxManager>();
        var source = sfx.Add<AudioSource>();
        var died = Go("PlayerDied", sfx.transform).Add<AudioSource>();
        // Both sources are kept from playing by themselves when they wake.
        source.playOnAwake = died.playOnAwake = false;
        Set(fx, "audioSource", source);
        Set(fx, "playerDiedAudioSource", died);
        // Each Sounds key is the member name passed to Set, and its value is what gets stored
        // there.
        foreach (var sound in Assets.Sounds) Set(fx, sound.Key, sound.Value);

        var music = Go("SoundTrackManager", m);
        var track = music.Add<SoundTrackManager>();
        var musicSource = music.Add<AudioSource>();
        musicSource.playOnAwake = false;
        Set(track, "audioSource", musicSource);
        Set(track, "mainMenuTheme", Assets.MainMenuTheme);

        var ads = Go("UnityAdManager", m).Add<UnityAdManager>();
        Set(ads, "interstitialPlacementID", "video");
        Set(ads, "rewardedAdPlacementID", "rewardedVideo");
        Go("DifficultyController", m).Add<DifficultyController>();
        Go("CloudController", m).Add<CloudController>();
        achievements = Go("AchievementsController", m).Add<AchievementsController>();
        leaderboard = Go("LeaderboardController", m).Add<LeaderboardController>();
        leaderboard.leaderboardId = "HighScores";
        facebook = Go("FacebookController", m).Add<FacebookController>();
        Go("SocialPlatformController", m).Add<SocialPlatformController>();
    }

    // Menus start hidden; the menu animator shows one at a time and goes back to the one below
    // when the shown one is closed.
    class MenuStack
    {
        /// <summary>
        /// Screens by menu, and the stack of opened screens with the top, the only active one,
        /// last.
        /// </summary>
        readonly Dictionary<Menu, GameObject> menus = new Dictionary<Menu, GameObject>();
        readonly List<GameObject> shown = new List<GameObject>();

        /// <summary>
        /// Adding a menu again replaces the earlier screen in the map.
        /// </summary>
        public void Add(Menu menu, GameObject screen) { screen.SetActive(false); menus[menu] = screen; }

        /// <summary>
        /// Hides the current top, then moves the screen to the top so it is listed only once.
        /// Example: with shown = [Main, Options], showing Main hides Options, removes Main to leave
        /// [Options], then pushes it for [Options, Main]; a later Hide(Main) gives [Options] and
        /// shows Options again.
        /// </summary>
        void Show(GameObject screen)
        {
            if (shown.Count > 0 && shown[shown.Count - 1] == screen) return;
            if (shown.Count > 0) shown[shown.Count - 1].SetActive(false);
            shown.Remove(screen);
            shown.Add(screen);
            screen.SetActive(true);
        }

        void Hide(GameObject screen)
        {
            // A screen that was never shown is ignored. Hiding one below the top removes it but
            // leaves the top as it is.
            if (!shown.Remove(screen)) return;
            screen.SetActive(false);
            if (shown.Count > 0) shown[shown.Count - 1].SetActive(true);
        }

        public (string, Action<Animator>)[] Rules()
        {
            // Starts with one DeactivateAllMenus rule, which empties the stack without showing
            // anything. Then comes an Activate…Menu and a Deactivate…Menu rule for every Menu
            // value except None, e.g. ActivateShopMenu and DeactivateShopMenu.
            var rules = new List<(string, Action<Animator>)>
            {
                ("DeactivateAllMenus", _ => { foreach (var s in shown) s.SetActive(false); shown.Clear(); })
            };
            foreach (Menu menu in Enum.GetValues(typeof(Menu)))
            {
                if (menu == Menu.None) continue;
                // Each loop pass captures its own menu, and menus[menu] is read only when the rule
                // fires, so a Menu value that was never added throws KeyNotFoundException at that
                // time.
                rules.Add(("Activate" + menu + "Menu", _ => Show(menus[menu])));
                rules.Add(("Deactivate" + menu + "Menu", _ => Hide(menus[menu])));
            }
            return rules.ToArray();
        }
    }

    /// <summary>
    /// Makes a named child of the canvas with a T component and returns that component.
    /// </summary>
    static T Screen<T>(Transform canvas, string name) where T : Component => Go(name, canvas).Add<T>();

    static GameObject MainMenuScreen(Transform canvas)
    {
        var menu = Screen<MainMenuController>(canvas, "MainMenu");
        var t = menu.transform;
        Text(t, "Title", "", "AppName");
        Text(t, "BestLabel", "", "ScoreMenu/Best");
        Set(menu, "highScoreText", Text(t, "HighScoreText"));
        Touch(t, "PlayButton", menu.OnPlayButtonTapped, "UI/Menus/ShopMenu/Play");
        Touch(t, "ShopButton", menu.OnShopButtonTapped, "UI/Menus/ShopMenu/Shop");
        Touch(t, "OptionsButton", menu.OnOptionsButtonTapped, "OptionsMenu/Options");
        Touch(t, "AchievementsButton", menu.OnAchievementsButtonTapped, "Achievement/AchievementMenuTitle");
        Touch(t, "LeaderboardButton", menu.OnLeaderboardButtonTapped, "Leaderboard/LeaderboardHeader");
        return menu.gameObject;
    }

    static GameObject OptionsScreen(Transform canvas)
    {
        var menu = Screen<OptionsMenuController>(canvas, "OptionsMenu");
        var t = menu.transform;
        Text(t, "Title", "", "OptionsMenu/Options");
        Text(t, "LanguagesLabel", "", "OptionsMenu/Languages");
        Text(t, "CurrentLanguage", "", "OptionsMenu/CurrentLanguage");
        // One button per language: its CustomSetLanguage gets the language name and runs
        // ApplyLanguage on click. The label is Türkçe for Turkish and the name itself otherwise.
        foreach (var language in new[] { "English", "Turkish" })
        {
            var button = Button(t, language + "Button");
            button.gameObject.Add<Image>();
            var setLanguage = button.gameObject.Add<CustomSetLanguage>();
            setLanguage._Language = language;
            button.gameObject.Add<CheckIconController>();
            button.onClick.AddListener(setLanguage.ApplyLanguage);
            Text(button.transform, "Label", language == "English" ? "English" : "Türkçe");
        }
        Text(t, "MusicLabel", "", "OptionsMenu/Music");
        // Each - and + button gets a Label child holding its sign, and the volume text is made
        // between them.
        Text(Touch(t, "MusicDownButton", menu.OnMusicDownButtonTapped).transform, "Label", "-");
        Set(menu, "musicVolumeText", Text(t, "MusicVolumeText"));
        Text(Touch(t, "MusicUpButton", menu.OnMusicUpButtonTapped).transform, "Label", "+");
        Text(t, "EffectsLabel", "", "OptionsMenu/Effects");
        Text(Touch(t, "EffectsDownButton", menu.OnEffectsDownButtonTapped).transform, "Label", "-");
        Set(menu, "effectsVolumeText", Text(t, "EffectsVolumeText"));
        Text(Touch(t, "EffectsUpButton", menu.OnEffectsUpButtonTapped).transform, "Label", "+");
        Touch(t, "BackButton", menu.OnBackButtonTapped, "UI/Back");
        return menu.gameObject;
    }

    static GameObject ShopScreen(Transform canvas)
    {
        var shop = Screen<ShopMenuController>(canvas, "ShopMenu");
        var t = shop.transform;
        Text(t, "Title", "", "UI/Menus/ShopMenu/Shop");
        Set(shop, "coinsText", Text(t, "CoinsText"));

        var tabs = Go("Tabs", t).Add<TabController>();
        Set(tabs, "activateFirstTab", false);
        tabs.tabInfoList = new List<TabController.TabInfo>();
        RadioPanelController characters = null, costumes = null;
        // The first pass makes the Characters tab and panel and the second the Costumes ones, so
        // the array order decides which radio controller each shop field gets.
        foreach (var (name, term) in new[] { ("Characters", "UI/Menus/ShopMenu/Characters"), ("Costumes", "UI/Shop/Costumes") })
        {
            var active = Go(name + "Tab", tabs.transform);
            Text(active.transform, "ActiveTab", "", term);
            var content = Go(name + "Panel", t);
            var radio = content.Add<RadioPanelController>();
            if (characters == null) characters = radio; else costumes = radio;
            tabs.tabInfoList.Add(new TabController.TabInfo
            {
                tabActiveHeader = active,
                tabInactiveHeaderButton = Touch(tabs.transform, name + "TabButton", null, term),
                content = content
            });
        }
        Set(shop, "charactersPanelRadioController", characters);
        Set(shop, "costumesPanelRadioController", costumes);
        Set(shop, "tabController", tabs);
        Set(shop, "characterPanelItemPrefab", Assets.CharacterItem);
        Set(shop, "costumePanelItemPrefab", Assets.CostumeItem);

        var info = Go("InfoPanel", t).Add<PlayableCharacterInfoPanelController>();
        var it = info.transform;
        Set(info, "portraitContainerController", Assets.Portraits(it));
        Set(info, "titleText", Text(it, "TitleText"));
        Set(info, "descriptionText", Text(it, "DescriptionText"));
        var button = Touch(it, "ActionButton");
        Set(info, "button", button);
        Set(info, "buttonText", Text(button.transform, "Label"));
        Set(info, "buttonCoinIconImage", Image(button.transform, "CoinIcon", false));

        Touch(t, "OptionsButton", shop.OnOptionsButtonTapped, "OptionsMenu/Options");
        Touch(t, "BackButton", shop.OnBackButtonTapped, "UI/Back");
        return shop.gameObject;
    }

    static GameObject InGameScreen(Transform canvas)
    {
        var menu = Screen<InGameMenuController>(canvas, "InGameMenu");
        var t = menu.transform;
        Text(t, "Title", "", "InGameMenu/Pause");
        Touch(t, "ContinueButton", menu.OnContinueButtonTapped, "InGameMenu/Continue");
        Touch(t, "OptionsButton", menu.OnOptionsButtonTapped, "InGameMenu/Options");
        Touch(t, "MainMenuButton", menu.OnMainMenuButtonTapped, "InGameMenu/MainMenu");
        Touch(t, "BackButton", menu.OnBackButtonTapped, "UI/Back");
        return menu.gameObject;
    }

    static GameObject ScoreScreen(Transform canvas)
    {
        var menu = Screen<ScoreMenuController>(canvas, "ScoreMenu");
        var t = menu.transform;
        Text(t, "Title", "", "ScoreMenu/Welldone");
        Set(menu, "portraitContainerController", Assets.Portraits(t));
        Text(t, "YourScoreLabel", "", "ScoreMenu/YourScore");
        Set(menu, "yourScoreText", Text(t, "YourScoreText"));
        Text(t, "BestLabel", "", "ScoreMenu/Best");
        Set(menu, "bestScoreText", Text(t, "BestScoreText"));
        Text(t, "CoinsLabel", "", "ScoreMenu/Coins");
        Set(menu, "coinText", Text(t, "CoinText"));
        var ad = Touch(t, "RewardedAdButton", menu.OnRewardedAdButtonTapped, "UI/ScoreMenu/Earn");
        Set(menu, "rewardBasedAdButton", ad);
        Set(menu, "rewardedAdsButtonCoinText", Text(ad.transform, "CoinText"));
        Touch(t, "PlayAgainButton", menu.OnPlayAgainButtonTapped, "ScoreMenu/Playagain");
        Touch(t, "ShopButton", menu.OnShopButtonTapped, "UI/Menus/ShopMenu/Shop");
        Touch(t, "AchievementsButton", menu.OnAchievementButtonTapped, "Achievement/AchievementMenuTitle");
        Touch(t, "LeaderboardButton", menu.OnLeaderboardButtonTapped, "Leaderboard/LeaderboardHeader");
        Touch(t, "BackButton", menu.OnBackButtonTapped, "UI/Back");
        return menu.gameObject;
    }

    // Its back button is wired in the scene to the button sound and the menu animator's trigger.
    static TouchButton BackToMenu(Transform t, Animator animator, string trigger) => Touch(t, "BackButton", () =>
    {
        SoundFxManager.Instance.PlayButtonTap();
        animator.SetTrigger(trigger);
    }, "UI/Back");

    static GameObject AchievementsScreen(Transform canvas, Animator animator)
    {
        var menu = Go("AchievementsMenu", canvas);
        Text(menu.transform, "Title", "", "Achievement/AchievementMenuTitle");
        var items = Go("Items", menu.transform);
        // These go straight into the AchievementsController that Managers made, not onto the menu
        // object.
        achievements.itemContainer = items;
        achievements.achievementSlot = Assets.AchievementSlot;
        achievements.unlockAchievementImageColor = new Color(1f, 0.85f, 0.2f);
        Set(achievements, "achievementIconList", Assets.AchievementIcons());
        // Closing runs the DeactivateAchievementsMenu rule, which hides this screen and shows
        // again the one under it.
        BackToMenu(menu.transform, animator, "DeactivateAchievementsMenu");
        return menu;
    }

    static GameObject LeaderboardScreen(Transform canvas, Animator animator)
    {
        var menu = Go("LeaderboardMenu", canvas);
        var t = menu.transform;
        Text(t, "Title", "", "Leaderboard/LeaderboardHeader");
        var tabs = Go("Tabs", t).Add<TabController>();
        tabs.tabInfoList = new List<TabController.TabInfo>();
        var buttons = new List<TouchButton>();
        // Friends comes first and All second; the indexes 0 and 1 below rely on that order.
        foreach (var (name, term) in new[] { ("Friends", "Leaderboards/Friends"), ("All", "Leaderboards/All") })
        {
            var active = Go(name + "Tab", tabs.transform);
            Text(active.transform, "ActiveTab", "", term);
            var button = Touch(tabs.transform, name + "TabButton", null, term);
            buttons.Add(button);
            tabs.tabInfoList.Add(new TabController.TabInfo { tabActiveHeader = active, tabInactiveHeaderButton = button, content = Go(name + "List", t) });
        }
        // The All list goes to the leaderboard controller and the Friends list to the Facebook
        // controller, and both use the same row prefab.
        Set(leaderboard, "itemContainer", tabs.tabInfoList[1].content);
        Set(leaderboard, "rowPrefab", Assets.LeaderboardRow);
        Set(facebook, "itemContainer", tabs.tabInfoList[0].content);
        Set(facebook, "rowPrefab", Assets.LeaderboardRow);
        var tabController = menu.Add<LeaderboardTabController>();
        // The tab controller gets the two tab buttons, Friends first.
        tabController.facebookLeaderboardTabController = buttons[0];
        tabController.allLeaderboardTabController = buttons[1];
        BackToMenu(t, animator, "DeactivateLeaderboardMenu");
        return menu;
    }

    static void Hud(Transform canvas)
    {
        var hud = Go("Hud", canvas).Add<HudController>();
        var root = Go("HudRoot", hud.transform).transform;
        Set(hud, "hudRoot", root.gameObject);
        Set(hud, "scoreText", Text(root, "ScoreText"));
        Set(hud, "coinsText", Text(root, "CoinsText"));
        Set(hud, "heartContainer", Go("Hearts", root).transform);
        Set(hud, "heartPrefab", Assets.Heart);
        var multiplier = Go("ScoreMultiplier", root).Add<ScoreMultiplierDisplayController>();
        Set(multiplier, "scoreMultiplierText", Text(multiplier.transform, "MultiplierText"));
        Text(Touch(root, "PauseButton", hud.OnPauseButtonTapped).transform, "Label", "II");
    }

    static void GameOverDialog(Transform canvas)
    {
        var dialog = Go("GameOverDialog", canvas).Add<GameOverPromptDialogController>();
        var c = Go("Canvas", dialog.transform).transform;
        Set(dialog, "canvas", c.gameObject);
        Set(dialog, "messageText", Text(c, "MessageText"));
        // Both dialog buttons are made without a handler and handed to the dialog controller.
        Set(dialog, "positiveButton", Touch(c, "ContinueButton", null, "UI/PromptDialog/Yes"));
        Set(dialog, "negativeButton", Touch(c, "GiveUpButton", null, "UI/PromptDialog/No"));
    }

    static void PromptDialog(Transform canvas)
    {
        var dialog = Go("PromptDialog", canvas).Add<PromptDialogController>();
        var c = Go("Canvas", dialog.transform).transform;
        Set(dialog, "canvas", c.gameObject);
        Set(dialog, "messageText", Text(c, "MessageText"));
        // Each prefix names a pair of members, e.g. positive gives positiveButton and
        // positiveButtonText; each term goes to that button's label text.
        foreach (var (field, name, term) in new[] { ("positive", "YesButton", "UI/PromptDialog/Yes"), ("negative", "NoButton", "UI/PromptDialog/No"), ("information", "OkButton", "UI/PromptDialog/Ok") })
        {
            var button = Touch(c, name);
            Set(dialog, field + "Button", button);
            Set(dialog, field + "ButtonText", Text(button.transform, "Label", "", term));
        }
    }
}
