/*
 * Turns local notifications on and hands cancelling and scheduling to
 * DeviceNotifications.LocalNotifications. The fire time is the device's local current time plus
 * the given delay, so a two-hour span fires two hours from now.
 */
using System;
using DeviceNotifications;

namespace Platforms.Android
{
    public class AndroidNotifications : Default.DefaultNotifications
    {
        public override bool LocalEnabled
        {
            get { return true; }
        }

        public override void CancelAllLocal()
        {
            LocalNotifications.CancelAll();
        }

        public override void SetLocal(string message, TimeSpan timeSpan)
        {
            LocalNotifications.Schedule(message, DateTime.Now + timeSpan);
        }
    }
}
