/*
 * A serializable zone with an unlock level and price. Its Points list is not serialized and starts
 * empty.
 */
using System;
using System.Collections.Generic;

namespace PWD
{
	[Serializable]
	public class MapZoneInfo
	{
		public string Name;
		public int UnlockLevel;
		public int UnlockPrice;

		[NonSerialized] public List<MapPointInfo> Points = new List<MapPointInfo>();
	}
}
