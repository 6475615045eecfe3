/*
 * Each update, a live portal gathers the other live portals that sit on a node and carry this
 * component, then moves each entity on its own node whose path type it serves to the portal on
 * that entity's shortest path nearest the waypoint end. The exit portal records each arrival in
 * its own _arrived set, so the arrival is not sent straight back.
 */
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
	/// <summary>
	/// Sends the entities on the portal's node whose path type it serves to the farthest other
	/// portal along their way. Arrivals are not sent back until they leave the node. With
	/// DestroyIfAlone the portal dies when no other portal is left.
	/// </summary>
	public class PortalComponent : EntityComponent<PortalComponentSettings>
	{
		private HashSet<Entity> _arrived = new HashSet<Entity>();

		public PortalComponent(PortalComponentSettings settings) : base(settings)
		{
		}

		protected override void OnUpdate(float deltaTime)
		{
			if (Owner.State != EntityStates.Alive || EntityManager.Instance == null || SpawnManager.Instance == null)
			{
				return;
			}

			var portals = EntityManager.Instance.GetAllPortals()
				.Where(p => p != Owner && p.State == EntityStates.Alive && p.CurrentNode != null && p.GetComponent<PortalComponent>() != null)
				.ToList();
			if (portals.Count == 0)
			{
				if (Settings.DestroyIfAlone)
				{
					Owner.State = EntityStates.Dead;
				}
				return;
			}

			// The set is pruned before candidates are picked, so an entity that leaves this node
			// or dies can be sent again later.
			_arrived.RemoveWhere(e => e.CurrentNode != Owner.CurrentNode || e.State != EntityStates.Alive);

			var candidates = EntityManager.Instance.GetEntitiesInNode(Owner, Owner.CurrentNode, Filter)
				.Where(e => e.Path != null && (e.GetPathType() & Settings.PathType) != PathTypes.None && !_arrived.Contains(e))
				.ToList();
			foreach (var entity in candidates)
			{
				var exit = FindExit(entity, portals);
				if (exit != null)
				{
					Teleport(entity, exit);
				}
			}
		}

		private Entity FindExit(Entity entity, List<Entity> portals)
		{
			var path = SpawnManager.Instance.PathManager.ShortestPath(entity.CurrentNode, entity.Path.CurrentWaypoint, entity.GetPathType());
			if (path == null)
			{
				return null;
			}
			// Scanning from the path's end picks the portal closest to the waypoint; on path A, B,
			// C with portals on A and B, B wins.
			for (int i = path.Length - 1; i >= 0; i--)
			{
				var exit = portals.FirstOrDefault(p => p.CurrentNode == path[i]);
				if (exit != null)
				{
					return exit;
				}
			}
			return null;
		}

		private void Teleport(Entity entity, Entity exit)
		{
			var node = exit.CurrentNode;
			var distance = (node.CenterPosition - entity.View.MainTransform.position).magnitude;
			// The entity is marked on the exit before it moves, so the exit skips it on its own
			// next update.
			exit.GetComponent<PortalComponent>()._arrived.Add(entity);
			entity.CurrentNode = node;
			entity.Path.LocateToNode(node);
			if (CombatLogger.Enabled)
			{
				CombatLogger.PutTeleport("Portal", entity, distance, "Tile_" + node.Name);
			}
		}
	}
}
