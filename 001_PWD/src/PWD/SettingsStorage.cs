/*
 * Collects reward card names for an inclusive league range, optionally keeping only tower or magic
 * cards by a substring of their names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
    public static partial class SettingsStorage
    {
        private static string[] LeagueRewardsRangeToLeague(League toLeague, LootCardType lootCardType)
        {
            // The lower bound is always Stone3.
            return LeagueRewardsRange(League.Stone3, toLeague, lootCardType);
        }

        private static string[] LeagueRewardsRange(League fromLeague, League toLeague, LootCardType lootCardType)
        {
            // Compares the enum's underlying values, so a fromLeague above toLeague gives an empty
            // array.
            var leaugeVariations = Enum.GetValues(typeof(League)).Cast<League>().Where(l => l >= fromLeague && l <= toLeague).ToList();

            // Null keeps every card, and only Tower and Magic narrow the pool.
            var cardFilter = lootCardType == LootCardType.MagicOrTower ? null : lootCardType == LootCardType.Tower ? "_tower" : lootCardType == LootCardType.Magic ? "_magic" : null;

            var cardsToDraw = new List<string>();
            foreach (var league in leaugeVariations)
            {
                var leagueCards = ConstantData.LeagueRewardsToDraw[league];
                // Repeated names are not removed, so duplicates stay in the result.
                cardsToDraw.AddRange(leagueCards.Where(cardName => string.IsNullOrEmpty(cardFilter) || cardName.Contains(cardFilter)));
            }
            return cardsToDraw.ToArray();
        }
    }
}
