using System;
using System.Linq;
using UnityEngine;
#if !VSGD_GENERATE
#endif
using JetBrains.Annotations;

namespace PWD
{
	public static partial class ConstantData
	{
		#region FuseLevel

		private static void InitExpForFuseTable()
		{
			_totalExpForFuse = new float[GetMaxFuseLevel() + 20];
			_oldTotalExpForFuse = new float[GetMaxFuseLevel() + 20];
			for (int i = 1; i <= _totalExpForFuse.Length; ++i)
			{
				if (i > 1)
				{
					_oldTotalExpForFuse[i - 1] = _oldTotalExpForFuse[i - 1 - 1] + GetOldMaxExpForFuse(i);
					_totalExpForFuse[i - 1] = _totalExpForFuse[i - 1 - 1] + GetMaxExpForFuse(i);
				}
				else
				{
					_totalExpForFuse[i - 1] = 0;
					_oldTotalExpForFuse[i - 1] = 0;
				}
			}
		}

		public static int GetFuseLevel(float fuseExp, bool old = false)
		{
			if (fuseExp == 0)
				return 1;

			var totalExpForFuse = old ? OldTotalExpForFuse : TotalExpForFuse;
			if (fuseExp == totalExpForFuse[totalExpForFuse.Length - 1])
				return totalExpForFuse.Length;
			else if (fuseExp > totalExpForFuse[totalExpForFuse.Length - 1])
			{
				float maxExp = totalExpForFuse[totalExpForFuse.Length - 1] - totalExpForFuse[totalExpForFuse.Length - 2];
				return totalExpForFuse.Length + (int)((fuseExp - totalExpForFuse[totalExpForFuse.Length - 1]) / maxExp);
			}
			else
			{
				int result = Array.BinarySearch(totalExpForFuse, fuseExp);
				if (result >= 0)
					return result + 1;
				else
				{
					result = ~result;
					if (result == 0)
						throw new ArgumentException("fuse exp " + fuseExp);
					if (result >= totalExpForFuse.Length)
						result = totalExpForFuse.Length;
					return result;
				}
			}
		}

		public static float GetFuseProgress(float currentExp, int profileLevel)
		{
			int fuseLevel = GetFuseLevel(currentExp);
			float minExp = GetTotalExpForFuse(fuseLevel);
			float maxExp = GetTotalExpForFuse(fuseLevel + 1);
			if (fuseLevel == profileLevel && maxExp - currentExp <= 1)
				return 0.999f;
			return (currentExp - minExp) / (maxExp - minExp);
		}

		public static float GetTotalExpForFuse(int targetFuseLevel, bool old = false)
		{
			var totalExpForFuse = old ? OldTotalExpForFuse : TotalExpForFuse;
			float result;
			if (targetFuseLevel > totalExpForFuse.Length)
			{
				result = totalExpForFuse[totalExpForFuse.Length - 1];
				float maxExp = result - totalExpForFuse[totalExpForFuse.Length - 2];
				result += (targetFuseLevel - totalExpForFuse.Length) * maxExp;
			}
			else
				result = totalExpForFuse[targetFuseLevel - 1];
			return result;
		}

		public static float GetMinFuseExpForEvolve(int rarity)
		{
			return GetTotalExpForFuse(GetMinFuseLevelForEvolve(rarity));
		}

		public static float GetTotalExpForCurrentMaxFuse(int profileLevel, int rarity)
		{
			int maxFuseLevel = Math.Min(GetMaxFuseLevel(rarity), profileLevel + 1);
			float result = GetTotalExpForFuse(maxFuseLevel);
			if (maxFuseLevel == profileLevel + 1)
				result -= 0.9f;
			return result;
		}
		public static int GetBoostCostForTalentCraft(TimeSpan timeLeft, int level)
		{
			float baseCost = (float)(GetCraftingTime(level).TotalMinutes / 60);
			float minCost = (float)(timeLeft.TotalMinutes / 60);

			return (int)Math.Ceiling((1f * baseCost) + (4f * minCost));
		}

		private static float GetMaxExpForFuse(int fuseLevel)
		{
			if (fuseLevel > GetMaxFuseLevel(6))
				fuseLevel = GetMaxFuseLevel(6);
			return 65 * (float)Math.Exp(FuseLevelConstExpFactor * (fuseLevel - 1 - 1)) * (1f + 19f * (fuseLevel - 1) / (MaxLevel - 11));
		}

		private static float GetOldMaxExpForFuse(int fuseLevel)
		{
			if (fuseLevel > GetMaxFuseLevel(6))
				fuseLevel = GetMaxFuseLevel(6);
			return 65 * (float)Math.Exp(FuseLevelConstExpFactor * (fuseLevel - 1 - 1)) * (1f + 9f * (fuseLevel - 1) / (MaxLevel - 11));
		}

		public static float GetProbabilityToIncreaseRarityInRPVE(int rarity)
		{
			return ProbablityToIncreaseRarityInRPVE[rarity];
		}

		public static int GetCardCostForBaseRarity(int rarity)
		{
			return CardCost[rarity];
		}

		public static int GetPriceForFuse(int rarity, ICardInstance[] materials)
		{
			ICardInstance[] shards = materials.Where(instance => instance.IsShard).ToArray();
			int priceForShardKoef = PriceForFuse[Math.Min(rarity, 6)];
			int result = priceForShardKoef * (materials.Length - shards.Length);
			foreach (ICardInstance shard in shards)
				result += (int)Math.Ceiling(priceForShardKoef * ((float)shard.ShardsCount / shard.CardType.GetShardsForAssemble((int)shard.Upgrades.Rarity)));
			return result;
		}

		public static int GetMinFuseLevelForEvolve(int rarity)
		{
			return MinEvolveFuseLevelForRarity[Math.Min(rarity, 6)];
		}

		public static int GetMinRarityForFuseLevel(int fuseLevel)
		{
			for (int i = 0; i < MaxFuseLevelForRarity.Length; ++i)
				if (fuseLevel <= MaxFuseLevelForRarity[i])
					return i;
			return 6;
		}


		public static int GetMaxFuseLevel(int rarity = 6)
		{
			return MaxFuseLevelForRarity[rarity];
		}

		public static float GetMaxFuseExp(int rarity = 6)
		{
			return GetTotalExpForFuse(GetMaxFuseLevel(rarity));
		}

		public static int GetMaxFriendCardFuseLevel(int playerLevel)
		{
			return playerLevel;
		}

		#endregion //FuseLevel

		#region ExpLevel

		public static int GetExpByLevel(int level)
		{
			if (level <= 1)
				return 0;
			if (level > MaxLevel)
				level = MaxLevel;
			double result = 0;
			for (int currLevel = 1; currLevel < level; ++currLevel)
				result += LevelUpLinearMultiplier * (double)Math.Exp(LevelUpExpMultiplier * (currLevel - 1));
			if (result > int.MaxValue)
				result = int.MaxValue;
			return (int)result;
		}

		public static int GetLevelByExp(int exp)
		{
			int level = 0;
			while (true)
			{
				if (GetExpByLevel(level + 1) > exp || level == MaxLevel)
					return level;
				++level;
			}
		}

		public static bool HasMaxRarity(ICardInstance card)
		{
			return (int)card.Upgrades.Rarity >= 6;
		}

		public static bool HasMaxFuseLevel(ICardInstance card)
		{
			return card.Upgrades.FuseLevel >= GetMaxFuseLevel((int)card.Upgrades.Rarity);
		}

		#endregion //ExpLevel

		#region Level Up params

		private static void SetsLevelUpParameter_CommonRunes()
		{
			AddExpContentUnlock(8, 0, 1.5f, "damage_tower_rune1");
			AddExpContentUnlock(8, 0, 0.4f, "range_magic_rune1");
			AddExpContentUnlock(8, 0, 0.6f, "damage_magic_rune1");
			AddExpContentUnlock(8, 0, 0.45f, "livetime_magic_rune1");
			AddExpContentUnlock(8, 0, 0.6f, "upgrade_magic_rune1");
			AddExpContentUnlock(8, 0, 3f, "upgrade_tower_rune1");
			AddExpContentUnlock(20, 0, 2f, "upgrade_tower_rune1");
			AddExpContentUnlock(30, 0, 1f, "upgrade_tower_rune1");

			AddExpContentUnlock(8, 0, 1.5f, "damage_tower_rune2");
			AddExpContentUnlock(8, 0, 0.7f, "damage_magic_rune2");
			AddExpContentUnlock(15, 0, 2f, "damage_tower_rune2");
			AddExpContentUnlock(15, 0, 1f, "damage_magic_rune2");
			AddExpContentUnlock(20, 0, 2.5f, "damage_tower_rune2");
			AddExpContentUnlock(20, 0, 1.3f, "damage_magic_rune2");

			AddExpContentUnlock(8, 0, 0.1f, "damage_tower_rune3");
			AddExpContentUnlock(8, 0, 0.1f, "duration_tower_rune3");
			AddExpContentUnlock(8, 0, 0.1f, "effectiveness_tower_rune3");
			AddExpContentUnlock(8, 0, 0.1f, "duration_magic_rune3");
			AddExpContentUnlock(8, 0, 0.1f, "effectiveness_magic_rune3");
			AddExpContentUnlock(8, 0, 0.1f, "damage_magic_rune3");
			AddExpContentUnlock(15, 0, TowerRecoverCoef, "damage_tower_rune3");
			AddExpContentUnlock(15, 0, 0.2f, "duration_tower_rune3");
			AddExpContentUnlock(15, 0, TowerSellCoef, "effectiveness_tower_rune3");
			AddExpContentUnlock(15, 0, 0.2f, "duration_magic_rune3");
			AddExpContentUnlock(15, 0, DragPressAndHoldDelay, "effectiveness_magic_rune3");
			AddExpContentUnlock(15, 0, DragPressAndHoldDelay, "damage_magic_rune3");
			AddExpContentUnlock(25, 0, 0.75f, "damage_tower_rune3");
			AddExpContentUnlock(25, 0, TowerRecoverCoef, "duration_tower_rune3");
			AddExpContentUnlock(25, 0, 0.5f, "effectiveness_tower_rune3");
			AddExpContentUnlock(25, 0, 0.35f, "duration_magic_rune3");
			AddExpContentUnlock(25, 0, 0.3f, "effectiveness_magic_rune3");
			AddExpContentUnlock(25, 0, 0.3f, "damage_magic_rune3");
			AddExpContentUnlock(35, 0, 1.5f, "damage_tower_rune3");
			AddExpContentUnlock(35, 0, 0.75f, "duration_tower_rune3");
			AddExpContentUnlock(35, 0, 1f, "effectiveness_tower_rune3");
			AddExpContentUnlock(35, 0, 0.7f, "duration_magic_rune3");
			AddExpContentUnlock(35, 0, 0.55f, "effectiveness_magic_rune3");
			AddExpContentUnlock(35, 0, FuseLevelConstBase, "damage_magic_rune3");
			AddExpContentUnlock(25, 0, DragPressAndHoldDelay, "chance_tower_rune3");
			AddExpContentUnlock(35, 0, 0.35f, "chance_tower_rune3");

			AddExpContentUnlock(25, 0, 0.7f, "universal_tower_rune1");
			AddExpContentUnlock(25, 0, 0.45f, "universal_magic_rune1");

			AddExpContentUnlock(15, 0, 0.2f, "upgrade_tower_rune4");
			AddExpContentUnlock(15, 0, 0.2f, "upgrade_magic_rune4");
			AddExpContentUnlock(15, 0, 0.1f, "range_magic_rune4");
			AddExpContentUnlock(25, 0, 0.6f, "upgrade_tower_rune4");
			AddExpContentUnlock(25, 0, 0.3f, "range_magic_rune4");
			AddExpContentUnlock(30, 0, 1.5f, "upgrade_tower_rune4");
			AddExpContentUnlock(30, 0, 0.7f, "range_magic_rune4");
			AddExpContentUnlock(35, 0, 2f, "upgrade_tower_rune4");
			AddExpContentUnlock(35, 0, 1f, "range_magic_rune4");
			AddExpContentUnlock(40, 0, 2.5f, "upgrade_tower_rune4");
			AddExpContentUnlock(40, 0, 1.3f, "range_magic_rune4");

			AddExpContentUnlock(40, 0, 0.6f, "upgrade_airoccupier_tower_rune1");
			AddExpContentUnlock(40, 0, 0.6f, "universal_range_tower_rune3");
			AddExpContentUnlock(40, 0, 0.6f, "damage_hp_tower_rune2");
			AddExpContentUnlock(40, 0, 0.6f, "upgrade_undergroundoccupier_tower_rune4");

			AddExpContentUnlock(15, 0, ToHitModifFor1Level, "range_tower_rune5");
			AddExpContentUnlock(15, 0, ToHitModifFor1Level, "duration_tower_rune5");
			AddExpContentUnlock(15, 0, ToHitModifFor1Level, "effectiveness_tower_rune5");
			AddExpContentUnlock(22, 0, 0.01f, "taunt_tower_rune5");
			AddExpContentUnlock(15, 0, ToHitModifFor1Level, "airoccupier_tower_rune5");
			AddExpContentUnlock(15, 0, 0.02f, "effectiveness_magic_rune5");
			AddExpContentUnlock(15, 0, 0.02f, "duration_magic_rune5");
			AddExpContentUnlock(15, 0, 0.02f, "usecooldown_magic_rune5");
			AddExpContentUnlock(35, 0, 0.3f, "range_tower_rune5");
			AddExpContentUnlock(35, 0, DragPressAndHoldDelay, "duration_tower_rune5");
			AddExpContentUnlock(35, 0, DragPressAndHoldDelay, "effectiveness_tower_rune5");
			AddExpContentUnlock(35, 0, 0.04f, "taunt_tower_rune5");
			AddExpContentUnlock(35, 0, 0.04f, "airoccupier_tower_rune5");
			AddExpContentUnlock(35, 0, 0.1f, "effectiveness_magic_rune5");
			AddExpContentUnlock(35, 0, 0.1f, "duration_magic_rune5");
			AddExpContentUnlock(35, 0, DragPressAndHoldDelay, "usecooldown_magic_rune5");
			AddExpContentUnlock(45, 0, 0.85f, "range_tower_rune5");
			AddExpContentUnlock(45, 0, 0.45f, "duration_tower_rune5");
			AddExpContentUnlock(45, 0, 0.45f, "effectiveness_tower_rune5");
			AddExpContentUnlock(45, 0, 0.1f, "taunt_tower_rune5");
			AddExpContentUnlock(45, 0, 0.1f, "airoccupier_tower_rune5");
			AddExpContentUnlock(47, 0, 0.1f, "undergroundoccupier_tower_rune5");
			AddExpContentUnlock(45, 0, 0.3f, "effectiveness_magic_rune5");
			AddExpContentUnlock(45, 0, 0.3f, "duration_magic_rune5");
			AddExpContentUnlock(45, 0, 0.45f, "usecooldown_magic_rune5");
			AddExpContentUnlock(50, 0, 1.5f, "range_tower_rune5");
			AddExpContentUnlock(50, 0, 0.8f, "duration_tower_rune5");
			AddExpContentUnlock(50, 0, 0.8f, "effectiveness_tower_rune5");
			AddExpContentUnlock(50, 0, 0.2f, "taunt_tower_rune5");
			AddExpContentUnlock(50, 0, 0.2f, "airoccupier_tower_rune5");
			AddExpContentUnlock(50, 0, 0.2f, "undergroundoccupier_tower_rune5");
			AddExpContentUnlock(50, 0, 0.55f, "effectiveness_magic_rune5");
			AddExpContentUnlock(50, 0, 0.55f, "duration_magic_rune5");
			AddExpContentUnlock(50, 0, 0.8f, "usecooldown_magic_rune5");

			AddExpContentUnlock(50, 0, 0.5f, "universal_tower_rune6");
			AddExpContentUnlock(50, 0, 0.2f, "universal_magic_rune6");
			AddExpContentUnlock(55, 0, 1.5f, "universal_tower_rune6");
			AddExpContentUnlock(55, 0, 0.7f, "universal_magic_rune6");
			AddExpContentUnlock(60, 0, 2f, "universal_tower_rune6");
			AddExpContentUnlock(60, 0, 1f, "universal_magic_rune6");
			AddExpContentUnlock(65, 0, 2.5f, "universal_tower_rune6");
			AddExpContentUnlock(65, 0, 1.3f, "universal_magic_rune6");
			AddExpContentUnlock(62, 0, 0.5f, "firerate_tower_rune7");
			AddExpContentUnlock(62, 0, TowerSellCoef, "effectiveness_tower_rune7");
			AddExpContentUnlock(62, 0, 0.02f, "hp_tower_rune7");
			AddExpContentUnlock(62, 0, 0.2f, "range_magic_rune7");
			AddExpContentUnlock(62, 0, 0.1f, "effectiveness_magic_rune7");
			AddExpContentUnlock(62, 0, 0.1f, "livetime_magic_rune7");

			AddExpContentUnlock(UnlockRedLevel, 0, 1.2f, "firerate_tower_rune7");
			AddExpContentUnlock(UnlockRedLevel, 0, 0.75f, "effectiveness_tower_rune7");
			AddExpContentUnlock(UnlockRedLevel, 0, ToHitModifFor1Level, "hp_tower_rune7");
			AddExpContentUnlock(UnlockRedLevel, 0, 0.1f, "chance_tower_rune7");
			AddExpContentUnlock(UnlockRedLevel, 0, 0.6f, "range_magic_rune7");
			AddExpContentUnlock(UnlockRedLevel, 0, TowerSellCoef, "effectiveness_magic_rune7");
			AddExpContentUnlock(UnlockRedLevel, 0, TowerSellCoef, "livetime_magic_rune7");

			AddExpContentUnlock(MaxEntityLevelForInterpolation, 0, 2f, "firerate_tower_rune7");
			AddExpContentUnlock(MaxEntityLevelForInterpolation, 0, 1.25f, "effectiveness_tower_rune7");
			AddExpContentUnlock(MaxEntityLevelForInterpolation, 0, 0.1f, "hp_tower_rune7");
			AddExpContentUnlock(MaxEntityLevelForInterpolation, 0, 0.35f, "chance_tower_rune7");
			AddExpContentUnlock(MaxEntityLevelForInterpolation, 0, 1f, "range_magic_rune7");
			AddExpContentUnlock(MaxEntityLevelForInterpolation, 0, 0.45f, "effectiveness_magic_rune7");
			AddExpContentUnlock(MaxEntityLevelForInterpolation, 0, 0.45f, "livetime_magic_rune7");
		}

		private static void SetsLevelUpParameter_Prime()
		{
			SetExpParameter(5, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, 65);
			SetExpParameter(6, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, UnlockRedLevel);
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, 75);
			SetExpParameter(11, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, MaxEntityLevelForInterpolation);
			SetExpParameter(12, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, 85);
			SetExpParameter(UnlockEvolveLevel, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, MaxLevel);
			SetExpParameter(17, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, 95);
			SetExpParameter(18, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, 100);
			SetExpParameter(UnlockNewEssenceForJobLevel, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, 105);
			SetExpParameter(22, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, 110);
			SetExpParameter(23, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, 115);
			SetExpParameter(24, 0, SessionMode.PvpAttack, MapLevelParameter.StartPrime, MineHideAfterTouchMinutes);

			SetPvEExpParameter(5, 0, MapLevelParameter.StartPrime, 65, 0);
			SetPvEExpParameter(6, 0, MapLevelParameter.StartPrime, UnlockRedLevel, 0);
			SetPvEExpParameter(7, 0, MapLevelParameter.StartPrime, 75, 0);
			SetPvEExpParameter(11, 0, MapLevelParameter.StartPrime, MaxEntityLevelForInterpolation, 0);
			SetPvEExpParameter(12, 0, MapLevelParameter.StartPrime, 85, 0);
			SetPvEExpParameter(UnlockEvolveLevel, 0, MapLevelParameter.StartPrime, MaxLevel, 0);
			SetPvEExpParameter(17, 0, MapLevelParameter.StartPrime, 95, 0);
			SetPvEExpParameter(18, 0, MapLevelParameter.StartPrime, 100, 0);
			SetPvEExpParameter(UnlockNewEssenceForJobLevel, 0, MapLevelParameter.StartPrime, 105, 0);
			SetPvEExpParameter(22, 0, MapLevelParameter.StartPrime, 110, 0);
			SetPvEExpParameter(23, 0, MapLevelParameter.StartPrime, 115, 0);
			SetPvEExpParameter(24, 0, MapLevelParameter.StartPrime, MineHideAfterTouchMinutes, 0);
		}

		private static void SetsLevelUpParameter_PvP()
		{
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.MinWavesCount, 15);
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.MaxWavesCount, 15);
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.CreepBossTypesCount, 1);
			AddExpUnlockPvp(7, 0, 1f, "bronnerog_boss_creep");
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.MinCreepMinorTypesCount, 3);
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.MaxCreepMinorTypesCount, 3);
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.MinCreepMajorTypesCount, 1);
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.MaxCreepMajorTypesCount, 2);
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.MajorWaveChance, 30);
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.OneTotemTypeChance, 100);
			SetExpParameter(7, 0, SessionMode.PvpAttack, MapLevelParameter.OneAnomalyTypeChance, 100);
			SetExpParameter(9, 0, SessionMode.PvpAttack, MapLevelParameter.EventChance, 10);
			SetExpParameter(11, 0, SessionMode.PvpAttack, MapLevelParameter.MinCreepMinorTypesCount, 3);
			SetExpParameter(11, 0, SessionMode.PvpAttack, MapLevelParameter.MaxCreepMinorTypesCount, 3);
			SetExpParameter(11, 0, SessionMode.PvpAttack, MapLevelParameter.MinCreepMajorTypesCount, 2);
			SetExpParameter(11, 0, SessionMode.PvpAttack, MapLevelParameter.MaxCreepMajorTypesCount, 2);
			SetExpParameter(11, 0, SessionMode.PvpAttack, MapLevelParameter.MajorWaveChance, 40);
			SetExpParameter(11, 0, SessionMode.PvpAttack, MapLevelParameter.MaxTotemsCount, 5);
			SetExpParameter(11, 0, SessionMode.PvpAttack, MapLevelParameter.MaxAnomaliesCount, 5);
			SetExpParameter(25, 0, SessionMode.PvpAttack, MapLevelParameter.MinCreepMinorTypesCount, 4);
			SetExpParameter(25, 0, SessionMode.PvpAttack, MapLevelParameter.MaxCreepMinorTypesCount, 4);
			SetExpParameter(25, 0, SessionMode.PvpAttack, MapLevelParameter.MinCreepMajorTypesCount, 2);
			SetExpParameter(25, 0, SessionMode.PvpAttack, MapLevelParameter.MaxCreepMajorTypesCount, 2);
			SetExpParameter(25, 0, SessionMode.PvpAttack, MapLevelParameter.MajorWaveChance, 40);
			SetExpParameter(25, 0, SessionMode.PvpAttack, MapLevelParameter.ThreeTotemTypesChance, 15);
			SetExpParameter(25, 0, SessionMode.PvpAttack, MapLevelParameter.ThreeAnomalyTypesChance, 15);
			SetExpParameter(40, 0, SessionMode.PvpAttack, MapLevelParameter.OneMoreMajorTypesChance, 35);
			SetExpParameter(40, 0, SessionMode.PvpAttack, MapLevelParameter.MajorWaveChance, 43);
			SetExpParameter(40, 0, SessionMode.PvpAttack, MapLevelParameter.MaxTotemsCount, 8);
			SetExpParameter(40, 0, SessionMode.PvpAttack, MapLevelParameter.MaxAnomaliesCount, 8);
			SetExpParameter(40, 0, SessionMode.PvpAttack, MapLevelParameter.ThreeTotemTypesChance, 15);
			SetExpParameter(40, 0, SessionMode.PvpAttack, MapLevelParameter.ThreeAnomalyTypesChance, 15);
			SetExpParameter(40, 0, SessionMode.PvpAttack, MapLevelParameter.EventChance, 20);
			SetExpParameter(50, 0, SessionMode.PvpAttack, MapLevelParameter.OneMoreMajorTypesChance, 65);
			SetExpParameter(50, 0, SessionMode.PvpAttack, MapLevelParameter.MajorWaveChance, 47);
			SetExpParameter(60, 0, SessionMode.PvpAttack, MapLevelParameter.MinCreepMinorTypesCount, 3);
			SetExpParameter(60, 0, SessionMode.PvpAttack, MapLevelParameter.MaxCreepMinorTypesCount, 3);
			SetExpParameter(60, 0, SessionMode.PvpAttack, MapLevelParameter.MinCreepMajorTypesCount, 3);
			SetExpParameter(60, 0, SessionMode.PvpAttack, MapLevelParameter.MaxCreepMajorTypesCount, 3);
			SetExpParameter(60, 0, SessionMode.PvpAttack, MapLevelParameter.OneMoreMajorTypesChance, 0);
			SetExpParameter(60, 0, SessionMode.PvpAttack, MapLevelParameter.MajorWaveChance, 50);
			SetExpParameter(UnlockRedLevel, 0, SessionMode.PvpAttack, MapLevelParameter.OneMoreMajorTypesChance, 50);
			SetExpParameter(UnlockRedLevel, 0, SessionMode.PvpAttack, MapLevelParameter.MajorWaveChance, 60);
			SetExpParameter(MaxEntityLevelForInterpolation, 0, SessionMode.PvpAttack, MapLevelParameter.TwoTotemTypesChance, 25);
			SetExpParameter(MaxEntityLevelForInterpolation, 0, SessionMode.PvpAttack, MapLevelParameter.MajorWaveChance, UnlockRedLevel);
			SetExpParameter(MaxLevel, 0, SessionMode.PvpAttack, MapLevelParameter.TwoTotemTypesChance, 25);
			SetExpParameter(MaxLevel, 0, SessionMode.PvpAttack, MapLevelParameter.MajorWaveChance, UnlockRedLevel);
		}

		#endregion LevelUp paramsS

		#region PvP Constants

		public static double GetPvpOwnerLevelMaxDifference(int playerLevel)
		{
			return Lerp(3, 6, playerLevel / 90d);
		}

		public static double GetPvpMineLevelMaxDifference(int playerLevel)
		{
			return Lerp(3, 9, playerLevel / (double)(MaxLevel - 1));
		}

		public static double GetNormalizedPVPRating(double pvpRating, int level)
		{
			return pvpRating * 0.04 + level * 0.5;
		}

		public static double CalculatePVPRatingChange(double attackerRating, double opponentRating, double realScore, int numSessionsPlayed)
		{
			double expectedScore = 1.0 / (1 + Math.Pow(10, (opponentRating - attackerRating) / 400f));
			int k = numSessionsPlayed < 30 ? 30 : attackerRating > 2400 ? 10 : 15;
			return k * (realScore - expectedScore);
		}

		public static double CalculateRealPVPSessionScore(SessionEndReport report)
		{
			return report.Result == SessionResult.Win ? 1 : 0;
		}

		public static int GetRandomShopSlotCountFromPvpRating(double rating)
		{
			int result = 1;
			foreach (Tuple<double, int> tuple in PvpRatingToRandomShopSlotCount)
			{
				if (rating < tuple.Item1)
					break;
				result = tuple.Item2;
			}
			return result;
		}

		public static double GetPvpRatingToUnlockRandomShopSlot(int slot)
		{
			Tuple<double, int>[] array = PvpRatingToRandomShopSlotCount;
			foreach (Tuple<double, int> tuple in array)
				if (tuple.Item2 == slot + 1)
					return tuple.Item1;
			return array[array.Length - 1].Item1;
		}

		public static int CalculateBossFuseLevelAfterCapture(int prevFuseLevel)
		{
			if (prevFuseLevel < 25)
				return prevFuseLevel + 3;
			if (prevFuseLevel < 45)
				return prevFuseLevel + 2;
			return prevFuseLevel + 1;
		}

		public static int CalculateBossFuseLevelAfterHardMode(int prevFuseLevel, int playerLevel)
		{
			if (prevFuseLevel >= playerLevel)
				return prevFuseLevel + 1;
			return prevFuseLevel + Math.Max(1, (int)Math.Floor(0.5f + 0.3f * (playerLevel - prevFuseLevel)));
		}

		public static int RoundPvpRating(double rating)
		{
			return (int)Math.Round(rating);
		}

		public static int CalculatePvpDefenderReward(int entryFee)
		{
			return entryFee * MaxEntityLevelForInterpolation / 100;
		}

		public static int GetMiningGroupMergeCooldownMinutes(int childGroupLevel, int parentGroupLevel)
		{
			return Math.Max(10, Math.Abs(childGroupLevel - parentGroupLevel) * 3);
		}

		#endregion //PvP Constants

		#region Talent bonus

		public static int[] GetTalentBonusRange(PlayerTalentBonus bonus, int tier)
		{
			var selectTable = tier == 0 ? PlayerTalentBonusTier1 : tier == 1 ? PlayerTalentBonusTier2 : tier == 2 ? PlayerTalentBonusTier3 : tier == 3 ? PlayerTalentBonusTier4 : null;

			if (selectTable != null && selectTable.ContainsKey(bonus))
				return selectTable[bonus];

			return new int[] { 0, 0 };
		}

		#endregion Talent bonus
	}
}
