// Stand-in for Unity's UnityEngine.SocialPlatforms.Local (the sign-in service: one local player, scores and achievements kept in memory, no friends).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public partial class Local : ISocialPlatform
    {
        private readonly LocalUser m_LocalUser = new LocalUser();
        private readonly Dictionary<string, List<Score>> m_Scores = new Dictionary<string, List<Score>>();
        private readonly Dictionary<string, Achievement> m_Achievements = new Dictionary<string, Achievement>();
        private readonly HashSet<string> m_LowerIsBetter = new HashSet<string>();

        public Local()
        {
            m_LocalUser.SetUserName("Player");
            m_LocalUser.SetUserID("0");
            m_LocalUser.SetPlatform(this);
        }

        public ILocalUser localUser
        {
            get { return m_LocalUser; }
        }

        /// <summary>Stand-in only: the board ranks lower values first (times), as its console setting would.</summary>
        public void SetLowerIsBetter(string board, bool lowerIsBetter = true)
        {
            if (lowerIsBetter)
            {
                m_LowerIsBetter.Add(board);
            }
            else
            {
                m_LowerIsBetter.Remove(board);
            }
        }

        private bool VerifyUser()
        {
            if (!m_LocalUser.authenticated)
            {
                Debug.LogError("You need to authenticate the local user first");
                return false;
            }
            return true;
        }

        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            m_LocalUser.SetAuthenticated(true);
            if (callback != null)
            {
                callback(true);
            }
        }

        public void Authenticate(ILocalUser user, Action<bool, string> callback)
        {
            m_LocalUser.SetAuthenticated(true);
            if (callback != null)
            {
                callback(true, null);
            }
        }

        public void LoadFriends(ILocalUser user, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(VerifyUser());
            }
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            var users = new List<IUserProfile>();
            if (VerifyUser() && userIDs != null && Array.IndexOf(userIDs, m_LocalUser.id) >= 0)
            {
                users.Add(m_LocalUser);
            }
            if (callback != null)
            {
                callback(users.ToArray());
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!VerifyUser())
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
            Achievement achievement;
            if (!m_Achievements.TryGetValue(achievementID, out achievement))
            {
                achievement = new Achievement(achievementID, 0, false, false, DateTime.Now);
                m_Achievements[achievementID] = achievement;
            }
            if (progress > achievement.percentCompleted)
            {
                achievement.percentCompleted = progress;
            }
            achievement.SetCompleted(achievement.percentCompleted >= 100.0);
            achievement.SetLastReportedDate(DateTime.Now);
            if (callback != null)
            {
                callback(true);
            }
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            var descriptions = new List<IAchievementDescription>();
            if (VerifyUser())
            {
                foreach (var id in m_Achievements.Keys)
                {
                    descriptions.Add(new AchievementDescription(id, id, null, id, id, false, 0));
                }
            }
            if (callback != null)
            {
                callback(descriptions.ToArray());
            }
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            var achievements = new List<IAchievement>();
            if (VerifyUser())
            {
                achievements.AddRange(m_Achievements.Values);
            }
            if (callback != null)
            {
                callback(achievements.ToArray());
            }
        }

        public IAchievement CreateAchievement()
        {
            var achievement = new Achievement();
            achievement.SetPlatform(this);
            return achievement;
        }

        /// <summary>Keeps the player's best score on the board (by the board's order).</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!VerifyUser() || board == null)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
            List<Score> scores;
            if (!m_Scores.TryGetValue(board, out scores))
            {
                scores = new List<Score>();
                m_Scores[board] = scores;
            }
            var existing = scores.Find(s => s.userID == m_LocalUser.id);
            if (existing == null)
            {
                scores.Add(new Score(board, score, m_LocalUser.id, DateTime.Now, score.ToString(), 0));
            }
            else if (Better(board, score, existing.value))
            {
                existing.value = score;
                existing.SetDate(DateTime.Now);
                existing.SetFormattedValue(score.ToString());
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        private bool Better(string board, long a, long b)
        {
            return m_LowerIsBetter.Contains(board) ? a < b : a > b;
        }

        private List<Score> SortedScores(string board)
        {
            List<Score> scores;
            if (!m_Scores.TryGetValue(board ?? string.Empty, out scores))
            {
                return new List<Score>();
            }
            var sorted = new List<Score>(scores);
            sorted.Sort((s1, s2) => m_LowerIsBetter.Contains(board) ? s1.value.CompareTo(s2.value) : s2.value.CompareTo(s1.value));
            for (var i = 0; i < sorted.Count; i++)
            {
                sorted[i].SetRank(i + 1);
            }
            return sorted;
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            var scores = VerifyUser() ? SortedScores(leaderboardID).ToArray() : new Score[0];
            if (callback != null)
            {
                callback(scores);
            }
        }

        public ILeaderboard CreateLeaderboard()
        {
            var leaderboard = new Leaderboard();
            leaderboard.SetPlatform(this);
            return leaderboard;
        }

        /// <summary>Fills the board: global scores in rank order within its range, none for friends (no friends); localUserScore is the player's score.</summary>
        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            if (!VerifyUser())
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
            var leaderboard = (Leaderboard)board;
            var sorted = SortedScores(board.id);
            leaderboard.SetMaxRange((uint)sorted.Count);
            leaderboard.SetLocalUserScore(sorted.Find(s => s.userID == m_LocalUser.id));
            var shown = new List<IScore>();
            if (board.userScope == UserScope.Global)
            {
                var from = Math.Max(1, board.range.from);
                var count = board.range.count > 0 ? board.range.count : sorted.Count;
                for (var i = from - 1; i < sorted.Count && shown.Count < count; i++)
                {
                    if (leaderboard.AcceptsUser(sorted[i].userID))
                    {
                        shown.Add(sorted[i]);
                    }
                }
            }
            leaderboard.SetScores(shown.ToArray());
            leaderboard.SetTitle(board.id);
            if (callback != null)
            {
                callback(true);
            }
        }

        public bool GetLoading(ILeaderboard board)
        {
            return false;
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[social] achievements view");
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[social] leaderboard view");
        }
    }
}
