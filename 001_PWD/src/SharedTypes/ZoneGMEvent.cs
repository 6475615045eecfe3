/*
 * Extends BaseGMEvent with a zone event's settings: the session map name, stamina cap, refill
 * offset and price range, level loss ratio, reward drop tuning, challenge multipliers, the double
 * booster drop price, the booster list and the required creeps. Member numbers here run from 24 to
 * 39, and both classes ignore unknown BSON fields.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;

namespace SharedTypes
{
    [BsonIgnoreExtraElements]
    public class ZoneGMEvent : BaseGMEvent
    {
        [Member(24)]
        public string SessionMapName;
        [Member(25)]
        public int MaxStamina;
        [Member(26)]
        public int StaminaRefillHourOffset;
        [Member(27)]
        public int StaminaRefillStartPrice;
        [Member(28)]
        public int StaminaRefillEndPrice;
        [Member(29)]
        public int StaminaRefillPriceDivisor;
        [Member(30)]
        public float LevelLossRatio;
        [Member(31)]
        public int RewardDropBase;
        [Member(32)]
        public float RewardDropIncrease;
        [Member(33)]
        public int RewardDropDivisor;
        [Member(34)]
        public int RewardDropLimit;
        [Member(35)]
        public float ChallengeLevelMultiplier;
        [Member(36)]
        public float ChallengeCreepHPBase;
        [Member(37)]
        public int DoubleBoosterDropPrice;
        [Member(38)]
        public List<EventBoosterItem> Boosters;
        [Member(39)]
        public List<CreepSubstitution> RequiredCreeps;
    }

    /// <summary>
    /// Pairs a FromId string with a ToId string for each entry of RequiredCreeps.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class CreepSubstitution
    {
        [Member(1)]
        public string FromId;
        [Member(2)]
        public string ToId;
    }
}
