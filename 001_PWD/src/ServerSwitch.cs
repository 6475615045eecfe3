/*
 * Takes the server address from the PWD_SERVER environment variable and falls back to
 * DefaultAddress when it is unset or empty. IsSavedServerType compares the server type saved in
 * PlayerPrefs and is false when none is saved. Both backup switches return false with a null
 * address.
 */
using System;
using UnityEngine;

public static class ServerSwitch
{
    public enum ServerType
    {
        Local,
        LoadTest
    }

    public const string AddressSetting = "PWD_SERVER";
    public const string DefaultAddress = "127.0.0.1:8082";

    public static string GetServerUrl()
    {
        string address = Environment.GetEnvironmentVariable(AddressSetting);
        return string.IsNullOrEmpty(address) ? DefaultAddress : address;
    }

    public static bool IsSavedServerType(ServerType type)
    {
        return PlayerPrefs.HasKey(PrefsConstants.ServerType) && PlayerPrefs.GetInt(PrefsConstants.ServerType) == (int)type;
    }

    public static bool TrySwitchToBackupServer(out string address)
    {
        address = null;
        return false;
    }

    public static bool TrySwitchToBackupPort(out string address)
    {
        address = null;
        return false;
    }
}
