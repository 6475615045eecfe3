/*
 * Schedules one local push notification for the soonest of three player events: a ship upgrade
 * finishing, a bonus appearing or a PvE map respawn. It first cancels all pending local
 * notifications and reads the times from the player profile. Unless night notifications are
 * allowed, a trigger that falls before 07:00 is moved into the 08:00 hour.
 * NeedShowRegisterForNotificationsMsg returns false for any scenario.
 */
using System;
using PWD;

namespace Code.Client.Services
{
	public static class NotificationsExt
	{
		public static bool NeedShowRegisterForNotificationsMsg(ProfileRegistryKeys currentScenario)
		{
			return false;
		}
		
		public static void UpdateBonusAndRespawnNotifications(this Platforms.IPlatformNotifications notifications)
		{
			if (!notifications.LocalEnabled)
            {
                return;
            }

			notifications.CancelAllLocal();

			var player = Core.PlayerProfile;

			DateTime upgradeFinishTime = player.ShipManager.NextUpgradeFinishTime;
			bool shipUpgradeVisible = upgradeFinishTime < DateTime.MaxValue;

			// A bonus notification is only considered while fewer than five bonuses are visible.
			bool bonusVisible = player.BonusManager.VisibleCount < 5;

			DateTime mapSpawnTime = DateTime.MaxValue;
			// Keeps the earliest spawn time and skips unset (default) entries, so the value stays
			// MaxValue when no entry is set.
			foreach (PveSpawnTime spawnTime in player.GetNextPveSpawnTimes())
				if (spawnTime.Time != default(DateTime) && mapSpawnTime > spawnTime.Time)
					mapSpawnTime = spawnTime.Time;

			bool mapSpawnVisible = mapSpawnTime != DateTime.MaxValue;

			// Есть ли хоть одно видимое уведомление
			if (!bonusVisible && !shipUpgradeVisible && !mapSpawnVisible)
				return;

			var bonusSpawnTime = default(DateTime);
			if (bonusVisible)
			{
				bonusSpawnTime = Core.PlayerProfile.NextBonusTime;
				bonusVisible = bonusSpawnTime != default(DateTime);
			}
			
			string text;
			TimeSpan triggerIn;
			// The upgrade wins only if it is earlier than both other events. Example: upgrade in 2
			// h, bonus in 1 h, no map spawn: this branch fails, the map branch fails too, and the
			// bonus fires in 1 h.
			if ((upgradeFinishTime < bonusSpawnTime || bonusSpawnTime == default(DateTime)) && upgradeFinishTime < mapSpawnTime && shipUpgradeVisible)
			{
				text = TextManager.ParseAndFormat("talent_push_message", Core.PlayerProfile.PlayerName);
				triggerIn = upgradeFinishTime - Core.PlayerProfile.CurrentTime;
			}
			else if ((bonusSpawnTime > mapSpawnTime || !bonusVisible) && mapSpawnVisible)
			{
				text = TextManager.ParseAndFormat("respawn_push_message", player.PlayerName);
				triggerIn = mapSpawnTime - Core.PlayerProfile.CurrentTime;
			}
			else if (bonusVisible)
			{
				text = TextManager.ParseAndFormat("bonus_push_message", player.PlayerName);
				triggerIn = bonusSpawnTime - Core.PlayerProfile.CurrentTime;
				
			}
			else
			{
				return;
			}

			if (!Options.IsNotificationAtNightEnabled)
			{
				DateTime triggerTime = DateTime.Now + triggerIn;
				if (triggerTime.TimeOfDay.Hours < 7)
				{
					// Example: a trigger at 03:30 adds 7 - 3 + 1 = 5 hours, so it lands at 08:30.
					triggerIn = triggerIn.Add(new TimeSpan(7 - triggerTime.Hour + 1, 0, 0));
				}
			}

			notifications.SetLocal(text, triggerIn);
		}
	}
}
