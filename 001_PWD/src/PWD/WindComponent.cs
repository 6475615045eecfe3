/*
 * Pulses on a cooldown while the owner is alive, and does nothing when no cooldown is set. Each
 * pulse hits every entity passing the damage filter within the owner's Range, unless DamageOnce is
 * set and a pulse has already hit. Every pulse, including those after the first under DamageOnce,
 * switches off the active fog parts of entities passing the component filter whose circle overlaps
 * the owner's range.
 */
using System;

using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace PWD
{
	public class WindComponentSettings : EntityComponentSettings, IWithFilterSettings
	{
		public string ShooterName;
		public bool DamageOnce;
		public EntityFilterSettings DamageFilterSettings { get; set; }
		public EntityFilterSettings FilterSettings { get; set; }

		public override IEntityComponent Create()
		{
			return new WindComponent(this);
		}

		public ModifierGetter Cooldown { get; set; }
	}

	public class WindComponent : EntityComponent<WindComponentSettings>
	{
		private float _nextUpdateTime;
		private EntityFilter _damageFilter;
		private bool _first = true;

		public WindComponent(WindComponentSettings settings) : base(settings) {
			_damageFilter = settings.DamageFilterSettings != null ? settings.DamageFilterSettings.GetFilter() : null;
		}

		protected override void OnStart()
		{
			if (Settings.Cooldown != null)
			{
				// Set far in the past so the first alive update pulses at once.
				_nextUpdateTime = -1000;
			}
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (Owner.State != EntityStates.Alive)
			{
				return;
			}

			if (Settings.Cooldown != null && _nextUpdateTime <= Timer)
			{
				_nextUpdateTime = Timer + Settings.Cooldown.GetValue(Owner.Modifiers);

				if (_first || !Settings.DamageOnce)
				{
					// The filter is null when no DamageFilterSettings were given.
					IEnumerable<Entity> entities = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, _damageFilter);
					foreach (Entity entity in entities)
					{
						Owner.OnTargetHit(entity, entity.View.MainTransform.position, Settings.ShooterName);
					}
					_first = false;

				}

				var creepEntities = EntityManager.Instance.GetEntities(Owner, Filter).ToList();
				foreach (var e in creepEntities)
				{
					var fogC = e.GetComponent<FogComponent>();
					var parts = fogC.GetActiveParts();

					foreach (var p in parts)
					{
						// A part is cleared when its centre lies within Range plus the part's own
						// range, so the two circles touch or overlap.
						if (EntityManager.InRange(Owner, p.Position, Owner.Modifiers.Range + p.Range))
						{
							p.Active = false;
						}
					}
				}
			}
		}
	}
}
