/*
 * Manages remote pushes through Parse and local reminders on Android. Init loads and instantiates
 * the Parse setup prefab, hooks the push-received event and sets _inited; until then every
 * channel, local-notification and reminder method returns silently. Incoming pushes and local
 * reminders are handed to a Java helper class through AndroidJavaClass calls.
 * UpdateBonusAndRespawnNotifications clears all scheduled reminders and schedules at most one new
 * one. It picks the earliest of upgrade completion, bonus delivery or enemy spawn, and moves it to
 * the morning when night notifications are off.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Parse;

namespace PWD
{
  /// <summary>
  /// This class is responsible for managing parse and local notifications.
  /// </summary>
  public class PushNotifications : IPlayerProfilePushNotificationService
  {
    #region Constants

    private const string DEFAULT_NOTIFICATION_SOUND = "default";
    private const string PARSE_INIT_BEHAVIOUR_PREFAB = "ParseInitializeBehaviour";

    #endregion

    /// <summary>
    /// Stays false if the prefab is missing, which turns all the guarded methods into no-ops.
    /// </summary>
    private bool _inited;

    public void Init()
    {
      UnityEngine.Object obj = Resources.Load(PARSE_INIT_BEHAVIOUR_PREFAB);
      if (obj == null)
      {
        Log.Error(LogChannels.Push, "Cannot load parse prefab! Push notification won't work.");
        return;
      }

      GameObject.Instantiate(obj);

      RegisterForNotifications();

      // Each Init call adds one more subscription to this static event.
      ParsePush.ParsePushNotificationReceived += OnParsePushNotificationReceived;

      _inited = true;
    }

    private void OnParsePushNotificationReceived(object sender, ParsePushNotificationEventArgs args)
    {
      Log.Info(LogChannels.Push, "Push notification received: {0}", args.StringPayload);
      var u = new AndroidJavaClass("com.parse.ParsePushUnityHelper");
      var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      var currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
      u.CallStatic("handleParsePushNotificationReceived", currentActivity, args.StringPayload);
    }

    public void RegisterForNotifications()
    {
      // android doesn't need registration
    }

    /// <summary>
    /// Implied for IOS because IOS should show register for notification messagebox at the right
    /// time (we can't do that at the beginning of the game). Android doesn't need registration and this method is deprecated.
    /// </summary>
    public bool NeedShowRegisterForNotificationsMsg(ProfileRegistryKeys currentScenario)
    {
      return false;
    }

    public string GetDeviceToken()
    {
      return ParseInstallation.CurrentInstallation.DeviceToken;
    }

    #region Channels

    public void SetChannels(List<string> channels)
    {
      if (!_inited) { return; }

      ParseInstallation.CurrentInstallation.Channels = channels;
    }

    public void AddChannel(string channel)
    {
      if (!_inited) { return; }

      // AddUniqueToList skips a channel that is already present, so repeated calls do not
      // duplicate it.
      ParseInstallation.CurrentInstallation.AddUniqueToList("channels", channel);
    }

    public void AddChannels(List<string> channels)
    {
      if (!_inited) { return; }

      ParseInstallation.CurrentInstallation.AddRangeUniqueToList("channels", channels);
    }

    public void RemoveChannels(List<string> channels)
    {
      if (!_inited) { return; }

      ParseInstallation.CurrentInstallation.RemoveAllFromList("channels", channels);
    }

    public void SetLanguage(string language)
    {
      if (!_inited) { return; }

      // Keeps only one language channel by removing every known language before adding the new
      // one. Switching languages drops the old language channel and keeps the channels that are
      // not languages.
      var channels = ParseInstallation.CurrentInstallation.Channels;

      if (channels == null)
      {
        channels = new List<string> { language };
      }
      else
      {
        foreach (var availableLanguage in TextManager.AvailableLanguages)
        {
          channels.Remove(availableLanguage);
        }

        channels.Add(language);
      }

      ParseInstallation.CurrentInstallation.Channels = channels;
    }

    #endregion

    public void SaveInstallationAsync()
    {
      ParseInstallation.CurrentInstallation.SaveAsync();
    }

    public void SendLocalNotification(string message, TimeSpan timeSpan)
    {
      // Converts the offset to an absolute time, which the overload below turns back into seconds
      // from now.
      SendLocalNotification(message, DateTime.Now + timeSpan);
    }

    public void SendLocalNotification(string message, DateTime fireDate)
    {
      if (!_inited) { return; }

      var u = new AndroidJavaClass("com.parse.ParsePushUnityHelper");
      // The delay is measured from now and truncated to whole seconds by the int cast. A date that
      // has already passed gives zero or a negative delay.
      double diff = (fireDate - DateTime.Now).TotalSeconds;
      u.CallStatic("sendLocalPushNotification", message, (int)diff, DEFAULT_NOTIFICATION_SOUND);
    }

    public void CancelAll()
    {
      Log.Info(LogChannels.Push, "Canceled all local notifications.");

      var u = new AndroidJavaClass("com.parse.ParsePushUnityHelper");
      var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
      var currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
      u.CallStatic("cancelAll", currentActivity);
    }

    /// <summary>
    /// Обновление локальных нотификаций о доступности талантов, респисе, бонусов
    /// 
    /// Считаем для каждого источника нотификаций время потушения нотификации:
    ///  1. Для талантов -- Это время, в которое истечет таймер какого-либо улучшения персонала или корабля.
    ///  2. Для нагоняющих бонус-ап -- Это время, в которое истечет таймер доставки бонуса, если в данный момент ещё есть место в слотах для заказов.
    ///     Если слотов нет, то этот источник нотификаций убирается.
    ///  3. Для респиса -- Это минимальное время среди: внезапного респиса для ТГК и таймера доставки бонуса в тесте, а также
    ///     ближайшего внезапного респиса для гильдий внезапность.
    /// Среди полученных времен выбираем минимальное и назначаем на него нотификатор.
    /// </summary>
    public void UpdateBonusAndRespawnNotifications()
    {
      if (!_inited) { return; }

      // Clears every scheduled local reminder first, so at most the one scheduled below remains.
      // The clearing also happens when nothing new gets scheduled.
      CancelAll();

      var profile = Core.PlayerProfile;
      var talentNotificationTime = profile.ShipManager.NextUpgradeFinishTime;
      var hasShipTalentNotification = talentNotificationTime < DateTime.MaxValue;
      // Bonus reminders are considered only while fewer than five bonuses are visible.
      var hasBonusNotification = profile.BonusManager.VisibleCount < 5;

      var ghostNotificationTime = DateTime.MaxValue;
      foreach (var spawnInfo in profile.GetNextPveSpawnTimes())
      {
        // Entries with a default time are skipped. The loop keeps the earliest remaining spawn and
        // leaves MaxValue when there is none.
        if (spawnInfo.Time != default(DateTime) && ghostNotificationTime > spawnInfo.Time)
        {
          ghostNotificationTime = spawnInfo.Time;
        }
      }
      var hasGhostsNotification = ghostNotificationTime != DateTime.MaxValue;

      if (!hasBonusNotification && !hasShipTalentNotification && !hasGhostsNotification) { return; }

      string msg;
      TimeSpan time;
      DateTime bonusNotificationTime = default(DateTime);

      if (hasBonusNotification)
      {
        bonusNotificationTime = Core.PlayerProfile.NextBonusTime;
        // A default NextBonusTime cancels the bonus reminder even when fewer than five bonuses are
        // visible.
        hasBonusNotification = bonusNotificationTime != default(DateTime);
      }

      // The upgrade reminder wins only if the upgrade ends strictly earlier than both the bonus
      // (or there is no bonus time) and the earliest spawn. Example: with upgrade 10:00, bonus
      // 9:00 and spawn 11:00, this check fails. The spawn branch also fails because the bonus is
      // earlier, so the bonus reminder at 9:00 is chosen.
      if ((talentNotificationTime < bonusNotificationTime || bonusNotificationTime == default(DateTime))
        && talentNotificationTime < ghostNotificationTime && hasShipTalentNotification)
      {
        msg = TextManager.ParseAndFormat("talent_push_message", profile.PlayerName);
        time = talentNotificationTime - Core.PlayerProfile.CurrentTime;
      }
      else if ((bonusNotificationTime > ghostNotificationTime || !hasBonusNotification) && hasGhostsNotification)
      {
        // The spawn reminder is chosen when the spawn is earlier than the bonus or there is no
        // bonus. On a tie with the upgrade time, the spawn reminder is used if the bonus is later.
        msg = TextManager.ParseAndFormat("respawn_push_message", profile.PlayerName);
        time = ghostNotificationTime - Core.PlayerProfile.CurrentTime;
      }
      else if (hasBonusNotification)
      {
        msg = TextManager.ParseAndFormat("bonus_push_message", profile.PlayerName);
        time = bonusNotificationTime - Core.PlayerProfile.CurrentTime;
      }
      else
      {
        return;
      }

      // The delay above is computed against the profile's clock, while this check and the sending
      // use the device clock.
      if (!Options.IsNotificationAtNightEnabled)
      {
        var fireDate = DateTime.Now + time;

        // Quiet hours are 00:00 to 06:59 by device time, and a reminder landing there is delayed
        // by 8 minus its hour. For example, firing at 03:20 adds 5 hours and fires at 08:20, and
        // firing at 00:10 adds 8 hours and fires at 08:10.
        if (fireDate.TimeOfDay.Hours < ConstantData.MIN_HOUR_FOR_PUSH)
        {
          time = time.Add(new TimeSpan(ConstantData.MIN_HOUR_FOR_PUSH - fireDate.Hour + 1, 0, 0));
        }
      }

      SendLocalNotification(msg, time);
    }
  }
}
