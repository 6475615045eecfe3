/*
 * Moves a projectile from target to target. After each arrival it hits the current target or
 * reports a ground hit. It then flies to the nearest filtered entity within Range of its own
 * position that it has not hit yet. It despawns when the hit budget is spent or no candidate is
 * left. The bullet and its Source entity both receive every hit.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace PWD {
    public class ChainBulletComponentSettings : EntityComponentSettings, IWithFilterSettings {
        /// <summary>
        /// Zero or less removes the cap, so the chain runs until no unhit candidate is in Range.
        /// </summary>
        public int AdditionalHitCount;
        public float Range;
        public EntityFilterSettings FilterSettings { get; set; }
        public override IEntityComponent Create() {
            return new ChainBulletComponent(this);
        }
    }
    public class ChainBulletComponent : EntityComponent<ChainBulletComponentSettings>, IBullet {
        public string ShooterName { get; set; }
        public Entity Target { get; set; }
        public Transform TargetTransform { get; set; }
        public Transform ShooterTransform { get; set; }

        /// <summary>
        /// Created in OnStart, so HitedEntities is null before then. Entries are added on each hit
        /// and never removed.
        /// </summary>
        private List<Entity> _hitedEntities;
        public List<Entity> HitedEntities { get { return _hitedEntities; } }
        public void Init(string shooterName, Entity target, Transform targetTransform, Transform shooterTransform) {
            ShooterName = shooterName;
            Target = target;
            TargetTransform = targetTransform;
            ShooterTransform = shooterTransform;
        }

        public ChainBulletComponent(ChainBulletComponentSettings settings) : base(settings) {
        }

        protected override void OnStart() {
            // Follows the transform itself, so the bullet homes in on a moving target.
            Owner.Mover.SetMoveTarget(TargetTransform);
            _hitedEntities = new List<Entity>();
        }

        protected override void OnUpdate(float deltaTime) {
            if (Owner.State == EntityStates.Spawn) {
                if(ShooterTransform != null) {
                    Owner.View.Locate(ShooterTransform.position);
                }
            } else if (Owner.State == EntityStates.Alive) {
                if (Target != null && Target.State == EntityStates.PendingDestroy) {
                    if (TargetTransform != null) {
                        // Switches to a fixed point at the target's last position, so the bullet
                        // still lands where the target was.
                        Owner.Mover.SetMoveTargetPosition(TargetTransform.position);
                    }
                    Target = null;
                }
            }
        }

        public override void OnReachedTarget() {
            if (Target != null && Target.State == EntityStates.PendingDestroy) {
                Target = null;
            }
            Owner.View.Locate(Owner.Mover.MoveTargetPosition);
            if (Target != null) {
                HitEntity(Target, TargetTransform.position);
            } else {
                Owner.OnTargetHit(null, Owner.Mover.MoveTargetPosition, ShooterName);
                if (Owner.Source != null && Owner.Source.State != EntityStates.PendingDestroy) {
                    Owner.Source.OnTargetHit(null, Owner.Mover.MoveTargetPosition, ShooterName);
                }
            }
            // Example with AdditionalHitCount 2: after the first, second and third hits the list
            // holds 1, 2 and 3 entries. Only 3 > 2 stops the chain: one primary hit plus two
            // extra. Misses add nothing to the count.
            if (HitCountReached() || !FindNextTarget()) {
                Owner.State = EntityStates.Despawn;
            }
        }

        private bool HitCountReached() {
            return Settings.AdditionalHitCount > 0 && _hitedEntities.Count > Settings.AdditionalHitCount;
        }

        private bool FindNextTarget() {
            // Distance is measured from the bullet, which sits at the last impact point after
            // Locate. Already-hit entities are excluded, so the chain never returns to an earlier
            // target.
            var filtered = EntityManager.Instance.GetEntitiesInRadius(Owner, Settings.Range, Filter).Where((entity) => { return !_hitedEntities.Contains(entity); }).ToArray();

            // Cleared first so a failed search leaves no stale target behind.
            Target = null;
            if (filtered.Length > 0) {
                if (filtered.Length == 1) {
                    Target = filtered[0];
                }
                else if (filtered.Length > 0) {
                    // Nearest by squared body-to-body distance, which needs no square root; on
                    // ties the earlier entity is kept.
                    float closestDistanceSqr = float.MaxValue;
                    for (int i = 0; i < filtered.Length; i++) {
                        float dist = (Owner.View.BodyTransform.position - filtered[i].View.BodyTransform.position).sqrMagnitude;
                        if (dist < closestDistanceSqr) {
                            closestDistanceSqr = dist;
                            Target = filtered[i];
                        }
                    }
                }
            }

            if (Target != null) {
                TargetTransform = Target.View.BodyTransform;
                Owner.Mover.SetMoveTarget(TargetTransform);
                return true;
            }
            return false;
        }

        private void HitEntity(Entity target, Vector3 targetPosition) {
            _hitedEntities.Add(target);
            Owner.View.PlayTargetHit(target);
            Owner.OnTargetHit(target, targetPosition, ShooterName);
            if (Owner.Source != null && Owner.Source.State != EntityStates.PendingDestroy) {
                Owner.Source.View.PlayTargetHit(target);
                Owner.Source.OnTargetHit(target, targetPosition, ShooterName);
            }
        }

    }
}
