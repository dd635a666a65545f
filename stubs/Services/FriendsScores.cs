// Stand-in for the friends' scores service (the social network's scores among friends), kept in FriendsScores.txt beside the Social data.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Services
{
    public class FriendScore
    {
        public string UserId;
        public string UserName;
        public long Score;
    }

    public static class FriendsScores
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "FriendsScores.txt");

        /// <summary>One line a player: id, score, name, tab-separated; best first.</summary>
        public static List<FriendScore> Load()
        {
            if (!File.Exists(FilePath)) return new List<FriendScore>();
            return File.ReadAllLines(FilePath)
                .Select(line => line.Split('\t', 3))
                .Where(parts => parts.Length == 3 && long.TryParse(parts[1], out _))
                .Select(parts => new FriendScore { UserId = parts[0], Score = long.Parse(parts[1]), UserName = parts[2] })
                .OrderByDescending(x => x.Score)
                .ToList();
        }

        public static void Post(string userId, string userName, long score)
        {
            var scores = Load();
            scores.RemoveAll(x => x.UserId == userId);
            scores.Add(new FriendScore { UserId = userId, UserName = userName, Score = score });
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, scores.Select(x => x.UserId + "\t" + x.Score + "\t" + x.UserName));
        }
    }
}
