/*
 * Collects every PortraitController below this object and shows only the one for the requested
 * character. That portrait is remembered as ActivePortrait so callers can then set its skin. The
 * list is gathered once, on Awake or on the first ActivatePortrait call if that comes earlier.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A simple parent controller for all the portrait controllers.
/// </summary>
public class PortraitContainerController : CustomMonoBehaviour
{
    private List<PortraitController> portraitList;

    private bool isInitialized;

    /// <summary>
    /// The currently active portrait controller
    /// </summary>
    /// <returns> A portrait controller </returns>
    /// <value> A portrait controller </value>
    public PortraitController ActivePortrait
    {
        get;
        private set;
    }

    private void Awake ()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (!isInitialized)
        {
            // The direct child count only sets the starting capacity. The search includes inactive
            // portraits, because all but one are kept disabled.
            portraitList = new List<PortraitController>(transform.childCount);
            GetComponentsInChildren<PortraitController>(includeInactive: true, result: portraitList);

            isInitialized = true;
        }
    }

    public void ActivatePortrait (PlayableCharacter playableCharacter)
    {
        if (portraitList == null)
        {
            Initialize();
        }

        int portraitCount = portraitList.Count;

        for (int i = 0; i < portraitCount; i++)
        {
            var portraitController = portraitList[i];

            // If no portrait matches, all portraits are disabled and ActivePortrait keeps its
            // previous value. If several match, the last one becomes ActivePortrait.
            if (portraitController.playableCharacter == playableCharacter)
            {
                portraitController.gameObject.SetActive(true);
                ActivePortrait = portraitController;
            }
            else
            {
                portraitController.gameObject.SetActive(false);
            }
        }
    }
}
