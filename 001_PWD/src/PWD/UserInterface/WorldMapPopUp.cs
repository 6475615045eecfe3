/*
 * Pop-up for world-map points that are not zone GM event points. Through IWorldMapPopUp it accepts
 * only WorldMapPoints whose state is not a ZoneGMEventPointState. It shows the point's title and
 * battle difficulty at the point's transform, and it hides when asked about its active point.
 * OnAttack passes that point to DoAttack.
 */
using UnityEngine;
using BELVANEX;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class WorldMapPopUp : BasePointPopUp, IWorldMapPopUp
    {
        public const int RegenerationFatness = 1;

        [SerializeField]
        private UILabel _titleLabel = null;

        [SerializeField]
        private UILabel _levelLabel = null;

        private WorldMapPoint _activePoint;

        void IWorldMapPopUp.Show(object point)
        {
            var mapPoint = point as WorldMapPoint;
            // Objects that are not WorldMapPoints, and event points, are ignored here; event
            // points are taken by ZoneGMEventPointPopUp.
            if (mapPoint != null && !(mapPoint.GetState() is ZoneGMEventPointState))
                Show(mapPoint);
        }

        void IWorldMapPopUp.HideForPoint(object point)
        {
            if (Shown && point as WorldMapPoint == _activePoint)
                Hide();
        }

        private void Show(WorldMapPoint point)
        {
            // A Show while the pop-up is already open only closes it; it does not switch to the
            // new point.
            if (Shown)
            {
                Hide();
                return;
            }

            _activePoint = point;
            _titleLabel.text = this.GetTitle(point);
            // The level label is optional.
            if (_levelLabel != null)
            {
                _levelLabel.text = point.GetState().BattleDifficulty.ToString();
            }

            ShowAt(point.transform);
        }

        public void OnAttack()
        {
            this.DoAttack(_activePoint);
        }
    }
}
