/*
 * Base for timed effects that an Entity carries. Create picks a concrete subclass from the
 * AbilityType flags, Apply attaches the ability to an owner and runs the subclass's OnInit, and
 * Remove detaches it. Subclasses call UpdateModifiers from OnInit to push Modifier objects onto
 * the owner's modifier collection. Remove takes those same objects back off, so the two arrays are
 * the record of what this ability contributed. Refresh swaps the settings and caster, and runs
 * OnInit again only once an owner exists. Apply and remove are logged through CombatLogger when it
 * is enabled.
 */
using System.Text;
using UnityEngine;

namespace PWD {
    public abstract class Ability : IAbility {
        public AbilitySettings Settings { get; private set; }
        public string CasterKey { get; private set; }
        public Entity Caster { get; private set; }
        public Entity Owner { get; private set; }
        public long Id { get; set; }
        public AbilityTypes AbilityType { get; private set; }

        protected Modifier[] CurrentModifiers { get; private set; }
        protected Modifier[] CurrentDependentModifiers { get; private set; }

        /// <summary>
        /// Caster effectiveness coefficient that is baked into the dependent modifier values; it is
        /// used to undo that scaling when the coefficient changes.
        /// </summary>
        private float _lastEffectivenessCoef = 1.0f;
        /// <summary>
        /// Owner.Timer value at Apply, used to log how long the ability lasted when it is removed.
        /// </summary>
        private float _startTime = -1f;

        public Ability(AbilitySettings settings, Entity caster) {
            Init(settings, caster);
        }

        /// <summary>
        /// Re-initialises with new settings and caster. OnInit runs again only if Apply has already
        /// set an owner. The existing modifier arrays are kept, because UpdateModifiers builds them
        /// only while they are null.
        /// </summary>
        public void Refresh(AbilitySettings settings, Entity caster) {
            Init(settings, caster);
        }

        /// <summary>
        /// A Duration with a modifier type is resolved against the caster's modifiers, so a caster
        /// must be present in that case; otherwise the fixed value is used.
        /// </summary>
        protected float GetDuration() {
            if (Settings.Duration.ModType != ModifierTypes.None) {
                return Settings.Duration.GetValue(Caster.Modifiers);
            }

            return Settings.Duration.Value;
        }

        /// <summary>
        /// Builds each modifier array once, on the first call after construction or after Remove,
        /// and adds its items to the owner's modifiers. Later calls touch only the dependent
        /// modifiers, rescaling them when the caster's effectiveness has changed.
        /// </summary>
        protected void UpdateModifiers(ModifierSettings[] modifiers, ModifierSettings[] dependentModifiers) {
            if (CurrentModifiers == null) {
                var count = modifiers?.Length ?? 0;
                CurrentModifiers = new Modifier[count];
                if (count > 0 && modifiers != null) {
                    var shipManager = Core.PlayerProfile?.ShipManager;
                    for (var i = 0; i < count; i++) {
                        // Crew modifiers are scaled by the ship's total crew bonus for that talent
                        // and event, or by zero when there is no ship manager; e.g. a value of 0.2
                        // with a bonus of 1.5 gives 0.3.
                        if (modifiers[i] is CrewMemberModifierSettings crewSettings) {
                            var crewType = crewSettings.CrewMemberTalentType;
                            var customEventId = crewSettings.CustomEventId;
                            var totalCrewBonus = shipManager != null ? shipManager.GetTotalCrewBonus(crewType, customEventId) : 0f;
                            CurrentModifiers[i] = new Modifier(crewSettings.ModType, crewSettings.Value * totalCrewBonus, crewSettings.Group);
                        } else {
                            CurrentModifiers[i] = new Modifier(modifiers[i]);
                        }
                    }
                }
                foreach (var modifier in CurrentModifiers) {
                    Owner.Modifiers.Add(modifier);
                }
            }

            if (CurrentDependentModifiers == null) {
                // Without a caster the coefficient stays at 1, which leaves the dependent values
                // unscaled.
                _lastEffectivenessCoef = Caster != null ? Caster.Modifiers.EffectivenessCoef : 1.0f;
                var count = dependentModifiers?.Length ?? 0;
                CurrentDependentModifiers = new Modifier[count];
                if (count > 0 && dependentModifiers != null) {
                    for (var i = 0; i < count; i++) {
                        CurrentDependentModifiers[i] = new Modifier(dependentModifiers[i]);
                        CurrentDependentModifiers[i].Value *= _lastEffectivenessCoef;
                    }
                }

                foreach (var modifier in CurrentDependentModifiers) {
                    Owner.Modifiers.Add(modifier);
                }
            } else if (Caster != null && _lastEffectivenessCoef != Caster.Modifiers.EffectivenessCoef) {
                foreach (var dependentModifier in CurrentDependentModifiers) {
                    dependentModifier.Value /= _lastEffectivenessCoef;
                }

                _lastEffectivenessCoef = Caster.Modifiers.EffectivenessCoef;
                foreach (var dependentModifier in CurrentDependentModifiers) {
                    dependentModifier.Value *= _lastEffectivenessCoef;
                    Owner.Modifiers.Add(dependentModifier);
                }
            }
        }

        /// <summary>
        /// Owner must be set before OnInit, because subclasses read Owner there and UpdateModifiers
        /// adds to its modifiers.
        /// </summary>
        public void Apply(Entity owner) {
            Owner = owner;
            _startTime = Owner.Timer;
            OnInit();
            if (CombatLogger.Enabled) {
                CombatLogger.PutAbilityApply(this, Caster, Owner);
            }
        }

        protected abstract void OnInit();

        public virtual void Update(float deltaTime) { }

        public virtual void OnReachedTarget() {}

        public virtual void OnTargetHit(Entity target, Vector3 targetPosition, string sourceName) {}

        public virtual void OnHit(float damage) {}

        /// <summary>
        /// Only inheritable abilities that have a caster pass themselves on. The caster re-casts
        /// the same settings and Id on the spawned target unless the filter rejects it. If the
        /// target receives the ability while underground, its view is hidden.
        /// </summary>
        public virtual void OnSpawn(Entity target) {
            if ((AbilityType & AbilityTypes.Inheritable) == AbilityTypes.Inheritable && Caster != null) {
                if (Settings.FilterSettings != null && !Settings.FilterSettings.GetFilter().IsTargetForEntity(target, Caster)) {
                    return;
                }

                if (Caster.CastAbility(target, Id, Settings, "InheritableAbility_" + Id)) {
                    if (target.Modifiers.Underground) {
                        target.View.Hide(true);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a one-line debug text with the id, type, group, hit chance, dead behaviour and
        /// current modifier values.
        /// </summary>
        public virtual string GetDescription() {
            var text = new StringBuilder();
            text.Append(" id: " + Id);
            text.Append(", type: " + AbilityType);
            if (!string.IsNullOrEmpty(Settings.AbilityGroup)) {
                text.Append(", group: " + Settings.AbilityGroup);
            }

            if (Settings.ToHitChance != null && Caster != null) {
                text.Append(", chance: " + Settings.ToHitChance.GetChance(Caster.Modifiers));
            }

            text.Append(", ondead: " + Settings.OnDeadBehavior);
            if (CurrentModifiers != null && CurrentModifiers.Length > 0) {
                text.Append(", modififers: (");
                for (var i = 0; i < CurrentModifiers.Length; i++) {
                    text.Append(" ");
                    text.Append(CurrentModifiers[i].ModifierType);
                    text.Append("=");
                    text.Append(CurrentModifiers[i].Value);
                }

                text.Append(" )");
            }

            if (CurrentDependentModifiers != null && CurrentDependentModifiers.Length > 0) {
                text.Append(", dependent modififers:");
                for (var i = 0; i < CurrentDependentModifiers.Length; i++) {
                    text.Append(" ");
                    text.Append(CurrentDependentModifiers[i].ModifierType);
                    text.Append("=");
                    text.Append(CurrentDependentModifiers[i].Value);
                }

                text.Append(" )");
            }

            return text.ToString();
        }

        public virtual void UnderSilenceCast() { }

        /// <summary>
        /// OnRemove runs first, while Owner and the modifier arrays are still set. Nulling the
        /// arrays lets a later UpdateModifiers rebuild them. Caster and Owner are cleared last,
        /// after the log entry has used them.
        /// </summary>
        public void Remove() {
            OnRemove();
            if (CurrentModifiers != null) {
                for (var i = 0; i < CurrentModifiers.Length; i++) {
                    Owner.Modifiers.Remove(CurrentModifiers[i]);
                }

                CurrentModifiers = null;
            }

            if (CurrentDependentModifiers != null) {
                for (var i = 0; i < CurrentDependentModifiers.Length; i++) {
                    Owner.Modifiers.Remove(CurrentDependentModifiers[i]);
                }

                CurrentDependentModifiers = null;
            }

            if (CombatLogger.Enabled) {
                CombatLogger.PutAbilityRemove(this, Caster, Owner, Owner.Timer - _startTime);
            }

            Caster = null;
            Owner = null;
        }

        protected virtual void OnRemove() { }

        /// <summary>
        /// Shared by the constructor and Refresh; a null caster leaves CasterKey empty.
        /// </summary>
        private void Init(AbilitySettings settings, Entity caster) {
            AbilityType = settings.AbilityType;
            Caster = caster;
            CasterKey = caster != null ? caster.Key : string.Empty;
            Settings = settings;
            if (Owner != null) {
                OnInit();
            }
        }

        /// <summary>
        /// Flag checks run in priority order. UnderSilenceDamage wins over everything, then Dot,
        /// where Infect or AOE selects the affecting variant; anything else becomes a buff. E.g.
        /// Dot|AOE gives AbilityAffectDot, and UnderSilenceDamage|Dot gives AbilityUnderSilence.
        /// </summary>
        public static Ability Create(AbilitySettings settings, Entity caster) {
            Ability ability;
            if ((settings.AbilityType & AbilityTypes.UnderSilenceDamage) == AbilityTypes.UnderSilenceDamage) {
                ability = new AbilityUnderSilence(settings, caster);
            } else if ((settings.AbilityType & AbilityTypes.Dot) == AbilityTypes.Dot) {
                if ((settings.AbilityType & AbilityTypes.Infect) == AbilityTypes.Infect ||
                    (settings.AbilityType & AbilityTypes.AOE) == AbilityTypes.AOE) {
                    ability = new AbilityAffectDot(settings, caster);
                } else {
                    ability = new AbilityDot(settings, caster);
                }
            } else {
                ability = new AbilityBuff(settings, caster);
            }

            return ability;
        }
    }

    public static class AbilityTypesExpansions {
        /// <summary>
        /// True only when both the Buff and Removable flags are set.
        /// </summary>
        public static bool IsRemovableBuff(this AbilityTypes abilityType) {
            return (abilityType & AbilityTypes.Buff) == AbilityTypes.Buff &&
                   (abilityType & AbilityTypes.Removable) == AbilityTypes.Removable;
        }

        /// <summary>
        /// The same Infect-or-AOE test that Create uses to pick AbilityAffectDot.
        /// </summary>
        public static bool IsAffect(this AbilityTypes abilityType) {
            return (abilityType & AbilityTypes.Infect) == AbilityTypes.Infect ||
                   (abilityType & AbilityTypes.AOE) == AbilityTypes.AOE;
        }
    }
}
