/*
 * Fills ConstantData's table of PvE map-generation settings from one private static method that
 * makes a fixed series of setter calls. Each call pairs a level with a MapLevelParameter, a value
 * and a DifficultyMode. SetExpParameter also takes a SessionMode (Raid, Replayable or Endless),
 * while SetPvEExpParameter does not. Level keys come from integer literals and from the class
 * constants UnlockRedLevel, MaxEntityLevelForInterpolation and MaxLevel, and one key is computed
 * from UnlockRedLevel. The method keeps no state of its own: whatever the two setters record is
 * the only result.
 */
using UnityEngine;


namespace PWD {
	public static partial class ConstantData {

        /// <summary>
        /// Returns nothing and reads no input beyond class constants, so every entry it produces is
        /// fixed at compile time. Each row is an independent setter call, so a row can be changed
        /// or removed without touching the others. Any ordering rule for repeated calls on the same
        /// level, parameter and difficulty lies inside the setters, not in this method.
        /// </summary>
        private static void SetsLevelUpParameter_PvEGeneral() {

            //Raid section
			
            SetExpParameter(9,  0, SessionMode.Raid, MapLevelParameter.MinTotemsCount, 1, DifficultyMode.None);
            SetExpParameter(9,  0, SessionMode.Raid, MapLevelParameter.MaxTotemsCount, 2, DifficultyMode.None);
            SetExpParameter(12, 0, SessionMode.Raid, MapLevelParameter.MinTotemsCount, 1, DifficultyMode.None);
            SetExpParameter(12, 0, SessionMode.Raid, MapLevelParameter.MaxTotemsCount, 3, DifficultyMode.None);
            SetExpParameter(16, 0, SessionMode.Raid, MapLevelParameter.MinTotemsCount, 2, DifficultyMode.None);
            SetExpParameter(16, 0, SessionMode.Raid, MapLevelParameter.MaxTotemsCount, 3, DifficultyMode.None);
            SetExpParameter(20, 0, SessionMode.Raid, MapLevelParameter.MinTotemsCount, 2, DifficultyMode.None);
            SetExpParameter(20, 0, SessionMode.Raid, MapLevelParameter.MaxTotemsCount, 4, DifficultyMode.None);

            // Wave counts are given as min/max rows with equal values, so each entry pins one
            // exact count rather than a range. Hard starts at 15 and Normal at 11, both keyed at
            // level 1.
            SetPvEExpParameter(1,  10, MapLevelParameter.MinWavesCount, 15, DifficultyMode.Hard);
            SetPvEExpParameter(1,  10, MapLevelParameter.MaxWavesCount, 15, DifficultyMode.Hard);
            SetPvEExpParameter(1,  10, MapLevelParameter.MinWavesCount, 11, DifficultyMode.Normal);
            SetPvEExpParameter(1,  10, MapLevelParameter.MaxWavesCount, 11, DifficultyMode.Normal);
            SetPvEExpParameter(7,  0,  MapLevelParameter.MinWavesCount, UnlockEvolveLevel, DifficultyMode.Normal);
            SetPvEExpParameter(7,  0,  MapLevelParameter.MaxWavesCount, UnlockEvolveLevel, DifficultyMode.Normal);
            SetPvEExpParameter(11, 0,  MapLevelParameter.MinWavesCount, 15, DifficultyMode.Normal);
            SetPvEExpParameter(11, 0,  MapLevelParameter.MaxWavesCount, 15, DifficultyMode.Normal);
            // Easy starts lower than Normal, at 9 waves, then rises to 11 at level 3 and reaches
            // 15 at level 16. Normal reaches 15 at level 11, so Easy gets there five levels later.
            SetPvEExpParameter(1,  10, MapLevelParameter.MinWavesCount, 9, DifficultyMode.Easy);
            SetPvEExpParameter(1,  10, MapLevelParameter.MaxWavesCount, 9, DifficultyMode.Easy);
            SetPvEExpParameter(3,  0, MapLevelParameter.MinWavesCount, 11, DifficultyMode.Easy);
            SetPvEExpParameter(3,  0, MapLevelParameter.MaxWavesCount, 11, DifficultyMode.Easy);
            SetPvEExpParameter(9,  0,  MapLevelParameter.MinWavesCount, UnlockEvolveLevel, DifficultyMode.Easy);
            SetPvEExpParameter(9,  0,  MapLevelParameter.MaxWavesCount, UnlockEvolveLevel, DifficultyMode.Easy);
            SetPvEExpParameter(16, 0,  MapLevelParameter.MinWavesCount, 15, DifficultyMode.Easy);
            SetPvEExpParameter(16, 0,  MapLevelParameter.MaxWavesCount, 15, DifficultyMode.Easy);
			
			// The literal 0 is passed where the other rows pass a DifficultyMode member. C#
			// converts the constant 0 implicitly to any enum type, which lets this compile; a
			// nonzero literal here would need a cast. The same form is used for the anomaly rows
			// further down.
			SetPvEExpParameter(3,  0, MapLevelParameter.MinTopologyLevel, 1, 0);
			SetPvEExpParameter(3,  0, MapLevelParameter.MaxTopologyLevel, 1, 0);
			
			// Raid and Replayable share steps: max topology 2 from level 6 and 3 from level 18.
			// Endless reaches the same limits later, at levels 15 and 22. Only MaxTopologyLevel is
			// set per session mode; the MinTopologyLevel row above is set through the PvE setter
			// alone.
			SetExpParameter(6,  0, SessionMode.Raid,       MapLevelParameter.MaxTopologyLevel, 2, DifficultyMode.None);
			SetExpParameter(6,  0, SessionMode.Replayable, MapLevelParameter.MaxTopologyLevel, 2, DifficultyMode.None);
			SetExpParameter(15, 0, SessionMode.Endless,    MapLevelParameter.MaxTopologyLevel, 2, DifficultyMode.None);
			SetExpParameter(18, 0, SessionMode.Raid,       MapLevelParameter.MaxTopologyLevel, 3, DifficultyMode.None);
			SetExpParameter(18, 0, SessionMode.Replayable, MapLevelParameter.MaxTopologyLevel, 3, DifficultyMode.None);
			SetExpParameter(22, 0, SessionMode.Endless,    MapLevelParameter.MaxTopologyLevel, 3, DifficultyMode.None);
			
			// These Hard rows are keyed at level 0 with chances of 50 and 5. The level 64 block
			// sets Hard to 15 and 2, and the UnlockRedLevel block sets them to 20 and 4.
			SetPvEExpParameter(0,  0, MapLevelParameter.OneMoreMajorTypesChance, 50, DifficultyMode.Hard);
			SetPvEExpParameter(0,  0, MapLevelParameter.TwoMoreMajorTypesChance, 5,  DifficultyMode.Hard);
			
            //1 by 1
            {
                // Level 64 is the first key that sets creep type counts, totem and anomaly
                // settings and event chance together. Each setting is given once per difficulty,
                // except the anomaly rows.
                var level = 64;

                // Minor and major creep type counts use equal min and max values. Easy and Normal
                // both get 4 minor and 2 major types; Hard swaps to 3 minor and 3 major.
                SetPvEExpParameter(level, 0, MapLevelParameter.MinCreepMinorTypesCount, 4, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxCreepMinorTypesCount, 4, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MinCreepMajorTypesCount, 2, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxCreepMajorTypesCount, 2, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 5, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance, 0, DifficultyMode.Easy);
                // Major wave chance is 45 for Easy and Normal and 55 for Hard. Later blocks raise
                // it, up to 55/60/65 at MaxEntityLevelForInterpolation and MaxLevel.
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         45, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MinCreepMinorTypesCount, 4, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxCreepMinorTypesCount, 4, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MinCreepMajorTypesCount, 2, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxCreepMajorTypesCount, 2, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 15, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance, 2, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         45, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MinCreepMinorTypesCount, 3, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxCreepMinorTypesCount, 3, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.MinCreepMajorTypesCount, 3, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxCreepMajorTypesCount, 3, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 15, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance, 2,  DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         55, DifficultyMode.Hard);
                // Easy and Normal get identical totem settings: 2–6 totems, type chances of 100,
                // 30, 0 and 5 for zero to three types. Every chance value in this method lies
                // between 0 and 100.
                SetPvEExpParameter(level, 0, MapLevelParameter.MinTotemsCount, 2, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxTotemsCount, 6, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.ZeroTotemTypeChance,   100, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneTotemTypeChance,     30, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoTotemTypesChance,     0, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.ThreeTotemTypesChance,   5, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MinTotemsCount, 2, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxTotemsCount, 6, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.ZeroTotemTypeChance,   100, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneTotemTypeChance,     30, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoTotemTypesChance,     0, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.ThreeTotemTypesChance,   5, DifficultyMode.Normal);
                // Hard raises the totem range to 4–8, with a OneTotemTypeChance of 100, a
                // TwoTotemTypesChance of 10 and a ThreeTotemTypesChance of 50.
                SetPvEExpParameter(level, 0, MapLevelParameter.MinTotemsCount, 4, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxTotemsCount, 8, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.ZeroTotemTypeChance,   100, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneTotemTypeChance,    100, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoTotemTypesChance,    10, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.ThreeTotemTypesChance,  50, DifficultyMode.Hard);
                // Anomaly rows pass 0 as the difficulty, so each anomaly setting here is given
                // once rather than per difficulty. Count 2–6; type chances 100, 85, 0 and 15.
                SetPvEExpParameter(level, 0, MapLevelParameter.MinAnomaliesCount,       2, 0);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxAnomaliesCount,       6, 0);
                SetPvEExpParameter(level, 0, MapLevelParameter.ZeroAnomalyTypeChance, 100, 0);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneAnomalyTypeChance,   85, 0);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoAnomalyTypesChance,   0, 0);
                SetPvEExpParameter(level, 0, MapLevelParameter.ThreeAnomalyTypesChance,15, 0);
                // Event chance scales with difficulty: 10 for Easy, 20 for Normal and 35 for Hard.
                // The level 67 block repeats exactly these three values.
                SetPvEExpParameter(level, 0, MapLevelParameter.EventChance,            10, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.EventChance,            20, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.EventChance,            35, DifficultyMode.Hard);
            }

            {
                // Two separate blocks both use level 67. This one sets only EventChance and the
                // next sets only anomaly parameters, so the two blocks share no parameter, and
                // neither writes a row the other also writes.
                var level = 67;

                SetPvEExpParameter(level, 0, MapLevelParameter.EventChance, 10, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.EventChance, 20, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.EventChance, 35, DifficultyMode.Hard);
            }

			{
				var level = 67;
				
	            SetPvEExpParameter(level, 0, MapLevelParameter.MinAnomaliesCount,       3, 0);
	            SetPvEExpParameter(level, 0, MapLevelParameter.MaxAnomaliesCount,       8, 0);
	            // Compared with level 64, the anomaly count widens from 2–6 to 3–8.
	            // ZeroAnomalyTypeChance drops from 100 to 60, OneAnomalyTypeChance rises from 85
	            // to 100, TwoAnomalyTypesChance from 0 to 10 and ThreeAnomalyTypesChance from 15
	            // to 30.
	            SetPvEExpParameter(level, 0, MapLevelParameter.ZeroAnomalyTypeChance,  60, 0);
	            SetPvEExpParameter(level, 0, MapLevelParameter.OneAnomalyTypeChance,  100, 0);
	            SetPvEExpParameter(level, 0, MapLevelParameter.TwoAnomalyTypesChance,  10, 0);
	            SetPvEExpParameter(level, 0, MapLevelParameter.ThreeAnomalyTypesChance,30, 0);
			}
			
            //1 by 1
            {
                // Keyed at the UnlockRedLevel constant rather than a literal, so moving that
                // constant moves this whole block. The same constant also drives the computed
                // level of the next block.
                var level = UnlockRedLevel;

                // Easy and Normal again match each other: 2–8 totems and type chances of 100, 50,
                // 5 and 15, all up from the level 64 values.
                SetPvEExpParameter(level, 0, MapLevelParameter.MinTotemsCount, 2, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxTotemsCount, 8, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.ZeroTotemTypeChance,  100, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneTotemTypeChance,    50, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoTotemTypesChance,    5, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.ThreeTotemTypesChance, 15, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MinTotemsCount, 2, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxTotemsCount, 8, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.ZeroTotemTypeChance,  100, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneTotemTypeChance,    50, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoTotemTypesChance,    5, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.ThreeTotemTypesChance, 15, DifficultyMode.Normal);
                // Hard gets 3–10 totems. ZeroTotemTypeChance is 50, lower than Easy and Normal,
                // while OneTotemTypeChance and ThreeTotemTypesChance are both 100.
                SetPvEExpParameter(level, 0, MapLevelParameter.MinTotemsCount, 3, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.MaxTotemsCount, 10, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.ZeroTotemTypeChance,   50, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneTotemTypeChance,   100, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoTotemTypesChance,   10, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.ThreeTotemTypesChance,100, DifficultyMode.Hard);
                // Major-type chances at this level are 10/0 for Easy and 20/4 for both Normal and
                // Hard. Major wave chance is 45, 50 and 60.
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 10, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance,  0, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         45, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 20, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance,  4, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         50, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 20, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance,  4, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         60, DifficultyMode.Hard);
            }

            //1 by 3
            {
                // 3f/3f evaluates to 1, so the expression reduces to UnlockRedLevel + (75 −
                // UnlockRedLevel), and the int cast gives 75. For example, with UnlockRedLevel at
                // 70 it computes 70 + 1 × 5 = 75. A numerator of 1 would land a third of the way:
                // 70 + (1/3) × 5 ≈ 71.67, which the cast truncates to 71. The float step can
                // matter only for values too large for float to hold exactly.
                var level = (int)(UnlockRedLevel + (3f/ 3f) * (75 - UnlockRedLevel));

                // At the computed level, Normal and Hard share major-type chances of 30/10, and
                // Easy has 15/0. Major wave chance is 50, 55 and 60. Each value is at or above its
                // UnlockRedLevel counterpart.
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 15, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance,  0, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         50, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 30, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance, 10, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         55, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 30, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance, 10, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         60, DifficultyMode.Hard);
            }

            //1 by 1
            {
                // The MaxEntityLevelForInterpolation block and the MaxLevel block below set
                // exactly the same nine rows with the same values. Change them together to keep
                // them matching.
                var level = MaxEntityLevelForInterpolation;

                // Easy keeps TwoMoreMajorTypesChance at 0 in every block that sets it, from level
                // 64 on. Here its OneMoreMajorTypesChance reaches 20 and its major wave chance 55.
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 20, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance,  0, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         55, DifficultyMode.Easy);
                // Normal and Hard share major-type chances of 35/15 and differ only in major wave
                // chance: 60 for Normal, 65 for Hard.
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 35, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance, 15, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         60, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 35, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance, 15, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         65, DifficultyMode.Hard);
            }

            {
                // Keyed at the MaxLevel constant with the same values as the preceding block. Of
                // the level keys set in this method, this is the last one.
                var level = MaxLevel;

                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 20, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance,  0, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         55, DifficultyMode.Easy);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 35, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance, 15, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         60, DifficultyMode.Normal);
                SetPvEExpParameter(level, 0, MapLevelParameter.OneMoreMajorTypesChance, 35, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.TwoMoreMajorTypesChance, 15, DifficultyMode.Hard);
                SetPvEExpParameter(level, 0, MapLevelParameter.MajorWaveChance,         65, DifficultyMode.Hard);
            }
        }
		
    }


}
