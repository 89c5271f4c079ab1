// Stand-in for Unity's UnityEngine.iOS.NotificationServices (device local notifications: printed, kept in memory, never shown).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.iOS
{
    public sealed partial class LocalNotification
    {
        public DateTime fireDate { get; set; }
        public string alertBody { get; set; }
        public string alertAction { get; set; }
        public int applicationIconBadgeNumber { get; set; }
        public bool hasAction { get; set; }
        public string soundName { get; set; }
        public System.Collections.IDictionary userInfo { get; set; }

        public static string defaultSoundName
        {
            get { return "default"; }
        }
    }

    public static partial class NotificationServices
    {
        private static readonly List<LocalNotification> s_Scheduled = new List<LocalNotification>();

        public static LocalNotification[] scheduledLocalNotifications
        {
            get { return s_Scheduled.ToArray(); }
        }

        /// <summary>Prints "[notification] &lt;fireDate yyyy-MM-dd&gt; &lt;alertBody&gt;" and keeps it scheduled.</summary>
        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            if (notification == null)
            {
                return;
            }
            s_Scheduled.Add(notification);
            Console.WriteLine("[notification] " + notification.fireDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " + notification.alertBody);
        }

        public static void CancelLocalNotification(LocalNotification notification)
        {
            s_Scheduled.Remove(notification);
        }

        public static void CancelAllLocalNotifications()
        {
            s_Scheduled.Clear();
        }

        public static int localNotificationCount
        {
            get { return 0; }
        }

        public static void ClearLocalNotifications()
        {
        }

        internal static void ResetState()
        {
            s_Scheduled.Clear();
        }
    }
}
