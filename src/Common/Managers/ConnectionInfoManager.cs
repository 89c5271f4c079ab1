/*
 * Holds homeURL and gameName, which FeedbackManager joins into its feedback address.
 */
namespace Common.Managers
{
    public class ConnectionInfoManager : Manager
    {
        public string gameName;
        public string homeURL;
    }
}
