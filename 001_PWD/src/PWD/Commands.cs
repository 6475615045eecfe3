/*
 * Holds small helpers nested in the static partial SettingsStorage, plus a coroutine wrapper.
 * PveLootSetting.GetLootElement returns a copy of one loot entry whose rarity is raised to at
 * least the card type's base rarity. For fused entries it is also raised to the minimum rarity for
 * their fuse level. DefaultAchievement forwards progress reports to Unity's active social
 * platform, and CoroutineUtils hands coroutines to Core's global runner.
 */
using SharedTypes;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace PWD {
  public static partial class SettingsStorage {
    class EpveRunesForLevel {
      public int MinPlayerLevel;
      public string[] Runes;

      public EpveRunesForLevel(int level, params string[] runes)
      {
        Runes = runes;
        MinPlayerLevel = level;
      }
    }

    public class PveLootSetting {
      public LootElement[] Loot;
      public int PredefinedLootIndex;
      public int[] ChallengePredefinedLootIndexs;
      public PlayerResource Resource;

      public LootElement GetLootElement(int index)
      {
        // Rarity is adjusted on the value returned by Clone, not on Loot[index] itself; an
        // out-of-range index throws here.
        var el = Loot[index].Clone();
        var card = SettingsStorage.GetCardType(el.Id);
        if (el.Rarity < card.BaseRarity)
          el.Rarity = card.BaseRarity;
        // Fuse levels of 0 or 1 skip this step. For higher levels the rarity only ever goes up,
        // e.g. an entry already above the fuse minimum keeps its rarity.
        if (el.FuseLevel > 1) {
          var rar = ConstantData.GetMinRarityForFuseLevel(el.FuseLevel);
          if (el.Rarity < rar)
            el.Rarity = rar;
        }
        return el;
      }
    }

    class DefaultAchievement : IAchievement {
      public void ReportProgress(Action<bool> callback)
      {
        // Sends this object's id and percentCompleted to whatever platform Social.Active currently
        // is, passing the callback through.
        UnityEngine.Social.Active.ReportProgress(id, percentCompleted, callback);
      }
      public string id { get; set; }
      public double percentCompleted { get; set; }
      public bool completed { get; private set; }
      public bool hidden { get; private set; }
      public DateTime lastReportedDate { get; private set; }
      public string fbPictureName { get; set; }
    }
  }

  public static class CoroutineUtils {
    public static object WaitForSeconds(float seconds)
    {
      return new WaitForSeconds(seconds);
    }
    public static void StartCoroutine(IEnumerator en)
    {
      Core.StartGlobalCoroutine(en);
    }
  }
}
