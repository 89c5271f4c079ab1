/*
 * Keeps one notification text per day offset, kept sorted by days. InformTextsReady cancels every
 * scheduled local notification and then schedules one per non-empty text, set to fire that many
 * days from now.
 */
using System;
using System.Collections.Generic;
using UnityEngine.iOS;

namespace Common.Managers
{
    public class RetentionNotificationsManager : Manager
    {
        private readonly SortedDictionary<int, string> texts = new SortedDictionary<int, string>();

        public void SetTextForRetentionNotification(int days, string text)
        {
            // Setting the same day count again replaces the earlier text.
            texts[days] = text;
        }

        public void InformTextsReady()
        {
            NotificationServices.CancelAllLocalNotifications();
            foreach (KeyValuePair<int, string> text in texts)
            {
                // A null or empty text is skipped, which is how a day can be left without a
                // notification.
                if (string.IsNullOrEmpty(text.Value))
                {
                    continue;
                }

                NotificationServices.ScheduleLocalNotification(new LocalNotification
                {
                    fireDate = DateTime.Now.AddDays(text.Key),
                    alertBody = text.Value
                });
            }
        }
    }
}
