/*
 * Bit flags for what something applies to, one bit each from bit 0 through bit 27, so every value
 * fits in a signed int.
 */
using System;

namespace PWD {
    [Flags]
    public enum UseCategories {
        /// <summary>
        /// None is bit 0, with value 1, not zero, so default(UseCategories) has no name and testing
        /// for None checks bit 0 like any other flag.
        /// </summary>
        None = 1 << 0,
        ForTower = 1 << 1,
        ForMagic = 1 << 2,
        //boss
        ForBoss = 1 << 3,
        ForHP = 1 << 4,
        ForDamage = 1 << 5,
        ForRange = 1 << 6,
        ForFirerate = 1 << 7,
        ForEffectiveness = 1 << 8,
        ForDuration = 1 << 9,
        ForChance = 1 << 10,
        ForMovespeed = 1 << 11,
        ForUpgrade = 1 << 12,
        ForAccuracy = 1 << 13,
        ForResistance = 1 << 14,
        ForUseCooldown = 1 << 15,
        ForAiroccupier = 1 << 16,
        ForEffectDuration = 1 << 17,
        ForHpAura = 1 << 18,
        ForMagicDuration = 1 << 19,
        ForResistanceAura = 1 << 20,
        ForUndegroudOcccupier = 1 << 21,
        ForUnivarsal = 1 << 22,
        ForUnknown = 1 << 23,
        ForDamageHP = 1 << 24,
        ForUpgradeAirOccupier = 1 << 25,
        ForUniversalRange = 1 << 26,
        ForUpgradeUndergroundOccupier = 1 << 27,
    }
}
