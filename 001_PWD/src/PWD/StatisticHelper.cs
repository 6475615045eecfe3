/*
 * Helpers that shorten product ids, flag currency actions to skip, and pack a card into a
 * key-value record.
 */
using System.Collections.Generic;

namespace PWD
{
	public static class StatisticHelper
	{
		public static string ProductName(string productId)
		{
			if (string.IsNullOrEmpty(productId))
			{
				return productId;
			}
			// The text after the last dot: "pack.gold.small" gives "small", an id with no dot
			// comes back whole, and a trailing dot gives "".
			var dot = productId.LastIndexOf('.');
			return dot < 0 ? productId : productId.Substring(dot + 1);
		}

		public static bool IgnoredCurrencyAction(CurrencyAction action)
		{
			return action == CurrencyAction.Temporary || action == CurrencyAction.Cheat;
		}

		public static Dictionary<string, object> CardStatistic(ICardInstance card, string shared)
		{
			// card and its Upgrades are dereferenced without checks; rarity is stored as its int
			// value.
			return new Dictionary<string, object>
			{
				{ "id", card.CardType.Id },
				{ "kind", card.Kind.ToString() },
				{ "rarity", (int)card.Upgrades.Rarity },
				{ "fuse_level", card.Upgrades.FuseLevel },
				{ "shared", shared }
			};
		}
	}
}
