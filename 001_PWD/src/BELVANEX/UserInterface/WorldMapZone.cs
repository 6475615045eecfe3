/*
 * Shows one world-map zone according to its lock state. Start finds the Decor, Points and Price
 * children and spawns an unlock icon under the price pivot, wired to the inspect handler. It also
 * fills Info with the zone's name and its child point infos. SetState stores the state and calls
 * UpdateState, which relies on Start's lookups having run first. Tapping the icon moves the map
 * ship and opens this zone's popup menu.
 */
using UnityEngine;
using PWD.Utils;
using PWD;
using PWD.UserInterface;

namespace BELVANEX.UserInterface {
	public class WorldMapZone : MonoBehaviour {
		private MapZoneState _state = MapZoneState.Locked;
		
		[SerializeField]
		private Transform _shipPivot;
		[SerializeField]
		public MapZoneInfo Info;
		
		private GameObject _decor;
		private GameObject _buyAnchor;
		private GameObject _points;
		private WorldMapZoneUnlockIcon _unlockComponent;
		public GameObject Pivot { get; private set; }
		
		public Transform ShipPivot {
			get {
				// Falls back to the zone's own transform when no pivot is set or the pivot was
				// destroyed.
				if(_shipPivot == null || !_shipPivot)
					return transform;
				else
					return _shipPivot;
			}
		}
		
		public const int UnlockZoneLevelDif = 4;
		
		private WorldMapArea _parentArea;
		public WorldMapArea ParentArea { 
			get { return _parentArea; } 
			set { _parentArea = value; } 
		} 
		
		public string ZoneName {
			get { return gameObject.name; }
		}
		
		public MapZoneState State {
			get { return _state; }
		}
		
		public GameObject UnlockComponentGo {
			get { return _unlockComponent.gameObject; }
		}
		
		public int Price {
			get { 
				if(Core.PlayerProfile != null) {
					// When a profile exists, the ship manager adjusts the base price from Info.
					return Core.PlayerProfile.ShipManager.CalculateZoneUnlockPrice(Info.UnlockPrice); 
				} else {
					return Info.UnlockPrice;
				}
			}
		}
		
		// Use this for initialization
		protected void Start () {
			_decor = GameObjectExtensions.GetChildWithName(gameObject, "Decor");
			_points = GameObjectExtensions.GetChildWithName(gameObject, "Points");
			
			// чекаем кнопку
			_buyAnchor = GameObjectExtensions.GetChildWithName(gameObject, "Price");
			if(_buyAnchor != null) {
				Pivot = GameObjectExtensions.GetChildWithName(_buyAnchor, "PriceIconPivot");
				
				if(Pivot != null) {
					var prefab = Resources.Load("UI/WorldMap/MapPoints/UnlockIcon") as GameObject;
					var go = NGUITools.AddChild(Pivot, prefab);
					_unlockComponent = go.GetComponent<WorldMapZoneUnlockIcon>();
					_unlockComponent.ClickDelegate = OnIspectButton;
				}
			}
			
			Info.Name = name;

			// By Unity's default this finds only active WorldMapPoint children, and their infos
			// are appended to Info.Points.
			var points = GetComponentsInChildren<WorldMapPoint>();
			foreach(var p in points) {
				Info.Points.Add(p.Info);
			}
		}
		
		public void UpdateState() {
			_decor.SetActive(_state != MapZoneState.Unlocked);
			_points.SetActive(_state == MapZoneState.Unlocked);
			
			int lvl = Core.PlayerProfile.Level;
			// At level 6 with UnlockLevel 10, 6 + 4 >= 10, so the price shows; at level 5 it stays
			// hidden.
			if(lvl + UnlockZoneLevelDif >= Info.UnlockLevel && _state != MapZoneState.Unlocked) {
				_buyAnchor.SetActive(true);
				
				if(_unlockComponent != null) {
					_unlockComponent.SetState(lvl, Info.UnlockLevel);
				}
			} else {
			    _buyAnchor.SetActive(false);
			}
		}
		
		public void SetState(MapZoneState state) {
			_state = state;
			
			Log.Info(LogChannels.Ui, "New state {0} for zone {1}", state.ToString(), Info.Name);
			
			UpdateState();
		}
		
		private void OnIspectButton(Transform inspectTransform) {
			var wmUiCtrl = Ui.Get<WorldmapUIController >();
			// The ship move is skipped when there is no map ship, but the menu still opens.
			if(wmUiCtrl.MapShip != null)
				wmUiCtrl.MapShip.Goto(ShipPivot);
			
			Ui.Get<MapUiController>().PopUpMenu.Show(this);
		}
	}
}
