/*
 * Single hook for refreshing bonus and respawn push notifications.
 */
namespace PWD
{
    public interface IPlayerProfilePushNotificationService
    {
        void UpdateBonusAndRespawnNotifications();
    }
}
