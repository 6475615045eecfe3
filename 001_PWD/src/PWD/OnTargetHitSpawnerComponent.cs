/*
 * Spawns the configured entity where a hit lands. Spawning goes through the spawn manager when one
 * exists; otherwise, the entity is built with the owner's rarity and foil level, started, and
 * registered directly with the entity manager.
 */
namespace PWD
{
	public class OnTargetHitSpawnerSettings : OnTargetHitComponentSettings
	{
		public EntitySettings EntitySettings;

		public OnTargetHitSpawnerSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
			return new OnTargetHitSpawner(this);
		}

		public override EntitySettings[] GetEntitySettings()
		{
			// Exposes the spawned entity's settings as a one-item array, or null when none is set.
			return EntitySettings != null ? new EntitySettings[] { EntitySettings } : null;
		}
	}

	public class OnTargetHitSpawner : OnTargetHitComponent<OnTargetHitSpawnerSettings>
	{
		public OnTargetHitSpawner(OnTargetHitSpawnerSettings settings) : base(settings)
		{
		}
			
		#region IShooterReceiver

		public override void OnTargetHit(Entity target, UnityEngine.Vector3 targetPosition, string sourceName)
		{
			if (!ValidationSource(sourceName))
			{
				return;
			}

			// This override lets a null target through when there is no filter, so a hit on a bare
			// position still spawns; with a filter, a target is required.
			if (Filter != null)
			{
				if (target == null)
				{
					return;
				}

				if (!Filter.IsTargetForEntity(target, Owner))
				{
					return;
				}
			}

			OnTargetHitAfterValidation(target, targetPosition);
		}

		protected override void OnTargetHitAfterValidation(Entity target, UnityEngine.Vector3 targetPosition)
		{
			if (target != null)
			{
				// A non-null target's current position replaces the hit position that was passed
				// in.
				targetPosition = target.View.MainTransform.position;
			}

			if (SpawnManager.Instance != null)
			{
				Entity entity = SpawnManager.Instance.SpawnEntity(Settings.EntitySettings, null, Owner, targetPosition);

				if (CombatLogger.Enabled)
				{
					CombatLogger.PutSpawn("OnTargetHit", Owner, entity);
				}
			}
			else
			{
				Entity entity = EntityBuilder.Build(Settings.EntitySettings, Owner.Modifiers.Rarity, Owner.Modifiers.FoilLevel, Owner);
				entity.Start(targetPosition);

				EntityManager.Instance.AddEntity(entity);

				if (CombatLogger.Enabled)
				{
					CombatLogger.PutSpawn("OnTargetHit", Owner, entity);
				}
			}
		}

		#endregion
	}
}
