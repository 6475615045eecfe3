/*
 * Spawns entities from SpawnParams on a cooldown while UpdateCondition allows it. The first update
 * that passes the condition schedules a spawn one Cooldown later, or schedules it at once if there
 * is no Cooldown. When the spawn is due, one of four things happens: a silenced owner only raises
 * its effect; SpawnManager spawns a wave or a single entity; a test spawner spawns a wave; or an
 * entity is placed within Radius using the node filter. If a raise happened, the view plays its
 * effect, and the next spawn is then scheduled.
 */
using UnityEngine;
using BELVANEX;

namespace PWD
{
	public class SpawnerComponentSettings : EntityComponentSettings
	{
		public UpdateCondition UpdateCondition;

		public bool NotSpawnOnLastWave;

        public SpawnParams SpawnParams;
		public ModifierGetter Radius;
		public NodeFilterSettings SpawnNodeFilterSettings;
		public bool IgnoreSpawnerPathNodes;
		public bool CheckIfCurrentNodeValidPath;

		public ModifierGetter Cooldown;
        public PlayTypes PlayTypeOnSpawn;

		public SpawnerComponentSettings()
		{
		}

		public override IEntityComponent Create()
		{
			return new SpawnerComponent(this);
		}

		/// <summary>
		/// Returns the path type of the entity to be spawned, or None when there are no
		/// SpawnParams.
		/// </summary>
		public PathTypes GetSpawnEntityPathType()
		{
			if (SpawnParams != null)
			{
				return SpawnParams.GetEntitySettings().GetPathType(true);
			}
			else
			{
				return PathTypes.None;
			}
		}

        public override EntitySettings[] GetEntitySettings()
        {
            if (SpawnParams != null) {
                return new EntitySettings[] { SpawnParams.GetEntitySettings() };
            }
            return null;
        }
	}

    public class SpawnerComponent : EntityComponent<SpawnerComponentSettings>
	{
		private NodeFilter _nodeFilter;
        /// <summary>
        /// -1 means no spawn is scheduled yet.
        /// </summary>
        private float _nextSpawnTime = -1;

		public SpawnerComponent(SpawnerComponentSettings settings):base(settings)
		{
			if (settings.SpawnNodeFilterSettings != null)
			{
				_nodeFilter = new NodeFilter(settings.SpawnNodeFilterSettings);
			}
			// This writes into the settings instance, so every component built from the same
			// settings sees the default.
			if (Settings.UpdateCondition == null)
			{
				Settings.UpdateCondition = UpdateCondition.OnAliveSpawn;
			}
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (!Settings.UpdateCondition.CheckState(Owner))
			{
				// Leaving the valid state clears the schedule, so coming back starts a new
				// cooldown.
				_nextSpawnTime = -1;
				return;
			}
			// If CheckCanDo fails, only this update is skipped; the schedule is kept.
			if (!Settings.UpdateCondition.CheckCanDo(Owner))
			{
				return;
			}
			if (_nextSpawnTime < 0)
			{
				if (Settings.Cooldown != null)
				{
					_nextSpawnTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
				}
				else
				{
					// With no cooldown, 0 makes the spawn due as soon as Timer is above 0.
					_nextSpawnTime = 0;
				}
			}
			if (_nextSpawnTime < Timer && Settings.SpawnParams != null)
			{
				bool raise = false;
				// When silenced under this condition, nothing is spawned, but the raise still
				// counts and UnderSilenceCast is called.
				if (Settings.UpdateCondition.RaiseUnderSilenceCast && Owner.Modifiers.Silence)
				{
					raise = true;
				} 
				else
				{
					if (Settings.Radius == null)
					{
						if (SpawnManager.Instance != null)
						{
							if (!Settings.NotSpawnOnLastWave || !SpawnManager.Instance.IsLastWave) {
								if (IsCurrenctNodeValid()) {
									// A positive Count spawns a wave; otherwise one entity is
									// spawned at the position of the owner's main transform.
									if (Settings.SpawnParams.Count > 0) {
										SpawnManager.Instance.SpawnCreepWave (Settings.SpawnParams, Owner, false);
									} else {
										SpawnManager.Instance.SpawnEntity (Settings.SpawnParams.GetEntitySettings (), Settings.SpawnParams.AdditionalModifiers, Owner, Owner.View.MainTransform.position);
									}
									raise = true;
								}
							}
						}
						else if (TestEntitySpawner.Instance != null)
						{
							TestEntitySpawner.Instance.SpawnCreepWave(Settings.SpawnParams, Owner);
							raise = true;
						}
					}
					else
					{
						float radius = Settings.Radius.GetValue(Owner.Modifiers);

						if (SpawnManager.Instance != null)
						{
							if (!Settings.NotSpawnOnLastWave || !SpawnManager.Instance.IsLastWave)
							{
								if (Settings.IgnoreSpawnerPathNodes && _nodeFilter != null)
								{
									// The owner's path nodes are excluded only for this one spawn
									// attempt and are cleared again right after it.
									_nodeFilter.Ignore = Owner.Path.GetPathNodes();
								}
								var spawned = SpawnManager.Instance.TrySpawnEntityInRadius(Settings.SpawnParams.GetEntitySettings(), Owner, _nodeFilter, radius);

								if (spawned != null)
								{
									raise = true;
								}
								if (_nodeFilter != null)
								{
									_nodeFilter.Ignore = null;
								}
							}
						}
					}
				}

				if (raise)
				{
					Owner.View.Play(Settings.PlayTypeOnSpawn, Settings.UpdateCondition.RaiseUnderSilenceCast && Owner.Modifiers.Silence);

					if (Settings.UpdateCondition.RaiseUnderSilenceCast && Owner.Modifiers.Silence) {
						Owner.UnderSilenceCast();
					}
				}


				// The next spawn is scheduled whether or not this spawn worked; without a
				// Cooldown, no further spawn happens until CheckState fails and resets
				// _nextSpawnTime.
				if (Settings.Cooldown != null)
				{
					_nextSpawnTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);
				}
				else
				{
					_nextSpawnTime = float.MaxValue;
				}
			}
		}

		private bool IsCurrenctNodeValid()
		{
			if (Settings.CheckIfCurrentNodeValidPath)
			{
				// Both CurrentNode and Path must be present, or the node counts as invalid.
				return Owner.CurrentNode != null && Owner.Path != null && Owner.Path.IsValidPathNode(Owner.CurrentNode);
			}
			return true;
		}

        public override void OnSpawnTarget(Entity target)
        {
            Owner.View.PlayOnDoFx();

            if (CombatLogger.Enabled)
            {
                CombatLogger.PutSpawn("Spawner", Owner, target);
            }
        }
	}
}
