/*
 * Hits what a filter admits around the owner, on a timer. Each update the UpdateCondition decides
 * whether the aura works at all. A cooldown clock drives the view animation, and a second clock,
 * offset once by HitDelay, drives the actual hits. Targets come from a radius query at the owner's
 * Range, optionally ordered by the sorter, capped by TargetsCount and thinned by a to-hit roll.
 * When the condition asks for it, a silenced owner's hit becomes UnderSilenceCast instead.
 */
using System.Collections.Generic;
namespace PWD {
    public class AuraComponentSettings : EntityComponentSettings, IWithFilterSettings, IWithSorter {
        public string ShooterName;
        public PlayTypes PlayType;
        public ModifierGetter HitDelay;
        public ModifierGetter Cooldown;
        public UpdateCondition UpdateCondition;
        public ToHitChance ToHitChance;
        /// <summary>
        /// Zero or negative means no cap on targets per hit.
        /// </summary>
        public int TargetsCount;

        public EntityFilterSettings FilterSettings { get; set; }
        public EntityComparers[] SortSettings { get; set; }
        public override IEntityComponent Create() {
            return new AuraComponent(this);
        }
    }
    public class AuraComponent : EntityComponent<AuraComponentSettings> {
        private float _nextCastTime = 0;
        private float _nextHitTime = 0;
        private Modifier _activeModifier;
        private bool _firstHit = true;

        public AuraComponent(AuraComponentSettings settings) : base(settings) {
            // Writes the default into the settings object itself, so every component built from
            // the same settings sees OnAlive afterwards.
            if (Settings.UpdateCondition == null) {
                Settings.UpdateCondition = UpdateCondition.OnAlive;
            }
        }
        protected override void OnStart() {
            if (Settings.Cooldown != null) {
                // Set far in the past so the first allowed update plays at once instead of waiting
                // a cooldown.
                _nextCastTime = -1000;
            }
            if (Settings.HitDelay != null) {
                // Overwritten by the first CanHit call whenever a Cooldown and HitDelay are both
                // set.
                _nextHitTime = -1000;
            }
        }

        protected override void OnUpdate(float deltaTime) {
            // Failing the condition also drops the Active modifier, so the owner is only marked
            // Active while the aura can work.
            if (!Settings.UpdateCondition.CanUpdate(Owner)) {
                if (_activeModifier != null) {
                    Owner.Modifiers.Remove(_activeModifier);
                    _activeModifier = null;
                }
                return;
            }
            if (Settings.UpdateCondition.ActiveOnUpdate && _activeModifier == null) {
                _activeModifier = Owner.Modifiers.Add(ModifierTypes.Active, 1, ModifierGroups.None);
            }

            if (CanPlayHit()) {
                Owner.View.Play(Settings.PlayType, Settings.UpdateCondition.RaiseUnderSilenceCast && Owner.Modifiers.Silence);
            }

            if (CanHit()) {
                if (Settings.UpdateCondition.RaiseUnderSilenceCast && Owner.Modifiers.Silence) {
                    Owner.UnderSilenceCast();
                } else if (Sorter != null) {
                    var entities = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, Filter);
                    // Misses from ToHitChance don't decrement targetsTop. So with TargetsCount 2
                    // and a missed first entity, the next two entities that pass the roll are hit.
                    int targetsTop = Settings.TargetsCount <= 0 ? int.MaxValue : Settings.TargetsCount;
                    foreach (var target in Sorter.Sort(entities)) {
                        if (targetsTop <= 0) {
                            break;
                        }
                        if (Settings.ToHitChance != null) {
                            if (!DamageCalculator.Hitted(Settings.ToHitChance, Owner, target).Proceeded) {
                                continue;
                            }
                        }
                        targetsTop--;
                        Owner.OnTargetHit(target, target.View.MainTransform.position, Settings.ShooterName);
                    }
                } else {
                    int targetsTop = Settings.TargetsCount <= 0 ? int.MaxValue : Settings.TargetsCount;
                    var entities = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, Filter);
                    foreach (var target in entities) {
                        if (targetsTop <= 0) {
                            break;
                        }
                        if (Settings.ToHitChance != null) {
                            if (!DamageCalculator.Hitted(Settings.ToHitChance, Owner, target).Proceeded) {
                                continue;
                            }
                        }
                        targetsTop--;
                        Owner.OnTargetHit(target, target.View.MainTransform.position, Settings.ShooterName);
                    }
                }
            }
        }
        /// <summary>
        /// Example with Cooldown 2 and HitDelay 0.5 from Timer 0: CanPlayHit fires at 0 (next at
        /// 2). CanHit first moves its clock to 0.5 and fires then (next at 2.5), so each hit trails
        /// its animation by the delay. Without a Cooldown, both return true on every update.
        /// </summary>
        private bool CanPlayHit() {
            if (Settings.Cooldown != null) {
                if (_nextCastTime <= this.Timer) {
                    _nextCastTime = this.Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
                    return true;
                }
                return false;
            }
            return true;
        }
        private bool CanHit() {
            if (Settings.Cooldown != null) {
                // HitDelay applies only once, and only together with a Cooldown; later gaps are
                // the plain cooldown.
                if (Settings.HitDelay != null && _firstHit) {
                    _nextHitTime = this.Timer + Settings.HitDelay.GetValue(Owner.Modifiers);
                    _firstHit = false;
                }
                // The silenced branch in OnUpdate also spends this timing, so a silenced cycle is
                // used up rather than postponed.
                if (_nextHitTime <= this.Timer) {
                    _nextHitTime = this.Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
                    return true;
                }
                return false;
            }
            return true;
        }
    }
}
