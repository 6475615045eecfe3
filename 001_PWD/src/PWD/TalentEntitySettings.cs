/*
 * Bundles the flags, modifiers, components and abilities that a named talent carries.
 */
using System;

namespace PWD
{
    public class TalentEntitySettings
    {
        public string TalentName;
        public EntityFlags Flags;
        public ModifierSettings[] Modifiers;
        public EntityComponentSettings[] Components;
        public AbilitySettings[] Abilities;
    }
}
