/*
 * Settings that create a PrimeMineComponent, holding an entity filter, a prime count and the
 * settings of the entity it primes.
 */
using UnityEngine;

namespace PWD
{
    public class PrimeMineComponentSettings : EntityComponentSettings, IWithFilterSettings
    {
        public EntityFilterSettings FilterSettings { get; set; }

        public int PrimeCount;

        public EntitySettings PrimeEntitySettings;

        public override IEntityComponent Create()
        {
            return new PrimeMineComponent(this);
        }

        public override EntitySettings[] GetEntitySettings()
        {
            // Returns null rather than an empty array when no prime entity settings are assigned.
            if (PrimeEntitySettings == null)
            {
                return null;
            }
            return new EntitySettings[] { PrimeEntitySettings };
        }
    }
}
