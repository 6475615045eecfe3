/*
 * Drives the world map screen: it builds name-keyed caches of every area, zone and point under the
 * map prefab and answers all later lookups from them. Area changes go through SwitchArea, which
 * saves the old area's camera view, moves the drag bounds and zoom collider to the new area and
 * restores that area's own view; the public switches wrap this in a fade. Camera trips zoom in
 * first, then tween to a spot clamped inside the bounds, and a moving flag lets coroutines wait
 * for the tween to end. The event area is checked against the active zone event, and the player is
 * returned to the main area once that event has ended.
 */
using PWD;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Code.Utils;
using PWD.Utils;
using UnityEngine;
using Object = UnityEngine.Object;
using PWD.UserInterface;

namespace BELVANEX.UserInterface
{
	public class WorldmapUIController : UIController
	{
		//------------------статик
		public static event Action<ConstantData.NamedWorldMapArea> AreaSwiched;
		
		public PinchZoom WorldMapZoom { get; private set; }
		public UIDraggableCameraWorldMap DragableCamera { get; private set; }
		public HighlightArrow Highlight { get; private set; }
		public TakeMinedEffect TakeMinedEffect { get; private set; }
		
		public MapShipController MapShip { get; private set; }

		public string CurrentAreaName => CurrentArea.AreaName;
		
		readonly Dictionary<string, WorldMapArea> _mapAreasCache = new Dictionary<string, WorldMapArea>();
		readonly Dictionary<string, WorldMapPoint> _mapPointsCache = new Dictionary<string, WorldMapPoint>();
		readonly Dictionary<string, WorldMapZone> _mapZonesCache = new Dictionary<string, WorldMapZone>();
		
		private WorldMapArea PrevArea { get; set; }
		public WorldMapArea CurrentArea { get; private set; }

		private bool _cameraIsMoving;
		private IEnumerator _trip;
		private Camera _mapCamera;
		/// <summary>
		/// Resolved lazily from the drag camera; Unity's bool check also refetches the camera after
		/// it is destroyed.
		/// </summary>
		public Camera MapCamera
		{
			get
			{
				if (!_mapCamera)
				{
					_mapCamera = DragableCamera.GetComponent<Camera>();
				}
				return _mapCamera;
			}
		}
		

		/// <summary>
		/// PrevArea is set only by SwitchArea, so it holds the area left by the latest switch.
		/// </summary>
		public void SwitchAreaBack(Action onFinished = null)
		{
			SwitchAreaWithTint(PrevArea, onFinished);
		}

		/// <summary>
		/// Returns quietly when no event area was cached, but throws when one exists and no zone
		/// event is active, because the area must be filled from that event before it is shown.
		/// </summary>
		public void SwitchToGmEventArea(Action onFinished = null)
		{
			if (!_mapAreasCache.TryGetValue(ConstantData.WorldMapAreas.GmEventArea.Name, out var mapArea) || !(mapArea is ZoneGMEventWorldMapArea gmArea))
			{
				return;
			}
			var areaZoneEvent = Core.PlayerProfile.GMEventManager.Zones.GetActive();
			if (areaZoneEvent == null)
			{
				throw new NotSupportedException("No active zone event");
			}
			gmArea.InitWithZoneEvent(areaZoneEvent);
			
			SwitchAreaWithTint(gmArea, onFinished);
		}

		public void SwitchArea(ConstantData.NamedWorldMapArea namedArea, Action onFinished = null)
		{
			if (_mapAreasCache.TryGetValue(namedArea.Name, out var mapArea))
			{
				SwitchAreaWithTint(mapArea, onFinished);
			}
			else
			{
				Log.Warning(LogChannels.UserInterface, "MapArea with name '{0}' is not found in MapAreaCache", namedArea);
			}
		}
		
		/// <summary>
		/// The switch runs inside the fade's callback; the once flag makes it happen a single time
		/// per call even if the callback fires again, and the fade-out starts right after.
		/// </summary>
		void SwitchAreaWithTint(WorldMapArea areaToSwitch, Action onFinished = null)
		{
			var once = false;
			var tint = Ui.Get<CommonTint>();
			tint.Show(1f, 0.5f, () => {
				if (!once)
				{
					SwitchArea(areaToSwitch, onFinished);
					tint.Hide(0.5f, null);
					once = true;
				}
			});
		}
		
		/// <summary>
		/// Order matters: the old area's view is stored before it hides, and the bounds and zoom
		/// collider are moved before the new area restores its view. onFinished and AreaSwiched run
		/// before CurrentArea changes, so handlers still read the old area there. This overload has
		/// no fade.
		/// </summary>
		private void SwitchArea(WorldMapArea areaToSwitch, Action onFinished = null)
		{
			PrevArea = CurrentArea;
			PrevArea.StoreCameraView(WorldMapZoom);
			PrevArea.Hide();
			
			DragableCamera.rootForBounds = areaToSwitch.ZoomCollider.transform;
			
			WorldMapZoom.TargetCollider = areaToSwitch.ZoomCollider;
			areaToSwitch.Reveal();
			areaToSwitch.RestoreCameraView(WorldMapZoom);
			onFinished?.Invoke();

			AreaSwiched?.Invoke(new ConstantData.NamedWorldMapArea(areaToSwitch.AreaName));
			
			CurrentArea = areaToSwitch;
		}
		
		public override void Reset() {}

		/// <summary>
		/// Searches include inactive children, so hidden areas are cached too. Dictionary.Add
		/// throws on a repeated name, so zone and point names must be unique across the whole map,
		/// not only inside one area.
		/// </summary>
		public override void CreateSubordinates()
		{
			var map = CreateSubordinate("WorldMap/Map");

			DragableCamera = map.GetComponentInChildren<UIDraggableCameraWorldMap>();
			DragableCamera.FloatingZone = Vector3.zero;

			WorldMapZoom = map.GetComponentInChildrenRecursivly<PinchZoom>();

			MapShip = map.GetComponentInChildrenRecursivly<MapShipController>();
			MapShip.MapCamera = MapCamera;
			
			foreach (var area in map.GetComponentsInChildren<WorldMapArea>(true))
			{
				_mapAreasCache.Add(area.AreaName, area);

				foreach (var zone in area.gameObject.GetComponentsInChildren<WorldMapZone>(true))
				{
					zone.ParentArea = area;
					_mapZonesCache.Add(zone.ZoneName, zone);

					foreach (var point in zone.gameObject.GetComponentsInChildren<WorldMapPoint>(true))
					{
						point.ParentZone = zone;
						_mapPointsCache.Add(point.PointName, point);
					}
				}

				// CurrentArea starts as the main area; SwitchArea needs it set before its first
				// call.
				if (area.AreaName == ConstantData.WorldMapAreas.MainArea.Name)
				{
					CurrentArea = area;
				}
			}
			
			Highlight = this.CreateSubordinate<WorldmapUIController, HighlightArrow>("WorldMap/HighlightArrow");
			TakeMinedEffect = this.CreateSubordinate<WorldmapUIController, TakeMinedEffect>("WorldMap/TakeMinedEffect");
		}

		public void ConstrainCameraToBounds(bool immediate = true)
		{
			DragableCamera.ConstrainToBounds(immediate);
		}

		public void OnReturnedToMap()
		{
			CheckActiveZoneEvent(true);
		}

		public void UpdateCurrentArea()
		{
			CheckActiveZoneEvent(false);
		}

		/// <summary>
		/// Inside the event area, a live event refreshes it; when the event is gone, a global
		/// coroutine leads back. Outside that area nothing happens.
		/// </summary>
		void CheckActiveZoneEvent(bool afterSession)
		{
			var areaGm = CurrentArea as ZoneGMEventWorldMapArea;
			var inGmArea = areaGm != null;
			var zoneEvent = Core.PlayerProfile.GMEventManager.Zones.GetActive();
			var hasEventNow = zoneEvent != null;
			if (inGmArea && hasEventNow)
			{
				areaGm.UpdateWithZoneEvent(zoneEvent);
			}
			else if (inGmArea)
			{
				Core.StartGlobalCoroutine(ShowEventEndedTask());
			}
		}

		/// <summary>
		/// Waits until the session ends, pauses half a second, then fades to the main area and
		/// shows the ended alert once the switch is done.
		/// </summary>
		IEnumerator ShowEventEndedTask()
		{
			yield return new WaitUntil(() => !Code.CoreExt.IsInSession);
			yield return new WaitForSeconds(0.5f);
			
			SwitchArea(ConstantData.WorldMapAreas.MainArea, ZoneGMEventsExt.ShowEventEndedAlert);
		}

		public void UpdateZoneState(string zoneName, MapZoneState state)
		{
			if (_mapZonesCache.TryGetValue(zoneName, out var zone))
			{
				zone.SetState(state);
			}
		}

		public void UpdateAllZones()
		{
			foreach (var zone in _mapZonesCache.Values)
			{
				zone.UpdateState();
			}
		}

		/// <summary>
		/// Unlike UpdateZoneState, an unknown name throws here instead of being ignored.
		/// </summary>
		public void UpdatePointState(string pointName, MapPointState state)
		{
			if (!_mapPointsCache.TryGetValue(pointName, out var point))
			{
				throw new Exception("Invalid zone name: " + pointName);
			}
			point.SetState(state);
		}

		public void UpdateBonusPointViews()
		{
			foreach (var kvp in _mapPointsCache)
			{
				// Bonus points are picked by the "Bonus" suffix on their names.
				if (kvp.Key.EndsWith("Bonus"))
				{
					kvp.Value.UpdateViewState();
				}
			}
		}

		public WorldMapPoint GetWMPoint(string pointName)
		{
			if (!_mapPointsCache.TryGetValue(pointName, out var point))
			{
				throw new Exception("Invalid zone name: " + pointName);
			}

			return point;
		}

		public WorldMapZone GetZone(string zoneName)
		{
			if (!_mapZonesCache.TryGetValue(zoneName, out var zone))
			{
				throw new Exception("Invalid zone name: " + zoneName);
			}

			return zone;
		}

		/// <summary>
		/// ConstrainRect returns the shift that keeps the view inside the bounds. Bounds from -10
		/// to 10, extents 3 and a point at 9 give a view from 6 to 12; the shift is 2, so the
		/// camera goes to 7 and shows 4 to 10, leaving the point off-centre near the edge.
		/// </summary>
		public void FocusCamera(Vector2 pointPosition, float transitionTime = 0.3f)
		{
			var cameraBounds = DragableCamera.Bounds;
			Vector2 min = cameraBounds.min;
			Vector2 max = cameraBounds.max;

			Vector2 cameraExtents = MapCamera.Extents();

			Vector2 minWithExtents = pointPosition - cameraExtents;
			Vector2 maxWithExtents = pointPosition + cameraExtents;

			Vector2 resultRect = NGUIMath.ConstrainRect(min, max, minWithExtents, maxWithExtents);

			Vector2 targetPos = pointPosition - resultRect;

			// The root bounds collider is off and the moving flag is set for the whole tween; the
			// finish callback resets both.
			var rootCollider = DragableCamera.rootForBounds.GetComponent<Collider2D>();
			rootCollider.enabled = false;
			_cameraIsMoving = true;
			var tween = TweenPosition.Begin(DragableCamera.gameObject, transitionTime, targetPos);
			tween.from = DragableCamera.transform.position;
			tween.to = targetPos;
			tween.worldSpace = true;
			tween.method = UITweener.Method.EaseInOut;
			EventDelegate.Callback onFinished = () =>
			{
				rootCollider.enabled = true;
				_cameraIsMoving = false;
			};
			tween.SetOnFinished(onFinished);
		}

		/// <summary>
		/// The offsets shift the target in world units, and the returned wait ends when this tween
		/// finishes.
		/// </summary>
		public WaitWhile FocusCameraSequence(string pointName, float transitionTime = 0.3f,
			float offsetX = 0f, float offsetY = 0f)
		{
			Vector2 pointPosition = GetWMPoint(pointName).transform.position;
			pointPosition.x += offsetX;
			pointPosition.y += offsetY;

			FocusCamera(pointPosition, transitionTime);

			return WaitWhileCameraMoving;
		}

		public WaitWhile FocusZoneCameraSequence(string zoneName, float transitionTime = 0.3f,
			float offsetX = 0f, float offsetY = 0f)
		{
			Vector2 pointPosition = GetZone(zoneName).Pivot.transform.position;
			pointPosition.x += offsetX;
			pointPosition.y += offsetY;

			FocusCamera(pointPosition, transitionTime);

			return WaitWhileCameraMoving;
		}

		/// <summary>
		/// A new wait object is built on each read, reading the shared flag set by FocusCamera.
		/// </summary>
		public WaitWhile WaitWhileCameraMoving => new WaitWhile(() => _cameraIsMoving);

		public void FocusZone(string zoneName)
		{
			WorldMapZone zone = GetZone(zoneName);

			Highlight.Focus(zone.Pivot);
		}

		public void UnFocusZone(string zoneName)
		{
			WorldMapZone zone = GetZone(zoneName);

			Highlight.Unfocus(zone.Pivot);
		}

		public void FocusPoint(string pointName)
		{
			WorldMapPoint point = GetWMPoint(pointName);

			Highlight.Focus(point.gameObject);
		}

		public void UnFocusPoint(string pointName)
		{
			WorldMapPoint point = GetWMPoint(pointName);

			Highlight.Unfocus(point.gameObject);
		}

		private void Update()
		{
			// Back asks to quit only when no scenario holds the lock and the map itself is what
			// the player sees.
			if (Input.GetKeyUp(KeyCode.Escape) && !BaseScenario.Locked)
			{
				//Нужно знать, что мы находимся в конкретной области на карте(что-нибудь задеть для этого)
				if (CheckMapReachability())
				{
					ModalWindows.ConfirmGameExit(Core.ExitGame);
				}
			}
		}
		
		/// <summary>
		/// False while input is off or any window is open. Otherwise it tests for a 2D collider at
		/// the screen centre, on layers that the map camera both draws and takes events from.
		/// </summary>
		bool CheckMapReachability()
		{
			if (!Ui.EnableInput || !Ui.Get<WindowController>().AllWindowsDisabled)
			{
				return false;
			}
			Camera cam = MapCamera;
			var uiCamera = MapCamera.gameObject.GetComponent<UICamera>();
			int cullingMask = cam.cullingMask & uiCamera.eventReceiverMask;
			Vector3 clickPoint = cam.ScreenToWorldPoint(new Vector3(Screen.width * .5f, Screen.height *.5f, 0));
			var hitCollider2D = Physics2D.OverlapPoint(clickPoint, cullingMask);
			return hitCollider2D != null;
		}
		
		/// <summary>
		/// Only visible points whose controller is a mine are collected; other points are skipped.
		/// </summary>
		public void TakeMinedFromAllMines()
		{
			foreach (var point in _mapPointsCache.Values)
			{
				if (point.LockState != MapPointVisibility.Visible)
				{
					continue;
				}
				var minePointController = point.Controller as MinePointController;
				if (minePointController == null)
				{
					continue;
				}
				
				minePointController.TakeMined();
			}
		}

		

		WaitWhile WaitWhileCameraZooming => new WaitWhile(() => WorldMapZoom.GoToTargetZoom);

		/// <summary>
		/// The camera move finishes before the popup; the ship is sent last, after a 0.25 second
		/// pause when a popup is shown.
		/// </summary>
		IEnumerator ToPoint(WorldMapPoint point, bool pointPopup = true, bool shipMove = true)
		{
			yield return ZoomAndMoveCamera(point.transform.position);

			if (pointPopup)
			{
				yield return new WaitForSeconds(0.25f);
				Ui.Get<MapUiController>().PopUpMenu.Show(point);
			}

			if (shipMove)
			{
				MapShip.Goto(point.ShipPivot);
			}
		}

		IEnumerator ToZone(WorldMapZone zone, bool zonePopup = true, bool shipMove = true)
		{
			yield return ZoomAndMoveCamera(zone.Pivot.transform.position);

			if (zonePopup)
			{
				yield return new WaitForSeconds(0.25f);
				Ui.Get<MapUiController>().PopUpMenu.Show(zone);
			}

			if (shipMove)
			{
				MapShip.Goto(zone.ShipPivot);
			}
		}

		/// <summary>
		/// Zooming finishes before the focus so the clamp uses the bounds at the new zoom.
		/// </summary>
		IEnumerator ZoomAndMoveCamera(Vector2 pos)
		{
			WorldMapZoom.ZoomIn();
			yield return WaitWhileCameraZooming;

			FocusCamera(pos);
			yield return WaitWhileCameraMoving;
		}

		/// <summary>
		/// Trips run on the global runner, so they go on while the map is hidden behind a window; a
		/// new trip stops the one still running.
		/// </summary>
		void StartTrip(IEnumerator trip)
		{
			if (_trip != null)
			{
				Core.StopGlobalCoroutine(_trip);
			}
			_trip = trip;
			Core.StartGlobalCoroutine(trip);
		}

		/// <summary>
		/// A point in another area first switches there without a fade, and the trip starts from
		/// the switch callback.
		/// </summary>
		public void StartGoToPoint(string pointName)
		{
			var point = GetWMPoint(pointName);

			if (CurrentArea == point.ParentZone.ParentArea)
			{
				StopAllCoroutines();
				StartTrip(ToPoint(point));
			}
			else
			{
				SwitchArea(point.ParentZone.ParentArea, () =>
				{
					StopAllCoroutines();
					StartTrip(ToPoint(point));
				});
			}
		}

		/// <summary>
		/// Works like StartGoToPoint, but targets the zone's pivot and shows the zone popup
		/// instead.
		/// </summary>
		public void StartGoToZone(string zoneName)
		{
			var zone = GetZone(zoneName);

			if (zone.ParentArea == CurrentArea)
			{
				StopAllCoroutines();
				StartTrip(ToZone(zone));
			}
			else
			{
				SwitchArea(zone.ParentArea, () =>
				{
					StopAllCoroutines();
					StartTrip(ToZone(zone));
				});
			}
		}
	}
}
