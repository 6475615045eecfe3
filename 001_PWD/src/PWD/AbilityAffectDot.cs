/*
 * Applies a damage- or heal-over-time ability around its owner within Settings.Radius. On each
 * tick from the base class, the AOE flag hits every filtered entity in range. Otherwise the Infect
 * flag has the caster cast the same ability on one nearby entity, and every instance in that chain
 * shares one set of infected ids, so no entity is infected twice.
 */
using System.Collections.Generic;

namespace PWD
{
    public class AbilityAffectDot : AbilityDot
    {
        /// <summary>
        /// Built once in OnInit from Settings.FilterSettings and reused for every radius query; it
        /// stays null when there are no filter settings.
        /// </summary>
        private EntityFilter _filter;
        /// <summary>
        /// Ids already reached by this infection chain; created lazily and handed by reference to
        /// each newly infected instance.
        /// </summary>
        private HashSet<long> _infected;

        public AbilityAffectDot(AbilitySettings settings, Entity caster) : base(settings, caster)
        {
        }

        protected override void OnInit()
        {
            base.OnInit();
            if (_filter == null && Settings.FilterSettings != null)
                _filter = Settings.FilterSettings.GetFilter();
        }

        protected override void OnDamage(float damagePerTick)
        {
            if (Settings.Radius > 0f)
            {
                if ((Settings.AbilityType & AbilityTypes.AOE) == AbilityTypes.AOE)
                {
                    foreach (var e in EntityManager.Instance.GetEntitiesInRadius(Owner, Settings.Radius, _filter))
                    {
                        DamageCalculator.DamageResult dmg;
                        // While the caster is alive, damage is computed per target from
                        // Settings.Damage; otherwise the base tick value is used as is.
                        if (Caster != null && Caster.State != EntityStates.PendingDestroy)
                            dmg = DamageCalculator.CalcDamage(Settings.Damage, Caster, e);
                        else
                            dmg = new DamageCalculator.DamageResult() {Value = damagePerTick};

                        e.Health.DealDamage(dmg.Value, Caster);

                        if (CombatLogger.Enabled)
                            CombatLogger.PutDamage($"AOEDamageAbility_{Id}", Caster, e, dmg, 0);
                    }
                }
                else if ((Settings.AbilityType & AbilityTypes.Infect) == AbilityTypes.Infect)
                {
                    InfectEntities();
                }
            }
        }

        protected override void OnHeal(float healPerTick)
        {
            if (Settings.Radius > 0f)
            {
                if ((Settings.AbilityType & AbilityTypes.AOE) == AbilityTypes.AOE)
                {
                    foreach (var e in EntityManager.Instance.GetEntitiesInRadius(Owner, Settings.Radius, _filter))
                    {
                        // While the caster lives, the parameter is replaced by a per-target heal
                        // from Settings.Heal; otherwise the base tick value is applied.
                        if (Caster != null && Caster.State != EntityStates.PendingDestroy)
                            healPerTick = DamageCalculator.CalcHeal(Settings.Heal, Caster, e);
                        
                        e.Health.Heal(healPerTick);

                        if (CombatLogger.Enabled)
                            CombatLogger.PutHeal($"AOEHealAbility_{Id}", Caster, e, healPerTick);
                    }
                }
                else if ((Settings.AbilityType & AbilityTypes.Infect) == AbilityTypes.Infect)
                {
                    InfectEntities();
                }
            }
        }

        private void InfectEntities()
        {
            if (Caster != null)
            {
                // The owner's id is seeded first so the chain never reinfects the entity it
                // started from.
                if (_infected == null)
                {
                    _infected = new HashSet<long>();
                    _infected.Add(Owner.Id);
                }

                var entities = EntityManager.Instance.GetEntitiesInRadius(Owner, Settings.Radius, _filter);
                foreach (var e in entities)
                {
                    if (_infected.Contains(e.Id))
                        continue;
                    
                    // Entities that already carry an ability with this Id are skipped, whatever
                    // chain it came from.
                    var ability = e.GetAbility(Id);
                    if (ability == null)
                    {
                        if (Caster.CastAbility(e, Id, Settings, $"InfectAbility_{Id}"))
                        {
                            _infected.Add(e.Id);

                            ability = e.GetAbility(Id);
                            (ability as AbilityAffectDot)._infected = _infected;
                            // Stopping after the first successful cast limits spreading to one new
                            // entity per tick; a failed cast moves on to the next candidate.
                            break;
                        }
                    }
                }
            }
        }

        public override string GetDescription()
        {
            // A radius of 4 gives "<base description>, radius: 4".
            if (Settings.Radius > 0f)
                return string.Format("{0}, radius: {1}", base.GetDescription(), Settings.Radius);

            return base.GetDescription();
        }
    }
}
