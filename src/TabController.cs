/*
 * Shows one tab at a time from a serialized list. The selected tab's active header and content are
 * shown and its inactive header button is hidden, while every other tab gets the reverse. Awake
 * gives each TabInfo a back-reference to this controller and hooks up its inactive header button;
 * OnHeaderTapped needs that reference to reach the other tabs.
 */
using Rewired.ComponentControls;
using UnityEngine;

/// <summary>
/// The controller that controls the tab panel.
/// </summary>
public class TabController : CustomMonoBehaviour
{
    /// <summary>
    /// A referece to the panels that this tab controller contains
    /// </summary>
    [Space]
    public System.Collections.Generic.List<TabInfo> tabInfoList;

    [Space]
    [SerializeField]
    private bool activateFirstTab = true;

    /// <summary>
    /// Serializable so each tab's headers and content can be assigned in the Inspector.
    /// </summary>
    [System.Serializable]
    public class TabInfo
    {
        public GameObject tabActiveHeader;
        public TouchButton tabInactiveHeaderButton;

        [Space]
        public GameObject content;

        /// <summary>
        /// Set in Awake; OnHeaderTapped relies on it to reach the other tabs.
        /// </summary>
        public TabController TabController
        {
            get;
            set;
        }

        /// <summary>
        /// The sound plays only for player taps; code that opens a tab passes false.
        /// </summary>
        public void OnHeaderTapped(bool playSoundFx = true)
        {
            if (playSoundFx)
            {
                SoundFxManager.Instance.PlayButtonTap();
            }
            tabInactiveHeaderButton.gameObject.SetActive(false);
            tabActiveHeader.SetActive(true);
            content.SetActive(true);
            DisableOtherTabs();
        }

        private void DisableOtherTabs()
        {
            int tabCount = TabController.tabInfoList.Count;

            for (int i = 0; i < tabCount; i++)
            {
                var tabInfo = TabController.tabInfoList[i];

                // Tabs are compared by reference, so the tapped tab is left shown.
                if (tabInfo != this)
                {
                    tabInfo.tabInactiveHeaderButton.gameObject.SetActive(true);
                    tabInfo.tabActiveHeader.SetActive(false);
                    tabInfo.content.SetActive(false);
                }
            }
        }
    }

    private void Awake ()
    {
        int tabCount = tabInfoList.Count;
        if (tabCount > 0)
        {
            for (int i = 0; i < tabCount; i++)
            {
                TabInfo tabInfo = tabInfoList[i];
                tabInfo.TabController = this;
                // tabInfo is local to the loop body, so each handler opens its own tab.
                tabInfo.tabInactiveHeaderButton.ButtonUpEvent += () => tabInfo.OnHeaderTapped();
            }

            if (activateFirstTab)
            {
                // When activateFirstTab is set, the first tab is opened silently at startup.
                tabInfoList[0].OnHeaderTapped(false);
            }
        }
    }
}
