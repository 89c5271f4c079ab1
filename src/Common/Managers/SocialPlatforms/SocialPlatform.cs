/*
 * A thin layer over Unity's Social API. Login, progress and score reports only log whether they
 * succeeded. The score loaders call their callback only when loading succeeds and a score exists,
 * so a caller may never be called back at all.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Common.Managers.SocialPlatforms
{
    public class SocialPlatform
    {
        public bool isLoggedIn
        {
            get { return Social.localUser.authenticated; }
        }

        public void Login()
        {
            Social.localUser.Authenticate((bool success) =>
            {
                Debug.Log("Social platform login: " + (success ? "success" : "failure"));
            });
        }

        /// <summary>
        /// The percent value is handed to Social.ReportProgress unchanged.
        /// </summary>
        public void ReportProgress(string achievementId, double percent)
        {
            Social.ReportProgress(achievementId, percent, (bool success) =>
            {
                Debug.Log("Achievement " + achievementId + " progress " + percent + ": " + success);
            });
        }

        public void SaveScore(string rankingId, long score)
        {
            Social.ReportScore(score, rankingId, (bool success) =>
            {
                Debug.Log("Score " + score + " for " + rankingId + ": " + success);
            });
        }

        /// <summary>
        /// This loads the global board but passes on localUserScore, the player's own entry, rather
        /// than the top entry. Nothing is called when loading fails or no score exists.
        /// </summary>
        public void LoadPlayerScore(string rankingId, Action<IScore> callback)
        {
            ILeaderboard leaderboard = CreateLeaderboard(rankingId, UserScope.Global);
            leaderboard.LoadScores((bool success) =>
            {
                if (success && leaderboard.localUserScore != null)
                {
                    callback(leaderboard.localUserScore);
                }
            });
        }

        /// <summary>
        /// The friends-only scope makes the first loaded score the best score among friends.
        /// </summary>
        public void LoadBestFriendScore(string rankingId, Action<IScore> callback)
        {
            LoadFirstScore(CreateLeaderboard(rankingId, UserScope.FriendsOnly), callback);
        }

        public void LoadBestScore(string rankingId, Action<IScore> callback)
        {
            LoadFirstScore(CreateLeaderboard(rankingId, UserScope.Global), callback);
        }

        public void ShowRanking(string rankingId)
        {
            Social.ShowLeaderboardUI();
        }

        private ILeaderboard CreateLeaderboard(string rankingId, UserScope userScope)
        {
            // Every board is set to cover all time, and the range covers only rank 1.
            ILeaderboard leaderboard = Social.CreateLeaderboard();
            leaderboard.id = rankingId;
            leaderboard.userScope = userScope;
            leaderboard.timeScope = TimeScope.AllTime;
            // Range(1, 1) asks for one score starting at rank 1, so scores[0] in LoadFirstScore is
            // the top entry.
            leaderboard.range = new UnityEngine.SocialPlatforms.Range(1, 1);
            return leaderboard;
        }

        private void LoadFirstScore(ILeaderboard leaderboard, Action<IScore> callback)
        {
            leaderboard.LoadScores((bool success) =>
            {
                // Failure, a null array and an empty array all leave the callback uncalled.
                if (success && leaderboard.scores != null && leaderboard.scores.Length > 0)
                {
                    callback(leaderboard.scores[0]);
                }
            });
        }
    }
}
