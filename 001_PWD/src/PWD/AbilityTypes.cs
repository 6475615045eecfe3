/*
 * Ability kinds as bit flags; each member is a distinct power of two, so several can combine.
 */
using System;

namespace PWD
{
    [Flags]
    public enum AbilityTypes
    {
        None = 0,
        Buff = 1 << 0,
        Debuff = 1 << 1,
        Dot = 1 << 2,
        AOE = 1 << 3,
        Infect = 1 << 4,
        Inheritable = 1 << 5,
        Removable = 1 << 6,
        UnderSilenceDamage = 1 << 7
    }
}
