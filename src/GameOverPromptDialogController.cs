/*
 * Sells a continue after a game over. Show stores the caller's continue and end callbacks and
 * displays the current price. A button tap clears both callbacks through Hide and then runs the
 * one for that button. Each paid continue doubles the next price until ResetContinueCount sets it
 * back to the first price.
 */
using I2.Loc;
using Rewired.ComponentControls;
using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Offers a paid continue after death; the price doubles with each continue of the run.
/// </summary>
public class GameOverPromptDialogController : CustomMonoBehaviour
{
    [Space]
    [SerializeField]
    private GameObject canvas;

    [SerializeField]
    private TextMeshProUGUI messageText;

    [SerializeField]
    private TouchButton positiveButton;

    [SerializeField]
    private TouchButton negativeButton;

    [Space]
    [SerializeField]
    private int firstContinuePrice = 100;

    private static GameOverPromptDialogController instance;

    public static GameOverPromptDialogController Instance => instance;

    private Action<int> continueAction;

    private Action endAction;

    private int continueCount;

    /// <summary>
    /// Shifting left doubles the price for each paid continue. With firstContinuePrice 100, zero,
    /// one and two continues give 100, 200 and 400.
    /// </summary>
    private int ContinuePrice => firstContinuePrice << continueCount;

    private void Awake()
    {
        // A second copy stops here, so the first copy stays Instance and only its buttons are
        // wired.
        if (instance)
        {
            return;
        }
        instance = this;

        positiveButton.ButtonUpEvent += OnPositiveButtonUp;
        negativeButton.ButtonUpEvent += OnNegativeButtonUp;

        // The dialog starts hidden and holds no callbacks.
        Hide();
    }

    public void Show(Action<int> continueAction, Action endAction)
    {
        this.continueAction = continueAction;
        this.endAction = endAction;

        // The term carries the price as its {[coins]} parameter, like the score menu's reward prompt.
        messageText.text = ScriptLocalization.UI_GameOverPromptDialog.PromptText.Replace("{[coins]}", ContinuePrice.ToString());
        // This only greys out the button; OnPositiveButtonUp checks the coins again before
        // charging.
        positiveButton.interactable = GamePlayObserver.Instance.Coins.Value >= ContinuePrice;
        canvas.SetActive(true);
    }

    public void ResetContinueCount()
    {
        continueCount = 0;
    }

    private void OnPositiveButtonUp()
    {
        // The price is read once, so the charge and the value passed to continueAction agree even
        // after continueCount grows.
        int price = ContinuePrice;
        if (GamePlayObserver.Instance.Coins.Value < price)
        {
            return;
        }

        SoundFxManager.Instance.PlayButtonTap();

        GamePlayObserver.Instance.Coins.Value -= price;
        SaveManager.SaveGamePlayData();
        // This raises the price of the next continue until ResetContinueCount is called.
        continueCount++;

        // The callback is copied first because Hide clears continueAction. Invoking after Hide
        // lets the callback call Show again without its new callbacks being wiped.
        var action = continueAction;
        Hide();
        action?.Invoke(price);
    }

    private void OnNegativeButtonUp()
    {
        SoundFxManager.Instance.PlayButtonTap();

        var action = endAction;
        Hide();
        action?.Invoke();
    }

    private void Hide()
    {
        continueAction = null;
        endAction = null;
        canvas.SetActive(false);
    }
}
