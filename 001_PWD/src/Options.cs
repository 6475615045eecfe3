/*
 * Builds a lazily cached list of on/off options, each pairing a text key with a getter and a
 * setter, and backs sound, music and night-time notifications with PlayerPrefs integers. Callers
 * fetch the list and drive each entry's ValueFunc and ValueAction. Setters save the value first,
 * then push it to the audio mutes or the notification update. Graphics entries come from
 * PlatformGraphicsExt, and two of them are added only when the platform allows the change.
 */
using System;
using System.Collections.Generic;
using Platforms;
using Code.Client.Services;
using PWD;
using UnityEngine;

public static class Options
{
    public class OptionSettings
    {
        public string LocalizationKey { get; set; }
        public Func<bool> ValueFunc { get; set; }
        public Action<bool> ValueAction { get; set; }
    }

    #region Options Settings

    private static List<OptionSettings> _settings;

    public static List<OptionSettings> GetSettingsList()
    {
        // The list is built on the first call and reused after that. The platform checks below
        // therefore run only once, so later calls never add or remove entries.
        if (_settings == null)
        {
            _settings = new List<OptionSettings>();

            _settings.Add(new OptionSettings
            {
                ValueFunc = () => IsMusicEnabled,
                LocalizationKey = "option_music",
                ValueAction = SetMusicEnabled
            });

            _settings.Add(new OptionSettings
            {
                ValueFunc = () => IsNotificationAtNightEnabled,
                LocalizationKey = "option_notifications_at_night",
                ValueAction = SetNotificationAtNightEnabled
            });

            _settings.Add(new OptionSettings
            {
                ValueFunc = () => IsSoundEnabled,
                LocalizationKey = "option_sound",
                ValueAction = SetSoundEnabled
            });

            #region conditional options

            if (PlatformGraphicsExt.CanChangeHighQuality())
            {
                _settings.Add(new OptionSettings
                {
                    LocalizationKey = "options_high_quality",

                    ValueFunc = PlatformGraphicsExt.GetHighQuality,

                    ValueAction = PlatformGraphicsExt.SetHighQuality
                });
            }

            if (PlatformGraphicsExt.CanChangeFullscreen())
            {
                _settings.Add(new OptionSettings
                {
                    LocalizationKey = "options_full_screen",

                    ValueFunc = PlatformGraphicsExt.GetFullScreen,

                    ValueAction = PlatformGraphicsExt.SetFullScreen
                });
            }

            _settings.Add(new OptionSettings
            {
                LocalizationKey = "options_simple_loot",

                ValueFunc = PlatformGraphicsExt.GetSimpleLoot,

                ValueAction = PlatformGraphicsExt.SetSimpleLoot
            });

            #endregion
        }
        return _settings;
    }

    #endregion

    #region Sound Settings

    private static void SetSoundEnabled(bool enabled)
    {
        // Stored as 1 or 0; the getter treats only 1 as enabled.
        PlayerPrefs.SetInt("option_sound", enabled ? 1 : 0);
        
        // With no AudioManager instance, the choice is only saved and no mute is applied.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.SetSoundMute(!enabled);
        }
    }

    public static bool IsSoundEnabled
    {
        // A missing key defaults to 1, so sound starts enabled; any stored value other than 1
        // reads as off.
        get { return PlayerPrefs.GetInt("option_sound", 1) == 1; }
    }

    private static void SetMusicEnabled(bool enabled)
    {
        PlayerPrefs.SetInt("option_music", enabled ? 1 : 0);
        
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.SetMusicMute(!enabled);
        }
    }

    public static bool IsMusicEnabled
    {
        get { return PlayerPrefs.GetInt("option_music", 1) == 1; }
    }

    private static void SetNotificationAtNightEnabled(bool enabled)
    {
        // The value is saved before the notification update runs, so the update happens after the
        // stored value has changed.
        PlayerPrefs.SetInt("option_notification_at_night", enabled ? 1 : 0);
        NotificationsExt.UpdateBonusAndRespawnNotifications(PWD.Core.Platform.Notifications);
    }

    public static bool IsNotificationAtNightEnabled
    {
        // Defaults to 0, so night-time notifications are off until turned on, unlike sound and
        // music.
        get { return PlayerPrefs.GetInt("option_notification_at_night", 0) == 1; }
    }

    #endregion
}
