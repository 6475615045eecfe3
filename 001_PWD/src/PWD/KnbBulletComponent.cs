/*
 * Drives a projectile entity that flies to a fixed point and then on to a despawn point, hitting
 * every filtered entity it passes. Init must be called before the component starts, because
 * OnStart reads TargetTransform to build two waypoints: the target's position, then a point
 * DespawnRange away from the start along the same horizontal direction. While the owner is in
 * Spawn the bullet follows the shooter. While Alive it hits entities within Range, each at most
 * once. The mover calls OnReachedTarget at each waypoint, and after the last one the owner is set
 * to Despawn. Each hit is reported to the owner and, if it is not pending destroy, to the owner's
 * Source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace PWD
{
    public class KnbBulletComponentSettings : EntityComponentSettings, IWithFilterSettings
    {
        /// <summary>
        /// Distance of the despawn point, measured from the bullet's start position along the
        /// direction to the target.
        /// </summary>
        public ModifierGetter DespawnRange;
        public EntityFilterSettings FilterSettings { get; set; }

        /// <summary>
        /// Radius searched for hits on every Alive update.
        /// </summary>
        public float Range;

        public override IEntityComponent Create()
        {
            return new KnbBulletComponent(this);
        }
    }
    public class KnbBulletComponent : EntityComponent<KnbBulletComponentSettings>, IBullet
    {
        // конструктор
        public KnbBulletComponent(KnbBulletComponentSettings settings)
            : base(settings)
        {
            // Ids of entities already hit, so the same entity is never hit twice by one bullet.
            _hitedEntities = new List<long>();
        }

        // реализация IBullet
        public string ShooterName
        {
            get; set;
        }
        public Entity Target
        {
            get; set;
        }
        public Transform TargetTransform
        {
            get; set;
        }
        public Transform ShooterTransform
        {
            get; set;
        }
        /// <summary>
        /// Must run before OnStart, which dereferences TargetTransform.
        /// </summary>
        public void Init(string shooterName, Entity target, Transform targetTransform, Transform shooterTransform)
        {
            ShooterName = shooterName;
            Target = target;
            TargetTransform = targetTransform;
            ShooterTransform = shooterTransform;
        }

        // методы
        protected override void OnStart()
        {
            // Waypoints are built while TargetTransform is still set, and the mover gets a plain
            // position, so later target movement does not bend the path; _currentIndex 0 matches
            // this first waypoint.
            GenerateWaypoints();
            Owner.Mover.SetMoveTargetPosition(TargetTransform.position);
            Target = null;
            TargetTransform = null;
        }
        protected override void OnUpdate(float deltaTime)
        {
            // During Spawn the view is kept on the shooter each frame, so the flight starts from
            // wherever the shooter is when the state turns Alive.
            if (Owner.State == EntityStates.Spawn
                && ShooterTransform != null)
            {
                Owner.View.Locate(ShooterTransform.position);
            }
            else if (Owner.State == EntityStates.Alive)
            {
                HitEntitiesInRadius();
            }
        }
        public override void OnReachedTarget()
        {
            // Places the view exactly on the waypoint just reached before heading to the next one.
            Owner.View.Locate(Owner.Mover.MoveTargetPosition);
            _currentIndex++;
            // With two waypoints, the first call sends the bullet to the despawn point and the
            // second call despawns it.
            if (_currentIndex < _waypoints.Length)
            {
                Owner.Mover.SetMoveTargetPosition(_waypoints[_currentIndex]);
            }
            else
            {
                Owner.State = EntityStates.Despawn;
            }
        }
        private void GenerateWaypoints()
        {
            var target = TargetTransform.position;
            var self = Owner.View.MainTransform.position;
            // Flattens the start to the target's height so the direction is horizontal; e.g. self
            // (0,5,0), target (10,0,0), DespawnRange 15 gives despawn (15,0,0).
            self.y = target.y;

            var despawn = self + (target - self).normalized * Settings.DespawnRange.GetValue(Owner.Modifiers);

            _waypoints = new[] { target, despawn };
        }
        private void HitEntitiesInRadius()
        {
            // Already-hit ids are filtered lazily per element, so ids added by HitEntity during
            // this loop do not affect the enumerated source.
            var entities = EntityManager.Instance.GetEntitiesInRadius(Owner, Settings.Range, Filter).Where(entity => !_hitedEntities.Contains(entity.Id));
            foreach (var entity in entities)
            {
                HitEntity(entity, entity.View.MainTransform.position);
            }
        }
        /// <summary>
        /// The caller in this file always passes a non-null entity; the null branch reports a hit
        /// at the current move target instead.
        /// </summary>
        private void HitEntity(Entity target, Vector3 targetPosition)
        {
            if (target != null)
            {
                _hitedEntities.Add(target.Id);
                Owner.View.PlayTargetHit(target);
                Owner.OnTargetHit(target, targetPosition, ShooterName);

                // The source receives the same hit with the shooter name, unless it is already
                // pending destroy.
                if (Owner.Source != null && Owner.Source.State != EntityStates.PendingDestroy)
                {
                    Owner.Source.View.PlayTargetHit(target);
                    Owner.Source.OnTargetHit(target, targetPosition, ShooterName);
                }
            }
            else
            {
                Owner.OnTargetHit(null, Owner.Mover.MoveTargetPosition, ShooterName);

                if (Owner.Source != null && Owner.Source.State != EntityStates.PendingDestroy)
                {
                    Owner.Source.OnTargetHit(null, Owner.Mover.MoveTargetPosition, ShooterName);
                }
            }
        }

        // поля
        private Vector3[] _waypoints;
        private int _currentIndex;
        private List<long> _hitedEntities;
    }
}
