/*
 * Names a path and its ordered waypoint names; the params constructor takes the waypoints inline.
 */
using static Spark;

namespace PWD
{
	public class PathSettings
	{
		[Member(1)] public string Name;

		[Member(2)] public string[] Waypoints;

		public PathSettings()
		{}

		public PathSettings(string name, params string[] waypoints)
		{
			Name = name;
			Waypoints = waypoints;
		}
	}
}
