/*
 * Binds a world map area to a zone GM event: it stores the event and marks the event's map point
 * visible with its current state.
 */
using UnityEngine;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
    public class ZoneGMEventWorldMapArea : WorldMapArea
    {
        [SerializeField]
        private WorldMapPoint _eventPoint;

        public SharedTypes.ZoneGMEvent ZoneEvent { get; private set; }

        public void InitWithZoneEvent(SharedTypes.ZoneGMEvent zoneEvent)
        {
            // Clears the zone point cache first, so the GetPoint call that follows reads fresh
            // state; later updates reuse the cache.
            Core.PlayerProfile.GMEventManager.Zones.InvalidatePointCache();
            UpdateWithZoneEvent(zoneEvent);
        }

        public void UpdateWithZoneEvent(SharedTypes.ZoneGMEvent zoneEvent)
        {
            ZoneEvent = zoneEvent;
            var pointState = Core.PlayerProfile.GMEventManager.Zones.GetPoint(zoneEvent.SessionMapName);
            if (pointState != null && _eventPoint != null)
            {
                // Visibility is set on the returned state object before the point view is given
                // it.
                pointState.Visibility = MapPointVisibility.Visible;
                _eventPoint.SetState(pointState);
            }
        }
    }
}
