/*
 * Shop item for an event booster; the constructor sets the loot type to BOOSTER.
 */
namespace PWD
{
    public class EventShopItemSetting : ShopItemSetting
    {
        public string BoosterId;
        public int LootItemsCount;

        public EventShopItemSetting()
        {
            LootType = LootType.BOOSTER;
        }
    }
}
