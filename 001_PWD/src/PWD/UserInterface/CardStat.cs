/*
 * Card stat kinds numbered implicitly from None at 0. Blank lines only group members, and
 * inserting one shifts all later values.
 */
using System;

namespace PWD.UserInterface {
	public enum CardStat {
		None,

		Damage,
		FireRate,
		Range,
		Price,
		MaxHP,
		Accuracy,
		MoveSpeed,
		HPAura,
		Resistance,
		ResistanceAura,
        MaxUses,
		MaxLevel,

		Uses,
		Level,
		RuneCount,

		Cooldown,
        MaxUpgrades,
		Chance,
		EffectDuration,
		MagicDuration,
		EffectPower,
		FireRatePercentBonus,
		DamagePercentBonus,
		RangePercentBonus,
	}
}
