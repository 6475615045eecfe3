/*
 * Stores a player's seen-card flags and keyed text and number settings in a shared data object,
 * and works out which cards in a level are new to the player. Every method reads or writes the
 * dictionaries on that one object. GetNewContent only reads the seen flags and never sets them, so
 * cards it reports stay new until SetCardSeen or SetCardsSeen is called. Dump logs all stored
 * settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using System.Text;

namespace PWD
{
    public class PlayerProfileRegistry
    {
        PlayerProfileRegistryData _data;
        public PlayerProfileRegistry(PlayerProfileRegistryData data) {
            _data = data;
        }

        public void SetCardSeen(string id) {
            if(!String.IsNullOrEmpty(id)) {
                _data.CardsSeen[id] = true;
            }
        }
        public void SetCardsSeen(IEnumerable<string> ids) {
            foreach (string id in ids) {
                if(!String.IsNullOrEmpty(id)) {
                    _data.CardsSeen[id] = true;
                }
            }
        }
        /// <summary>
        /// Returns the stored flag, or false when the id is null, empty or has never been recorded.
        /// </summary>
        public bool IsCardSeen(string id) {
            return (!String.IsNullOrEmpty(id) && _data.CardsSeen.ContainsKey(id)) ? _data.CardsSeen[id] : false;
        }
        public void SetTextValue(ProfileRegistryKeys key, string value) {
            _data.TextKeys[key] = value;
            Log.Info(LogChannels.Save, "TextRegistry Set {0} = {1}", key.ToString(), value);
        }
        /// <summary>
        /// On a missing key this returns false and value is null.
        /// </summary>
        public bool GetTextValue(ProfileRegistryKeys key, out string value) {
            return _data.TextKeys.TryGetValue(key, out value);
        }
        public void SetNumberValue(ProfileRegistryKeys key, int value) {
            _data.NumberKeys[key] = value;
        }
        public bool GetNumberValue(ProfileRegistryKeys key, out int value) {
            return _data.NumberKeys.TryGetValue(key, out value);
        }
        /// <summary>
        /// Returns defaultValue when the key is absent, so a stored 0 is still returned as 0.
        /// </summary>
        public int GetNumberValue(ProfileRegistryKeys key, int defaultValue = 0) {
            int result = 0;
            if(_data.NumberKeys.TryGetValue(key, out result)){
                return result;
            }
            return defaultValue;
        }

        /// <summary>
        /// Checks the boss, then the start entities, then the creep set, keeping a card type only
        /// if it is found, not yet collected, unseen and not marked AlreadyKnown. The set keeps
        /// each type once, so two creeps of one type give one entry.
        /// </summary>
        public string[] GetNewContent(BaseSpawnSettings baseSpawnSettings, string bossId) {
            HashSet<string> set = new HashSet<string>();

            if(!String.IsNullOrEmpty(bossId)) {
                var type = SettingsStorage.GetCardType(bossId);
                // The seen check uses the type's Id, while AlreadyKnown is looked up by the boss
                // id as passed in.
                if (type != null && !set.Contains(type.Id) && !IsCardSeen(type.Id) && !SettingsStorage.GetEntitySettings(bossId).AlreadyKnown) {
                    set.Add(type.Id);
                }
            }

            if(baseSpawnSettings.StartEntities != null) {
                foreach (var sp in baseSpawnSettings.StartEntities) {
                    var type = SettingsStorage.GetCardType(sp.EntityName);
                    if (type != null && !set.Contains(type.Id) && !IsCardSeen(type.Id) && !SettingsStorage.GetEntitySettings(sp.EntityName).AlreadyKnown) {
                        set.Add(type.Id);
                    }
                }
            }

            if(baseSpawnSettings.CreepSet != null) {
                foreach (ItemWeight cr in baseSpawnSettings.CreepSet) {
                    var type = SettingsStorage.GetCardType(cr.Key);
                    if (type != null && !set.Contains(type.Id) && !IsCardSeen(type.Id) && !SettingsStorage.GetEntitySettings(cr.Key).AlreadyKnown) {
                        set.Add(type.Id);
                    }
                }
            }

            // Array order follows HashSet enumeration, which is not guaranteed to match the order
            // cards were added.
            return set.ToArray();
        }

        /// <summary>
        /// Logs a leading blank line, then every number setting and then every text setting, one
        /// "key = value" per line.
        /// </summary>
        public void Dump()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            foreach(var kv in _data.NumberKeys)
            {
                sb.AppendFormat("{0} = {1}\n", kv.Key.ToString(), kv.Value);
            }

            foreach(var kv in _data.TextKeys)
            {
                sb.AppendFormat("{0} = {1}\n", kv.Key.ToString(), kv.Value);
            }

            Log.Info(LogChannels.Save, sb.ToString());
        }

    }
}
