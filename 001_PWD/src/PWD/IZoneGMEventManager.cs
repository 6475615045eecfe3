/*
 * Looks up zone points by id behind a cache that callers can invalidate, applies session reports,
 * and manages stamina and double booster drop for each zone event. DecreaseStamina returns a bool.
 */
namespace PWD {
	/// <summary>
	/// Defines interface for objects that provides access to the dynamic zone map of the active GM event.
	/// </summary>
	public interface IZoneGMEventManager {
		SharedTypes.ZoneGMEvent GetActive();
        MapPointState GetPoint(string id);
		void InvalidatePointCache();
        void ProcessSessionReport(SessionProgress progress, SessionEndReport report);

		bool DecreaseStamina(SharedTypes.ZoneGMEvent zoneEvent);
		void RefillStamina(SharedTypes.ZoneGMEvent zoneEvent);
		void SetDoubleBoosterDrop(SharedTypes.ZoneGMEvent zoneEvent, bool value);
	}
}
