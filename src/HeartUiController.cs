/*
 * Plays heart gain and loss animations on the attached Animator, marking a loss as in progress
 * until OnLooseAHeartAnimFinished clears it.
 */
using UnityEngine;

public class HeartUiController : CustomMonoBehaviour
{
    private Animator animator;
    private int gainAHeart = Animator.StringToHash("GainALife");
    private int looseAHeart = Animator.StringToHash("LooseALife");

    public bool IsLoosingHeart { get; private set; }

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void PlayGainAHeart()
    {
        animator.SetTrigger(gainAHeart);
    }

    public void PlayLooseAHeart()
    {
        IsLoosingHeart = true;
        animator.SetTrigger(looseAHeart);
    }

    /// <summary>
    /// Ends the loss begun in PlayLooseAHeart, resetting IsLoosingHeart before calling Destroy.
    /// </summary>
    void OnLooseAHeartAnimFinished()
    {
        IsLoosingHeart = false;
        Destroy();
    }
}
