// Stand-in for the device's local notification service (Android's alarm and notification managers): keeps the notifications the app schedules, and logs each; none is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DeviceNotifications
{
    public class LocalNotification
    {
        public int Id { get; set; }

        public string Text { get; set; }

        public DateTime FireTime { get; set; }
    }

    public static class LocalNotifications
    {
        static readonly List<LocalNotification> s_Scheduled = new List<LocalNotification>();
        static int s_LastId;

        public static IList<LocalNotification> Scheduled
        {
            get { lock (s_Scheduled) return s_Scheduled.ToArray(); }
        }

        public static int Schedule(string text, DateTime fireTime)
        {
            var notification = new LocalNotification { Text = text, FireTime = fireTime };
            lock (s_Scheduled)
            {
                notification.Id = ++s_LastId;
                s_Scheduled.Add(notification);
            }
            Debug.Log("[Notifications] #" + notification.Id + " scheduled for " + fireTime.ToString("u") + ": " + text);
            return notification.Id;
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
