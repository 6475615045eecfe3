/*
 * Drives one perspective camera over a ground plane at y = 0. Its height, rotation, field of view
 * and clip planes are blended between the settings of a far main camera and a near zoomed camera,
 * both read once in Init. Each frame Update reads mouse and two-finger input. Dragging shifts the
 * camera so the ground point grabbed at press stays under the pointer, while a pinch or double tap
 * sets a target height that is approached over several frames, with RecalculateCamera applying the
 * blend. Bound points under a root transform form a pyramid of planes whose apex is the starting
 * camera position, and CheckMoveConstraints keeps the camera against them. A focus tween suspends
 * input handling until RevertFocusing ends it, and clips played under an instantiated Animation
 * parent are stopped and resumed along with the session's pause state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PWD.UserInterface;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD
{
    /// This camera controller can work with one camera or with 2 different cameras in the same scene,
    /// and zoom between them.
    [ExecuteInEditMode]
    public class GameCameraController : MonoBehaviour
    {

        /// <summary>
        /// Master switch checked at the top of Update; when false the camera ignores input, zoom
        /// steps and bound corrections, while public calls such as DoubleClick still act.
        /// </summary>
        [NonSerialized] [HideInInspector] public bool Enabled = true;
        /// <summary>
        /// Turns a pinch distance change in pixels into a target height change; a spread of 2
        /// pixels in one frame lowers the target by 2 × 10.5 = 21 units. Static, so every instance
        /// shares it.
        /// </summary>
        [HideInInspector]
        public static float PinchSens = 10.5f;

        const float ZoomTime = 0.3f; // Time in seconds for zooming all the way from one limit to the other

        /// <summary>
        /// Height that Update moves _currentHeight toward; the clamps in Update keep it within
        /// [_minHeight, _maxHeight].
        /// </summary>
        float _targetHeight;
        /// <summary>
        /// Constant speed that covers the whole height range in ZoomTime; with heights 100 and 40
        /// it is (100 - 40) / 0.3 = 200 units per second.
        /// </summary>
        float _zoomSpeed;
        const float MouseWheelSens = 166;

        [SerializeField] Transform _rootForBounds;
        [SerializeField] Transform _rootForBoundsHorizontal;
        /// <summary>
        /// Bound root chosen in Init to match the camera pair in use; when it is null the camera
        /// has no bound planes or corners.
        /// </summary>
        Transform _activeRootForBounds;
        List<Transform> _bounds;
		[SerializeField] Transform _center; // Where the camera looks -- it is rotated around this object, from above
        /// <summary>
        /// Which side of the bound planes counts as inside. The vote in CreateBoundPlanes sets it,
        /// and a tied vote leaves it at true.
        /// </summary>
        bool _correctSide = true;
        Camera _camera; // The main game view camera
        Camera _cameraZoomed; // The camera for the far away zoom

        float _minHeight; // The min and max heights where the camera's position belongs to
        float _maxHeight;
        Quaternion _minAngle; // The same, but for angle
        Quaternion _maxAngle;
        float _minFov; // The same, but for FOV
        float _maxFov;
        float _minNear; // The same, but for near clip plane
        float _maxNear;
        float _minFar; // The same, but for far clip plane
        float _maxFar;

        List<Plane> _planes = new List<Plane>(); // All planes the camera can be on the correct side of
        Transform _transform; // Current camera
        Transform _transformMin; // Minimal zoom camera
        Plane _plane; // Plane, representing map on which the camera works
        Vector3 _focusPoint; // The center of the screen measured in the correct plane
        Vector2 _lastTouchPosition = new Vector2();
        Vector3 _pyramidTop; // The top of the pyramid that is on the same level as camera, while it is at the top of map -- it is a center where scaling occurs
        float _currentHeight; // The current value of camera's height
        bool _active = false; // Is the mouse button held down?
        bool _pinchEnabled = false; // Is a pinch active?
        float _prevPinch; // The distance between two touches last frame
        float _pinchDelta; // The difference between current distance and one of the previous frame
        const float DoubleClickSqrMagnitude = 30 * 30; // Magnitude limit for double click
        const float DoubleClickTime = 0.35f; // Time limit for double click
        float _lastClickTime;

        Animation _cameraAnimation;
        bool _animationPaused;
        float _currentAnimationPosition;
        string _currentAnimationName;
        AnimationState _pausedAnimationState;

        /// <summary>
        /// Number of outstanding PlayAnimation calls per clip name; StopAnimation only stops a clip
        /// once its count falls to zero.
        /// </summary>
        Dictionary<string, uint> _animationCounter = new Dictionary<string, uint>();

        WindowController _wdwCtrl;
        bool _inited = false;

        /// <summary>
        /// Set by FocusOnScreenPoint and cleared by RevertFocusing or FocusingEnded; while set,
        /// Update returns before reading any input.
        /// </summary>
        bool _focusing = false;
        /// <summary>
        /// Position that RevertFocusing tweens the camera back to.
        /// </summary>
        private Vector3 _preFocusPosition;

        /// <summary>
        /// Bound points pulled toward _pyramidTop according to the current height; NearestCorner
        /// picks from these.
        /// </summary>
        List<Vector3> _nearestCorners = new List<Vector3>();

        public Camera ActiveCamera { get { return _camera; } }

        public Transform Center
        {
            get { return _center; }
        }

        /// <summary>
        /// Raised when a drag moves the camera by more than about 3.16 units, on every zoom step,
        /// and from DoubleClick and RestoreCamera.
        /// </summary>
        public event Action OnDragged;
        
        // Awake always gets called at the start, while Init gets called from elsewhere in case that is chosen in the Unity editor.
        public void Awake()
        {
            Init();
        }

        public void Init()
        {
            // Makes Init idempotent, so Awake and an outside call can both run it without
            // appending a second set of bound planes.
            if (_inited)
            {
                return;
            }
            if (_center == null) // If the center hasn't been set, let's create a transform at the center.
            {
                _center = new GameObject("Center").transform;
                _center.parent = transform;
                _center.position = Vector3.zero;
            }
			
            MapArt ma = GetComponent<MapArt>(); // We need MapArt from the previous settings
            // Landscape needs a screen wider than tall and both horizontal cameras; otherwise the
            // portrait pair and _rootForBounds are used. A MapArt component must sit on this
            // GameObject.
            bool landscape = Screen.width > Screen.height && ma.MainCameraHorizontal != null && ma.ZoomedCameraHorizontal != null;
            if (landscape)
            {
                _activeRootForBounds = _rootForBoundsHorizontal;
				_camera = ma.MainCameraHorizontal;
                _cameraZoomed = ma.ZoomedCameraHorizontal;
                // Cameras are only switched on or off in play mode, so edit mode leaves the
                // authored scene alone. The zoomed camera is always turned off because it only
                // supplies the near-view settings read below.
                if (Application.isPlaying)
                {
                    ma.MainCameraHorizontal.gameObject.SetActive(true);
                    ma.ZoomedCameraHorizontal.gameObject.SetActive(false);
                    ma.MainCamera.gameObject.SetActive(false);
                    ma.ZoomedCamera.gameObject.SetActive(false);
                }
            }
            else
            {
                _camera = ma.MainCamera;
                _cameraZoomed = ma.ZoomedCamera;
                _activeRootForBounds = _rootForBounds;
                if (Application.isPlaying)
                {
                    if (ma.MainCameraHorizontal != null)
                        ma.MainCameraHorizontal.gameObject.SetActive(false);
                    if (ma.ZoomedCameraHorizontal != null)
                        ma.ZoomedCameraHorizontal.gameObject.SetActive(false);
                    ma.MainCamera.gameObject.SetActive(true);
                    ma.ZoomedCamera.gameObject.SetActive(false);
                }
            }
            ExcludeCameraLayers();

            _transform = _camera.transform;
            // The main camera's starting position becomes the pyramid apex: the far view, the
            // shared point of every bound plane, and where CheckMoveConstraints pulls the camera
            // at full height.
            _pyramidTop = _transform.position;
            _transformMin = _cameraZoomed.transform;
            _plane = new Plane(Vector3.up, 0.0f);
            _maxHeight = _plane.GetDistanceToPoint(_transform.position); // Calculate the min and max camera heights
            _minHeight = _plane.GetDistanceToPoint(_transformMin.position);
            // The camera starts at the far view, and because target equals current, no zoom step
            // runs until input changes the target.
            _currentHeight = _maxHeight;
            _targetHeight = _currentHeight;
            _zoomSpeed = (_maxHeight - _minHeight) / ZoomTime;
            _minAngle = _transformMin.rotation; // Calculate the camera angles
            _maxAngle = _transform.rotation;
            _minFov = _cameraZoomed.fieldOfView; // Calculate the FOVs
            _maxFov = _camera.fieldOfView;
            _minNear = _cameraZoomed.nearClipPlane; // Calculate the near clip planes
            _maxNear = _camera.nearClipPlane;
            _minFar = _cameraZoomed.farClipPlane;
            _maxFar = _camera.farClipPlane;

            _wdwCtrl = Ui.Get<WindowController>();

            // Order matters here: InitFocus and CreateBoundPlanes need _transform, the bound
            // planes take the camera's starting position as apex, and CalculateNearestCorners
            // needs _pyramidTop and _currentHeight.
            InitFocus();
            CreateBoundPlanes(landscape);

            #region Animation

            PrepareAnimation();

            #endregion
            CalculateNearestCorners();
            _inited = true;
        }

        /// <summary>
        /// Builds one plane through each pair of consecutive bound points and the camera position,
        /// so the planes are the side walls of a pyramid with the camera at its apex. Points are
        /// ordered by name, so the children of the bound root must be named in order around the
        /// perimeter; the last plane closes the loop back to the first point. Fewer than two points
        /// leave _planes empty.
        /// </summary>
        private void CreateBoundPlanes(bool horizontal)
        {
            if (_activeRootForBounds == null)
            {
                return;
            }
            Vector3 cameraPos = _transform.position; // We create a plane for every pair of neutral points.
            var points = _activeRootForBounds.Cast<Transform>().ToList(); // Make a list of all the neutral points
            if (points.Count < 2)
            {
                return;
            }
            points.Sort(CompareBounds);
            var root = points.GetEnumerator();

            if (!root.MoveNext())
            {
                return;
            }
            Transform prev = root.Current;
            Transform first = prev;
            while (root.MoveNext())
            {
                var cur = root.Current;
                _planes.Add(new Plane(prev.position, cur.position, cameraPos));
                prev = cur;
            }
            // Last bound plane, where first and last points are defining
            _planes.Add(new Plane(prev.position, first.position, cameraPos));

            // Calculate a point in the middle 
            float left = float.PositiveInfinity;
            float front = float.PositiveInfinity;
            float right = float.NegativeInfinity;
            float back = float.NegativeInfinity;
            foreach (Transform point in _activeRootForBounds)
            {
                left = Mathf.Min(left, point.position.x);
                front = Mathf.Min(front, point.position.z);
                right = Mathf.Max(right, point.position.x);
                back = Mathf.Max(back, point.position.z);
            }
            // Centre of the points' axis-aligned box on the ground; for example, x from -50 to 150
            // gives x = 50. The vote treats this point as inside the map.
            Vector3 middle = new Vector3(right + left, 0, back + front) / 2;
            // Do vote ­— each plane "votes" for the correct direction.
            int correct = 0;
            int incorrect = 0;
            foreach (Plane plane in _planes)
            {
                if (plane.GetSide(middle))
                {
                    correct++;
                }
                else
                {
                    incorrect++;
                }
            }
            // Select the direction with the highest number of votes
            if (correct > incorrect)
            {
                _correctSide = true;
            }
            else if (incorrect > correct)
            {
                // Reached only on a strict majority; a tie leaves _correctSide unchanged.
                _correctSide = false;
            }
        }

        /// <summary>
        /// Draws everything except the listed interface and overlay layers, so the main camera
        /// renders only the world. The mask sets bit n for each layer index n and is then inverted.
        /// Only _camera is changed, not the zoomed camera.
        /// </summary>
        private void ExcludeCameraLayers()
        {
            List<int> layers = new List<int>
            {
                LayerMask.NameToLayer("Watermark"),
                LayerMask.NameToLayer("Cinematic"),
                LayerMask.NameToLayer("CheatPanel"),
                LayerMask.NameToLayer("UI3D"),
                LayerMask.NameToLayer("UI"),
                LayerMask.NameToLayer("GUI"),
                LayerMask.NameToLayer("LoadScreen"),
                LayerMask.NameToLayer("WorldMap"),
                LayerMask.NameToLayer("UiWindows"),
                LayerMask.NameToLayer("TutorialUi")
            };

            var maskValue = layers.Aggregate(0, (current, layer) => current | (1 << layer));
            _camera.clearFlags = CameraClearFlags.Skybox;
            _camera.cullingMask = ~maskValue;
        }


        public bool EnabledCamera
        {
            get
            {
                return _camera.enabled;
            }
            set
            {
                _camera.enabled = value;
            }
        }

        /// <summary>
        /// Copies the event to a local before the null test, so a handler removed between the test
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnWasDragged()
        {
            var callback = OnDragged;
            if (callback != null)
            {
                callback();
            }
        }

        #region Animation

        /// <summary>
        /// Wraps the camera in an instance of the library's Animation prefab: the instance takes
        /// the camera's old parent and the camera becomes its child. Clips then move the camera
        /// through that parent while this controller keeps moving the camera itself. Without a
        /// Library or clip, _cameraAnimation stays null and every animation call returns early.
        /// </summary>
        private void PrepareAnimation()
        {
            if (Library.Instance == null || Library.Instance.cameraAnimation == null)
            {
                return;
            }
            var parent = _transform.parent;
            _cameraAnimation = Instantiate(Library.Instance.cameraAnimation);
            _cameraAnimation.transform.parent = parent;
            _transform.parent = _cameraAnimation.transform;
        }

        #endregion

        /// <summary>
        /// Per-frame input loop, in this order: pause sync for camera clips, pinch tracking, pinch
        /// to target height, drag start, then either one zoom step, or double-tap detection
        /// followed by dragging or easing back inside the bounds. A zoom step returns early, so
        /// double-tap detection and bound correction wait for a frame with no step.
        /// </summary>
        public void Update()
        {
            // In edit mode we do nothing.
            if (!Application.isPlaying) 
            {
                return;
            }
                
            // If the component is disabled, we do not do anything.
            if (!Enabled)
            {
                return;
            }
            if (_focusing)
            {
                return;
            }

            CheckPause();
            
            float zoom = 0; 

            UpdateTouch(); // Update the touches using new API
            zoom = _pinchDelta;

	        bool needZoom = Mathf.Abs(zoom) > Mathf.Epsilon;
            // If we pinch, zoom is accumulated into targetHeight in the direction opposite to the pinch
            if (needZoom && CanGrab())
            {
                // Spreading the fingers gives a positive delta and lowers the target, zooming
                // toward the near view; pinching in raises it.
                _targetHeight -= zoom * PinchSens;
                _targetHeight = Mathf.Clamp(_targetHeight, _minHeight, _maxHeight);
            }

            // When a mouse button is clicked, we begin the drag operation
            if (Input.GetMouseButtonDown(0) && CanGrab() && !_pinchEnabled)
            {
                _active = true;
                // Pressing cancels any unfinished zoom by freezing the target at the current
                // height. InitFocus then records the ground point under the cursor, which the drag
                // keeps under it.
                _targetHeight = _currentHeight;
                InitFocus();
            }
            // If we need one height, while it is on another, this means we need to change that height  
            // through some period of time while moving the camera along recalculated trajectories.

            if (Math.Abs(_targetHeight - _currentHeight) > 0.00005f)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    _active = false;
                }
                // Within 0.00005 of the target the heights count as equal. While a pinch is
                // changing the target, the step is eased: speed runs from 5% of 1.8 × _zoomSpeed
                // up to the full 1.8 × as the remaining distance nears fullDistance, so the camera
                // slows near the target. At half of fullDistance it moves at 0.525 of that top
                // speed.
                if (needZoom)
                {
                    float distance = Mathf.Abs(_targetHeight - _currentHeight);
                    float zoomSpeedEnd = _zoomSpeed * 1.8f;
                    float fullDistance = zoomSpeedEnd * 1 * 0.033333335f * 2; 
                    float speedNow = zoomSpeedEnd;
                    speedNow = Mathf.Lerp(zoomSpeedEnd * 0.05f, zoomSpeedEnd, distance / fullDistance);

                    int direction = _targetHeight < _currentHeight ? -1 : 1;
                    _currentHeight += (direction * RealTime.deltaTime * speedNow);
                    // Comparing the direction before and after the step detects an overshoot; if
                    // the step crossed the target, the height snaps to it instead of swinging
                    // around it.
                    int direction2 = _targetHeight < _currentHeight ? -1 : 1;
                    if (_currentHeight > _maxHeight || _currentHeight < _minHeight)
                    {
                        _currentHeight = Mathf.Clamp(_currentHeight, _minHeight, _maxHeight);
                        _targetHeight = _currentHeight;
                    }
                    if (direction != direction2)
                    {
                        _currentHeight = _targetHeight;
                    }
                    RecalculateCamera();
                    // Move re-anchors the view after the height change, so the ground under the
                    // pointer or fingers stays put while zooming.
                    Move(false);
                    OnWasDragged();

                    return;
                }

                // Without pinch input this frame, for example after a double tap, the height moves
                // at the constant _zoomSpeed, with the same overshoot snap as above.
                int direction3 = _targetHeight < _currentHeight ? -1 : 1; // Move in the correct direction
                _currentHeight += (direction3 * RealTime.deltaTime * _zoomSpeed);
                int direction4 = _targetHeight < _currentHeight ? -1 : 1; // Move in the correct direction
                if ((_currentHeight > _maxHeight || _currentHeight < _minHeight) && direction3 == direction4)
                {
                    _currentHeight = Mathf.Clamp(_currentHeight, _minHeight, _maxHeight);
                    // If we get beyond the bounds, just clamp the values to make them exact and don't go on zooming 
                    _targetHeight = _currentHeight;
                }
                if (direction3 != direction4)
                {
                    _currentHeight = _targetHeight;
                }
                RecalculateCamera();
                Move(false);
                OnWasDragged();
                return;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                _active = false; // When the mouse is released, stop dragging the camera around, but run through the loop once more to move it around
                if (CanGrab() && !_pinchEnabled)
                {
                    Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    float dist = (pos - _lastTouchPosition).sqrMagnitude;
                    _lastTouchPosition = pos;
                    var time = RealTime.time - _lastClickTime;
                    // A double tap needs this release within 0.35 s of the last recorded release
                    // and within 30 pixels of the previous one. For example, releases at (100,
                    // 100) and (110, 120) give 10² + 20² = 500, which is under 900. The time >
                    // Epsilon test rejects a zero interval.
                    if (time > Mathf.Epsilon && time < DoubleClickTime && dist < DoubleClickSqrMagnitude)
                    {
                        DoubleClick();
                        Move(false);
                        return;   
                    }
                    else
                    {
                        // Otherwise this release opens a new timing window for the next tap.
                        _lastClickTime = RealTime.time;
                    }
                }
            }
            if (_active)
            {
                Move(false); // move the camera around when the mouse button is down
            }
            else
            {
                // Correct its position after it has already been moved, in case it is moved beyond the bounds.
                Vector3 correctionVector = CheckMoveConstraints(Vector3.zero, _planes);
                // Only corrections longer than about 3.16 units (squared 10) are applied. Each
                // frame covers deltaTime × 10 of the gap, so at 0.02 s per frame the camera moves
                // 20% of the way back inside.
                if (correctionVector.sqrMagnitude > 10f)
                {
                    _transform.position += Vector3.Lerp(Vector3.zero, correctionVector, RealTime.deltaTime * 10);
                }
            }
        }

        /// <summary>
        /// Shifts the camera horizontally so the ground point stored in _focusPoint lands back
        /// under the pointer, then limits the shift with CheckMoveConstraints. During a pinch the
        /// anchor is the midpoint of both fingers. When one finger lifts, the anchor jumps to the
        /// other finger and that frame's delta is zero, so the view does not jump. A pinch without
        /// two touches does nothing.
        /// </summary>
        private void Move(bool zoom = false)
        {
            Vector3 delta;
            if (_pinchEnabled || zoom)
            {
                if (Input.touchCount == 2)
                {
                    Touch t1 = Input.touches[0];
                    Touch t2 = Input.touches[1];

                    // A finger landing this frame resets the anchor, so the new midpoint causes no
                    // jump.
                    if (t1.phase == TouchPhase.Began || t2.phase == TouchPhase.Began)
                    {
                        InitFocus();
                    }

                    Vector2 center2d = (t1.position + t2.position) * 0.5f;
                    if (t1.phase == TouchPhase.Ended)
                    {
                        center2d = t2.position;
                        _focusPoint = ScreenPointOnPlane(center2d);

                    }
                    else if (t2.phase == TouchPhase.Ended)
                    {
                        center2d = t1.position;
                        _focusPoint = ScreenPointOnPlane(center2d);
                    }
                    Vector3 point = ScreenPointOnPlane(center2d);
                    delta = _focusPoint - point;
                    delta.y = 0;
                }
                else
                {
                    return;
                }
            }
            else if (Input.touchCount == 2)
            {
                Touch t1 = Input.touches[0];
                Touch t2 = Input.touches[1];

                Vector2 center2d = (t1.position + t2.position) * 0.5f;
                if (t1.phase == TouchPhase.Ended)
                {
                    center2d = t2.position;
                }
                else if (t2.phase == TouchPhase.Ended)
                {
                    center2d = t1.position;
                }
                _focusPoint = ScreenPointOnPlane(center2d);


                Vector3 point = ScreenPointOnPlane(center2d);
                delta = _focusPoint - point;
                delta.y = 0; // Move delta in the ground plane.
            }
            else
            {
                // Mouse or single touch: delta is the ground offset between the grab point and the
                // cursor now. For example, grabbed at x = 10 and now over x = 14 gives delta.x =
                // -4, moving the camera 4 units the other way so the grabbed point follows the
                // cursor.
                Vector3 point = MousePointOnPlane();
                delta = _focusPoint - point;
                delta.y = 0; // Move delta in the ground plane.
            }
            // If we're moving carried by the mouse, we recalculate the movement so the camera is always at the correct position
            if (delta.sqrMagnitude > 10f)
            {
                OnWasDragged();
            }
            // The constraint check may replace or extend the delta to keep the camera against the
            // bound planes.
            _transform.position += CheckMoveConstraints(delta, _planes);
            InitFocus();    // We need to recalculate the point, since the camera is moved at the end of the Update
        }


        /// <summary>
        /// Input counts for the camera only when the UI allows input, the pointer is not over an
        /// NGUI widget and no window is open; without a session manager every press is accepted.
        /// </summary>
        private bool CanGrab()
        {
            if (Core.SessionManager == null)
            {
                return true;
            }
            return Ui.EnableInput && !UICamera.Raycast(Input.mousePosition) && !_wdwCtrl.HasActiveWindows;
        }

        // Calculate the point on the world plane the screen point is pointing to
        private Vector3 ScreenPointOnPlane(Vector2 point)
        {
            float responseDistance;
            Ray ray = _camera.ScreenPointToRay(point); // Useful Unity method for the transformation
            _plane.Raycast(ray, out responseDistance);
            return ray.GetPoint(responseDistance);
        }

        /// <summary>
        /// Sets the drag anchor to the ground point under the two-finger midpoint, or under the
        /// remaining finger if one lifted this frame, or else under the mouse. Move calls it after
        /// every shift, so each frame's delta is measured from a fresh anchor.
        /// </summary>
        private void InitFocus()
        {
            if (Input.touchCount == 2)
            {
                Touch t1 = Input.touches[0];
                Touch t2 = Input.touches[1];
                Vector2 center2d = (t1.position + t2.position) * 0.5f;
                if (t1.phase == TouchPhase.Ended)
                {
                    center2d = t2.position;
                }
                else if (t2.phase == TouchPhase.Ended)
                {
                    center2d = t1.position;
                }
                _focusPoint = ScreenPointOnPlane(center2d);
            }
            else
            {
               _focusPoint = MousePointOnPlane();
            }
        }

        // Calculate the point on the world plane the mouse cursor is pointing to
        private Vector3 MousePointOnPlane()
        {
            return ScreenPointOnPlane(Input.mousePosition);
        }

	    /// <summary>
	    /// Tracks a two-finger pinch that starts on the frame a second finger lands. After that,
	    /// _pinchDelta holds the per-frame change in finger distance in pixels, and changes under
	    /// 0.5 pixel count as 0 to ignore jitter. When either finger lifts, the pinch ends, the
	    /// delta is cleared and the anchor moves to the other finger. Other touch counts leave
	    /// pinch state untouched.
	    /// </summary>
	    private void UpdateTouch()
        {
            if (Input.touchCount == 2)
            {
                Touch t1 = Input.touches[0];
                Touch t2 = Input.touches[1];

                if (!_pinchEnabled && (t1.phase == TouchPhase.Began || t2.phase == TouchPhase.Began))
                {
                    _pinchEnabled = true;
                    _prevPinch = Vector2.Distance(t1.position, t2.position);
                }
                else if (_pinchEnabled)
                {
                    float currentPinch = Vector2.Distance(t1.position, t2.position);
                    _pinchDelta = currentPinch - _prevPinch;
                    _pinchDelta = Mathf.Abs(_pinchDelta) < 0.5f ? 0 : _pinchDelta;
                    _prevPinch = currentPinch;
                }
                if (_pinchEnabled && (t1.phase == TouchPhase.Ended || t2.phase == TouchPhase.Ended))
                {
                    _pinchEnabled = false;
                    _pinchDelta = 0;
                    if (t1.phase == TouchPhase.Ended)
                    {
                        _focusPoint = ScreenPointOnPlane(t2.position);
                    }
                    else
                    {
                        _focusPoint = ScreenPointOnPlane(t1.position);
                    }
                }
            }
        }

        private Vector2 CalcPinchCenter(Vector2 t1, Vector2 t2)
        {
            return new Vector2((t1.x + t2.x) * 0.5f, (t1.y + t2.y) * 0.5f);
        }

        // Check all the bounding planes, and if the camera or any corner is beyond, move it back in the correct direction.
        private Vector3 CheckMoveConstraints(Vector3 delta, List<Plane> planes)
        {
            // With fewer than three planes no closed region exists, so movement is left
            // unrestricted.
            if (_planes.Count < 3)
            {
                return delta;
            }
            Vector3 newPos = _transform.position;
            if (Math.Abs(_currentHeight - _maxHeight) < Mathf.Epsilon)
            {
                return _pyramidTop - newPos;
            }
            Vector3 summary = delta;
            newPos += delta;
            int outOfBounds = 0;
            for (int i = 0; i < planes.Count; i++)
            {
                if (planes[i].GetSide(newPos) != _correctSide) // If it is the wrong side,
                {
                    outOfBounds++;
                    Vector3 shift = Vector3.zero;
                    if (outOfBounds == 2)
                    {
                        var pos = NearestCorner(_transform.position); // Find the nearest corner and move the camera to its zoomed position
                        shift = pos - _transform.position;
                        shift *= _correctSide ? -0.1f : 0.1f; // Small bit depends on if the position is correct or not
                        return new Vector3(shift.x, 0, shift.z);
                    }
                    float distance = planes[i].GetDistanceToPoint(newPos);
                    Vector3 planeNormal = planes[i].normal;
                    shift = distance * new Vector3(planeNormal.x, 0, planeNormal.z); // Move it when in the correct direction along every wrong plane's normal.
                    shift *= _correctSide ? 1 : -1; // Direction depends on if the position is correct or not.
                    newPos += shift;
                    summary += shift;
                }
            }
            return summary;
        }

        // Make the camera closer to the ground by camera.height units and lift it up proportionally.
        private void RecalculateCamera()
        {
            _transform.position = new Vector3(_transform.position.x, _currentHeight, _transform.position.z);
            // k runs from 0 at the far view to 1 at the near view and blends every camera setting
            // between the two captured cameras. With heights 100 and 40 and current 70, k = 0.5;
            // the FOV blend uses 0.5^1.15 ≈ 0.45 and the rotation blend 0.5^1.5 ≈ 0.35, so angle
            // and FOV lag behind height when zooming in.
            float k = (_maxHeight - _currentHeight) / (_maxHeight - _minHeight);
            _camera.nearClipPlane = Mathf.Lerp(_maxNear, _minNear, k);
            _camera.farClipPlane = Mathf.Lerp(_maxFar, _minFar, k);
            _camera.fieldOfView = Mathf.Lerp(_maxFov, _minFov, Mathf.Pow(k, 1.15f));
            _transform.rotation = Quaternion.Lerp(_maxAngle, _minAngle, Mathf.Pow(k, 1.5f));
            // The pulled-in corners depend on height, so they are refreshed after every height
            // change.
            CalculateNearestCorners();
        }

        private void CalculateNearestCorners()
        {
            // Unlike the blend in RecalculateCamera, k divides by the maximum height alone. With
            // maximum 100 and current 40, k = 0.6, and each corner sits 60% of the way from the
            // apex to its bound point. At full height every corner equals the apex.
            float k = (_maxHeight - _currentHeight) / (_maxHeight);
            _nearestCorners.Clear();
            if (_activeRootForBounds == null)
            {
                return;
            }
            foreach (Transform corner in _activeRootForBounds)
            {
                _nearestCorners.Add(Vector3.Lerp(_pyramidTop, corner.position, k));
            }
        }

        // Double click behaviour
        public void DoubleClick()
        {
            // The target height is changed to the opposite (max or min), so we do not touch the position
            _targetHeight = Mathf.Abs(_currentHeight - _maxHeight) > Mathf.Abs(_currentHeight - _minHeight) ? _maxHeight : _minHeight;
            // For example, with limits 40 and 100 at height 90, 10 > 50 is false, so the target is
            // 40 and the view zooms in. Update then steps the height toward it over the following
            // frames.
            OnWasDragged();
            RecalculateCamera();
        }

        public void RestoreCamera()
        {
            // Sends the camera back toward the far view; Update performs the climb over the
            // following frames.
            _targetHeight = _maxHeight;
            OnWasDragged();
            RecalculateCamera();
        }

	    private Vector3 NearestCorner(Vector3 point)
	    {
	        // Needs at least one corner; it is only reached from CheckMoveConstraints once three
	        // bound planes, and so bound points, exist. The result keeps the camera's own height.
	        Vector3 nearest = _nearestCorners[0];
	        float distance = float.MaxValue;
	        foreach (Vector3 corner in _nearestCorners)
	        {
	            float d = Vector3.SqrMagnitude(point - corner);
	            if (d < distance)
	            {
	                nearest = corner;
	                distance = d;
	            }
	        }
	        return new Vector3(nearest.x, _transform.position.y, nearest.z);
	    }

        // Pause animation logic
        private void CheckPause()
        {
            // Mirrors the session's pause state onto the camera clip. On entering pause it saves
            // the playback time of the clip named _currentAnimationName and stops everything; on
            // leaving pause it restarts that clip at the saved time. Nothing happens while no clip
            // is playing and none is paused.
            if (_cameraAnimation == null)
            {
                return;
            }
            if (!_cameraAnimation.isPlaying && !_animationPaused)
            {
                return;
            }
            if (_animationPaused != Core.SessionManager.IsPaused)
            {
                _animationPaused = Core.SessionManager.IsPaused;
                if (_animationPaused)
                {
                    foreach (AnimationState state in _cameraAnimation)
                    {
                        if (state.name == _currentAnimationName)
                        {
                            _pausedAnimationState = state;
                            _currentAnimationPosition = state.time;
                            _cameraAnimation.Stop();
                            break;
                        }
                    }
                }
                else if (_pausedAnimationState != null)
                {
                    if (!string.IsNullOrEmpty(_currentAnimationName))
                    {
                        _cameraAnimation.Play(_currentAnimationName);
                        _pausedAnimationState.time = _currentAnimationPosition;
                        _pausedAnimationState = null;
                        _currentAnimationPosition = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Tweens the camera over 0.5 s so the ground that was under screen position (0, 0), the
        /// bottom-left corner, ends up under the given screen point, keeping the current height;
        /// offsets under 3 pixels are ignored. It sets _focusing, which halts Update's input
        /// handling until RevertFocusing ends it. The start position, shifted by the bound-limited
        /// delta, is stored as the place RevertFocusing returns to.
        /// </summary>
        public void FocusOnScreenPoint(Vector2 offset)
        {
            if (offset.magnitude < 3)
            {
                return;
            }
            _preFocusPosition = _transform.position;
            _focusing = true;
            Vector3 point = ScreenPointOnPlane(Vector2.zero);
            Vector3 newPoint = ScreenPointOnPlane(offset);
            Vector3 delta = point - newPoint;
            Vector3 fp = _transform.position + delta;

            _preFocusPosition += CheckMoveConstraints(delta, _planes);

            fp = new Vector3(fp.x, _currentHeight, fp.z);
            var tp = TweenPosition.Begin(_transform.gameObject, .5f, fp);
            // Clearing onFinished removes callbacks left by an earlier tween on this object, such
            // as FocusingEnded added by RevertFocusing, so _focusing stays set.
            tp.onFinished.Clear();
            tp.method = UITweener.Method.EaseOut;
            tp.worldSpace = true;
        }

        /// <summary>
        /// Does nothing unless a focus is active. If the camera's squared distance from the stored
        /// position is less than 5, focusing ends at once.
        /// Otherwise a 0.4 s tween returns the camera, and FocusingEnded clears the flag when the
        /// tween finishes, so input stays blocked during the return.
        /// </summary>
        public void RevertFocusing()
        {
            if (!_focusing)
            {
                return;
            }
            float distance = (_transform.position - _preFocusPosition).sqrMagnitude;
            if (distance < 5f)
            {
                _focusing = false;
                return;
            }
            
            var tp = TweenPosition.Begin(_transform.gameObject, .4f, _preFocusPosition);
            tp.onFinished.Clear();
            tp.onFinished.Add(new EventDelegate(FocusingEnded));
            tp.method = UITweener.Method.EaseOut;
            tp.worldSpace = true;
        }

        public void FocusingEnded()
        {
            _focusing = false;
        }

        private void ResetCamera()
        {
            // Restores the far-view values captured in Init and re-reads the drag anchor.
            _transform.position = _pyramidTop;
            _camera.nearClipPlane = _maxNear;
            _camera.farClipPlane = _maxFar;
            _camera.fieldOfView = _maxFov;
            _transform.rotation = _maxAngle;
            InitFocus();
        }

        public void PlayAnimation(string animationName)
        {
            // Ignored while the session is paused, or without an animation or a name. Each call
            // adds one to the clip's counter and restarts the clip from the beginning, stopping
            // whatever was playing; CheckPause uses the remembered name.
            if (_cameraAnimation == null || 
                string.IsNullOrEmpty(animationName) || 
                Core.SessionManager.IsPaused)
            {
                return;
            }
            _currentAnimationPosition = 0;
            if (!_animationCounter.ContainsKey(animationName))
            {
                _animationCounter.Add(animationName, 0);
            }
            _animationCounter[animationName] += 1;
            if (_cameraAnimation.isPlaying)
            {
                _cameraAnimation.Stop();
            }
            
            _currentAnimationName = animationName;
            _cameraAnimation.Play(animationName);
        }

        public void StopAnimation(string animationName)
        {
            if (_cameraAnimation == null || string.IsNullOrEmpty(animationName))
            {
                return;
            }
            // Pairs with PlayAnimation: after two plays of one name, the first stop only lowers
            // the count to 1 and the clip keeps playing, and the second stop brings it to 0 and
            // stops it. Names never played are ignored.
            if (_animationCounter.ContainsKey(animationName))
            {
                _animationCounter[animationName] -= 1;
            }
            else
            {
                return;
            }
            if (_animationCounter[animationName] <= 0)
            {
                _cameraAnimation.Stop(animationName);
            }
        }

        public static int CompareBounds(Transform a, Transform b)
        {
            // Ordinal comparison orders names by character code, so "B10" sorts before "B2".
            return string.CompareOrdinal(a.name, b.name);
        }
    }
}
