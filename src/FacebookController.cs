/*
 * Both methods go through FriendsScores with the platform's local user. QueryScores builds its
 * rows through LeaderboardController.AddRow and records where the user stands.
 */
using Services;
using UnityEngine;

/// <summary>
/// Posts the local user's best score among friends and fills the Friends tab, best first.
/// </summary>
public class FacebookController : CustomMonoBehaviour
{
    [Space]
    [SerializeField]
    private GameObject itemContainer;

    [SerializeField]
    private GameObject rowPrefab;

    public int currentUserRankedAmongFriends;

    private static FacebookController instance;

    public static FacebookController Instance => instance;

    private void Awake()
    {
        if (instance)
        {
            return;
        }
        instance = this;
    }

    public void PostScore(int score)
    {
        // When the user is not signed in, the score is not sent.
        if (Social.localUser.authenticated)
        {
            FriendsScores.Post(Social.localUser.id, Social.localUser.userName, score);
        }
    }

    public void QueryScores()
    {
        // Old rows are cleared first so a repeated query does not stack lists.
        itemContainer.DestroyAllChildren();

        var scores = FriendsScores.Load();
        for (int i = 0; i < scores.Count; i++)
        {
            LeaderboardController.AddRow(itemContainer, rowPrefab, i + 1, scores[i].UserName, scores[i].Score);
            if (scores[i].UserId == Social.localUser.id)
            {
                // Ranks start at 1. If the user is not in the list, the rank from an earlier
                // query, or 0, stays.
                currentUserRankedAmongFriends = i + 1;
            }
        }
    }
}
