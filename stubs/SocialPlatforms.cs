// Stand-in for Unity's social platform API (sign-in and leaderboards): the local user always
// signs in, reported scores are kept in memory per leaderboard id, and the leaderboard UI only logs.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; }
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }

    public static class Social
    {
        // One local player, so each leaderboard keeps that player's best score.
        static readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.ContainsKey(board) || score > best[board])
                best[board] = score;
            callback(true);
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return new Board();
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: leaderboard UI shown");
        }

        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                callback(true);
            }
        }

        class Board : ILeaderboard
        {
            public string id { get; set; }
            public IScore[] scores { get; private set; } = new IScore[0];

            public void LoadScores(Action<bool> callback)
            {
                scores = id != null && best.ContainsKey(id) ? new IScore[] { new Score(id, best[id]) } : new IScore[0];
                callback(true);
            }
        }

        class Score : IScore
        {
            public Score(string leaderboardID, long value)
            {
                this.leaderboardID = leaderboardID;
                this.value = value;
            }

            public string leaderboardID { get; }
            public long value { get; }

            public override string ToString()
            {
                return "Score " + value + " on " + leaderboardID;
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Empty: only here so that `using UnityEngine.SocialPlatforms.GameCenter;` compiles.
    public class GameCenterPlatform
    {
    }
}
