/*
 * A single modal dialog that shows a message with either positive and negative buttons or one
 * information button, and runs the caller's callbacks when a button is pressed. Show stores the
 * callbacks and chooses which buttons appear. Each button handler copies the callbacks it needs,
 * hides the dialog (which clears them), and then invokes the copies.
 */
using I2.Loc;
using Rewired.ComponentControls;
using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The entire behaviour of the prompt dialog.
/// </summary>
public class PromptDialogController : CustomMonoBehaviour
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

    [SerializeField]
    private TouchButton informationButton;

    [SerializeField]
    private TextMeshProUGUI positiveButtonText;

    [SerializeField]
    private TextMeshProUGUI negativeButtonText;

    [SerializeField]
    private TextMeshProUGUI informationButtonText;

    /// <summary>
    /// Set by the first instance to wake; later instances return from Awake without wiring the
    /// buttons or hiding the dialog.
    /// </summary>
    private static PromptDialogController instance;

    /// <summary>
    /// A single instance of this controller
    /// </summary>
    public static PromptDialogController Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Callbacks for the current Show. A null callback means there is nothing to run, and Hide
    /// resets all three.
    /// </summary>
    private Action positiveAction;

    private Action negativeAction;

    private Action postAction;

    private void Awake()
    {
        if (instance)
        {
            return;
        }
        instance = this;

        positiveButton.ButtonUpEvent += OnPositiveButtonUp;
        negativeButton.ButtonUpEvent += OnNegativeButtonUp;
        informationButton.ButtonUpEvent += OnInformationButtonUp;

        // The dialog starts hidden until Show is called.
        Hide();
    }

    /// <summary>
    /// Calling Show again before any button is pressed replaces the stored callbacks, so the
    /// earlier ones never run.
    /// </summary>
    public void Show(string messageText, DialogType dialogType, Action positiveAction = null, Action negativeAction = null, Action postAction = null)
    {
        this.positiveAction = positiveAction;
        this.negativeAction = negativeAction;
        this.postAction = postAction;

        // Question shows the positive and negative buttons. Any other dialog type shows only the
        // information button, which runs just postAction.
        if (dialogType == DialogType.Question)
        {
            positiveButton.gameObject.SetActive(true);
            negativeButton.gameObject.SetActive(true);
            informationButton.gameObject.SetActive(false);
        }
        else
        {
            positiveButton.gameObject.SetActive(false);
            negativeButton.gameObject.SetActive(false);
            informationButton.gameObject.SetActive(true);
        }

        canvas.SetActive(true);
        this.messageText.text = messageText;
    }

    public void Hide()
    {
        ClearActions();
        canvas.SetActive(false);
    }

    private void ClearActions()
    {
        positiveAction = null;
        negativeAction = null;
        postAction = null;
    }

    private void OnPositiveButtonUp()
    {
        SoundFxManager.Instance.PlayButtonTap();

        // Hide clears the callbacks first, so every callback fires at most once per Show, and
        // one that shows a follow-up dialog is not hidden or cleared afterwards.
        var positiveAction = this.positiveAction;
        var postAction = this.postAction;
        Hide();

        if (positiveAction != null)
        {
            // The chosen action runs before postAction.
            positiveAction.Invoke();
        }

        if (postAction != null)
        {
            postAction.Invoke();
        }
    }

    private void OnNegativeButtonUp()
    {
        SoundFxManager.Instance.PlayButtonTap();

        // Same order as the positive path: copy the callbacks, hide the dialog, then run the
        // negative action before postAction.
        var negativeAction = this.negativeAction;
        var postAction = this.postAction;
        Hide();

        if (negativeAction != null)
        {
            negativeAction.Invoke();
        }

        if (postAction != null)
        {
            postAction.Invoke();
        }
    }

    private void OnInformationButtonUp()
    {
        SoundFxManager.Instance.PlayButtonTap();

        // Only postAction applies here; any positive or negative action given to Show is dropped
        // when the information button is pressed.
        var postAction = this.postAction;
        Hide();

        if (postAction != null)
        {
            postAction.Invoke();
        }
    }
}
