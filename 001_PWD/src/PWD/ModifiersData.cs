/*
 * Builds one static table that says, for each modifier type, how its final value is worked out
 * from the modifiers a holder carries, how that value is shown as text, and which other types
 * depend on it. Each entry's CalculateFunction gets the holder as i. It combines raw modifiers
 * with GetMax, GetSum or GetMult, goes through the shared ModifierGroupCalculator, or reads other
 * types' derived values through GetValue. Damage, MaxHP and Effectiveness also scale with fuse
 * level through CalcFuseCoefBase, which draws its curves from the two lerp helpers. The Affects
 * lists link a type to the types that depend on it. GetAffectedModifierTypes and IsAffected follow
 * those links recursively.
 */
using UnityEngine;

namespace PWD {
    public static class ModifiersData {
        /// <summary>
        /// Growth rate of every exponential fuse curve in CalcFuseCoefBase. Each extra fuse level
        /// multiplies by e^0.035, about 1.0356, so about 3.6% per level.
        /// </summary>
        private const float PARAM_EXP_FACTOR = 0.035f; // COEF_TOWER_BASE_VALUE_EXP_FACTOR
        private const float PARAM_ADD0 = 2f; // COEF_TOWER_BASE_VALUE_ADD0
        private const float PARAM_K = 1.25f; // COEF_TOWER_BASE_VALUE_K

        /// <summary>
        /// Indexed by (int)ModifierTypes. The static constructor fills it once. A slot is null for
        /// any enum value below the maximum that gets no entry there.
        /// </summary>
        private static ModifierTypeInfo[] _data;
        /// <summary>
        /// One instance shared by every CalculateFunction that aggregates through "group" helpers.
        /// It is created before the table, so it is already set when any lambda runs.
        /// </summary>
        private static ModifierGroupCalculator _groupCalculator;

        /// <summary>
        /// Runs once before the first use of any member. After it finishes, the table is only read:
        /// no code here replaces entries.
        /// </summary>
        static ModifiersData() {
            _groupCalculator = new ModifierGroupCalculator();

            // The length is the largest enum value plus one, so every cast (int)type up to that
            // maximum is a valid index even if the enum has gaps.
            _data = new ModifierTypeInfo[EnumUtils.GetMaxValue(typeof (ModifierTypes)) + 1];

            // Entries with no dependents get an empty Affects array rather than null, so the
            // recursive walks at the end of the class stop there.
            _data[(int) ModifierTypes.None] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetMax(ModifierTypes.None)
            };
            // Most flag-like types take the largest single modifier, so two sources of the same
            // state do not stack: values 1 and 1 give 1, not 2.
            _data[(int) ModifierTypes.OnGround] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                Format = "{0:0}",
                CalculateFunction = i => i.GetMax(ModifierTypes.OnGround)
            };
            _data[(int) ModifierTypes.InAir] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                Format = "{0:0}",
                CalculateFunction = i => i.GetMax(ModifierTypes.InAir)
            };
            // DPS is derived only from other derived values (Damage, FireRate, CriticalChance),
            // and each of those lists DPS in its Affects.
            _data[(int) ModifierTypes.DPS] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsMain = true,
                Format = "{0:0.##}",
                CalculateFunction = i => {
                    // CriticalChance is stored in percent, so 20 becomes 0.2 here.
                    float criticalChance = i.GetValue(ModifierTypes.CriticalChance) / 100f;
                    float damage = i.GetValue(ModifierTypes.Damage);
                    // This equals damage * (1 + crit) * fireRate, so each critical hit counts as
                    // double damage on average. Example: damage 50, crit 20%, fire rate 2 gives
                    // (50 + 10) * 2 = 120.
                    float calcDps = (damage + damage * 100f / 100 * criticalChance) * i.GetValue(ModifierTypes.FireRate);
                    return calcDps;
                }
            };
            // Unlike most chances, separate penetration sources add up instead of taking the
            // maximum.
            _data[(int) ModifierTypes.PenetrationChance] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsMain = true,
                Format = "{0:0}%",
                CalculateFunction = i => {
                    // A sum of 0 or less skips the bonus below, so ToHitChanceBonus cannot create
                    // penetration from nothing.
                    float penetrationChance = i.GetSum(ModifierTypes.PenetrationChance);
                    if (penetrationChance > 0f) {
                        // Example: a sum of 30 with a ToHitChanceBonus of 20 gives 30 * 1.2 = 36.
                        penetrationChance *= 1f + i.GetValue(ModifierTypes.ToHitChanceBonus) / 100f; // apply bonus from ToHitChanceBonus only
                    }
                    return penetrationChance;
                }
            };
            // The base price is the largest UsePrice modifier, cut by the derived percent
            // reduction. A zero price stays zero and skips the read of the reduction.
            _data[(int) ModifierTypes.UsePrice] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsMain = true,
                Format = "{0:0}",
                CalculateFunction = i => {
                    float usePrice = i.GetMax(ModifierTypes.UsePrice);
                    if (usePrice > 0f) {
                        // Example: price 200 with a 25% reduction gives 200 * 0.75 = 150. A 100%
                        // reduction would make it 0.
                        usePrice *= 1f - i.GetValue(ModifierTypes.UsePricePercentReduction) / 100f;
                    }
                    return usePrice;
                }
            };
            // How several reductions combine is left to the group calculator. The result is read
            // in percent by UsePrice, the only entry listed in Affects.
            _data[(int) ModifierTypes.UsePricePercentReduction] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.UsePrice},
                IsMain = true,
                Format = "{0:0}%",
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentReduction(i, ModifierTypes.UsePricePercentReduction);
                }
            };
            // Same shape as UsePrice: the largest cooldown modifier, scaled down by
            // UseCooldownDecreasePercent when the cooldown is positive.
            _data[(int) ModifierTypes.UseCooldown] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsMain = true,
                Format = "{0:0}",
                CalculateFunction = i => {
                    float usePrice = i.GetMax(ModifierTypes.UseCooldown);
                    if (usePrice > 0f) {
                        usePrice *= 1f - i.GetValue(ModifierTypes.UseCooldownDecreasePercent) / 100f;
                    }
                    return usePrice;
                }
            };
            // Combined through the group calculator and used in percent by UseCooldown. Example:
            // 40 turns a 10 s cooldown into 6 s.
            _data[(int) ModifierTypes.UseCooldownDecreasePercent] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.UseCooldown},
                Format = "{0:0}%",
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentReduction(i, ModifierTypes.UseCooldownDecreasePercent);
                }
            };
            // Entries with no Format show the raw value through value.ToString() in GetString.
            _data[(int) ModifierTypes.Deadliness] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Deadliness)
            };
            // Damage runs as a pipeline: group base, then percent bonus, then percent reduction
            // unless TrueVision is set, then the fuse-level coefficient, then a floor at zero.
            _data[(int) ModifierTypes.Damage] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.DPS},
                IsMain = true,
                Format = "{0:0}",
                CalculateFunction = i => {
                    // A base of 0 or less skips every multiplier below and is only clamped.
                    float damage = _groupCalculator.GetMax(i, ModifierTypes.Damage); // group
                    if (damage > 0f) {
                        float damageBonus = i.GetValue(ModifierTypes.DamagePercentBonus);
                        // Bonus and reduction multiply rather than add. +50% then -20% gives 1.5 *
                        // 0.8 = 1.2, not 1.3.
                        if (damageBonus > 0f) { // fast cut long and complex checks
                            damage *= 1f + damageBonus / 100f;
                        }

                        // With TrueVision the reduction is never read, so damage reduction has no
                        // effect on such a holder.
                        if (!i.TrueVision) { // fast cut long and complex checks
                            var damageReduction = i.GetValue(ModifierTypes.DamagePercentReduction);
                            if (damageReduction > 0f) {
                                damage *= 1f - damageReduction / 100f;
                            }
                        }

                        // Uses the damage-specific fuse settings. A fuse level below 1 returns a
                        // coefficient of 1 and leaves damage unchanged.
                        damage *= CalcFuseCoefBase(i.FuseLevel, i.FuseSettings.FuseDamageKind, i.FuseSettings.FullDamageFuseLevel,
                            i.FuseSettings.LowDamageFuseLevel, i.FuseSettings.DamagePercentAtStartFuseLevel);
                    }
                    // Catches a negative base that skipped the block above, so Damage is never
                    // negative.
                    if (damage < 0f) {
                        damage = 0f;
                    }
                    return damage;
                }
            };
            // Read by Damage in percent. Only positive results are applied there, so a negative
            // bonus has no effect on Damage.
            _data[(int) ModifierTypes.DamagePercentBonus] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.Damage},
                Format = "{0:0}%",
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentBonus(i, ModifierTypes.DamagePercentBonus);
                }
            };
            // Read by Damage in percent, except for holders with TrueVision.
            _data[(int) ModifierTypes.DamagePercentReduction] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.Damage},
                Format = "{0:0}%",
                MaxValue = 90f,
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentReduction(i, ModifierTypes.DamagePercentReduction);
                }
            };
            // FuseLevel is read by Damage, MaxHP and Effectiveness through i.FuseLevel, and
            // Affects also lists several other types that depend on it.
            _data[(int) ModifierTypes.FuseLevel] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.Damage, ModifierTypes.MaxHP, ModifierTypes.Effectiveness, ModifierTypes.LurkRangeReduction, ModifierTypes.FireRate, ModifierTypes.Cooldown, ModifierTypes.Duration, ModifierTypes.Range, ModifierTypes.DodgeChance},
                IsMain = true,
                Format = "{0:0}",
                CalculateFunction = i => {
                    // Passes 1 as GetMax's second argument and floors the result to a whole level,
                    // so 3.7 becomes 3.
                    return Mathf.FloorToInt(i.GetMax(ModifierTypes.FuseLevel, 1f));
                }
            };
            // Range takes the group base, applies the percent bonus, and without TrueVision also
            // subtracts a flat RangeReduction. Towers keep a minimum range.
            _data[(int) ModifierTypes.Range] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsMain = true,
                Format = "{0:0.##}",
                CalculateFunction = i => {
                    float towerRange = _groupCalculator.GetMax(i, ModifierTypes.Range); // group

                    // Worked out before the branches because both use it. A bonus of -20 gives a
                    // factor of 0.8, and -100 gives 0.
                    var rangePercentBonus = 1f + i.GetValue(ModifierTypes.RangePercentBonus) / 100f;

                    // Clamped first, so a negative base leaves both branches below untouched and
                    // returns 0.
                    if (towerRange < 0f) {
                        towerRange = 0f;
                    }

                    if (towerRange > 0f && !i.TrueVision) { // fast cut long and complex checks
                        // For towers the floor is the base range capped at 100: a base of 150
                        // gives a floor of 100, a base of 60 gives 60. Other holders may drop to
                        // 0.
                        float minRange = i.Flags.Is(EntityFlags.Tower) ? Mathf.Min(towerRange, 100f) : 0f;
                        towerRange *= rangePercentBonus; // unit and some fields of towers
                        // The flat reduction comes after the percent factor. Example: a tower with
                        // base 150, factor 0.8 and reduction 50 gives 120 - 50 = 70, which the
                        // floor raises to 100.
                        towerRange -= i.GetValue(ModifierTypes.RangeReduction);
                        if (towerRange < minRange) {
                            towerRange = minRange;
                        }
                    } else if (towerRange > 0f && i.TrueVision) { // fast cut long and complex checks
                        // A factor of 0 or less is skipped here instead of being applied, so range
                        // never drops to zero or below in this branch.
                        if (rangePercentBonus > 0f) {
                            towerRange *= rangePercentBonus; // unit and some fields of towers
                        }
                    }

                    return towerRange;
                }
            };
            _data[(int) ModifierTypes.RangePercentBonus] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.Range},
                Format = "{0:0}%",
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentBonus(i, ModifierTypes.RangePercentBonus);
                }
            };
            _data[(int) ModifierTypes.RangeReduction] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.Range},
                CalculateFunction = i => i.GetMax(ModifierTypes.RangeReduction)
            };
            // MaxHP starts from the largest MaxHP modifier and multiplies in the coefficient,
            // bonus, reduction and fuse coefficient. A positive base is required for any of them.
            _data[(int) ModifierTypes.MaxHP] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsMain = true,
                Format = "{0:0}",
                CalculateFunction = i => {
                    float maxHp = i.GetMax(ModifierTypes.MaxHP); // group
                    if (maxHp > 0f) {
                        // Multiplied before the percent steps. A coefficient of 0 makes the result
                        // 0, and the later multipliers keep it there.
                        maxHp *= i.GetValue(ModifierTypes.MaxHpCoef); // group
                        float hpPercentBonus = i.GetValue(ModifierTypes.MaxHPPercentBonus);
                        if (hpPercentBonus > 0f) {
                            maxHp *= 1f + hpPercentBonus / 100f;
                        }
                        float hpPercentReduction = i.GetValue(ModifierTypes.MaxHPPercentReduction);
                        if (hpPercentReduction > 0f) {
                            maxHp *= 1f - hpPercentReduction / 100f;
                        }

                        // Uses the HP-specific fuse settings with the same ramp rules as Damage.
                        maxHp *= CalcFuseCoefBase(i.FuseLevel, i.FuseSettings.FuseMaxHpKind, i.FuseSettings.FullHpFuseLevel, i.FuseSettings.LowHpFuseLevel, i.FuseSettings.HpPercentAtLowFuseLevel);
                    }
                    // Keeps the result at zero or above.
                    if (maxHp < 0f) {
                        maxHp = 0f;
                    }
                    return maxHp;
                }
            };
            // A product of the MaxHpCoef modifiers through the group calculator, with 1 passed as
            // the last argument. The result scales MaxHP directly rather than as a percent.
            _data[(int) ModifierTypes.MaxHpCoef] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.MaxHP},
                Format = "{0}",
                CalculateFunction = i => {
                    return _groupCalculator.GetMult(i, ModifierTypes.MaxHpCoef, 1f);
                }
            };
            _data[(int) ModifierTypes.MaxHPPercentBonus] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.MaxHP},
                Format = "{0:0}%",
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentBonus(i, ModifierTypes.MaxHPPercentBonus);
                }
            };
            _data[(int) ModifierTypes.MaxHPPercentReduction] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.MaxHP},
                Format = "{0:0}%",
                MaxValue = 90f,
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentReduction(i, ModifierTypes.MaxHPPercentReduction);
                }
            };
            // Move speed is the largest base times MoveSpeedCoef, then the percent bonus, then the
            // percent reduction, which only applies when AntiSlow is off.
            _data[(int) ModifierTypes.MoveSpeed] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsMain = true,
                Format = "{0:0}",
                CalculateFunction = i => {
                    float moveSpeed = i.GetMax(ModifierTypes.MoveSpeed); // group
                    if (moveSpeed > 0f) {
                        moveSpeed *= i.GetValue(ModifierTypes.MoveSpeedCoef); // group
                        // Checked again because the coefficient can be 0, and then neither percent
                        // read is needed.
                        if (moveSpeed > 0f) { // fast cut
                            float moveSpeedBonus = i.GetValue(ModifierTypes.MoveSpeedPercentBonus);
                            if (moveSpeedBonus > 0f) {
                                moveSpeed *= 1f + moveSpeedBonus / 100f;
                            }
                            // AntiSlow is 0 or 1 (see its entry), so any active AntiSlow cancels
                            // every slowing percent.
                            if (i.GetValue(ModifierTypes.AntiSlow) == 0f) { // fast cut
                                float moveSpeedReduction = i.GetValue(ModifierTypes.MoveSpeedPercentReduction);
                                if (moveSpeedReduction > 0f) {
                                    moveSpeed *= 1f - moveSpeedReduction / 100f;
                                }
                            }
                        }
                    }
                    if (moveSpeed < 0f) {
                        moveSpeed = 0f;
                    }
                    return moveSpeed;
                }
            };
            // The product of the coefficient modifiers, with 1 passed as the fallback and clamped
            // at 0, so MoveSpeed never turns negative through the coefficient.
            _data[(int) ModifierTypes.MoveSpeedCoef] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.MoveSpeed},
                CalculateFunction = i => {
                    return Mathf.Max(0f, i.GetMult(ModifierTypes.MoveSpeedCoef, 1f));
                }
            };
            _data[(int) ModifierTypes.MoveSpeedPercentBonus] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.MoveSpeed},
                Format = "{0:0}%",
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentBonus(i, ModifierTypes.MoveSpeedPercentBonus);
                }
            };
            _data[(int) ModifierTypes.MoveSpeedPercentReduction] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.MoveSpeed},
                Format = "{0:0}%",
                MaxValue = 90f,
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentReduction(i, ModifierTypes.MoveSpeedPercentReduction);
                }
            };
            // Gives 1 if at least one AntiSlow modifier is positive and none is negative. A single
            // negative modifier forces 0 whatever else is present.
            _data[(int) ModifierTypes.AntiSlow] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.MoveSpeed, ModifierTypes.Frozen, ModifierTypes.Slowed},
                CalculateFunction = i => {
                    float res = 0f;
                    // Walks every modifier on the holder and filters by type, so the cost grows
                    // with the total modifier count.
                    foreach (Modifier modifier in i) {
                        if (modifier.ModifierType == ModifierTypes.AntiSlow) {
                            // Stops at the first negative value. Example: values 2 then -1 give 0.
                            // Values 0 then 3 give 1. No modifiers give 0.
                            if (modifier.Value < 0) { // feature: mix positive and negative values
                                res = 0f;
                                break;
                            } else if (modifier.Value > 0) {
                                res = 1f;
                            }
                        }
                    }
                    return res;
                }
            };
            // Frozen only counts when AntiSlow is 0, so any active AntiSlow clears it.
            _data[(int) ModifierTypes.Frozen] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => {
                    if (i.GetValue(ModifierTypes.AntiSlow) == 0f) { // fast cut
                        return i.GetMax(ModifierTypes.Frozen);
                    }
                    return 0f;
                }
            };
            // Tests AntiSlow > 0 where Frozen tests == 0. Because AntiSlow is only 0 or 1, both
            // entries clear under the same condition.
            _data[(int) ModifierTypes.Slowed] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => {
                    if (i.GetValue(ModifierTypes.AntiSlow) > .0f) { // fast cut
                        return 0f;
                    }
                    return i.GetMax(ModifierTypes.Slowed);
                }
            };
            // Same pipeline as Damage without the fuse step: group base, percent bonus, then the
            // percent reduction unless AntiMisfire is set, then a floor at zero.
            _data[(int) ModifierTypes.FireRate] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.DPS},
                IsMain = true,
                Format = "{0:0.##}",
                CalculateFunction = i => {
                    float fireRate = _groupCalculator.GetMax(i, ModifierTypes.FireRate); // group
                    if (fireRate > 0f) {
                        float fireRateBonus = i.GetValue(ModifierTypes.FireRatePercentBonus);
                        if (fireRateBonus > 0f) {
                            fireRate *= 1f + fireRateBonus / 100f;
                        }
                        // Any nonzero AntiMisfire skips the reduction read entirely.
                        if (i.GetValue(ModifierTypes.AntiMisfire) == 0f) { // fast cut
                            float fireRateReduction = i.GetValue(ModifierTypes.FireRatePercentReduction);
                            if (fireRateReduction > 0f) {
                                fireRate *= 1f - fireRateReduction / 100f;
                            }
                        }
                    }
                    if (fireRate < 0f) {
                        fireRate = 0f;
                    }
                    return fireRate;
                }
            };
            _data[(int) ModifierTypes.FireRatePercentBonus] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.FireRate},
                Format = "{0:0}%",
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentBonus(i, ModifierTypes.FireRatePercentBonus);
                }
            };
            _data[(int) ModifierTypes.FireRatePercentReduction] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.FireRate},
                Format = "{0:0}%",
                MaxValue = 90f,
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentReduction(i, ModifierTypes.FireRatePercentReduction);
                }
            };
            // Unlike AntiSlow, this is the plain largest value, not a 0/1 veto. It gates the
            // FireRate reduction and clears Misfired.
            _data[(int) ModifierTypes.AntiMisfire] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.FireRate, ModifierTypes.Misfired},
                CalculateFunction = i => {
                    return i.GetMax(ModifierTypes.AntiMisfire);
                }
            };
            // Returns 0 while AntiMisfire is positive. Otherwise it returns the largest Misfired
            // modifier.
            _data[(int) ModifierTypes.Misfired] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.FireRate},
                IsVisible = true,
                CalculateFunction = i => {
                    if (i.GetValue(ModifierTypes.AntiMisfire) > 0f) { // fast cut
                        return 0f;
                    }
                    return i.GetMax(ModifierTypes.Misfired);
                }
            };
            // A product of CanMove modifiers with 0 as the second argument.
            _data[(int) ModifierTypes.CanMove] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => {
                    return i.GetMult(ModifierTypes.CanMove, 0f);
                }
            };
            // Any positive AntiStun clears Stun. Otherwise the strongest stun modifier wins.
            _data[(int) ModifierTypes.Stun] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.DodgeChance},
                CalculateFunction = i => {
                    if (i.GetValue(ModifierTypes.AntiStun) > 0f) { // fast cut
                        return 0f;
                    }
                    return i.GetMax(ModifierTypes.Stun);
                }
            };
            // The same veto rule as AntiSlow: one negative modifier gives 0, otherwise any
            // positive one gives 1.
            _data[(int) ModifierTypes.AntiStun] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.Stun},
                CalculateFunction = i => {
                    float res = 0f;
                    foreach (Modifier modifier in i) {
                        if (modifier.ModifierType == ModifierTypes.AntiStun) {
                            if (modifier.Value < 0) { // feature: mix positive and negative values
                                res = 0f;
                                break;
                            } else if (modifier.Value > 0) {
                                res = 1f;
                            }
                        }
                    }
                    return res;
                }
            };
            _data[(int) ModifierTypes.Poisoned] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Poisoned)
            };
            _data[(int) ModifierTypes.Accelerated] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Accelerated)
            };
            _data[(int) ModifierTypes.Burn] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Burn)
            };
            // Cleared by any positive AntiStealth. Otherwise the largest Stealth modifier applies.
            _data[(int) ModifierTypes.Stealth] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => {
                    if (i.GetValue(ModifierTypes.AntiStealth) > 0f) { // fast cut
                        return 0f;
                    }
                    return i.GetMax(ModifierTypes.Stealth);
                }
            };
            // Lists Range and Damage because both read i.TrueVision to skip their reductions.
            _data[(int) ModifierTypes.TrueVision] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.Range, ModifierTypes.Damage},
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.TrueVision)
            };
            _data[(int) ModifierTypes.AntiStealth] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.Stealth},
                CalculateFunction = i => i.GetMax(ModifierTypes.AntiStealth)
            };
            // Only the group aggregate, with no percent step, unlike UseCooldown.
            _data[(int) ModifierTypes.Cooldown] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                Format = "{0:0.##}",
                CalculateFunction = i => {
                    float cooldown = _groupCalculator.GetMax(i, ModifierTypes.Cooldown); // group
                    return cooldown;
                }
            };
            // Summed, so each PlayerDamage source adds to the total, while MaxPlayerDamage below
            // takes only the largest.
            _data[(int) ModifierTypes.PlayerDamage] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                Format = "{0:0}",
                CalculateFunction = i => i.GetSum(ModifierTypes.PlayerDamage)
            };
            _data[(int) ModifierTypes.MaxPlayerDamage] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                Format = "{0:0}",
                CalculateFunction = i => i.GetMax(ModifierTypes.MaxPlayerDamage)
            };
            _data[(int) ModifierTypes.PrimeReward] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                Format = "{0:0}",
                CalculateFunction = i => i.GetMax(ModifierTypes.PrimeReward)
            };
            _data[(int) ModifierTypes.NotResurrected] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetMax(ModifierTypes.NotResurrected)
            };
            // No entry lists it in Affects, so the dependency walks never reach it from another
            // type.
            _data[(int) ModifierTypes.UniversalDamageResistance] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                Format = "{0:0}%",
                MaxValue = 90f,
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentReduction(i, ModifierTypes.UniversalDamageResistance);
                }
            };
            _data[(int) ModifierTypes.Defended] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Defended)
            };
            _data[(int) ModifierTypes.Active] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetMax(ModifierTypes.Active)
            };
            // The same veto rule as AntiSlow, applied to the Underground modifiers themselves: a
            // negative modifier cancels every positive one.
            _data[(int) ModifierTypes.Underground] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => {
                    float res = 0f;
                    foreach (Modifier modifier in i) {
                        if (modifier.ModifierType == ModifierTypes.Underground) {
                            if (modifier.Value < 0) { // feature: mix positive and negative values
                                res = 0f;
                                break;
                            } else if (modifier.Value > 0) {
                                res = 1f;
                            }
                        }
                    }
                    return res;
                }
            };
            // Cleared by any positive AntiFog.
            _data[(int) ModifierTypes.InFog] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => {
                    if (i.GetValue(ModifierTypes.AntiFog) > 0f) { // fast cut
                        return 0f;
                    }
                    return i.GetMax(ModifierTypes.InFog);
                }
            };
            _data[(int) ModifierTypes.AntiFog] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.InFog},
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.AntiFog)
            };
            // Summed, so priorities from separate sources add up. Example: 2 and 3 give 5.
            _data[(int) ModifierTypes.AttackPriority] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetSum(ModifierTypes.AttackPriority)
            };
            _data[(int) ModifierTypes.AttackPriorityEvent] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetSum(ModifierTypes.AttackPriorityEvent)
            };
            // The largest LiveTime, scaled by the percent bonus when the base is positive.
            _data[(int) ModifierTypes.LiveTime] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                Format = "{0:0.##}",
                CalculateFunction = i => {
                    float liveTime = i.GetMax(ModifierTypes.LiveTime); // group
                    if (liveTime > 0f) {
                        // There is no sign check on the bonus, so a negative bonus shortens the
                        // time. Example: 10 s with -50 gives 5 s.
                        liveTime *= 1f + i.GetValue(ModifierTypes.LiveTimeBonusPercent) / 100f;
                    }
                    return liveTime;
                }
            };
            _data[(int) ModifierTypes.LiveTimeBonusPercent] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.LiveTime},
                Format = "{0:0}%",
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentBonus(i, ModifierTypes.LiveTimeBonusPercent);
                }
            };
            _data[(int) ModifierTypes.Cursed] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Cursed)
            };
            _data[(int) ModifierTypes.UniversalDamageVulnerability] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                Format = "{0:0}%",
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentBonus(i, ModifierTypes.UniversalDamageVulnerability);
                }
            };
            _data[(int) ModifierTypes.PriorityTarget] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.PriorityTarget)
            };
            _data[(int) ModifierTypes.InNight] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.InNight)
            };
            // Sums the bonus and scales it by the holder's EffectivenessCoef. Effectiveness lists
            // this type in its Affects for that reason.
            _data[(int) ModifierTypes.TotemDamagePercentBonus] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                Format = "{0:0}%",
                CalculateFunction = i => {
                    float totemDamagePercent = i.GetSum(ModifierTypes.TotemDamagePercentBonus);
                    if (totemDamagePercent > 0f) { // fast cut
                        // Only a positive sum is scaled, so a zero or negative total passes
                        // through unchanged.
                        totemDamagePercent *= i.EffectivenessCoef; // bonus and reduction
                    }
                    return totemDamagePercent;
                }
            };
            // Read only by PenetrationChance, as a percent multiplier on a positive penetration
            // sum.
            _data[(int) ModifierTypes.ToHitChanceBonus] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.PenetrationChance},
                Format = "{0:0}%",
                CalculateFunction = i => {
                    // can be counted later in calculation
                    return _groupCalculator.GetMultPercentBonus(i, ModifierTypes.ToHitChanceBonus);
                }
            };
            // The group base, scaled by the duration bonus when the base is positive.
            _data[(int) ModifierTypes.Duration] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsMain = true,
                Format = "{0:0.##}",
                CalculateFunction = i => {
                    float duration = _groupCalculator.GetMax(i, ModifierTypes.Duration); // group
                    if (duration > 0f) {
                        // (100 + b) / 100 is the same factor as 1 + b / 100. Example: 8 s with a
                        // bonus of 25 gives 10 s, and a bonus of -100 gives 0.
                        duration *= (100f + i.GetValue(ModifierTypes.DurationPercentBonus)) / 100f;
                    }
                    return duration;
                }
            };
            _data[(int) ModifierTypes.DurationPercentBonus] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.Duration},
                Format = "{0:0}%",
                CalculateFunction = i => {
                    return _groupCalculator.GetMultPercentBonus(i, ModifierTypes.DurationPercentBonus);
                }
            };
            _data[(int) ModifierTypes.TornadoAffected] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetMax(ModifierTypes.TornadoAffected)
            };
            // Worked out as a percent above 100%: the group bonus is turned into a factor, scaled
            // by the fuse curve, and turned back into a bonus.
            _data[(int) ModifierTypes.Effectiveness] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.TotemDamagePercentBonus, ModifierTypes.PrimeCarrierDamagePercentBonus},
                IsMain = true,
                Format = "{0:%}",
                CalculateFunction = i => {
                    // Example: a group bonus of 20 gives 120. A fuse coefficient of 1.5 gives 180,
                    // and subtracting 100 gives a result of 80.
                    float effectiveness = 100f + _groupCalculator.GetMultPercentBonus(i, ModifierTypes.Effectiveness); // group
                    effectiveness *= CalcFuseCoefBase(i.FuseLevel, i.FuseSettings.FuseEffectivenessKind, i.FuseSettings.FullEffectivenessFuseLevel,
                        i.FuseSettings.LowEffectivenessFuseLevel, i.FuseSettings.EffectivenessPercentAtStartFuseLevel);
                    effectiveness -= 100f;
                    return effectiveness;
                }
            };
            _data[(int) ModifierTypes.Buffed] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Buffed)
            };
            _data[(int) ModifierTypes.Buffed2] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Buffed2)
            };
            // Chances from separate sources add up. DPS divides this by 100 to get a fraction.
            _data[(int) ModifierTypes.CriticalChance] = new ModifierTypeInfo {
                Affects = new ModifierTypes[] {ModifierTypes.DPS},
                Format = "{0:0}%",
                MaxValue = 100f,
                CalculateFunction = i => {
                    return i.GetSum(ModifierTypes.CriticalChance);
                }
            };
            _data[(int) ModifierTypes.PrimeCarrier] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetMax(ModifierTypes.PrimeCarrier)
            };
            // Same shape as TotemDamagePercentBonus: a sum that is scaled by EffectivenessCoef
            // only when positive.
            _data[(int) ModifierTypes.PrimeCarrierDamagePercentBonus] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => {
                    float primeCarrierDamageBonus = i.GetSum(ModifierTypes.PrimeCarrierDamagePercentBonus);
                    if (primeCarrierDamageBonus > 0f) {
                        primeCarrierDamageBonus *= i.EffectivenessCoef;
                    }
                    return primeCarrierDamageBonus;
                }
            };
            // The largest SellCoef modifier, with 0.25 passed as GetMax's second argument.
            _data[(int) ModifierTypes.SellCoef] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetMax(ModifierTypes.SellCoef, 0.25f)
            };
            _data[(int) ModifierTypes.Radiation] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Radiation)
            };
            _data[(int) ModifierTypes.BuffImmune] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.BuffImmune)
            };
            _data[(int) ModifierTypes.Silence] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Silence)
            };
            _data[(int) ModifierTypes.Fear] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Fear)
            };
            // The same veto rule as AntiSlow: any negative MagicImmune modifier gives 0, otherwise
            // any positive one gives 1.
            _data[(int) ModifierTypes.MagicImmune] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => {
                    float res = 0f;
                    foreach (Modifier modifier in i) {
                        if (modifier.ModifierType == ModifierTypes.MagicImmune) {
                            if (modifier.Value < 0) { // feature: mix positive and negative values
                                res = 0f;
                                break;
                            } else if (modifier.Value > 0) {
                                res = 1f;
                            }
                        }
                    }
                    return res;
                }
            };
            // The same veto rule once more, for LockAura modifiers.
            _data[(int) ModifierTypes.LockAura] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => {
                    float res = 0f;
                    foreach (Modifier modifier in i) {
                        if (modifier.ModifierType == ModifierTypes.LockAura) {
                            if (modifier.Value < 0) { // feature: mix positive and negative values
                                res = 0f;
                                break;
                            } else if (modifier.Value > 0) {
                                res = 1f;
                            }
                        }
                    }
                    return res;
                }
            };
            // Summed through the group calculator rather than taking the maximum.
            _data[(int) ModifierTypes.DodgeChance] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = false,
                Format = "{0:0}%",
                MaxValue = 90f,
                CalculateFunction = i => {
                    float chance = _groupCalculator.GetSum(i, ModifierTypes.DodgeChance); // group
                    return chance;
                }
            };
            // Aggregated as a group maximum. FuseLevel lists this type in its Affects.
            _data[(int) ModifierTypes.LurkRangeReduction] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => {
                    float lurkRangeReduction = _groupCalculator.GetMax(i, ModifierTypes.LurkRangeReduction);
                    return lurkRangeReduction;
                }
            };
            _data[(int) ModifierTypes.Immortal] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetMax(ModifierTypes.Immortal)
            };
            _data[(int) ModifierTypes.Recover] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsVisible = true,
                CalculateFunction = i => i.GetMax(ModifierTypes.Recover)
            };
            _data[(int) ModifierTypes.BlockRange] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetMax(ModifierTypes.BlockRange)
            };
            _data[(int) ModifierTypes.PrimeAttracted] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                CalculateFunction = i => i.GetMax(ModifierTypes.PrimeAttracted)
            };
            // Plain maximum: only the strongest miss source counts.
            _data[(int) ModifierTypes.MissChance] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                Format = "{0:0}%",
                MaxValue = 90f,
                CalculateFunction = i => {
                    float chance = i.GetMax(ModifierTypes.MissChance); // group
                    return chance;
                }
            };
            // Summed, so each source raises the cap. Example: 5 and 2 give 7.
            _data[(int) ModifierTypes.MaxUpgradeLevel] = new ModifierTypeInfo {
                Affects = new ModifierTypes[0],
                IsMain = true,
                Format = "{0:0}",
                CalculateFunction = i => i.GetSum(ModifierTypes.MaxUpgradeLevel)
            };
        }

        // уровневая модификация целочисленных значений
        private static float CalcFuseCoefBase(int fuseLevel, int kind, int fullFuseLevel, int lowFuseLevel, float percentAtLowFuseLevel) {
            // Returns the fuse multiplier for one stat. It picks a growth curve by kind, then
            // scales it down near the start of fuse levels when a ramp is set up. Levels below 1
            // return 1 at once and skip the ramp too.
            if (fuseLevel < 1) {
                return 1f;
            }

            // Any kind not handled below, such as 0, keeps a base of 1, but a positive unknown
            // kind can still be ramped below.
            float result = 1f;
            switch (kind) {
                case 1:
                    // Equivalent to exp((L - 1) * 0.035). Level 1 gives 1, and level 21 gives
                    // exp(0.7), about 2.01.
                    result = 1 + (Mathf.Exp((fuseLevel - 1) * PARAM_EXP_FACTOR) - 1);
                    break;
                case 2:
                    // Kind 2 multiplies the same exponential by two level-dependent factors and a
                    // global HP coefficient from ConstantData.
                    float basePart = 1 + (Mathf.Exp((fuseLevel - 1) * PARAM_EXP_FACTOR) - 1);
                    // Falls linearly from 0.87 at level 10 to 0.78 at level 80, and is clamped
                    // outside that range. Level 45 gives 0.825.
                    float envPart = lerp(10, .87f, 80, .78f, fuseLevel);
                    // Piecewise-linear lookup in these paired tables. Levels below the first point
                    // or above the last take the end values.
                    float coordPart = lerp(new[] {5f, 9, 13, 15, 17, 23, 25, 27, 34, 35, 37, 44, 46, 48, 54, 55, 57, 60, 64, 67, 75, 80, 86},
                        new[] {1, 1.21f, 1.55f, 1.81f, 1.95f, 2.68f, 3.02f, 3.25f, 3.53f, 3.73f, 3.85f, 4.21f, 4.45f, 4.93f, 5.39f, 5.73f, 5.82f, 6.35f, 6.39f, 7.56f, 9.18f, 9.64f, 10.88f}, fuseLevel);
                    // The product of the global coefficient, the slowly falling factor divided by
                    // 1.1, the exponential, and the table value.
                    result = ConstantData.BattleConfig.HPCoefNormal * envPart / 1.1f * basePart * coordPart;
                    break;
                case 3:
                    // The exponential again, multiplied by a factor that rises from 1 to 2 over
                    // the early levels.
                    float xg = 1 + (Mathf.Exp((fuseLevel - 1) * PARAM_EXP_FACTOR) - 1);
                    float xp = 1;
                    if (fuseLevel < 20) {
                        // Level 11 gives (1 * 9 + 2 * 9) / 18 = 1.5, so the result is exp(0.35) *
                        // 1.5, about 2.13. At level 1 the helper clamps to 1.
                        xp = lerp(2, 1, 20, 2, fuseLevel);
                    } else {
                        xp = 2;
                    }
                    result = xg * xp;
                    break;
                case 4:
                    // Kind 4 grows at the normal rate up to level 90 and more slowly after it.
                    int yi = 90;
                    float yi2 = 0.015f;
                    if (fuseLevel <= yi) {
                        result = Mathf.Exp((fuseLevel - 1) * PARAM_EXP_FACTOR);
                    } else {
                        // Keeps the curve continuous at level 90 and then grows at 0.015 per
                        // level. Level 100 gives exp(89 * 0.035 + 10 * 0.015) = exp(3.265), about
                        // 26.2.
                        result = Mathf.Exp((yi - 1) * PARAM_EXP_FACTOR + (fuseLevel - yi) * yi2);
                    }
                    break;
            }
            // The ramp applies only when a positive full level is set. Below the low level the
            // whole curve is scaled by the start percent.
            if (kind > 0 && fullFuseLevel > 0) {
                if (fuseLevel < lowFuseLevel) {
                    result *= percentAtLowFuseLevel;
                } else if (fuseLevel < fullFuseLevel) {
                    // A linear blend from the start percent up to 1 between the two levels.
                    // Example: low 5, full 15, percent 0.5, level 10 gives 0.5 + 0.5 * 5 / 10 =
                    // 0.75. The multiplication runs before the integer divisor is used, so the
                    // division is done in floats. When low equals full, the first branch always
                    // catches the level, so there is no divide by zero.
                    result *= percentAtLowFuseLevel + (1f - percentAtLowFuseLevel) *
                              (fuseLevel - lowFuseLevel)/(fullFuseLevel - lowFuseLevel);
                }
            }

            return result;
        }

        // линейная интерполяция
        // x1,x2 - точки, y1,y2 - их значения, x - входное значение
        private static float lerp(float x1, float y1, float x2, float y2, float x) {
            // A linear interpolation that clamps to the end values and accepts the points in
            // either order. Equal x1 and x2 always return early from the branch below, so the
            // final division never divides by zero.
            if (x1 < x2) {
                if (x <= x1) {
                    return y1;
                }
                if (x >= x2) {
                    return y2;
                }
            } else {
                // x1 > x2
                if (x <= x2) {
                    // For a descending pair the clamping is mirrored: inputs at or below the
                    // smaller x get that point's y.
                    return y2;
                }
                if (x >= x1) {
                    return y1;
                }
            }

            // The weighted average of the two end values. Example: (10, 0.87) and (80, 0.78) at 45
            // give (0.87 * 35 + 0.78 * 35) / 70 = 0.825. The formula is symmetric, so it also
            // works when x1 > x2.
            return (y1 * (x2 - x) + y2 * (x - x1)) / (x2 - x1);
        }

        // кусочно-линейная интерполяция
        private static float lerp(float[] x, float[] y, float x0) {
            // A piecewise-linear lookup over paired arrays. The points need not be sorted, because
            // the loop below searches for the neighbours instead of assuming order.
            int n = x.Length;

            // Mismatched lengths or empty arrays give a neutral 1, so a bad table leaves the
            // product in CalcFuseCoefBase unchanged.
            if (y.Length != n || n == 0) {
                return 1;
            }

            // вырожденный случай - одна точка
            if (n == 1) {
                // One point gives a constant, whatever the input.
                return y[0];
            }

            // поиск ближайших точек
            int i1 = -1; // ближайшая левая точка
            int i2 = -1; // ближайшая правая точка
            // i1 ends up as the largest x at or below x0, and i2 as the smallest x above it. With
            // duplicate x values the first index wins. Example: x = {5, 9, 13} and x0 = 11 pick 9
            // and 13.
            for (int i = 0; i < n; i++) {
                if (x[i] <= x0) {
                    if (i1 == -1) {
                        i1 = i;
                    } else {
                        if (x[i] > x[i1]) {
                            i1 = i;
                        }
                    }
                } else if (x[i] >= x0) {
                    if (i2 == -1) {
                        i2 = i;
                    } else {
                        if (x[i] < x[i2]) {
                            i2 = i;
                        }
                    }
                }
            }

            // x0 is below every point, so i2 holds the smallest x and its value is returned: the
            // curve is clamped on the left.
            if (i1 == -1) {
                return y[i2];
            }
            // x0 is at or above every point, so the value of the largest x is returned: the curve
            // is clamped on the right.
            if (i2 == -1) {
                return y[i1];
            }

            // An exact hit at x[i1] returns y[i1] through the two-point clamp. Otherwise it
            // interpolates between the two neighbours, e.g. halfway between 9 and 13 for x0 = 11.
            return lerp(x[i1], y[i1], x[i2], y[i2], x0);
        }

        /// <summary>
        /// Returns the internal array itself, not a copy, so callers that write into it change the
        /// entries for everyone.
        /// </summary>
        public static ModifierTypeInfo[] Data {
            get { return _data; }
        }

        /// <summary>
        /// Counts the slots, including any that are null, since the length is the largest enum
        /// value plus one.
        /// </summary>
        public static int ModifiersCount {
            get { return _data.Length; }
        }

        /// <summary>
        /// A direct index: a value above the largest enum value throws, and a type with no entry
        /// gives null.
        /// </summary>
        public static ModifierTypeInfo Get(ModifierTypes type) {
            return _data[(int) type];
        }

        /// <summary>
        /// Falls back to "{0:0.#}" when no format is set, while GetString falls back to
        /// value.ToString(). The type must have an entry, because it is read without a null check.
        /// </summary>
        public static string GetFormat(ModifierTypes type) {
            ModifierTypeInfo typeInfo = _data[(int) type];
            if (string.IsNullOrEmpty(typeInfo.Format)) {
                return "{0:0.#}";
            }
            return typeInfo.Format;
        }

        /// <summary>
        /// Example: DPS uses "{0:0.##}", so 12.345 becomes "12.35". DamagePercentBonus gives "20%"
        /// for 20.
        /// </summary>
        public static string GetString(ModifierTypes type, float value) {
            ModifierTypeInfo typeInfo = _data[(int) type];
            if (string.IsNullOrEmpty(typeInfo.Format)) {
                return value.ToString(); // simplest case
            }
            return string.Format(typeInfo.Format, value);
        }

        /// <summary>
        /// Returns the type itself followed, depth first, by everything reachable through Affects.
        /// Duplicates are kept, and the recursion ends only because the Affects links form no
        /// cycle.
        /// </summary>
        public static ModifierTypes[] GetAffectedModifierTypes(ModifierTypes type) {
            System.Collections.Generic.List<ModifierTypes> listRes = new System.Collections.Generic.List<ModifierTypes>();
            listRes.Add(type);
            ModifierTypeInfo typeInfo = Get(type);
            if (typeInfo != null && typeInfo.Affects != null) {
                for (int i = 0; i < typeInfo.Affects.Length; ++i) {
                    // Example: AntiMisfire gives AntiMisfire, FireRate, DPS, then Misfired,
                    // FireRate, DPS, so FireRate and DPS appear twice.
                    listRes.AddRange(GetAffectedModifierTypes(typeInfo.Affects[i]));
                }
            }
            return listRes.ToArray();
        }

        /// <summary>
        /// True when the target is the type itself or can be reached through the Affects links. The
        /// search stops at the first match.
        /// </summary>
        public static bool IsAffected(ModifierTypes modType, ModifierTypes targetModType) {
            if (modType == targetModType) {
                return true;
            }
            ModifierTypeInfo typeInfo = Get(modType);
            if (typeInfo != null && typeInfo.Affects != null) {
                for (int i = 0; i < typeInfo.Affects.Length; ++i) {
                    // Depth-first through the same links as GetAffectedModifierTypes. Example:
                    // DamagePercentBonus reaches DPS through Damage.
                    if (IsAffected(typeInfo.Affects[i], targetModType)) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
