/*
 * Pairs a group Name with a SettingName, and ToString prints both inside one bracketed label.
 */
using System;

using static Spark;

namespace PWD
{
	public class GroupSetting
	{
		[Member(1)] public string Name;
		[Member(2)] public string SettingName;

		public override string ToString()
		{
			return String.Format ("[GroupSetting {0}  Setting {1}]", Name, SettingName);
		}
	}
}
