/*
 * Pairs a reward type with a string key; ToString joins them with a slash, as ImportData.ToString
 * prints them.
 */
using System;
using static Spark;

namespace PWD
{
	public class RewardItem
	{
		[Member(1)]
		public RewardType Type;
		
		[Member(2)]
		public string Key;

		public RewardItem()
		{
		}
		
		public RewardItem(RewardType type, string key)
		{
			Type = type;
			Key = key;
		}
		
		public override string ToString()
		{
			return Type.ToString() + "/" + Key;
		}
	}
}
