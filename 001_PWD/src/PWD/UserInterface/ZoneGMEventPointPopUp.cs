/*
 * The zone GM event counterpart of WorldMapPopUp. It accepts only WorldMapPoints whose state is a
 * ZoneGMEventPointState and shows the title with the active zone event's stamina. OnAttack hides
 * the pop-up, then starts a session for the active event, with an enter mode taken from the
 * point's state.
 */
using UnityEngine;
using BELVANEX;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class ZoneGMEventPointPopUp : BasePointPopUp, IWorldMapPopUp
    {
        [SerializeField]
        private UILabel _titleLabel = null;

        [SerializeField]
        private UILabel _staminaLabel = null;

        private WorldMapPoint _activePoint;

        void IWorldMapPopUp.Show(object point)
        {
            var mapPoint = point as WorldMapPoint;
            if (mapPoint != null && mapPoint.GetState() is ZoneGMEventPointState)
                Show(mapPoint);
        }

        void IWorldMapPopUp.HideForPoint(object point)
        {
            if (Shown && point as WorldMapPoint == _activePoint)
                Hide();
        }

        private void Show(WorldMapPoint point)
        {
            if (Shown)
            {
                Hide();
                return;
            }

            // With no active zone event the pop-up stays hidden, and _activePoint keeps its
            // earlier value.
            var zoneEvent = Core.PlayerProfile.GMEventManager.Zones.GetActive();
            if (zoneEvent == null)
            {
                return;
            }

            _activePoint = point;
            _titleLabel.text = this.GetTitle(point);
            // Shows current over maximum stamina, such as "3/5".
            _staminaLabel.text = string.Format("{0}/{1}", zoneEvent.GetStamina(), zoneEvent.GetStaminaMax());

            ShowAt(point.transform);
        }

        public void OnAttack()
        {
            Hide();
            // The event is looked up again instead of kept from Show, so an event that is no
            // longer active is not entered.
            var zoneEvent = Core.PlayerProfile.GMEventManager.Zones.GetActive();
            if (zoneEvent != null && _activePoint != null)
            {
                zoneEvent.GoToSession(ConstantData.GetEnterPreviewMode(_activePoint.GetState()));
            }
        }
    }
}
