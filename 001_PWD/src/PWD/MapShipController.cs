/*
 * Moves a map ship marker toward a target transform and switches its direction sprites to face
 * that target. Goto sets the target and turns the component on. If the ship starts outside a
 * slightly enlarged camera viewport while the target is inside it, Goto first moves the ship onto
 * that viewport's edge. Update then steps the ship each frame in its parent's local space, passes
 * the heading angle to every ShipDirectionView, and turns itself off on arrival or once the target
 * is gone. SetBoost only swaps the normal visuals for the boosted ones. The map camera must be set
 * before Goto receives a non-null target.
 */
using System;

using MathExtensions;

using UnityEngine;

namespace PWD
{
    public class MapShipController : MonoBehaviour
    {
        [SerializeField]
        private GameObject Body;
        [SerializeField]
        private GameObject BodyBoost;
        [SerializeField]
        private GameObject Sparkle;
        [SerializeField]
        private GameObject SparkleBoost;

        /// <summary>
        /// Snap distance in the parent's local units; UpdatePosition compares it, squared, against
        /// the remaining squared offset.
        /// </summary>
        [SerializeField]
        private float _distanceProximity = 20;
        [SerializeField]
        private float _moveSpeed = 1f;

        [SerializeField]
        private ShipDirectionView[] _views;

        private Camera _mapCamera;

        public Camera MapCamera { set { _mapCamera = value; } }

        private Transform _mainTransform = null;
        private Transform _targetTransform = null;

        /// <summary>
        /// Viewport rect padded by 0.1 on each side, so points just past the screen edge still
        /// count as visible.
        /// </summary>
        private static Rect _viewport = Rect.MinMaxRect(-0.1f, -0.1f, 1.1f, 1.1f);

        private void Awake()
        {
            _mainTransform = transform;
            // Starts disabled, so Update does nothing until Goto supplies a target.
            enabled = false;
        }


        private void Update()
        {
            if (_targetTransform)
            {
                //here we should use localPosition. cuz __map__ rotation matrix may have a non zero angle. 
                var targetPoint = _mainTransform.parent.InverseTransformPoint(_targetTransform.position);
                UpdateView(targetPoint);

                if (UpdatePosition(targetPoint, _moveSpeed, Time.deltaTime))
                {
                    enabled = false;
                }
            }
            else
            {
                enabled = false;
            }
        }

        private void UpdateView(Vector3 targetPosition)
        {
            var dt = targetPosition - _mainTransform.localPosition;
            // Heading in degrees measured from west and growing clockwise. A target straight above
            // gives a rotation of 270 about z, so 360 - 270 = 90. One straight below gives 360 -
            // 90 = 270. One straight left gives 360.
            var angel = 360 - Quaternion.FromToRotation(Vector3.left, dt).eulerAngles.z;
            for (int i = 0; i < _views.Length; ++i)
            {
                _views[i].UpdateState(angel);
            }
        }

        public void Goto(Transform target)
        {
            _targetTransform = target;
            if (_targetTransform != null)
            {
                var srcViewport = _mapCamera.WorldToViewportPoint(_mainTransform.position);
                var destViewport = _mapCamera.WorldToViewportPoint(_targetTransform.position);
                // The jump happens only when the ship is outside the padded view and the target is
                // inside it, so the ship appears at the screen edge instead of travelling in from
                // far away.
                if (!_viewport.Contains(srcViewport) && _viewport.Contains(destViewport))
                {
                    DoTeleport(srcViewport, destViewport);
                }

                if (!enabled)
                {
                    enabled = true;
                }
            }
            else
            {
                if (enabled)
                {
                    enabled = false;
                }
            }
        }

        private void DoTeleport(Vector2 viewportShipPos, Vector2 viewportTargetPos)
        {
            Vector2 crossingPoint = Vector2.zero;
            // The four calls share crossingPoint by ref and test the target-to-ship segment
            // against four sides of _viewport; a hit on any of them moves the ship.
            bool res_1 = VectorExt.VecVecIntersect(ref crossingPoint, _viewport.P00(), _viewport.P01(), viewportTargetPos, viewportShipPos, true);
            bool res_2 = VectorExt.VecVecIntersect(ref crossingPoint, _viewport.P00(), _viewport.P10(), viewportTargetPos, viewportShipPos, true);
            bool res_3 = VectorExt.VecVecIntersect(ref crossingPoint, _viewport.P01(), _viewport.P11(), viewportTargetPos, viewportShipPos, true);
            bool res_4 = VectorExt.VecVecIntersect(ref crossingPoint, _viewport.P10(), _viewport.P11(), viewportTargetPos, viewportShipPos, true);
            if (res_2 || res_1 || res_3 || res_4)
            {
                // ViewportToWorldPoint gets z 0 from the Vector2, and storing the result back into
                // a Vector2 drops the world z, so the ship's world z becomes 0.
                crossingPoint = _mapCamera.ViewportToWorldPoint(crossingPoint);
                _mainTransform.position = crossingPoint;
            }
        }

        private bool UpdatePosition(Vector3 targetPoint, float moveSpeed, float deltaTime)
        {
            var current = _mainTransform.localPosition;
            // Keeps the ship's own depth so only x and y move.
            targetPoint.z = current.z;
            // Moves at most moveSpeed * deltaTime this frame and never overshoots the target.
            current = Vector3.MoveTowards(current, targetPoint, moveSpeed * deltaTime);
            _mainTransform.localPosition = current;

            var direction = targetPoint - current;
            var distance = direction.sqrMagnitude;

            // The squared compare avoids a square root. With _distanceProximity 20 the limit is
            // 400, so 15 units left gives 225, and the ship snaps onto the target and reports
            // arrival.
            if (distance < _distanceProximity * _distanceProximity)
            {
                _mainTransform.localPosition = targetPoint;
                return true;
            }

            return false;
        }

        public void SetBoost(bool activeBoost)
        {
            Body.SetActive(!activeBoost);
            Sparkle.SetActive(!activeBoost);
            BodyBoost.SetActive(activeBoost);
            SparkleBoost.SetActive(activeBoost);
        }

        public enum ShipDirections
        {
            West = 0,
            NorthWest = 1,
            North = 2,
            NorthEast = 3,
            East = 4,
            SouthEast = 5,
            South = 6,
            SouthWest = 7
        }

        [Serializable]
        public class ShipDirectionView
        {
            public ShipDirections ShipDirection;
            public float MinAngel;
            public float MaxAngel;
            public GameObject[] Targets;

            private bool? _currentActive;

            /// <summary>
            /// Active when the angle lies in [MinAngel, MaxAngel). When MaxAngel &lt; MinAngel the
            /// range wraps past 360: 337.5 to 22.5 accepts 350 and 10 but not 30. Targets are only
            /// touched when the result changes, or on the first call while _currentActive is still
            /// null.
            /// </summary>
            public void UpdateState(float currentAngel)
            {
                var active = false;
                if (MaxAngel < MinAngel)
                {
                    active = currentAngel >= MinAngel || currentAngel < MaxAngel;
                }
                else
                {
                    active = currentAngel >= MinAngel && currentAngel < MaxAngel;
                }

                if (_currentActive != active || _currentActive == null)
                {
                    for (int i = 0; i < Targets.Length; i++)
                    {
                        if (active)
                        {
                            if (!Targets[i].activeSelf)
                            {
                                Targets[i].SetActive(true);
                            }
                        }
                        else
                        {
                            if (Targets[i].activeSelf)
                            {
                                Targets[i].SetActive(false);
                            }
                        }
                    }
                    _currentActive = active;
                }
            }
        }
    }
}
