/*
 * Spawns Count member entities at the owner view's shooter transforms and keeps them moving as a
 * formation with the owner. One speed modifier instance is shared by the owner and every member,
 * so changing its value changes all their move speeds together. Each member death reported through
 * GroupItemComponent removes that member and multiplies the shared value down. When no members
 * remain, a living owner is marked Dead. On Despawn, the owner reports and despawns its live
 * members, and on destroy it flags them PendingDestroy.
 */
using System.Collections.Generic;
using PWD.Utils;
using UnityEngine;

namespace PWD {
    public class GroupComponent : EntityComponent<GroupComponentSettings> {
        private FragmentedList<Entity> _entities;
        private Modifier _speedModifier;
        private int _aliveCount;

        public GroupComponent (GroupComponentSettings settings) : base (settings) {
            // Starts at a coefficient of 1, which means full speed.
            _speedModifier = new Modifier (ModifierTypes.MoveSpeedCoef, 1f,ModifierGroups.None);
        }

        protected override void OnStart () {
            Owner.Modifiers.Add (_speedModifier);

            _entities = new FragmentedList<Entity> ();
            var hasSpawnManager = SpawnManager.Instance != null;

            for (int i = 0; i < Settings.Count; i++) {
                // Each member takes the next shooter slot; its GroupItemComponent follows that
                // transform on every update.
                var shooterTransform = Owner.View.GetNextShooterTransform ();
                Entity spawn;
                if (hasSpawnManager) {
                    spawn = SpawnManager.Instance.SpawnFromGroup (Settings.EntitySettings, this, shooterTransform.position);
                } else {
            
                    spawn = EntityBuilder.Build(Settings.EntitySettings, Owner.Modifiers.Rarity, Owner.Modifiers.FoilLevel, Owner);
                
                    spawn.Start (shooterTransform.position);
					EntityManager.Instance.AddEntity (spawn);
                }

                spawn.View.MainTransform.rotation = shooterTransform.rotation;
                spawn.CurrentNode = Owner.CurrentNode;
                // Adding the same instance ties the member's speed to the group's shared value.
                spawn.Modifiers.Add (_speedModifier);
                spawn.AddComponent (new GroupItemComponent (this, shooterTransform));
                // Stored so that RemoveFromGroup and the state handlers can reach the member
                // later.
                _entities.SetOnEmpty (spawn);
            }
            // The count drops by one each time RemoveFromGroup succeeds, and reaching zero kills
            // the group.
            _aliveCount = Settings.Count;
        }

        public void RemoveFromGroup (Entity target) {
            // The count and speed change only when Clear reports that it removed the target.
            if (_entities.Clear (target)) {
                _aliveCount--;
                target.Modifiers.Remove (_speedModifier);
                // With a 10 percent reduction, the value goes from 1 to 0.9 after one death and to
                // 0.81 after two.
                SetGroupModifiers (1);
            }
        }

        protected override void OnUpdate (float deltaTime) {
            if (Owner.State != EntityStates.Alive) {
                return;
            }

            if (_aliveCount == 0)
            {
                if (Owner.State == EntityStates.Alive || Owner.State == EntityStates.Spawn)
                {
                    Owner.State = EntityStates.Dead;
                }
                _entities.Clear ();
            }
        }

        public override void OnStateChanged (EntityStates prevState) {
            // On despawn, members still spawning or alive are reported as reaching the destination
            // and then despawned with the group.
            if (Owner != null && Owner.State == EntityStates.Despawn) {
                if (_entities.Count > 0) {
                    for (var i = 0; i < _entities.Count; i++) {
                        if (_entities [i] != null) {
                            if (_entities [i].State == EntityStates.Spawn || _entities [i].State == EntityStates.Alive) {
                                Core.SessionManager.ReachedDestination (_entities [i]);
                                _entities [i].State = EntityStates.Despawn;
                            }
                        }
                    }
                    _entities.Clear ();
                }
            }
        }

        private void SetGroupModifiers (int count) {
            if (count == 1) {
                // Multiplies the shared value by one per-death factor. For example, 20 percent
                // turns 0.8 into 0.64.
                _speedModifier.Value = _speedModifier.Value * (1f - Settings.MoveSpeedPercentReductionPerDeath / 100f);
            } else if (count > 1) {
				// Applies the per-death factor count times at once, so 2 deaths at 10 percent
				// multiply by 0.81.
				_speedModifier.Value = _speedModifier.Value * (Mathf.Pow (1f - Settings.MoveSpeedPercentReductionPerDeath / 100f, count));
            }
            Owner.Modifiers.Add (_speedModifier);
            for (var i = 0; i < _entities.Count; i++) {
                if (_entities [i] != null) {
                    _entities [i].Modifiers.Add (_speedModifier);
                }
            }

            // Logs the new move speed only when combat logging is enabled.
            if (CombatLogger.Enabled) {
                var reasons = string.Format ("set group MoveSpeedPercentReduction {0}, move speed: {1}", Settings.MoveSpeedPercentReductionPerDeath, Owner.Modifiers.MoveSpeed);
                CombatLogger.Put ("GroupComponent", Owner, Owner, reasons);
            }
        }

        protected override void OnDestroy () {
            if (_entities.Count > 0) {
                for (var i = 0; i < _entities.Count; i++) {
                    if (_entities [i]!=null) {
                        // Members still referenced by the group are marked PendingDestroy when the
                        // group goes away.
                        _entities[i].State = EntityStates.PendingDestroy;
                    }
                }
                _entities.Clear ();
            }
        }
    }
}
