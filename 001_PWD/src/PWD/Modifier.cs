/*
 * Holds typed, grouped modifier values and merges all modifiers of one type on an entity into a
 * single number. Modifier fixes its type and group at construction but keeps Value settable.
 * ModifierTypeInfo wraps a calculation function with an optional upper cap.
 * ModifierGroupCalculator keeps one accumulator slot per group in a reused array. Each public
 * method resets the array, folds matching modifiers into their group's slot by summing, by largest
 * magnitude or by percent compounding, then merges the slots into one result, handling slot 5
 * apart by scaling it with FuseLevel - 1.
 */
using System;
using UnityEngine;

namespace PWD
{
    public class Modifier
    {
        public Modifier(ModifierTypes modifierType, float value, ModifierGroups group = ModifierGroups.None)
        {
            ModifierType = modifierType;
            Value = value;
            Group = group;
        }

        /// <summary>
        /// Casts settings.Value to float and takes the group from the settings instead of the None
        /// default.
        /// </summary>
        public Modifier(ModifierSettings settings) : this(settings.ModType, (float)settings.Value, settings.Group)
        {
        }

        public ModifierTypes ModifierType { get; private set; }
        public ModifierGroups Group { get; private set; }
        public float Value { get; set; }

        /// <summary>
        /// Builds a new instance with the same type, group and value, so changing the clone's Value
        /// leaves this one unchanged.
        /// </summary>
        public Modifier Clone()
        {
            return new Modifier(this.ModifierType, this.Value, this.Group);
        }
    }

    public class ModifierTypeInfo
    {
        public ModifierTypes[] Affects;
        public bool IsVisible;
        public bool IsMain;
        public string Format;
        /// <summary>
        /// Null means no cap.
        /// </summary>
        public float? MaxValue;
        public Func<EntityModifiers, float> CalculateFunction;

        /// <summary>
        /// Caps the computed value from above only; values at or below MaxValue, negatives
        /// included, pass through. Example: MaxValue 75 and a computed 90 give 75.
        /// </summary>
        public float Calculate(EntityModifiers entityModifiers)
        {
            float value = CalculateFunction(entityModifiers);
            if (MaxValue != null && value > MaxValue.Value)
            {
                return MaxValue.Value;
            }
            return value;
        }
    }

    public class ModifierGroupCalculator
    {
        /// <summary>
        /// One slot per group, indexed by the int value of ModifierGroups and reused by every call
        /// on this instance.
        /// </summary>
        private float[] _values;
        /// <summary>
        /// True once any matching modifier has been seen. Reset uses it to skip zeroing an array
        /// that is already all zero, and each Get method uses it to return its default when nothing
        /// matched.
        /// </summary>
        private bool _changed;

        public ModifierGroupCalculator()
        {
            // Sized one past the value EnumUtils.GetMaxValue gives for ModifierGroups, so a
            // group's int value can index the array directly.
            _values = new float[EnumUtils.GetMaxValue(typeof(ModifierGroups)) + 1];
        }

        private void Reset()
        {
            if (_changed)
            {
                for (int i = 0; i < _values.Length; i++)
                {
                    _values[i] = 0;
                }

                _changed = false;
            }
        }

        /// <summary>
        /// Groups whose modifiers add up within their slot.
        /// </summary>
        private bool IsSum(ModifierGroups group)
        {
            return group == ModifierGroups.RuneSum || group == ModifierGroups.UpgradeSum || group == ModifierGroups.AbilitySum || group == ModifierGroups.TriggerSum;
        }

        /// <summary>
        /// Groups whose slot keeps a single modifier: the one with the largest absolute value in
        /// GetSum, GetMult and GetMax, and the largest raw value in the two percent methods.
        /// </summary>
        private bool IsMax(ModifierGroups group)
        {
            return group == ModifierGroups.AbilityMax || group == ModifierGroups.FuseAdd;
        }

        /// <summary>
        /// Group 0 and sum groups add within their slot, and max groups keep the value of largest
        /// magnitude. Other groups contribute nothing but still count as a match. Every slot except
        /// 5 is then added together. Example: group-0 values 3 and 4 plus a max-group pair -5 and 2
        /// give 7 + (-5) = 2.
        /// </summary>
        public float GetSum(EntityModifiers entityModifiers, ModifierTypes modType, float defaultValue = 0)
        {
            Reset();
            foreach (var modifier in entityModifiers)
            {
                if (modifier.ModifierType == modType)
                {
                    int g = (int)modifier.Group;
                    if (IsSum(modifier.Group) || g == 0)
                    {
                        _values[g] += modifier.Value;
                    }
                    else if (IsMax(modifier.Group) && (Mathf.Abs(_values[g]) < Mathf.Abs(modifier.Value)))
                    {
                        _values[g] = modifier.Value;
                    }
                    _changed = true;
                }
            }

            if (!_changed)
            {
                return defaultValue;
            }

            float result = 0;
            for (int i = 0; i < _values.Length; i++)
            {
                if (i != 5) result += _values[i];
            }

            // Slot 5 is added once for each FuseLevel above 1; for example, slot 5 holding 2 at
            // FuseLevel 3 adds 4. At FuseLevel 1 or below it adds nothing.
            if (_values[5] != 0 && entityModifiers.FuseLevel > 1)
            {
                result += _values[5] * (entityModifiers.FuseLevel - 1);
            }

            return result;
        }

        /// <summary>
        /// Here group 0 keeps its largest-magnitude value like a max group instead of summing, and
        /// other non-sum, non-max groups are ignored. The nonzero slots other than 5 are multiplied
        /// starting from 1, so empty slots do not zero the product; slots of 1.5 and 2 give 3.
        /// </summary>
        public float GetMult(EntityModifiers entityModifiers, ModifierTypes modType, float defaultValue = 0)
        {
            Reset();
            foreach (var modifier in entityModifiers)
            {
                if (modifier.ModifierType == modType)
                {
                    int g = (int)modifier.Group;
                    if (IsSum(modifier.Group))
                    {
                        _values[g] += modifier.Value;
                    }
                    else if (IsMax(modifier.Group) || g == 0)
                    {
                        if (Mathf.Abs(_values[g]) < Mathf.Abs(modifier.Value))
                        {
                            _values[g] = modifier.Value;
                        }
                    }
                    _changed = true;
                }
            }

            if (!_changed)
            {
                return defaultValue;
            }

            float result = 1;
            for (int i = 0; i < _values.Length; i++)
            {
                if (i != 5 && _values[i] != 0)
                {
                    result *= _values[i];
                }
            }

            if (_values[5] != 0 && entityModifiers.FuseLevel > 1)
            {
                // Slot 5 is added to the product rather than multiplied into it, scaled by
                // FuseLevel - 1.
                result += _values[5] * (entityModifiers.FuseLevel - 1);
            }

            return result;
        }

        /// <summary>
        /// Fills the slots as GetMult does, then returns the slot other than 5 with the largest
        /// absolute value, keeping its sign; slots 3 and -7 give -7.
        /// </summary>
        public float GetMax(EntityModifiers entityModifiers, ModifierTypes modType, float defaultValue = 0)
        {
            Reset();
            foreach (var modifier in entityModifiers)
            {
                if (modifier.ModifierType == modType)
                {
                    int g = (int)modifier.Group;
                    if (IsSum(modifier.Group))
                    {
                        _values[g] += modifier.Value;
                    }
                    else if (IsMax(modifier.Group) || g == 0)
                    {
                        if (Mathf.Abs(_values[g]) < Mathf.Abs(modifier.Value))
                        {
                            _values[g] = modifier.Value;
                        }
                    }
                    _changed = true;
                }
            }

            if (!_changed)
            {
                return defaultValue;
            }

            float result = 0;
            for (int i = 0; i < _values.Length; i++)
            {
                if (i != 5 && Mathf.Abs(result) < Mathf.Abs(_values[i]))
                {
                    result = _values[i];
                }
            }

            if (_values[5] != 0 && entityModifiers.FuseLevel > 1)
            {
                result += _values[5] * (entityModifiers.FuseLevel - 1);
            }

            return result;
        }

        /// <summary>
        /// Treats values as percentages that stack multiplicatively, and returns 0 when nothing
        /// matches. Groups that are neither sum nor max compound within their slot: 20 then 50 give
        /// (1 - 0.8 * 0.5) * 100 = 60.
        /// </summary>
        public float GetMultPercentReduction(EntityModifiers entityModifiers, ModifierTypes modType)
        {
            Reset();
            foreach (var modifier in entityModifiers)
            {
                if (modifier.ModifierType == modType)
                {
                    int g = (int)modifier.Group;
                    if (IsSum(modifier.Group))
                    {
                        _values[g] += modifier.Value;
                    }
                    else if (IsMax(modifier.Group))
                    {
                        if (_values[g] < modifier.Value)
                        {
                            _values[g] = modifier.Value;
                        }
                    }
                    else
                    {
                        float r = (1 - (1 - _values[g] / 100f) * (1 - modifier.Value / 100f)) * 100;
                        // A compounded slot is clamped so it never goes below 0.
                        _values[g] = r < 0 ? 0 : r;
                    }
                    _changed = true;
                }
            }

            if (!_changed)
            {
                return 0;
            }

            // Positive slots combine the same way: their remaining fractions (1 - v/100) are
            // multiplied, and 100 times the missing part is returned. Two slots of 50 give (1 -
            // 0.25) * 100 = 75.
            float result = 1;
            for (int i = 0; i < _values.Length; i++)
            {
                if (i != 5 && _values[i] > 0)
                {
                    result *= (1 - _values[i] / 100.0f);
                }
            }

            if (_values[5] > 0 && entityModifiers.FuseLevel > 1)
            {
                // Slot 5 adds a reduction of its value times (FuseLevel - 1) percent, and is
                // applied only when positive.
                result *= 1f - _values[5] * (entityModifiers.FuseLevel - 1) / 100f;
            }

            result = (1f - result) * 100;
            if (result < 0)
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Compounds percentage bonuses: 20 then 50 in a compounding group give (1.2 * 1.5 - 1) *
        /// 100 = 80. Only positive slots other than 5 feed the product, and the result is the
        /// combined gain over 1 as a percentage. If nothing matches, it returns 0.
        /// </summary>
        public float GetMultPercentBonus(EntityModifiers entityModifiers, ModifierTypes modType)
        {
            Reset();
            foreach (var modifier in entityModifiers)
            {
                if (modifier.ModifierType == modType)
                {
                    int g = (int)modifier.Group;
                    if (IsSum(modifier.Group))
                    {
                        _values[g] += modifier.Value;
                    }
                    else if (IsMax(modifier.Group))
                    {
                        if (_values[g] < modifier.Value)
                        {
                            _values[g] = modifier.Value;
                        }
                    }
                    else
                    {
                        float r = ((1 + _values[g] / 100f) * (1 + modifier.Value / 100f) - 1) * 100;
                        _values[g] = r < 0 ? 0 : r;
                    }

                    _changed = true;
                }
            }

            if (!_changed)
            {
                return 0;
            }

            float result = 1;
            for (int i = 0; i < _values.Length; i++)
            {
                if (i != 5 && _values[i] > 0)
                {
                    result *= (1 + _values[i] / 100.0f);
                }
            }

            if (_values[5] != 0 && entityModifiers.FuseLevel > 1)
            {
                // Unlike the reduction method, slot 5 is applied whenever it is nonzero, so a
                // negative slot 5 lowers the bonus.
                result *= 1f + _values[5] * (entityModifiers.FuseLevel - 1) / 100f;
            }

            return (result - 1f) * 100f;
        }
    }
}
