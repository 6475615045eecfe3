/*
 * Spawns bonus points on the map over time and hands out their loot. SetData must run before the
 * other members are used; until then Update returns early. Update waits for NextBonusTime and a
 * free slot under MaxBonusesOnMap, picks a random Locked point whose zone is unlocked, fills its
 * loot, makes it Visible and schedules the next spawn. TakeBonus adds the point's cards to the
 * collection, locks the point and reschedules if the timer has already passed. Both paths report
 * to ChangeListener when one is set and end with SaveLocalDeferred.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
	public class BonusManager
	{
		private readonly IPlayerProfileCommon _common;
		private PlayerProfileData _data;
		private PlayerProfile _profile;
		private IPlayerProfileRandom _random;

		public BonusManager(IPlayerProfileCommon common)
		{
			_common = common;
		}

		public void SetData(PlayerProfileData data, PlayerProfile profile, IPlayerProfileRandom random)
		{
			_data = data;
			_profile = profile;
			_random = random;
		}

		public int VisibleCount
		{
			get { return GetVisiblePoints().Count(); }
		}

		public int CompleteCount
		{
			get { return _data.BonusesState.Points.Sum(p => (int)p.CompleteCount); }
		}

		public IEnumerable<BonusPointState> GetVisiblePoints()
		{
			return _data.BonusesState.Points.Where(p => p.Visibility == MapPointVisibility.Visible);
		}

		/// <summary>
		/// Loot is generated only when the point has none, and it is stored on the state, so
		/// repeated calls return the same cards until the bonus is taken.
		/// </summary>
		public List<BonusLootCard> GetPointLoot(string pointName)
		{
			var state = _data.BonusesState.Get(pointName);
			if (state.Loot == null || state.Loot.Count == 0)
			{
				state.Loot = GenerateLoot();
			}
			return state.Loot;
		}

		public void TakeBonus(string pointName)
		{
			var state = _data.BonusesState.Get(pointName);
			// The count is incremented before granting, and CompleteCount sums these counts over
			// every point.
			state.CompleteCount += 1;
			foreach (var loot in state.Loot)
			{
				_profile.Collection.AddCard(loot.Card);
			}
			state.Loot = new List<BonusLootCard>();
			_common.SetPointVisibility(state, MapPointVisibility.Locked, PointVisibilityReason.Complete);
			if (_common.ChangeListener != null)
			{
				_common.ChangeListener.UpdatePointState(state.PointName, state.CloneForUi());
				_common.ChangeListener.UpdateBonusPointViews();
			}
			// The next spawn is rescheduled only when the timer has already expired, so a pending
			// spawn time that is still ahead is kept.
			if (_data.NextBonusTime <= _common.CurrentTime)
			{
				UpdateNextBonusTime();
			}
			_common.SaveLocalDeferred();
		}

		public void UpdateNextBonusTime()
		{
			// The +1 makes MaxBonusSpawnTime itself possible when Next excludes its upper bound,
			// as System.Random does; with 30 and 60 the delay ranges from 30 to 60 minutes.
			var minutes = _random.Random.Next(ConstantData.MinBonusSpawnTime, ConstantData.MaxBonusSpawnTime + 1);
			_data.NextBonusTime = _common.CurrentTime.AddMinutes(minutes);
		}

		public void Update()
		{
			// A default NextBonusTime means no spawn is scheduled; in that case, and also when the
			// cap is reached or there is no candidate, NextBonusTime stays unchanged, so each
			// later call tries again.
			if (_data == null || _data.NextBonusTime == default(DateTime) || _common.CurrentTime < _data.NextBonusTime)
			{
				return;
			}

			if (VisibleCount >= ConstantData.MaxBonusesOnMap)
			{
				return;
			}

			var candidates = _data.BonusesState.Points.Where(p => p.Visibility == MapPointVisibility.Locked && IsZoneUnlocked(p.PointName)).ToList();
			if (candidates.Count == 0)
			{
				return;
			}

			var state = candidates[_random.Random.Next(candidates.Count)];
			state.Loot = GenerateLoot();
			// Cooldown records when the point spawned.
			state.Cooldown = _common.CurrentTime;
			_common.SetPointVisibility(state, MapPointVisibility.Visible, PointVisibilityReason.Spawn);
			if (_common.ChangeListener != null)
			{
				_common.ChangeListener.UpdatePointState(state.PointName, state.CloneForUi());
				_common.ChangeListener.UpdateBonusPointViews();
			}
			UpdateNextBonusTime();
			_common.SaveLocalDeferred();
		}

		private bool IsZoneUnlocked(string pointName)
		{
			MapZoneState zoneState;
			// The zone is the text before the first '/', so "forest/bonus1" gives "forest"; a zone
			// missing from ZonesState counts as locked.
			var zoneName = pointName.Split('/')[0];
			return _data.ZonesState.TryGetValue(zoneName, out zoneState) && zoneState == MapZoneState.Unlocked;
		}

		private List<BonusLootCard> GenerateLoot()
		{
			var loot = new List<BonusLootCard>();
			if (ConstantData.BonusLootByLevel == null)
			{
				return loot;
			}

			string lootId = null;
			// The last entry whose level is at or below the player's level wins; with (1,"a"),
			// (5,"b") and (10,"c"), a player at level 7 gets "b".
			foreach (var entry in ConstantData.BonusLootByLevel)
			{
				if (entry.Item1 <= _common.Level)
				{
					lootId = entry.Item2;
				}
			}

			if (lootId == null)
			{
				return loot;
			}

			for (var i = 0; i < ConstantData.NumCardsInChest; i++)
			{
				loot.Add(new BonusLootCard { Card = _profile.LootSystem.GenerateLootCard(lootId, CurrencyAction.BonusPointLoot), MinigameValue = 0 });
			}
			return loot;
		}
	}
}
