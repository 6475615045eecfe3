/*
 * Holds serializable shot-supply data: shot count, start charge and recharge settings.
 */
using System;

namespace PWD
{
    [Serializable]
    public class Ammunition
    {
        public int ShotsCount;
        public bool ChargedOnStart;
        public ModifierGetter Recharge;
        public bool FullRecharge;
    }
}
