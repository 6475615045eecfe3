/*
 * Buff that damages its owner each time UnderSilenceCast is called, recalculating from
 * Settings.Damage while the caster lives and otherwise reusing the amount computed at init.
 */
namespace PWD
{
    public class AbilityUnderSilence : AbilityBuff
    {
        private DamageCalculator.DamageResult _damage;
        
        public AbilityUnderSilence(AbilitySettings settings, Entity caster) : base(settings, caster)
        {
        }

        protected override void OnInit()
        {
            base.OnInit();

            // Computed here so later calls still have an amount after the caster is gone.
            if (Settings.Damage != null)
                _damage = DamageCalculator.CalcDamage(Settings.Damage, Caster, Owner);
            else
                _damage = new DamageCalculator.DamageResult();
        }

        public override void UnderSilenceCast()
        {
            if (Caster != null && Caster.State != EntityStates.PendingDestroy && Settings.Damage != null)
                _damage = DamageCalculator.CalcDamage(Settings.Damage, Caster, Owner);

            // Nothing is dealt or logged unless Value is above zero.
            if (_damage.Value > 0f)
            {
                Owner.Health.DealDamage(_damage.Value, Caster);

                if (CombatLogger.Enabled)
                    CombatLogger.PutDamage($"UnderSilenceAbility_{Id}", Caster, Owner, _damage, 0);
            }
        }
    }
}
