/*
 * Tornado settings that hold a creep cap, a roll-chance delay and an entity filter, and create a
 * TornadoComponent.
 */
using UnityEngine;


namespace PWD
{
	public class TornadoComponentSettings : EntityComponentSettings, IWithFilterSettings
	{
		public int MaxCreepCount;
		public float RollChanceDelay;

		public TornadoComponentSettings()
		{

		}

		public EntityFilterSettings FilterSettings
		{
			get;
			set;
		}

		public override IEntityComponent Create()
		{
			return new TornadoComponent(this);
		}
	}

	
}
