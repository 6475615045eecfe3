/*
 * Stores health as a fraction of the owner's current maximum HP, so Value follows MaxHP while the
 * fraction stays within 0..1. DealDamage, Heal, SetHealth, Resurrect and Liquidate move the owner
 * between Alive, Dead and PendingDestroy. Damage that kills also sets Killed and reports to the
 * session manager. Each real change refreshes the health-bar timer, and OnUpdate turns that timer
 * and the display mode into ShowHealthBar every frame.
 */
using UnityEngine;

namespace PWD
{
    public class HealthComponent : EntityComponent<HealthComponentSettings>
    {
        public bool ShowHealthBar { get; private set; }
        public bool Killed { get; private set; }
        public float Coef { get { return _hpCoef; } }
        /// <summary>
        /// Value is derived from the stored fraction on each read. The setter clamps it, so with
        /// MaxHP 100, setting 130 stores 1 and setting -20 stores 0.
        /// </summary>
        public float Value
        {
            get
            {
                return _hpCoef * Owner.Modifiers.MaxHP;
            }
            private set
            {
                _hpCoef = Mathf.Clamp01(value / Owner.Modifiers.MaxHP);
            }
        }

        private float _healthBarHideTime;
        private float _hpCoef;

        public bool FullHealth { get { return Value >= Owner.Modifiers.MaxHP; } }
        public bool CanResurrect { get { return Owner.State == EntityStates.Dead && Owner.Modifiers.Resurrectable && !Owner.Modifiers.Underground; } }

        public HealthComponent(HealthComponentSettings settings) : base(settings)
        {
        }

        protected override void OnStart()
        {
            // Start HP is a fraction of MaxHP; for example, 0.5 with MaxHP 200 gives 100.
            Value = Owner.Modifiers.MaxHP * Settings.StartHPCoef;
        }

        protected override void OnUpdate(float deltaTime)
        {
            switch (Settings.HealthBarMode)
            {
                case HealthBarDisplayMode.Allways:
                    ShowHealthBar = true;
                    break;
                case HealthBarDisplayMode.AllwaysWhenHpLessMax:
                    ShowHealthBar = Value < Owner.Modifiers.MaxHP;
                    break;
                case HealthBarDisplayMode.None:
                    ShowHealthBar = false;
                    break;
                case HealthBarDisplayMode.SetFromTimer:
                    // The bar stays visible until Timer passes the hide time that UpdateHealthBar
                    // sets.
                    ShowHealthBar = _healthBarHideTime >= Timer;
                    break;
            }
        }

        /// <summary>
        /// Moves the owner only between Alive and Dead, without setting Killed or notifying the
        /// session manager; other states are left unchanged.
        /// </summary>
        public void SetHealth(float value)
        {
            Value = value;

            if (Value == 0)
            {
                if (Owner.State == EntityStates.Alive)
                {
                    Owner.State = EntityStates.Dead;
                }
            }
            else
            {
                if (Owner.State == EntityStates.Dead)
                {
                    Owner.State = EntityStates.Alive;
                }
            }
        }

        /// <summary>
        /// Only a living owner takes damage. The returned delta is the HP actually lost after
        /// clamping: with 30 HP left, 50 damage leaves 0 and returns 30. An Immortal owner can stay
        /// Alive at 0 HP.
        /// </summary>
        public float DealDamage(float damage, Entity source)
        {
            if (Owner.State == EntityStates.Alive)
            {
                var prevValue = Value;
                Value -= damage;
                var delta = prevValue - Value;
                if (Value == 0)
                {
                    if (!Owner.Modifiers.Immortal && (Owner.State == EntityStates.Spawn || Owner.State == EntityStates.Alive))
                    {
                        Killed = true;
                        if (source != null && Core.SessionManager != null)
                        {
                            Core.SessionManager.EntityDead(Owner, source);
                        }
                        Owner.State = EntityStates.Dead;
                    }
                }

                // OnHit runs even when delta is 0, but the session manager hears only of damage
                // that removed HP.
                Owner.OnHit(delta);
                if (delta > 0f && source != null && Core.SessionManager != null)
                {
                    Core.SessionManager.DealDamage(Owner, source, delta);
                }
                UpdateHealthBar();
                return delta;
            }

            return 0;
        }

        /// <summary>
        /// Returns the HP actually gained: at 90 of 100, healing 25 returns 10. At full health it
        /// returns 0, and neither the effect nor the bar refresh happens.
        /// </summary>
        public float Heal(float hp)
        {
            if (Owner.State == EntityStates.Alive)
            {
                var prevValue = Value;
                Value += hp;
                var delta = Value - prevValue;
                if (delta > 0)
                {
                    Owner.View.PlayHeal();
                }
                if (delta != 0)
                {
                    UpdateHealthBar();
                }
                return delta;
            }

            return 0;
        }

        /// <summary>
        /// Only a Dead owner moves on to PendingDestroy, and the result tells whether it did.
        /// </summary>
        public bool Liquidate()
        {
            if (Owner.State == EntityStates.Dead)
            {
                Owner.State = EntityStates.PendingDestroy;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Restores full HP, but the owner becomes Alive only if MaxHP is above zero; the method
        /// still returns true when the owner stays Dead.
        /// </summary>
        public bool Resurrect()
        {
            if (CanResurrect)
            {
                Value = Owner.Modifiers.MaxHP;
                if (Value > 0)
                {
                    Owner.State = EntityStates.Alive;
                }
                UpdateHealthBar();
                return true;
            }

            return false;
        }

        public void UpdateHealthBar()
        {
            _healthBarHideTime = Timer + Settings.HealthBarDuration;
        }
    }

}
