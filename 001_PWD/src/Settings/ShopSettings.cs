/*
 * Shop configuration asset: loot box price tables grouped by minimum player level, plus card ids
 * for shop rotation. Each price entry names a box and its price in a resource or essence type, an
 * optional bulk count and bulk price with a bonus box, and ad availability with a cooldown in
 * minutes.
 */
using UnityEngine;
using PWD;

namespace Settings
{
    /// <summary>
    /// Entry point for shop settings. 
    /// </summary>
    [CreateAssetMenu]
    public class ShopSettings : ScriptableObject
    {
        [SerializeField]
        public LootBoxShopSettings[] lootBoxes;

        [Space, SerializeField]
        public string[] shopRotationCardIds;
    }

    [System.Serializable]
    public class LootBoxShopSettings
    {
        [SerializeField]
        public int minLevel;

        [SerializeField]
        public LootBoxShopSettingsItem[] lootBoxPrices;
    }

    [System.Serializable]
    public class LootBoxShopSettingsItem
    {
        [SerializeField]
        public string lootBoxId;

        [Space, SerializeField]
        public ResourceTypes resourceType;

        [SerializeField]
        public EssenceTypes essenceType;

        [SerializeField]
        public int price;

        [SerializeField]
        public int bulkCount;

        [SerializeField]
        public int bulkPrice;

        /// <summary>
        /// When empty, a bulk open adds no extra bonus roll; see ShopSettingsExt.Open.
        /// </summary>
        [SerializeField]
        public string bonusLootBoxId;
        
        [Space, SerializeField]
        public bool adAvailable;
        
        [SerializeField]
        public int adCooldownMinutes;
    }
}
