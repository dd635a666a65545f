/*
 * Keeps a leaderboard in step with a web API. SetHighScore serializes one score, encrypts it and
 * posts it as JSON. GetHighScores fetches the encrypted board, decrypts it and fills HighScores,
 * highest score first. Each request runs in a coroutine that polls WWW every frame and reports
 * success through a callback. Parsed rows reuse a fixed pool of HighScore objects made in Awake,
 * so the next fetch overwrites the objects the list holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardWebApiController : CustomMonoBehaviour
{
    private static LeaderboardWebApiController instance;
    public static LeaderboardWebApiController Instance
    {
        get { return instance; }
    }

    private const string WEB_API_URL = "http://leaderboard.example/api/leaderboard";

    private const int MAX_HIGH_SCORE_COUNT = 20;

    private Dictionary<string, string> headers = new Dictionary<string, string>();
    private List<HighScore> highScorePool;
    public List<HighScore> HighScores { get; private set; }

    private Coroutine setHighScoreCoroutine;
    private Coroutine getHighScoresCoroutine;

    public class HighScore
    {
        public const char ROW_SEPARATOR    = (char)1;
        private const char COLUMN_SEPARATOR = (char)7;

        public string Serialized
        {
            get
            {
                // Fields are joined in the order Parse reads them: OsType 2, PlatformID p1,
                // UserName u and Score 150 give 2, p1, u and 150 separated by char 7.
                return OsType.ToString() + COLUMN_SEPARATOR + PlatformID + COLUMN_SEPARATOR + UserName + COLUMN_SEPARATOR + Score.ToString();
            }
        }

        public byte OsType { get; set; }
        public string PlatformID { get; set; }
        public string UserName { get; set; }
        public long Score { get; set; }

        public void Parse(string data)
        {
            // Needs at least four fields in Serialized's order; the Convert calls throw on
            // non-numeric text.
            var strings = data.Split(COLUMN_SEPARATOR);

            OsType = Convert.ToByte(strings[0]);
            PlatformID = strings[1];
            UserName = strings[2];
            Score = Convert.ToInt64(strings[3]);
        }
    }

    private void Awake()
    {
        // Only the first instance registers; a later one returns early and leaves its HighScores
        // null.
        if (instance)
        {
            return;
        }

        instance = this;

        HighScores = new List<HighScore>(MAX_HIGH_SCORE_COUNT);

        PrepareWebApiHeaders();
        CreateHighScorePool();
    }

    private void PrepareWebApiHeaders()
    {
        headers.Add("Content-Type", "application/json; charset=utf-8");
    }

    private void CreateHighScorePool()
    {
        highScorePool = new List<HighScore>(MAX_HIGH_SCORE_COUNT);
        for (int i = 0; i < highScorePool.Capacity; i++)
        {
            highScorePool.Add(new HighScore());
        }
    }

    public void SetHighScore(HighScore highScore, Action<bool> completedAction)
    {
        // A stopped request never calls its completedAction, so only the latest caller hears back.
        if(setHighScoreCoroutine != null)
        {
            StopCoroutine(setHighScoreCoroutine);
        }

        setHighScoreCoroutine = StartCoroutine(SetHighScoreCoroutine(highScore, completedAction));
    }

    public void GetHighScores(Action<bool> completedAction)
    {
        // Cleared at once, so HighScores stays empty while the fetch runs and after a failed one.
        HighScores.Clear();

        if (getHighScoresCoroutine != null)
        {
            StopCoroutine(getHighScoresCoroutine);
        }

        getHighScoresCoroutine = StartCoroutine(GetHighScoresCoroutine(completedAction));
    }

    private void DeserializeHighScores(string data)
    {
        // An empty board has no rows, not one empty row.
        var strings = data.Split(new[] { HighScore.ROW_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < strings.Length; i++)
        {
            var dataItem = strings[i];
            // Row i is parsed into pooled object i, and the pool holds MAX_HIGH_SCORE_COUNT
            // entries.
            var hs = highScorePool[i];
            hs.Parse(dataItem);
            HighScores.Add(hs);
        }

        HighScores.Sort((first, second) =>
        {
            // Subtracting first from second sorts highest first: with first 150 and second 90 the
            // result is -60, so 150 comes first.
            return (int)(second.Score - first.Score);
        });
    }

    private IEnumerator GetHighScoresCoroutine(Action<bool> completedAction)
    {
        WWW www = new WWW(WEB_API_URL);

        while(!www.isDone)
        {
            yield return null;
        }

        // Success means WWW reported no error; only then is the body decrypted and parsed.
        bool isSucceed = string.IsNullOrEmpty(www.error);

        if(isSucceed)
        {
            var data = www.text.Decrypt();
            DeserializeHighScores(data);
        }

        completedAction?.Invoke(isSucceed);
    }

    private IEnumerator SetHighScoreCoroutine(HighScore highScore, Action<bool> completedAction)
    {
        var content = highScore.Serialized.Encrypt();
        // Base64 uses no quote or backslash, so the ciphertext fits in the JSON string without
        // escaping.
        var input = "{\"value\":\"" + content + "\"}";
        var body = System.Text.Encoding.UTF8.GetBytes(input);

        // With a body, WWW sends a POST carrying the JSON Content-Type header set in Awake.
        WWW www = new WWW(WEB_API_URL, body, headers);


        while (!www.isDone)
        {
            yield return null;
        }

        completedAction?.Invoke(string.IsNullOrEmpty(www.error));
    }
}
