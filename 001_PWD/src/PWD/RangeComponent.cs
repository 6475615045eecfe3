using System.Collections.Generic;
using BELVANEX;
using UnityEngine;

namespace PWD
{
	/// <summary>
	/// Widens the owner's range on start so that it reaches at least MinCount of the nodes that
	/// pass the node filter.
	/// </summary>
	public class RangeComponent : EntityComponent<RangeComponentSettings>
	{
		private NodeFilter _filter;
		private Modifier _rangeModifier;

		public RangeComponent(RangeComponentSettings settings) : base(settings)
		{
			_filter = settings.FilterSettings != null ? new NodeFilter(settings.FilterSettings) : null;
		}

		/// <summary>
		/// The distance from center to the minCount-th nearest node not in ignore; with fewer
		/// nodes, to the farthest one; 0 without nodes.
		/// </summary>
		public static float GetMinRange(IEnumerable<Node> nodes, Vector3 center, int minCount, ICollection<Node> ignore)
		{
			var sqrDistances = new List<float>();
			foreach (var node in nodes)
			{
				if (ignore == null || !ignore.Contains(node))
				{
					sqrDistances.Add(EntityManager.GetSqrDistance(center, node.CenterPosition));
				}
			}
			if (sqrDistances.Count == 0)
			{
				return 0f;
			}
			sqrDistances.Sort();
			int index = Mathf.Clamp(minCount, 1, sqrDistances.Count) - 1;
			return Mathf.Sqrt(sqrDistances[index]);
		}

		protected override void OnStart()
		{
			if (SpawnManager.Instance == null)
			{
				return;
			}
			var center = Owner.View.MainTransform.position;
			var nodes = SpawnManager.Instance.GetNodes(center, _filter, 0f, -1f);
			// Range checks are strict, so the range goes one unit past the farthest node it needs.
			float range = GetMinRange(nodes, center, Settings.MinCount, null) + 1f;
			if (range > Owner.Modifiers.Range)
			{
				_rangeModifier = Owner.Modifiers.Add(ModifierTypes.Range, range - Owner.Modifiers.Range, ModifierGroups.None);
			}
		}

		protected override void OnDestroy()
		{
			if (_rangeModifier != null)
			{
				Owner.Modifiers.Remove(_rangeModifier);
				_rangeModifier = null;
			}
		}
	}
}
