/*
 * Works out combat results between two entities. CalcDamage(Damage, ...) first gets a raw value
 * from the damage definition. The float overload then applies, in order: dodge, a critical hit,
 * totem and prime-carrier bonuses, vulnerability, and resistance, which a penetration roll can
 * skip. The result is clamped to zero. CalcHeal returns zero for buff-immune targets. Hitted turns
 * a percentage chance into a RollResult by drawing from UnityEngine.Random on a 0 to 100 scale.
 */
using System;
using UnityEngine;

namespace PWD
{
	public static class DamageCalculator
	{
		public struct DamageResult
		{
			public float Value;
			public bool Dodged;
			public bool Critical;
			public bool Penetration;
			public bool PrimeCarrier;
            public DamageResult(float value)
			{
				Value = value;
				Dodged = false;
				Critical = false;
				Penetration = false;
				PrimeCarrier = false;
			}
            
			public override string ToString()
			{
				return $"[DamageResult: Value={Value} Dodged={Dodged} Critical={Critical} Penetration={Penetration} PrimeCarrier={PrimeCarrier}]";
			}
		}

		public struct RollResult
		{
			public float Chance;
			public float Roll;

			public RollResult(float chance, float roll)
			{
				Chance = chance;
				Roll = roll;
			}

			/// <summary>
			/// The comparison is strict, so a roll equal to the chance fails. Hitted uses roll 0
			/// for out-of-range chances, so 100 or more always proceeds and 0 or less never does.
			/// </summary>
			public bool Proceeded{ get { return Chance > Roll; } }

			public override string ToString()
			{
				return $"[RollResult: Proceeded={Proceeded} Chance={Chance} Roll={Roll}]";
			}
		}


        public static DamageResult CalcDamage(float damageValue, DamageTypes damageType, Entity damager, Entity target)
		{
		    var attack = new DamageResult {Value = damageValue};

			 
			if (damageType != DamageTypes.NoDodge)
			{
				//The nature of the value "Dodge" is not clear. Most likely "Accuracy". Butldoc says opposite!
				//Currently you require "missed" = 100 - "dodge"
				//Now all units for all damages.
				//short target dodge affect on all damage.
				if (target.Modifiers.DodgeChance > 0 && !target.Modifiers.Stun && !damager.Modifiers.TrueVision)
				{
					var chance = target.Modifiers.DodgeChance; 
					// Towers dodge through Hitted, which needs roll < chance, while other targets
					// dodge on roll <= chance. The boundary roll therefore counts as a dodge only
					// for non-towers.
					if ((target.Modifiers.Flags & EntityFlags.Tower) == EntityFlags.Tower)
					{
						if (Hitted(chance, target, damager).Proceeded)
						{
							attack.Dodged = true;
							attack.Value = 0;
						}
					}
					else
					{
						var roll = UnityEngine.Random.Range(0, 100f);
						if (roll <= chance)
						{
							attack.Dodged = true;
							attack.Value = 0;
						}
					}
				}
			}

			if (attack.Value > 0)
			{
			//Furthermore, we need to find the result of dodge roll, then check for critical roll, maybe with the corresponding penalty.
			//    The formula to calculate damage is:Damage = (Attacker.Attack * DamagePerLevel + OtherDamageBonuses) * (100% + Target.UniversalDamageVulnerability) * (100%- Target.UniversalDamageResistance)
				var chance = damager.Modifiers.CriticalChance;
				if (chance > 0)
				{
					if (Hitted(chance, damager, target).Proceeded)
					{
						attack.Critical = true;
						// Example: 10 damage with a critical hit becomes 20, and a totem bonus of
						// 50 then makes it 20 * 150 / 100 = 30.
						attack.Value *= 2;
					}
				}

				if ((target.Modifiers.Flags & EntityFlags.Totem) == EntityFlags.Totem &&
					damager.Modifiers.TotemDamagePercentBonus > 0)
				{
					// The bonus is a percent added to 100, so a bonus of 25 multiplies the value
					// by 1.25.
					attack.Value *= (100f + damager.Modifiers.TotemDamagePercentBonus) / 100f;
				}
				if (target.Modifiers.PrimeCarrier && damager.Modifiers.PrimeCarrierDamagePercentBonus > 0)
				{
					attack.PrimeCarrier = true;
					attack.Value *= (100f + damager.Modifiers.PrimeCarrierDamagePercentBonus) / 100f;
				}	


				// Vulnerability is applied after the flat bonuses and before resistance, so
				// resistance reduces the already increased value.
				attack.Value *= (1 + target.Modifiers.UniversalDamageVulnerability / 100);
				var r = target.Modifiers.UniversalDamageResistance;
				if (r > 0 )
				{
					var penetrationChance = damager.Modifiers.PenetrationChance;
					if (penetrationChance > 0)
					{
						// A successful penetration roll ignores resistance entirely for this hit.
						// Other bonuses are unaffected.
						if (Hitted(penetrationChance, damager, target).Proceeded)
						{
							attack.Penetration = true;
						}

					}

					if (!attack.Penetration)
					{
						// Resistance of 100 or more zeroes the hit. Otherwise, for example, r = 40
						// keeps 60% of the value.
						if (r >= 100)
							attack.Value = 0;
						else
							attack.Value *= (1 - r / 100f);
					}
				}
			}


			// A value that was zero or negative on entry skips all the steps above, and this floor
			// turns any negative result into 0.
			if (attack.Value < 0)
				attack.Value = 0;


			return attack;
		}
        public static DamageResult CalcDamage(Damage damage, Entity damager, Entity target)
		{
			var damageValue = 0f;
			if (damage.FromTarget)
			{
				// FromTarget damage is computed from the target's modifiers, scaled by the
				// damager's effectiveness coefficient. Otherwise it comes from the damager's own
				// modifiers.
				damageValue = damage.GetValue(target.Modifiers, damager.Modifiers.EffectivenessCoef);
			}
			else
			{
				damageValue = damage.GetValue(damager.Modifiers);
			}

			return CalcDamage(damageValue, damage.DamageType, damager, target);
		}

		
		public static float CalcHeal(Heal heal, Entity healer, Entity target)
		{
			float healValue;
			// Buff-immune targets receive no healing, whatever the heal definition says.
			if (target.Modifiers.BuffImmune)
			{
				healValue = 0;
			}
			else
			{
				if (heal.FromTarget)
				{
					healValue = heal.GetValue(target.Modifiers,healer.Modifiers.EffectivenessCoef);
				}
				else
				{
					healValue = heal.GetValue(healer.Modifiers);
				}
			}

			return healValue;
		}

		public static RollResult Hitted(float chance, Entity source, Entity target)
		{
			// Chances out of range return without drawing a random number. Roll 0 makes these
			// certain or impossible.
			if (chance >= 100)
				return new RollResult(chance, 0);
			if (chance <= 0)
				return new RollResult(chance, 0);

			var roll = UnityEngine.Random.Range(0, 100f);

			return new RollResult(chance, roll);
		}
        public static RollResult Hitted(ToHitChance toHitChance, Entity source, Entity target)
		{
			// A missing chance rule yields chance 1 against roll 0, which proceeds, so it counts
			// as a hit.
			if (toHitChance == null)
				return new RollResult(1.0f, 0);
			var chance = toHitChance.GetChance(source.Modifiers);
			return Hitted(chance, source, target);
		}
	}
}
