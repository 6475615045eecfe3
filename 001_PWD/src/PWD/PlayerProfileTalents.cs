/*
 * Manages crafted talents: the list of installed talents, one crafting slot, and the count of
 * unlocked slots. Crystals are spent to craft and boost talents and are regained by destroying
 * them, all through the shared resources object. A craft is started by StartCraft and completed by
 * InternalUpdate, either when its end time passes or at once when boosted. It is then moved into
 * the list by InsertTalent or thrown away by DestroyTalent. Talent bonuses are summed by
 * GetTotalBonus and feed the destroy-crystal chance and session entry HP.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
	public class PlayerProfileTalents
	{
		private PlayerProfileTalentsData _talentsData;
		private PlayerProfile _profile;
		private IPlayerProfileRandom _random;
		private IPlayerProfileResources _resources;

		/// <summary>
		/// Crystal level used as the currency for boosting talents; cheat grants to a given level
		/// are clamped to it.
		/// </summary>
		private const int DUST_LEVEL = 4;

		public PlayerProfileTalents(PlayerProfileTalentsData data, PlayerProfile profile, IPlayerProfileRandom random, IPlayerProfileResources resources)
		{
			_talentsData = data;
			_profile = profile;
			_random = random;
			_resources = resources;
		}

		public void SetUnlockedSlotCount(int count)
		{
			_talentsData.UnlockedSlotCount = count;
		}

		public int GetUnlockedSlotCount()
		{
			return _talentsData.UnlockedSlotCount;
		}

		public List<PlayerTalent> GetActiveTalents(TalentType type)
		{
			return _talentsData.TalentList.Where(talent => talent.Type == type).ToList();
		}

		/// <summary>
		/// With onShip true it removes an installed talent. Otherwise it discards a finished craft.
		/// The talent argument supplies the level used for the refund. The refund is 1 crystal of
		/// level talent.Level + 1, or 2 when a random roll falls below the TalentDestroyCrystals
		/// bonus as a fraction, for example a bonus of 25 gives a 0.25 chance.
		/// </summary>
		public bool DestroyTalent(PlayerTalent talent, bool onShip)
		{
			if (talent == null)
			{
				Log.Error(LogChannels.Profile, "Cannot destroy talent, talent is null.");
				return false;
			}

			var destroyedTaletn = false;
			if (onShip)
			{
				if (_talentsData.TalentList.Contains(talent))
				{
					_talentsData.TalentList.Remove(talent);
					destroyedTaletn = true;
				}
			}
			else if (_talentsData.CraftingState != null &&
					 _talentsData.CraftingState.CraftComplete)
			{
				_talentsData.CraftingState = null;
				destroyedTaletn = true;
			}
			else
			{
				Log.Error(LogChannels.Profile, "Cannot destroy talent, CraftingState not null or talent not completed.");
			}

			if (destroyedTaletn)
			{
				var res = 1;
				var GetTalentDestroyCrystalChance = GetTotalBonus(PlayerTalentBonus.TalentDestroyCrystals) / 100d;
				var rand = _random.Random.NextDouble();
				Log.Info(LogChannels.Profile, "Rolling for bonus talent destory crystals {0} of {1}", rand, GetTalentDestroyCrystalChance);
				if(rand < GetTalentDestroyCrystalChance)
				{
					res = 2;
				}

				_resources.UpdateResource(PlayerResource.CreateCrystals(res, talent.Level + 1), CurrencyAction.DestroyTalent);
				_profile.SaveLocalDeferred();
			}

			return destroyedTaletn;
		}

		/// <summary>
		/// A negative level grants the value to each crystal level from 0 to 4, and otherwise the
		/// level is clamped to DUST_LEVEL.
		/// </summary>
		public void CheatAddCrystals(int value, int level = -1)
		{
			if (level < 0)
			{
				for (int i = 0; i < 5; ++i)
				{
					_resources.UpdateResource(PlayerResource.CreateCrystals(value, i), CurrencyAction.Cheat);
				}
			}
			else
			{
				level = Math.Min(level, DUST_LEVEL);
				_resources.UpdateResource(PlayerResource.CreateCrystals(value, level), CurrencyAction.Cheat);
			}
			if (_profile.ChangeListener != null)
				_profile.ChangeListener.TalentUpdated();

			_profile.SaveLocalDeferred();
		}

		/// <summary>
		/// Costs one DUST_LEVEL crystal and fails when the talent is already boosted. The boost
		/// start time is recorded so InternalUpdate can end the boost after
		/// ConstantData.TalentBoostTime.
		/// </summary>
		public bool BoostTalent(PlayerTalent talent)
		{
			if (talent == null)
			{
				Log.Error(LogChannels.Profile, "Cannot boost talent, talent is null.");
				return false;
			}

			var cost = 1;
			if (!talent.Boost && _resources.GetCrystalCount(DUST_LEVEL) >= cost)
			{
				_resources.UpdateResource(PlayerResource.CreateCrystals(-cost, DUST_LEVEL), CurrencyAction.BoostTalent);
				talent.Boost = true;
				talent.BoostStartTime = _profile.CurrentTime;

				if (_profile.ChangeListener != null)
					_profile.ChangeListener.TalentUpdated();

				_profile.SaveLocalDeferred();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Needs an empty crafting slot and 5 crystals of the requested level. The talent is rolled
		/// when the craft starts, and the crystals are deducted only after the state is stored.
		/// </summary>
		public bool StartCraft(TalentType talentType, int level)
		{
			var cost = 5;
			if (_talentsData.CraftingState == null && _resources.GetCrystalCount(level) >= cost)
			{
				var r = new CraftingTalentState();
				r.CraftingTalent = CreateTalent(talentType, level);

				r.CraftEndTime = _profile.CurrentTime + ConstantData.GetCraftingTime(level);

				r.Boost = false;

				_talentsData.CraftingState = r;
				_resources.UpdateResource(PlayerResource.CreateCrystals(-cost, level), CurrencyAction.CraftTalent);
				_profile.SaveLocalDeferred();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Picks the bonus by casting a value from Next(0, 4) to PlayerTalentBonus, then rolls the
		/// value within the configured range for that bonus and level. If no range is found it logs
		/// and keeps the default Value.
		/// </summary>
		private PlayerTalent CreateTalent(TalentType talentType, int level)
		{
			var r = new PlayerTalent
			{
				Level = level,
				Type = talentType
			};
			var bonusType = _random.Random.Next(0, 4);
			r.Bonus = (PlayerTalentBonus)bonusType;

			int[] range = ConstantData.GetTalentBonusRange(r.Bonus, level);
			if (range != null)
			{
				r.Value = _random.Random.Next(range[0], range[1]);
			}
			else
			{
				Log.Error(LogChannels.Profile, "Nothing was found for {0} in talent bonuses.", r.Bonus.ToString());
			}

			return r;
		}

		/// <summary>
		/// The Premium cost depends on the time left and the talent level, and is computed before
		/// the already-boosted check. A boosted craft is marked complete on the next
		/// InternalUpdate.
		/// </summary>
		public bool BoostCraft()
		{
			var craftState = _talentsData.CraftingState;
			if (craftState == null)
			{
				Log.Error(LogChannels.Profile, "Cannot boost craft, CraftingState is null.");
				return false;
			}

			var remain = craftState.CraftEndTime - _profile.CurrentTime;
			var cost = ConstantData.GetBoostCostForTalentCraft(remain, craftState.CraftingTalent.Level);
			if (!craftState.Boost && _profile.Resources.Premium >= cost)
			{
				_profile.Resources.UpdateResource(ResourceTypes.Premium, -cost, CurrencyAction.BoostCraft);
				craftState.Boost = true;

				_profile.SaveLocalDeferred();
				return true;
			}
			return false;
		}

		public CraftingTalentState GetTalentCraftedState()
		{
			return _talentsData.CraftingState;
		}

		/// <summary>
		/// Only a completed craft can be inserted. It is refused when the talents of that type fill
		/// ConstantData.MaxPlayerTalents, equal the unlocked slot count, or fail CanInsertTalent.
		/// </summary>
		public bool InsertTalent()
		{
			var craftState = _talentsData.CraftingState;
			if (craftState != null && craftState.CraftComplete)
			{
				var activeTalents = GetActiveTalents(craftState.CraftingTalent.Type);
				if (activeTalents.Count == ConstantData.MaxPlayerTalents)
				{
					Log.Error(LogChannels.Profile, "Cannot insert talent, no free slots.");
					return false;
				}

				if(activeTalents.Count == _talentsData.UnlockedSlotCount)
				{
					Log.Error(LogChannels.Profile, "Cannot insert talent, unlock more slots.");
					return false;
				}

				if (!CanInsertTalent(craftState.CraftingTalent))
				{
					Log.Error(LogChannels.Profile, "Cannot insert talent, talent has highest tier and already exist talent with same type {0}.",
								craftState.CraftingTalent.Type);
					return false;
				}

				_talentsData.TalentList.Add(craftState.CraftingTalent);
				_talentsData.CraftingState = null;

				_profile.SaveLocalDeferred();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only level-3 talents are limited: one is refused when an installed talent of the same
		/// type is also level 3 with the same bonus.
		/// </summary>
		public bool CanInsertTalent(PlayerTalent talent)
		{
			var activeTalents = GetActiveTalents(talent.Type);
			return talent.Level != 3 ||
				   activeTalents.All(t => t.Level != 3 || t.Bonus != talent.Bonus);
		}

		/// <summary>
		/// Sums the values of matching talents, and a boosted talent counts at value * 3 / 2, so a
		/// value of 10 contributes 15.
		/// </summary>
		private float GetTotalBonus(PlayerTalentBonus bonus, IEnumerable<PlayerTalent> list)
		{
			float result = 0;
			foreach (var talent in list)
			{
				if (talent.Bonus == bonus)
				{
					var value = talent.Value;
					if (talent.Boost)
					{
						value = value * 3 / 2;
					}
					result += (int)value;
				}
			}
            return result;
        }

        public float GetTotalBonus(PlayerTalentBonus bonus)
		{
			return GetTotalBonus(bonus, _talentsData.TalentList);
		}

		/// <summary>
		/// Completes the craft when it is boosted or its end time has passed, and ends talent
		/// boosts whose duration has run out. The listener is told only if something changed.
		/// </summary>
		public void InternalUpdate(DateTime currentTime)
		{
			var craftState = _talentsData.CraftingState;
			var changed = false;
			if (craftState != null && !craftState.CraftComplete)
			{
				if (craftState.Boost || currentTime >= craftState.CraftEndTime)
				{
					craftState.CraftComplete = true;
					changed = true;
				}
			}

			foreach (var talent in _talentsData.TalentList)
			{
				if (talent.Boost && currentTime >= talent.BoostStartTime + ConstantData.TalentBoostTime)
				{
					talent.Boost = false;
					changed = true;
				}
			}

			if (changed && _profile.ChangeListener != null)
				_profile.ChangeListener.TalentUpdated();
		}

		public void IncreaseSessionEntryHp(int amount)
		{
			_talentsData.AdditionalSessionEntryHp += amount;
		}

		/// <summary>
		/// Scales the base HP by the total bonus as a percentage, truncates, then adds the flat
		/// extra. For example, base 100 with a 20 bonus gives 120 before the extra.
		/// </summary>
		public int SessionEntryHp
		{
			get
			{
				double entryHp = ConstantData.BaseSessionEntryHp * (1 + GetTotalBonus(PlayerTalentBonus.SessionEntryHp) / 100f);
				return (int)entryHp + _talentsData.AdditionalSessionEntryHp;
			}
		}

		public int SessionEntryPrimeCost
		{
			get
			{
				return ConstantData.GetSessionEntryBaseCost(_profile.Level);
			}
		}

		/// <summary>
		/// Each entry is keyed by the talent type name plus its index within that type, for example
		/// a type name followed by 0. It maps to a small dictionary of bonus, level and value
		/// strings.
		/// </summary>
		public Dictionary<string, object> GetTalentsStatistic()
		{
			Dictionary<string, object> res = new Dictionary<string, object>();
			Dictionary<string, string> od = null;

			foreach (TalentType type in Enum.GetValues(typeof(TalentType)))
			{
				var allTalents = _talentsData.TalentList.Where(t => t.Type == type).ToArray();
				for (int i = 0; i < allTalents.Length; i++)
				{
					od = new Dictionary<string, string>();
					od.Add("bonus", allTalents[i].Bonus.ToString());
					od.Add("level", allTalents[i].Level.ToString());
					od.Add("value", allTalents[i].Value.ToString());
					res.Add(type.ToString() + i, od);
				}
			}

			return res;
		}
	}


}
