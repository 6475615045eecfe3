/*
 * Builds parameter dictionaries for three tracked events and passes them to IAppsFlyer.Track: a
 * level reached, credits spent, and an in-app purchase. Each helper sends nothing when its guard
 * value is out of range: a negative level, a non-positive amount, or a non-positive price.
 */
using System.Collections.Generic;
using Code.Security;
using Settings;

namespace ThirdParty.AppsFlyer
{
    public static class AppsFlyerExt
    {
        /// <summary>
        /// Used as the decoding key for the stored credentials and as the prefix of the callback
        /// object name.
        /// </summary>
        public const string ServiceId = "AppsFlyer";
        
        public static void TrackLevelUp(this IAppsFlyer appsFlyer, int level)
        {
            if (level < 0)
            {
                return;
            }
            var data = new Dictionary<string, string>
            {
                { "af_level", level.ToString() },
            };
            appsFlyer.Track("af_level_achieved", data);
        }
        
        public static void TrackSpendPremium(this IAppsFlyer appsFlyer, int level, int amount)
        {
            if (amount <= 0)
            {
                return;
            }
            var data = new Dictionary<string, string>
            {
                { "af_level", level.ToString() },
                { "af_quantity", amount.ToString() },
            };
            appsFlyer.Track("af_spent_credits", data);
        }
        
        public static void TrackInAppPurchase(this IAppsFlyer appsFlyer, int level, string item, float price, string currency)
        {
            if (price <= 0)
            {
                return;
            }
            // Revenue uses two decimals in the invariant culture, so 4.5 is sent as "4.50" with a
            // dot on any device locale.
            var data = new Dictionary<string, string>
            {
                { "af_level", level.ToString() },
                { "af_content_id", item },
                { "af_revenue", price.ToString("F2", System.Globalization.CultureInfo.InvariantCulture) },
                { "af_currency", currency },
            };
            appsFlyer.Track("af_purchase", data);
        }
    }
}
