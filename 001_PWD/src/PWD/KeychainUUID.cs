/*
 * Returns a per-install identifier kept in PlayerPrefs. On the first call, or when the stored
 * string is empty, it makes a new 32-hex-digit GUID, then saves and returns it.
 */
using System;
using UnityEngine;

namespace PWD
{
    public static class KeychainUUID
    {
        private const string UUIDKey = "keychain_uuid";

        public static string GetUUID()
        {
            string uuid = PlayerPrefs.GetString(UUIDKey, string.Empty);
            if (string.IsNullOrEmpty(uuid))
            {
                uuid = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(UUIDKey, uuid);
                PlayerPrefs.Save();
            }

            return uuid;
        }
    }
}
