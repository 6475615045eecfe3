/*
 * Base for cards that stand for battle entities. It adds rune-related flags and job targets, looks
 * up its entity settings, and computes maximum use count from rarity.
 */
using System;

namespace PWD
{
    public abstract class EntityCardType : CardType
    {
        public string RuneAbilityLocalizationKey;
        public bool RuneAffectsEffectiveness;
        public bool RuneAffectsDuration;
        public bool RuneAffectsChance;
        public string[] JobTargets;

        protected EntityCardType(string id, string entityId, uint uniqueNumber) : base(id, entityId, uniqueNumber)
        {
        }

        public EntitySettings EntitySettings
        {
            // Settings are looked up in SettingsStorage on every access.
            get { return SettingsStorage.GetEntitySettingsByCardType(this); }
        }

        public static int GetMaxUseCountForRarity(int rarity, CardType cardType)
        {
            // With BaseMaxUseCount 3, bonus 2 and BaseRarity 1, rarity 4 gives 3 + 2 × 3 = 9; a
            // rarity below the base gives 3.
            return cardType.BaseMaxUseCount + cardType.MaxUseCountBonus * Math.Max(rarity - cardType.BaseRarity, 0);
        }
    }
}
