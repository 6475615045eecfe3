/*
 * Configures a group: the member entity to spawn, how many to spawn, and the percent move-speed
 * cut per member death. GetEntitySettings returns the member template or null.
 */
namespace PWD {
	public class GroupComponentSettings : EntityComponentSettings {	    		  
		public EntitySettings EntitySettings;
		public int Count;
		public float MoveSpeedPercentReductionPerDeath;

		public GroupComponentSettings () {
		}

		public override IEntityComponent Create () {
			return new GroupComponent (this);
		}

		public override EntitySettings[] GetEntitySettings () {
			if (EntitySettings != null) {
				return new EntitySettings[] { EntitySettings };
			}
			return null;
		}
	}
}
