/*
 * Holds the settings for a prime attract component: update condition, cooldown and cone angle
 * getters, a cast flag, a target count, an entity filter and sort order. Create builds the
 * component from them.
 */
using UnityEngine;

namespace PWD
{
    public class PrimeAttractComponentSettings : EntityComponentSettings, IWithFilterSettings, IWithSorter
    {
        public UpdateCondition UpdateCondition;
        public ModifierGetter Cooldown;
        public ModifierGetter ConeAngle;
        public bool PlayCast;
        public int TargetsCount;
        public EntityFilterSettings FilterSettings { get; set; }
        public EntityComparers[] SortSettings { get; set; }

        public override IEntityComponent Create()
        {
            return new PrimeAttractComponent(this);
        }
    }
}
