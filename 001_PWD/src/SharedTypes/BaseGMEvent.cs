/*
 * Defines data types for game-master events and random loot tables, marked for MongoDB BSON
 * storage and with numbered Spark Member attributes. BaseGMEvent holds the shared schedule, level
 * range, platform and event-currency fields. RollGMEvent and TextGMEvent add text and picture
 * fields. BsonKnownTypes lists the subclasses so a stored event can be read back through the base
 * type as its concrete class. LootRandom is built fluently: Create starts an empty item list,
 * AddItem appends and returns the same instance, and Store registers it in a dictionary by Id.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;
using PWD;

namespace SharedTypes {
  [BsonIgnoreExtraElements]
  [BsonKnownTypes(
    typeof(RollGMEvent),
    typeof(TextGMEvent),
    typeof(ZoneGMEvent)
    )]
  public abstract class BaseGMEvent {
    public const int NewEventId = -1;

    /// <summary>
    /// EventId doubles as the BSON document _id.
    /// </summary>
    [BsonId]
    [Member(1)]
    public int EventId;
    [Member(2)]
    public string Name;
    [Member(3)]
    public bool Enabled;
    [Member(4)]
    public DateTime StartTime;
    [Member(5)]
    public DateTime EndTime;
    [Member(6)]
    public DateTime ModifyTime;
    [Member(7)]
    public bool ShowOnStart;
    [Member(8)]
    public bool HideIfViewed;
    [Member(9)]
    public int Platforms;
    [Member(10)]
    public int MinPlayerLevel;
    [Member(11)]
    public int MaxPlayerLevel;

    [Member(12)]
    public string CurrencyCode;
    [Member(13)]
    public int CurrencyBuyPack;
    [Member(14)]
    public int CurrencyBuyPackPrice;
    [Member(15)]
    public DateTime CurrencyDropDue;
    [Member(16)]
    public int CurrencyForAd;
    [Member(17)]
    public int CurrencyForAdCooldown;
    [Member(18)]
    public int CurrencyForBattleWin;
    [Member(19)]
    public int CurrencyForMapChest;
    [Member(20)]
    public int CurrencyForMission;
    [Member(21)]
    public int CurrencyForTask1;
    [Member(22)]
    public int CurrencyForTask2;
    [Member(23)]
    public int CurrencyForTask3;

    protected BaseGMEvent() {
    }
  }

  [BsonIgnoreExtraElements]
  public class RollGMEvent : BaseGMEvent {
    /// <summary>
    /// Subclass Member numbers continue from 24, after the base class's 23, so the two sets never
    /// collide.
    /// </summary>
    [Member(24)]
    public string TitleText;
    [Member(25)]
    public string PictureLinkH;
    [Member(26)]
    public string PictureLinkV;
    [Member(27)]
    public string InfoText;
    [Member(28)]
    public LootRandom LootRandom;
    [Member(29)]
    public LootTask LootTask;
  }

  [BsonIgnoreExtraElements]
  public class TextGMEvent : BaseGMEvent {
    /// <summary>
    /// TextGMEvent reuses numbers 24 onward for different fields than RollGMEvent; each subclass
    /// numbers its own fields.
    /// </summary>
    [Member(24)]
    public string TitleText;
    [Member(25)]
    public string TabText;
    [Member(26)]
    public string PictureLinkH;
    [Member(27)]
    public string PictureLinkV;
    [Member(28)]
    public string PictureLinkTab;
    [Member(29)]
    public string InfoText;
  }

  [BsonIgnoreExtraElements]
  public class LootRandom
  {
    /// <summary>
    /// Id is the document _id and also the key Store uses in the dictionary.
    /// </summary>
    [BsonId]
    [Member(1)]
    public string Id;

    [Member(2)]
    public int Price;

    [Member(3)]
    public int PremiumPrice;

    [Member(4)]
    public List<LootRandomItem> Items;

    public static LootRandom Create(string id)
    {
        // Items starts empty here, so AddItem can append without a null check.
        var inst = new LootRandom() { Id = id, Items = new List<LootRandomItem>() };
        return inst;
    }

    public LootRandom AddItem(string itemKey, float probability, int limit = 0, bool enabled = true, int required = 0)
    {
        // Returns this so calls chain, e.g. Create(id).AddItem(a, 0.25f).AddItem(b,
        // 0.25f).Store(dict).
        var item = LootRandomItem.Create(itemKey, probability, limit, enabled, required);
        Items.Add(item);
        return this;
    }

    public LootRandom Store(Dictionary<string, LootRandom> dict)
    {
        // A null or empty Id, or a null dict, skips registration without error; a duplicate Id
        // throws from Dictionary.Add.
        if (!string.IsNullOrEmpty(Id) && dict != null)
            dict.Add(Id, this);
        return this; 
    }
  }

  [BsonIgnoreExtraElements]
  public class LootRandomItem
  {
    [Member(1)]
    public bool Enabled;

    [Member(2)]
    public string ItemKey;

    /// <summary>
    /// The float is stored as a BSON double; AllowTruncation lets reading back into float proceed
    /// even when precision is lost.
    /// </summary>
    [Member(3)]
    [BsonRepresentation(MongoDB.Bson.BsonType.Double, AllowTruncation = true)]
    public float Probability;

    [Member(4)]
    public int Limit;

    [Member(5)]
    public int RequiredDrop;

    public static LootRandomItem Create(string itemKey, float probability, int limit = 0, bool enabled = true, int required = 0)
    {
        var inst = new LootRandomItem() { Enabled = enabled, ItemKey = itemKey, Limit = limit, Probability = probability, RequiredDrop = required };
        return inst;
    }
  }

  [BsonIgnoreExtraElements]
  public class LootTask
  {
    [Member(1)]
    public string Id;

    [Member(2)]
    public List<LootTaskItem> Items;
  }
}
