/*
 * Runs the game's lifecycle as a persistent singleton: it survives scene loads, tracks a reactive
 * game state, and on each scene load either shows the main menu or, for a new game, spawns the
 * player, starts spawning and scoring, and releases control after a fade-in and countdown. On
 * player death it slows the game to a stop and offers a continue through a prompt, then resumes or
 * shows the score menu. NewGame and GoToMainMenu set the state before loading a scene, because
 * OnSceneLoaded reads that state to decide what to build. Gameplay subscriptions share one
 * CompositeDisposable that is cleared when a game is left or restarted.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using PathologicalGames;
using TMPro;
using UnityEngine.Events;

public class GameManager : CustomMonoBehaviour
{
    public const int PIXEL_PER_UNIT = 100;
    public const string MAIN_MENU_SCENE = "MainMenu";
    public const string GAME_SCENE = "Game";

    private static GameManager instance;

    /// <summary>
    /// Only get useful in Game Scene.
    /// </summary>
    ProCamera2D proCamera2D;

    private Color gameSceneCameraBackgroundColor;
    private Color mainMenuSceneCameraBackgroundColor = Color.black;

    /// <summary>
    /// Holds subscriptions that belong to one play session; CleanUp and GoToMainMenu clear it so
    /// per-frame scoring and pending countdown callbacks stop.
    /// </summary>
    CompositeDisposable gamePlayCompositeDisposable = new CompositeDisposable();

    /// <summary>
    /// True only until the first scene load, used to redirect a start in any scene other than the
    /// main menu.
    /// </summary>
    bool isFirstTime = true;

    /// <summary>
    /// Accumulates fractions of a second between whole-second increments of TotalInGameTime.
    /// </summary>
    float tempInGameTime;

    [Space]
    [Reorderable]
    public List<PlayableCharacterInfo> playableCharacterInfos;

    //	Constructor
    public GameManager()
    {

    }

    /// <summary>
    /// Get-only property.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Get-only property.
    /// </summary>
    public string Version
    {
        get
        {
            return Application.version;
        }
    }

    public PlayerInfo PlayerInfo { get; private set; }

    public ReactiveProperty<GameState> CurrentGameState { get; private set; }

    public PlayableCharacter ActiveCharacter { get; set; }

    //	Initialization
    //	Awake()
    void Awake()
    {
        //	This transform/gameObject should be root.
        if (instance)
        {
            // A duplicate destroys itself so only the first manager, kept alive by
            // DontDestroyOnLoad, handles scene loads.
            Destroy(gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(gameObject);

        SceneManager.sceneLoaded += OnSceneLoaded;

        proCamera2D = Camera.main.GetComponent<ProCamera2D>();

        CurrentGameState = new ReactiveProperty<GameState>(GameState.MainMenu);

        // The camera's starting colour is saved as the game scene colour and swapped for black;
        // NewGame restores it.
        gameSceneCameraBackgroundColor = Camera.main.backgroundColor;
        Camera.main.backgroundColor = mainMenuSceneCameraBackgroundColor;

        DOTween.Init();

        Cursor.visible = false;

        Application.targetFrameRate = 60;
    }

    void Start()
    {
        SaveManager.LoadSettings();
        SaveManager.LoadGamePlayData();
        SaveManager.LoadCharacterData();
    }

    void Update()
    {
        HandleInGameTime();
    }

    void OnApplicationQuit()
    {
        SaveManager.SaveGamePlayData();
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        if (instance != this)
        {
            return;
        }

        //	Prevent game from crashing if not start in Menu Scene.
        if (isFirstTime)
        {
            isFirstTime = false;
            // When the first loaded scene is not the main menu, the menu is loaded instead and the
            // state switch is skipped; that load triggers this handler again.
            if (scene.name != MAIN_MENU_SCENE)
            {
                GoToMainMenu();
                return;
            }
        }

        switch (CurrentGameState.Value)
        {
            case GameState.MainMenu:
                MenuManager.Instance.ActivateMenu(Menu.Main);
                SoundTrackManager.Instance.PlayMainMenuTheme();
                StartCoroutine(FadeScreenEffectController.Instance.FadeInScreenCoroutine());
                break;

            case GameState.NewGame:
                // Speed is zero, the body kinematic and input off so nothing moves during the
                // fade-in and countdown.
                GameSceneController.Instance.Speed.Value = 0;

                PlayerController playerController = SpawnPlayer();

                this.PlayerInfo = new PlayerInfo(playerController);
                this.PlayerInfo.PlayerController.Body.isKinematic = true; 
                this.PlayerInfo.PlayerController.IsInputEnabled.SetState(false, CallReason.NewGame);

                // Calls OnPlayerDied each time IsDead becomes true, until the player object is
                // destroyed.
                this.PlayerInfo.PlayerController.IsDead
                    .Where(isDead => isDead == true)
                    .TakeUntilDestroy(this.PlayerInfo.PlayerController.gameObject)
                    .Subscribe(_ => OnPlayerDied());

                HudController.Instance.IsVisible = true;
                proCamera2D.AddCameraTarget(playerController.transform, 1, 1);
                GameSceneController.Instance.StartSpawning();

                //	Update game stats
                Observable
                    .EveryUpdate()
                    .Subscribe(_ =>
                    {
                        // Distance grows by FinalSpeed times deltaTime each frame and score by
                        // that distance times the multiplier; at FinalSpeed 10, multiplier 2 and
                        // 0.02 s, distance rises by 0.2 and score by 0.4.
                        float scrollingDistance = GameSceneController.Instance.FinalSpeed.Value * 
                            Time.deltaTime;                             
                        GamePlayObserver.Instance.DistanceTravelled.Value += scrollingDistance;
                        GamePlayObserver.Instance.Score.Value += GamePlayObserver.Instance.ScoreMultiplier.Value * scrollingDistance;
                    })
                    .AddTo(gamePlayCompositeDisposable);

                SoundTrackManager.Instance.PlaySceneMainTheme();
                // The fade-in runs first, then the countdown; only after both does speed ease from
                // 0 to 10, the difficulty ramp activate when that ease ends, and the player gain
                // physics and input.
                FadeScreenEffectController.Instance
                    .FadeInScreenCoroutine()
                    .ToObservable()
                    .SelectMany(_ => CountDownController.Instance.CountDownCoroutine())
                    .Subscribe(_ =>
                        {
                            IEnumerator coroutine = LerpCoroutine(t =>
                            {
                                GameSceneController.Instance.Speed.Value = Mathf.Lerp(0, 10, t);
                            }, () =>
                            {
                                DifficultyController.Instance.Activate();
                            });
                            coroutine
                                .ToObservable()
                                .Subscribe()
                                .AddTo(gamePlayCompositeDisposable);

                            this.PlayerInfo.PlayerController.Body.isKinematic = false;
                            this.PlayerInfo.PlayerController.IsInputEnabled.SetState(true, CallReason.NewGame);

                            // The state becomes InGame only here, so HandleInGameTime starts
                            // counting after the countdown.
                            CurrentGameState.Value = GameState.InGame;
                        })
                        .AddTo(gamePlayCompositeDisposable);
                break;
        }
    }

    public void NewGame()
    {
        // The state must be set before LoadScene, since OnSceneLoaded picks the NewGame branch
        // from it.
        CurrentGameState.Value = GameState.NewGame;

        CleanUp();

        Camera.main.backgroundColor = gameSceneCameraBackgroundColor;
        SceneManager.LoadScene(GAME_SCENE);
    }

    /// <summary>
    /// Only call in NewGame state, or resume the game (DIE state).
    /// </summary>
    PlayerController SpawnPlayer()
    {
        // Places the player 5 units in from the left edge of the camera view at y = 0; with a
        // camera width of 20, x = -5.
        Vector3 spawnPosition = new Vector3(-1 * CameraHelper.CameraWidth / 2f + 5f, 0);

        //	Destroy existed Player or enemy with tag is Player (usually is Player)
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            Destroy(player);
        }

        //	Spawn new player
        PlayableCharacterInfo playableCharacterInfo = playableCharacterInfos.Find(x => x.playerController.playableCharacter == ActiveCharacter);
        player = playableCharacterInfo.playerController.gameObject.Spawn();
        player.transform.position = spawnPosition;
        //	Set skin
        PlayerController playerController = player.GetComponent<PlayerController>();
        playerController.PlayerSkinController.Skin = playableCharacterInfo.ActiveSkin;

        return playerController;
    }

    void OnPlayerDied()
    {
        DifficultyController.Instance.IsPaused = true;
        // Current speed is stored in SpeedTemp so the slowdown can ease from it and a continue can
        // ease back to it.
        GameSceneController.Instance.SpeedTemp = GameSceneController.Instance.Speed.Value;                      
        CurrentGameState.Value = GameState.GameOver;

        //	Give player chance to watch ads and continue playing, slow down the game at the same time.
        StartCoroutine(LerpCoroutine((t) =>
        {
            GameSceneController.Instance.Speed.Value = Mathf.Lerp(GameSceneController.Instance.SpeedTemp, 0, t);
        }, () =>
        {
            UnityAdManager.Instance.ShowInterstitialAd();
            
            // The first callback continues: the player is resurrected and, after a countdown,
            // regains physics, input and damage, difficulty unpauses and speed eases back to
            // SpeedTemp. The second callback ends the run and shows the score menu.
            GameOverPromptDialogController.Instance.Show((int requiredCoinsAmount) =>
            {
                CurrentGameState.Value = GameState.InGame;

                this.PlayerInfo.PlayerController.Resurrect();
                CountDownController.Instance
                    .CountDownCoroutine()
                    .ToObservable()
                    .Subscribe(_ =>
                    {
                        this.PlayerInfo.PlayerController.Body.simulated = true;
                        this.PlayerInfo.PlayerController.IsInputEnabled.SetState(true, CallReason.Die);
                        this.PlayerInfo.PlayerController.IsDamageEnabled.SetState(true, CallReason.Die);
                        DifficultyController.Instance.IsPaused = false;

                        StartCoroutine(LerpCoroutine(t =>
                        {
                            GameSceneController.Instance.Speed.Value = Mathf.Lerp(0, GameSceneController.Instance.SpeedTemp, t);
                        }));
                    })
                    .AddTo(gamePlayCompositeDisposable);
            }, () =>
            {
                SoundFxManager.Instance.StopPlayerDied();
                DifficultyController.Instance.Deactivate();
                MenuManager.Instance.ActivateMenu(Menu.Score);
            });
        }, null, false, 3));
    }

    /// <summary>
    /// Stop playing, remove all unnessary targets and return all objects back to pool.
    /// NOTE:   NEVER CLEAN UP BUFF SYSTEM EFFECT, EVEN OTHER ONGOING COROUTINE IE DIFFICULTY
    /// </summary>
    void CleanUp()
    {        
        // Clearing disposes the session subscriptions but keeps the CompositeDisposable usable for
        // the next game.
        gamePlayCompositeDisposable.Clear();
        GamePlayObserver.Instance.CleanUp();

        //	Camera
        proCamera2D.RemoveAllCameraTargets(0.0f);
        proCamera2D.MoveCameraInstantlyToPosition(Vector2.zero);

        //  Game Over
        GameOverPromptDialogController.Instance.ResetContinueCount();

        //	RecycleObstacles
        ObjectManager.RecycleAllInstances();
    }

    public void GoToMainMenu(bool deactivateAllMenus = false)
    {      
        // Damage is turned off first so the player cannot die while the fade-out plays.
        if (CurrentGameState.Value == GameState.InGame)
        {
            this.PlayerInfo.PlayerController.IsDamageEnabled.SetState(false, CallReason.None);
        }

        GameOverPromptDialogController.Instance.ResetContinueCount();

        gamePlayCompositeDisposable.Clear();
        // Teardown waits for the fade-out to finish; the state becomes MainMenu before the scene
        // load so OnSceneLoaded shows the main menu.
        FadeScreenEffectController.Instance
            .FadeOutScreenCoroutine()
            .ToObservable()
            .Subscribe(_ => 
            {
                if (deactivateAllMenus)
                {
                    MenuManager.Instance.ActivateMenu(Menu.None);
                }

                GameSceneController.Instance.StopSpawning();

                DifficultyController.Instance.Deactivate();

                proCamera2D.RemoveAllCameraTargets(0.0f);
                proCamera2D.MoveCameraInstantlyToPosition(Vector2.zero);
                ObjectManager.RecycleAllInstances();
                CurrentGameState.Value = GameState.MainMenu;
                Camera.main.backgroundColor = mainMenuSceneCameraBackgroundColor;
                HudController.Instance.IsVisible = false;
                SceneManager.LoadScene(MAIN_MENU_SCENE);
            });
    }

    /// <summary>
    /// Stop when game stops, timeScale = 0.
    /// Resume when game resumes.
    /// </summary>
    void HandleInGameTime()
    {
        // Only whole seconds reach TotalInGameTime; a frame of 0.016 s on a leftover of 0.99 gives
        // 1.006, adding 1 and keeping 0.006.
        if (CurrentGameState.Value == GameState.InGame)
        {
            tempInGameTime += Time.deltaTime;
            if (tempInGameTime >= 1)
            {
                GamePlayObserver.Instance.TotalInGameTime.Value += 1;
                tempInGameTime -= 1;
            }
        }
    }
}



/// <summary>
/// Available actions in player controller.
/// </summary>
public class ControllerActions
{
    public const string SWIPE_VERTICAL = "SwipeVertical";
    public const string JUMP = "Jump";
}
