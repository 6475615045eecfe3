/*
 * Keeps every game Entity and BulletEntity in slot-based lists and answers category and distance
 * queries over them. Each entity gets a slot in _allEntities and, depending on its flags and
 * components, a slot in some category index lists that point back into _allEntities; its
 * EntityItem remembers all those slots so removal can clear them directly. A single static
 * instance is made by Init and torn down by Dispose. Update ticks entities, then bullets, and
 * removes whatever is marked PendingDestroy. Most queries are yield iterators, so they read the
 * lists lazily as they are enumerated.
 */
namespace PWD
{
	using PWD.Utils;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

public class EntityManager
{
	/// <summary>
	/// Slot record for one entity: Index is its slot in _allEntities and each other field is its
	/// slot in the matching category list, with -1 meaning it is not in that list. Storing these
	/// lets Remove clear each category entry without searching.
	/// </summary>
	private class EntityItem
	{
		public Entity Entity;
		public int Index = -1;
		public int BlockIndex = -1;
		public int TowerIndex = -1;
		public int MagicIndex = -1;
		public int CreepIndex = -1;
		public int TotemIndex = -1;
		public int AnomalyIndex = -1;
		public int WithHealthIndex = -1;
		public int PortalIndex = -1;
		public int LightIndex = -1;
		public int ResourceIndex = -1;
		public int WithUpgradeIndex = -1;

		public EntityItem() { }

		/// <summary>
		/// Resets to the empty state. IsEmpty then reports true, because emptiness is judged by
		/// Entity alone.
		/// </summary>
		public void Clear()
		{
			Entity = null;

			Index = -1;
			BlockIndex = -1;
			TowerIndex = -1;
			MagicIndex = -1;
			CreepIndex = -1;
			TotemIndex = -1;
			AnomalyIndex = -1;
			WithHealthIndex = -1;
			PortalIndex = -1;
			LightIndex = -1;
			ResourceIndex = -1;
			WithUpgradeIndex = -1;
		}

		public bool IsEmpty() { return Entity == null; }
	}

	/// <summary>
	/// Fragmented list of EntityItem where a slot counts as empty when its item has no Entity.
	/// </summary>
	private class EntityItemList : BaseFragmentedList<EntityItem>
	{
		public EntityItemList() { }

		public override bool IsEmpty(EntityItem item)
		{
			return item.IsEmpty();
		}

		/// <summary>
		/// Resets the item in place and returns the same instance, so the slot keeps its EntityItem
		/// object for AddEntity to reuse.
		/// </summary>
		public override EntityItem MakeEmpty(EntityItem item)
		{
			item.Clear();

			return item;
		}
	}

	/// <summary>
	/// Category list whose values are slot indexes into _allEntities; any negative value marks a
	/// free slot.
	/// </summary>
	private class IndexList : BaseFragmentedList<int>
	{
		public IndexList() { }

		public override bool IsEmpty(int item)
		{
			return item < 0;
		}

		public override int MakeEmpty(int item)
		{
			return -1;
		}
	}

	/// <summary>
	/// Bullets are kept apart from entities and have no category lists; a null entry is a free
	/// slot.
	/// </summary>
	private FragmentedList<BulletEntity> _bullets;
	private EntityItemList _allEntities;

	/// <summary>
	/// Entities with a positive BlockRange, scanned by InBlockRange. Membership is decided by that
	/// value, not by a flag.
	/// </summary>
	private IndexList _blockEntityIndexes;
	private IndexList _towerEntityIndexes;
	private IndexList _magicEntityIndexes;
	private IndexList _creepEntityIndexes;
	private IndexList _totemEntityIndexes;
	private IndexList _anomalyEntityIndexes;
	/// <summary>
	/// Entities that have both Health and a View.HealthPoint.
	/// </summary>
	private IndexList _withHealthEntityIndexes;
	private IndexList _portalEntityIndexes;
	private IndexList _lightEntityIndexes;
	private IndexList _resourceEntityIndexes;
	/// <summary>
	/// Entities with an Upgrade that are not flagged Magic.
	/// </summary>
	private IndexList _withUpgradeEntityIndexes;

	/// <summary>
	/// Only these flags have their own index list. GetEntitiesByFlags ignores any other flag when
	/// choosing which lists to scan.
	/// </summary>
	private const EntityFlags SupportedFlags =
		EntityFlags.Creep | EntityFlags.Totem | EntityFlags.Tower | EntityFlags.Anomaly | EntityFlags.Portal | EntityFlags.Magic | EntityFlags.Light | EntityFlags.Resource;

	public static EntityManager Instance { get; private set; }
	/// <summary>
	/// Copied onto every entity and bullet at each Update, just before it is ticked.
	/// </summary>
	public EntityActiveModes ActiveMode;

	protected EntityManager()
	{
		_allEntities = new EntityItemList();
		_bullets = new FragmentedList<BulletEntity>();

		_blockEntityIndexes = new IndexList();
		_towerEntityIndexes = new IndexList();
		_magicEntityIndexes = new IndexList();
		_creepEntityIndexes = new IndexList();
		_totemEntityIndexes = new IndexList();
		_anomalyEntityIndexes = new IndexList();
		_withHealthEntityIndexes = new IndexList();
		_portalEntityIndexes = new IndexList();
		_lightEntityIndexes = new IndexList();
		_resourceEntityIndexes = new IndexList();
		_withUpgradeEntityIndexes = new IndexList();
	}

	/// <summary>
	/// Squared distance on the XZ plane; height (y) is ignored. Example: (0,5,0) to (3,0,4) gives 9
	/// + 16 = 25.
	/// </summary>
	public static float GetSqrDistance(Vector3 point1, Vector3 point2)
	{
		var z = point1.z - point2.z;
		var x = point1.x - point2.x;
		return (z * z) + (x * x);
	}

	public static float GetSqrDistance(Entity entity1, Entity entity2)
	{
		return GetSqrDistance(entity1.View.MainTransform.position, entity2.View.MainTransform.position);
	}

	/// <summary>
	/// A negative range, which is the default, means the center's Modifiers.Range is used. The test
	/// is strict: with range 5 the squared distance must be below 25, so a target exactly 5 away is
	/// out of range.
	/// </summary>
	public static Boolean InRange(Entity center, Entity target, float range = -1)
	{
		if (range < 0)
		{
			range = center.Modifiers.Range;
		}
		return GetSqrDistance(center.View.MainTransform.position, target.View.MainTransform.position) < range * range;
	}

	public static Boolean InRange(Entity center, Vector3 position, float range = -1)
	{
		if (range < 0)
		{
			range = center.Modifiers.Range;
		}
		return GetSqrDistance(center.View.MainTransform.position, position) < range * range;
	}

	/// <summary>
	/// Throws if an instance already exists, so each Init must be paired with a Dispose.
	/// </summary>
	public static void Init()
	{
		if (Instance != null) { throw new Exception("EntityManager already created!"); }
		Instance = new EntityManager();
	}

	/// <summary>
	/// Destroys every entity and bullet through Clear before dropping the instance; throws if there
	/// is none.
	/// </summary>
	public static void Dispose()
	{
		if (Instance == null) { throw new Exception("EntityManager already disposed!"); }
		Instance.Clear();
		Instance = null;
	}

	/// <summary>
	/// Marks and destroys the entity, then frees its slot in each category list it joined. The
	/// _allEntities slot is cleared last, because clearing it may reset this item and wipe the
	/// category indexes read above.
	/// </summary>
	private void Remove(EntityItem item)
	{
		item.Entity.State = EntityStates.PendingDestroy;
		DestroyEntity(item.Entity);

		if (item.BlockIndex >= 0)
		{
			_blockEntityIndexes.ClearAt(item.BlockIndex);
		}
		if (item.TotemIndex >= 0)
		{
			_totemEntityIndexes.ClearAt(item.TotemIndex);
		}
		if (item.TowerIndex >= 0)
		{
			_towerEntityIndexes.ClearAt(item.TowerIndex);
		}
		if (item.MagicIndex >= 0)
		{
			_magicEntityIndexes.ClearAt(item.MagicIndex);
		}
		if (item.CreepIndex >= 0)
		{
			_creepEntityIndexes.ClearAt(item.CreepIndex);
		}
		if (item.AnomalyIndex >= 0)
		{
			_anomalyEntityIndexes.ClearAt(item.AnomalyIndex);
		}
		if (item.WithHealthIndex >= 0)
		{
			_withHealthEntityIndexes.ClearAt(item.WithHealthIndex);
		}
		if (item.PortalIndex >= 0)
		{
			_portalEntityIndexes.ClearAt(item.PortalIndex);
		}
		if (item.LightIndex >= 0)
		{
			_lightEntityIndexes.ClearAt(item.LightIndex);
		}
		if (item.ResourceIndex >= 0)
		{
			_resourceEntityIndexes.ClearAt(item.ResourceIndex);
		}
		if (item.WithUpgradeIndex >= 0)
		{
			_withUpgradeEntityIndexes.ClearAt(item.WithUpgradeIndex);
		}

		_allEntities.ClearAt(item.Index);
	}

	/// <summary>
	/// Clears the slot even when it already holds null.
	/// </summary>
	private void RemoveBullet(Int32 index)
	{
		var bullet = _bullets[index];
		if (bullet != null)
		{
			bullet.State = BulletEntityState.PendingDestroy;
			DestroyBullet(bullet);
		}
		_bullets.ClearAt(index);
	}

	/// <summary>
	/// Destroys everything directly instead of going through Remove, then empties all lists
	/// wholesale. This makes per-slot cleanup of the category lists unnecessary.
	/// </summary>
	private void Clear()
	{
		for (int index = 0; index < _allEntities.Count; index++)
		{
			var item = _allEntities[index];
			if (item.IsEmpty())
				continue;

			item.Entity.State = EntityStates.PendingDestroy;
			DestroyEntity(item.Entity);
			item.Clear();
		}
		_allEntities.Clear();

		_blockEntityIndexes.Clear();
		_towerEntityIndexes.Clear();
		_magicEntityIndexes.Clear();
		_creepEntityIndexes.Clear();
		_totemEntityIndexes.Clear();
		_anomalyEntityIndexes.Clear();
		_withHealthEntityIndexes.Clear();
		_portalEntityIndexes.Clear();
		_lightEntityIndexes.Clear();
		_resourceEntityIndexes.Clear();
		_withUpgradeEntityIndexes.Clear();

		for (int i = 0; i < _bullets.Count; i++)
		{
			if (_bullets[i] != null)
			{
				_bullets[i].State = BulletEntityState.PendingDestroy;
				DestroyBullet(_bullets[i]);
			}
		}
		_bullets.Clear();
	}

	/// <summary>
	/// Linear scan over all slots; returns the first match, or null.
	/// </summary>
	public Entity GetEntityById(Int64 id)
	{
		for (int index = 0; index < _allEntities.Count; index++)
		{
			var item = _allEntities[index];
			if (!item.IsEmpty() && item.Entity.Id == id)
			{
				return item.Entity;
			}
		}
		return null;
	}

	public IEnumerable<Entity> GetEntitiesWithKey(String key)
	{
		for (var index = 0; index < _allEntities.Count; index++)
		{
			var item = _allEntities[index];
			if (!item.IsEmpty() && item.Entity.Key == key)
			{
				yield return item.Entity;
			}
		}
	}

	/// <summary>
	/// anyFlags counts only when every one of its bits is supported; containsFlags is trimmed to
	/// its supported bits. Example: anyFlags Tower|Event is dropped whole because Event has no
	/// list, and with no containsFlags the result is every entity. If no flag survives, all
	/// non-empty slots are returned. An entity in several requested categories is yielded once per
	/// category.
	/// </summary>
	private IEnumerable<Entity> GetEntitiesByFlags(EntityFlags containsFlags, EntityFlags anyFlags)
	{
		EntityFlags flags = EntityFlags.None;
		if (anyFlags != EntityFlags.None && (anyFlags & SupportedFlags) == anyFlags)
		{
			flags |= anyFlags;
		}
		if (containsFlags != EntityFlags.None && (containsFlags & SupportedFlags) != 0)
		{
			flags |= (containsFlags & SupportedFlags);
		}

		// No usable flag, so fall back to every occupied slot.
		if (flags == EntityFlags.None)
		{
			for (int index = 0; index < _allEntities.Count; index++)
			{
				if (!_allEntities[index].IsEmpty())
				{
					yield return _allEntities[index].Entity;
				}
			}
			yield break;
		}

		// Category entries are yielded without an emptiness check. This relies on Remove and Clear
		// freeing a category slot whenever its _allEntities slot is freed.
		if ((flags & EntityFlags.Tower) == EntityFlags.Tower)
		{
			for (int index = 0; index < _towerEntityIndexes.Count; index++)
			{
				if (_towerEntityIndexes[index] < 0) { continue; }
				yield return _allEntities[_towerEntityIndexes[index]].Entity;
			}
		}
		if ((flags & EntityFlags.Magic) == EntityFlags.Magic)
		{
			for (int index = 0; index < _magicEntityIndexes.Count; index++)
			{
				if (_magicEntityIndexes[index] < 0) { continue; }
				yield return _allEntities[_magicEntityIndexes[index]].Entity;
			}
		}
		if ((flags & EntityFlags.Totem) == EntityFlags.Totem)
		{
			for (int index = 0; index < _totemEntityIndexes.Count; index++)
			{
				if (_totemEntityIndexes[index] < 0) { continue; }
				yield return _allEntities[_totemEntityIndexes[index]].Entity;
			}
		}
		if ((flags & EntityFlags.Creep) == EntityFlags.Creep)
		{
			for (int index = 0; index < _creepEntityIndexes.Count; index++)
			{
				if (_creepEntityIndexes[index] < 0) { continue; }
				yield return _allEntities[_creepEntityIndexes[index]].Entity;
			}
		}
		if ((flags & EntityFlags.Anomaly) == EntityFlags.Anomaly)
		{
			for (int index = 0; index < _anomalyEntityIndexes.Count; index++)
			{
				if (_anomalyEntityIndexes[index] < 0) { continue; }
				yield return _allEntities[_anomalyEntityIndexes[index]].Entity;
			}
		}
		if ((flags & EntityFlags.Portal) == EntityFlags.Portal)
		{
			for (int index = 0; index < _portalEntityIndexes.Count; index++)
			{
				if (_portalEntityIndexes[index] < 0) { continue; }
				yield return _allEntities[_portalEntityIndexes[index]].Entity;
			}
		}
		if ((flags & EntityFlags.Light) == EntityFlags.Light)
		{
			for (int index = 0; index < _lightEntityIndexes.Count; index++)
			{
				if (_lightEntityIndexes[index] < 0) { continue; }
				yield return _allEntities[_lightEntityIndexes[index]].Entity;
			}
		}
		if ((flags & EntityFlags.Resource) == EntityFlags.Resource)
		{
			for (int index = 0; index < _resourceEntityIndexes.Count; index++)
			{
				if (_resourceEntityIndexes[index] < 0) { continue; }
				yield return _allEntities[_resourceEntityIndexes[index]].Entity;
			}
		}
	}

	/// <summary>
	/// A null filter returns every entity.
	/// </summary>
	public IEnumerable<Entity> GetEntitiesByFlagsInFilter(EntityFilter filter)
	{
		if (filter == null)
		{
			return GetEntitiesByFlags(EntityFlags.None, EntityFlags.None);
		}
		return GetEntitiesByFlags(filter.Settings.ContainsFlags, filter.Settings.AnyFlags);
	}

	/// <summary>
	/// Yields only living entities whose health bar is set to show.
	/// </summary>
	public IEnumerable<Entity> GetEntitiesWithHealth()
	{
		for (int index = 0; index < _withHealthEntityIndexes.Count; index++)
		{
			if (_withHealthEntityIndexes[index] < 0) { continue; }
			var item = _allEntities[_withHealthEntityIndexes[index]];

			if (item.Entity.State == EntityStates.Alive &&
				item.Entity.Health.ShowHealthBar)
			{
				yield return item.Entity;
			}
		}
	}

	/// <summary>
	/// Yields only living entities whose Upgrade.Level is above zero.
	/// </summary>
	public IEnumerable<Entity> GetEntitiesWithUpgrade()
	{
		for (Int32 index = 0; index < _withUpgradeEntityIndexes.Count; index++)
		{
			if (_withUpgradeEntityIndexes[index] < 0) { continue; }
			var item = _allEntities[_withUpgradeEntityIndexes[index]];

			if (item.Entity.State == EntityStates.Alive && item.Entity.Upgrade != null && item.Entity.Upgrade.Level > 0)
			{
				yield return item.Entity;
			}
		}
	}

	public IEnumerable<Entity> GetAllAliveCreeps()
	{
		for (int index = 0; index < _creepEntityIndexes.Count; index++)
		{
			if (_creepEntityIndexes[index] < 0) { continue; }
			var item = _allEntities[_creepEntityIndexes[index]];

			if (item.Entity.State == EntityStates.Alive)
			{
				yield return item.Entity;
			}
		}
	}

	/// <summary>
	/// Stops as soon as minCount living creeps are counted. With no living creeps it returns false
	/// even for minCount 0; otherwise any minCount of 1 or less is met by the first one.
	/// </summary>
	public Boolean CreepsIsAlive(Int32 minCount)
	{
		var count = 0;
		EntityItem item;
		for (int index = 0; index < _creepEntityIndexes.Count; index++)
		{
			if (_creepEntityIndexes[index] < 0) { continue; }
			item = _allEntities[_creepEntityIndexes[index]];
			if (item.Entity.State == EntityStates.Alive)
			{
				count++;
				if (count >= minCount)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Portals that are still spawning are included, not only living ones.
	/// </summary>
	public IEnumerable<Entity> GetAllPortals()
	{
		for (int index = 0; index < _portalEntityIndexes.Count; index++)
		{
			if (_portalEntityIndexes[index] < 0)
			{
				continue;
			}
			var item = _allEntities[_portalEntityIndexes[index]];
			if (item.Entity.State == EntityStates.Alive || item.Entity.State == EntityStates.Spawn)
			{
				yield return item.Entity;
			}
		}
	}

	public IEnumerable<Entity> GetAllTotems()
	{
		for (int index = 0; index < _totemEntityIndexes.Count; index++)
		{
			if (_totemEntityIndexes[index] < 0)
			{
				continue;
			}
			var item = _allEntities[_totemEntityIndexes[index]];
			if (item.Entity.State == EntityStates.Alive || item.Entity.State == EntityStates.Spawn)
			{
				yield return item.Entity;
			}
		}
	}

	/// <summary>
	/// Placeholder towers are skipped.
	/// </summary>
	public IEnumerable<Entity> GetAllAliveTowers()
	{
		for (int index = 0; index < _towerEntityIndexes.Count; index++)
		{
			if (_towerEntityIndexes[index] < 0) { continue; }
			var item = _allEntities[_towerEntityIndexes[index]];

			if (item.Entity.State == EntityStates.Alive && !EntityFlagsExtensions.Is(item.Entity.Modifiers.Flags, EntityFlags.Placeholder))
			{
				yield return item.Entity;
			}
		}
	}

	/// <summary>
	/// notifyFlags includes Event, which has no list, so GetEntitiesByFlags rejects it and scans
	/// all entities. The flag test below then keeps only the wanted kinds.
	/// </summary>
	public IEnumerable<Entity> GetAllForNotification()
	{
		var notifyFlags = EntityFlags.Totem | EntityFlags.Anomaly | EntityFlags.Magic | EntityFlags.Event;
		var entities = GetEntitiesByFlags(EntityFlags.None, notifyFlags);
		foreach (var entity in entities)
		{
			if ((entity.Modifiers.Flags & notifyFlags) != 0 &&
				!EntityFlagsExtensions.Is(entity.Modifiers.Flags, EntityFlags.Placeholder))
			{
				yield return entity;
			}
		}
	}

	/// <summary>
	/// Skips entities in state None or PendingDestroy, then leaves the final choice to
	/// filter.IsTargetForEntity with finder as the viewer.
	/// </summary>
	public IEnumerable<Entity> GetEntities(Entity finder, EntityFilter filter)
	{
		var entities = GetEntitiesByFlagsInFilter(filter);

		foreach (var entity in entities)
		{
			if (entity.State != EntityStates.None &&
				entity.State != EntityStates.PendingDestroy &&
				filter.IsTargetForEntity(entity, finder))
			{
				yield return entity;
			}
		}
	}

	/// <summary>
	/// Returns the closest living creep by XZ distance, or null if there is none. On a tie the
	/// first one found is kept, since the comparison is strict. A non-empty ignore list also skips
	/// creeps that have no CurrentNode.
	/// </summary>
	public Entity GetNearestAliveCreep(Vector3 center, Node[] ignore)
	{
		var minRange = Single.MaxValue;
		EntityItem item;
		var range = 0f;
		Entity resultEntity = null;
		for (int index = 0; index < _creepEntityIndexes.Count; index++)
		{
			if (_creepEntityIndexes[index] < 0) { continue; }
			item = _allEntities[_creepEntityIndexes[index]];

			if (item.Entity.State == EntityStates.Alive)
			{
				if (ignore != null && ignore.Length > 0 && (item.Entity.CurrentNode == null || ignore.Contains(item.Entity.CurrentNode)))
				{
					continue;
				}
				range = GetSqrDistance(center, item.Entity.View.MainTransform.position);
				if (range < minRange)
				{
					minRange = range;
					resultEntity = item.Entity;
				}
			}
		}
		return resultEntity;
	}

	/// <summary>
	/// Scans all slots without category narrowing or filter; the radius test is strict.
	/// </summary>
	public IEnumerable<Entity> GetEntitiesInRadius(Vector3 center, float radius)
	{
		var sqrRadius = radius * radius;
		for (int index = 0; index < _allEntities.Count; index++)
		{
			var item = _allEntities[index];
			if (!item.IsEmpty() &&
				item.Entity.State != EntityStates.None &&
				item.Entity.State != EntityStates.PendingDestroy &&
				GetSqrDistance(center, item.Entity.View.MainTransform.position) < sqrRadius)
			{
				yield return item.Entity;
			}
		}
	}

	/// <summary>
	/// A null node yields nothing. A null filter matches every entity in the node.
	/// </summary>
	public IEnumerable<Entity> GetEntitiesInNode(Entity owner, Node node, EntityFilter filter = null)
	{
		if (node == null)
		{
			yield break;
		}

		var entities = GetEntitiesByFlagsInFilter(filter);
		foreach (var item in entities)
		{
			if (item.CurrentNode == node &&
				item.State != EntityStates.None &&
				item.State != EntityStates.PendingDestroy)
			{
				if (filter == null || filter.IsTargetForEntity(item, owner))
				{
					yield return item;
				}
			}
		}
	}

	/// <summary>
	/// Returns the first matching anomaly in the node, or null.
	/// </summary>
	public Entity GetAnomalyInNode(Node node)
	{
		if (node == null)
		{
			return null;
		}

		for (int index = 0; index < _anomalyEntityIndexes.Count; index++)
		{
			if (_anomalyEntityIndexes[index] < 0) { continue; }
			var item = _allEntities[_anomalyEntityIndexes[index]];
			if (item.Entity.CurrentNode == node &&
				item.Entity.State != EntityStates.None &&
				item.Entity.State != EntityStates.PendingDestroy)
			{
				return item.Entity;
			}
		}

		return null;
	}

	/// <summary>
	/// Keeps targets in the ring blindRadius &lt;= distance &lt; radius. Example: radius 5 and
	/// blindRadius 2 keep a target 3 away (9 is within [4, 25)) and drop one 1 away.
	/// </summary>
	public IEnumerable<Entity> GetEntitiesInRadius(Entity centerEntity, float radius, float blindRadius, EntityFilter filter = null)
	{
		var sqrRadius = radius * radius;
		var sqrBlindRadius = blindRadius * blindRadius;
		var center = centerEntity.View.MainTransform.position;

		var entities = GetEntitiesByFlagsInFilter(filter);

		foreach (var entity in entities)
		{
			if (entity.State != EntityStates.None &&
				entity.State != EntityStates.PendingDestroy)
			{
				if (filter == null || filter.IsTargetForEntity(entity, centerEntity))
				{
					var distance = GetSqrDistance(center, entity.View.MainTransform.position);
					if (distance < sqrRadius && distance >= sqrBlindRadius)
					{
						yield return entity;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same ring test, except a target with a positive LurkRangeReduction is measured against a
	/// smaller outer radius, floored at 0. Example: radius 6 with reduction 2 gives 4, so the
	/// squared limit is 16. A reduction of 6 or more makes the target unreachable, since no
	/// distance is below 0.
	/// </summary>
	public IEnumerable<Entity> GetEntitiesInRadiusWithCheckLurk(Entity centerEntity, float radius, float blindRadius, EntityFilter filter = null)
	{
		var sqrRadius = radius * radius;
		var sqrBlindRadius = blindRadius * blindRadius;
		var center = centerEntity.View.MainTransform.position;

		var entities = GetEntitiesByFlagsInFilter(filter);

		foreach (var entity in entities)
		{
			if (entity.State != EntityStates.None &&
				entity.State != EntityStates.PendingDestroy)
			{
				if (filter == null || filter.IsTargetForEntity(entity, centerEntity))
				{
					var distance = GetSqrDistance(center, entity.View.MainTransform.position);
					var lurkRangReduction = entity.Modifiers.LurkRangeReduction;
					if (lurkRangReduction <= 0)
					{
						if (distance < sqrRadius && distance >= sqrBlindRadius)
						{
							yield return entity;
						}
					}
					else
					{
						if (distance < GetSqrRadius(Mathf.Max(0, radius - lurkRangReduction)) && distance >= sqrBlindRadius)
						{
							yield return entity;
						}
					}
				}
			}
		}
	}

	public IEnumerable<Entity> GetEntitiesInRadius(Entity centerEntity, float radius, EntityFilter filter = null)
	{
		var sqrRadius = radius * radius;
		var center = centerEntity.View.MainTransform.position;

		var entities = GetEntitiesByFlagsInFilter(filter);

		foreach (var entity in entities)
		{
			if (entity.State != EntityStates.None &&
				entity.State != EntityStates.PendingDestroy)
			{
				if (filter == null || filter.IsTargetForEntity(entity, centerEntity))
				{
					if (GetSqrDistance(center, entity.View.MainTransform.position) < sqrRadius)
					{
						yield return entity;
					}
				}
			}
		}
	}

	/// <summary>
	/// Distance is measured from the given point, while source is only passed to the filter.
	/// </summary>
	public IEnumerable<Entity> GetEntitiesInRadius(Entity source, Vector3 center, Single radius, EntityFilter filter = null)
	{
		var sqrRadius = radius * radius;

		var entities = GetEntitiesByFlagsInFilter(filter);

		foreach (var entity in entities)
		{
			if (entity.State != EntityStates.None &&
				entity.State != EntityStates.PendingDestroy)
			{
				if (filter == null || filter.IsTargetForEntity(entity, source))
				{
					if (GetSqrDistance(center, entity.View.MainTransform.position) < sqrRadius)
					{
						yield return entity;
					}
				}
			}
		}
	}

	/// <summary>
	/// True once any living block entity without LockAura has the position within its own
	/// BlockRange.
	/// </summary>
	public Boolean InBlockRange(Vector3 targetPosition)
	{
		if (_blockEntityIndexes.Count > 0)
		{
			EntityItem item;
			for (Int32 index = 0; index < _blockEntityIndexes.Count; index++)
			{
				if (_blockEntityIndexes[index] < 0) { continue; }
				item = _allEntities[_blockEntityIndexes[index]];

				if (item.Entity.State == EntityStates.Alive && !item.Entity.Modifiers.LockAura &&
					GetSqrDistance(item.Entity.View.MainTransform.position, targetPosition) < GetSqrRadius(item.Entity.Modifiers.BlockRange))
				{
					return true;
				}
			}
		}
		return false;
	}

	private float GetSqrRadius(float radius)
	{
		return radius * radius;
	}

	/// <summary>
	/// Takes the first free bullet slot; the bullet is ticked from the next Update on.
	/// </summary>
	public void AddBullet(BulletEntity bullet)
	{
		_bullets.SetOnEmpty(bullet);
	}

	/// <summary>
	/// Reuses the EntityItem already sitting in the first free slot when there is one, so a new
	/// object is made only when no slot is free. SetOnEmpty's returned slot becomes Index, and each
	/// category list then stores that Index.
	/// </summary>
	public void AddEntity(Entity entity)
	{
		EntityItem item;
		if (_allEntities.FirstEmptyIndex < 0)
		{
			item = new EntityItem();
		}
		else
		{
			item = _allEntities[_allEntities.FirstEmptyIndex];
		}
		item.Index = _allEntities.SetOnEmpty(item);
		item.Entity = entity;

		if (entity.Modifiers.BlockRange > 0)
		{
			item.BlockIndex = _blockEntityIndexes.SetOnEmpty(item.Index);
		}
		if ((entity.Modifiers.Flags & EntityFlags.Tower) == EntityFlags.Tower)
		{
			item.TowerIndex = _towerEntityIndexes.SetOnEmpty(item.Index);
		}
		if ((entity.Modifiers.Flags & EntityFlags.Magic) == EntityFlags.Magic)
		{
			item.MagicIndex = _magicEntityIndexes.SetOnEmpty(item.Index);
		}
		if ((entity.Modifiers.Flags & EntityFlags.Totem) == EntityFlags.Totem)
		{
			item.TotemIndex = _totemEntityIndexes.SetOnEmpty(item.Index);
		}
		if ((entity.Modifiers.Flags & EntityFlags.Creep) == EntityFlags.Creep)
		{
			item.CreepIndex = _creepEntityIndexes.SetOnEmpty(item.Index);
		}
		if ((entity.Modifiers.Flags & EntityFlags.Anomaly) == EntityFlags.Anomaly)
		{
			item.AnomalyIndex = _anomalyEntityIndexes.SetOnEmpty(item.Index);
		}
		if ((entity.Modifiers.Flags & EntityFlags.Portal) == EntityFlags.Portal)
		{
			item.PortalIndex = _portalEntityIndexes.SetOnEmpty(item.Index);
		}
		if ((entity.Modifiers.Flags & EntityFlags.Light) == EntityFlags.Light)
		{
			item.LightIndex = _lightEntityIndexes.SetOnEmpty(item.Index);
		}
		if ((entity.Modifiers.Flags & EntityFlags.Resource) == EntityFlags.Resource)
		{
			item.ResourceIndex = _resourceEntityIndexes.SetOnEmpty(item.Index);
		}

		// Joins the health list only when both Health and a health-point view exist, which lets
		// GetEntitiesWithHealth read Health without a null check.
		if (entity.Health != null && entity.View.HealthPoint != null)
		{
			item.WithHealthIndex = _withHealthEntityIndexes.SetOnEmpty(item.Index);
		}
		if (entity.Upgrade != null && !EntityFlagsExtensions.Is(entity.Modifiers.Flags, EntityFlags.Magic))
		{
			item.WithUpgradeIndex = _withUpgradeEntityIndexes.SetOnEmpty(item.Index);
		}
	}

	/// <summary>
	/// The first pass removes entities marked in earlier frames and ticks the rest. The bullet pass
	/// follows. The last pass removes entities that became PendingDestroy during this frame's
	/// ticks, so none carries over. Removing mid-loop leaves other slots where they are, as their
	/// stored indexes require.
	/// </summary>
	public void Update(float deltaTime)
	{
		for (var index = 0; index < _allEntities.Count; index++)
		{
			var item = _allEntities[index];
			if (item.IsEmpty())
				continue;

			if (item.Entity.State == EntityStates.PendingDestroy)
			{
				Remove(item);
				continue;
			}
			item.Entity.CurrentActiveMode = ActiveMode;
			item.Entity.Update(deltaTime);
		}
		for (Int32 index = 0; index < _bullets.Count; index++)
		{
			var bullet = _bullets[index];
			if (bullet == null)
				continue;

			if (bullet.State == BulletEntityState.PendingDestroy)
			{
				RemoveBullet(index);
				continue;
			}
			bullet.CurrentActiveMode = ActiveMode;
			bullet.Update(deltaTime);
		}
		for (var index = 0; index < _allEntities.Count; index++)
		{
			var item = _allEntities[index];
			if (item.IsEmpty()) { continue; }
			if (item.Entity.State == EntityStates.PendingDestroy)
			{
				Remove(item);
			}
		}
	}

	/// <summary>
	/// The view is read before OnDestroy, so the view disposed and returned to Library is the one
	/// the bullet held going in.
	/// </summary>
	private void DestroyBullet(BulletEntity bullet)
	{
		var view = bullet.View;
		bullet.OnDestroy();
		if (view != null)
		{
			view.Dispose();
			Library.Instance.RemoveBullet(view);
		}
	}

	/// <summary>
	/// Skips destroying the GameObject when its view is already disposed.
	/// </summary>
	private void DestroyEntity(Entity entity)
	{
		entity.OnDestroy();
		if (!entity.View.IsDisposed)
		{
			GameObject.Destroy(entity.View.gameObject);
		}
	}
}
}
