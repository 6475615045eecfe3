/*
 * Settings that create a RangeComponent from a node filter and a minimum count.
 */
using UnityEngine;

namespace PWD
{
	public class RangeComponentSettings : EntityComponentSettings
	{
		public NodeFilterSettings FilterSettings;
		public int MinCount;

		public override IEntityComponent Create()
		{
			return new RangeComponent(this);
		}
	}
}
