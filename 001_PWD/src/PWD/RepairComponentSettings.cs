/*
 * Settings that create a RepairComponent: heal per tick, a tick cooldown read through a modifier
 * getter, and optional recover modifiers.
 */
using UnityEngine;

namespace PWD
{
    public class RepairComponentSettings : EntityComponentSettings
    {
        public Heal HealPerTick;
        public ModifierGetter TickCooldown;

        public bool Recovering;
        public ModifierSettings[] RecoverModifiers;


        public override IEntityComponent Create()
        {
            return new RepairComponent(this);
        }
    }
}
