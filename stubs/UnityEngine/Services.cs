// Stand-in for the Unity engine's Social platform (scores, ranks and achievements kept in Social.txt under persistentDataPath) and Unity Ads (an ad "plays" for 2 s) (stubs/UnityEngine.SocialPlatforms, UnityEngine.Advertisements).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope { Global, FriendsOnly }
    public enum TimeScope { Today, Week, AllTime }

    public struct Range
    {
        public int from, count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }

    public interface IUserProfile { string userName { get; } string id { get; } }
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }
    public interface ILeaderboard
    {
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        IScore[] scores { get; }
        bool loading { get; }
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        const string LocalId = "player-1";

        sealed class User : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get; set; } = "";
            public string id { get; set; } = "";
            public void Authenticate(Action<bool> callback)
            {
                // Sign-in succeeds at once with a fixed name and id, and there is no platform or
                // network call that could refuse it.
                authenticated = true; userName = "Player"; id = LocalId;
                callback?.Invoke(true);
            }
        }

        sealed class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
            public DateTime date { get; set; }
            public string formattedValue => value.ToString(CultureInfo.InvariantCulture);
            public string userID { get; set; }
            public string userName;
            public int rank { get; set; }
        }

        sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed => percentCompleted >= 100;
        }

        sealed class Board : ILeaderboard
        {
            public string id { get; set; } = "Invalid";
            public UserScope userScope { get; set; }
            public SocialPlatforms.Range range { get; set; } = new SocialPlatforms.Range(1, 10);
            public TimeScope timeScope { get; set; } = TimeScope.AllTime;
            public IScore localUserScore { get; private set; } = new Score { leaderboardID = "Invalid" };
            public IScore[] scores { get; private set; } = new IScore[0];
            public bool loading { get; private set; }
            public void LoadScores(Action<bool> callback)
            {
                var since = timeScope == TimeScope.Today ? DateTime.Now.AddDays(-1) : timeScope == TimeScope.Week ? DateTime.Now.AddDays(-7) : DateTime.MinValue;
                var all = Ranked(id).Where(s => s.date >= since && (userScope == UserScope.Global || s.userID == localUser.id)).ToList();
                for (int i = 0; i < all.Count; i++) all[i].rank = i + 1;
                localUserScore = all.Find(s => s.userID == localUser.id) ?? new Score { leaderboardID = id, userID = localUser.id };
                scores = all.Skip(Math.Max(range.from - 1, 0)).Take(range.count).ToArray<IScore>();
                callback?.Invoke(localUser.authenticated);
            }
        }

        static User user = new User();
        public static ILocalUser localUser => user;
        internal static void Forget() => user = new User();

        /// <summary>
        /// Scores and achievements are kept in this local text file and read back on every query,
        /// not sent to a platform service.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "Social.txt");

        static (List<Score> scores, Dictionary<string, double> achievements) Load()
        {
            var scores = new List<Score>();
            var ach = new Dictionary<string, double>();
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var p = line.Split('\t');
                    if (p[0] == "score" && p.Length == 6)
                        scores.Add(new Score { leaderboardID = p[1], userID = p[2], userName = p[3], value = long.Parse(p[4], CultureInfo.InvariantCulture), date = new DateTime(long.Parse(p[5], CultureInfo.InvariantCulture)) });
                    else if (p[0] == "achievement" && p.Length == 3)
                        ach[p[1]] = double.Parse(p[2], CultureInfo.InvariantCulture);
                }
            return (scores, ach);
        }

        static void Save(List<Score> scores, Dictionary<string, double> ach)
        {
            static string F(string s) => (s ?? "").Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ');
            var lines = scores.Select(s => string.Join("\t", "score", F(s.leaderboardID), F(s.userID), F(s.userName), s.value.ToString(CultureInfo.InvariantCulture), s.date.Ticks.ToString(CultureInfo.InvariantCulture)))
                .Concat(ach.Select(a => string.Join("\t", "achievement", F(a.Key), a.Value.ToString("R", CultureInfo.InvariantCulture))));
            File.WriteAllLines(FilePath, lines);
        }

        static List<Score> Ranked(string board)
        {
            var list = Load().scores.Where(s => s.leaderboardID == board).OrderByDescending(s => s.value).ThenBy(s => s.date).ToList();
            for (int i = 0; i < list.Count; i++) list[i].rank = i + 1;
            return list;
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { callback?.Invoke(false); return; }
            var (scores, ach) = Load();
            var mine = scores.Find(s => s.leaderboardID == board && s.userID == user.id);
            if (mine == null) scores.Add(mine = new Score { leaderboardID = board, userID = user.id, value = long.MinValue });
            // Only a better score replaces the stored one. Its date is updated at that moment, and
            // ranking uses that date to break ties.
            if (score > mine.value) { mine.value = score; mine.date = DateTime.Now; }
            mine.userName = user.userName;
            Save(scores, ach);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated) { callback?.Invoke(false); return; }
            var (scores, ach) = Load();
            ach[achievementID] = Math.Max(progress, ach.TryGetValue(achievementID, out var old) ? old : 0);
            Save(scores, ach);
            callback?.Invoke(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback) =>
            callback?.Invoke(user.authenticated ? Load().achievements.Select(a => (IAchievement)new Achievement { id = a.Key, percentCompleted = a.Value }).ToArray() : new IAchievement[0]);

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) => callback?.Invoke(Ranked(leaderboardID).ToArray<IScore>());

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            var names = new Dictionary<string, string>();
            foreach (var s in Load().scores) names[s.userID] = s.userName;
            callback?.Invoke(userIDs.Where(names.ContainsKey).Select(i => (IUserProfile)new User { id = i, userName = names[i] }).ToArray());
        }

        public static ILeaderboard CreateLeaderboard() => new Board();
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public const float Duration = 2f;
        public static bool ready = true;
        static float endsAt;
        static Action<ShowResult> callback;
        public static bool isShowing { get; private set; }
        /// <summary>
        /// This is always true, so no Advertisement.Initialize call is needed before Show, unlike
        /// in Unity Ads.
        /// </summary>
        public static bool isInitialized => true;
        public static bool IsReady() => ready;
        public static bool IsReady(string placementId) => ready;
        /// <summary>
        /// No ad is shown. Once Duration seconds of unscaled time have passed, Tick reports
        /// Finished, and this stub never reports Skipped.
        /// </summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!ready || isShowing) { showOptions?.resultCallback?.Invoke(ShowResult.Failed); return; }
            isShowing = true;
            endsAt = Time.unscaledTime + Duration;
            callback = showOptions?.resultCallback;
        }
        public static void Show(string placementId) => Show(placementId, null);

        internal static void Tick()
        {
            if (!isShowing || Time.unscaledTime + Time.Eps < endsAt) return;
            isShowing = false;
            var cb = callback;
            callback = null;
            cb?.Invoke(ShowResult.Finished);
        }
        internal static void Forget() { isShowing = false; callback = null; }
    }
}
