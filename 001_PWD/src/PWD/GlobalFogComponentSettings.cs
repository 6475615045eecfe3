/*
 * Holds fog configuration and builds a GlobalFogComponent from it. GetEntitySettings exposes the
 * cloud entity template as a one-element array, or null when none is set.
 */
namespace PWD {
	public class GlobalFogComponentSettings : EntityComponentSettings {

		public GlobalFogComponentSettings () {
		}

		public override IEntityComponent Create () {
			return new GlobalFogComponent (this);
		}

		public GlobalFogComponent.FogType Type { get; set; }   
		public int FogStartPosition { get; set; }   
		public int FogEndPosition { get; set; }   
		public int MiniCloudCount { get; set; }   
		/// <summary>
		/// FillMap divides the Build node count by FogStep to space clouds evenly.
		/// </summary>
		public int FogStep { get; set; }   
		public float Interval { get; set; }   
		public EntitySettings FogEntitySettings { get; set; }

		public override EntitySettings[] GetEntitySettings () {
			if (FogEntitySettings != null) {
				return new EntitySettings[] { FogEntitySettings };
			}
			return null;
		}
	}
}
