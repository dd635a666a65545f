/*
 * Fills a row list from the platform leaderboard named by leaderboardId through Unity's Social
 * API. FillLeaderboardAll loads the scores, then the users behind them, and only then rebuilds the
 * rows in rank order, noting the local user's rank when it appears. RequestCallbackCurrentUserRank
 * passes the raw scores straight to its caller.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Fills the All tab from the platform's leaderboard and keeps the local user's rank (0 while
/// unknown).
/// </summary>
public class LeaderboardController : CustomMonoBehaviour
{
    [Space]
    public string leaderboardId;

    [SerializeField]
    private GameObject itemContainer;

    [SerializeField]
    private GameObject rowPrefab;

    public int currentUserRank;

    private static LeaderboardController instance;

    public static LeaderboardController Instance => instance;

    private void Awake()
    {
        if (instance)
        {
            return;
        }
        instance = this;
    }

    public void FillLeaderboardAll()
    {
        Social.LoadScores(leaderboardId, scores =>
            Social.LoadUsers(scores.Select(x => x.userID).ToArray(), users =>
            {
                // Clearing inside the users callback keeps the old rows visible until the new data
                // arrives.
                itemContainer.DestroyAllChildren();
                foreach (var score in scores.OrderBy(x => x.rank))
                {
                    var user = users.FirstOrDefault(x => x.id == score.userID);
                    // The user ID stands in for the name when no loaded profile matches the score.
                    AddRow(itemContainer, rowPrefab, score.rank, user != null ? user.userName : score.userID, score.value);
                    if (score.userID == Social.localUser.id)
                    {
                        // If the local user is not among the loaded scores, currentUserRank keeps
                        // its previous value.
                        currentUserRank = score.rank;
                    }
                }
            }));
    }

    public void RequestCallbackCurrentUserRank(Action<IScore[]> callback)
    {
        Social.LoadScores(leaderboardId, callback);
    }

    /// <summary>
    /// A row's first three texts, in hierarchy order, show rank, name and score.
    /// </summary>
    public static void AddRow(GameObject itemContainer, GameObject rowPrefab, int rank, string userName, long score)
    {
        // The true argument also finds texts on inactive children.
        var texts = Instantiate(rowPrefab, itemContainer.transform).GetComponentsInChildren<TextMeshProUGUI>(true);
        texts[0].text = rank.ToString();
        texts[1].text = userName;
        texts[2].text = score.ToString();
    }
}
