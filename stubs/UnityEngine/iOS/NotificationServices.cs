// Stand-in for Unity's UnityEngine.iOS.NotificationServices (device local notifications: printed, never shown).
using System;
using System.Globalization;

namespace UnityEngine.iOS
{
    /// <summary>
    /// Both calls only print a line, with the fire date as year-month-day.
    /// </summary>
    public sealed class LocalNotification
    {
        public DateTime fireDate { get; set; }
        public string alertBody { get; set; }
    }

    public static class NotificationServices
    {
        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            Console.WriteLine("[notification] " + notification.fireDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " + notification.alertBody);
        }

        public static void CancelAllLocalNotifications()
        {
            Console.WriteLine("[notification] earlier notifications cancelled");
        }
    }
}
