/*
 * Keeps one GraphPathFinder per path type over the same node list and marks nodes as occupied in
 * all of them. Occupiers are entities tracked per node, and agro zones are reference counts per
 * node; both fold into the node's OccupierType flags. Each change pushes every finder its own
 * occupied state for the node and sets a dirty flag. Update then recomputes all paths once and
 * clears the flag. InitPaths sets up the paths, and locked nodes are refreshed from the ground
 * finder only.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PWD
{
	public class PathManager
	{
		/// <summary>
		/// These four types each get a finder, and GetPathFinder resolves any other value to one of
		/// them.
		/// </summary>
		private static readonly PathTypes[] _pathTypes = { PathTypes.Ground, PathTypes.Air, PathTypes.GroundAgro, PathTypes.Underground };

		private List<Node> _nodes;
		private Dictionary<PathTypes, GraphPathFinder> _pathFinders;
		private Dictionary<Node, List<Entity>> _occupiers;
		private Dictionary<Node, int> _agroCounts;
		private bool _changed;

		public PathManager(IEnumerable<Node> nodes)
		{
			_nodes = nodes.ToList();
			_pathFinders = new Dictionary<PathTypes, GraphPathFinder>();
			foreach (var pathType in _pathTypes)
			{
				_pathFinders.Add(pathType, new GraphPathFinder(_nodes));
			}
			_occupiers = new Dictionary<Node, List<Entity>>();
			_agroCounts = new Dictionary<Node, int>();
		}

		private GraphPathFinder GetPathFinder(PathTypes pathType)
		{
			GraphPathFinder pathFinder;
			if (_pathFinders.TryGetValue(pathType, out pathFinder))
			{
				return pathFinder;
			}
			foreach (var type in _pathTypes)
			{
				// A combined flag value uses the first listed type it contains, so Ground wins
				// over Air. A value containing none of them falls back to Ground.
				if ((pathType & type) == type)
				{
					return _pathFinders[type];
				}
			}
			return _pathFinders[PathTypes.Ground];
		}

		public void InitPaths(PathSettings[] paths)
		{
			foreach (var pathFinder in _pathFinders.Values)
			{
				pathFinder.InitPaths(paths);
			}
			// The dirty flag is cleared here, so occupancy changes made before this call do not by
			// themselves make Update recompute.
			_pathFinders[PathTypes.Ground].UpdateLockedNodes();
			_changed = false;
		}

		/// <summary>
		/// Recomputes the paths once after occupiers or agro zones changed; true when it did.
		/// </summary>
		public bool Update()
		{
			if (!_changed)
			{
				return false;
			}
			_changed = false;
			foreach (var pathFinder in _pathFinders.Values)
			{
				pathFinder.UpdateAllPaths();
			}
			_pathFinders[PathTypes.Ground].UpdateLockedNodes();
			return true;
		}

		public Node GetPathNodeByName(string name)
		{
			return _pathFinders[PathTypes.Ground].GetPathNodeByName(name);
		}

		public Node[] ShortestPath(Node fromNode, Node toNode, PathTypes pathType)
		{
			if (fromNode == null || toNode == null)
			{
				return null;
			}
			return GetPathFinder(pathType).ShortestPath(fromNode, toNode);
		}

		/// <summary>
		/// True when a way leads from fromNode to toNode without crossing a node occupied for this
		/// path type.
		/// </summary>
		public bool ExistsPath(Node fromNode, Node toNode, PathTypes pathType)
		{
			if (fromNode == null || toNode == null)
			{
				return false;
			}
			var pathFinder = GetPathFinder(pathType);
			if (!pathFinder.ExistsPath(fromNode, toNode))
			{
				return false;
			}
			// The same node counts as reachable without checking occupancy. Otherwise the step
			// vector toward toNode must exist and contain no occupied nodes.
			if (fromNode == toNode)
			{
				return true;
			}
			var vector = pathFinder.GetVectorNode(fromNode, toNode);
			return vector != null && !vector.ContainsOccupiedNodes;
		}

		public VectorNode GetVectorNode(Node currentNode, Node pathEndNode, PathTypes pathType)
		{
			if (currentNode == null || pathEndNode == null)
			{
				return null;
			}
			return GetPathFinder(pathType).GetVectorNode(currentNode, pathEndNode);
		}

		public bool TryAddOccupier(Entity entity, Node node)
		{
			if (entity == null || node == null)
			{
				return false;
			}

			List<Entity> entities;
			if (!_occupiers.TryGetValue(node, out entities))
			{
				entities = new List<Entity>();
				_occupiers.Add(node, entities);
			}
			// An entity already held by this node is refused, so a second add of the same entity
			// returns false.
			if (entities.Contains(entity))
			{
				return false;
			}

			var occupierType = GetOccupierType(entity.Modifiers.Flags);
			// Refused when the node already holds an occupier of the same kind. Agro is masked out
			// so agro nodes still accept entities: a Ground occupier is refused on a node flagged
			// Ground but accepted on one flagged only GroundAgro.
			if ((node.OccupierType & ~PathTypes.GroundAgro & occupierType) != PathTypes.None)
			{
				return false;
			}

			entities.Add(entity);
			node.OccupierType |= occupierType;
			UpdateNodeOccupied(node);
			return true;
		}

		public bool TryRemoveOccupier(Entity entity, Node node)
		{
			List<Entity> entities;
			if (node == null || !_occupiers.TryGetValue(node, out entities) || !entities.Remove(entity))
			{
				return false;
			}

			// Rebuilt from the remaining occupiers rather than subtracted, so a kind still held by
			// another entity stays set. Agro is added back while the node keeps an agro count.
			var occupierType = PathTypes.None;
			foreach (var occupier in entities)
			{
				occupierType |= GetOccupierType(occupier.Modifiers.Flags);
			}
			if (_agroCounts.ContainsKey(node))
			{
				occupierType |= PathTypes.GroundAgro;
			}
			node.OccupierType = occupierType;
			UpdateNodeOccupied(node);
			return true;
		}

		public Entity[] GetOccupierEntitiesInNode(Node node)
		{
			List<Entity> entities;
			if (node == null || !_occupiers.TryGetValue(node, out entities))
			{
				return new Entity[0];
			}
			// A fresh array, so callers cannot change the tracked list.
			return entities.ToArray();
		}

		/// <summary>
		/// Marks the path nodes within radius of position as agro nodes and returns them, so that the
		/// same set can be handed back to RemoveAgro.
		/// </summary>
		public Node[] AddAgro(Vector3 position, float radius)
		{
			var sqrRadius = radius * radius;
			// Compares squared distances to avoid square roots, and only path nodes qualify.
			var nodes = _nodes.Where(n => n.IsPathNode && EntityManager.GetSqrDistance(n.CenterPosition, position) <= sqrRadius).ToArray();
			foreach (var node in nodes)
			{
				int count;
				// A node inside several overlapping zones gets one count per zone; for example,
				// two zones give a count of 2.
				_agroCounts.TryGetValue(node, out count);
				_agroCounts[node] = count + 1;
				node.OccupierType |= PathTypes.GroundAgro;
				UpdateNodeOccupied(node);
			}
			return nodes;
		}

		public void RemoveAgro(Node[] nodes)
		{
			if (nodes == null)
			{
				return;
			}
			foreach (var node in nodes)
			{
				int count;
				if (!_agroCounts.TryGetValue(node, out count))
				{
					continue;
				}
				// Agro stays until the last zone covering the node is removed. Nodes that were
				// never counted are skipped.
				if (count > 1)
				{
					_agroCounts[node] = count - 1;
					continue;
				}
				_agroCounts.Remove(node);
				node.OccupierType &= ~PathTypes.GroundAgro;
				UpdateNodeOccupied(node);
			}
		}

		private void UpdateNodeOccupied(Node node)
		{
			foreach (var pair in _pathFinders)
			{
				// Each finder gets the node's occupied state for its own path type, derived from
				// the node's combined flags.
				pair.Value.SetNodeOccupired(node.Name, PathTypesExtensions.OccupierForPath(node.OccupierType, pair.Key));
			}
			_changed = true;
		}

		private static PathTypes GetOccupierType(EntityFlags flags)
		{
			var result = PathTypes.None;
			if (flags.Is(EntityFlags.GroundOccupier))
			{
				result |= PathTypes.Ground;
			}
			if (flags.Is(EntityFlags.AirOccupier))
			{
				result |= PathTypes.Air;
			}
			if (flags.Is(EntityFlags.UndergroundOccupier))
			{
				result |= PathTypes.Underground;
			}
			// Entities with none of the three occupier flags still occupy the node, as BuildLock.
			return result == PathTypes.None ? PathTypes.BuildLock : result;
		}
	}
}
