/*
 * Holds data-only node filter settings and a reusable rule for when an entity's behaviour may run.
 * The rule checks a required state or set of states, modifiers that must be zero or non-zero, and
 * an optional predicate, in that order, through CanUpdate. The static presets are single shared
 * objects, so changing a field on one changes it for every user.
 */
using System;
namespace PWD {
    /// <summary>
    /// Passed to the NodeFilter constructor, as CloneTotemComponent does with its settings.
    /// </summary>
    public class NodeFilterSettings {
        public TileTypes ContainsTypes; //Содержит только эти типы
        public TileTypes AnyTypes; //Содержит один из типов
        public TileTypes NotContainsTypes; //Не содержит эти типы
        public PathTypes ContinesOccupier; //Содержит занятость
        public bool NotOccupied; //Не занят
        public bool? IsLockPath;
        public bool IgnoreCantSpawnTotem;
        public bool NotInBlockRange;
        public EntityFlags NotAnyEntityOccupied;
        public bool ForbidNight;
    }
    public class UpdateCondition {
        public EntityStates RequireState;
        public EntityStates[] RequireAnyStates;
        public ModifierTypes[] RequireZero;
        public ModifierTypes[] RequireNotZero;
        /// <summary>
        /// Not read here. AuraComponent uses it to turn a silenced owner's hit into
        /// UnderSilenceCast.
        /// </summary>
        public bool RaiseUnderSilenceCast;
        /// <summary>
        /// Not read here. AuraComponent uses it to keep an Active modifier on the owner while the
        /// condition holds.
        /// </summary>
        public bool ActiveOnUpdate;
        public Func<Entity, bool> Predicate;

        /// <summary>
        /// Holds the same values as OnAliveShoot.
        /// </summary>
        public static UpdateCondition OnAliveSpawn = new UpdateCondition() {
            RequireState = EntityStates.Alive,
            RequireZero = new ModifierTypes[] { ModifierTypes.Stun, ModifierTypes.Fear },
            RaiseUnderSilenceCast = true
        };
        public static UpdateCondition PrimeAttractAura = new UpdateCondition() {
            RequireState = EntityStates.Alive,
            RequireZero = new ModifierTypes[] { ModifierTypes.Stun, ModifierTypes.Fear, ModifierTypes.LockAura },
            RaiseUnderSilenceCast = true
        };
        public static UpdateCondition OnAliveAura = new UpdateCondition() {
            RequireState = EntityStates.Alive,
            RequireZero = new ModifierTypes[] { ModifierTypes.LockAura },
            ActiveOnUpdate = true
        };
        public static UpdateCondition OnAliveShoot = new UpdateCondition() {
            RequireState = EntityStates.Alive,
            RequireZero = new ModifierTypes[] { ModifierTypes.Stun, ModifierTypes.Fear },
            RaiseUnderSilenceCast = true
        };
        public static UpdateCondition OnAliveShootWithActive = new UpdateCondition() {
            RequireState = EntityStates.Alive,
            RequireZero = new ModifierTypes[] { ModifierTypes.Stun, ModifierTypes.Fear },
            RaiseUnderSilenceCast = true,
            ActiveOnUpdate = true
        };
        /// <summary>
        /// Passes only while owner.Health.Coef is at most 0.9.
        /// </summary>
        public static UpdateCondition OnAliveShootWithHealth = new UpdateCondition() {
            RequireState = EntityStates.Alive,
            RequireZero = new ModifierTypes[] { ModifierTypes.Stun, ModifierTypes.Fear },
            RaiseUnderSilenceCast = true,
            Predicate = owner => { return (owner.Health.Coef <= 0.9f); }
        };
        public static UpdateCondition OnDead = new UpdateCondition() {
            RequireState = EntityStates.Dead
        };
        public static UpdateCondition OnAlive = new UpdateCondition() {
            RequireState = EntityStates.Alive
        };
        public bool CheckState(Entity owner) {
            // Spawn as RequireState means no single state is required; RequireAnyStates decides,
            // and when that is null or empty every state passes. For example, Spawn with
            // RequireAnyStates {Alive, Dead} rejects an owner in Spawn.
            if (RequireState != EntityStates.Spawn) {
                if (owner.State != RequireState) {
                    return false;
                }
            } else if (RequireAnyStates != null && RequireAnyStates.Length > 0) {
                bool ok = false;
                for (int i = 0; i < RequireAnyStates.Length; ++i) {
                    if (RequireAnyStates[i] == owner.State) {
                        ok = true;
                        break;
                    }
                }
                if (!ok) {
                    return false;
                }
            }
            return true;
        }
        public bool CheckCanDo(Entity owner) {
            if (RequireZero != null
                && RequireZero.Length > 0) {
                for (int i = 0; i < RequireZero.Length; i++) {
                    // Exact comparison with zero, so any nonzero value, such as a Stun of 1,
                    // blocks.
                    if (owner.Modifiers.GetValue(RequireZero[i]) != 0) {
                        return false;
                    }
                }
            }
            if (RequireNotZero != null
                && RequireNotZero.Length > 0) {
                for (int i = 0; i < RequireNotZero.Length; i++) {
                    if (owner.Modifiers.GetValue(RequireNotZero[i]) == 0) {
                        return false;
                    }
                }
            }
            // The predicate runs last, after the modifier checks pass.
            if (Predicate != null && !Predicate.Invoke(owner)) {
                return false;
            }
            return true;
        }
        public bool CanUpdate(Entity owner) {
            // State is checked first, so CheckCanDo and the predicate never see an owner in the
            // wrong state.
            if (!CheckState(owner)) {
                return false;
            }
            if (!CheckCanDo(owner)) {
                return false;
            }
            return true;
        }
    }
}
