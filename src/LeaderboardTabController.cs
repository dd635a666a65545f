/*
 * Drives two leaderboard tabs, friends and all, and loads each tab's scores at most once per
 * enable. The chosen tab is remembered in leaderboardState, and on each OnEnable the per-tab flags
 * are cleared and the last tab is reloaded.
 */
using Rewired.ComponentControls;
using UnityEngine;

public class LeaderboardTabController : CustomMonoBehaviour

{
    [ Space ] public TouchButton facebookLeaderboardTabController;

    public TouchButton allLeaderboardTabController;

    private LeaderboardState leaderboardState;

    private bool onClickedAllLeaderboardTab;

    private bool onClickedFacebookLeaderboardTab;

    /// <summary>
    /// Touch-button releases are routed to the same load methods that OnEnable calls.
    /// </summary>
    private void Awake()
    {
        facebookLeaderboardTabController.ButtonUpEvent += () => OnFacebookLeaderboardLoadTab ();
        allLeaderboardTabController.ButtonUpEvent     += () => OnAllLeaderboardLoadTab ();
    }

    private void OnEnable()
    {
        // Clearing both flags lets the current tab query again each time the panel is shown. The
        // other tab queries again the first time it is tapped after that.
        onClickedFacebookLeaderboardTab = false;
        onClickedAllLeaderboardTab      = false;
        switch ( leaderboardState )
        {
            case LeaderboardState.Friends :
                OnFacebookLeaderboardLoadTab ();
                break;
            case LeaderboardState.All :
                OnAllLeaderboardLoadTab ();
                break;
        }
    }

    public void OnFacebookLeaderboardLoadTab()
    {
        leaderboardState = LeaderboardState.Friends;
        // The flag limits the query to one per enable. Switching tabs back and forth still updates
        // leaderboardState without querying again.
        if ( ! onClickedFacebookLeaderboardTab )
        {
            FacebookController.Instance.QueryScores ();
            onClickedFacebookLeaderboardTab = true;
        }
    }

    public void OnAllLeaderboardLoadTab()
    {
        
        leaderboardState = LeaderboardState.All;
        if ( ! onClickedAllLeaderboardTab )
        {
            LeaderboardController.Instance.FillLeaderboardAll ();
            leaderboardState            = LeaderboardState.All;
            onClickedAllLeaderboardTab = true;
        }
    }
}
