/*
 * Holds the world map's zones and points in public lists and looks them up by name through two
 * dictionaries that only Update fills. AddZone and AddPoint only append to the lists, as does
 * adding to Zones or Points directly. Update must therefore run after any adding before GetZone,
 * GetPoint or TryGetPoint can find the new entries. When two entries share a name, the later one
 * in the list wins, and an unknown name gives null or false.
 */
using System.Collections.Generic;

namespace PWD
{
	public class WorldMapInfo
	{
		private readonly Dictionary<string, MapZoneInfo> _zonesByName = new Dictionary<string, MapZoneInfo>();
		private readonly Dictionary<string, MapPointInfo> _pointsByName = new Dictionary<string, MapPointInfo>();

		public List<MapZoneInfo> Zones = new List<MapZoneInfo>();
		public List<MapPointInfo> Points = new List<MapPointInfo>();

		public void AddZone(MapZoneInfo zone)
		{
			Zones.Add(zone);
		}

		public void AddPoint(MapPointInfo point)
		{
			Points.Add(point);
		}

		public void Update()
		{
			_zonesByName.Clear();
			foreach (var zone in Zones)
			{
				_zonesByName[zone.Name] = zone;
			}

			_pointsByName.Clear();
			foreach (var point in Points)
			{
				_pointsByName[point.Name] = point;
			}
		}

		public MapZoneInfo GetZone(string name)
		{
			MapZoneInfo zone;
			return _zonesByName.TryGetValue(name, out zone) ? zone : null;
		}

		public MapPointInfo GetPoint(string name)
		{
			MapPointInfo point;
			return TryGetPoint(name, out point) ? point : null;
		}

		public bool TryGetPoint(string name, out MapPointInfo point)
		{
			return _pointsByName.TryGetValue(name, out point);
		}
	}
}
