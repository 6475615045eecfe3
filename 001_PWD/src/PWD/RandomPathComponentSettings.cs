/*
 * Settings for a RandomPathComponent: a node filter, min and max range read through modifier
 * getters, and a node-weight flag.
 */
using UnityEngine;

namespace PWD
{
	public class RandomPathComponentSettings : EntityComponentSettings
	{
		public NodeFilterSettings FilterSettings;

		public ModifierGetter MinRange;
		public ModifierGetter MaxRange;
		public bool UseNodeWeight;

		public override IEntityComponent Create()
		{
            return new RandomPathComponent(this);
		}
	}
}
