/*
 * Loads loot box definitions from JSON in a Resources text asset into the shared LootBoxData
 * storage. Missing optional fields get defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Data.LootBox
{
    /// <summary>
    /// Reads the loot boxes from the Resources text asset "LootBoxes": a JSON list of
    /// { "id", "previewId", "count", "items": [ { "cardId", "shard", "amount", "minLevel", "weight" } ] }.
    /// </summary>
    public class LootBoxStorageKeeper
    {
        private const string ResourceName = "LootBoxes";

        public StorageBase<LootBoxData> Storage { get { return StorageBase<LootBoxData>.Instance; } }

        public void Load()
        {
            // Clearing first makes a second Load replace the data rather than add to it. When the
            // asset is missing, the storage stays empty and only a warning is logged.
            Storage.Clear();
            var asset = Resources.Load<TextAsset>(ResourceName);
            if (asset == null)
            {
                Log.Warning(LogChannels.Config, "No loot box data: {0}", ResourceName);
                return;
            }

            // The top level must parse as a list; anything else logs an error and loads no boxes.
            var boxes = MiniJSON.Json.Deserialize(asset.text) as IList;
            if (boxes == null)
            {
                Log.Error(LogChannels.Config, "Wrong loot box data: {0}", ResourceName);
                return;
            }

            foreach (IDictionary box in boxes)
            {
                var data = new LootBoxData
                {
                    Id = (string)box["id"],
                    LootPreviewId = box.Contains("previewId") ? (string)box["previewId"] : null,
                    Count = box.Contains("count") ? Convert.ToInt32(box["count"]) : 1
                };
                var items = box.Contains("items") ? box["items"] as IList : null;
                if (items != null)
                {
                    foreach (IDictionary item in items)
                    {
                        data.Items.Add(new LootBoxItemData
                        {
                            CardId = (string)item["cardId"],
                            IsShard = item.Contains("shard") && Convert.ToBoolean(item["shard"]),
                            Amount = item.Contains("amount") ? Convert.ToInt32(item["amount"]) : 1,
                            MinLevel = item.Contains("minLevel") ? Convert.ToInt32(item["minLevel"]) : 0,
                            Weight = item.Contains("weight") ? Convert.ToSingle(item["weight"]) : 1f
                        });
                    }
                }
                // A box whose id repeats replaces the earlier box with that id.
                Storage.Add(data.Id, data);
            }
        }
    }
}
