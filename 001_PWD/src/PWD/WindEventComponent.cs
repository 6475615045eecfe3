/*
 * Applies wind to entities within the owner's Range on every alive update: a move-speed
 * coefficient that depends on each entity's heading against the wind, and a one-time miss chance.
 * Speed modifiers are kept one per entity id, so later updates change the same Modifier rather
 * than making new ones. Miss entities are recorded by id, so each gets the bonus at most once
 * while this component exists. The wind direction is fixed at start from the owner's forward.
 */
using System;

using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace PWD
{
	public class WindEventComponentSettings : EntityComponentSettings
	{
		public EntityFilterSettings SpeedModFilterSettings;
		public EntityFilterSettings MissModFilterSettings;

		public float WindForce;

		public override IEntityComponent Create()
		{
			return new WindEventComponent(this);
		}
	}

	public class WindEventComponent : EntityComponent<WindEventComponentSettings>
	{
		private EntityFilter _speedModFilter;
		private EntityFilter _missModFilter;
		/// <summary>
		/// One speed modifier per entity id, reused across updates and held until OnDestroy.
		/// </summary>
		private Dictionary<long, Modifier> _speedModEntities;
		/// <summary>
		/// Ids already handled for miss chance; Contains is a linear search of this list.
		/// </summary>
		private List<long> _missModEntities;

		private Vector3 _ownerDirection;

		public WindEventComponent(WindEventComponentSettings settings) : base(settings) {
			if (Settings.SpeedModFilterSettings != null)
				_speedModFilter = Settings.SpeedModFilterSettings.GetFilter();
			if (Settings.MissModFilterSettings != null)
				_missModFilter = Settings.MissModFilterSettings.GetFilter();

			_speedModEntities = new Dictionary<long, Modifier>();
			_missModEntities = new List<long>();
		}

		protected override void OnDestroy()
		{
			_speedModFilter = null;
			_missModFilter = null;

			_speedModEntities.Clear();
			_speedModEntities = null;

			_missModEntities.Clear();
			_missModEntities = null;
		}

		protected override void OnStart()
		{
			// Captured once, so turning the owner later does not change the wind direction.
			_ownerDirection = Owner.View.transform.forward.normalized;
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (Owner.State != EntityStates.Alive)
			{
				return;
			}

			UpdateSpeedMod();
			UpdateMissMod();
		}

		private void UpdateMissMod()
		{
			IEnumerable<Entity> entities = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, _missModFilter);
			foreach (Entity entity in entities)
			{
				// The id is recorded even when MissChance is zero or below, so that entity is
				// never checked again.
				if (!_missModEntities.Contains(entity.Id))
				{
					_missModEntities.Add(entity.Id);

					float newValue = entity.Settings.WindSettings.MissChance;
					if (newValue > 0)
					{
						entity.Modifiers.Add(ModifierTypes.MissChance, newValue, ModifierGroups.None);

						if (CombatLogger.Enabled)
						{
							CombatLogger.Put("WindEventComponent", Owner, entity, "Set MissChance : " + newValue);
						}
					}
				}
			}
		}

		private void UpdateSpeedMod()
		{
			IEnumerable<Entity> entities = EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, _speedModFilter);
			foreach (Entity entity in entities)
			{
				Modifier mod;
				if (!_speedModEntities.TryGetValue(entity.Id, out mod))
				{
					// Starts at 1, so the first computed value differs unless the dot term is
					// exactly 0.
					mod = new Modifier(ModifierTypes.MoveSpeedCoef, 1, ModifierGroups.None);
					_speedModEntities[entity.Id] = mod;
				}
				// The dot of two unit vectors lies between -1 and 1: WindForce 0.5 gives 1.5 when
				// moving with the wind, 0.5 against it, and 1 across it.
				float newValue = 1 + Settings.WindForce * Vector3.Dot(_ownerDirection, entity.View.transform.forward.normalized);
				// The modifier is added again only when the value changes, which skips the call
				// while an entity keeps its heading.
				if (mod.Value != newValue)
				{
					mod.Value = newValue;
					entity.Modifiers.Add(mod);
				}
			}
		}
	}
}
