/*
 * Notification service that does nothing: LocalEnabled is false and every call is empty. All
 * members are virtual so platform subclasses can supply real behavior.
 */
using System;

namespace Platforms.Default
{
    public class DefaultNotifications : IPlatformNotifications
    {
        public virtual bool LocalEnabled
        {
            get { return false; }
        }

        public virtual void Init()
        {
        }

        public virtual void Register()
        {
        }

        public virtual void CancelAllLocal()
        {
        }

        public virtual void SetLocal(string message, TimeSpan timeSpan)
        {
        }
    }
}
