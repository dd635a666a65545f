/*
 * Drives the in-game HUD. Score and session coins follow GamePlayObserver from Start. The hearts
 * and every DisplayControllerBase child follow the current player each time the HUD is shown, so
 * showing it again hands it the newest player. The pause button freezes time and opens the in-game
 * menu.
 */
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;

public class HudController : CustomMonoBehaviour
{
    [Space]
    [SerializeField]
    private GameObject hudRoot;

    [SerializeField]
    private TextMeshProUGUI scoreText;

    [SerializeField]
    private TextMeshProUGUI coinsText;

    [SerializeField]
    private Transform heartContainer;

    [SerializeField]
    private GameObject heartPrefab;

    private static HudController instance;

    public static HudController Instance => instance;

    private readonly CompositeDisposable playerDisposables = new CompositeDisposable();

    /// <summary>
    /// Showing the HUD hands it the player just spawned.
    /// </summary>
    public bool IsVisible
    {
        get => hudRoot.activeSelf;
        set
        {
            hudRoot.SetActive(value);
            if (value)
            {
                SubscribeToPlayer();
            }
        }
    }

    private void Awake()
    {
        if (instance)
        {
            return;
        }
        instance = this;

        hudRoot.SetActive(false);
    }

    private void Start()
    {
        // The score is truncated for display, so 12.9 shows as 12.
        GamePlayObserver.Instance.Score.Subscribe(score => scoreText.text = ((int) score).ToString());
        GamePlayObserver.Instance.CoinsCollectedInSession.Subscribe(coins => coinsText.text = coins.ToString());
    }

    private void SubscribeToPlayer()
    {
        // Clear disposes the previous player's lives subscription but leaves the container usable
        // for the new one.
        playerDisposables.Clear();
        GameManager.Instance.PlayerInfo.PlayerController.PlayerLivesController.Lives
            .Subscribe(SetHearts)
            .AddTo(playerDisposables);

        foreach (var displayController in GetComponentsInChildren<DisplayControllerBase>(true))
        {
            displayController.SubscribeToPlayerValue();
        }
    }

    /// <summary>
    /// Hearts still playing their loss animation no longer count as lives.
    /// </summary>
    private void SetHearts(int lives)
    {
        var hearts = heartContainer.GetComponentsInChildren<HeartUiController>().Where(x => !x.IsLoosingHeart).ToList();

        // For example, two live hearts and 4 lives spawn two new hearts that play their gain
        // animation.
        for (int i = hearts.Count; i < lives; i++)
        {
            heartPrefab.Spawn(heartContainer).GetComponent<HeartUiController>().PlayGainAHeart();
        }

        // Negative lives count as zero. Four hearts and 1 life play the loss on hearts 3, 2 and 1.
        for (int i = hearts.Count - 1; i >= Mathf.Max(lives, 0); i--)
        {
            hearts[i].PlayLooseAHeart();
        }
    }

    public void OnPauseButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        // A time scale of zero halts time-scaled updates until something restores it.
        Time.timeScale = 0f;
        MenuManager.Instance.ActivateMenu(Menu.InGame);
    }
}
