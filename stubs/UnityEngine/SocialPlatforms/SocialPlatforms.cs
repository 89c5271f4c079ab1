// Stand-in for Unity's UnityEngine.SocialPlatforms (the local player, its achievements, scores and leaderboards).
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope
    {
        Global,
        FriendsOnly
    }

    /// <summary>
    /// Unity's TimeScope also has Today and Week, which this enum lacks.
    /// </summary>
    public enum TimeScope
    {
        AllTime = 2
    }

    public struct Range
    {
        public int from;

        /// <summary>
        /// valueCount is ignored and only from is kept, while Unity's Range also stores a count.
        /// </summary>
        public Range(int fromValue, int valueCount)
        {
            from = fromValue;
        }
    }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IScore
    {
        long value { get; set; }
    }

    public interface IAchievement
    {
        string id { get; set; }
    }

    public interface ILeaderboard
    {
        void LoadScores(Action<bool> callback);
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        IScore[] scores { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public class Score : IScore
    {
        public long value { get; set; }
    }

    public class Achievement : IAchievement
    {
        public string id { get; set; }
    }

    public class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
        public UserScope userScope { get; set; }
        public Range range { get; set; }
        public TimeScope timeScope { get; set; }
        public IScore localUserScore { get; internal set; }
        public IScore[] scores { get; internal set; }

        public void LoadScores(Action<bool> callback)
        {
            Social.LoadScores(this, callback);
        }
    }
}
