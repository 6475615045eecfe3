/*
 * Immutable settings for one random shop slot: a loot id, a multiplier, and a currency that
 * defaults to null when omitted.
 */
namespace PWD
{
    public class RandomShopSlotSettings
    {
        public readonly string Loot;
        public readonly float Multiplier;
        public readonly ResourceTypes? Currency;

        public RandomShopSlotSettings(string loot, float multiplier, ResourceTypes? currency = null)
        {
            Loot = loot;
            Multiplier = multiplier;
            Currency = currency;
        }
    }
}
