/*
 * Walks the owner around Waypoints in a loop: it aims at the current index on start, moves to the
 * next index on each arrival, and goes back to index 0 after the last one.
 */
using UnityEngine;

namespace PWD
{
	public class TestPathComponent : EntityComponent<EntityComponentSettings>
	{
		public TestPathComponent():base(null)
		{
		}

		public Transform[] Waypoints { get; set; }

		public int CurrentWaypointIndex { get; set; }

		protected override void OnStart()
		{
			Owner.Mover.SetMoveTarget(Waypoints[CurrentWaypointIndex]);
		}

		public override void OnReachedTarget()
		{
			CurrentWaypointIndex++;

			if (CurrentWaypointIndex >= Waypoints.Length)
			{
				CurrentWaypointIndex = 0;
			}
			Owner.Mover.SetMoveTarget(Waypoints[CurrentWaypointIndex]);
		}
	}
}
