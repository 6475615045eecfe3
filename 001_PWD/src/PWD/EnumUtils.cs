/*
 * Returns an enum's largest member value as an int; AbilityTypes gives 128.
 */
using System;
using System.Linq;

namespace PWD
{
    public static class EnumUtils
    {
        public static int GetMaxValue(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<object>().Max(value => Convert.ToInt32(value));
        }
    }
}
