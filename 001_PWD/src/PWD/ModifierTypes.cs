/*
 * Lists every stat and status a battle modifier can touch: flat values such as damage, range and
 * max HP; percent bonuses and reductions of them; status flags such as stun, burn, stealth or
 * frozen, with matching anti- counters; and economy values such as prime reward, sell coefficient
 * and use price. Values are implicit and follow declaration order, so inserting a member shifts
 * the value of every member after it.
 */
namespace PWD
{

    public enum ModifierTypes
    {
        None,
        Damage,
        Range,
        MaxHP, 
        MoveSpeed,
        FireRate,
        CanMove,
        Stun,
        TrueVision,
        MoveSpeedPercentBonus,
        Poisoned,
        Accelerated,
        Slowed,
        Burn,
        Stealth,
        AntiStealth,
        
        Cooldown,

        PlayerDamage,
        PrimeReward,

        NotResurrected,
        AntiSlow,
        UniversalDamageResistance,
        Defended,
        Active,
        FireRatePercentBonus,
        DamagePercentBonus,
        RangePercentBonus,
        MoveSpeedPercentReduction,
        Frozen,

        Underground,
        InFog,
        AntiFog,
        AttackPriority,
        LiveTime,
        Cursed,
        UniversalDamageVulnerability,
        PriorityTarget,
        DPS, //Damage per shot
        InNight,
        AntiStun,
        TotemDamagePercentBonus,
        Deadliness, //Damage factor to anim damage (not full damage)
        FireRatePercentReduction,
        AntiMisfire,
        Misfired,
        ToHitChanceBonus,
        Duration,
        TornadoAffected,
        DamagePercentReduction,
        DurationPercentBonus,
        Effectiveness,
        MaxHPPercentBonus,
        MaxPlayerDamage,
        Buffed,
        /// <summary>
        /// Flat and percent members exist side by side for several stats, for example
        /// RangeReduction and RangePercentBonus, so code must use the one that matches how its
        /// value is expressed.
        /// </summary>
        RangeReduction,
        CriticalChance,
        PrimeCarrier,
        PrimeCarrierDamagePercentBonus,
        LockAura,

        /// <summary>
        /// Contains current magic or tower level in range [0 - 9]
        /// </summary>
        FuseLevel,
        Unused4,
        SellCoef,
        Radiation,
        BuffImmune,
        Silence,
        Fear,
        MagicImmune,
        DodgeChance,
        LurkRangeReduction,
        Immortal,
        Recover,
        BlockRange,
        PrimeAttracted,
        UseCooldown,
        MoveSpeedCoef,
        MissChance,
        Unused5,
        MaxUpgradeLevel,
        UseCooldownDecreasePercent,
        LiveTimeBonusPercent,
        UsePrice,
        PenetrationChance,
        MaxHPPercentReduction,
        InAir,
        OnGround,
        MaxHpCoef,
        UsePricePercentReduction,
        AttackPriorityEvent,
        Buffed2
    }
}
