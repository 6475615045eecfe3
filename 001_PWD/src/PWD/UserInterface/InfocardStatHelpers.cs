/*
 * Works out the card stat numbers an infocard shows: a card's own value for a stat, and how much
 * that value would change from fusing, from evolving to the next rarity, or from adding or
 * removing runes. Most values come from building EntityModifiers through EntityBuilder for a given
 * fuse level, rarity and rune set and reading one modifier type. Bonuses compare two such setups
 * through EntityBuilder.GetCardDiff. A few card type ids get their own damage formula from the
 * lookup tables, and the general formula runs when that formula returns null. Fuse and rune
 * bonuses also read the NewInfocard window (its fuse panel deck and its runes panel category
 * filter), so that window must be reachable through Ui.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static PWD.ConstantData;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public static class InfocardStatHelpers
	{
		/// <summary>
		/// Damage formulas for the base value, keyed by card type id and looked up in GetStatValue.
		/// A formula that returns null sends the caller on to the general damage path.
		/// </summary>
		private static readonly Dictionary<string, Func<EntityModifiers, CardType, CardStat, float?>> _customStatCalculation = new Dictionary<string, Func<EntityModifiers, CardType, CardStat, float?>>
		{
			{
				"burst_fire_tower",
				GetBurstTowerStat
			},
			{
				"burst_fire_tower_foil",
				GetBurstTowerStat
			},
			{
				"ghost_tower",
				GetBurstTowerStat
			},
			{
				"glowworms_creep",
				GetGlowwormsStatDamage
			},
			{
				"glowworms_boss_creep",
				GetGlowwormsStatDamage
			}
		};

		/// <summary>
		/// Damage formulas for the fuse bonus, keyed by card type id and used by GetStatFuseBonus.
		/// Only the three burst-style ids have one, so other cards use the general fuse diff.
		/// </summary>
		private static readonly Dictionary<string, Func<ICardInstance, CardStat, int, float?>> _customStatFuseCalculation = new Dictionary<string, Func<ICardInstance, CardStat, int, float?>>
		{
			{
				"burst_fire_tower",
				GetBurstTowerFuseStat
			},
			{
				"burst_fire_tower_foil",
				GetBurstTowerFuseStat
			},
			{
				"ghost_tower",
				GetBurstTowerFuseStat
			}
		};

		/// <summary>
		/// Damage formulas for the value of removing runes, used by GetStatWithoutRuneBonus. The
		/// keys match the fuse table.
		/// </summary>
		private static readonly Dictionary<string, Func<ICardInstance, CardStat, IEnumerable<ICardInstance>, float?>> _customStatWithoutRuneCalculation = new Dictionary<string, Func<ICardInstance, CardStat, IEnumerable<ICardInstance>, float?>>
		{
			{
				"burst_fire_tower",
				GetBurstTowerStatWithoutRune
			},
			{
				"burst_fire_tower_foil",
				GetBurstTowerStatWithoutRune
			},
			{
				"ghost_tower",
				GetBurstTowerStatWithoutRune
			}
		};

		/// <summary>
		/// Damage formulas for the value of adding runes, used by GetStatRuneBonus. These receive
		/// both the ActiveRune array and the rune instances it was built from.
		/// </summary>
		private static readonly Dictionary<string, Func<ICardInstance, CardStat, ActiveRune[], IEnumerable<ICardInstance>, float?>> _customStatRuneCalculation = new Dictionary<string, Func<ICardInstance, CardStat, ActiveRune[], IEnumerable<ICardInstance>, float?>>
		{
			{
				"burst_fire_tower",
				GetBurstTowerStatRune
			},
			{
				"burst_fire_tower_foil",
				GetBurstTowerStatRune
			},
			{
				"ghost_tower",
				GetBurstTowerStatRune
			}
		};

		/// <summary>
		/// Divides the modified damage by the value of the first ShooterSettings component's
		/// ammunition recharge. For example, damage 30 with recharge 2 gives 15. The casts need an
		/// EntityCardType that has a ShooterSettings component. Stats other than Damage return null
		/// so the caller uses its normal path.
		/// </summary>
		private static float? GetBurstTowerStat(EntityModifiers mods, CardType cardType, CardStat stat)
		{
			if (stat == CardStat.Damage)
			{
				EntitySettings entitySettings = ((EntityCardType)cardType).EntitySettings;
				ShooterSettings shooterSettings = (ShooterSettings)entitySettings.Components.FirstOrDefault((EntityComponentSettings componentSettings) => componentSettings is ShooterSettings);
				float value = shooterSettings.Ammunition.Recharge.GetValue(mods);
				return GetModValue(ModifierTypes.Damage, mods, cardType) / value;
			}
			return null;
		}

		/// <summary>
		/// Same division as GetBurstTowerStat, but the numerator is the damage gained by moving to
		/// newFuseLevel. The recharge is read from modifiers built for the card's current state,
		/// not for the new fuse level.
		/// </summary>
		private static float? GetBurstTowerFuseStat(ICardInstance instance, CardStat stat, int newFuseLevel)
		{
			if (stat == CardStat.Damage)
			{
				EntitySettings entitySettings = ((EntityCardType)instance.CardType).EntitySettings;
				ShooterSettings shooterSettings = (ShooterSettings)entitySettings.Components.FirstOrDefault((EntityComponentSettings componentSettings) => componentSettings is ShooterSettings);
				EntityModifiers mods = EntityBuilder.BuildEntityModifiers(instance);
				float value = shooterSettings.Ammunition.Recharge.GetValue(mods);
				return GetModDiffFuse(ModifierTypes.Damage, newFuseLevel, instance) / value;
			}
			return null;
		}

		/// <summary>
		/// Damage that the given runes add, divided by the recharge value. Passing an empty
		/// ActiveRune array makes GetModDiffRunes compare the current runes against the current
		/// runes minus the listed ones.
		/// </summary>
		private static float? GetBurstTowerStatWithoutRune(ICardInstance instance, CardStat stat, IEnumerable<ICardInstance> runes)
		{
			if (stat == CardStat.Damage)
			{
				EntitySettings entitySettings = ((EntityCardType)instance.CardType).EntitySettings;
				ShooterSettings shooterSettings = (ShooterSettings)entitySettings.Components.FirstOrDefault((EntityComponentSettings componentSettings) => componentSettings is ShooterSettings);
				EntityModifiers mods = EntityBuilder.BuildEntityModifiers(instance);
				float value = shooterSettings.Ammunition.Recharge.GetValue(mods);
				return GetModDiffRunes(instance, ModifierTypes.Damage, new ActiveRune[0], runes) / value;
			}
			return null;
		}

		/// <summary>
		/// Damage gained by adding activeRunes (together with the card's matching current runes),
		/// divided by the recharge value of the card's current modifiers.
		/// </summary>
		private static float? GetBurstTowerStatRune(ICardInstance instance, CardStat stat, ActiveRune[] activeRunes, IEnumerable<ICardInstance> runes)
		{
			if (stat == CardStat.Damage)
			{
				EntitySettings entitySettings = ((EntityCardType)instance.CardType).EntitySettings;
				ShooterSettings shooterSettings = (ShooterSettings)entitySettings.Components.FirstOrDefault((EntityComponentSettings componentSettings) => componentSettings is ShooterSettings);
				EntityModifiers mods = EntityBuilder.BuildEntityModifiers(instance);
				float value = shooterSettings.Ammunition.Recharge.GetValue(mods);
				return GetModDiffRunes(instance, ModifierTypes.Damage, activeRunes, runes) / value;
			}
			return null;
		}

		/// <summary>
		/// Adds the damage of the grouped entity to the creep's own MaxPlayerDamage. The group
		/// modifier value is cut to an int before it is multiplied by Count. For example, base 2,
		/// value 1.5 and count 4 give 2 + 1×4 = 6. It returns null when there is no group component
		/// or the group has no MaxPlayerDamage modifier.
		/// </summary>
		private static float? GetGlowwormsStatDamage(EntityModifiers mods, CardType cardType, CardStat stat)
		{
			if (stat != CardStat.Damage)
			{
				return null;
			}
			EntitySettings entitySettings = ((EntityCardType)cardType).EntitySettings;
			float num = mods.MaxPlayerDamage;
			GroupComponentSettings groupComponentSettings = (GroupComponentSettings)entitySettings.Components.FirstOrDefault((EntityComponentSettings componentSettings) => componentSettings is GroupComponentSettings);
			if (groupComponentSettings == null)
			{
				return null;
			}
			ModifierSettings modifierSettings = groupComponentSettings.EntitySettings.Modifiers.FirstOrDefault((ModifierSettings s) => s.ModType == ModifierTypes.MaxPlayerDamage);
			if (modifierSettings == null)
			{
				return null;
			}
			num += (int)(float)modifierSettings.Value * groupComponentSettings.Count;
			return num;
		}

		/// <summary>
		/// Decides whether the runes change this stat at all. MaxUpgrades uses the summed rune
		/// modifier values. Damage also counts a positive change in damage-over-time output between
		/// no runes and these runes, because for DOT entities that change can exist when the plain
		/// damage diff is zero.
		/// </summary>
		public static bool HasRuneStatValue(CardStat stat, ICardInstance card, ICardInstance[] runes)
		{
			if (stat == CardStat.MaxUpgrades)
			{
				return GetModValueForRune(card, ModifierTypes.MaxUpgradeLevel, stat, runes) > 0f;
			}
			if (stat == CardStat.Damage)
			{
				// Turns the rune instances into ActiveRune records (type id and rarity), which is
				// the form EntityBuilder takes.
				ActiveRune[] activeRunes = runes.Select((ICardInstance instance) => new ActiveRune
				{
					CardTypeId = instance.CardType.Id,
					Rarity = instance.Upgrades.Rarity
				}).ToArray();
				float? maxDPSRunesDiff = GetMaxDPSRunesDiff(card, activeRunes);
				return GetStatRuneBonus(stat, card, runes).Value > 0f || (maxDPSRunesDiff.HasValue && maxDPSRunesDiff > 0f);
			}
			return GetStatRuneBonus(stat, card, runes).Value > 0f;
		}

		/// <summary>
		/// Returns true only when the stat maps to a modifier type and the entity's base settings
		/// list a modifier of that type. Non-entity card types and a null modifier list both give
		/// false.
		/// </summary>
		public static bool HasBaseModTypeForStat(CardType cardType, CardStat stat)
		{
			ModifierTypes currentModType = GetCurrentModType(stat);
			if (currentModType == ModifierTypes.None)
			{
				return false;
			}
			EntityCardType entityCardType = cardType as EntityCardType;
			if (entityCardType == null)
			{
				return false;
			}
			EntitySettings entitySettings = entityCardType.EntitySettings;
			if (entitySettings.Modifiers == null)
			{
				return false;
			}
			for (int i = 0; i < entitySettings.Modifiers.Length; i++)
			{
				if (entitySettings.Modifiers[i].ModType == currentModType)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Crew cards skip modifiers and take their value straight from ShipManager for the given
		/// rarity. For other cards, when no modifiers are given, they are built for the card's fuse
		/// level, its base foil level and its active runes. A rarity above 0 overrides the card's
		/// own rarity.
		/// </summary>
		public static StatData GetStatValue(ICardInstance card, EntityModifiers modifiers, CardStat stat, int rarity = -1)
		{
			if (card.Kind == CardInstanceKind.Crew)
			{
				StatData result = new StatData
				{
					Value = ShipManager.GetModifierValueForRarity(card, rarity)
				};
				return result;
			}
			if (modifiers == null)
			{
				modifiers = EntityBuilder.BuildEntityModifiers(card.CardType.Id, card.Upgrades.FuseLevel, (rarity > 0) ? rarity : ((int)card.Upgrades.Rarity), card.CardType.BaseFoilLevel, card.Upgrades.ActiveRunes);
			}
			return GetStatValue(modifiers, card.CardType, card.Upgrades, stat, rarity);
		}

		/// <summary>
		/// Computes the displayed value of one stat from prebuilt modifiers. Only a negative rarity
		/// falls back to the upgrades' rarity, or to the card type's base rarity when upgrades is
		/// null. A rarity of 0 is used as given. HPAura and ResistanceAura set no Value here.
		/// </summary>
		public static StatData GetStatValue(EntityModifiers mods, CardType cardType, CardUpgrades upgrades, CardStat stat, int rarity = -1)
		{
			StatData statData = new StatData();
			statData.ModifierType = GetCurrentModType(stat);
			rarity = ((rarity < 0) ? ((upgrades != null) ? ((int)upgrades.Rarity) : cardType.BaseRarity) : rarity);
			switch (stat)
			{
			case CardStat.Damage:
				// AddValue holds the damage-over-time total from GetMaxDPS, which is null for
				// entities without the HasDOT flag.
				statData.Format = "{0:.#}";
				statData.AddValue = GetMaxDPS(cardType, mods);
				if (_customStatCalculation.ContainsKey(cardType.Id))
				{
					float? num = _customStatCalculation[cardType.Id](mods, cardType, CardStat.Damage);
					if (num.HasValue)
					{
						statData.Value = num.Value;
						break;
					}
				}
				// Creeps show MaxPlayerDamage. Towers show damage per hit multiplied by fire rate.
				// Other entities show damage alone.
				if (cardType is CreepCardType)
				{
					statData.Value = GetModValue(ModifierTypes.MaxPlayerDamage, mods, cardType);
				}
				else
				{
					statData.Value = GetModValue(ModifierTypes.Damage, mods, cardType) * ((cardType is TowerCardType) ? GetModValue(ModifierTypes.FireRate, mods, cardType) : 1f);
				}
				break;
			case CardStat.HPAura:
				statData.Postfix = "%";
				break;
			case CardStat.ResistanceAura:
				break;
			case CardStat.MaxUses:
				// The next three stats depend only on rarity. For example, rarity 2 gives a rune
				// count of 3.
				statData.Value = EntityCardType.GetMaxUseCountForRarity(rarity, cardType);
				break;
			case CardStat.MaxLevel:
				statData.Value = ConstantData.GetMaxFuseLevel(rarity);
				break;
			case CardStat.RuneCount:
				statData.Value = rarity + 1;
				break;
			case CardStat.Uses:
				if (upgrades != null)
				{
					statData.Value = upgrades.UseCount;
				}
				break;
			case CardStat.Range:
				// Scales the range modifier by 1/75 and rounds to one decimal. For example, 300
				// gives 300/75 = 4, then 40 rounded and divided by 10 gives 4.0.
				statData.Value = Mathf.Round(GetModValue(GetCurrentModType(stat), mods, cardType) / 75f * 10f) / 10f;
				statData.Format = "{0}";
				break;
			case CardStat.Chance:
				// Takes the base hit chance and raises it by the bonus percentage. For example,
				// chance 40 with bonus 25 gives 40 × 1.25 = 50.
				statData.Value = GetToHitChance(cardType, mods) * (1f + GetModValue(ModifierTypes.ToHitChanceBonus, mods, cardType) / 100f);
				statData.Postfix = "%";
				break;
			case CardStat.EffectPower:
				// Replaces the whole StatData object, so the ModifierType set above is lost for
				// this stat.
				statData = GetEvolveEffectivenessValue(cardType, mods);
				statData.Postfix = "%";
				break;
			default:
				statData.Value = GetModValue(GetCurrentModType(stat), mods, cardType);
				break;
			}
			return statData;
		}

		/// <summary>
		/// Bonus from fusing the card with the deck cards currently placed in the infocard fuse
		/// panel. The experience after fusing is turned into a fuse level, and values at that level
		/// are compared with the current ones. Only Damage produces a number. HPAura only sets a
		/// postfix, and every other stat keeps a default Value.
		/// </summary>
		public static StatData GetStatFuseBonus(CardStat stat, ICardInstance card)
		{
			NewInfocard newInfocard = Ui.Get<WindowController>().NewInfocard;
			StatData statData = new StatData();
			statData.ModifierType = GetCurrentModType(stat);
			float resultFuseExp = CardInstanceHelper.GetResultFuseExp(card, Core.PlayerProfile.Level, newInfocard.FusePanel.GetDeckCards(), true);
			int fuseLevel = ConstantData.GetFuseLevel(resultFuseExp);
			switch (stat)
			{
			case CardStat.Damage:
				statData.Format = "{0:.#}";
				statData.AddValue = GetMaxDPSFuseDiff(card, fuseLevel);
				if (_customStatFuseCalculation.ContainsKey(card.CardType.Id))
				{
					float? num = _customStatFuseCalculation[card.CardType.Id](card, CardStat.Damage, fuseLevel);
					if (num.HasValue)
					{
						statData.Value = num.Value;
						break;
					}
				}
				if (card.Kind == CardInstanceKind.Creep)
				{
					statData.Value = GetModDiffFuse(ModifierTypes.MaxPlayerDamage, fuseLevel, card);
				}
				else
				{
					// The fire rate multiplier comes from the card's current modifiers, so only
					// the damage per hit changes with the fuse level.
					statData.Value = GetModDiffFuse(ModifierTypes.Damage, fuseLevel, card) * ((card.Kind == CardInstanceKind.Tower) ? GetModValue(ModifierTypes.FireRate, card, null) : 1f);
				}
				break;
			case CardStat.HPAura:
				statData.Postfix = "%";
				break;
			}
			return statData;
		}

		/// <summary>
		/// Difference between the stat at the origin rarity and at the next rarity. For example,
		/// max uses of 3 at rarity 2 and 5 at rarity 3 give 2. An originRarity of 0 or less means
		/// the card's own rarity. AddValue is set only when both rarities have one. Formatting is
		/// taken from the higher rarity.
		/// </summary>
		public static StatData GetStatEvolveBonus(CardStat stat, ICardInstance cardInstance, int originRarity = -1)
		{
			StatData statData = new StatData();
			originRarity = ((originRarity > 0) ? originRarity : ((int)cardInstance.Upgrades.Rarity));
			StatData statData2;
			StatData statData3;
			if (stat == CardStat.EffectPower)
			{
				statData2 = GetEvolveEffectivenessValue(cardInstance, originRarity);
				statData3 = GetEvolveEffectivenessValue(cardInstance, originRarity + 1);
			}
			else
			{
				statData2 = GetStatValue(cardInstance, null, stat, originRarity);
				statData3 = GetStatValue(cardInstance, null, stat, originRarity + 1);
			}
			statData.Value = statData3.Value - statData2.Value;
			statData.AddValue = ((!statData3.AddValue.HasValue || !statData2.AddValue.HasValue) ? null : new float?(statData3.AddValue.Value - statData2.AddValue.Value));
			statData.Format = statData3.Format;
			statData.ModifierType = statData3.ModifierType;
			statData.Postfix = statData3.Postfix;
			statData.Prefix = statData3.Prefix;
			return statData;
		}

		/// <summary>
		/// Builds modifiers for the card at the given rarity (the card's own rarity when 0 or
		/// less), keeping its fuse level and runes, then hands off to the overload below.
		/// </summary>
		public static StatData GetEvolveEffectivenessValue(ICardInstance cardInstance, int rarity = -1)
		{
			EntityModifiers mods = EntityBuilder.BuildEntityModifiers(cardInstance.CardType.Id, cardInstance.Upgrades.FuseLevel, (rarity > 0) ? rarity : ((int)cardInstance.Upgrades.Rarity), cardInstance.CardType.BaseFoilLevel, cardInstance.Upgrades.ActiveRunes);
			return GetEvolveEffectivenessValue(cardInstance.CardType, mods);
		}

		/// <summary>
		/// Multiplies the value of the first dependent modifier in the entity's ability settings by
		/// the entity's effectiveness coefficient. For example, 20 × 1.5 gives 30 "%". It returns
		/// an empty StatData when there is no ability component, no dependent modifier list, or a
		/// null first entry.
		/// </summary>
		public static StatData GetEvolveEffectivenessValue(CardType cardType, EntityModifiers mods)
		{
			float effectivenessCoef = mods.EffectivenessCoef;
			EntitySettings entitySettings = SettingsStorage.GetEntitySettings(cardType.Id);
			IWithAbilitySettings withAbilitySettings = (IWithAbilitySettings)entitySettings.Components.FirstOrDefault((EntityComponentSettings s) => s is IWithAbilitySettings);
			if (withAbilitySettings == null)
			{
				return new StatData();
			}
			if (withAbilitySettings.AbilitySettings.DependentModifiers == null)
			{
				return new StatData();
			}
			ModifierSettings modifierSettings = withAbilitySettings.AbilitySettings.DependentModifiers.FirstOrDefault();
			if (modifierSettings == null)
			{
				return new StatData();
			}
			float num = GetModValue(modifierSettings.ModType, withAbilitySettings.AbilitySettings.DependentModifiers) * effectivenessCoef;
			return new StatData
			{
				Value = num,
				Postfix = "%"
			};
		}

		/// <summary>
		/// Value the given runes add to the card, measured by comparing the card's current runes
		/// against its current runes minus every rune that matches one given, by type id and
		/// rarity. Null entries are dropped first.
		/// </summary>
		public static StatData GetStatWithoutRuneBonus(CardStat stat, ICardInstance card, IEnumerable<ICardInstance> runes)
		{
			runes = runes.Where((ICardInstance c) => c != null).ToArray();
			StatData statData = new StatData();
			statData.ModifierType = GetCurrentModType(stat);
			switch (stat)
			{
			case CardStat.Damage:
			{
				ActiveRune[] array = (from c in runes.Where((ICardInstance c) => c != null)
					select new ActiveRune
					{
						CardTypeId = c.CardType.Id,
						Rarity = c.Upgrades.Rarity
					}).ToArray();
				statData.Format = "{0:.#}";
				// The DOT part compares no runes against the given runes, not the card's runes
				// minus them.
				statData.AddValue = GetMaxDPSRunesDiff(card, array);
				if (_customStatWithoutRuneCalculation.ContainsKey(card.CardType.Id))
				{
					float? num = _customStatWithoutRuneCalculation[card.CardType.Id](card, CardStat.Damage, runes);
					if (num.HasValue)
					{
						statData.Value = num.Value;
						break;
					}
				}
				if (card.Kind == CardInstanceKind.Creep)
				{
					statData.Value = GetModDiffRunes(card, ModifierTypes.MaxPlayerDamage, new ActiveRune[0], runes);
				}
				else
				{
					statData.Value = GetModDiffRunes(card, ModifierTypes.Damage, new ActiveRune[0], runes) * ((card.Kind == CardInstanceKind.Tower) ? GetModValue(ModifierTypes.FireRate, card, null) : 1f);
				}
				statData.Format = "{0:.#}";
				break;
			}
			case CardStat.HPAura:
				break;
			case CardStat.Range:
				statData.Value = Mathf.Round(GetModDiffRunes(card, GetCurrentModType(stat), new ActiveRune[0], runes) / 75f * 10f) / 10f;
				break;
			case CardStat.Chance:
			{
				EntityModifiers entityModifiers = EntityBuilder.BuildEntityModifiers(card);
				ModifierTypes modType = GetCurrentModType(stat);
				// Cards with a penetration chance show the change in that modifier directly. Other
				// cards scale the base hit chance by the change in the hit chance bonus, read as a
				// percentage. For example, chance 40 and a diff of 10 give 4.
				if (entityModifiers.GetValue(ModifierTypes.PenetrationChance) > 0f)
				{
					modType = ModifierTypes.PenetrationChance;
					statData.Value = GetModDiffRunes(card, modType, new ActiveRune[0], runes);
				}
				else
				{
					statData.Value = (float)GetToHitChance(card.CardType, entityModifiers) * (GetModDiffRunes(card, modType, new ActiveRune[0], runes) / 100f);
				}
				statData.Postfix = "%";
				break;
			}
			case CardStat.EffectPower:
				statData.Value = GetModDiffRunes(card, GetCurrentModType(stat), new ActiveRune[0], runes);
				statData.Postfix = "%";
				break;
			default:
				statData.Value = GetModDiffRunes(card, GetCurrentModType(stat), new ActiveRune[0], runes);
				break;
			}
			return statData;
		}

		/// <summary>
		/// Value gained by adding the given runes. The compared rune set is these runes plus every
		/// current active rune of the runes panel's category, with matching runes kept as well
		/// (withSameRunes). Stats with an empty case, such as HPAura, Resistance and Accuracy, keep
		/// a default Value.
		/// </summary>
		public static StatData GetStatRuneBonus(CardStat stat, ICardInstance card, IEnumerable<ICardInstance> runes)
		{
			// Filtered once into an array, so the later lookups and the custom formula all see the
			// same non-null rune list.
			IEnumerable<ICardInstance> enumerable = runes.Where((ICardInstance c) => c != null).ToArray();
			ActiveRune[] array = (from c in enumerable.Where((ICardInstance c) => c != null)
				select new ActiveRune
				{
					CardTypeId = c.CardType.Id,
					Rarity = c.Upgrades.Rarity
				}).ToArray();
			StatData statData = new StatData();
			statData.ModifierType = GetCurrentModType(stat);
			switch (stat)
			{
			case CardStat.Damage:
				statData.Format = "{0:.#}";
				statData.AddValue = GetMaxDPSRunesDiff(card, array);
				if (_customStatRuneCalculation.ContainsKey(card.CardType.Id))
				{
					float? num = _customStatRuneCalculation[card.CardType.Id](card, CardStat.Damage, array, enumerable);
					if (num.HasValue)
					{
						statData.Value = num.Value;
						break;
					}
				}
				if (card.Kind == CardInstanceKind.Creep)
				{
					statData.Value = GetModDiffRunes(card, ModifierTypes.MaxPlayerDamage, array, enumerable, true);
				}
				else
				{
					statData.Value = GetModDiffRunes(card, ModifierTypes.Damage, array, enumerable, true) * ((card.Kind == CardInstanceKind.Tower) ? GetModValue(ModifierTypes.FireRate, card, null) : 1f);
				}
				break;
			case CardStat.HPAura:
				break;
			case CardStat.ResistanceAura:
				break;
			case CardStat.Resistance:
				break;
			case CardStat.MaxUpgrades:
				statData.Value = GetModDiffRunes(card, ModifierTypes.MaxUpgradeLevel, array, enumerable, true);
				break;
			case CardStat.EffectPower:
				statData.Value = GetModDiffRunes(card, ModifierTypes.Effectiveness, array, enumerable, true);
				statData.Postfix = "%";
				break;
			case CardStat.Accuracy:
				break;
			case CardStat.Range:
				statData.Value = Mathf.Round(GetModDiffRunes(card, GetCurrentModType(stat), array, enumerable, true) / 75f * 10f) / 10f;
				break;
			case CardStat.MagicDuration:
				statData.Value = GetModDiffRunes(card, GetCurrentModType(stat), array, enumerable, true);
				break;
			case CardStat.Chance:
			{
				EntityModifiers entityModifiers = EntityBuilder.BuildEntityModifiers(card);
				ModifierTypes modifierTypes = GetCurrentModType(stat);
				if (entityModifiers.GetValue(ModifierTypes.PenetrationChance) > 0f)
				{
					modifierTypes = ModifierTypes.PenetrationChance;
					statData.Value = GetModDiffRunes(card, modifierTypes, array, enumerable, true);
				}
				else
				{
					// Same as in GetStatWithoutRuneBonus: hit chance × change in the bonus / 100.
					statData.Value = (float)GetToHitChance(card.CardType, entityModifiers) * GetModDiffRunes(card, modifierTypes, array, enumerable, true) / 100f;
				}
				statData.Postfix = "%";
				break;
			}
			default:
				statData.Value = GetModDiffRunes(card, GetCurrentModType(stat), array, enumerable, true);
				break;
			}
			return statData;
		}

		/// <summary>
		/// Maps a displayed stat to the modifier type that holds its value. Stats with no mapping
		/// get None, which HasBaseModTypeForStat treats as "no base modifier".
		/// </summary>
		public static ModifierTypes GetCurrentModType(CardStat stat)
		{
			switch (stat)
			{
			case CardStat.Damage:
				return ModifierTypes.Damage;
			case CardStat.FireRate:
				return ModifierTypes.FireRate;
			case CardStat.Range:
				return ModifierTypes.Range;
			case CardStat.MaxHP:
				return ModifierTypes.MaxHP;
			case CardStat.MoveSpeed:
				return ModifierTypes.MoveSpeed;
			case CardStat.Level:
				return ModifierTypes.FuseLevel;
			case CardStat.MaxUpgrades:
				return ModifierTypes.MaxUpgradeLevel;
			case CardStat.EffectPower:
				return ModifierTypes.Effectiveness;
			case CardStat.EffectDuration:
				return ModifierTypes.Duration;
			case CardStat.MagicDuration:
				return ModifierTypes.LiveTime;
			case CardStat.Cooldown:
				return ModifierTypes.UseCooldown;
			case CardStat.Price:
				return ModifierTypes.UsePrice;
			case CardStat.Chance:
				return ModifierTypes.ToHitChanceBonus;
			case CardStat.FireRatePercentBonus:
				return ModifierTypes.FireRatePercentBonus;
			case CardStat.DamagePercentBonus:
				return ModifierTypes.DamagePercentBonus;
			case CardStat.RangePercentBonus:
				return ModifierTypes.RangePercentBonus;
			default:
				return ModifierTypes.None;
			}
		}

		/// <summary>
		/// Percent bonus that the card's upgrade component gives to this stat. It applies only when
		/// at least one rune has the ForUpgrade category flag. MaxUpgrades always gives 0. The
		/// first upgrade modifier of the stat's percent-bonus type wins, and 0 is returned when
		/// there is none.
		/// </summary>
		public static float GetUpgradeBonus(ICardInstance card, CardStat stat, IEnumerable<ICardInstance> runes)
		{
			if (stat == CardStat.MaxUpgrades)
			{
				return 0f;
			}
			bool flag = false;
			foreach (ICardInstance rune in runes)
			{
				if ((rune.CardType.Category & UseCategories.ForUpgrade) == UseCategories.ForUpgrade)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				return 0f;
			}
			EntitySettings entitySettings = ((EntityCardType)card.CardType).EntitySettings;
			UpgradeComponentSettings upgradeComponentSettings = entitySettings.Components.FirstOrDefault((EntityComponentSettings settings) => settings is UpgradeComponentSettings) as UpgradeComponentSettings;
			if (upgradeComponentSettings == null)
			{
				return 0f;
			}
			foreach (ModifierSettings modifier in upgradeComponentSettings.Modifiers)
			{
				if (modifier.ModType == GetModTypePercentBonus(stat))
				{
					return modifier.Value;
				}
			}
			return 0f;
		}

		/// <summary>
		/// Maps a stat to its percentage-bonus modifier type. Chance and Price map to the same
		/// types as in GetCurrentModType.
		/// </summary>
		public static ModifierTypes GetModTypePercentBonus(CardStat stat)
		{
			switch (stat)
			{
			case CardStat.Damage:
				return ModifierTypes.DamagePercentBonus;
			case CardStat.FireRate:
				return ModifierTypes.FireRatePercentBonus;
			case CardStat.Range:
				return ModifierTypes.RangePercentBonus;
			case CardStat.MaxHP:
				return ModifierTypes.MaxHPPercentBonus;
			case CardStat.MoveSpeed:
				return ModifierTypes.MoveSpeedPercentBonus;
			case CardStat.EffectDuration:
				return ModifierTypes.DurationPercentBonus;
			case CardStat.MagicDuration:
				return ModifierTypes.LiveTimeBonusPercent;
			case CardStat.Chance:
				return ModifierTypes.ToHitChanceBonus;
			case CardStat.Cooldown:
				return ModifierTypes.UseCooldownDecreasePercent;
			case CardStat.Price:
				return ModifierTypes.UsePrice;
			default:
				return ModifierTypes.None;
			}
		}

		/// <summary>
		/// Short number text. Values from 10 up to below 1000 have no decimals, for example 123.4
		/// gives "123". Values below 10, negatives included, keep one optional decimal, for example
		/// 5.2 gives "5.2". Larger values become thousands with a "k", for example 12345 gives
		/// "12.3k". At 10,000k and above they are rounded to whole thousands.
		/// </summary>
		public static string GetRoundedValue(float value)
		{
			if (value < 1000f && value >= 10f)
			{
				return $"{value:#}";
			}
			if (value < 10f)
			{
				return $"{value:0.#}";
			}
			value /= 1000f;
			value = ((!(value < 10000f)) ? Mathf.Round(value) : (Mathf.Round(value * 10f) / 10f));
			return $"{value:0.#}k";
		}

		/// <summary>
		/// Compares the card's current setup with one where only the fuse level and rune set change
		/// (rarity and foil level stay the same), then picks the diff entry for the modifier. The
		/// absolute difference is returned, so a loss shows as a positive number. A modifier
		/// missing from the diff gives 0. For example, 10 and 14 give 4.
		/// </summary>
		private static float GetModDiff(ModifierTypes modifier, int newFuse, ActiveRune[] newRunes, ICardInstance card)
		{
			Tuple<ModifierTypes, float, float>[] cardDiff = EntityBuilder.GetCardDiff(card.CardType.Id, card.Upgrades.FuseLevel, (int)card.Upgrades.Rarity, card.CardType.BaseFoilLevel, card.Upgrades.ActiveRunes, newFuse, (int)card.Upgrades.Rarity, card.CardType.BaseFoilLevel, newRunes);
			Tuple<ModifierTypes, float, float> tuple = cardDiff.FirstOrDefault((Tuple<ModifierTypes, float, float> diff) => diff.Item1 == modifier);
			if (tuple == null)
			{
				return 0f;
			}
			return Mathf.Abs(tuple.Item3 - tuple.Item2);
		}

		/// <summary>
		/// Keeps the card's current runes, so only the fuse level differs.
		/// </summary>
		private static float GetModDiffFuse(ModifierTypes modifier, int newFuse, ICardInstance card)
		{
			return GetModDiff(modifier, newFuse, card.Upgrades.ActiveRunes, card);
		}

		/// <summary>
		/// Builds the new rune set from the given runes, then adds each non-null active rune of the
		/// card whose category the runes panel accepts. A rune that matches one in allRunes by type
		/// id and rarity is left out unless withSameRunes is set. The result is compared with the
		/// current setup at the current fuse level.
		/// </summary>
		private static float GetModDiffRunes(ICardInstance targetCard, ModifierTypes modifier, ActiveRune[] runes, IEnumerable<ICardInstance> allRunes, bool withSameRunes = false)
		{
			NewInfocard newInfocard = Ui.Get<WindowController>().NewInfocard;
			List<ActiveRune> list = new List<ActiveRune>();
			list.AddRange(runes);
			ICardInstance[] array = ((allRunes as ICardInstance[]) ?? allRunes.ToArray());
			foreach (ActiveRune item in from rune in targetCard.Upgrades.ActiveRunes
				where rune != null
				select rune)
			{
				if (!newInfocard.RunesPanel.IsRuneForThisCategory(SettingsStorage.GetCardType(item.CardTypeId).Category))
				{
					continue;
				}
				bool flag = array.Any((ICardInstance instance) => instance.CardType.Id == item.CardTypeId && instance.Upgrades.Rarity == item.Rarity);
				if (!flag || withSameRunes)
				{
					list.Add(item);
				}
			}
			return GetModDiff(modifier, targetCard.Upgrades.FuseLevel, list.ToArray(), targetCard);
		}

		/// <summary>
		/// Sums the modifier values that each rune gives at its own rarity, counting only runes
		/// whose category the runes panel accepts. Every element must have a RuneCardType, or the
		/// cast throws. For MaxUpgradeLevel, Effectiveness and ToHitChanceBonus the sum is returned
		/// as is. Otherwise it is a percentage of the base value, for example base 200 with a sum
		/// of 15 gives 30.
		/// </summary>
		public static float GetModValueForRune(ICardInstance cardInstance, ModifierTypes modifier, CardStat stat, IEnumerable<ICardInstance> runes)
		{
			float num = 0f;
			float num2 = ((modifier == ModifierTypes.DamagePercentBonus) ? GetModValue(ModifierTypes.Damage, cardInstance, null) : GetStatValue(cardInstance, null, stat).Value);
			foreach (ICardInstance rune in runes)
			{
				RuneCardType runeCardType = (RuneCardType)rune.CardType;
				if (!Ui.Get<WindowController>().NewInfocard.RunesPanel.IsRuneForThisCategory(runeCardType.Category))
				{
					continue;
				}
				EntitySettings entitySettings = runeCardType.EntitySettings;
				IEnumerable<ModifierSettings> modifiersForRarity = entitySettings.GetModifiersForRarity((int)rune.Upgrades.Rarity);
				foreach (ModifierSettings item in modifiersForRarity)
				{
					if (item.ModType == modifier)
					{
						num += item.Value;
					}
				}
			}
			if (modifier == ModifierTypes.MaxUpgradeLevel || modifier == ModifierTypes.Effectiveness || modifier == ModifierTypes.ToHitChanceBonus)
			{
				return num;
			}
			return num2 * num / 100f;
		}

		/// <summary>
		/// Builds the card's current modifiers when none are given, then reads the value through
		/// the overload below.
		/// </summary>
		private static float GetModValue(ModifierTypes type, ICardInstance cardInstance, EntityModifiers modifiers)
		{
			if (modifiers == null)
			{
				modifiers = EntityBuilder.BuildEntityModifiers(cardInstance);
			}
			return GetModValue(type, modifiers, cardInstance.CardType);
		}

		/// <summary>
		/// First non-null setting of the type in a raw modifier list. A null list or no match gives
		/// 0.
		/// </summary>
		private static float GetModValue(ModifierTypes type, IEnumerable<ModifierSettings> modifiers)
		{
			if (modifiers == null)
			{
				return 0f;
			}
			ModifierSettings modifierSettings = modifiers.FirstOrDefault((ModifierSettings s) => s != null && s.ModType == type);
			return (modifierSettings != null) ? ((float)modifierSettings.Value) : 0f;
		}

		/// <summary>
		/// Reads built modifiers when present. Without them it falls back to the first base
		/// modifier of that type in the entity settings, which needs an EntityCardType. No match or
		/// no modifier list gives 0.
		/// </summary>
		private static float GetModValue(ModifierTypes type, EntityModifiers mods, CardType cardType)
		{
			if (mods != null)
			{
				return mods.GetValue(type);
			}
			EntityCardType entityCardType = (EntityCardType)cardType;
			EntitySettings entitySettings = entityCardType.EntitySettings;
			if (entitySettings.Modifiers == null)
			{
				return 0f;
			}
			ModifierSettings modifierSettings = entitySettings.Modifiers.FirstOrDefault((ModifierSettings s) => s.ModType == type);
			return (modifierSettings != null) ? ((float)modifierSettings.Value) : 0f;
		}

		/// <summary>
		/// A positive penetration chance from the modifiers takes priority. Otherwise the first
		/// ability with a ToHitChance supplies the base chance. A later one replaces it only when
		/// its component filter contains the Creep flag. No such ability gives 0.
		/// </summary>
		private static float GetToHitChance(CardType cardType, EntityModifiers mods)
		{
			EntityCardType entityCardType = (EntityCardType)cardType;
			EntitySettings entitySettings = entityCardType.EntitySettings;
			float num = 0f;
			num = mods.PenetrationChance;
			if (num > 0f)
			{
				return num;
			}
			foreach (EntityComponentSettings component in entitySettings.Components)
			{
				IWithAbilitySettings withAbilitySettings = component as IWithAbilitySettings;
				if (withAbilitySettings == null || withAbilitySettings.AbilitySettings == null)
				{
					continue;
				}
				if (withAbilitySettings.AbilitySettings.ToHitChance != null)
				{
					if (num <= 0f)
					{
						num = withAbilitySettings.AbilitySettings.ToHitChance.BaseChance;
						continue;
					}
					IWithFilterSettings withFilterSettings = component as IWithFilterSettings;
					if (withFilterSettings != null && (withFilterSettings.FilterSettings.ContainsFlags & EntityFlags.Creep) == EntityFlags.Creep)
					{
						num = withAbilitySettings.AbilitySettings.ToHitChance.BaseChance;
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Total damage-over-time for the card at an explicit rarity, fuse level and rune set, so
		/// callers can compare two setups. It is null for non-entity cards, for entities without
		/// the HasDOT flag, and when no ability settings exist. Damage comes from the ability, or
		/// else from an OnTargetHitDamager component. With neither, an error is logged and damage
		/// stays 0.
		/// </summary>
		public static float? GetMaxDPS(ICardInstance card, int rarity, int fuseLevel, ActiveRune[] runes)
		{
			EntityCardType entityCardType = card.CardType as EntityCardType;
			if (entityCardType == null)
			{
				return null;
			}
			EntitySettings entitySettings = entityCardType.EntitySettings;
			if ((entitySettings.Flags & EntityFlags.HasDOT) != EntityFlags.HasDOT)
			{
				return null;
			}
			EntityModifiers mods = EntityBuilder.BuildEntityModifiers(entityCardType.Id, fuseLevel, rarity, entityCardType.BaseFoilLevel, runes);
			IWithAbilitySettings withAbilitySettings = (IWithAbilitySettings)entitySettings.Components.FirstOrDefault((EntityComponentSettings s) => s is IWithAbilitySettings);
			if (withAbilitySettings == null || withAbilitySettings.AbilitySettings == null)
			{
				Log.Warning(LogChannels.Core, "Entity {0} has flag EntityFlags.HasDOT, but don't have an ability settings.", entitySettings.Key);
				return null;
			}
			float num = 0f;
			if (withAbilitySettings.AbilitySettings.Damage != null)
			{
				num = withAbilitySettings.AbilitySettings.Damage.GetValue(mods);
			}
			else
			{
				OnTargetHitDamagerSettings onTargetHitDamagerSettings = (OnTargetHitDamagerSettings)entitySettings.Components.FirstOrDefault((EntityComponentSettings s) => s is OnTargetHitDamagerSettings);
				if (onTargetHitDamagerSettings == null)
				{
					Log.Error(LogChannels.Core, "Entity {0} doesn't have damage in ability settings and doesn't have OnTargetHitDamagerSettings", entitySettings.Key);
				}
				else
				{
					num = onTargetHitDamagerSettings.Damage.GetValue(mods);
				}
			}
			// AOE entities: damage × (fire rate × live time − 1). For example, 5 × (2 × 3 − 1) =
			// 25.
			if ((entitySettings.Flags & EntityFlags.AOE) == EntityFlags.AOE)
			{
				return num * (mods.FireRate * mods.LiveTime - 1f);
			}
			// Other DOT entities: damage × duration × ticks per second. For example, 5 × 4 × 2 =
			// 40.
			if ((entitySettings.Flags & EntityFlags.HasDOT) == EntityFlags.HasDOT)
			{
				return num * withAbilitySettings.AbilitySettings.Duration.GetValue(mods) * withAbilitySettings.AbilitySettings.TicksPerSecond;
			}
			return num * withAbilitySettings.AbilitySettings.Duration.GetValue(mods) * withAbilitySettings.AbilitySettings.TicksPerSecond * ((card.Kind == CardInstanceKind.Tower) ? GetModValue(ModifierTypes.FireRate, card, null) : 1f);
		}

		/// <summary>
		/// Same total as the overload above, but from modifiers the caller has already built. It is
		/// used for the base stat value.
		/// </summary>
		public static float? GetMaxDPS(CardType cardType, EntityModifiers mods)
		{
			EntityCardType entityCardType = cardType as EntityCardType;
			if (entityCardType == null)
			{
				return null;
			}
			EntitySettings entitySettings = entityCardType.EntitySettings;
			if ((entitySettings.Flags & EntityFlags.HasDOT) != EntityFlags.HasDOT)
			{
				return null;
			}
			IWithAbilitySettings withAbilitySettings = (IWithAbilitySettings)entitySettings.Components.FirstOrDefault((EntityComponentSettings s) => s is IWithAbilitySettings);
			if (withAbilitySettings == null)
			{
				Log.Warning(LogChannels.Core, "Entity {0} has flag EntityFlags.HasDOT, but don't have an ability settings.", entitySettings.Key);
				return null;
			}
			float num = 0f;
			if (withAbilitySettings.AbilitySettings.Damage != null)
			{
				num = withAbilitySettings.AbilitySettings.Damage.GetValue(mods);
			}
			else
			{
				OnTargetHitDamagerSettings onTargetHitDamagerSettings = (OnTargetHitDamagerSettings)entitySettings.Components.FirstOrDefault((EntityComponentSettings s) => s is OnTargetHitDamagerSettings);
				if (onTargetHitDamagerSettings == null)
				{
					Log.Error(LogChannels.Core, "Entity {0} doesn't have damage in ability settings and doesn't have OnTargetHitDamagerSettings", entitySettings.Key);
				}
				else
				{
					num = onTargetHitDamagerSettings.Damage.GetValue(mods);
				}
			}
			if ((entitySettings.Flags & EntityFlags.AOE) == EntityFlags.AOE)
			{
				return num * (mods.FireRate * mods.LiveTime - 1f);
			}
			if ((entitySettings.Flags & EntityFlags.HasDOT) == EntityFlags.HasDOT)
			{
				float value = withAbilitySettings.AbilitySettings.Duration.GetValue(mods);
				float ticksPerSecond = withAbilitySettings.AbilitySettings.TicksPerSecond;
				float num2 = num * value * ticksPerSecond;
				return num2;
			}
			return num * withAbilitySettings.AbilitySettings.Duration.GetValue(mods) * withAbilitySettings.AbilitySettings.TicksPerSecond * ((cardType is TowerCardType) ? mods.FireRate : 1f);
		}

		/// <summary>
		/// Change in DOT total when only the fuse level moves to the given level. It is null when
		/// either side is null, that is when the card has no DOT.
		/// </summary>
		private static float? GetMaxDPSFuseDiff(ICardInstance card, int fuseLevel)
		{
			float? maxDPS = GetMaxDPS(card, (int)card.Upgrades.Rarity, card.Upgrades.FuseLevel, card.Upgrades.ActiveRunes);
			float? maxDPS2 = GetMaxDPS(card, (int)card.Upgrades.Rarity, fuseLevel, card.Upgrades.ActiveRunes);
			if (!maxDPS.HasValue || !maxDPS2.HasValue)
			{
				return null;
			}
			return (maxDPS2 - maxDPS) ?? null;
		}

		/// <summary>
		/// Change in DOT total between the card with no runes and the card with exactly the given
		/// runes, both at the current rarity and fuse level.
		/// </summary>
		private static float? GetMaxDPSRunesDiff(ICardInstance card, ActiveRune[] runes)
		{
			float? maxDPS = GetMaxDPS(card, (int)card.Upgrades.Rarity, card.Upgrades.FuseLevel, new ActiveRune[0]);
			float? maxDPS2 = GetMaxDPS(card, (int)card.Upgrades.Rarity, card.Upgrades.FuseLevel, runes);
			if (!maxDPS.HasValue || !maxDPS2.HasValue)
			{
				return null;
			}
			return (maxDPS2 - maxDPS) ?? null;
		}

		/// <summary>
		/// True when the runes raise the stat's own modifier, give an upgrade percent bonus, or
		/// raise the stat's percent-bonus modifier.
		/// </summary>
		public static bool HasRuneInCardValue(ICardInstance cardInstance, CardStat stat, IEnumerable<ICardInstance> runes)
		{
			return GetModValueForRune(cardInstance, GetCurrentModType(stat), stat, runes) > 0f || GetUpgradeBonus(cardInstance, stat, runes) > 0f || GetModValueForRune(cardInstance, GetModTypePercentBonus(stat), stat, runes) > 0f;
		}

		/// <summary>
		/// Creates temporary card instances for each non-null active rune, at its recorded rarity,
		/// so the rune-based methods above can take them.
		/// </summary>
		public static ICardInstance[] GetRuneInstancesFromCard(ICardInstance cardInstance)
		{
			return (from rune in cardInstance.Upgrades.ActiveRunes
				where rune != null
				select rune).Select((ActiveRune rune) => CardInstanceHelper.InstantiateCardWithRarity(rune.CardTypeId, (int)rune.Rarity, CurrencyAction.Temporary)).ToArray();
		}

		/// <summary>
		/// False for an empty rune list. Otherwise the runes must either add value or remove value
		/// when taken away. Availability is checked with the first rune's type and rarity only.
		/// </summary>
		public static bool HasRuneValue(this ICardInstance cardInstance, CardStat stat, IEnumerable<ICardInstance> runes)
		{
			ICardInstance[] array = runes as ICardInstance[] ?? runes.ToArray();
			if (array.Length == 0)
			{
				return false;
			}
			return (GetStatRuneBonus(stat, cardInstance, array).Value > 0f || GetStatWithoutRuneBonus(stat, cardInstance, array).Value > 0f) && InfocardHelpers.IsRuneAvailable(array[0].CardType as RuneCardType, (int)array[0].Upgrades.Rarity, cardInstance);
		}
	}
}
