/*
 * Plain field container for one shop entry, with no logic of its own; every field is public and
 * mutable, so readers see whatever was last assigned.
 */
namespace PWD
{
    public class ShopItemSetting
    {
        public string Header;
        public ProfileRegistryKeys RegistryKey;
        public string TitleKey;
        public string Caption;
        public string BuyText;
        public string Description;
        public string IconName;
        public LootType LootType;
        public LootInventoryType Inventory;
        public ResourceTypes Currency;
        public EssenceTypes EssenceCurrency;
        public int Price;
        public int XTimes;
        public int XTimesPrice;
        public string BonusLootId;
        public string BonusLootLocalization;
        public bool ForWatchingVideos;
        /// <summary>
        /// Jagged array: each inner array can have its own length.
        /// </summary>
        public string[][] Loot;
        public string LootId;
        public string FoilDescription;
        public int Rarity;
        public int MinLevel;
        public League CurrentTopLeague;
    }
}
