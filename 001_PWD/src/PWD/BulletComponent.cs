/*
 * Flies a projectile to a target entity and applies the hit on arrival. Init must supply the
 * target and transforms before OnStart reads TargetTransform. Updates keep the mover aimed at the
 * target's latest position. OnReachedTarget reports the hit to the bullet and to its Source
 * entity, then switches the bullet to Despawn. A Stuck bullet then keeps following its target
 * while it despawns.
 */
using UnityEngine;

namespace PWD {
    public class BulletComponentSettings : EntityComponentSettings {
        public bool Stuck;
        public override IEntityComponent Create() {
            return new BulletComponent(this);
        }
    }
    public class BulletComponent : EntityComponent<BulletComponentSettings>, IBullet {
        public string ShooterName { get; set; }
        public Entity Target { get; set; }
        public Transform TargetTransform { get; set; }
        public Transform ShooterTransform { get; set; }

        /// <summary>
        /// Must run before OnStart, which dereferences TargetTransform.
        /// </summary>
        public void Init(string shooterName, Entity target, Transform targetTransform, Transform shooterTransform) {
            ShooterName = shooterName;
            Target = target;
            TargetTransform = targetTransform;
            ShooterTransform = shooterTransform;
        }

        /// <summary>
        /// A world position, the last place the target was tracked; the bullet keeps flying there
        /// after it loses the target.
        /// </summary>
        private Vector3 _lastTargetTransform;
        /// <summary>
        /// Set only after a real hit by a Stuck bullet, and cleared once that target is gone.
        /// </summary>
        private bool _canStuck;

        public BulletComponent(BulletComponentSettings settings) : base(settings) {
        }

        protected override void OnStart() {
            _lastTargetTransform = TargetTransform.position;
            Owner.Mover.SetMoveTargetPosition(_lastTargetTransform);
        }

        protected override void OnUpdate(float deltaTime) {
            switch (Owner.State) {
                case EntityStates.Spawn: {
                        // During Spawn the bullet is pinned to the shooter each update, so it
                        // leaves from wherever the shooter is when it turns Alive.
                        if(ShooterTransform != null) {
                            Owner.View.Locate(ShooterTransform.position);
                        }
                        if (Target != null) {
                            if (Target.State == EntityStates.PendingDestroy) {
                                Target = null;
                                TargetTransform = null;
                            } else if (TargetTransform != null) {
                                _lastTargetTransform = TargetTransform.position;
                            }
                            Owner.Mover.SetMoveTargetPosition(_lastTargetTransform);
                        }
                        break;
                    }
                case EntityStates.Alive: {
                        if (Target != null) {
                            if (Target.State == EntityStates.PendingDestroy) {
                                Target = null;
                                TargetTransform = null;
                            } else if (TargetTransform != null) {
                                float dist = (TargetTransform.position - _lastTargetTransform).magnitude;
                                // A jump of more than 160 units in one update counts as losing the
                                // target. The bullet then finishes at the last tracked point
                                // instead of turning after it.
                                if (dist > 160f)
                                {
                                    Target = null;
                                    TargetTransform = null;
                                } else {
                                    _lastTargetTransform = TargetTransform.position;
                                }
                            }
                            Owner.Mover.SetMoveTargetPosition(_lastTargetTransform);
                        }
                        break;
                    }
                case EntityStates.Despawn: {
                        if (_canStuck && Settings.Stuck) {
                            // Copying the position every update keeps a stuck bullet on its target
                            // until the target goes PendingDestroy.
                            if (Target != null && Target.State != EntityStates.PendingDestroy) {
                                Owner.View.MainTransform.position = TargetTransform.position;
                            } else {
                                Target = null;
                                _canStuck = false;
                            }
                        }
                        break;
                    }
            }
        }

        //Вызывается при достижении целевой точки
        public override void OnReachedTarget() {
            // A target destroyed on the way counts as a miss, reported with a null entity at the
            // move point.
            if (Target != null && Target.State == EntityStates.PendingDestroy) {
                Target = null;
            }
            // Snaps the view onto the exact move point before the hit is applied.
            Owner.View.Locate(Owner.Mover.MoveTargetPosition);
            if (Target != null) {
                Owner.View.PlayTargetHit(Target);
                Owner.OnTargetHit(Target, TargetTransform.position, ShooterName);
                if (Owner.Source != null && Owner.Source.State != EntityStates.PendingDestroy) {
                    Owner.Source.View.PlayTargetHit(Target);
                    Owner.Source.OnTargetHit(Target, TargetTransform.position, ShooterName);
                }

                if (Settings.Stuck) {
                    _canStuck = true;
                    // Starts the stuck phase at the target; the Despawn branch keeps it there.
                    Owner.View.MainTransform.position = TargetTransform.position;
                }
            } else {
                Owner.OnTargetHit(null, Owner.Mover.MoveTargetPosition, ShooterName);
                if (Owner.Source != null && Owner.Source.State != EntityStates.PendingDestroy) {
                    Owner.Source.OnTargetHit(null, Owner.Mover.MoveTargetPosition, ShooterName);
                }
            }
            // Despawn is set for both outcomes, so each arrival ends the bullet's flight.
            Owner.State = EntityStates.Despawn;
        }

    }
}
