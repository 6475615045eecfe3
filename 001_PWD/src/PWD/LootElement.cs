/*
 * Defines serializable loot data. LootElement carries an id, rarity, fuse level and amount.
 * LootElementWeight adds a weight that is kept non-negative, and can convert back to a plain
 * LootElement. UnlockElement pairs an id with a weight, and LootElementCollection groups gained
 * unlock entries with a list of lost ids. Both Clone methods return a new object of the same
 * runtime class with equal field values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Spark;

namespace PWD
{
    [System.Serializable]
    public class UnlockElement
    {
        [Member(1)]
        public string Id;

        [Member(2)]
        public float Weight = 1;
    }

    [System.Serializable]
    public class LootElement
    {
        [Member(1)]
        public string Id;

        [Member(2)]
        public SecureInt Rarity = 0;

        [Member(3)]
        public SecureInt FuseLevel = 1;

        [Member(4)]
        public SecureInt Amount = 0;

	    public LootElement() { }
        public LootElement(string id, int rarity, int fuseLevel = 1, int amount = 0)
        {
            Id = id;
            Rarity = rarity;
            FuseLevel = fuseLevel;
            Amount = amount;
        }

        public virtual LootElement Clone()
        {
            // Clone is virtual so that a LootElementWeight cloned through a LootElement reference
            // goes through the override and keeps its Weight.
            return new LootElement(Id, Rarity, FuseLevel) { Amount = Amount };
        }
    }

    [Serializable]
    public class LootElementWeight : LootElement
    {
        [Member(5)]
        public float Weight = 0;

        public LootElementWeight()
        {
        }

        public LootElementWeight(LootElement elem, float weight)
            : base(elem.Id, elem.Rarity, elem.FuseLevel, elem.Amount)
        {
			// A negative weight is clamped, so -2.5 becomes 0. The parameterless constructor and
			// direct field writes skip this clamp.
			Weight = Math.Max(0, weight);
		}

        /// <summary>
        /// Unlike Clone, this drops Weight and returns an object of the base class.
        /// </summary>
        public LootElement ToLootElement()
        {
            return new LootElement
            {
                Id = Id,
                Rarity = Rarity,
                FuseLevel = FuseLevel,
                Amount = Amount
            };
        }

        public override LootElement Clone()
        {
            return new LootElementWeight
            {
                Id = Id,
                Rarity = Rarity,
                FuseLevel = FuseLevel,
                Amount = Amount,
                Weight = Weight
            };
        }
    }

	[Serializable]
	public class LootElementCollection
	{
		[SerializeField]
		public List<UnlockElement> Gains;

		[SerializeField]
		public List<string> Losses;
	}
}
