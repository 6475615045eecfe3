/*
 * Computes a scalar from a fixed Value, optionally scaled by one of the source entity's modifier
 * values and by its effectiveness coefficient.
 */
using System;

namespace PWD
{
    [Serializable]
    public class ModifierGetter
    {
        public bool DependsEffectiveness;

        public float Value;

        public ModifierTypes ModType;
        public bool InverseModValue;

        /// <summary>
        /// Lets a plain number stand in for a getter: 5f becomes Value 5 with no modifier type.
        /// </summary>
        public static implicit operator ModifierGetter(float value)
        {
            return new ModifierGetter { Value = value };
        }

        /// <summary>
        /// Never reads the source's modifier value, and both InverseModValue branches are equal.
        /// The result is Value times effectiveness, or only the effectiveness when ModType is 0.
        /// </summary>
        public float GetValueCoef(EntityModifiers source)
        {
            if (ModType == 0)
                return 1 * (DependsEffectiveness ? source.EffectivenessCoef : 1);
            else
                return InverseModValue ? 1 * Value * (DependsEffectiveness ? source.EffectivenessCoef : 1) : 1 * Value * (DependsEffectiveness ? source.EffectivenessCoef : 1);
        }

        /// <summary>
        /// Example: Value 2, a modifier value of 4 and effectiveness 1.25 give 10, or 0.625 when
        /// inverted. An inverted modifier value of 0 gives infinity through float division.
        /// </summary>
        public float GetValue(EntityModifiers source)
        {
            if (ModType == 0)
                return Value * (DependsEffectiveness ? source.EffectivenessCoef : 1);
            else
                return InverseModValue ? 1 / source.GetValue(ModType) * Value * (DependsEffectiveness ? source.EffectivenessCoef : 1) : source.GetValue(ModType) * Value * (DependsEffectiveness ? source.EffectivenessCoef : 1);
        }

        /// <summary>
        /// Same calculation as GetValue, but the caller supplies the effectiveness coefficient.
        /// </summary>
        public float GetValue(EntityModifiers source, float effectivenessCoef)
        {
            if (ModType == 0)
                return Value * (DependsEffectiveness ? effectivenessCoef : 1);
            else
                return InverseModValue ? 1 / source.GetValue(ModType) * Value * (DependsEffectiveness ? effectivenessCoef : 1) : source.GetValue(ModType) * Value * (DependsEffectiveness ? effectivenessCoef : 1);
        }
    }
}
