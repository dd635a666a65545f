/*
 * Animates a shop portrait's Spine skeleton by playing its blink animation once every one to three
 * seconds while the portrait is enabled. It also exposes the SkeletonGraphic so other code can
 * change its skin.
 */
using Spine.Unity;
using System.Collections;
using UnityEngine;

/// <summary>
/// The behaviour of the Portrait display that is shown in the shop menu.
/// </summary>
public class PortraitController : CustomMonoBehaviour
{
    [Space]
    public PlayableCharacter playableCharacter;

    [SerializeField]
    [SpineAnimation]
    private string blinkAnimation;

    private SkeletonGraphic skeletonGraphic;

    private Spine.AnimationState animationState;

    public SkeletonGraphic SkeletonGraphic
    {
        get
        {
            return skeletonGraphic;
        }
    }

	private void Awake ()
    {
        skeletonGraphic = GetComponent<SkeletonGraphic>();
        animationState = skeletonGraphic.AnimationState;
	}

    /// <summary>
    /// Blinking restarts each time the portrait is enabled. Unity stops an object's coroutines when
    /// the object is deactivated, so the loops do not pile up.
    /// </summary>
    private void OnEnable()
    {
        if (!string.IsNullOrEmpty(blinkAnimation))
        {
            StartCoroutine(EyeBlinkCoroutine());
        }
    }

    private IEnumerator EyeBlinkCoroutine()
    {
        while (true)
        {
            float time = 0f;
            // The int overload of Random.Range excludes the upper bound, so the wait is 1, 2 or 3
            // seconds.
            float period = UnityEngine.Random.Range(1, 4);

            while (time < period)
            {
                time += Time.deltaTime;

                yield return null;
            }
            // Track 1 lets the blink play on top of track 0 without replacing it, and false makes
            // it play only once.
            animationState.SetAnimation(1, blinkAnimation, false);
        }
    }
}
