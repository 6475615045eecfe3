/*
 * Settings for one reward item: loot id, icon, title key, placement, a shop-availability flag, and
 * whether it is a video or an offerwall reward.
 */
namespace PWD
{
    public class SupersonicItemSettings
    {
        public enum RewardType
        {
            Video,
            Offerwall
        }

        public string LootId;
        public string IconName;
        public RewardType Type;
        public string TitleKey;
        public string Placement;
        public bool AvaibleInShop;
    }
}
