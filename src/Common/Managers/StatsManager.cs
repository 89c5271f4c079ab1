/*
 * Gives named game events, such as completed quests or shown rewarded ads, to Report, which only
 * writes each one to the Unity log.
 */
using UnityEngine;

namespace Common.Managers
{
    public class StatsManager : Manager
    {
        public void QuestCompleted(int questNo)
        {
            Report("quest completed: " + questNo);
        }

        public void RewardedAdShown()
        {
            Report("rewarded ad shown");
        }

        public void SeeOtherGamesClicked()
        {
            Report("see other games clicked");
        }

        private void Report(string statsEvent)
        {
            Debug.Log("Stats event: " + statsEvent);
        }
    }
}
