// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl (plain data objects of the local sign-in service).
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    public partial class UserProfile : IUserProfile
    {
        protected string m_UserName = "Uninitialized";
        protected string m_ID = "0";
        protected bool m_IsFriend;
        protected UserState m_State = UserState.Offline;
        protected Texture2D m_Image;

        public string userName { get { return m_UserName; } }
        public string id { get { return m_ID; } }
        public bool isFriend { get { return m_IsFriend; } }
        public UserState state { get { return m_State; } }
        public Texture2D image { get { return m_Image; } }

        public void SetUserName(string name) { m_UserName = name; }
        public void SetUserID(string id) { m_ID = id; }
        public void SetIsFriend(bool value) { m_IsFriend = value; }
        public void SetState(UserState state) { m_State = state; }
        public void SetImage(Texture2D image) { m_Image = image; }

        public override string ToString()
        {
            return m_ID + " - " + m_UserName;
        }
    }

    public partial class LocalUser : UserProfile, ILocalUser
    {
        private ISocialPlatform m_Platform;
        private IUserProfile[] m_Friends = new IUserProfile[0];
        private bool m_Authenticated;
        private bool m_Underage;

        internal void SetPlatform(ISocialPlatform platform) { m_Platform = platform; }

        private ISocialPlatform Platform { get { return m_Platform ?? Social.Active; } }

        public void Authenticate(Action<bool> callback) { Platform.Authenticate(this, callback); }
        public void Authenticate(Action<bool, string> callback) { Platform.Authenticate(this, callback); }
        public void LoadFriends(Action<bool> callback) { Platform.LoadFriends(this, callback); }

        public IUserProfile[] friends { get { return m_Friends; } }
        public bool authenticated { get { return m_Authenticated; } }
        public bool underage { get { return m_Underage; } }

        public void SetFriends(IUserProfile[] friends) { m_Friends = friends ?? new IUserProfile[0]; }
        public void SetAuthenticated(bool value)
        {
            m_Authenticated = value;
            m_State = value ? UserState.Online : UserState.Offline;
        }
        public void SetUnderage(bool value) { m_Underage = value; }
    }

    public partial class Score : IScore
    {
        private ISocialPlatform m_Platform;
        private DateTime m_Date;
        private string m_FormattedValue;
        private string m_UserID;
        private int m_Rank;

        public Score() : this("unkown", -1)
        {
        }

        public Score(string leaderboardID, long value) : this(leaderboardID, value, "0", DateTime.Now, string.Empty, -1)
        {
        }

        public Score(string leaderboardID, long value, string userID, DateTime date, string formattedValue, int rank)
        {
            this.leaderboardID = leaderboardID;
            this.value = value;
            m_UserID = userID;
            m_Date = date;
            m_FormattedValue = formattedValue;
            m_Rank = rank;
        }

        internal void SetPlatform(ISocialPlatform platform) { m_Platform = platform; }

        public void ReportScore(Action<bool> callback)
        {
            (m_Platform ?? Social.Active).ReportScore(value, leaderboardID, callback);
        }

        public string leaderboardID { get; set; }
        public long value { get; set; }
        public DateTime date { get { return m_Date; } }
        public string formattedValue { get { return m_FormattedValue; } }
        public string userID { get { return m_UserID; } }
        public int rank { get { return m_Rank; } }

        public void SetDate(DateTime date) { m_Date = date; }
        public void SetFormattedValue(string value) { m_FormattedValue = value; }
        public void SetUserID(string userID) { m_UserID = userID; }
        public void SetRank(int rank) { m_Rank = rank; }

        public override string ToString()
        {
            return "Rank: '" + m_Rank + "' Value: '" + value + "' Category: '" + leaderboardID + "' PlayerID: '" + m_UserID + "' Date: '" + m_Date + "'";
        }
    }

    public partial class Leaderboard : ILeaderboard
    {
        private ISocialPlatform m_Platform;
        private IScore m_LocalUserScore;
        private uint m_MaxRange;
        private IScore[] m_Scores = new IScore[0];
        private string m_Title = "unkown";
        private string[] m_UserIDs = new string[0];

        public Leaderboard()
        {
            id = "Invalid";
            range = new Range(1, 10);
            userScope = UserScope.Global;
            timeScope = TimeScope.AllTime;
        }

        internal void SetPlatform(ISocialPlatform platform) { m_Platform = platform; }

        public void SetUserFilter(string[] userIDs) { m_UserIDs = userIDs ?? new string[0]; }

        internal bool AcceptsUser(string userID)
        {
            return m_UserIDs.Length == 0 || Array.IndexOf(m_UserIDs, userID) >= 0;
        }

        public void LoadScores(Action<bool> callback)
        {
            (m_Platform ?? Social.Active).LoadScores(this, callback);
        }

        public bool loading { get { return false; } }
        public string id { get; set; }
        public UserScope userScope { get; set; }
        public Range range { get; set; }
        public TimeScope timeScope { get; set; }
        public IScore localUserScore { get { return m_LocalUserScore; } }
        public uint maxRange { get { return m_MaxRange; } }
        public IScore[] scores { get { return m_Scores; } }
        public string title { get { return m_Title; } }

        public void SetLocalUserScore(IScore score) { m_LocalUserScore = score; }
        public void SetMaxRange(uint maxRange) { m_MaxRange = maxRange; }
        public void SetScores(IScore[] scores) { m_Scores = scores ?? new IScore[0]; }
        public void SetTitle(string title) { m_Title = title; }
        public string[] GetUserFilter() { return m_UserIDs; }
    }

    public partial class Achievement : IAchievement
    {
        private ISocialPlatform m_Platform;
        private bool m_Completed;
        private bool m_Hidden;
        private DateTime m_LastReportedDate;

        public Achievement() : this("unknown", 0.0)
        {
        }

        public Achievement(string id, double percentCompleted)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
            m_LastReportedDate = DateTime.MinValue;
        }

        public Achievement(string id, double percentCompleted, bool completed, bool hidden, DateTime lastReportedDate)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
            m_Completed = completed;
            m_Hidden = hidden;
            m_LastReportedDate = lastReportedDate;
        }

        internal void SetPlatform(ISocialPlatform platform) { m_Platform = platform; }

        public void ReportProgress(Action<bool> callback)
        {
            (m_Platform ?? Social.Active).ReportProgress(id, percentCompleted, callback);
        }

        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed { get { return m_Completed; } }
        public bool hidden { get { return m_Hidden; } }
        public DateTime lastReportedDate { get { return m_LastReportedDate; } }

        public void SetCompleted(bool value) { m_Completed = value; }
        public void SetHidden(bool value) { m_Hidden = value; }
        public void SetLastReportedDate(DateTime date) { m_LastReportedDate = date; }
    }

    public partial class AchievementDescription : IAchievementDescription
    {
        private readonly string m_Title;
        private readonly Texture2D m_Image;
        private readonly string m_AchievedDescription;
        private readonly string m_UnachievedDescription;
        private readonly bool m_Hidden;
        private readonly int m_Points;

        public AchievementDescription(string id, string title, Texture2D image, string achievedDescription, string unachievedDescription, bool hidden, int points)
        {
            this.id = id;
            m_Title = title;
            m_Image = image;
            m_AchievedDescription = achievedDescription;
            m_UnachievedDescription = unachievedDescription;
            m_Hidden = hidden;
            m_Points = points;
        }

        public string id { get; set; }
        public string title { get { return m_Title; } }
        public Texture2D image { get { return m_Image; } }
        public string achievedDescription { get { return m_AchievedDescription; } }
        public string unachievedDescription { get { return m_UnachievedDescription; } }
        public bool hidden { get { return m_Hidden; } }
        public int points { get { return m_Points; } }
    }
}
