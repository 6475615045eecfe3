/*
 * Keeps the profile's map state up to date: map points, zones, own and league mines, session
 * reports and the profile clock, all stored in the containers of _data and in the PvP and event
 * managers. GetPointState finds a point by name, searching its sources in a fixed order and
 * throwing when none match. Visibility changes go through SetPointVisibility, which drops the
 * cached _activePves and _friendHelpPointStates. Callers usually follow it with
 * SendUpdatePointState to notify listeners and SaveLocalDeferred to persist. UpdateTime moves the
 * profile clock, ends expired friend help, spawns PvE points from the per-mode cooldown list and
 * then ticks the dependent managers in sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
	public partial class PlayerProfile
	{
		public enum CommitProfileContext
		{
			None,
			MailReward
		}

		/// <summary>
		/// Exposes the same generator that GenerateMapLevel falls back to and that SpawnPvePoints
		/// uses to pick a spawn candidate, so draws made through it advance that shared sequence.
		/// </summary>
		public System.Random Random
		{
			get { return _random; }
		}

		#region Map points

		/// <summary>
		/// Sources are searched in order: the point containers in _data, then league mine states,
		/// then friend PvE states, then event zone points. The first match wins, so a name present
		/// in two sources resolves to the earlier one. An unknown name throws, unlike the typed
		/// getters below, which return null.
		/// </summary>
		public MapPointState GetPointState(string pointName)
		{
			foreach (IPointsStateContainer container in _data.PointsContainers())
			{
				MapPointState state;
				if (container.TryGet(pointName, out state))
				{
					return state;
				}
			}

			// PvpManager and GMEventManager may be null, in which case their sources are skipped.
			if (PvpManager != null)
			{
				var leagueState = PvpManager.MineStates.GetOrDefault(pointName);
				if (leagueState != null)
				{
					return leagueState;
				}
			}

			MapPointState friendState;
			if (_data.FriendPvesState.TryGetValue(pointName, out friendState))
			{
				return friendState;
			}

			var zonePoint = GMEventManager != null ? GMEventManager.Zones.GetPoint(pointName) : null;
			if (zonePoint != null)
			{
				return zonePoint;
			}

			throw new Exception("Requested invalid point " + pointName);
		}

		/// <summary>
		/// Returns null for a name with no mine state instead of throwing.
		/// </summary>
		public MinePointState GetMinePointState(string pointName)
		{
			return _data.MinesState.GetOrDefault(pointName);
		}

		public StoryPointState GetStoryPointState(string pointName)
		{
			return _data.StoriesState.GetOrDefault(pointName);
		}

		/// <summary>
		/// Requires PvpManager to be set; returns null for a name with no league mine state.
		/// </summary>
		public LeagueMinePointState GetLeagueMinePointState(string pointName)
		{
			return PvpManager.MineStates.GetOrDefault(pointName);
		}

		/// <summary>
		/// Logs only when the visibility actually changes, but it assigns the value and resets both
		/// caches on every call. It does not notify listeners, which is why callers follow it with
		/// SendUpdatePointState.
		/// </summary>
		public void SetPointVisibility(MapPointState state, MapPointVisibility visibility, PointVisibilityReason reason)
		{
			if (state.Visibility != visibility)
			{
				Log.Info(LogChannels.Map, "Point {0} visibility {1} -> {2} ({3})", state.PointName, state.Visibility, visibility, reason);
			}
			state.Visibility = visibility;
			_activePves = null;
			_friendHelpPointStates = null;
		}

		/// <summary>
		/// Locks the point, clears its status and notifies listeners; it does not save.
		/// </summary>
		public void HideMapPoint(MapPointState state, PointVisibilityReason reason)
		{
			SetPointVisibility(state, MapPointVisibility.Locked, reason);
			state.Status = MapPointStatus.None;
			SendUpdatePointState(state);
		}

		/// <summary>
		/// Status is set to Next before the visibility change, so the single update that is sent
		/// carries both.
		/// </summary>
		public void ShowStoryPoint(StoryPointState state, PointVisibilityReason reason)
		{
			state.Status = MapPointStatus.Next;
			SetPointVisibility(state, MapPointVisibility.Visible, reason);
			SendUpdatePointState(state);
		}

		/// <summary>
		/// Shows a PvE-type point in one of several ways; every type except Inactive generates a
		/// new map level and new loot.
		/// </summary>
		public void ShowPvePoint(MapPointState state, ShowMapPointType type, PointVisibilityReason reason)
		{
			// Inactive keeps the existing level and loot: it only marks the point Normal and
			// VisibleDeactive.
			if (type == ShowMapPointType.Inactive)
			{
				state.Status = MapPointStatus.Normal;
				SetPointVisibility(state, MapPointVisibility.VisibleDeactive, reason);
				SendUpdatePointState(state);
				return;
			}

			// DifficultyUp raises BattleDifficulty by one; in the status mapping below it then
			// ends up as Normal, like Active.
			if (type == ShowMapPointType.DifficultyUp)
			{
				state.BattleDifficulty = state.BattleDifficulty + 1;
			}

			// Show gives CanReset, Alt gives New, and any other type gives Normal.
			state.Status = type == ShowMapPointType.Show ? MapPointStatus.CanReset : type == ShowMapPointType.Alt ? MapPointStatus.New : MapPointStatus.Normal;
			// A new map level is drawn on each non-inactive show, so showing a point again rerolls
			// its layout.
			state.MapLevel = GenerateMapLevel(state, state.SessionMode);

			// Loot depends on the point kind. EPvE gets fresh loot, RPvE loot is regenerated for
			// the current Level, and raids recompute LootResource from Level, difficulty and
			// unlocked essences. Other kinds get no loot here.
			if (state is EpvePointState)
			{
				CreateEpvePointLoot(state as EpvePointState);
			}
			else if (state is RpvePointState)
			{
				UpdateRpvePointLoot(state as RpvePointState, Level, true);
			}
			else if (state is RaidPointState)
			{
				var raidState = state as RaidPointState;
				raidState.LootResource = ConstantData.GetRaidLoot(Level, state.DifficultyMode, ConstantData.UnlockedEssences(Level));
			}

			// Visibility is set last, so the point becomes Visible only after its status, level
			// and loot are in place.
			SetPointVisibility(state, MapPointVisibility.Visible, reason);
			SendUpdatePointState(state);
		}

		/// <summary>
		/// Dispatches on the concrete state type. Story points become Next and Visible, PvE-type
		/// points are shown as Active with a new level and loot, and any other point is just made
		/// Visible. A deferred save follows in every case.
		/// </summary>
		public void ActivateMapPoint(MapPointState state)
		{
			if (state is StoryPointState)
			{
				ShowStoryPoint(state as StoryPointState, PointVisibilityReason.Activate);
			}
			else if (state is EpvePointState || state is RpvePointState || state is RaidPointState)
			{
				ShowPvePoint(state, ShowMapPointType.Active, PointVisibilityReason.Activate);
			}
			else
			{
				SetPointVisibility(state, MapPointVisibility.Visible, PointVisibilityReason.Activate);
				SendUpdatePointState(state);
			}
			SaveLocalDeferred();
		}

		/// <summary>
		/// Reveals the points that a won point unlocks. Null input does nothing, and points that
		/// are no longer Locked are skipped, so their status and loot are not reset. GetPointState
		/// throws on an unknown name. Mines become Unlocked rather than Visible and queue a request
		/// for an opponent.
		/// </summary>
		private void ProcessWinUnlocks(List<MapPointInfo> unlocks)
		{
			if (unlocks == null)
			{
				return;
			}

			foreach (var info in unlocks)
			{
				var state = GetPointState(info.Name);
				if (state.Visibility != MapPointVisibility.Locked)
				{
					continue;
				}

				if (state is StoryPointState)
				{
					ShowStoryPoint(state as StoryPointState, PointVisibilityReason.Progress);
				}
				else if (state is MinePointState)
				{
					SetPointVisibility(state, MapPointVisibility.Unlocked, PointVisibilityReason.Progress);
					RequestOpponentForMine(state as MinePointState, OpponentRequestType.UnlockZone, true);
					SendUpdatePointState(state);
				}
				else if (state is EpvePointState || state is RpvePointState || state is RaidPointState)
				{
					ShowPvePoint(state, ShowMapPointType.Show, PointVisibilityReason.Progress);
				}
				else
				{
					SetPointVisibility(state, MapPointVisibility.Visible, PointVisibilityReason.Progress);
					SendUpdatePointState(state);
				}
			}
		}

		/// <summary>
		/// Uses the caller's random when one is given; otherwise it uses the shared _random.
		/// Passing your own generator leaves the shared sequence untouched.
		/// </summary>
		public MapLevel GenerateMapLevel(MapPointState state, SessionMode sessionMode, System.Random random = null)
		{
			return MapLevelGenerator.GenerateMapLevel(state, this, sessionMode, random ?? _random);
		}

		public MapLevelParameters GetMapLevelParameters(SessionMode sessionMode, DifficultyMode difficultyMode)
		{
			return Content.GetSessionParameters(sessionMode, difficultyMode).Parameters;
		}

		/// <summary>
		/// Returns null when there are no map level settings for the point's level name.
		/// </summary>
		public string GetPrefabNameForPoint(string pointName)
		{
			var settings = SettingsStorage.GetMapLevelSettings(GetPointLevelName(pointName));
			return settings == null ? null : settings.PrefabName;
		}

		/// <summary>
		/// Fills loot only when it is null or empty, so existing loot is kept; other point kinds
		/// are left unchanged.
		/// </summary>
		public void PrepareMapPointStateLoot(MapPointState state)
		{
			var epve = state as EpvePointState;
			if (epve != null && (epve.Loot == null || epve.Loot.Count == 0))
			{
				CreateEpvePointLoot(epve);
			}

			var rpve = state as RpvePointState;
			if (rpve != null && (rpve.Loot == null || rpve.Loot.Count == 0))
			{
				UpdateRpvePointLoot(rpve, Level, true);
			}
		}

		/// <summary>
		/// Slot count and quality come from level bonuses. Without regenerate, existing loot is
		/// kept and only the missing slots are appended, from Loot.Count up to the slot total: 2
		/// existing elements and 4 slots add indices 2 and 3. Elements beyond the slot total are
		/// never removed. PredefinedLootIndex is reset to -1 in every case.
		/// </summary>
		public void UpdateRpvePointLoot(RpvePointState state, int level, bool regenerate)
		{
			var slots = ConstantData.GetTotalLevelBonus(GameBonus.IncreaseRpveLootSlotsCount, level);
			if (regenerate || state.Loot == null)
			{
				state.Loot = new List<LootElement>();
			}
			state.PredefinedLootIndex = -1;
			var quality = ConstantData.GetTotalLevelBonus(GameBonus.IncreaseRpveLootQuality, level);
			for (var i = state.Loot.Count; i < slots; i++)
			{
				state.Loot.Add(LootSystem.GenerateLootElementForRpveLootSlot(i, quality, state.DifficultyMode));
			}
		}

		/// <summary>
		/// Only elements with Amount zero are upgraded. Rarity rises by the level bonus, is capped
		/// at ConstantData.MaxRarity, and GetNearRarity then maps it to a rarity the card type has.
		/// Loot must not be null.
		/// </summary>
		public void UpgradeRarityEpvePointLoot(EpvePointState state, int level)
		{
			var rarityBonus = ConstantData.GetTotalLevelBonus(GameBonus.IncreaseEpveLootRarity, level);
			foreach (var le in state.Loot)
			{
				if (le.Amount == 0)
				{
					le.Rarity = SettingsStorage.GetCardType(le.Id).GetNearRarity(Math.Min(le.Rarity + rarityBonus, ConstantData.MaxRarity));
				}
			}
		}

		/// <summary>
		/// Covers all nine pairs of three session modes and three difficulties. Without force, a
		/// pair is rescheduled only when its time is unset or already reached. The new time is
		/// CurrentTime plus a cooldown that depends on how many points of that mode and difficulty
		/// are currently active.
		/// </summary>
		public void UpdateAllNextPveSpawn(bool force)
		{
			foreach (SessionMode mode in new[] { SessionMode.Endless, SessionMode.Raid, SessionMode.Replayable })
			{
				foreach (DifficultyMode difficulty in new[] { DifficultyMode.Easy, DifficultyMode.Normal, DifficultyMode.Hard })
				{
					var next = GetNextPveSpawnTime(mode, difficulty);
					if (!force && next != default(DateTime) && next > CurrentTime)
					{
						continue;
					}
					var activeCount = ActivePves.Count(s => s.SessionMode == mode && s.DifficultyMode == difficulty);
					SetNextPveSpawnTime(mode, difficulty, CurrentTime + ConstantData.GetPveSpawnCooldown(mode, difficulty, activeCount));
				}
			}
		}

		/// <summary>
		/// Only wins count. Each win trigger whose PointName equals the report's point sets its
		/// registry key to 1, and Regular and PvpAttack wins also set their tutorial trigger.
		/// </summary>
		private void FireSessionEndTriggers(SessionEndReport report)
		{
			if (report.Result != SessionResult.Win)
			{
				return;
			}

			foreach (var trigger in _data.WinTriggers)
			{
				if (trigger.PointName == report.PointName)
				{
					Registry.SetNumberValue(trigger.RegistryKey, 1);
				}
			}

			if (report.Mode == SessionMode.Regular)
			{
				SetTutorialTrigger(TutorialHelperTriggers.CompletedStoryLevel);
			}
			else if (report.Mode == SessionMode.PvpAttack)
			{
				SetTutorialTrigger(TutorialHelperTriggers.CompletePVPLevel);
			}
		}

		/// <summary>
		/// Seeds the spawn schedule with a non-forced update, and only when the list is empty.
		/// </summary>
		private void TryFixPveSpawn()
		{
			if (_data.NextPveSpawnTimeList.Count == 0)
			{
				UpdateAllNextPveSpawn(false);
			}
		}

		/// <summary>
		/// Regenerates loot for RPvE points that are not Locked and have null or empty loot. Locked
		/// points get loot when ShowPvePoint shows them.
		/// </summary>
		private void TryFixRpveLoot()
		{
			foreach (var point in _data.RpvesState.Points)
			{
				if (point.Visibility != MapPointVisibility.Locked && (point.Loot == null || point.Loot.Count == 0))
				{
					UpdateRpvePointLoot(point, Level, true);
				}
			}
		}

		/// <summary>
		/// The required length is taken from a newly built PlayerProfileShipTalentsData, so it
		/// follows that class's default array size. A null or shorter array is replaced by one of
		/// that length, with existing members copied to the front and the rest null. A longer array
		/// is left as it is.
		/// </summary>
		private void TryFixCrewStorage()
		{
			var crew = _data.ShipTalentsData.CrewMembers;
			var slots = new PlayerProfileShipTalentsData().CrewMembers.Length;
			if (crew == null || crew.Length < slots)
			{
				var fixedCrew = new RegularCardInstance[slots];
				if (crew != null)
				{
					Array.Copy(crew, fixedCrew, crew.Length);
				}
				_data.ShipTalentsData.CrewMembers = fixedCrew;
			}
		}

		/// <summary>
		/// Replaces each crew entry with the collection's card of the same UniqueId, so crew and
		/// collection share one object. If the result is not a RegularCardInstance, the slot
		/// becomes null. CrewMembers must be non-null, which TryFixCrewStorage ensures.
		/// </summary>
		private void TryFixCrewUpgrades()
		{
			var crew = _data.ShipTalentsData.CrewMembers;
			for (var i = 0; i < crew.Length; i++)
			{
				if (crew[i] != null)
				{
					crew[i] = Collection.GetCardByUniqueId(crew[i].UniqueId) as RegularCardInstance;
				}
			}
		}

		/// <summary>
		/// Multiplies the stored weight, or 1 when none is stored, by 1 - percent/100. For example,
		/// two reductions of 20 percent give 1 * 0.8 * 0.8 = 0.64, and 100 percent gives 0.
		/// </summary>
		private void ReduceChanceOfLevelPrefab(string prefabName, float percent)
		{
			SecureFloat weight;
			float current = _data.LevelPrefabsWeight.TryGetValue(prefabName, out weight) ? (float)weight : 1f;
			_data.LevelPrefabsWeight[prefabName] = current * (1f - percent / 100f);
		}

		#endregion

		#region Zones

		/// <summary>
		/// Returns the first zone in world map order that is ForSale and whose UnlockLevel is at
		/// most Level, or null. Zones with no entry in ZonesState are skipped.
		/// </summary>
		public string FindAvailableZone()
		{
			foreach (var zone in _worldMapInfo.Zones)
			{
				MapZoneState state;
				if (_data.ZonesState.TryGetValue(zone.Name, out state) && state == MapZoneState.ForSale && zone.UnlockLevel <= Level)
				{
					return zone.Name;
				}
			}
			return null;
		}

		/// <summary>
		/// ShipManager, when present, adjusts the configured base price; otherwise the base price
		/// is used as it is.
		/// </summary>
		public int GetZoneUnlockPrice(string zoneName)
		{
			var zone = _worldMapInfo.GetZone(zoneName);
			return ShipManager == null ? zone.UnlockPrice : ShipManager.CalculateZoneUnlockPrice(zone.UnlockPrice);
		}

		/// <summary>
		/// The test zone can be unlocked only when testZone is true. A paid unlock deducts the
		/// price in Prime before the zone state changes, and _forSaleZonesCount is reset to -1. A
		/// deferred save follows even when showPoints is false.
		/// </summary>
		public void UnlockZone(string zoneName, bool testZone, bool free, bool showPoints)
		{
			if (!testZone && zoneName == MapPointState.TestZoneName)
			{
				Log.Error(LogChannels.Map, "Test zone {0} cannot be unlocked", zoneName);
				return;
			}

			if (!free)
			{
				Resources.UpdateResource(ResourceTypes.Prime, -GetZoneUnlockPrice(zoneName), CurrencyAction.ZoneUnlock);
			}

			_data.ZonesState[zoneName] = MapZoneState.Unlocked;
			_forSaleZonesCount = -1;
			SendUpdateZoneState(zoneName);

			if (showPoints)
			{
				var zone = _worldMapInfo.GetZone(zoneName);
				// Collects every point name listed in some point's Unlocks; story points in that
				// set are left Locked here.
				var unlockedByOthers = new HashSet<string>(_worldMapInfo.Points.SelectMany(p => p.Unlocks).Select(p => p.Name));
				// A point belongs to the zone by the name prefix zone + "/". Points that are
				// already revealed, bonus points and league mine points are skipped, and kinds not
				// matched below stay Locked.
				foreach (var info in _worldMapInfo.Points.Where(p => p.Name.StartsWith(zoneName + "/")))
				{
					var state = GetPointState(info.Name);
					if (state.Visibility != MapPointVisibility.Locked || state is BonusPointState || state is LeagueMinePointState)
					{
						continue;
					}

					if (state is StoryPointState)
					{
						if (!unlockedByOthers.Contains(info.Name))
						{
							ShowStoryPoint(state as StoryPointState, PointVisibilityReason.ZoneUnlock);
						}
					}
					else if (state is MinePointState)
					{
						SetPointVisibility(state, MapPointVisibility.Unlocked, PointVisibilityReason.ZoneUnlock);
						RequestOpponentForMine(state as MinePointState, OpponentRequestType.UnlockZone, true);
						SendUpdatePointState(state);
					}
					else if (state is EpvePointState || state is RpvePointState || state is RaidPointState)
					{
						ShowPvePoint(state, ShowMapPointType.Show, PointVisibilityReason.ZoneUnlock);
					}
				}
			}

			SaveLocalDeferred();
		}

		#endregion

		#region Mines

		/// <summary>
		/// Counts only mines that are both Visible and Mining.
		/// </summary>
		public int CountWorkingMines()
		{
			return _data.MinesState.Points.Count(s => s.Visibility == MapPointVisibility.Visible && s.MineState == MineState.Mining);
		}

		public void SendUpdateMiningState()
		{
			if (ChangeListener != null)
			{
				ChangeListener.UpdatePlayerMinesState(CountWorkingMines());
			}
		}

		public bool IsWaitingForMineOpponent(string pointName)
		{
			return _data.PriorityPvpAssignments.Contains(pointName);
		}

		/// <summary>
		/// Adds the point to PriorityPvpAssignments at most once; IsWaitingForMineOpponent reads
		/// this list and ShowOpponentMine removes from it. Mine level is the storage level of the
		/// current group, or 0 without a group. ChangeMine requests ask for a lower level, all
		/// other types for a greater one.
		/// </summary>
		public void RequestOpponentForMine(MinePointState state, OpponentRequestType type, bool first)
		{
			if (!_data.PriorityPvpAssignments.Contains(state.PointName))
			{
				_data.PriorityPvpAssignments.Add(state.PointName);
			}

			var level = state.MiningGroup == null ? 0 : (int)state.MiningGroup.State.ResourceStorage.Level;
			PushMessageToServer(new ClientNotificationMessage
			{
				Notification = ClientNotification.RequestOpponentOnPoint,
				StringValue = state.PointName,
				BoolValue = first,
				OpReqContext = new OpponentRequestContext
				{
					MineLevel = level,
					LevelMode = type == OpponentRequestType.ChangeMine ? FindMineLevelMode.Lower : FindMineLevelMode.Greater,
					Type = type
				}
			});
		}

		/// <summary>
		/// A mine that is Mining first releases its boss card by clearing AssignedToMine; the group
		/// is then dropped and the point goes back to Unlocked.
		/// </summary>
		public void HideMine(MinePointState state, PointVisibilityReason reason)
		{
			if (state.MineState == MineState.Mining)
			{
				DeassignCardFromMine(state.PointName);
			}
			state.MiningGroup = null;
			SetPointVisibility(state, MapPointVisibility.Unlocked, reason);
			SendUpdatePointState(state);
		}

		/// <summary>
		/// Turns the mine into a PvP target for the given group and takes it off the
		/// pending-opponent list. Passing sendUpdate false lets a caller send the point update
		/// itself.
		/// </summary>
		public void ShowOpponentMine(MinePointState state, MiningGroup group, PvpOpponentKind kind, PointVisibilityReason reason, bool sendUpdate = true)
		{
			state.MiningGroup = group;
			state.OpponentKind = kind;
			state.MineState = MineState.PvpTarget;
			_data.PriorityPvpAssignments.Remove(state.PointName);
			SetPointVisibility(state, MapPointVisibility.Visible, reason);
			if (sendUpdate)
			{
				SendUpdatePointState(state);
			}
		}

		/// <summary>
		/// MiningStartTime is set only while it is still the default, so showing an own mine again
		/// does not restart its timer. The working mine count is sent whatever sendUpdate is.
		/// </summary>
		public void ShowOwnMine(DateTime time, MinePointState state, MiningGroup group, PointVisibilityReason reason, bool sendUpdate = true)
		{
			state.MiningGroup = group;
			state.OpponentKind = PvpOpponentKind.Owner;
			state.MineState = MineState.Mining;
			if (group.State.ResourceStorage != null && group.State.ResourceStorage.MiningStartTime == default(DateTime))
			{
				group.State.ResourceStorage.MiningStartTime = time;
			}
			SetPointVisibility(state, MapPointVisibility.Visible, reason);
			if (sendUpdate)
			{
				SendUpdatePointState(state);
			}
			SendUpdateMiningState();
		}

		private void AddBotToPoint(MinePointState state, PointVisibilityReason reason, int forceLevel, int maxLevel)
		{
			var pars = SetupPVPOpponentParamsForGame(state.CachedInfo, forceLevel, 0, maxLevel);
			AddFakePvpOpponentToPoint(state, pars, reason);
		}

		private void DeassignCardFromMine(string pointName)
		{
			var card = Collection.GetBossOnMine(pointName) as RegularCardInstance;
			if (card != null)
			{
				card.AssignedToMine = string.Empty;
			}
		}

		/// <summary>
		/// Shared guard for the mining queries below. It returns null unless the mine exists, is
		/// Mining and has a group, in which case callers return 0 or null.
		/// </summary>
		private MineResourceStorage GetWorkingMineStorage(string pointName)
		{
			var state = GetMinePointState(pointName);
			if (state == null || state.MineState != MineState.Mining || state.MiningGroup == null)
			{
				return null;
			}
			return state.MiningGroup.State.ResourceStorage;
		}

		public int GetMinedPrimeAmount(string pointName)
		{
			var storage = GetWorkingMineStorage(pointName);
			return storage == null ? 0 : storage.GetAmountInStorage(CurrentTime);
		}

		public int GetSecondsUntilMiningStopped(string pointName)
		{
			var storage = GetWorkingMineStorage(pointName);
			return storage == null ? 0 : storage.SecondsUntilMiningStopped(CurrentTime);
		}

		/// <summary>
		/// True only for a working mine holding more than zero prime at CurrentTime.
		/// </summary>
		public bool CanDisplayMineAsFilledWithPrime(string pointName)
		{
			return GetMinedPrimeAmount(pointName) > 0;
		}

		/// <summary>
		/// Returns null for a mine that is not working. Otherwise it takes all prime at CurrentTime
		/// and credits it only when the amount is positive, but it sends a point update and
		/// schedules a save even when nothing was collected.
		/// </summary>
		public PlayerResource CollectResorceFromMine(string pointName)
		{
			var storage = GetWorkingMineStorage(pointName);
			if (storage == null)
			{
				return null;
			}

			var reward = new PlayerResource(storage.ResourceType, storage.TakeAllPrime(CurrentTime, true));
			if (reward.Amount > 0)
			{
				Resources.UpdateResource(reward, CurrencyAction.CollectedFromMine);
			}
			SendUpdatePointState(GetMinePointState(pointName));
			SaveLocalDeferred();
			return reward;
		}

		public void CollectResourcesFromMines()
		{
			// Iterates a copy of the mines; mines that are not working return null inside the
			// call.
			foreach (var state in _data.MinesState.Points.ToArray())
			{
				CollectResorceFromMine(state.PointName);
			}
		}

		/// <summary>
		/// Caches the rating in _data, which FullUpdateUI sends again later, and notifies the
		/// listener now if there is one.
		/// </summary>
		private void SetPvpRating(double rating)
		{
			_data.CachedPvpRating = rating;
			if (ChangeListener != null)
			{
				ChangeListener.UpdatePlayerPvpRating(rating);
			}
		}

		private void SendRivalRepickedStatistic(string pointName)
		{
			Log.Info(LogChannels.Core, "Rival repicked on mine {0}", pointName);
		}

		#endregion

		#region League mines

		public MiningLeagueGroup GetMiningLeagueGroup(string pointName)
		{
			var state = GetLeagueMinePointState(pointName);
			return state == null ? null : state.Group;
		}

		public bool LeagueMineHasPendingReward(string pointName)
		{
			var state = GetLeagueMinePointState(pointName);
			return state != null && state.Record != null && state.Record.PendingReward != null && state.Record.PendingReward.Length > 0;
		}

		/// <summary>
		/// Each pending loot id is turned into a card. Non-resource cards are added to the
		/// purchased cards, and resources are credited. The result sums only the resources of the
		/// first type seen: 50 Prime, then 30 Prime, then 10 of another type returns 80 Prime. It
		/// is null when nothing is pending or no resource card was generated. The pending rewards
		/// are then cleared.
		/// </summary>
		public PlayerResource CollectRewardFromLeagueMine(string pointName)
		{
			if (!LeagueMineHasPendingReward(pointName))
			{
				return null;
			}

			var state = GetLeagueMinePointState(pointName);
			PlayerResource collected = null;
			foreach (var lootId in state.Record.PendingReward)
			{
				var card = LootSystem.GenerateLootCard(lootId, CurrencyAction.LeagueLoot);
				if (card.Kind != CardInstanceKind.Resource)
				{
					Collection.AddPurchasedCard(card);
					continue;
				}

				Resources.UpdateResource(card.Resource, CurrencyAction.LeagueLoot);
				if (collected == null)
				{
					collected = new PlayerResource(card.Resource.Type, 0);
				}
				if (collected.Type.Type == card.Resource.Type.Type)
				{
					collected.Amount += card.Resource.Amount;
				}
			}
			state.Record.PendingReward = null;
			SendUpdatePointState(state);
			SaveLocalDeferred();
			return collected;
		}

		/// <summary>
		/// The mine is marked WaitingInfo before the request is pushed, so the point update shows
		/// the waiting state.
		/// </summary>
		public void RequestLeagueGroup(LeagueMinePointState state)
		{
			state.MineState = LeagueMineState.WaitingInfo;
			PushMessageToServer(new ClientNotificationMessage { Notification = ClientNotification.RequestLeagueGroup, StringValue = state.PointName });
			SendUpdatePointState(state);
		}

		/// <summary>
		/// A missing group is sent as an empty id, so the list always holds two entries.
		/// </summary>
		public void ReportLeagueBattleEnd(string pointName)
		{
			var group = GetMiningLeagueGroup(pointName);
			PushMessageToServer(new ClientNotificationMessage
			{
				Notification = ClientNotification.ReportLeagueBattleEnd,
				StringList = new List<string> { pointName, group == null ? string.Empty : group.Id }
			});
		}

		/// <summary>
		/// Sends the same message as ReportLeagueBattleEnd, with BoolValue set to true.
		/// </summary>
		public void CheatRequestLeagueRunEnd(LeagueMinePointState state)
		{
			PushMessageToServer(new ClientNotificationMessage
			{
				Notification = ClientNotification.ReportLeagueBattleEnd,
				StringList = new List<string> { state.PointName, state.Group == null ? string.Empty : state.Group.Id },
				BoolValue = true
			});
		}

		private void HideLeagueMine(LeagueMinePointState state, PointVisibilityReason reason)
		{
			SetPointVisibility(state, MapPointVisibility.Unlocked, reason);
			SendUpdatePointState(state);
		}

		private void ShowLeagueMine(LeagueMinePointState state, MiningLeagueGroup group, PointVisibilityReason reason)
		{
			state.Group = group;
			SetPointVisibility(state, MapPointVisibility.Visible, reason);
			SendUpdatePointState(state);
		}

		#endregion

		#region Sessions

		/// <summary>
		/// Stores the fuse level as the total experience for that level, from
		/// ConstantData.GetTotalExpForFuse.
		/// </summary>
		public static CardUpgrades CreateCardUpgrades(int fuseLevel)
		{
			return new CardUpgrades { FuseExp = ConstantData.GetTotalExpForFuse(fuseLevel) };
		}

		/// <summary>
		/// Charges the fee only when it is positive, stamps the deck's last use, schedules a save
		/// and returns the cost, which callers store as EntryFee.
		/// </summary>
		public int SessionStart(int entryCost, PlayerResourceType entryResource, ICardCollection cardCollection)
		{
			if (entryCost > 0)
			{
				Resources.UpdateResource(entryResource, -entryCost, CurrencyAction.SessionEntryFee);
			}
			cardCollection.UpdateDeckLastUse(CurrentTime);
			SaveLocalDeferred();
			return entryCost;
		}

		/// <summary>
		/// Overwrites BattleDifficulty with the given value; GetPointState throws on an unknown
		/// point.
		/// </summary>
		public void UpdateStateAfterChallenge(string pointName, int difficulty)
		{
			var state = GetPointState(pointName);
			state.BattleDifficulty = difficulty;
			SendUpdatePointState(state);
			SaveLocalDeferred();
		}

		/// <summary>
		/// Resource loot goes into the report only on a win, and raids use the RaidPveReward
		/// action. OpponentKind comes from a mine point and is Owner for any other point.
		/// LengthSeconds truncates the duration, so 93.7 becomes 93. Bonus prime is computed only
		/// for won sessions with a positive entry fee, as the sum of ShipManager's two parts. The
		/// new SessionUid is added to UnconfirmedSessionUids.
		/// </summary>
		public SessionEndReport GenerateSessionEndReport(SessionProgress progress, MapPointState state, int bossHpPercent)
		{
			var won = progress.Result == SessionResult.Win;
			var mine = state as MinePointState;
			var report = new SessionEndReport
			{
				WavesDefended = progress.WavesDefended,
				WavesTotal = progress.WavesTotal,
				StartPlayerHp = progress.StartPlayerHp,
				PlayerHp = progress.PlayerHp,
				MiningGroup = progress.MiningGroup,
				MiningLeagueGroup = progress.MiningLeagueGroup,
				Result = progress.Result,
				Mode = progress.Mode,
				OpponentKind = mine == null ? PvpOpponentKind.Owner : mine.OpponentKind,
				PointName = progress.PointName,
				LevelName = GetPointLevelName(progress.PointName),
				PrimeLeft = progress.LeftCurrency,
				SessionEndTimeUtc = CurrentTime,
				AllEntities = progress.AllEntities,
				StartPlayerPrime = progress.StartCurrency,
				EntryFee = progress.EntryFee,
				ChallengeNumber = progress.ChallengeNumber,
				Difficulty = progress.DifficultyLevel,
				SessionDuration = progress.SessionDuration,
				LengthSeconds = (int)(double)progress.SessionDuration,
				BossHpPercent = bossHpPercent,
				SessionUid = VersionedPlayerProfileData.GenerateCommitId(),
				BattleUid = progress.BattleUid,
				StatisticContext = progress.StatisticContext ?? new SessionEndStatistic { WavesDefended = progress.WavesDefended, PlayerHp = progress.PlayerHp },
				DifficultyMode = progress.DifficultyMode,
				PlayerLevel = progress.PlayerLevel,
				FriendHelpId = progress.FriendHelpId,
				FriendId = progress.FriendId,
				SessionRewards = new SessionRewards
				{
					ResourceReward = won ? progress.LootResource : null,
					Action = progress.Mode == SessionMode.Raid ? CurrencyAction.RaidPveReward : CurrencyAction.SessionReward
				}
			};

			report.ExpBonus = ConstantData.CalculateSessionExp(progress.Mode, progress.DifficultyMode, progress.WavesDefended, progress.WavesTotal,
				progress.DifficultyLevel, progress.PlayerLevel, won, progress.ChallengeNumber);
			if (won && progress.EntryFee > 0)
			{
				var primeReward = ShipManager.CalculateSessionPrimeReward(progress.EntryFee, progress.StartPlayerHp, progress.PlayerHp, progress.StartCurrency, progress.LeftCurrency);
				report.BonusPrime = primeReward.Item1 + primeReward.Item2;
			}

			foreach (var card in progress.CardCollection.InternalCardsInDeck())
			{
				report.Deck.Add(card);
			}
			if (progress.Mode == SessionMode.ZoneEvent)
			{
				GMEventManager.Zones.ProcessSessionReport(progress, report);
			}
			_data.UnconfirmedSessionUids.Add(report.SessionUid);
			return report;
		}

		/// <summary>
		/// Builds a synthetic run. A win is 10 of 10 waves with 20 of 20 HP and boss HP 0; a loss
		/// is 5 of 10 waves, 0 HP and boss HP 100. It really charges the entry cost through
		/// SessionStart and registers its uid as unconfirmed, as a real session does.
		/// </summary>
		public SessionEndReport CreateFakeSessionEndReport(string pointName, bool win, int challengeNumber)
		{
			var state = GetPointState(pointName);
			var progress = new SessionProgress(pointName, Level, Collection, null, 0)
			{
				Mode = state.SessionMode,
				DifficultyMode = state.DifficultyMode,
				DifficultyLevel = state.BattleDifficulty,
				ChallengeNumber = challengeNumber,
				Result = win ? SessionResult.Win : SessionResult.Loss,
				WavesTotal = 10,
				WavesDefended = win ? 10 : 5,
				StartPlayerHp = 20,
				PlayerHp = win ? 20 : 0,
				BattleUid = VersionedPlayerProfileData.GenerateCommitId(),
				EntryFee = SessionStart(Talents.SessionEntryPrimeCost, PlayerResourceType.Prime(), Collection)
			};
			progress.SetLootFromMapPointState(state);
			// PvP modes need the target's mining group and league mode needs its league group;
			// other modes leave both empty.
			if (progress.Mode == SessionMode.PvpAttack || progress.Mode == SessionMode.PvpSetup)
			{
				progress.MiningGroup = GetMiningGroup(pointName, MineState.PvpTarget);
			}
			else if (progress.Mode == SessionMode.PvpLeague)
			{
				progress.MiningLeagueGroup = GetMiningLeagueGroup(pointName);
			}
			return GenerateSessionEndReport(progress, state, win ? 0 : 100);
		}

		/// <summary>
		/// Returns the name of the first matching point in container order, or null when none
		/// match.
		/// </summary>
		private string GetAvailablePoint<T>(IEnumerable<T> points, Func<T, bool> available) where T : MapPointState
		{
			var point = points.FirstOrDefault(available);
			return point == null ? null : point.PointName;
		}

		public string GetAvailablePVP()
		{
			return GetAvailablePoint(_data.MinesState.Points, s => s.Visibility == MapPointVisibility.Visible && s.MineState == MineState.PvpTarget && s.MiningGroup != null);
		}

		public string GetAvailableStory()
		{
			return GetAvailablePoint(_data.StoriesState.Points, s => s.Visibility == MapPointVisibility.Visible);
		}

		public string GetAvailableRaid()
		{
			return GetAvailablePoint(_data.RaidsState.Points, s => s.Visibility == MapPointVisibility.Visible);
		}

		public string GetAvailableRpve()
		{
			return GetAvailablePoint(_data.RpvesState.Points, s => s.Visibility == MapPointVisibility.Visible);
		}

		public string GetAvailableEpve()
		{
			return GetAvailablePoint(_data.EpvesState.Points, s => s.Visibility == MapPointVisibility.Visible);
		}

		#endregion

		#region Time

		/// <summary>
		/// For a valid profile, the stored time offset in minutes and seconds is added to the given
		/// time. Without forceUpdate, time only moves forward: an equal or earlier value returns
		/// before anything changes. An invalid profile still updates the clock and
		/// IsCurrentTimeValid but skips the game logic below.
		/// </summary>
		public void UpdateTime(DateTime time, bool forceUpdate)
		{
			var newTime = IsValid ? time.AddMinutes(_data.AdvancedTimeMinutes).AddSeconds(_data.AdvanceTimeSeconds) : time;
			if (!forceUpdate && newTime <= _currentTime)
			{
				return;
			}

			_currentTime = newTime;
			IsCurrentTimeValid = true;
			if (!IsValid)
			{
				return;
			}
			_data.LastUpdatedTimeUtc = newTime;

			// Iterates a copy of ActivePves, so changes made to it during the loop do not affect
			// enumeration.
			foreach (var pve in ActivePves.ToArray())
			{
				// Friend help ends once its finish time has been set and reached.
				if (pve.FriendHelpId != null && pve.FriendHelpFinishTime != default(DateTime) && pve.FriendHelpFinishTime <= newTime)
				{
					FinishFriendHelp(pve.FriendHelpId);
				}
			}

			// While time progress is blocked, PvE spawning pauses but the manager updates below
			// still run.
			if (!IsTimeProgressBlocked)
			{
				SpawnPvePoints();
			}
			Talents.InternalUpdate(newTime);
			_shipManager.InternalUpdate(newTime);
			BonusManager.Update();
			_contextOfferManager.InternalUpdate(newTime);
			RandomShop.InternalUpdate(newTime);
			RewardedVideoManager.InternalUpdate(newTime);
			_taskManager.Update(newTime);
		}

		/// <summary>
		/// For each due entry, picks one random Locked, non-test point of that mode whose zone (the
		/// name part before the first '/') is unlocked. It gives the point the entry's difficulty
		/// and shows it as Active. The entry is rescheduled even when there is no candidate, and
		/// the loop runs over a copy of the list so it can be changed inside.
		/// </summary>
		private void SpawnPvePoints()
		{
			foreach (var spawn in _data.NextPveSpawnTimeList.ToArray())
			{
				if (spawn.Time == default(DateTime) || spawn.Time > CurrentTime)
				{
					continue;
				}

				var candidates = _data.GetPvePointsState(spawn.SessionMode)
					.Where(s => s.Visibility == MapPointVisibility.Locked && !s.IsTest && IsZoneUnlocked(s.PointName.Split('/')[0]))
					.ToList();
				if (candidates.Count > 0)
				{
					var state = candidates[_random.Next(candidates.Count)];
					state.DifficultyMode = spawn.DifficultyMode;
					ShowPvePoint(state, ShowMapPointType.Active, PointVisibilityReason.Spawn);
				}

				var activeCount = ActivePves.Count(s => s.SessionMode == spawn.SessionMode && s.DifficultyMode == spawn.DifficultyMode);
				SetNextPveSpawnTime(spawn.SessionMode, spawn.DifficultyMode, CurrentTime + ConstantData.GetPveSpawnCooldown(spawn.SessionMode, spawn.DifficultyMode, activeCount));
				SaveLocalDeferred();
			}
		}

		/// <summary>
		/// Does nothing without a ChangeListener. Otherwise it resends every zone and point state,
		/// then the mine count, rating, level and messages, and finally ProfileUpdated.
		/// </summary>
		public void FullUpdateUI()
		{
			if (ChangeListener == null)
			{
				return;
			}

			foreach (var zone in _data.ZonesState.Keys.ToArray())
			{
				SendUpdateZoneState(zone);
			}
			foreach (var point in EnumerateAllPoints().ToArray())
			{
				SendUpdatePointState(point.Value);
			}
			ChangeListener.UpdateBonusPointViews();
			SendUpdateMiningState();
			ChangeListener.UpdatePlayerPvpRating(_data.CachedPvpRating);
			ChangeListener.UpdateLevel(_data.Level);
			ChangeListener.UpdateUIMessages();
			ChangeListener.ProfileUpdated();
		}

		public void ProfileReseted()
		{
			if (ChangeListener != null)
			{
				ChangeListener.ProfileReseted();
			}
		}

		private void DumpDebugInfo()
		{
			Log.Info(LogChannels.Profile, "Level {0}, exp {1}, prime {2}, points {3}, mines {4}", Level, Resources.Exp, Resources.Prime, EnumerateAllPoints().Count(), CountWorkingMines());
		}

		#endregion
	}
}
