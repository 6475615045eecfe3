using System.Collections.Generic;

namespace Data.LootBox
{
    /// <summary>
    /// A loot box: how many items one opening gives and the items it draws them from.
    /// </summary>
    public class LootBoxData
    {
        public string Id;
        public string LootPreviewId;
        public int Count = 1;
        public List<LootBoxItemData> Items = new List<LootBoxItemData>();
    }

    public class LootBoxItemData
    {
        public string CardId;
        public bool IsShard;
        public int Amount = 1;
        public int MinLevel;
        public float Weight = 1f;
    }
}
