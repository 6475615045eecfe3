/*
 * Opens a loot box by weighted random draws from the items the player's level allows, and turns
 * each pick into a card or shard instance.
 */
using System;
using System.Linq;
using PWD;

namespace Data.LootBox
{
    public static class LootBoxRollController
    {
        /// <summary>
        /// Draws the box's Count items, each by weight among the items the player's level reaches.
        /// </summary>
        public static ICardInstance[] Open(LootBoxData lootBox, int playerLevel, CurrencyAction action, Func<double> random, bool preview)
        {
            // Only items with MinLevel at or below the player level can be drawn. When none
            // qualify, an error is logged and an empty array is returned instead of Count entries.
            var available = lootBox.Items.Where(item => item.MinLevel <= playerLevel).ToArray();
            if (available.Length == 0)
            {
                Log.Error(LogChannels.Config, "Loot box {0} has nothing for level {1}", lootBox.Id, playerLevel);
                return new ICardInstance[0];
            }

            var totalWeight = available.Sum(item => item.Weight);
            var result = new ICardInstance[lootBox.Count];
            for (var i = 0; i < result.Length; i++)
            {
                // random is called once per draw, and the roll is scaled to the summed weight,
                // then weights are subtracted in list order until the roll goes negative. For
                // example, with weights 1 and 3 and a random value of 0.5, the roll is 2, then 1,
                // then -2, so the second item is picked.
                var roll = random() * totalWeight;
                // If the roll never goes negative, the last available item is kept.
                var picked = available[available.Length - 1];
                foreach (var item in available)
                {
                    roll -= item.Weight;
                    if (roll < 0)
                    {
                        picked = item;
                        break;
                    }
                }

                var cardType = SettingsStorage.GetCardType(picked.CardId);
                // An unknown card type uses rarity 0.
                var rarity = cardType != null ? cardType.BaseRarity : 0;
                result[i] = picked.IsShard
                    ? CardInstanceHelper.InstantiateCardShards(picked.CardId, picked.Amount, action, rarity)
                    : CardInstanceHelper.InstantiateCardWithRarity(picked.CardId, rarity, action);
            }
            return result;
        }
    }
}
