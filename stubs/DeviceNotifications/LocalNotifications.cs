// Stand-in for the device's local notification service (Android's alarm and notification managers): keeps the notifications the app schedules, and logs each; none is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DeviceNotifications
{
    public class LocalNotification
    {
        public string Text { get; set; }

        public DateTime FireTime { get; set; }
    }

    public static class LocalNotifications
    {
        static readonly List<LocalNotification> s_Scheduled = new List<LocalNotification>();

        public static IList<LocalNotification> Scheduled
        {
            get { lock (s_Scheduled) return s_Scheduled.ToArray(); }
        }

        public static void Schedule(string text, DateTime fireTime)
        {
            lock (s_Scheduled)
            {
                s_Scheduled.Add(new LocalNotification { Text = text, FireTime = fireTime });
            }
            Debug.Log("[Notifications] scheduled for " + fireTime.ToString("yyyy-MM-dd HH:mm:ss") + ": " + text);
        }

        public static void CancelAll()
        {
            lock (s_Scheduled)
            {
                s_Scheduled.Clear();
            }
            Debug.Log("[Notifications] all cancelled");
        }
    }
}
