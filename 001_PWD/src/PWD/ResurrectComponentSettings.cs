/*
 * Creates a ResurrectComponent; holds the final-death reward flag and an optional resurrection
 * delay.
 */
using UnityEngine;

namespace PWD
{
	public class ResurrectComponentSettings : EntityComponentSettings
	{
		public bool RewardOnDead;
		public ModifierGetter DelayBeforeResurrect;

		public override IEntityComponent Create()
		{
			return new ResurrectComponent(this);
		}
	}
}
