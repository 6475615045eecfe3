/*
 * A serializable description of a map point: its name, type, level, order, flags, mine resource,
 * story loot and unlocked content. Serialization skips Unlocks, which starts as an empty list.
 */
using System;
using System.Collections.Generic;

namespace PWD
{
	[Serializable]
	public class MapPointInfo
	{
		public string Name;
		public MapPointType Type;
		public string LevelName;
		public int Order;
		public bool Once;
		public bool IsOld;
		public bool UnitTest;
		public PlayerResourceType MineResource = PlayerResourceType.Prime();
		public List<LootElement> StoryLoot = new List<LootElement>();
		public List<UnlockElement> UnlockedContent = new List<UnlockElement>();

		[NonSerialized] public List<MapPointInfo> Unlocks = new List<MapPointInfo>();
	}
}
