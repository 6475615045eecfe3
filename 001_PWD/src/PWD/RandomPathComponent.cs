/*
 * Moves an entity from node to node across the spawn manager's nodes. OnStart picks the first
 * target, and each OnReachedTarget call records the arrival and picks the next one, so one pick
 * follows another for as long as candidates exist. MoveToNextNode gathers nodes around the view's
 * current position within the configured ranges and drops the node the owner stands on. It then
 * draws uniformly, or by inverse visit count when UseNodeWeight is set. The visit table lives as
 * long as the component.
 */
using System.Collections.Generic;
using System.Linq;
using BELVANEX;
using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Wanders over the map: on start and on reaching each target it moves to a random node that
	/// passes the node filter between MinRange and MaxRange away. With UseNodeWeight, nodes visited
	/// less often are picked more often.
	/// </summary>
	public class RandomPathComponent : EntityComponent<RandomPathComponentSettings>
	{
		private NodeFilter _filter;
		/// <summary>
		/// Arrival count per node. It is only read when UseNodeWeight is set, and it is never
		/// cleared.
		/// </summary>
		private Dictionary<Node, int> _visits = new Dictionary<Node, int>();
		private Node _targetNode;

		public RandomPathComponent(RandomPathComponentSettings settings) : base(settings)
		{
			_filter = settings.FilterSettings != null ? new NodeFilter(settings.FilterSettings) : null;
		}

		protected override void OnStart()
		{
			MoveToNextNode();
		}

		public override void OnReachedTarget()
		{
			// A null target means the last pick found no candidate or lacked a spawn manager or
			// mover, so the arrival is ignored and no new pick is made.
			if (_targetNode == null)
			{
				return;
			}
			// The new current node is excluded from the next pick.
			Owner.CurrentNode = _targetNode;
			int visits;
			// TryGetValue leaves visits at 0 for a node not seen before, so the first arrival
			// stores 1.
			_visits.TryGetValue(_targetNode, out visits);
			_visits[_targetNode] = visits + 1;
			MoveToNextNode();
		}

		private void MoveToNextNode()
		{
			// Cleared first, so every early return below leaves no target, and OnReachedTarget
			// then does nothing.
			_targetNode = null;
			if (SpawnManager.Instance == null || Owner.Mover == null)
			{
				return;
			}
			// When a range setting is absent, the minimum falls back to 0f and the maximum to -1f.
			float minRange = Settings.MinRange != null ? Settings.MinRange.GetValue(Owner.Modifiers) : 0f;
			float maxRange = Settings.MaxRange != null ? Settings.MaxRange.GetValue(Owner.Modifiers) : -1f;
			var nodes = SpawnManager.Instance.GetNodes(Owner.View.MainTransform.position, _filter, minRange, maxRange)
				.Where(n => n != Owner.CurrentNode).ToList();
			if (nodes.Count == 0)
			{
				return;
			}

			if (Settings.UseNodeWeight)
			{
				var weights = nodes.Select(n =>
				{
					int visits;
					_visits.TryGetValue(n, out visits);
					// Weight 1 / (1 + visits): an unvisited node weighs 1, a node visited once
					// 0.5, three times 0.25.
					return 1f / (1 + visits);
				}).ToList();
				// Roulette pick. Weights 1, 0.5 and 0.25 sum to 1.75. A roll of 1.2 becomes 0.2
				// after the first node and -0.3 after the second, so the second node is taken.
				float roll = Random.Range(0f, weights.Sum());
				for (int i = 0; i < nodes.Count; i++)
				{
					roll -= weights[i];
					// The last-index test catches a roll left slightly above zero by float
					// rounding, so some node is always chosen.
					if (roll <= 0f || i == nodes.Count - 1)
					{
						_targetNode = nodes[i];
						break;
					}
				}
			}
			else
			{
				// Unity's integer Random.Range excludes its upper bound, so the index stays within
				// 0..Count-1.
				_targetNode = nodes[Random.Range(0, nodes.Count)];
			}
			Owner.Mover.SetMoveTargetPosition(_targetNode.CenterPosition);
		}
	}
}
