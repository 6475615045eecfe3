/*
 * Topic names for analytics events, matching the st1 parameter of the custom event calls. They are
 * C# const strings, so each value is copied into the code that uses it, and a changed value
 * reaches other assemblies only when those assemblies are rebuilt.
 */
namespace PWD
{
    /// <summary>
    /// Statistic topic names.
    /// </summary>
	public static class ST1
	{
		public const string Interface = "Interface";
		public const string Transaction = "Transaction";
		public const string Reward = "Reward";
		public const string Fuse = "Fuse";
		public const string Evolve = "Evolve";
		public const string Runes = "Runes";
		public const string Ship = "Ship";
		public const string Battle = "Battle";
		public const string Cards = "Cards";
		public const string Explore = "Explore";
		public const string WorldMap = "WorldMap";
		public const string Mines = "Mines";
		public const string Unlock = "Unlock";
        public const string UnlockForPvp = "UnlockForPvp";
        public const string UnlockForPve = "UnlockForPve";
		public const string Missions = "Missions";
		public const string Tasks = "Tasks";
		public const string Mail = "Mail";
		public const string Tutorial = "Tutorial";
		public const string Player = "Player";
		public const string Inventory = "Inventory";
		public const string Social = "Social";
		public const string Cash = "Cash";
		public const string Achievement = "Achievement";
		public const string SystemLog = "SystemLog";
		public const string RandomShop = "RandomShop";
		public const string PvPReward = "PvPReward";
		public const string AdMonetize = "AdMonetize";
		public const string VictoryScreen = "VictoryScreen";
    }
}
