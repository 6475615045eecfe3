/*
 * A bullet that flies to a fixed ground point instead of following an entity. Init stores the
 * target transform's position at that moment, OnStart hands it to the owner's Mover, and while
 * spawning the view stays on the shooter's transform. On arrival it plays and reports a hit at
 * that point with no target entity, does the same for the Source unless it is pending destroy, and
 * moves to Despawn.
 */
using UnityEngine;

namespace PWD
{
	public class ZoneBulletComponentSettings : EntityComponentSettings
	{
		public override IEntityComponent Create()
		{
			return new ZoneBulletComponent(this);
		}
	}

	public class ZoneBulletComponent : EntityComponent<ZoneBulletComponentSettings>, IBullet
	{
		public string ShooterName { get; set; }

		public Vector3 TargetPosition { get; set; }

		public Transform ShooterTransform { get; set; }

		public ZoneBulletComponent(ZoneBulletComponentSettings settings) : base(settings)
		{
		}

		/// <summary>
		/// The target entity is ignored and later movement of the target is not followed; Init has
		/// to run before OnStart, or the Mover gets the default zero vector.
		/// </summary>
		public void Init(string shooterName, Entity target, Transform targetTransform, Transform shooterTransform)
		{
			ShooterName = shooterName;
			TargetPosition = targetTransform.position;
			ShooterTransform = shooterTransform;
		}

		protected override void OnStart()
		{
			Owner.Mover.SetMoveTargetPosition(TargetPosition);
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (Owner.State == EntityStates.Spawn && ShooterTransform != null)
			{
				Owner.View.Locate(ShooterTransform.position);
			}
		}

		public override void OnReachedTarget()
		{
			Owner.View.Locate(TargetPosition);

			Owner.View.PlayTargetHit(TargetPosition);

			// A null target means hit handlers get only the position.
			Owner.OnTargetHit(null, TargetPosition, ShooterName);

			if (Owner.Source != null && Owner.Source.State != EntityStates.PendingDestroy)
			{
				Owner.Source.View.PlayTargetHit(TargetPosition);
				Owner.Source.OnTargetHit(null, TargetPosition, ShooterName);
			}

			Owner.State = EntityStates.Despawn;
		}
	}
}
