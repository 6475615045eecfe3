/*
 * Looks up a context offer setting by key in a shared static dictionary, returning null for
 * missing keys.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PWD
{
    public static partial class SettingsStorage
    {
        public static Dictionary<string, ContextOfferSetting> ContextOfferSettings { get; private set; }

        public static ContextOfferSetting GetContextOfferSetting(string key) {
            ContextOfferSetting result;
            // A null key throws ArgumentNullException here, and the dictionary must already be
            // assigned.
            if(ContextOfferSettings.TryGetValue(key, out result)) {
                return result;
            }

            return null;
        }

    }
}
