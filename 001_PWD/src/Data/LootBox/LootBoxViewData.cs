/*
 * Serializable view data for a loot box: a list of content entries, each giving a card id and
 * whether that entry is a shard.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Data.LootBox
{
    [System.Serializable]
    public class LootBoxViewData
    {
        [SerializeField]
        public List<LootBoxContentViewData> ContentViewDatas = new List<LootBoxContentViewData>();
    }

    [System.Serializable]
    public class LootBoxContentViewData
    {
        [SerializeField]
        public string CardId;
        [SerializeField]
        public bool IsShard;
    }
}
