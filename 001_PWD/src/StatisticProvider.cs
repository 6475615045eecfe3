/*
 * Global-namespace wrapper that forwards the opened bonus chest's loot to Core.StatisticProvider.
 */
using System.Collections.Generic;
using PWD;

public static class StatisticProvider
{
	public static void BonusChestOpenedEvent(List<BonusLootCard> loot)
	{
		Core.StatisticProvider.BonusChestOpenedEvent(loot);
	}
}
