/*
 * Builds and queries the level-progression tables of a static partial class. Private registration
 * helpers fill the shared ExpEffects dictionary, keyed by player level, with unlock effects and
 * parameter updates. Each entry also carries a fraction within that level. Public functions read
 * LevelUpBonuses, LevelDependentParameters and the mining and talent tables to compute bonuses,
 * entry costs, rewards, experience, mine yields and ship talent values. Unlock helpers all pass
 * through GetExpUnlockEffect, so registering the same key again overwrites its weight, while
 * SetExpParameter always appends. InitLevelDependentParameters must run before
 * GetLevelDependentParameter, which indexes the dictionary it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
  public static partial class ConstantData
  {
    /// <summary>
    /// Looks up an effect on this level with the same kind, id and fraction, creating the level's
    /// list on first use. When none matches, it appends a new effect with weight 1. Callers set
    /// UnlockWeight on the returned object, so registering the same key twice replaces the weight
    /// instead of adding a second entry.
    /// </summary>
    private static ExpEffect GetExpUnlockEffect(int level, int fraction, ExpEffectKind kind, string id)
    {
      if (kind == ExpEffectKind.None) { throw new ArgumentException(); }
      List<ExpEffect> effects;
      if (!ExpEffects.TryGetValue(level, out effects))
      {
        effects = new List<ExpEffect>();
        ExpEffects[level] = effects;
      }
      // All three fields must match, so the same id at another fraction of the same level gets its
      // own entry.
      var effect = effects.FirstOrDefault(e => e.Kind == kind && e.UnlockId == id && e.Fraction == fraction);
      if (effect != null) return effect;
      effect = new ExpEffect()
      {
        Fraction = fraction,
        Kind = kind,
        UnlockId = id,
        UnlockWeight = 1f,
      };
      effects.Add(effect);

      return effect;
    }


    /// <summary>
    /// Gives the id the same weight as both a PvE and a PvP unlock at one level point.
    /// </summary>
    private static void AddExpUnlockPveAndPvp(int level, int fraction, float weight, string id)
    {
      GetExpUnlockEffect(level, fraction, ExpEffectKind.UnlockForPve, id).UnlockWeight = weight;
      GetExpUnlockEffect(level, fraction, ExpEffectKind.UnlockForPvp, id).UnlockWeight = weight;
    }

    private static void AddExpUnlockPvp(int level, int fraction, float pvpWeight, string id)
    {
      GetExpUnlockEffect(level, fraction, ExpEffectKind.UnlockForPvp, id).UnlockWeight = pvpWeight;
    }

    /// <summary>
    /// Staggers the unlock across difficulties. A positive delay unlocks Easy first, then Normal
    /// and Hard; a negative delay unlocks Hard first, then Normal and Easy. Zero registers a single
    /// UnlockForPve entry instead of three per-difficulty ones.
    /// </summary>
    private static void AddExpUnlockPve(int level, int fraction, float pveWeight, int fractionForDifficultyDelay, string id)
    {
      if (fractionForDifficultyDelay > 0)
      {
        GetExpUnlockEffect(level, fraction, ExpEffectKind.UnlockForEasyPve, id).UnlockWeight = pveWeight;
        // Fractions are hundredths of a level and carry over. For example, level 5, fraction 80
        // and delay 30 give Normal at 110, which becomes level 6 fraction 10, and Hard at 140,
        // which becomes level 6 fraction 40.
        var delayFraction = fractionForDifficultyDelay + fraction;
        GetExpUnlockEffect(level + delayFraction / 100, delayFraction % 100, ExpEffectKind.UnlockForNormalPve, id).UnlockWeight = pveWeight;
        delayFraction = 2 * fractionForDifficultyDelay + fraction;
        GetExpUnlockEffect(level + delayFraction / 100, delayFraction % 100, ExpEffectKind.UnlockForHardPve, id).UnlockWeight = pveWeight;
      }
      else if (fractionForDifficultyDelay < 0)
      {
        GetExpUnlockEffect(level, fraction, ExpEffectKind.UnlockForHardPve, id).UnlockWeight = pveWeight;
        // Negating the delay makes the offset positive, so the later difficulties still land after
        // the first one.
        var delayFraction = -fractionForDifficultyDelay + fraction;
        GetExpUnlockEffect(level + delayFraction / 100, delayFraction % 100, ExpEffectKind.UnlockForNormalPve, id).UnlockWeight = pveWeight;
        delayFraction = -2 * fractionForDifficultyDelay + fraction;
        GetExpUnlockEffect(level + delayFraction / 100, delayFraction % 100, ExpEffectKind.UnlockForEasyPve, id).UnlockWeight = pveWeight;
      }
      else
      {
        GetExpUnlockEffect(level, fraction, ExpEffectKind.UnlockForPve, id).UnlockWeight = pveWeight;
      }
    }

    /// <summary>
    /// A call with exactly one string binds to the single-id overload above, because the normal
    /// form wins over the expanded params form; both register the same pair of effects.
    /// </summary>
    private static void AddExpUnlockPveAndPvp(int level, int fraction, float weight, params string[] ids)
    {
      foreach (var id in ids)
      {
        GetExpUnlockEffect(level, fraction, ExpEffectKind.UnlockForPve, id).UnlockWeight = weight;
        GetExpUnlockEffect(level, fraction, ExpEffectKind.UnlockForPvp, id).UnlockWeight = weight;
      }
    }

    private static void AddExpUnlockPvp(int level, int fraction, float pvpWeight, params string[] ids)
    {
      foreach (var id in ids)
      {
        GetExpUnlockEffect(level, fraction, ExpEffectKind.UnlockForPvp, id).UnlockWeight = pvpWeight;
      }
    }

    /// <summary>
    /// Forwards each id to the single-id overload, so every id gets the full difficulty split.
    /// </summary>
    private static void AddExpUnlockPve(int level, int fraction, float pveWeight, int fractionForDifficultyDelay, params string[] ids)
    {
      foreach (var id in ids)
      {
        AddExpUnlockPve(level, fraction, pveWeight, fractionForDifficultyDelay, id);
      }
    }

    private static void AddExpContentUnlock(int level, int fraction, float weight, string id)
    {
      GetExpUnlockEffect(level, fraction, ExpEffectKind.UnlockContent, id).UnlockWeight = weight;
    }

    /// <summary>
    /// Registers every id with the default weight of 1.
    /// </summary>
    private static void AddExpContentUnlock(int level, int fraction, params string[] ids)
    {
      foreach (var id in ids) AddExpContentUnlock(level, fraction, 1f, id);
    }

    private static void AddExpContentUnlock(int level, int fraction, float weight, params string[] ids)
    {
      foreach (var id in ids) AddExpContentUnlock(level, fraction, weight, id);
    }

    /// <summary>
    /// Endless, Raid and Replayable keep the given difficulty mode. PvpAttack always stores None,
    /// and any other mode throws. There is no lookup for an existing entry, so calling this twice
    /// with the same arguments yields two UpdateParam effects.
    /// </summary>
    private static void SetExpParameter(int level, int fraction, SessionMode mode, MapLevelParameter param, int value, DifficultyMode difficultyMode = DifficultyMode.None)
    {
      switch (mode)
      {
        case SessionMode.Endless:
        case SessionMode.Raid:
        case SessionMode.Replayable:
          break;
        case SessionMode.PvpAttack:
          difficultyMode = DifficultyMode.None;
          break;
        default:
          throw new Exception("Unsupported session mode for level up parameter update");
      }

      var paramUpdate = new MapLevelParameterUpdate()
      {
        Parameter = param,
        Value = value,
        DifficultyMode = difficultyMode,
      };
      if (!ExpEffects.ContainsKey(level))
      {
        ExpEffects[level] = new List<ExpEffect>();
      }
      ExpEffects[level].Add(new ExpEffect()
      {
        Fraction = fraction,
        Kind = ExpEffectKind.UpdateParam,
        ParamSessionMode = mode,
        ParamUpdate = paramUpdate,
      });

    }

    /// <summary>
    /// Applies one explicit difficulty mode to all three PvE session modes at the same level point.
    /// </summary>
    private static void SetPvEExpParameter(int level, int fraction, MapLevelParameter param, int value, DifficultyMode diffMode)
    {
      SetExpParameter(level, fraction, SessionMode.Endless, param, value, diffMode);
      SetExpParameter(level, fraction, SessionMode.Raid, param, value, diffMode);
      SetExpParameter(level, fraction, SessionMode.Replayable, param, value, diffMode);
    }

    /// <summary>
    /// Uses the same delay split as AddExpUnlockPve, but with DifficultyMode values. With zero
    /// delay the update is stored with DifficultyMode.None and is not tied to any single
    /// difficulty.
    /// </summary>
    private static void SetPvEExpParameter(int level, int fraction, SessionMode mode, MapLevelParameter param, int value, int fractionForDifficultyDelay = 0)
    {
      if (fractionForDifficultyDelay > 0)
      {
        SetExpParameter(level, fraction, mode, param, value, DifficultyMode.Easy);
        var delayFraction = fractionForDifficultyDelay + fraction;
        SetExpParameter(level + delayFraction / 100, delayFraction % 100, mode, param, value, DifficultyMode.Normal);
        delayFraction = 2 * fractionForDifficultyDelay + fraction;
        SetExpParameter(level + delayFraction / 100, delayFraction % 100, mode, param, value, DifficultyMode.Hard);
      }
      else if (fractionForDifficultyDelay < 0)
      {
        SetExpParameter(level, fraction, mode, param, value, DifficultyMode.Hard);
        var delayFraction = -fractionForDifficultyDelay + fraction;
        SetExpParameter(level + delayFraction / 100, delayFraction % 100, mode, param, value, DifficultyMode.Normal);
        delayFraction = -2 * fractionForDifficultyDelay + fraction;
        SetExpParameter(level + delayFraction / 100, delayFraction % 100, mode, param, value, DifficultyMode.Easy);
      }
      else
      {
        SetExpParameter(level, fraction, mode, param, value);
      }
    }

    /// <summary>
    /// Runs the delay split once for each of Endless, Raid and Replayable, which makes up to nine
    /// updates.
    /// </summary>
    private static void SetPvEExpParameter(int level, int fraction, MapLevelParameter param, int value, int fractionForDifficultyDelay = 0)
    {
      SetPvEExpParameter(level, fraction, SessionMode.Endless, param, value, fractionForDifficultyDelay);
      SetPvEExpParameter(level, fraction, SessionMode.Raid, param, value, fractionForDifficultyDelay);
      SetPvEExpParameter(level, fraction, SessionMode.Replayable, param, value, fractionForDifficultyDelay);
    }

    public static IEnumerable<LevelUpBonus> GetLevelUpBonuses(int level)
    {
      // Where is lazy, so the filter runs each time the result is enumerated, against the array as
      // it is at that time.
      return LevelUpBonuses.Where(bonus => bonus.Level == level);
    }

    /// <summary>
    /// Finds the lowest bonus level strictly above currentLevel for this bonus type, or returns 0
    /// when none exists. For example, bonuses at levels 5, 10 and 20 with currentLevel 10 give 20.
    /// </summary>
    public static int GetLevelForNextGameBonus(int currentLevel, GameBonus bonusType)
    {
      int lvl = int.MaxValue;
      bool found = false;
      foreach (var bonus in LevelUpBonuses)
      {
        if (bonus.Level > currentLevel && bonus.Bonus == bonusType && bonus.Level < lvl)
        {
          lvl = bonus.Level;
          found = true;
        }
      }
      return found ? lvl : 0;
    }

    /// <summary>
    /// Sums Amount over every bonus of this kind at or below the level, so bonuses accumulate as
    /// the player levels.
    /// </summary>
    public static int GetTotalLevelBonus(GameBonus kind, int level)
    {
      int result = 0;
      for (int i = 0; i < LevelUpBonuses.Length; i++)
      {
        var bonus = LevelUpBonuses[i];
        if (bonus.Bonus == kind && bonus.Level <= level)
        {
          result += bonus.Amount;
        }
      }

      return result;
    }

    /// <summary>
    /// Returns -1 when the kind never appears in LevelUpBonuses.
    /// </summary>
    public static int GetMaxLevelForBonus(GameBonus kind)
    {
      int maxLevel = -1;
      for (int i = 0; i < LevelUpBonuses.Length; i++)
      {
        var bonus = LevelUpBonuses[i];
        if (bonus.Bonus == kind && bonus.Level > maxLevel)
        {
          maxLevel = bonus.Level;
        }
      }

      return maxLevel;
    }

    /// <summary>
    /// Returns the level of the first matching entry in array order. That is the lowest level only
    /// if the array is ordered by level; otherwise it returns -1.
    /// </summary>
    public static int GetFirstLevelForBonus(GameBonus kind)
    {
      for (int i = 0; i < LevelUpBonuses.Length; i++)
      {
        var bonus = LevelUpBonuses[i];
        if (bonus.Bonus == kind)
        {
          return bonus.Level;
        }
      }

      return -1;
    }

    /// <summary>
    /// Picks the Amount of the matching bonus with the highest level that does not exceed the
    /// level. Because lastLevel starts at 0, entries at level 0 or below never count. When two
    /// entries share a level, the earlier one is kept, and the result is 0 when nothing matches.
    /// </summary>
    public static int GetLastLevelBonus(GameBonus kind, int level)
    {
      int lastLevel = 0;
      int lastLevelBonus = 0;
      for (int i = 0; i < LevelUpBonuses.Length; i++)
      {
        var bonus = LevelUpBonuses[i];
        if (bonus.Bonus == kind && bonus.Level <= level && bonus.Level > lastLevel)
        {
          lastLevel = bonus.Level;
          lastLevelBonus = bonus.Amount;
        }
      }

      return lastLevelBonus;
    }

    public static int GetSessionEntryCurrency(int level)
    {
      // A base of 60 plus every accumulated IncreaseSessionCurrency bonus up to this level.
      return 60 + GetTotalLevelBonus(GameBonus.IncreaseSessionCurrency, level);
    }

    /// <summary>
    /// When min exceeds max, a value below min still returns min, because that branch is checked
    /// first.
    /// </summary>
    public static int Clamp(int value, int min, int max)
    {
      if (value < min) { value = min; }
      else if (value > max) { value = max; }
      return value;
    }

    /// <summary>
    /// Not clamped, so a t outside 0 to 1 extrapolates past a or b.
    /// </summary>
    public static double Lerp(double a, double b, double t)
    {
      return a + (b - a) * t;
    }

    public static int GetSessionEntryBaseCost(int level)
    {
      // Integer division steps the cost every five levels. For example, level 4 costs 20 and level
      // 12 costs 20 + 2*5 = 30.
      int res = 20 + (level / 5) * 5;
      return res;
    }

    public static Tuple<int, int> GetSessionPrimeReward(int entryFee, int hpStart, int hp, int startCurrency, int leftCurrency)
    {
      // The remaining hp is taken as a share of the starting hp plus a tenth of the starting
      // currency, and the constant is added before truncation. entryFee*hp is an integer product
      // formed before the float division. For example, entryFee 20, hpStart 20, hp 10 and
      // startCurrency 100 give 200/30 ≈ 6.67 plus the constant.
      int endLevelReward = (int)(((entryFee * hp) / (hpStart + 0.1f * startCurrency)) + FuseLevelConstLevel80Mult);
      // Leftover currency is paid at a tenth of its value against the same denominator. With the
      // figures above and leftCurrency 50, this gives 100/30 ≈ 3.33, which truncates to 3.
      int balanceReward = (int)((entryFee * 0.1f * leftCurrency) / (hpStart + 0.1f * startCurrency));
      return new Tuple<int, int>(endLevelReward, balanceReward);
    }

    /// <summary>
    /// Modes other than the three PvE modes map to None, which InitLevelDependentParameters never
    /// registers, so passing it on to GetLevelDependentParameter throws.
    /// </summary>
    public static LevelDependentParameter GetLowPveLevelDependentParameter(SessionMode mode)
    {
      switch (mode)
      {
        case SessionMode.Endless:
          return LevelDependentParameter.EpveDifficultyLow;
        case SessionMode.Replayable:
          return LevelDependentParameter.RpveDifficultyLow;
        case SessionMode.Raid:
          return LevelDependentParameter.RaidDifficultyLow;
        default: return LevelDependentParameter.None;
      }
    }

    public static LevelDependentParameter GetHighPveLevelDependentParameter(SessionMode mode)
    {
      switch (mode)
      {
        case SessionMode.Endless:
          return LevelDependentParameter.EpveDifficultyHigh;
        case SessionMode.Replayable:
          return LevelDependentParameter.RpveDifficultyHigh;
        case SessionMode.Raid:
          return LevelDependentParameter.RaidDifficultyHigh;

        default: return LevelDependentParameter.None;
      }
    }

    static void AddLevelDependentParameter(LevelDependentParameter p, int lowLevelValue, int highLevelValue)
    {
      // Dictionary.Add throws on a duplicate key, so each parameter can be registered only once.
      LevelDependentParameters.Add(p, Tuple.Create(lowLevelValue, highLevelValue));
    }

    static void InitLevelDependentParameters()
    {
      // The null check makes later calls no-ops, so the table is built only once.
      if (LevelDependentParameters != null) return;

      LevelDependentParameters = new Dictionary<LevelDependentParameter, Tuple<int, int>>();
      AddLevelDependentParameter(LevelDependentParameter.RaidDifficultyLow, 2, 2);
      AddLevelDependentParameter(LevelDependentParameter.RaidDifficultyHigh, 0, 2);

      AddLevelDependentParameter(LevelDependentParameter.RpveDifficultyLow, 2, 2);
      AddLevelDependentParameter(LevelDependentParameter.RpveDifficultyHigh, 0, 2);

      AddLevelDependentParameter(LevelDependentParameter.EpveDifficultyLow, 2, 2);
      AddLevelDependentParameter(LevelDependentParameter.EpveDifficultyHigh, 0, 2);

      AddLevelDependentParameter(LevelDependentParameter.BotDifficultyLow, 6, 6);
      AddLevelDependentParameter(LevelDependentParameter.BotDifficultyHigh, -3, 0);

      AddLevelDependentParameter(LevelDependentParameter.MatchmakingRatingLow, 4, 4);
      AddLevelDependentParameter(LevelDependentParameter.MatchmakingRatingHigh, 4, 4);
    }

    public static int GetLevelDependentParameter(LevelDependentParameter p, int level)
    {
      // Fails for any parameter not registered in InitLevelDependentParameters, including None.
      if (!LevelDependentParameters.ContainsKey(p))
        throw new ArgumentException("No data for parameter " + p);
      var pRange = LevelDependentParameters[p];
      if (level <= 2) return pRange.Item1; // Level 2 - minimum rewards
      if (level >= 40) return pRange.Item2; // Level 40 - maximum reward
      var lvlRange = 40 - 2;
      // Interpolates linearly between levels 2 and 40, and adding 0.5 before the int cast rounds
      // the result. For example, BotDifficultyHigh (-3, 0) at level 21 gives 3*19/38 = 1.5, plus
      // 0.5 is 2, so the result is -3 + 2 = -1.
      return pRange.Item1 + (int)(0.5f + ((pRange.Item2 - pRange.Item1) * (float)(level - 2)) / lvlRange);
    }

    /// <summary>
    /// Draws a value from a band around baseValue whose lower and upper widths depend on the level.
    /// The draw is biased toward the half that pulls the running total of earlier values back to
    /// the middle.
    /// </summary>
    public static int GetLevelDependentRandomizedValue(int level, LevelDependentParameter lowChange, LevelDependentParameter highChange,
      int baseValue, int minValue, int[] currentValues, Random rnd)
    {
      var lowValue = baseValue - GetLevelDependentParameter(lowChange, level);
      var highValue = baseValue + GetLevelDependentParameter(highChange, level);
      // An inverted band can only come from a negative width. It is logged, and the unrandomized
      // base is returned.
      if (lowValue > highValue)
      {
        Log.Error(LogChannels.Game, "GetLevelDependentRandomizedValue lowValue ({0} {1}) > highValue ({2} {3}), level {4})",lowChange, lowValue, highChange, highValue, level);
       return  baseValue;
      }
      // For example, base 10 with widths 2 and 1 gives a band from 8 to 11 and a midpoint of 8 +
      // 3/2 = 9.
      var avgValue = lowValue + (highValue - lowValue) / 2;
      // To avoid significant deviation from avg value
      int sumDeviation = 0;
      if (currentValues != null && currentValues.Length > 0)
      {
        for (int i = 0; i < currentValues.Length; i++)
        {
          sumDeviation += currentValues[i] - avgValue;
        }
      }
      int res;
      // Random.Next excludes its upper bound, hence the +1. If earlier values ran above the
      // midpoint, the draw is from the low half, 8 to 9 in the example. If they ran below, it is
      // from the high half, 9 to 11, and if they are balanced it is from the whole band.
      if (sumDeviation > 0) res = rnd.Next(lowValue, avgValue + 1);
      else if (sumDeviation < 0) res = rnd.Next(avgValue, highValue + 1);
      else res = rnd.Next(lowValue, highValue + 1);
      res = Math.Max(minValue, res);
      // At level 1 or below the randomized result is discarded and minValue is used.
      if (level <= 1)
      {
        res = minValue;
      }

      return res;
    }

    public static int GetLevelDependentRandomizedDifficulty(int level, LevelDependentParameter lowChange, LevelDependentParameter highChange,
      int baseValue, int minValue, int[] currentValues, Random rnd)
    {
      
      // Returns exactly what GetLevelDependentRandomizedValue gives for the same arguments.
      var res = GetLevelDependentRandomizedValue(level, lowChange, highChange, baseValue, minValue, currentValues, rnd);
      return  res;
    }

    /// <summary>
    /// Any type count outside 1 to 3, including 0, contributes no difficulty.
    /// </summary>
    public static float GetDifficultyInFromCreepTypes(int typeCount)
    {
      if (typeCount == 1) return 0.9f;
      if (typeCount == 2) return 3.01f;
      if (typeCount == 3) return 6.01f;
      return 0;
    }

    /// <summary>
    /// Difficulty and player level map one to one, and GetPlayerLevelByDifficulty is the inverse
    /// mapping.
    /// </summary>
    public static int GetDifficultyByPlayerLevel(int level)
    {
      return level;
    }

    public static int GetPlayerLevelByDifficulty(int diff)
    {
      return diff;
    }

    /// <summary>
    /// Only Prime and Essence have traits. An essence type without an entry throws, and so does any
    /// other resource type.
    /// </summary>
    public static MineTraits GetMiningTraits(PlayerResourceType t)
    {
      switch (t.Type)
      {
        case ResourceTypes.Prime:
          return PrimeMineTraits;
        case ResourceTypes.Essence:
          if (!EssenceMineTraits.ContainsKey(t.EssenceType))
            throw new Exception("No mining data for essence " + t.EssenceType);

          return EssenceMineTraits[t.EssenceType];
        default:
          throw new Exception("No mining speed specified for resource type " + t.Type);
      }
    }

    public static double GetMineMiningSpeed(PlayerResourceType t, int mineLevel)
    {
      var traits = GetMiningTraits(t);
      // The level is scaled against MaxLevel, so level 0 gives the base rate and MaxLevel gives
      // the top-level rate.
      return Lerp(traits.BaseResourcePerHour, traits.BaseResourcePerHourTopLevel, mineLevel / (double)MaxLevel);
    }

    public static int GetMineCapacity(PlayerResourceType t, int mineLevel)
    {
      var traits = GetMiningTraits(t);
      // The int cast truncates the interpolated capacity toward zero.
      return (int)Lerp(traits.BaseCapacity, traits.BaseCapacityTopLevel, mineLevel / (double)MaxLevel);
    }

    public static int GetMineResourceAmountToDisplayIcon(PlayerResourceType t, int mineLevel)
    {
      var traits = GetMiningTraits(t);
      return (int)Lerp(traits.AmountToDisplayIcon, traits.AmountToDisplayIconTopLevel, mineLevel / (double)MaxLevel);
    }

    public static int GenerateMineCaptureReward(PlayerResourceType t, int mineLevel, double random01)
    {
      // Values from -1 to 1 are accepted, and a negative value yields a reward below the
      // interpolated minimum.
      if (Math.Abs(random01) > 1) throw new ArgumentException();
      var traits = GetMiningTraits(t);
      var minReward = Lerp(traits.MinBaseCaptureReward, traits.MinBaseCaptureRewardTopLevel, mineLevel / (double)MaxLevel);
      var maxReward = Lerp(traits.MaxBaseCaptureReward, traits.MaxBaseCaptureRewardTopLevel, mineLevel / (double)MaxLevel);
      return (int)(minReward + (maxReward - minReward) * random01);
    }

    public static int GetCardBaseExpAfterBattle(SessionMode mode)
    {
      switch (mode)
      {
        case SessionMode.Endless:
          return 265;

        // PvP modes use MaxLevel itself as the base experience, and unlisted modes give 0.
        case SessionMode.PvpSetup:
        case SessionMode.PvpAttack:
        case SessionMode.PvpLeague:
          return MaxLevel;

        case SessionMode.Raid:
          return 210;

        case SessionMode.Replayable:
          return 240;

        case SessionMode.ZoneEvent:
          return 100;

        default:
          return 0;
      }
    }

    /// <summary>
    /// Combines an exponential growth of 1% per level with two linear ramps measured over 79
    /// levels. Level 1 gives 1. Level 80 gives about 2.203 * 5 * 18 ≈ 198.
    /// </summary>
    public static float CardBattleExpMult(int level)
    {
      return (float)Math.Exp(0.01 * (level - 1)) *
             (1 + 4f * (level - 1) / (90 - 11)) *
             (1 + 17f * (level - 1) / (90 - 11));
    }

    static float GetCardExpMultForDifficultyMode(DifficultyMode difficultyMode, int playerLevel)
    {
      switch (difficultyMode)
      {
        case DifficultyMode.Easy:
          // Easy ramps down between player levels 10 and 15, with a slope set by TowerRecoverCoef.
          if (playerLevel <= 10)
            return 0.9f;
          if (playerLevel >= 15)
            return 0.75f;
          return 0.9f - (playerLevel - 10) * TowerRecoverCoef / 5f;
        case DifficultyMode.Hard:
          return 1.5f;
        case DifficultyMode.None:
        case DifficultyMode.Normal:
          return 1f;

        default:
          return 0f;
      }
    }

    public static float GetCardExpAfterBattle(SessionMode mode, DifficultyMode difficultyMode, bool win, int killedWaves, int totalWaves, int difficulty,
      int playerLevel, int cardsInDeckCount, int playerHP, int challengeNumber)
    {
      int baseExp = GetCardBaseExpAfterBattle(mode);
      // Both branches are 1, so winning or losing changes the result only through the share of
      // waves killed.
      float winCoeff = win ? 1 : 1;
      float wavesKilledCoeff = win ? 1f : (float)killedWaves / (float)totalWaves;
      // A non-zero challengeNumber halves card experience.
      float difficultyConst = challengeNumber == 0 ? 1f : 0.5f;
      float multForDifficultyMode = GetCardExpMultForDifficultyMode(difficultyMode, playerLevel);
      // Below player level 12, the multiplier uses at least the player's own level even when the
      // battle difficulty is lower.
      int expDifficulty = playerLevel < 12 ? Math.Max(playerLevel, difficulty) : difficulty;
      float expMult = CardBattleExpMult(expDifficulty);
      // The total is divided by cardsInDeckCount, so each card receives its share of the battle's
      // card experience.
      return baseExp * winCoeff * wavesKilledCoeff * expMult * difficultyConst * multForDifficultyMode / cardsInDeckCount;
    }

    public static int GetPlayerBaseExpAfterBattle(SessionMode mode)
    {
      switch (mode)
      {
        case SessionMode.Endless:
          return 100;

        case SessionMode.PvpSetup:
        case SessionMode.PvpAttack:
        case SessionMode.PvpLeague:
          return 30;

        case SessionMode.Raid:
          return 100;

        case SessionMode.Replayable:
          return 100;

        default:
          return 0;
      }
    }

    public static float PlayerBattleExpMult(int level)
    {
      // Matches the exponential factor of CardBattleExpMult without the linear ramps.
      return (float)Math.Exp(0.01 * (level - 1));
    }

    static float GetPlayerExpMultForDifficultyMode(DifficultyMode difficultyMode, int playerLevel)
    {
      switch (difficultyMode)
      {
        case DifficultyMode.Easy:
          if (playerLevel <= 10)
            return 0.85f;
          if (playerLevel >= 15)
            return 0.5f;
          // For example, player level 12 on Easy gives 0.85 - 2*0.07 = 0.71.
          return 0.85f - (playerLevel - 10) * 0.35f / 5f;
        case DifficultyMode.Hard:
          return 2f;

        case DifficultyMode.None:
        case DifficultyMode.Normal:
          return 1f;

        default:
          return 0f;
      }
    }

    public static int CalculateSessionExp(SessionMode mode, DifficultyMode difficultyMode, int wavesKilled, int wavesTotal, int difficulty, int playerLevel, bool won, int challengeNumber)
    {
      var baseExp = GetPlayerBaseExpAfterBattle(mode);
      var winCoeff = won ? 1d : 0.5;
      var wavesKilledCoeff = won ? 1d : wavesKilled / (double)wavesTotal;

      // The first-battle multiplier falls from 1.2 at level 5 to 0.5*coef ≈ 0.385 at level 15. The
      // replay multiplier rises from 0.35 to coef ≈ 0.769 over the same range, so above about
      // level 10 replays pay more than first attempts.
      var coef = 0.7692308f;
      float firstBattleMaxMult = playerLevel <= 5 ? 1.20f : playerLevel >= 15 ? 0.5f * coef : 1.2f - ((playerLevel - 5) * (1.2f - 0.5f * coef)) / 10f;
      float replayBattleMaxMult = playerLevel <= 5 ? 0.35f : playerLevel >= 15 ? 1.0f * coef : 0.35f + ((playerLevel - 5) * (1.0f * coef - 0.35f)) / 10f;

      var difficultyConst = challengeNumber == 0 ? firstBattleMaxMult : replayBattleMaxMult;
      var expMultForDifficultyMode = GetPlayerExpMultForDifficultyMode(difficultyMode, playerLevel);
      // Each point of difficulty above the player's level adds 15%. The floor is 1 below player
      // level 5 and 0.2 otherwise, so easy battles cannot cut experience below these floors.
      var expDifficulty = Math.Max(playerLevel < 5 ? 1 : 0.2, 1d + 0.15 * (difficulty - playerLevel));
      float lvlMult = (float)Math.Exp(0.01 * (playerLevel - 1));
      
      // For example, a won Endless battle on Normal at difficulty 12, player level 10, first
      // attempt gives 100 * 1.3 * 0.7923 * e^0.09 ≈ 112.7, which truncates to 112.
      return (int)(baseExp * winCoeff * wavesKilledCoeff * expDifficulty * difficultyConst * expMultForDifficultyMode * lvlMult);
    }


    public static float GetBossExpAfterDefense(int killedWaves, int totalWaves, int battleLevel)
    {
      // Returns 0 for every input.
      return 0f;
    }

    public static float GetShipTalentBonus(ShipTalentType type, int level)
    {
      switch (type)
      {
        // Every talent here is linear in its level except UnlockCabin, which returns the crew size
        // for that level. For example, MineReward at level 8 gives 10.
        case ShipTalentType.UnlockCabin: return GetShipCrewSize(level);
        case ShipTalentType.ComboBonus: return level * 5f / 8f;
        case ShipTalentType.CabinLevel: return level * 1f;
        case ShipTalentType.HeroEfficiency: return level * 1.25f;
        case ShipTalentType.BaseHPRegen: return level * 1f;
        case ShipTalentType.MagicCDReduction: return level * 1f;
        case ShipTalentType.StartPrime: return level * 1.25f;
        case ShipTalentType.ReturnPrimeSpeed: return level * 5f / 8f;
        case ShipTalentType.OrdersQuantity: return level * 1f;
        case ShipTalentType.MineReward: return level * 1.25f;
        case ShipTalentType.LeagueMineCostCut: return level * 0.003125f;
        case ShipTalentType.NodeSpawnCDReduction: return level * 0.00625f;
        case ShipTalentType.NodesQuantity: return level * 1f;
        default: return 0f;

      }
    }

    public static int GetShipCrewSize(int level)
    {
      // Each level adds two crew to a base of eight, so level 3 gives 14.
      int crew = 8 + (level * 2);
      return crew;
    }

    public static bool IsPermanentlyLocked(ShipTalentType talentType)
    {
      return PermanentlyLockedTalents.Contains(talentType);
    }

    public static int GetShipTalentCraftTime(ShipTalentType type, int currentlevel)
    {
      int upgradeTime = 45;
      switch (type)
      {
        case ShipTalentType.CabinLevel:
        case ShipTalentType.UnlockCabin:
        case ShipTalentType.BaseHPRegen:
        case ShipTalentType.MagicCDReduction:
        case ShipTalentType.OrdersQuantity:
        case ShipTalentType.NodesQuantity:
          // These talents read their time from the table, indexed by the current level; past the
          // end of the table they use the maximum time.
          upgradeTime = currentlevel >= ShipLimitedTalentCraftTime.Length ? MAX_CABIN_UPGRADE_TIME : ShipLimitedTalentCraftTime[currentlevel];
          break;
        default:
          // Other talents add a per-level amount for every level from 1 up to the target level
          // currentlevel+1. That is 5 per level up to 10, 60 per level up to 15, 600 per level up
          // to 30, and 650 per level up to MaxLevel. For example, currentlevel 11 gives 45 + 50 +
          // 120 = 215.
          for (int lvl = 1; lvl <= currentlevel + 1; lvl++)
          {
            if (lvl <= 10) { upgradeTime += 5; }
            else if (lvl <= 15) { upgradeTime += 60; }
            else if (lvl <= 30) { upgradeTime += 600; }
            else if (lvl <= MaxLevel) { upgradeTime += 650; }
          }
          break;
      }

      // Both paths are capped at MAX_CABIN_UPGRADE_TIME.
      upgradeTime = Math.Min(upgradeTime, MAX_CABIN_UPGRADE_TIME);
      return upgradeTime;
    }

    public static int GetShipTalentAbsoluteMaxLevel(ShipTalentType type)
    {
      int cap = MaxLevel;
      // A talent without an entry in shipTalentUpgradeCaps defaults to MaxLevel.
      if (shipTalentUpgradeCaps.ContainsKey(type))
      {
        cap = shipTalentUpgradeCaps[type];
      }

      return cap;
    }

    public static int GetShipTalentCurrentMaxLevel(ShipTalentType type, int playerLevel)
    {
      int absoluteMaxLevel = GetShipTalentAbsoluteMaxLevel(type);
      // Scales the talent's cap by the player's share of MaxLevel. A share that is positive but
      // below one level rounds up to 1, so the talent opens as early as possible; otherwise the
      // value is floored.
      var levelCap = (float)absoluteMaxLevel * playerLevel / MaxLevel;
      int res = 0;
      if (levelCap > 0 && levelCap < 1)
        res = 1;
      else
        res = (int)Math.Floor(levelCap);
      return res;
    }

    public static ShipTalentType[] GetShipTalentTypes(ShipTalentGroup group)
    {
      // The indexer throws KeyNotFoundException for a group with no entry.
      return ShipTalentGroups[group];
    }

    public static ShipTalentType[] GetShipTalentTypesOfSameGroup(ShipTalentType talentType)
    {
      // When no group contains the talent, FirstOrDefault yields a default pair, so the result is
      // null here and the enum's default value in GetShipTalentGroup.
      return ShipTalentGroups.FirstOrDefault(tg => tg.Value.Contains(talentType)).Value;
    }

    public static ShipTalentGroup GetShipTalentGroup(ShipTalentType talentType)
    {
      return ShipTalentGroups.FirstOrDefault(tg => tg.Value.Contains(talentType)).Key;
    }

    public static float GetCabinTalentBaseValue(CabinTalentType type)
    {
      // A cabin talent without a base value counts as 0.
      if (!CabinTalentBaseValues.ContainsKey(type)) return 0f;
      return  CabinTalentBaseValues[type];
    }

    static string GetTalentRecipeKey(ShipTalentType talent, int level)
    {
      // Joins the lower-cased enum name with the level, so level 3 of ComboBonus gives
      // "combobonus3".
      return talent.ToString().ToLower() + level;
    }

    static void AddTalentRecipe(ShipTalentType talent, int level, params TalentRecipe[] recipes)
    {
      // Empty recipe lists are rejected, and Dictionary.Add throws if the same talent and level
      // are registered twice.
      if (recipes.Length == 0) throw new Exception("Empty talent recipe for card: " + talent);
      _talentRecipes.Add(GetTalentRecipeKey(talent, level), recipes);
    }

  }
}
