/*
 * Rolls amount loot cards through the profile's loot system, one generation call each, with every
 * card in its own one-element array. An amount of zero or less gives an empty list.
 */
using System.Collections.Generic;

namespace PWD
{
	public static class SessionResultExt
	{
		public static List<ICardInstance[]> GenerateLoot(string lootId, int amount, CurrencyAction action)
		{
			var loot = new List<ICardInstance[]>();
			for (var i = 0; i < amount; i++)
			{
				loot.Add(new[] { Core.PlayerProfile.LootSystem.GenerateLootCard(lootId, action) });
			}
			return loot;
		}
	}
}
