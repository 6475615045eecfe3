/*
 * Base class for map point views. It routes clicks to CustomAction when one is set and otherwise
 * to ProcessClick. ProcessClick moves the map ship, closes the mailbox window, opens the point
 * popup and raises the static PointClicked event. While enabled, the view follows the camera zoom
 * to scale its scale points; disabling it unsubscribes and hides the parent's popups.
 */
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public abstract class WorldMapPointController : MonoBehaviour
    {
        public System.Action<WorldMapPoint> CustomAction;
        public WorldMapPoint Parent;

        [SerializeField]
        private Transform _scalePoint;
        [SerializeField]
        private Transform _secondScalePoint;

        [SerializeField]
        private Transform _popUpPivot;

        /// <summary>
        /// Static, so every subscriber hears clicks from all point controllers.
        /// </summary>
        public static System.Action<WorldMapPointController> PointClicked;

        public abstract void UpdatePointState(MapPointInfo info, MapPointState state);

        public Transform PopUpPivot
        {
            get { return _popUpPivot == null ? transform : _popUpPivot; }
        }

        public virtual void ClickEvent()
        {
            if (CustomAction != null)
            {
                CustomAction(Parent);
            }
			else ProcessClick();
        }

        protected virtual void  ProcessClick()
        {
            var worldmapUi = Ui.Get<WorldmapUIController>();
            if (worldmapUi.MapShip != null)
            {
                worldmapUi.MapShip.Goto(Parent.ShipPivot);
            }
            Ui.CloseWindowContext(Ui.Get<WindowController>().Mailbox.Context);

            var mapUi = Ui.Get<MapUiController>();
            mapUi.PopUpMenu.Show(Parent);

            if (PointClicked != null)
            {
                PointClicked(this);
            }
        }

        void OnClick()
        {
            ClickEvent();
        }

        protected virtual void OnEnable()
        {
            var zoom = Ui.Get<WorldmapUIController>().WorldMapZoom;
            UpdateScale(zoom.GetOrthoSize());

            zoom.CameraZoomed += UpdateScale;
        }

        void UpdateScale(float zoom)
        {
            // Scale is linear in zoom, from 0.4 at zoom 0 to 1 at zoom 1; for example, zoom 0.5
            // gives 0.4 + 0.6 * 0.5 = 0.7.
            if (!_scalePoint) return;

            float minScale = 0.4f;
            _scalePoint.localScale = Vector3.one * (minScale + (1.0f - minScale) * zoom);
            if (_secondScalePoint)
            {
                _secondScalePoint.localScale = Vector3.one * (minScale + (1.0f - minScale) * zoom);
            }
        }

        protected virtual void OnDisable()
        {
            var zoom = Ui.Get<WorldmapUIController>().WorldMapZoom;
            zoom.CameraZoomed -= UpdateScale;

            // The popup calls are skipped when the parent's hierarchy is itself inactive.
            if (transform.parent.gameObject.activeInHierarchy)
            {
                var mapUi = Ui.Get<MapUiController>();
                mapUi.PopUpMenu.HideForPoint(Parent);
                mapUi.ChangeBattlePopUp.HideForPoint(Parent);
            }
        }

        /// <summary>
        /// Recomputes scale from the current camera size, for subclasses to call after redrawing
        /// their sprite.
        /// </summary>
        protected void RezoomAfterSnap()
        {
            var zoom = Ui.Get<WorldmapUIController>().WorldMapZoom;
            UpdateScale(zoom.GetOrthoSize());
        }
    }
}
