/*
 * Settings for NotificationComponent: an operation state and a once flag, with Create building the
 * component from them.
 */
#pragma warning disable 0649


using UnityEngine;

namespace PWD
{
    public class NotificationComponentSettings : EntityComponentSettings
    {
        public EntityStates OperationState;
        public bool Once;

        // методы
        public override IEntityComponent Create()
        {
            return new NotificationComponent(this);
        }
    }

}
