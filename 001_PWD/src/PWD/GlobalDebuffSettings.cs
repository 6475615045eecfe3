/*
 * Pairs a settings object with the component it builds. The settings carry an entity filter, an
 * ability and an optional cooldown, and Create wraps them in a GlobalDebuffComponent. On each
 * update of a living owner, the component casts the ability on every filtered entity within the
 * owner's Range modifier. With a cooldown, this sweep runs at most once per cooldown period;
 * without one, it runs on every update.
 */
using UnityEngine;


namespace PWD
{
    public class GlobalDebuffSettings : EntityComponentSettings, IWithFilterSettings, IWithAbilitySettings
    {
        public GlobalDebuffSettings()
        {
        }

        public EntityFilterSettings FilterSettings { get; set; }

        public AbilitySettings AbilitySettings { get; set; }

        public override IEntityComponent Create()
        {
            return new GlobalDebuffComponent(this);
        }

        public ModifierGetter Cooldown { get; set; }
    }


    public class GlobalDebuffComponent : EntityComponent<GlobalDebuffSettings>
    {
        private float _nextUpdateTime;

        public GlobalDebuffComponent(GlobalDebuffSettings settings) : base(settings)
        {
        }

        protected override void OnStart()
        {
            if (Settings.Cooldown != null)
            {
                // A start time far below Timer lets the first update pass the cooldown check, so
                // the first sweep is immediate.
                _nextUpdateTime = -1000;
            }
        }

        protected override void OnUpdate(float deltaTime)
        {
            if (Owner.State != EntityStates.Alive)
            {
                return;
            }

            if (Settings.Cooldown != null)
            {
                if (_nextUpdateTime > Timer)
                {
                    return;
                }

                // The cooldown is re-read from the owner's modifiers on each sweep, so changes
                // take effect on the next interval. For example, Timer 5 with cooldown 2 schedules
                // the next sweep at 7.
                _nextUpdateTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
            }

            var entities = EntityManager.Instance.GetEntitiesInRadius(Owner,Owner.Modifiers.Range,Filter);
            foreach (var entity in entities)
            {
                Owner.CastAbility(entity,AbilityId, Settings.AbilitySettings, "DebuffApply");
            }
        }
    }
}
