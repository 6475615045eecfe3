/*
 * Holds the settings for a prime component: player damage, teleport speed and time, an additional
 * modifier and an entity filter, and Create builds the component from them.
 */
using UnityEngine;

namespace PWD
{
    public class PrimeComponentSettings : EntityComponentSettings, IWithFilterSettings
    {
        public int PlayerDamage;
        public float TeleportMoveSpeed;
        public float TeleportTime;
        public ModifierSettings AdditionalMod;

        public EntityFilterSettings FilterSettings { get; set; }

        public override IEntityComponent Create()
        {
            return new PrimeComponent(this);
        }
    }
}
