/*
 * Drives the booted game through the host's text commands and checks the achievement menu, goal
 * payouts and both leaderboard tabs, reading the screen dump and the game's singletons. Each test
 * starts on a fresh data folder. A test that needs platform or friend data first writes Social.txt
 * or FriendsScores.txt, then calls Boot again so the game loads those files.
 */
using System.IO;
using System.Linq;
using Services;
using UnityEngine;
using Xunit;
using Id = AchievementsController.AchievementID;

public class AchievementAndLeaderboardTests : GameTest
{
    static int Coins => GamePlayObserver.Instance.Coins.Value;
    static bool SfxPlaying => SoundFxManager.Instance.GetComponent<AudioSource>().isPlaying;

    /// <summary>
    /// Splits the screen dump into trimmed lines and keeps those that start with the prefix, so
    /// "Row:" gives one entry per leaderboard row, in screen order.
    /// </summary>
    string[] Lines(string prefix) => Screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(prefix)).ToArray();

    // Lines in the Social stand-in's own format, written before the game boots on this data folder.
    void WriteSocial(params string[] lines) => File.WriteAllLines(Path.Combine(DataDir, "Social.txt"), lines);
    /// <summary>
    /// Builds one tab-separated score record: kind, board, user id, display name and score, then
    /// the fixed offset 600000000000000000 plus the score, so a score of 900 ends in
    /// 600000000000000900.
    /// </summary>
    static string ScoreLine(string id, string name, long value) => $"score\tHighScores\t{id}\t{name}\t{value}\t{600000000000000000L + value}";
    static string AchievementLine(string id, double progress = 100) => $"achievement\t{id}\t{progress}";

    static bool Completed(string id)
    {
        bool done = false;
        // done is read right after the call, so only results delivered before LoadAchievements
        // returns are seen.
        Social.LoadAchievements(a => done = a.Any(x => x.id == id && x.completed));
        return done;
    }

    [Fact]
    public void GoalMetInARunIsReportedPaidOnceAndMarkedInTheMenu()
    {
        Run("tap AchievementsButton", "wait 1");
        Assert.Equal(24, Lines("AchievementSlot:").Length);
        Assert.DoesNotContain("(highlighted)", Screen);

        Run("tap BackButton", "wait 1", "tap PlayButton", "wait 5");
        int before = Coins;
        // Pushing the session coin count past 1,000 meets the goal without playing. Half a second
        // later the 100-coin reward has been paid, and two more seconds must not pay it again.
        GamePlayObserver.Instance.CoinsCollectedInSession.Value = 1001;
        Run("wait 0.5");
        Assert.Equal(before + 100, Coins);
        Assert.True(Completed(Id.Collect1000Coins));
        Run("wait 2");
        Assert.Equal(before + 100, Coins);

        // Waits in 5-second steps, up to 200 seconds, until the run ends by itself and the give-up
        // prompt shows.
        for (int i = 0; i < 40 && !Screen.Contains("[GiveUpButton]"); i++) Run("wait 5");
        Run("tap GiveUpButton", "wait 3", "tap AchievementsButton", "wait 1");
        Assert.Contains("AchievementSlot: 1,000 Coins Collect 1,000 coins in one run (highlighted)", Lines("AchievementSlot:"));
        Assert.Contains("AchievementSlot: 10,000 Coins Collect 10,000 coins in one run", Lines("AchievementSlot:"));
    }

    [Fact]
    public void LeaderboardTabsListTheBoardAndFriendsScores()
    {
        File.WriteAllLines(Path.Combine(DataDir, "FriendsScores.txt"), new[] { "cem\t300\tCem", "player-1\t700\tPlayer" });
        WriteSocial(ScoreLine("ada", "Ada", 900), ScoreLine("player-1", "Player", 700), ScoreLine("bora", "Bora", 500));
        Boot();

        Run("tap LeaderboardButton", "wait 1");
        Assert.Equal(new[] { "Row: 1 Player 700", "Row: 2 Cem 300" }, Lines("Row:"));
        Run("tap AllTabButton", "wait 1");
        Assert.Equal(new[] { "Row: 1 Ada 900", "Row: 2 Player 700", "Row: 3 Bora 500" }, Lines("Row:"));
        // Player's 700 ranks second on the board behind Ada's 900, but first among friends ahead
        // of Cem's 300.
        Assert.Equal(2, LeaderboardController.Instance.currentUserRank);
        Assert.Equal(1, FacebookController.Instance.currentUserRankedAmongFriends);
    }

    [Fact]
    public void GoalsCompletedOnThePlatformAreMarkedAndNeverPayWhileTheOthersStillDo()
    {
        WriteSocial(AchievementLine(Id.Collect1000Coins), AchievementLine(Id.Collect10000Score, 50));
        Boot();
        Run("tap AchievementsButton", "wait 1");
        Assert.Contains("AchievementSlot: 1,000 Coins Collect 1,000 coins in one run (highlighted)", Lines("AchievementSlot:"));
        // Only the fully finished goal is marked; the one at 50 progress is not.
        Assert.Single(Lines("AchievementSlot:"), l => l.EndsWith("(highlighted)"));

        int before = Coins;
        GamePlayObserver.Instance.CoinsCollectedInSession.Value = 1001;
        Run("wait 2");
        // A goal already finished on the platform pays nothing and plays no sound when it is met
        // again, while the half-done score goal still pays 100 coins with its sound.
        Assert.Equal(before, Coins);
        Assert.False(SfxPlaying);

        GamePlayObserver.Instance.Score.Value = 10001;
        Run("wait 1");
        Assert.Equal(before + 100, Coins);
        Assert.True(SfxPlaying);
        Assert.Contains("AchievementSlot: 10K Score Score 10,000 points in one run (highlighted)", Lines("AchievementSlot:"));
    }

    [Fact]
    public void SlotsShowEachGoalsIconAndFollowTheLanguage()
    {
        // Maps each goal id string back to its field name, because every slot's icon sprite is
        // named after that field.
        var ids = typeof(Id).GetFields().ToDictionary(f => (string)f.GetValue(null), f => f.Name);
        var slots = AchievementsController.Instance.achievementSlotList;
        Assert.Equal(24, slots.Count);
        foreach (var slot in slots) Assert.Equal(ids[slot.Key], slot.Value.achievementIcon.sprite.name);

        Run("tap OptionsButton", "wait 1", "tap TurkishButton", "tap BackButton", "wait 1", "tap AchievementsButton", "wait 1");
        Assert.Contains("Title: Başarımlar", Screen);
        Assert.Contains("AchievementSlot: Kararlı Yüzgeç Arkadaşların arasında birinci ol", Lines("AchievementSlot:"));
    }

    [Fact]
    public void EachTabQueriesOncePerOpening()
    {
        File.WriteAllLines(Path.Combine(DataDir, "FriendsScores.txt"), new[] { "cem\t300\tCem" });
        WriteSocial(ScoreLine("ada", "Ada", 900));
        Boot();
        Run("tap LeaderboardButton", "wait 1");
        // The new friend and board entries arrive after each tab has been queried once, so
        // switching tabs within this opening must keep the old rows. Reopening the board then
        // shows them.
        FriendsScores.Post("deniz", "Deniz", 800);
        Run("tap AllTabButton", "wait 1");
        File.AppendAllLines(Path.Combine(DataDir, "Social.txt"), new[] { ScoreLine("bora", "Bora", 950) });
        Run("tap FriendsTabButton", "wait 1");
        Assert.Equal(new[] { "Row: 1 Cem 300" }, Lines("Row:"));
        Run("tap AllTabButton", "wait 1");
        Assert.Equal(new[] { "Row: 1 Ada 900" }, Lines("Row:"));

        Run("tap BackButton", "wait 1", "tap LeaderboardButton", "wait 1");
        Assert.Equal(new[] { "Row: 1 Bora 950", "Row: 2 Ada 900" }, Lines("Row:"));
        Run("tap FriendsTabButton", "wait 1");
        Assert.Equal(new[] { "Row: 1 Deniz 800", "Row: 2 Cem 300" }, Lines("Row:"));
    }

    [Fact]
    public void RanksOnTheBoardAndAmongFriendsUnlockTheRankGoals()
    {
        // 24 players score 1001 to 1024 and the player scores 900, which makes the player 25th on
        // the board and first of the two friends.
        WriteSocial(Enumerable.Range(1, 24).Select(i => ScoreLine("p" + i, "P" + i, 1000 + i)).Append(ScoreLine("player-1", "Player", 900)).ToArray());
        File.WriteAllLines(Path.Combine(DataDir, "FriendsScores.txt"), new[] { "player-1\t900\tPlayer", "cem\t300\tCem" });
        Boot();
        int before = Coins;
        Run("tap LeaderboardButton", "wait 1", "tap AllTabButton", "wait 1");
        Assert.Equal(25, LeaderboardController.Instance.currentUserRank);
        // Opening the board pays three rank goals, 1,000 + 1,000 + 5,000 coins.
        Assert.Equal(before + 1000 + 1000 + 5000, Coins);

        Run("tap BackButton", "wait 1", "tap AchievementsButton", "wait 1");
        var marked = Lines("AchievementSlot:").Where(l => l.EndsWith("(highlighted)")).ToArray();
        // Words two and three of each marked line are the goal title.
        Assert.Equal(new[] { "Determined Fin", "Silver Fin", "Gold Fin" }, marked.Select(l => string.Join(" ", l.Split(' ').Skip(1).Take(2))));
    }
}
