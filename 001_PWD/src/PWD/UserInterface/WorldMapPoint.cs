/*
 * Model of a single world map point that owns its info, its current state and a view prefab chosen
 * by point type. SetState stores the new state and keeps the game object active only for the two
 * visible states. The first time the point becomes active, it loads and attaches the view, then
 * forwards info and state to the view's controller. Awake names the info after its zone and point
 * names. Start adds the info of each unlock object that has a WorldMapPoint to this point's unlock
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class WorldMapPoint : MonoBehaviour
    {
        [SerializeField]
        private MapPointInfo _info = new MapPointInfo() { Type = MapPointType.Story };
        [SerializeField]
        private Transform _shipPivot;
        [SerializeField]
        private List<GameObject> _unlocks = new List<GameObject>();

        /// <summary>
        /// Starts Locked until SetState supplies a state.
        /// </summary>
        private MapPointState _state = new MapPointState(){Visibility = MapPointVisibility.Locked};
        private ComplexPointName _complexName;

        private bool _active;
        private GameObject _viewGameObject;
        private WorldMapPointController _controller;
        
        private WorldMapZone _parentZone;

        public WorldMapPointController Controller
        {
            get
            {
                return _controller;
            }
        }

        public Transform ShipPivot
        {
            get 
            {
                // Without an assigned pivot, one is created on first access in a random direction,
                // to the left and mostly below, 100 units from the point; for example, x -0.5 and
                // y 0 give local position (-100, 0).
                if (_shipPivot == null)
                {
                    var pivot = new GameObject("ShipPivot");
                    pivot.transform.parent = transform;
                    _shipPivot = pivot.transform;
                    
                    var x = UnityEngine.Random.Range(-1f, -0.1f);
                    var y = UnityEngine.Random.Range(-1f, 0.2f);
                    
                    _shipPivot.localPosition = new Vector3(x, y).normalized*100;
                }
                
                return _shipPivot;
            }
        }

        public WorldMapZone ParentZone
        {
            get
            {
                return _parentZone;
            }

            set
            {
                _parentZone = value;
            }
        }

        void Awake()
        {
            // Zone is looked up among the parents here, so the point needs a WorldMapZone ancestor
            // for the name to be built.
            _info.Name = ComplexName.ToString();
        }

        void Start()
        {
            // This runs in Start, after the Awake calls, so the unlocked points have already set
            // their names.
            if (_unlocks != null)
            {
                foreach (var un in _unlocks)
                {
                    if (un == null)
                    {
                        Log.Error(LogChannels.Map, "Null unlock in point  {0}", _info.Name);
                        continue;
                    }
                    var container = un.GetComponent<WorldMapPoint>();
                    if (container != null)
                    {
                        _info.Unlocks.Add(container.Info);
                    }
                }
            }
        }

        public MapPointInfo Info
        {
            get
            {
                return _info;
            }
        }

        public MapPointType PointType
        {
            get
            {
                return _info.Type;
            }
        }

        public string PointName
        {
            get 
            {
                return _info.Name;
            }
        }

        public MapPointVisibility LockState
        {
            get
            {
                return _state.Visibility;
            }
        }

        public WorldMapZone Zone
        {
            get { return this.GetComponentInParent<WorldMapZone>(); }
        }

        /// <summary>
        /// Built once and cached; later changes to object names do not change it.
        /// </summary>
        public ComplexPointName ComplexName
        {
            get 
            {
                if (_complexName == null)
                {
                    _complexName = new ComplexPointName
                    {
                        ZoneName = Zone.name,
                        PointName = this.name
                    };
                }
                return _complexName;
            }
        }

        public void GainRewards()
        {
        }

        void SetActive(bool active)
        {
            // Only real changes act, so repeated SetState calls with the same visibility do not
            // reload the view or log.
            if (_active != active)
            {
                _active = active;
                if (_active)
                {
                    Log.Info(LogChannels.Map, "Activating point " + Info.Name);
                    gameObject.SetActive(true);
                    // The view is created once; reactivating a point reuses the existing view.
                    if (_viewGameObject == null)
                    {
                        InstantiatePointView();
                        UpdateViewState();
                    }                    
                }
                else
                {
                    Log.Info(LogChannels.Map, "Deactivating point " + Info.Name);
                    gameObject.SetActive(false);
                }
            }
        }

        void InstantiatePointView()
        {
            // The prefab path comes from the point type; for example, type Story loads
            // UI/WorldMap/MapPoints/StoryPoint.
            string prefabPath = "UI/WorldMap/MapPoints/" + _info.Type + "Point";
            GameObject prefab = Resources.Load<GameObject>(prefabPath);
            if (prefab == null)
            {
                Debug.LogError("Cannot load map point prefab " + prefabPath);
            }

            _viewGameObject = NGUITools.AddChild(gameObject, prefab);
            _controller = _viewGameObject.GetComponent<WorldMapPointController>();
            _controller.Parent = this;
        }

        public void SetState(MapPointState newState)
        {
            _state = newState;
            // Visible and VisibleDeactive both keep the point active; any other visibility
            // deactivates it.
            bool desiredState = _state.Visibility == MapPointVisibility.Visible ||
                _state.Visibility == MapPointVisibility.VisibleDeactive;

            SetActive(desiredState);
            UpdateViewState();
        }

        public MapPointState GetState()
        {
            return _state;
        }

        public void UpdateViewState()
        {
            // Skipped until the view exists and the point is active, so hidden points keep their
            // state without redrawing.
            if (_controller == null || !_active) return;
            _controller.UpdatePointState(_info, _state);            
        }
    }
}
