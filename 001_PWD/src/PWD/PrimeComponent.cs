using UnityEngine;

namespace PWD
{
	/// <summary>
	/// A prime taken from a prime mine. A carrier holds it with PlayerDamage and the PrimeCarrier
	/// mark; when the carrier dies the prime drops and the next live entity in range that passes
	/// the filter picks it up. A dropped prime walks back to its mine sped up by AdditionalMod and
	/// is taken back there, or at once after TeleportTime. An attractor pulls it to itself.
	/// </summary>
	public class PrimeComponent : EntityComponent<PrimeComponentSettings>
	{
		private Modifier[] _carrierModifiers;
		private Modifier _returnModifier;
		private Modifier _attractedModifier;
		private float _dropTime;

		public PrimeComponent(PrimeComponentSettings settings) : base(settings)
		{
		}

		public Entity Carrier { get; private set; }

		public Entity Attractor { get; private set; }

		protected override void OnStart()
		{
			_dropTime = Timer;
		}

		public void Attach(Entity carrier)
		{
			StopReturn();
			StopAttract();
			Carrier = carrier;
			_carrierModifiers = new[]
			{
				carrier.Modifiers.Add(ModifierTypes.PlayerDamage, Settings.PlayerDamage, ModifierGroups.None),
				carrier.Modifiers.Add(ModifierTypes.PrimeCarrier, 1, ModifierGroups.None),
				Settings.AdditionalMod != null ? carrier.Modifiers.Add(Settings.AdditionalMod) : null
			};
			if (Owner.Mover != null)
			{
				Owner.Mover.RemoveMoveTarget();
			}
		}

		public void Attract(Entity attractor)
		{
			StopReturn();
			Attractor = attractor;
			_attractedModifier = Owner.Modifiers.Add(ModifierTypes.PrimeAttracted, 1, ModifierGroups.None);
			if (Owner.Mover != null)
			{
				Owner.Mover.SetMoveTarget(attractor.View.MainTransform);
			}
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (Owner.State != EntityStates.Alive)
			{
				return;
			}

			if (Carrier != null)
			{
				if (Carrier.State == EntityStates.Alive)
				{
					Owner.View.Locate(Carrier.View.PrimePoint != null ? Carrier.View.PrimePoint.position : Carrier.View.MainTransform.position);
					return;
				}
				if (Carrier.State == EntityStates.Despawn && (Carrier.Health == null || !Carrier.Health.Killed))
				{
					// The carrier reached its destination and took the prime with it.
					Detach();
					Owner.State = EntityStates.Despawn;
					return;
				}
				Detach();
			}

			if (Attractor != null && Attractor.State != EntityStates.Alive)
			{
				StopAttract();
			}

			if (EntityManager.Instance != null)
			{
				foreach (var entity in EntityManager.Instance.GetEntitiesInRadius(Owner, Owner.Modifiers.Range, Filter))
				{
					if (!entity.Modifiers.PrimeCarrier)
					{
						Attach(entity);
						return;
					}
				}
			}

			if (Attractor == null)
			{
				if (Timer - _dropTime >= Settings.TeleportTime)
				{
					ReturnToMine();
				}
				else if (_returnModifier == null && Owner.Source != null && Owner.Mover != null)
				{
					if (Settings.AdditionalMod != null)
					{
						_returnModifier = Owner.Modifiers.Add(Settings.AdditionalMod);
					}
					Owner.Mover.SetMoveTargetPosition(Owner.Source.View.MainTransform.position);
				}
			}
		}

		public override void OnReachedTarget()
		{
			if (Carrier == null && Attractor == null && _returnModifier != null)
			{
				ReturnToMine();
			}
		}

		private void Detach()
		{
			if (_carrierModifiers != null)
			{
				foreach (var modifier in _carrierModifiers)
				{
					if (modifier != null)
					{
						Carrier.Modifiers.Remove(modifier);
					}
				}
				_carrierModifiers = null;
			}
			Owner.View.Locate(Carrier.View.MainTransform.position);
			Carrier = null;
			_dropTime = Timer;
		}

		private void StopReturn()
		{
			if (_returnModifier != null)
			{
				Owner.Modifiers.Remove(_returnModifier);
				_returnModifier = null;
			}
		}

		private void StopAttract()
		{
			if (Attractor == null)
			{
				return;
			}
			Attractor = null;
			Owner.Modifiers.Remove(_attractedModifier);
			_attractedModifier = null;
			if (Owner.Mover != null)
			{
				Owner.Mover.RemoveMoveTarget();
			}
		}

		private void ReturnToMine()
		{
			var mine = Owner.Source != null ? Owner.Source.GetComponent<PrimeMineComponent>() : null;
			if (mine != null)
			{
				mine.ReturnPrime();
			}
			StopReturn();
			Owner.State = EntityStates.Despawn;
		}

		protected override void OnDestroy()
		{
			if (Owner != null && Carrier != null)
			{
				Detach();
			}
		}
	}
}
