/*
 * A map area that can be revealed or hidden and that configures the map camera. RestoreCameraView
 * returns the camera to a stored position and zoom when _restoreSettings is on. Otherwise it
 * centres the camera on the map collider at the midpoint zoom. Either way it then applies the
 * area's zoom limits and raises the zoom event. StoreCameraView records the current view, clamped
 * to those limits, for the next restore.
 */
using UnityEngine;

namespace PWD.UserInterface
{
    public class WorldMapArea : MonoBehaviour
    {
        [System.Serializable]
        private struct AreaCameraSettings
        {
            public float MinZoom;
            public float MaxZoom;
            /// <summary>
            /// Midpoint of the zoom range; for example, limits 4 and 10 give 7.
            /// </summary>
            public float AvgZoom
            {
                get
                {
                    return (this.MaxZoom + this.MinZoom) / 2f;
                }
            }
        }

        [SerializeField]
        private BoxCollider2D _map;
        [SerializeField]
        private bool _restoreSettings = false;
        [SerializeField]
        private AreaCameraSettings _cameraSettings;

        private Vector3 _storedCameraPos;
        private float _storedCameraZoom;

        public BoxCollider2D ZoomCollider
        {
            get
            {
                return this._map;
            }
        }
        public string AreaName
        {
            get
            {
                return transform.name;
            }
        }

        private void Awake()
        {
            // These defaults mean a restore before any store centres on the map at the midpoint
            // zoom.
            _storedCameraPos = _map.transform.position;
            _storedCameraZoom = _cameraSettings.AvgZoom;
        }

        private void OnValidate()
        {
        }

        void Activate(bool val)
        {
            this.gameObject.SetActive(val);
        }

        public void Reveal()
        {
            Activate(true);
        }

        public void Hide()
        {
            Activate(false);
        }

        public void StoreCameraView(PinchZoom camZoom)
        {
            if (this._restoreSettings)
            {
                _storedCameraPos = camZoom.transform.position;
                // Clamped so the stored zoom fits this area's limits; for example, size 12 with
                // limits 4 to 10 is stored as 10.
                _storedCameraZoom = Mathf.Clamp(camZoom.GetOrthoSize(), _cameraSettings.MinZoom, _cameraSettings.MaxZoom);
            }
        }

        public void RestoreCameraView(PinchZoom camZoom)
        {
            if (this._restoreSettings)
            {
                camZoom.transform.position = _storedCameraPos;
                camZoom.SetOrthoSize(_storedCameraZoom);
            }
            else
            {
                camZoom.transform.position = this._map.transform.position;
                camZoom.SetOrthoSize(_cameraSettings.AvgZoom);
            }
            camZoom.MinZoom = _cameraSettings.MinZoom;
            camZoom.MaxZoom = _cameraSettings.MaxZoom;

            camZoom.InvokeZoomEvent();
        }

        public void SetBgSprite(string spriteName)
        {
            var atlasedSprite = this._map.GetComponent<UIAtlasedSprite>();
            atlasedSprite.SetSpriteName(spriteName);
        }
    }
}
