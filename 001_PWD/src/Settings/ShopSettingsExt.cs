/*
 * Shop helpers. They pick the price table for a player level, check that an entry's boxes exist in
 * the loaded loot box storage, and open an entry's boxes for the current player profile. Open
 * returns one card array per roll: the main box rolled once, or bulkCount times for bulk. A bonus
 * roll is appended last when bulk and a bonus id is set.
 */
using System;
using Data;
using Data.LootBox;
using PWD;

namespace Settings
{
    public static class ShopSettingsExt
    {
        /// <summary>
        /// Keeps the last table whose minLevel is at or below level, assuming ascending order.
        /// Example: minLevels 1, 5, 10 with level 12 gives index 2.
        /// </summary>
        public static LootBoxShopSettings GetLootBoxes(this ShopSettings settings, int level)
        {
            if (level < 1)
            {
                throw new ArgumentOutOfRangeException("level");
            }

            var levelSettings = settings.lootBoxes;
            var resultIndex = 0;

            for (int i = 0, n = levelSettings.Length; i < n; i++)
            {
                var item = levelSettings[i];
                if (item.minLevel > level)
                {
                    break;
                }

                resultIndex = i;
            }

            return levelSettings[resultIndex];
        }

        public static bool IsValid(this LootBoxShopSettingsItem settings)
        {
            var dataLoader = DataLoader.Get<LootBoxStorageKeeper>();
            var lootBoxStorage = dataLoader.Storage;
            var mainLootBox = lootBoxStorage.Get(settings.lootBoxId);

            if (mainLootBox == null)
            {
                Log.Error(LogChannels.Config, "Can't find lootbox: {0}", settings.lootBoxId);
                return false;
            }

            // The bonus box is checked only when bulkCount is above 1 and a bonus id is set.
            // Otherwise an existing main box is enough.
            var bulkAvailable = settings.bulkCount > 1 && !string.IsNullOrEmpty(settings.bonusLootBoxId);
            if (!bulkAvailable)
            {
                return true;
            }

            var bonusLootBox = lootBoxStorage.Get(settings.bonusLootBoxId);
            if (bonusLootBox == null)
            {
                Log.Error(LogChannels.Config, "Can't find bonus lootbox: {0}", settings.bonusLootBoxId);
                return false;
            }

            return true;
        }

        public static ICardInstance[][] Open(this LootBoxShopSettingsItem settings, bool isBulk, CurrencyAction action)
        {
            var dataLoader = DataLoader.Get<LootBoxStorageKeeper>();
            var lootBoxStorage = dataLoader.Storage;

            var profile = Core.PlayerProfile;
            var count = isBulk ? settings.bulkCount : 1;
            var bonus = isBulk && !string.IsNullOrEmpty(settings.bonusLootBoxId);
            // Example: bulk with bulkCount 10 and a bonus id gives 11 arrays, with the bonus at
            // index 10. A non-bulk open gives 1.
            var resultCount = bonus ? count + 1 : count;
            var result = new ICardInstance[resultCount][];

            var mainLootBox = lootBoxStorage.Get(settings.lootBoxId);
            for (var i = 0; i < count; i++)
            {
                // Uses the profile's level, the passed currency action and the profile's random
                // source. The explicit cast throws InvalidCastException if the profile lacks
                // IPlayerProfileRandom.
                var loot = LootBoxRollController.Open(mainLootBox, profile.Level, action, ((IPlayerProfileRandom)profile).GetNextRandom, false);
                result[i] = loot;
            }

            if (bonus)
            {
                var bonusLootBox = lootBoxStorage.Get(settings.bonusLootBoxId);
                var bonusLoot = LootBoxRollController.Open(bonusLootBox, profile.Level, action, ((IPlayerProfileRandom)profile).GetNextRandom, false);
                result[resultCount - 1] = bonusLoot;
            }
            return result;
        }
    }
}
