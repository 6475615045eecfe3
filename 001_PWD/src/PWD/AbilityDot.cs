/*
 * Applies periodic damage and/or healing to the owner at a fixed tick interval. OnInit, reached
 * through Apply or Refresh, works out the tick count and interval from the duration and
 * precomputes the per-tick amounts. Update, called every frame, fires ticks against Owner.Timer
 * and handles the owner's death according to OnDeadBehavior. Once the ticks run out, it removes
 * the ability from its owner. Subclasses hook into OnDamage and OnHeal.
 */
using System.Text;
using UnityEngine;

namespace PWD {
    public class AbilityDot : Ability {
        /// <summary>
        /// Owner.Timer value after which the next tick fires. It stays negative until first
        /// initialised, so a Refresh keeps the running schedule.
        /// </summary>
        private float _nextTickTime = -1f;
        private DamageCalculator.DamageResult _damagePerTick;
        private float _healPerTick;
        /// <summary>
        /// Ticks left; set to int.MaxValue when the duration is zero or less, which makes the
        /// effect effectively unlimited.
        /// </summary>
        private int _ticksCount;
        private float _tickDuration;

        public AbilityDot(AbilitySettings settings, Entity caster) : base(settings, caster) { }

        protected override void OnInit() {
            UpdateModifiers(Settings.Modifiers, Settings.DependentModifiers);

            var duration = GetDuration();
            // Positive durations are split into whole ticks, with at least one. Duration 2.5 at 1
            // tick per second gives 2 ticks of 1.25 s; duration 0.3 gives 1 tick of 0.3 s.
            if (duration <= 0f) {
                _ticksCount = int.MaxValue;
                _tickDuration = 1f / Settings.TicksPerSecond;
            } else {
                _ticksCount = Mathf.Max((int)(duration * Settings.TicksPerSecond), 1);
                _tickDuration = duration / _ticksCount;
            }

            if (Settings.Damage != null) {
                _damagePerTick = DamageCalculator.CalcDamage(Settings.Damage, Caster, Owner);
            } else {
                _damagePerTick = default(DamageCalculator.DamageResult);
            }

            if (Settings.Heal != null) {
                _healPerTick = DamageCalculator.CalcHeal(Settings.Heal, Caster, Owner);
            } else {
                _healPerTick = 0f;
            }

            if (_nextTickTime < 0f) {
                _nextTickTime = Owner.Timer + _tickDuration;
            }
        }

        public override void Update(float deltaTime) {
            // When the owner is dead, Cancel removes the ability and Stay freezes it without
            // ticking. CallTargetHit reports a hit to a live caster and then removes the ability.
            // Any other behaviour carries on ticking, although damage and heal apply only to a
            // living owner.
            if (Owner.State == EntityStates.Dead) {
                if (Settings.OnDeadBehavior == OnDeadBehaviors.Cancel) {
                    Owner.RemoveAbility(this);
                    return;
                }

                if (Settings.OnDeadBehavior == OnDeadBehaviors.Stay) {
                    return;
                }

                if (Settings.OnDeadBehavior == OnDeadBehaviors.CallTargetHit) {
                    if (Caster != null && Caster.State != EntityStates.PendingDestroy) {
                        Caster.OnTargetHit(Owner, Owner.View.MainTransform.position, Settings.SourceName);
                    }

                    Owner.RemoveAbility(this);
                    return;
                }
            }

            // Once the ticks are exhausted the ability removes itself, unless it is configured to
            // linger while the owner is silenced or stunned.
            if (_ticksCount == 0) {
                if (Settings.DontRemoveUnderSilenceOrStun && (Owner.Modifiers.Silence || Owner.Modifiers.Stun)) {
                    return;
                }

                Owner.RemoveAbility(this);
                return;
            }

            // Amounts are recalculated each tick while the caster is available, so changes in
            // caster or owner stats take effect; otherwise the last computed values are reused.
            if (_nextTickTime < Owner.Timer) {
                --_ticksCount;
                if (Caster != null && Caster.State != EntityStates.PendingDestroy) {
                    if (Settings.Damage != null) {
                        _damagePerTick = DamageCalculator.CalcDamage(Settings.Damage, Caster, Owner);
                    }

                    if (Settings.Heal != null) {
                        _healPerTick = DamageCalculator.CalcHeal(Settings.Heal, Caster, Owner);
                    }
                }

                if (Owner.State == EntityStates.Alive) {
                    if (_damagePerTick.Value > 0f) {
                        Owner.Health.DealDamage(_damagePerTick.Value, Caster);
                        if (CombatLogger.Enabled) {
                            CombatLogger.PutDamage("DotDamageAbility_" + Id, Caster, Owner, _damagePerTick);
                        }

                        OnDamage(_damagePerTick.Value);
                    }

                    if (_healPerTick > 0f) {
                        Owner.Health.Heal(_healPerTick);
                        if (CombatLogger.Enabled) {
                            CombatLogger.PutHeal("DotHealAbility_" + Id, Caster, Owner, _healPerTick);
                        }

                        OnHeal(_healPerTick);
                    }
                }

                // The next tick is scheduled from the current time rather than from the previous
                // due time, so a late frame pushes all later ticks back.
                _nextTickTime = Owner.Timer + _tickDuration;
            }
        }

        protected virtual void OnDamage(float damagePerTick) {}
        protected virtual void OnHeal(float healPerTick) {}

        /// <summary>
        /// The base description comes first, then the tick details, ending with a comma.
        /// </summary>
        public override string GetDescription() {
            var text = new StringBuilder();
            text.Append("duration: " + GetDuration());
            text.Append(", tick duration: " + _tickDuration);
            text.Append(", ticks count: " + _ticksCount);
            if (Settings.Damage != null) {
                text.Append(", damage per tick: " + _damagePerTick);
            }

            if (Settings.Heal != null) {
                text.Append(", heal per tick: " + _healPerTick);
            }

            text.Append(',');
            return base.GetDescription() + text;
        }
    }
}
