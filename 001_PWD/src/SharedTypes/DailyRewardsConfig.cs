/*
 * Models the daily rewards configuration as one document with the fixed Id "daily_rewards_config".
 * It refers to its intro and main tables by Id strings, while the table objects and the
 * random-table dictionary are kept out of BSON by BsonIgnore but still carry Member numbers.
 * Validate requires both tables to be present with exactly 25 items each. EnumerateLootRandomIds
 * lists the random-table keys a table points to.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;
using System.Linq;

namespace SharedTypes {
  public class DailyRewardsConfig {
    [BsonIgnore]
    public const string IdString = "daily_rewards_config";

    [BsonId]
    public string Id = IdString;

    [Member(1)]
    public string IntroTableId;

    [Member(2)]
    public string MainTableId;

    [BsonIgnore]
    [Member(3)]
    public DailyRewardsItemTable IntroTable;

    [BsonIgnore]
    [Member(4)]
    public DailyRewardsItemTable MainTable;
    
    [BsonIgnore]
    [Member(5)]
    public Dictionary<string, LootRandom> RandomTables;

    /// <summary>
    /// Checks run in order and the first failure sets reason and returns false. A 24- or 26-item
    /// table fails the same way, and RandomTables is never checked. On success reason is an empty
    /// string.
    /// </summary>
    public bool Validate(out string reason) 
    {
      if (IntroTable == null) {
        reason = "Empty intro table";
        return false;
      }

      if (IntroTable.Items == null || IntroTable.Items.Count != 25) {
        reason = "Not enough reward items in intro table";
        return false;
      }

      if (MainTable == null) {
        reason = "Empty main table";
        return false;
      }

      if (MainTable.Items == null || MainTable.Items.Count != 25) {
        reason = "Not enough reward items in main table";
        return false;
      }

      reason = string.Empty;
      return true;
    }
  }

  [BsonIgnoreExtraElements]
  public class DailyRewardsItemTable {

    [BsonId]
    public string Id;

    [Member(1)]
    public List<DailyRewardsItemSettings> Items;
  }

  [BsonIgnoreExtraElements]
  public class DailyRewardsItemSettings {

    [Member(1)]
    public string GmolKey;

    [Member(2)]
    public string LootKey;

    [Member(3)]
    public string IconKey;

    public static DailyRewardsItemSettings CreateGmol(string gmolKey)
    {
      var result = new DailyRewardsItemSettings {
        GmolKey = gmolKey
      };
      return result;
    }

    public static DailyRewardsItemSettings CreateLoot(string lootKey, string iconKey)
    {
      var result = new DailyRewardsItemSettings {
        LootKey = lootKey,
        IconKey = iconKey
      };
      return result;
    }
  }

  public static class DailyRewardItemTableExt {
    public static IEnumerable<string> EnumerateLootRandomIds(this DailyRewardsItemTable table)
    {
      if (table == null)
        yield break;
      if (table.Items == null)
        yield break;
      // Lazy query: GMOL-only entries have a null or empty LootKey and are dropped. For a main
      // table built by LocalDailyRewardConfig this yields its six loot keys in list order,
      // duplicates kept.
      var lootKeys = table.Items
        .Select(i => i.LootKey)
        .Where(k => !string.IsNullOrEmpty(k));
      foreach (var key in lootKeys) {
        yield return key;
      }
    }
  }
}
