/*
 * Holds PlayerPrefs key names and wraps the message-of-the-day entries as static properties that
 * read and write PlayerPrefs directly.
 */
using UnityEngine;

public static class PrefsConstants {
    public const string ServerType = "servertype";
    public const string DebugClientSuffix = "debug_client_suffix";
    public const string DefaultPlayerName = "default_player_name";

    private const string MessageOfTheDayKey = "motd";
    private const string MessageOfTheDayIdKey = "motd_id";
    private const string MessageOfTheDayIsNewKey = "motd_seen";

    public const string IgnoreZipDownloadKey = "ignore_zip_download";

    public static string MessageOfTheDay {
        // Returns an empty string while the key is unset.
        get { return PlayerPrefs.GetString(MessageOfTheDayKey, string.Empty); }
        set { PlayerPrefs.SetString(MessageOfTheDayKey, value); }
    }

    public static bool MessageOfTheDayIsNew {
        // Stored as 0 or 1; any nonzero value reads as true, and a missing key reads as false.
        get { return PlayerPrefs.GetInt(MessageOfTheDayIsNewKey, 0) != 0; }
        set { PlayerPrefs.SetInt(MessageOfTheDayIsNewKey, value ? 1 : 0); }
    }
    
    public static uint MessageOfTheDayId {
        // Stored through int with unchecked casts, so values above int.MaxValue round-trip:
        // 4294967295 is saved as −1 and read back unchanged.
        get { return unchecked((uint)PlayerPrefs.GetInt(MessageOfTheDayIdKey, 0)); }
        set { PlayerPrefs.SetInt(MessageOfTheDayIdKey, unchecked((int)value)); }
    }
}
