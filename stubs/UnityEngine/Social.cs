// Stand-in for Unity's UnityEngine.Social on the local sign-in service: one player, scores and achievements kept in memory, no friends.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser s_LocalUser = new LocalUser();
        private static readonly Dictionary<string, Score> s_Scores = new Dictionary<string, Score>();
        private static readonly Dictionary<string, Achievement> s_Achievements = new Dictionary<string, Achievement>();

        public static ILocalUser localUser
        {
            get { return s_LocalUser; }
        }

        private static bool VerifyUser()
        {
            if (!s_LocalUser.authenticated)
            {
                Debug.LogError("You need to authenticate the local user first");
            }
            return s_LocalUser.authenticated;
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            var ok = VerifyUser();
            if (ok)
            {
                if (!s_Achievements.ContainsKey(achievementID))
                {
                    // The progress argument is dropped and the achievement keeps only its id,
                    // while Unity's achievements also carry a percentCompleted.
                    s_Achievements[achievementID] = new Achievement { id = achievementID };
                }
            }
            callback(ok);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(VerifyUser() ? new List<IAchievement>(s_Achievements.Values).ToArray() : new IAchievement[0]);
        }

        // Keeps the player's last reported score on the board.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            var ok = VerifyUser();
            if (ok)
            {
                s_Scores[board] = new Score { value = score };
            }
            callback(ok);
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard();
        }

        // Shown to a global board whose range starts at 1.
        internal static void LoadScores(Leaderboard board, Action<bool> callback)
        {
            var ok = VerifyUser();
            if (ok)
            {
                Score score;
                s_Scores.TryGetValue(board.id, out score);
                board.localUserScore = score;
                var shown = score != null && board.userScope == UserScope.Global && board.range.from <= 1;
                board.scores = shown ? new IScore[] { score } : new IScore[0];
            }
            callback(ok);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("[social] achievements view");
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("[social] leaderboard view");
        }

        internal static void ResetState()
        {
            s_LocalUser = new LocalUser();
            s_Scores.Clear();
            s_Achievements.Clear();
        }
    }
}
