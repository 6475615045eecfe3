/*
 * Keeps the owner's claims on the pathing grid in step with its tile: an occupier mark on the
 * tile, an agro zone of nodes around its position, and a lock against totem spawning. Occupier
 * always releases every earlier claim before making new ones, so the same call serves for the
 * first claim, a tile change, a refresh, and a full release when passed null. Updates re-run it
 * when the owner reaches another tile and rebuild the agro zone when the radius modifier changes.
 * Death or despawn drop the occupier mark and the agro zone, and destruction releases everything.
 */
using UnityEngine;

namespace PWD
{
	public class OccupierComponentSettings : EntityComponentSettings
	{
		public bool	OccupierOnStart;
		public ModifierGetter AgroRadius;
		public bool	BlockTotemSpawn; 

		public OccupierComponentSettings() : base()
		{
		}

		public override IEntityComponent Create()
		{
		    return new OccupierComponent(this);
		}
	}

	public class OccupierComponent : EntityComponent<OccupierComponentSettings>
	{
		Node[] _nodes;
		float _radius;
		
		bool _enabled;
		Node _currentNode;

		Node _occupierNode;
		Node _blockedNode;

		public OccupierComponent(OccupierComponentSettings settings) : base(settings)
		{
		}

		protected override void OnStart()
		{
			// Checked once at start; without a spawn manager, updates never make any claims.
			_enabled = SpawnManager.Instance != null;
			
			if (_enabled && Settings.OccupierOnStart)
			{ 
				Occupier(Owner.CurrentNode);
			}
		}
		
		/// <summary>
		/// Release runs first, so the pathing grid never holds two claims from this owner at once;
		/// passing null only releases. The occupier tile and the totem lock are taken from
		/// Owner.CurrentNode.
		/// </summary>
		public void Occupier(Node currentNode)
		{
			if (_occupierNode != null)
			{
				if (SpawnManager.Instance != null)
				{
					SpawnManager.Instance.PathManager.TryRemoveOccupier(Owner, _occupierNode);
				}
				_occupierNode = null;
			}

			if (_blockedNode != null)
			{
				if (Settings.BlockTotemSpawn)
				{
					_blockedNode.UnlockForTotemSpawn();
				}
				_blockedNode = null;
			}

			if (_nodes != null)
			{
				if (SpawnManager.Instance != null)
				{
					SpawnManager.Instance.PathManager.RemoveAgro(_nodes);
					if (CombatLogger.Enabled)
					{
						CombatLogger.PutAgro("Remove", Owner, _radius);
					}
				}
				_nodes = null;
			}

			_currentNode = currentNode;

			if (_currentNode != null)
			{
				if (Owner.Modifiers.Flags.IsOccupier())
				{
					_occupierNode = Owner.CurrentNode;
					bool success = SpawnManager.Instance.PathManager.TryAddOccupier(Owner, _occupierNode);

					if (CombatLogger.Enabled)
					{
						CombatLogger.Put("Occupier", Owner, null, " tile: " + _occupierNode.Name + ", result: " + success + ", flags: " + Owner.Modifiers.Flags);
					}
				}

				if (Settings.AgroRadius != null)
				{
					_radius = Settings.AgroRadius.GetValue(Owner.Modifiers);
					// The returned agro nodes are kept so that exactly the same set can be removed
					// later.
					_nodes = SpawnManager.Instance.PathManager.AddAgro(Owner.View.MainTransform.position, _radius);

					if (CombatLogger.Enabled)
					{
						CombatLogger.PutAgro("Set", Owner, _radius);
					}
				}

				if (Settings.BlockTotemSpawn)
				{
					_blockedNode = Owner.CurrentNode;
					_blockedNode.LockForTotemSpawn();
				}
			}
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (!_enabled)
			{
				return;
			}

			if (Owner.State == EntityStates.Alive)
			{
				if (_currentNode == null)
				{
					if (Owner.CurrentNode != null)
					{
						Occupier(Owner.CurrentNode);
					}
					return;
				}

				// A tile change re-runs the full release-and-claim in one step.
				if (_currentNode != Owner.CurrentNode)
				{
					Occupier(Owner.CurrentNode);
					return;
				}

				if (Settings.AgroRadius != null && _nodes != null)
				{
					// The radius is read from modifiers on every update. For example, a buff that
					// lifts it from 3 to 4 removes the old zone and adds a new one around the
					// current position.
					if (_radius != Settings.AgroRadius.GetValue(Owner.Modifiers))
					{
						_radius = Settings.AgroRadius.GetValue(Owner.Modifiers);
						SpawnManager.Instance.PathManager.RemoveAgro(_nodes);
						_nodes = SpawnManager.Instance.PathManager.AddAgro(Owner.View.MainTransform.position, _radius);

						if (CombatLogger.Enabled)
						{
							CombatLogger.PutAgro("Refresh", Owner, _radius);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only the occupier mark and the agro zone are dropped here. The totem lock and the
		/// remembered tile stay until Occupier runs again, for example from OnDestroy.
		/// </summary>
		public override void OnStateChanged(EntityStates prevState)
		{
			if (Owner != null)
			{
				if (Owner.State == EntityStates.Dead || Owner.State == EntityStates.Despawn)
				{
					if (_occupierNode != null)
					{
						SpawnManager.Instance.PathManager.TryRemoveOccupier(Owner, _occupierNode);
						_occupierNode = null;
					}

					if (_nodes != null)
					{
						SpawnManager.Instance.PathManager.RemoveAgro(_nodes);
						_nodes = null;

						if (CombatLogger.Enabled)
						{
							CombatLogger.PutAgro("Remove", Owner, _radius);
						}
					}
				}
			}
		}

		protected override void OnDestroy()
		{
			Occupier(null);
		}

		public void Reset()
		{
			Occupier(Owner.CurrentNode);
		}
	}
}
