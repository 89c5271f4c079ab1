/*
 * Counts sessions in PlayerPrefs under "session-no", which reads 0 until the first increment.
 */
using UnityEngine;

namespace Common.Managers
{
    public static class PlayerSession
    {
        private const string sessionNoKey = "session-no";

        public static void IncrementSessionNo()
        {
            // The new count is the stored value plus one, so the first call stores 1.
            PlayerPrefs.SetInt(sessionNoKey, GetSessionNo() + 1);
        }

        public static int GetSessionNo()
        {
            return PlayerPrefs.GetInt(sessionNoKey, 0);
        }
    }
}
