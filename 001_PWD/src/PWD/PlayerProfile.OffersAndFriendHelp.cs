/*
 * Keeps the player profile's offer timing, spender classification, offer-group rotation, PvE
 * respawn schedule, map point resets, EPvE loot, friend-help requests and shop loot rolls, all
 * reading and writing the persisted `_data` object and mostly persisting through
 * `SaveLocalDeferred`. Spender groups come from the spending history through two cached amounts
 * that are invalidated at most once per day by `_nextSpendingAmountCalcTime`. Friend-help state
 * lives on the PvE point states themselves, with `FriendHelpPointStates` as a lazily built cache
 * that every method changing a help id resets to null. Loot methods route shop items through
 * `GenerateRandomLoot` or `LootSystem`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Code.Client.Services;
using SharedTypes;
using static Spark;
using UnityEngine;
using Utils;
using BELVANEX;
using Settings;

namespace PWD
{
	public partial class PlayerProfile : IPlayerProfileRandom, IPlayerProfileCommon, IPlayerProfileStatistic
	{
		/// <summary>
		/// True only for levels 2 through 10, when the ChooseThreeDone registry value is still 0
		/// and MapMoveAfterFirstCombatScenario is nonzero; missing registry values read as 0.
		/// </summary>
		public bool CanShowChooseThree()
		{
			if (Level > 10 || Level < 2)
			{
				return false;
			}
			if (Registry.GetNumberValue(ProfileRegistryKeys.ChooseThreeDone, 0) != 0)
			{
				return false;
			}
			return Registry.GetNumberValue(ProfileRegistryKeys.MapMoveAfterFirstCombatScenario, 0) != 0;
		}

		public bool IsNextActiveOfferTime
		{
			get { return _data.NextActiveOfferTime <= CurrentTime; }
		}

		public void UpdateNextActiveOfferTime(int addMinutes)
		{
			// The new time is measured from now, not from the previously stored time.
			_data.NextActiveOfferTime = CurrentTime.AddMinutes(addMinutes);
			SaveLocalDeferred();
		}

		private bool IsGreaterSpenderGroupTime
		{
			get { return _data.NextGreaterSpenderGroupTime <= CurrentTime; }
		}

		public void UpdateNextGreaterSpenderGroupTime()
		{
			// The cooldown only restarts once the previous one has run out, so repeated calls
			// during a cooldown do not push it further out.
			if (IsGreaterSpenderGroupTime)
			{
				_data.NextGreaterSpenderGroupTime = CurrentTime.AddMinutes(ConstantData.OfferConfig.GreaterSpenderGroupCooldownMinutes);
				SaveLocalDeferred();
			}
		}

		private void ResetSpendingAmountCache()
		{
			// A negative value marks a cache as stale; both getters recompute only when they see a
			// value below 0.
			_maxSpendingAmount = -1;
			_averageSpendingAmount = -1;
		}

		/// <summary>
		/// Largest single spending entry whose timestamp falls within the last 28 days, or 0 if
		/// there is none. The result is cached until `ResetSpendingAmountCache` runs.
		/// </summary>
		private int GetMaxSpendingAmount(DateTime now)
		{
			if (_maxSpendingAmount < 0)
			{
				_maxSpendingAmount = 0;
				var compareTime = now - TimeSpan.FromDays(28);
				foreach (var pair in _data.Spendings)
				{
					if (pair.Key >= compareTime && pair.Value > _maxSpendingAmount)
					{
						_maxSpendingAmount = pair.Value;
					}
				}
			}
			return _maxSpendingAmount;
		}

		/// <summary>
		/// For each of up to four 7-day windows going back from now, adds that window's integer
		/// mean of entries and divides the total by the number of windows visited. The loop stops
		/// after the first window whose start is at or before the first login. Example: week 1
		/// holds 100 and 50 (mean 75), week 2 holds 30, and the first login was 10 days ago; it
		/// breaks at weeks = 2 and returns 105 / 2 = 52.
		/// </summary>
		private int GetAverageSpendingAmount(DateTime now)
		{
			if (_averageSpendingAmount < 0)
			{
				var sum = 0;
				var weeks = 1;
				for (; weeks <= 4; weeks++)
				{
					var minTime = now - TimeSpan.FromDays(7*weeks);
					var maxTime = now - TimeSpan.FromDays(7*(weeks - 1));
					// Both bounds are inclusive, so an entry exactly on a window boundary is
					// counted in two adjacent weeks.
					var values = _data.Spendings.Where(s => minTime <= s.Key && s.Key <= maxTime);
					var count = values.Count();
					if (count > 0)
					{
						var weekSum = 0;
						foreach (var spendingPair in values)
						{
							weekSum += spendingPair.Value;
						}
						sum += weekSum/count;
					}

					var unixtime = minTime.ToUnixTime();
					if (_data.FirstLoginUnixTimestamp >= unixtime)
					{
						break;
					}
				}
				// If all four windows ran, the loop leaves `weeks` at 5, so `Math.Min` caps the
				// divisor at 4; after a break `weeks` is the number of windows actually summed.
				_averageSpendingAmount = sum/Math.Min(weeks, 4);
			}
			return _averageSpendingAmount;
		}

		public SpenderGroup GetSpenderGroup()
		{
			var now = CurrentTime;
			// Caches are rebuilt at most once per 1440 minutes (one day); between rebuilds the
			// cached amounts are reused even if new spendings arrive.
			if (_nextSpendingAmountCalcTime < now)
			{
				_nextSpendingAmountCalcTime = now.AddMinutes(1440);
				ResetSpendingAmountCache();
			}
			var avgSpendingAmount = GetAverageSpendingAmount(now);
			return ConstantData.OfferConfig.GetSpenderGroup(avgSpendingAmount);
		}

		/// <summary>
		/// Builds the set of spender groups offers may target. If the average group is below V, the
		/// greater-spender cooldown has elapsed and `InSpenderGroup(avgGroup, avg, true)` holds,
		/// only the next group up is returned. Otherwise, if the 28-day max lands in a higher
		/// group, both the average group and the one above it are returned. Example: average group
		/// II and max group IV give [II, III], not IV.
		/// </summary>
		public List<SpenderGroup> GetSpenderGroups()
		{
			var now = CurrentTime;
			if (_nextSpendingAmountCalcTime < now)
			{
				_nextSpendingAmountCalcTime = now.AddMinutes(1440);
				ResetSpendingAmountCache();
			}
			var maxSpendingAmount = GetMaxSpendingAmount(now);
			var maxGroup = ConstantData.OfferConfig.GetSpenderGroup(maxSpendingAmount);
			var avgSpendingAmount = GetAverageSpendingAmount(now);
			var avgGroup = ConstantData.OfferConfig.GetSpenderGroup(avgSpendingAmount);

			// Overwritten on every call with both amounts, their groups and the cooldown time, as
			// a readable record on the profile data.
			_data.SpenderGroup = string.Format("Max: {0}({1}), Avg: {2}({3}), NextGT: {4}", maxGroup, maxSpendingAmount, avgGroup, avgSpendingAmount, _data.NextGreaterSpenderGroupTime);

			var result = new List<SpenderGroup>();
			if (avgGroup < SpenderGroup.V && IsGreaterSpenderGroupTime && ConstantData.OfferConfig.InSpenderGroup(avgGroup, avgSpendingAmount, true))
			{
				result.Add(avgGroup + 1);
			}
			else if (maxGroup > avgGroup)
			{
				result.Add(avgGroup);
				result.Add(avgGroup + 1);
			}
			else
			{
				result.Add(avgGroup);
			}
			return result;
		}

		/// <summary>
		/// Rotates offer-group weights. The shown group drops to weight 0; every other group
		/// already at weight 0 counts one more activation and returns to weight 100 once its
		/// counter reaches `OfferGroupMinWeightCount`. Groups with nonzero weight are untouched.
		/// Example: with a count of 3, a group shown now regains weight 100 after three other
		/// groups have been activated.
		/// </summary>
		public void UpdateOfferGroupStates(OfferGroup activeGroup)
		{
			OfferGroupState state;
			if (_data.OfferGroups.TryGetValue(activeGroup, out state))
			{
				state.Weight = 0;
				state.Counter = 0;
			}
			foreach (var groupId in _data.OfferGroups.Keys)
			{
				if (groupId != activeGroup)
				{
					state = _data.OfferGroups[groupId];
					if (state.Weight == 0)
					{
						state.Counter += 1;
						if (state.Counter >= ConstantData.OfferConfig.OfferGroupMinWeightCount)
						{
							state.Weight = 100;
							state.Counter = 0;
						}
					}
				}
			}
			SaveLocalDeferred();
		}

		/// <summary>
		/// Adds 200 weight to each configured follower of the active group and clears its counter.
		/// Followers without a state in the profile are skipped, and it saves only when at least
		/// one follower changed.
		/// </summary>
		public void IncreaseOfferGroupFollowersWeight(OfferGroup activeGroup)
		{
			OfferGroup[] followers;
			if (ConstantData.OfferConfig.OfferGroupFollowers.TryGetValue(activeGroup, out followers))
			{
				var changed = false;
				if (followers != null && followers.Length > 0)
				{
					foreach (var groupId in followers)
					{
						OfferGroupState state;
						if (_data.OfferGroups.TryGetValue(groupId, out state))
						{
							state.Weight += 200;
							state.Counter = 0;
							changed = true;
						}
					}
				}
				if (changed)
				{
					SaveLocalDeferred();
				}
			}
		}

		public DateTime GetNextPveSpawnTime(SessionMode sessionMode, DifficultyMode difficultyMode)
		{
			for (var i = 0; i < _data.NextPveSpawnTimeList.Count; i++)
			{
				var p = _data.NextPveSpawnTimeList[i];
				if (p.SessionMode == sessionMode && p.DifficultyMode == difficultyMode)
				{
					return p.Time;
				}
			}
			// The default DateTime means no entry exists; the same value also marks a schedule as
			// switched off.
			return default(DateTime);
		}

		/// <summary>
		/// Finds or creates the entry for this mode and difficulty, then logs whether the call
		/// switches it off (default time), switches it on (previous time was default) or shifts an
		/// existing time by a delta. It then stores the time and refreshes bonus and respawn
		/// notifications.
		/// </summary>
		public void SetNextPveSpawnTime(SessionMode sessionMode, DifficultyMode difficultyMode, DateTime time)
		{
			PveSpawnTime next = null;
			for (var i = 0; i < _data.NextPveSpawnTimeList.Count; i++)
			{
				if (_data.NextPveSpawnTimeList[i].SessionMode == sessionMode && _data.NextPveSpawnTimeList[i].DifficultyMode == difficultyMode)
				{
					next = _data.NextPveSpawnTimeList[i];
					break;
				}
			}
			if (next == null)
			{
				next = new PveSpawnTime {DifficultyMode = difficultyMode, SessionMode = sessionMode, Time = default(DateTime)};
				_data.NextPveSpawnTimeList.Add(next);
			}
			if (time == default(DateTime))
			{
				Log.Info(LogChannels.Core, "Next {0}-{1} spawn time Off", sessionMode, difficultyMode);
			}
			else if (next.Time == default(DateTime))
			{
				Log.Info(LogChannels.Core, "Next {0}-{1} spawn time On: {2}  spawn in {3}", sessionMode, difficultyMode, time, time - CurrentTime);
			}
			else
			{
				var delta = time - next.Time;
				Log.Info(LogChannels.Core, "Next {0}-{1} spawn time Add: {2}  spawn in {3}", sessionMode, difficultyMode, delta, time - CurrentTime);
			}
			next.Time = time;
			Core.Platform.Notifications.UpdateBonusAndRespawnNotifications();
		}

		/// <summary>
		/// True only if every schedule is either off or at least `min` away from now; returns false
		/// as soon as one entry is sooner, and also returns false when the list is empty.
		/// </summary>
		public bool IsTimeToSpawnPve(TimeSpan min)
		{
			var res = false;
			for (var i = 0; i < _data.NextPveSpawnTimeList.Count; i++)
			{
				res = _data.NextPveSpawnTimeList[i].Time == default(DateTime) || _data.NextPveSpawnTimeList[i].Time - CurrentTime >= min;
				if (!res)
				{
					return false;
				}
			}
			return res;
		}

		public IEnumerable<PveSpawnTime> GetNextPveSpawnTimes()
		{
			// Returns the profile's own list, so changes made through the result change the stored
			// schedule.
			return _data.NextPveSpawnTimeList;
		}

		/// <summary>
		/// Picks the schedule with the earliest time that is set, then looks through that session
		/// mode's point states with the same difficulty that are VisibleDeactive. It prefers the
		/// first one with status Next, otherwise the first match, and returns null if nothing
		/// matches.
		/// </summary>
		public MapPointState GetNextPvePoint()
		{
			PveSpawnTime maxPve = null;
			var max = DateTime.MaxValue;
			foreach (var p in _data.NextPveSpawnTimeList)
			{
				if (p.Time != default(DateTime) && p.Time < max)
				{
					maxPve = p;
					max = p.Time;
				}
			}
			MapPointState maxState = null;
			if (maxPve != null)
			{
				foreach (var state in _data.GetPvePointsState(maxPve.SessionMode))
				{
					if (state.DifficultyMode == maxPve.DifficultyMode && state.Visibility == MapPointVisibility.VisibleDeactive)
					{
						if (state.Status == MapPointStatus.Next)
						{
							maxState = state;
							break;
						}
						if (maxState == null)
						{
							maxState = state;
						}
					}
				}
			}
			return maxState;
		}

		public bool NeedShowVideoBooster()
		{
			return ConstantData.VideoRewardConfig.BoosterEnabled(GetSpenderGroup());
		}

		public bool CanResetMapPoint(MapPointState state, bool freeReset = false)
		{
			// Resets need a visible point, level 5 or higher and an RPvE, EPvE or raid state. A
			// free reset additionally needs status CanReset, while a paid one is also allowed when
			// the spender group enables battle rerolls.
			if (state.Visibility == MapPointVisibility.Visible && Level >= 5)
			{
				if (state is RpvePointState || state is EpvePointState || state is RaidPointState)
				{
					if (freeReset)
					{
						return state.Status == MapPointStatus.CanReset;
					}
					return state.Status == MapPointStatus.CanReset || ConstantData.VideoRewardConfig.BattleRerollEnabled(GetSpenderGroup());
				}
			}
			return false;
		}

		public bool ResetMapOnPoint(string pointName)
		{
			var state = GetPointState(pointName);
			if (state.Visibility != MapPointVisibility.Visible)
			{
				Log.Error(LogChannels.Core, "Unable to regenerate invisible point {0}", pointName);
				return false;
			}
			var res = false;
			var mq = state as MinePointState;
			if (mq != null)
			{
			}
			else
			{
				// Only these three PvE kinds are regenerated through `ShowPvePoint`; any other
				// state returns false after logging the failure.
				if (state is EpvePointState || state is RaidPointState || state is RpvePointState)
				{
					ShowPvePoint(state, state.Visibility == MapPointVisibility.Visible ? ShowMapPointType.Reset : ShowMapPointType.Show, PointVisibilityReason.Reset);
					res = true;
				}
			}
			if (!res)
			{
				Log.Error(LogChannels.Core, "Failed to regenerate point {0}", pointName);
			}
			return res;
		}

		/// <summary>
		/// Callbacks raised toward views when profile, map, resource or social data change.
		/// </summary>
		public interface IChangeListener
		{
			void ProfileUpdated();
			void QuestUpdated();
			void TalentUpdated();
			void ProfileReseted();
			void UpdateZoneState(string zoneName, MapZoneState state);
			void UpdatePointState(string pointName, MapPointState state);
			void UpdateBonusPointViews();
			void UpdateResource(ResourceTypes type, int newValue, int oldValue);
			void UpdateExp(int exp, float levelPart);
			void UpdateLevel(int lvl);
			void UpdateUIMessages();
			void UpdatePlayerName(string name);
			void UpdatePlayerPvpRating(double rating);
			void UpdatePlayerMinesState(int mining);
			void UpdateNewCardsCount(int numNewCards);
			void UpdateShop();
			void PlayerInfoUpdated(PlayerInfoUpdate upd);
			void UpdateUnlock(GameBonus bonus);
			void UpdateGMEvents();
			void UpdateBoost(bool active, TimeSpan remaining);
			void UpdateChat(bool active, ChatMessage message);
		}

		#region ICurrencyManager, IMapProgress

		/// <summary>
		/// Clears the point's loot and, on the first run (CompleteCount 0), copies up to four
		/// predefined loot elements for that point. It then fills the remaining slots up to four
		/// from generated loot. Card elements (Amount 0) get their rarity raised by the level
		/// bonus, capped at 6, and snapped to a rarity the card type has.
		/// </summary>
		private void CreateEpvePointLoot(EpvePointState state)
		{
			try
			{
				var rarityBonus = ConstantData.GetTotalLevelBonus(GameBonus.IncreaseEpveLootRarity, Level);
				state.Loot.Clear();
				state.PredefinedLootIndex = -1;
				if (state.CompleteCount == 0)
				{
					var predefinedLoot = SettingsStorage.GetPredefinedLootForMapPoint(state.PointName);
					if (predefinedLoot != null)
					{
						for (var i = 0; i < 4 && i < predefinedLoot.Loot.Length; i++)
						{
							var le = predefinedLoot.GetLootElement(i);
							if (le.Amount == 0)
							{
								le.Rarity = SettingsStorage.GetCardType(le.Id).GetNearRarity(Mathf.Min(le.Rarity + rarityBonus, 6));
							}
							state.Loot.Add(le);
						}
						state.PredefinedLootIndex = predefinedLoot.PredefinedLootIndex;
					}
				}
				if (state.Loot.Count <= 4)
				{
					var generatedLoot = ConstantData.GenerateEpveLoot(state, this.LootSystem, Level, rarityBonus, _random);
					// Starts at the current loot count, so generated entries at indices already
					// filled by predefined loot are skipped rather than appended.
					for (var i = state.Loot.Count; i < 4 && i < generatedLoot.Length; i++)
					{
						var le = generatedLoot[i];
						state.Loot.Add(le);
						if (le.Amount == 0)
						{
							// Here the base rarity is the slot index. Example: slot 3 with a
							// rarity bonus of 2 asks for rarity min(5, 6) = 5.
							le.Rarity = SettingsStorage.GetCardType(le.Id).GetNearRarity(Mathf.Min(i + rarityBonus, 6));
						}
					}
				}
			}
			catch (LootException)
			{
				// Logs level and experience, dumps debug info, then rethrows so callers still see
				// the failure.
				Log.Error(LogChannels.Core, "Caught loot exception. level = {0} exp = {1}", Level, Resources.Exp);
				DumpDebugInfo();
				throw;
			}
		}

		public bool HasFriends
		{
			// `&&` binds tighter than `||`, so a null FriendsInfo still falls through to checking
			// for friend cards.
			get { return _data.FriendsInfo != null && _data.FriendsInfo.Count > 0 || Collection.HasFriendCards(); }
		}

		public MapPointState[] FriendHelpPointStates
		{
			get
			{
				// Built lazily from PvE point states that carry a help id; methods that change a
				// help id set this field to null so the next read rebuilds it.
				if (_friendHelpPointStates == null)
				{
					var states = new List<MapPointState>();
					foreach (var state in _data.GetPvePointsState())
					{
						if (!string.IsNullOrEmpty(state.FriendHelpId))
						{
							states.Add(state);
						}
					}
					_friendHelpPointStates = states.ToArray();
				}
				return _friendHelpPointStates;
			}
		}

		public DateTime NextFriendHelpTime
		{
			get { return _data.NextFriendHelpTime; }
		}

		/// <summary>
		/// Uses the first existing friend PvE state as a template for name, visibility and cached
		/// info. It then clears the dictionary and stores a clone of `state` under that identity as
		/// the single entry, tagged with `helpId`. At least one entry must exist beforehand, since
		/// a null template throws on `template.PointName`.
		/// </summary>
		public MapPointState PrepareFriendMapPointState(MapPointState state, string helpId)
		{
			var template = _data.FriendPvesState.Values.FirstOrDefault();
			_data.FriendPvesState.Clear();
			var friendState = Spark.CloneObject(state.GetType(), state) as MapPointState;
			friendState.PointName = template.PointName;
			friendState.Visibility = template.Visibility;
			friendState.CachedInfo = template.CachedInfo;
			friendState.FriendHelpId = helpId;
			_data.FriendPvesState.Add(friendState.PointName, friendState);
			SendUpdatePointState(friendState);
			return friendState;
		}

		public byte[] GenerateFriendHelpData(MapPointState state)
		{
			var cards = Collection.GetCardsForFriendHelp();
			// Packs the point state with the cards offered for friend help and the collection's
			// deck size limits, serialized without compression.
			var container = new FriendHelpContainer(state, cards, Collection.TowerDeckSize, Collection.MagicDeckSize, Collection.MaxOtherCardCount);
			return Spark.SerializeNoCompression(container);
		}

		/// <summary>
		/// Returns null both for null input and for data that fails to deserialize; the failure is
		/// only logged.
		/// </summary>
		public FriendHelpContainer LoadFriendHelpData(byte[] binaryData)
		{
			try
			{
				if (binaryData != null)
				{
					var container = Spark.Deserialize<FriendHelpContainer>(binaryData);
					Log.Info(LogChannels.Core, "Loaded friend help data: {0}", container);
					return container;
				}
			}
			catch (Exception e)
			{
				Log.Error(LogChannels.Core, "Load friend help data exception: {0}", e);
			}
			return null;
		}

		/// <summary>
		/// Tells the server to cancel each current request, clears the help id and finish time, and
		/// optionally pushes a point update. It then drops the cache so it is rebuilt without these
		/// points.
		/// </summary>
		public void CancelCurrentFriendHelps(bool sendUpdate)
		{
			var states = FriendHelpPointStates;
			foreach (var state in states)
			{
				if (!string.IsNullOrEmpty(state.FriendHelpId))
				{
					PushMessageToServer(new ClientNotificationMessage {Notification = ClientNotification.CancelFriendHelp, StringValue = state.FriendHelpId});
					state.FriendHelpId = null;
					state.FriendHelpFinishTime = default(DateTime);
					if (sendUpdate)
					{
						SendUpdatePointState(state);
					}
				}
			}
			_friendHelpPointStates = null;
		}

		/// <summary>
		/// Notifies the server even when no local point carries this id; matching points are
		/// cleared locally.
		/// </summary>
		public void CancelFriendHelp(string helpId)
		{
			if (!string.IsNullOrEmpty(helpId))
			{
				PushMessageToServer(new ClientNotificationMessage {Notification = ClientNotification.CancelFriendHelp, StringValue = helpId});
				foreach (var state in FriendHelpPointStates)
				{
					if (state.FriendHelpId == helpId)
					{
						state.FriendHelpId = null;
						state.FriendHelpFinishTime = default(DateTime);
					}
				}
				_friendHelpPointStates = null;
			}
		}

		/// <summary>
		/// Only notifies the server; local point state is left as it is.
		/// </summary>
		public void FinishFriendHelp(string helpId)
		{
			if (!string.IsNullOrEmpty(helpId))
			{
				PushMessageToServer(new ClientNotificationMessage {Notification = ClientNotification.FinishFriendHelp, StringValue = helpId});
			}
		}

		public void SetFriendHelp(MapPointState state, string helpId)
		{
			if (!string.IsNullOrEmpty(helpId))
			{
				state.FriendHelpId = helpId;
				// Two cooldowns start here: one on this point's help state and one on the
				// profile-wide timer gating the next request.
				state.FriendHelpFinishTime = CurrentTime + ConstantData.FriendHelpStateCooldown;
				_data.NextFriendHelpTime = CurrentTime + ConstantData.AskFriendHelpCooldown;
				SendUpdatePointState(state);
				_friendHelpPointStates = null;
				SaveLocalDeferred();
				_statisticProvider.HelpRequestedEvent(state);
			}
		}

		/// <summary>
		/// Allowed at level 5 or higher for EPvE, raid and RPvE points when the point permits it
		/// and the profile-wide cooldown has strictly passed. `change` is set when some point
		/// already carries a help id, so the caller knows an existing request is active.
		/// </summary>
		public bool CanAskFriendHelp(MapPointState state, out bool change)
		{
			change = false;
			if (state != null && Level >= 5)
			{
				if (state is EpvePointState || state is RaidPointState || state is RpvePointState)
				{
					if (state.CanFriendHelp(CurrentTime) && _data.NextFriendHelpTime < CurrentTime)
					{
						if (FriendHelpPointStates.Length > 0)
						{
							change = true;
						}
						return true;
					}
				}
			}
			return false;
		}

		private class SocialIdStatus
		{
			public string Id;
			public bool WasSent;
		}

		public ICardInstance[] GenerateLoot(PremiumShopItem item, CurrencyAction sourceAction)
		{
			// Checked before the offer and sale branches, so an empty LootId rejects those items
			// too, even though they roll from their own settings.
			if (string.IsNullOrEmpty(item.LootId))
			{
				Log.Error(LogChannels.Core, "Cannot apply loot, lootId is empty or null. Item id {0}", item.ProductId);
				return null;
			}
			// Offer settings take precedence over sale settings; a flagged item without its
			// setting yields null instead of falling back to `LootId`.
			if (item.IsOffer)
			{
				return item.OfferSetting != null ? GenerateRandomLoot(item.OfferSetting, sourceAction) : null;
			}
			if (item.ForSale)
			{
				return item.SaleSetting != null ? GenerateRandomLoot(item.SaleSetting, sourceAction) : null;
			}
			var cards = LootSystem.GenerateCards(item.LootId, item.CardNum, sourceAction);
			return cards.Select(c => c.CardInstance).ToArray();
		}

		private ICardInstance CreateRandomCard(string lootId, CurrencyAction sourceAction)
		{
			// Asks the loot system for one card and takes the first result.
			var card = LootSystem.GenerateCards(lootId, 1, sourceAction)[0].CardInstance;
			return card;
		}

		private ICardInstance[] CreateRandomBooster(string[] lootIds, CurrencyAction sourceAction)
		{
			var cards = new ICardInstance[lootIds.Length];
			for (var i = 0; i < lootIds.Length; i++)
			{
				cards[i] = CreateRandomCard(lootIds[i], sourceAction);
			}
			return cards;
		}

		/// <summary>
		/// RANDOM_CARD rolls from the first loot id of the first row. BOOSTER uses a one-card
		/// booster when the setting has its own LootId. With a registry key it cycles through Loot
		/// rows in order, otherwise it picks a row at random. Any other loot type throws.
		/// </summary>
		public ICardInstance[] GenerateRandomLoot(ShopItemSetting shopItemSetting, CurrencyAction sourceAction, bool preview = false)
		{
			if (shopItemSetting.LootType == LootType.RANDOM_CARD)
			{
				return new[] {CreateRandomCard(shopItemSetting.Loot[0][0], sourceAction)};
			}
			else if (shopItemSetting.LootType == LootType.BOOSTER)
			{
				if (!string.IsNullOrEmpty(shopItemSetting.LootId))
				{
					return CreateRandomBooster(new string[] {shopItemSetting.LootId}, sourceAction);
				}
				string[] lootIds;
				if (shopItemSetting.RegistryKey != ProfileRegistryKeys.None)
				{
					int index;
					// A missing or out-of-range stored index restarts at row 0. Example: with 3
					// rows, calls use rows 0, 1, 2, then the stored 3 wraps back to 0.
					if (!Registry.GetNumberValue(shopItemSetting.RegistryKey, out index)) index = 0;
					if (index >= shopItemSetting.Loot.Length) index = 0;
					// Preview reads the same row without advancing the stored index, so a later
					// real purchase yields the previewed row.
					if (!preview)
					{
						Registry.SetNumberValue(shopItemSetting.RegistryKey, index + 1);
					}
					lootIds = shopItemSetting.Loot[index];
				}
				else
				{
					// The integer overload of `Range` excludes its upper bound, so every row index
					// is reachable and none is out of range.
					lootIds = shopItemSetting.Loot[UnityEngine.Random.Range(0, shopItemSetting.Loot.Length)];
				}
				return CreateRandomBooster(lootIds, sourceAction);
			}
			throw new Exception("Invalid lootType in GenerateRandomLootByType");
		}

		#endregion

		public enum LocalSaveMode
		{
			Regular,
			NoLocalSaves
		}

		/// <summary>
		/// Envelope for a locally stored profile: format version, payload bytes, encryption flag,
		/// hash and storage tag, each tagged with a Spark member number.
		/// </summary>
		private class LocalProfile
		{
			[Spark.Member(1)]
			public int Version;

			[Spark.Member(2)]
			public byte[] Bytes;

			[Spark.Member(3)]
			public bool IsEncrypted;

			[Spark.Member(4)]
			public byte[] Hash;

			[Spark.Member(5)]
			public int StorageTag;
		}

		public void OnReturnedToMap(SessionProgress progress)
		{
			var state = GetPointState(progress.PointName);
			// Friend help is finished only on friend PvE points, and only after a win or a nonzero
			// challenge number with a help id present. A profile commit is then requested.
			if (state != null && state.CachedInfo.Type == MapPointType.FriendPve)
			{
				if (progress.ChallengeNumber > 0 || progress.Result == SessionResult.Win)
				{
					if (!string.IsNullOrEmpty(progress.FriendHelpId))
					{
						FinishFriendHelp(progress.FriendHelpId);
						Core.Client.RequestProfileCommit(10);
					}
				}
			}
			// Runs for every return to the map, whatever the point type or result.
			_data.PveRating = ConstantData.CalcPveRating((int)Level, _data.PveRating, progress);
			Collection.ApplyPurchasedCards();
			SaveLocalDeferred();
		}

		public void RollSessionReward(SessionEndReport report)
		{
			var set = Core.Settings.sessionLootSettings;
			var probabilities = set.GetProbabilities(report.Mode, report.DifficultyMode);
			var sr = report.SessionRewards;
			sr.Boosted = this.BoostManager.IsBoostActive();
			// The previous result index is passed back in together with a fresh random double from
			// the profile's generator.
			sr.ResultIndex = RandomDomain.RandomSessionLoot(probabilities, sr.ResultIndex, _random.NextDouble());
		}

		/// <summary>
		/// Normal and Direct are aliases with the same value as Regular, so all three compare
		/// equal.
		/// </summary>
		public enum SessionRewardMode
		{
			Regular,
			ToMailbox,
			Normal = Regular,
			Direct = Regular
		}

		public enum MineCaptureMode
		{
			Rob,
			RobAndCapture
		}

		/// <summary>
		/// Defaults give an unnamed opponent a fixed display name and no boss card.
		/// </summary>
		private class FakePvpOpponentParams
		{
			public int Level;
			public double Rating;
			public int Difficulty;
			public string Name = "Fake opponent";
			public string BossCardId = string.Empty;
		}
	}
}
