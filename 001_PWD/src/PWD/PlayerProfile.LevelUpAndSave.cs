/*
 * Tracks the player's level, grants the rewards for each level gained, and saves or loads the
 * profile locally, encrypted, in PlayerPrefs. Experience changes only record the level the
 * experience supports in ActualLevel. The committed Level moves when GiveLevelUpBonuses is called,
 * which grants the rewards for each level skipped, unlocks zones, notifies managers and asks for a
 * save. Saves are usually deferred: mutating methods set a pending flag, and PerformDefferedSave
 * turns it into one serialized write. LoadLocal reverses the save format and then rebuilds
 * transient state and helper objects through FillTransientData. The file also gathers analytics
 * dictionaries and enumerates map points across several state containers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using NivalCrypt;
using UnityEngine;
using BELVANEX;

namespace PWD
{

	public partial class PlayerProfile : IPlayerProfileRandom, IPlayerProfileCommon, IPlayerProfileStatistic
	{
		/// <summary>
		/// Wraps the point's statistic context under the key "battle". When pointState is null it
		/// returns the default pair, whose key is null and whose value is null, so callers must
		/// check the key before using it.
		/// </summary>
		public KeyValuePair<string, object> MapPointStatistic(MapPointState pointState, int challengeNumber = 0, DifficultyMode diffMode = DifficultyMode.None)
		{
			if (pointState != null)
			{
				return new KeyValuePair<string, object>("battle", pointState.GetStatisticContext(CurrentTime, challengeNumber, diffMode));
			}
			return default(KeyValuePair<string, object>);
		}

		/// <summary>
		/// Builds a new dictionary on every call, so callers may add to it freely. DefaultStatistic
		/// relies on this and extends the result.
		/// </summary>
		public Dictionary<string, object> RevenueStatistic()
		{
			return new Dictionary<string, object> {
				{
					"firstLogin",
					_data.FirstLoginUnixTimestamp
				},
				{
					"lastLogin",
					_data.LastLoginUnixTimestamp
				},
				{
					"firstPayment",
					_data.FirstPaymentUnixTimestamp
				},
				{
					"lastPayment",
					_data.LastPaymentUnixTimestamp
				},
				{
					"totalRevenue",
					_data.TotalRevenue
				},
				{
					"device",
					SystemInfo.deviceModel
				}
			};
		}

		/// <summary>
		/// Starts from the revenue fields and adds progress and environment keys. None of these
		/// keys overlap those from RevenueStatistic, which matters because Dictionary.Add throws on
		/// a duplicate key.
		/// </summary>
		public Dictionary<string, object> DefaultStatistic()
		{
			Dictionary<string, object> dictionary = this.RevenueStatistic();
			dictionary.Add("xp", Resources.Exp);
			dictionary.Add("rating", ConstantData.RoundPvpRating(this.PVPRating));
			dictionary.Add("mines", this.CountWorkingMines());
			dictionary.Add("primeTotal", Resources.GetSimpleResourceStatistic(ResourceTypes.Prime, 750));
			dictionary.Add("keysTotal", Resources.GetSimpleResourceStatistic(ResourceTypes.Keys, 9));
			dictionary.Add("premiumTotal", Resources.GetSimpleResourceStatistic(ResourceTypes.Premium, 20));
			dictionary.Add("os", SystemInfo.operatingSystem);
			dictionary.Add("version", BuildInfo.Instance.Version);
			return dictionary;
		}

		/// <summary>
		/// Adds user properties with snake_case keys to the caller's dictionary. Dictionary.Add
		/// throws if the caller's dictionary already holds any of these keys, so it must come in
		/// without them. The visible-point helpers at the end append further keys under the given
		/// prefixes.
		/// </summary>
		public void FillUserProperties(Dictionary<string, object> properties)
		{
			if (properties == null)
			{
				properties = new Dictionary<string, object>();
			}
			properties.Add("level", this.Level);
			properties.Add("xp", Resources.Exp);
			properties.Add("rating", ConstantData.RoundPvpRating(this.PVPRating));
			properties.Add("mines", this.CountWorkingMines());
			properties.Add("prime_total", Resources.GetSimpleResourceStatistic(ResourceTypes.Prime, 750));
			properties.Add("keys_total", Resources.GetSimpleResourceStatistic(ResourceTypes.Keys, 9));
			properties.Add("premium_total", Resources.GetSimpleResourceStatistic(ResourceTypes.Premium, 20));
			properties.Add("first_login", _data.FirstLoginUnixTimestamp);
			properties.Add("first_payment", _data.FirstPaymentUnixTimestamp);
			properties.Add("total_revenue", _data.TotalRevenue);
			// The spender group is computed from the maximum spending amount and from the average
			// spending amount at the profile's current time, and each is stored as a string.
			properties.Add("payer_rank_max", SharedTypes.OfferConfigEx.GetSpenderGroup(ConstantData.OfferConfig, this.GetMaxSpendingAmount(this.CurrentTime)).ToString());
			properties.Add("payer_rank_avg", SharedTypes.OfferConfigEx.GetSpenderGroup(ConstantData.OfferConfig, this.GetAverageSpendingAmount(this.CurrentTime)).ToString());
			properties.Add("version", BuildInfo.Instance.Version);
			// Stored as 1 or 0 rather than a bool.
			properties.Add("subscription", BoostManagerExt.IsBoostActive(this.BoostManager) ? 1 : 0);
			this.FillVisibleMinesStatistic(properties, "point_mine", "point_pvp");
			this.FillVisiblePointsStatistic<RaidPointState>(properties, "point_raid", _data.RaidsState);
			this.FillVisiblePointsStatistic<RpvePointState>(properties, "point_rpve", _data.RpvesState);
			this.FillVisiblePointsStatistic<EpvePointState>(properties, "point_epve", _data.EpvesState);
			this.FillVisiblePointsStatistic<BonusPointState>(properties, "point_bonus", _data.BonusesState);
		}

		/// <summary>
		/// Returns the committed level, which can lag behind _data.ActualLevel until
		/// GiveLevelUpBonuses runs.
		/// </summary>
		public int Level
		{
			get
			{
				return (int)this._data.Level;
			}
		}

		public int PveRating
		{
			get
			{
				return (int)this._data.PveRating;
			}
		}

		public List<PremiumShopTransaction> PremiumShopTransactions
		{
			get
			{
				return this._data.PremiumShopTransactions;
			}
		}

		/// <summary>
		/// The indexer write, unlike Add, lets a bonus be unlocked again without throwing. The save
		/// is deferred, and the listener is told only if one is attached.
		/// </summary>
		public void UnlockGameBonus(GameBonus bonus)
		{
			this._data.UnlockedBonuses[bonus] = 0;
			this.SaveLocalDeferred();
			if (this.ChangeListener != null)
			{
				this.ChangeListener.UpdateUnlock(bonus);
			}
		}

		/// <summary>
		/// Grants the rewards for one level. The caller calls it once for each level gained, so the
		/// fixed premium bonus at the top is paid once for every level crossed. For example, going
		/// from level 3 to level 5 pays it twice. Each configured bonus for that level is then
		/// logged and applied by its type.
		/// </summary>
		private void GiveLevelUpBonuses(int level, ICardInstance randScientistForActualLevel)
		{
      Resources.UpdateResource(ResourceTypes.Premium, ConstantData.LevelUpPremiumBonus, CurrencyAction.LevelUp, EssenceTypes.Air, 0);
			// The bonuses are copied to an array before the loop, so the loop walks a fixed
			// snapshot.
			foreach (ConstantData.LevelUpBonus bonus in ConstantData.GetLevelUpBonuses(level).ToArray<ConstantData.LevelUpBonus>())
			{
				Log.Info(LogChannels.Profile, "Level up {0} bonus = {1} amount = {2} resource = {3}", new object[]
				{
					level,
					bonus.Bonus,
					bonus.Amount,
					(bonus.Bonus != GameBonus.IncreaseResource) ? "n/a" : bonus.PlayerResource.ToString()
				});
				switch (bonus.Bonus)
				{
				case GameBonus.IncreaseResource:
					// Only the IncreaseResource case logs PlayerResource. For other types the log
					// shows "n/a".
					Resources.UpdateResource(bonus.PlayerResource, CurrencyAction.LevelUp);
					break;
				case GameBonus.IncreaseMagicDeck:
					// These deck updates receive the level being granted, not the final level, so
					// a multi-level jump applies each size step in turn.
					Collection.UpdateMagicDeckSize(level);
          SaveLocalDeferred();
					break;
				case GameBonus.IncreaseTowerDeck:
					Collection.UpdateTowerDeckSize(level);
          SaveLocalDeferred();
					break;
        case GameBonus.IncreaseSessionEntryHp:
          Talents.IncreaseSessionEntryHp(bonus.Amount);
					break;
				case GameBonus.IncreaseMaxRuneCardCount:
					Collection.UpdateMaxRuneCardCount();
					break;
				case GameBonus.IncreaseMaxOtherCardCount:
					Collection.UpdateMaxOtherCardCount();
					break;
				case GameBonus.IncreaseMaxQuestCount:
          TaskManager.IncreaseMaxQuestCount(bonus.Amount);
					break;
				case GameBonus.SetMaxJobQuality:
          TaskManager.UpdateMaxJobQuality();
					break;
        case GameBonus.SetUnlockedTalentSlotsCount:
          Talents.SetUnlockedSlotCount(bonus.Amount);
					break;
        case GameBonus.IncreaseSessionCurrency:
          break;
				case GameBonus.IncreaseRpveLootSlotsCount:
					// Only points in the VisibleDeactive state get their loot regenerated with the
					// new level. Points in other visibility states keep the loot they have.
					foreach (RpvePointState point in this._data.RpvesState.Points)
					{
						if (point.Visibility == MapPointVisibility.VisibleDeactive)
						{
							this.UpdateRpvePointLoot(point, level, false);
						}
					}
					break;
				case GameBonus.IncreaseRpveLootQuality:
					// Same loop as the case above, but the final true argument selects the quality
					// upgrade instead of the slot-count change.
					foreach (RpvePointState point2 in this._data.RpvesState.Points)
					{
						if (point2.Visibility == MapPointVisibility.VisibleDeactive)
						{
							this.UpdateRpvePointLoot(point2, level, true);
						}
					}
					break;
				case GameBonus.IncreaseEpveLootRarity:
					foreach (EpvePointState point3 in this._data.EpvesState.Points)
					{
						if (point3.Visibility == MapPointVisibility.VisibleDeactive)
						{
							this.UpgradeRarityEpvePointLoot(point3, level);
						}
					}
					break;
				case GameBonus.IncreaseRandomShopSlotCount:
					// Reaches the random shop through the global Core profile rather than this
					// instance's RandomShop property.
					Core.PlayerProfile.RandomShop.UpdateRandomShopSlotCount();
					break;
				case GameBonus.Card:
				case GameBonus.CardShards:
				{
					ICardInstance itemInstance = CardInstanceHelper.InstantiateCardFromLevelUpBonus(bonus);
					Collection.AddCard(itemInstance);
					break;
				}
				case GameBonus.RandomLoot:
				{
					// A card pre-generated by the caller is used when one was passed. The caller
					// passes one only for the final level. Otherwise a single card is generated
					// from the bonus's loot table and the first result is taken.
					ICardInstance cardInstance = randScientistForActualLevel ?? LootSystem.GenerateCards(bonus.RandomLootName, 1, CurrencyAction.LevelUp, null)[0].CardInstance;
					// Only RegularCardInstance results are added to the collection. A card of any
					// other type is logged as an error and dropped.
					if (!(cardInstance is RegularCardInstance))
					{
						Log.Error(LogChannels.Profile, "Generated card of type {0} from level up bonus {1} is pof invalid type", new object[]
						{
							cardInstance.CardType.Id,
							level
						});
					}
					else
					{
            Collection.AddCard(cardInstance);
					}
					break;
				}
				case GameBonus.RequiredChestLoot:
					// Queues the loot table name on the profile data. This is a list append, so
					// the same name can be queued more than once.
					_data.RequiredChestLoot.Add(bonus.RandomLootName);
					SaveLocalDeferred();
					break;
        // Works like the generic unlock cases below, but also refreshes the collection's new-cards
        // count after the unlock.
        case GameBonus.UnlockCollection:
          this._data.UnlockedBonuses[bonus.Bonus] = 0;
          this.SaveLocalDeferred();
          if (this.ChangeListener != null)
          {
            this.ChangeListener.UpdateUnlock(bonus.Bonus);
          }
          Collection.SendUpdateNewCardsCount();
          break;
        case GameBonus.UnlockRunes:
        case GameBonus.UnlockHardMode:
        case GameBonus.UnlockFriendCards:
        case GameBonus.UnlockFuse:
        case GameBonus.UnlockQuests:
        case GameBonus.UnlockShop:
        case GameBonus.UnlockMail:
        case GameBonus.UnlockCardSelling:
        case GameBonus.UnlockShip:
        case GameBonus.UnlockLeagues:
          this._data.UnlockedBonuses[bonus.Bonus] = 0;
          this.SaveLocalDeferred();
          if (this.ChangeListener != null)
          {
            this.ChangeListener.UpdateUnlock(bonus.Bonus);
          }
          break;
        // Besides unlocking, this adds three essence types to the job pool. UnlockNewEssenceForJob
        // below adds the other three.
        case GameBonus.UnlockEvolve:
          this._data.UnlockedBonuses[bonus.Bonus] = 0;
          this.TaskManager.AddNewJobEssenceTypes(new[]
          {
            EssenceTypes.Wood,
            EssenceTypes.Air,
            EssenceTypes.Poison
          });
          this.SaveLocalDeferred();
          if (this.ChangeListener != null)
          {
            this.ChangeListener.UpdateUnlock(bonus.Bonus);
          }
          break;
        case GameBonus.UnlockNewEssenceForJob:
          this._data.UnlockedBonuses[bonus.Bonus] = 0;
          this.TaskManager.AddNewJobEssenceTypes(new[]
          {
            EssenceTypes.Stone,
            EssenceTypes.Fire,
            EssenceTypes.Water
          });
          this.SaveLocalDeferred();
          if (this.ChangeListener != null)
          {
            this.ChangeListener.UpdateUnlock(bonus.Bonus);
          }
          break;
        case GameBonus.IncreaseMaxHardsNumber:
          break;
				// Bonus types with no case here are logged as warnings and skipped, without
				// stopping the remaining bonuses.
				default:
					Log.Warning(LogChannels.Profile, "{0} bonus is not yet implemented", new object[]
					{
						bonus.Bonus
					});
					break;
				}
			}
		}

		/// <summary>
		/// Updates only ActualLevel from the new experience. The committed Level, and the rewards
		/// that come with it, wait for GiveLevelUpBonuses.
		/// </summary>
		private void OnExpChanged(int oldValue, int newValue, CurrencyAction action)
		{
			this.Content.SetNewExp(newValue);
			int levelByExp = ConstantData.GetLevelByExp(newValue);
			this._data.ActualLevel = levelByExp;
			this.UpdateExpToUi();
		}

		/// <summary>
		/// While a level-up is pending (Level differs from ActualLevel), the UI is shown one point
		/// short of the next threshold with the fill fixed at 0.99. This keeps the bar full-looking
		/// but not rolled over until the level-up is committed.
		/// </summary>
		private void UpdateExpToUi()
		{
			if (this.ChangeListener != null)
			{
				if (this._data.Level == this._data.ActualLevel)
				{
					this.ChangeListener.UpdateExp(this.Resources.Exp, this.Resources.CalculateExpPart());
				}
				else
				{
					this.ChangeListener.UpdateExp(ConstantData.GetExpByLevel(this._data.Level) - 1, 0.99f);
				}
			}
		}

		/// <summary>
		/// Generates, ahead of time, the RandomLoot card for the current ActualLevel, so it can be
		/// shown before being passed to GiveLevelUpBonuses. It returns null when that level has no
		/// RandomLoot bonus, and then the bonus loop generates its own card.
		/// </summary>
		public ICardInstance GenerateRandomCardForLevelUp()
		{
			ConstantData.LevelUpBonus levelUpBonus = ConstantData.GetLevelUpBonuses(this._data.ActualLevel).FirstOrDefault((ConstantData.LevelUpBonus b) => b.Bonus == GameBonus.RandomLoot);
			if (levelUpBonus == null)
			{
				return null;
			}
			return this.LootSystem.GenerateCards(levelUpBonus.RandomLootName, 1, CurrencyAction.LevelUp, null)[0].CardInstance;
		}

		/// <summary>
		/// Commits ActualLevel into Level. WasLevelUp is cleared every time, even when nothing
		/// changes. When the level rose, each level in between gets its rewards in ascending order.
		/// For example, Level 3 and ActualLevel 5 grant level 4 and then level 5, and the supplied
		/// card is used only for level 5. If the level fell, no rewards are given, but the rest of
		/// the update below still runs.
		/// </summary>
		public void GiveLevelUpBonuses(ICardInstance randomCardForActualLevel = null)
		{
			int actualLevel = this._data.ActualLevel;
			this._data.WasLevelUp = false;
			if (this._data.Level != actualLevel)
			{
				int level = this._data.Level;
				// Level is set before the per-level grants, so code called during those grants
				// already sees the new level.
				this._data.Level = actualLevel;
				if (actualLevel > level)
				{
					this._statisticProvider.LevelUpEvent(this.Level);
					for (int i = level + 1; i <= actualLevel; i++)
					{
						ICardInstance randScientistForActualLevel = (i == actualLevel) ? randomCardForActualLevel : null;
						this.GiveLevelUpBonuses(i, randScientistForActualLevel);
					}
					this.PushMessageToServer(new ClientNotificationMessage
					{
						Notification = ClientNotification.LevelUp,
						Value = actualLevel
					});
				}
				// Both flags are true only when this change crosses from below 5 to 5 or above.
				bool reachedPveSpawnLevel = level < 5 && actualLevel >= 5;
				bool reachedBonusLevel = level < 5 && actualLevel >= 5;
				this._contextOfferManager.LevelUp();
				if (this.ChangeListener != null)
				{
					this.UpdateExpToUi();
					this.ChangeListener.UpdateLevel(actualLevel);
				}
				this._taskManager.LevelUp(actualLevel);
				this.SetTutorialTrigger(TutorialHelperTriggers.LevelUp, new float?(actualLevel));
				this.UnlockZones();
				if (reachedPveSpawnLevel)
				{
					this.UpdateAllNextPveSpawn(true);
				}
				if (reachedBonusLevel)
				{
					this._bonusManager.UpdateNextBonusTime();
				}
				// Ends with a deferred local save and a commit of queued async requests, so all
				// the changes above are persisted together.
				this.SaveLocalDeferred();
				this._asyncRequestService.Commit();
				this.GMEventManager.InvalidateCache();
			}
		}

		/// <summary>
		/// Moves zones from Locked to ForSale once the committed level reaches their unlock level.
		/// Zones missing from ZonesState are skipped rather than added.
		/// </summary>
		private void UnlockZones()
		{
			foreach (MapZoneInfo zoneInfo in this._worldMapInfo.Zones)
			{
				if (this._data.ZonesState.ContainsKey(zoneInfo.Name))
				{
					MapZoneState state = this._data.ZonesState[zoneInfo.Name];
					if (state == MapZoneState.Locked && zoneInfo.UnlockLevel <= this._data.Level)
					{
						this._data.ZonesState[zoneInfo.Name] = MapZoneState.ForSale;
						if (this.ChangeListener != null)
						{
							this.ChangeListener.UpdateZoneState(zoneInfo.Name, MapZoneState.ForSale);
						}
					}
				}
			}
			// Resets the cached for-sale count after zone states may have changed.
			this._forSaleZonesCount = -1;
		}

		/// <summary>
		/// Adds an entry to the unlock table or updates one in place. It throws when the card id is
		/// unknown or the weight is below the minimum. It returns true when a new entry was
		/// appended and false when an entry with the same id already existed. In that case only the
		/// existing entry's Weight is overwritten, and the passed object is not stored.
		/// </summary>
		private bool DoAddToUnlockTable(List<UnlockElement> table, UnlockElement element)
		{
			CardType cardType = SettingsStorage.GetCardType(element.Id);
			if (cardType == null)
			{
				throw new Exception("Attempt to add invalid card id to loot " + element.Id);
			}
			if (element.Weight < 0.00024414062f)
			{
				throw new Exception("Loot table item weight is too small");
			}
			UnlockElement unlockElement = table.Find((UnlockElement e) => e.Id == element.Id);
			bool result;
			if (unlockElement == null)
			{
				Log.Info(LogChannels.Profile, "Added unlock {0} Weight={1}", new object[]
				{
					element.Id,
					element.Weight
				});
				table.Add(element);
				result = true;
			}
			else
			{
				Log.Info(LogChannels.Profile, "Updated unlock {0} with weight {1} ", new object[]
				{
					element.Id,
					element.Weight
				});
				unlockElement.Weight = element.Weight;
				result = false;
			}
			return result;
		}

    /// <summary>
    /// Builds a fixed 16-byte key from a string's UTF-8 bytes. Longer input is cut to its first 16
    /// bytes, and shorter input is padded with zero bytes. For example, "abc" gives 3 bytes
    /// followed by 13 zeros.
    /// </summary>
    private byte[] StringTo16Bytes(string str)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(str);
      byte[] result = new byte[16];
      Array.Copy(bytes, result, Math.Min(16, bytes.Length));
      return result;
    }

    /// <summary>
    /// Formats each byte as two uppercase hex digits separated by spaces. For example, {0x0A, 0xFF}
    /// becomes "0A FF".
    /// </summary>
    private static string BytesToHex(byte[] b)
    {
      return string.Join(" ", (from v in b select v.ToString("X2")).ToArray<string>());
    }

    /// <summary>
    /// Writes the profile only in Regular mode. In every mode it clears the pending flag, so a
    /// deferred save is treated as handled even when nothing is written.
    /// </summary>
    private void DoSaveLocal(byte[] rawBytes)
    {
      if (_localSaveMode == PlayerProfile.LocalSaveMode.Regular)
      {
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        LocalProfile localProfile = new LocalProfile();
        localProfile.Version = PlayerProfileData.PROFILE_DATA_MAJOR_VERSION;
        List<long> timestamps = new List<long>();
        timestamps.Add(stopwatch.ElapsedMilliseconds);
        // StorageTag 2 tells LoadLocal to decrypt with the New mode and the device id key,
        // matching the Encrypt call below.
        localProfile.IsEncrypted = true;
        localProfile.StorageTag = 2;
        // The hash is taken over the unencrypted bytes. LoadLocal compares it with a hash of the
        // decrypted bytes.
        localProfile.Hash = Encryption.ComputeMD5(rawBytes);
        timestamps.Add(stopwatch.ElapsedMilliseconds);
        // The key is the device id reduced to 16 bytes, so a save is readable only with the same
        // device id.
        localProfile.Bytes = Encryption.Encrypt(rawBytes, this.StringTo16Bytes(this._deviceId), Encryption.Mode.New);
        timestamps.Add(stopwatch.ElapsedMilliseconds);
        byte[] serializedBytes = Spark.SerializeNoCompression(localProfile);
        timestamps.Add(stopwatch.ElapsedMilliseconds);
        // The serialized wrapper is Base64-encoded because PlayerPrefs stores it as a string under
        // "player_data", the same key that LoadLocal and RemoveLocal use.
        string encoded = Convert.ToBase64String(serializedBytes);
        timestamps.Add(stopwatch.ElapsedMilliseconds);
        PlayerPrefs.SetString("player_data", encoded);
        timestamps.Add(stopwatch.ElapsedMilliseconds);
        // The timestamps list records the stopwatch's elapsed milliseconds after each stage. The
        // second log line prints them as a space-separated series.
        Log.Info(LogChannels.Profile, "Profile save: size={0} bytes, pref sisze={1} chars, time={2} ms", new object[]
        {
          rawBytes.Length,
          encoded.Length,
          stopwatch.ElapsedMilliseconds
        });
        Log.Info(LogChannels.Profile, "Timestamps: {0}", new object[]
        {
          string.Join(" ", (from t in timestamps
          select t.ToString()).ToArray<string>())
        });
      }
      this._pendingLocalSave = false;
    }

		/// <summary>
		/// Saves immediately, serializing the current profile state at the moment of the call.
		/// </summary>
		public void SaveLocal()
		{
			byte[] rawBytes = this.Serialize();
			this.DoSaveLocal(rawBytes);
		}

		/// <summary>
		/// Only marks the profile dirty. Many calls in one frame collapse into the single save done
		/// by PerformDefferedSave.
		/// </summary>
		public void SaveLocalDeferred()
		{
			this._pendingLocalSave = true;
		}

		public void Update(float deltaTime)
		{
			_boostManager.Update(deltaTime);
			_gmEventManager.Update(deltaTime);
		}

		/// <summary>
		/// Runs the real save only when something requested one since the last save. DoSaveLocal
		/// then clears the flag.
		/// </summary>
		public void PerformDefferedSave()
		{
			if (this._pendingLocalSave)
			{
				this.SaveLocal();
			}
		}

		public void RemoveLocal()
		{
			Log.Warning(LogChannels.Profile, "Removing local profile", new object[0]);
			PlayerPrefs.DeleteKey("player_data");
		}

		/// <summary>
		/// Lazily yields every map point as a pair of name and state. It walks the profile
		/// containers first, then the league mines (only when a PvpManager exists), then the friend
		/// PvE entries. Each pass re-reads the live collections, so callers that change them while
		/// iterating must snapshot first, as FillTransientData does with ToArray.
		/// </summary>
		public IEnumerable<KeyValuePair<string, MapPointState>> EnumerateAllPoints()
		{
			foreach (IPointsStateContainer container in this._data.PointsContainers())
			{
				foreach (MapPointState state in container.Points)
				{
					yield return new KeyValuePair<string, MapPointState>(state.PointName, state);
				}
			}
      if (this.PvpManager != null)
      {
        foreach (LeagueMinePointState state2 in this.PvpManager.MineStates.Points)
        {
          yield return new KeyValuePair<string, MapPointState>(state2.PointName, state2);
        }
      }
			foreach (KeyValuePair<string, MapPointState> kv in this._data.FriendPvesState)
			{
				yield return kv;
			}
		}

		/// <summary>
		/// Lazily yields the names of zones whose state is ForSale, in dictionary order.
		/// </summary>
		public IEnumerable<string> GetForSaleZones()
		{
			foreach (KeyValuePair<string, MapZoneState> kv in this._data.ZonesState)
			{
				if (kv.Value == MapZoneState.ForSale)
				{
					yield return kv.Key;
				}
			}
			yield break;
		}

		/// <summary>
		/// Tries each transient-points container in turn and stops at the first one that removes
		/// the key, because || short-circuits. It returns false only when no container held it.
		/// </summary>
		private bool RemoveMapPoint(string key)
		{
			return this._data.MinesState.TransientPointsState.Remove(key) || this._data.EpvesState.TransientPointsState.Remove(key) || this._data.RaidsState.TransientPointsState.Remove(key) || this._data.RpvesState.TransientPointsState.Remove(key) || this._data.StoriesState.TransientPointsState.Remove(key) || this._data.BonusesState.TransientPointsState.Remove(key);
		}

		/// <summary>
		/// Picks one visible point for each distinct current level name, in EnumerateAllPoints
		/// order. Points without cached info or a level name are skipped, and so are story and
		/// bonus points. A name is recorded only when its point is accepted. For example, if a
		/// skipped story point and a later raid point share a level name, the raid point is still
		/// chosen.
		/// </summary>
		public List<string> GetLevelsForRegenerationTest()
		{
			HashSet<string> levelNames = new HashSet<string>();
			List<string> pointNames = new List<string>();
			foreach (MapPointState mapPointState in from p in this.EnumerateAllPoints().Select((KeyValuePair<string, MapPointState> p) => p.Value)
			where p.Visibility == MapPointVisibility.Visible
			select p)
			{
				if (mapPointState.CachedInfo != null)
				{
					if (!string.IsNullOrEmpty(mapPointState.GetCurrentLevelName()))
					{
						if (!levelNames.Contains(mapPointState.GetCurrentLevelName()))
						{
							if (!(mapPointState is StoryPointState) && !(mapPointState is BonusPointState))
							{
								pointNames.Add(mapPointState.PointName);
								levelNames.Add(mapPointState.GetCurrentLevelName());
							}
						}
					}
				}
			}
			return pointNames;
		}

		/// <summary>
		/// Returns false without touching the profile when local saves are disabled or no save
		/// exists. Parse, decrypt, hash-check or version errors are logged and also return false.
		/// Only a fully unpacked profile continues to FillTransientData and the upgrade steps, and
		/// then the method returns true.
		/// </summary>
		public bool LoadLocal()
		{
			if (this._localSaveMode == PlayerProfile.LocalSaveMode.NoLocalSaves)
			{
				return false;
			}
			if (!PlayerPrefs.HasKey("player_data"))
			{
				Log.Info(LogChannels.Profile, "No local player data found", new object[0]);
				return false;
			}
			string encoded = PlayerPrefs.GetString("player_data");
			LocalProfile localProfile = null;
			try
			{
				byte[] serializeBytes = Convert.FromBase64String(encoded);
				localProfile = Spark.Deserialize<LocalProfile>(serializeBytes);
				if (localProfile.IsEncrypted)
				{
					// The stored tag picks the decryption scheme. A tag of 0 means the old mode
					// with the keychain UUID key, 1 means the new mode with the keychain UUID, and
					// 2 or more means the new mode with the device id. For example, a save written
					// by DoSaveLocal has tag 2, so it is read with the device id.
					Encryption.Mode mode = (localProfile.StorageTag > 0) ? Encryption.Mode.New : Encryption.Mode.Old;
					string key = (localProfile.StorageTag > 1) ? this._deviceId : KeychainUUID.GetUUID();
					localProfile.Bytes = Encryption.Decrypt(localProfile.Bytes, this.StringTo16Bytes(key), mode);
					// When the MD5 of the decrypted bytes does not match the stored hash, the load
					// is rejected.
					if (!Encryption.CompareBytes(localProfile.Hash, Encryption.ComputeMD5(localProfile.Bytes)))
					{
						Log.Error(LogChannels.Profile, "Profile data verification failed", new object[0]);
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(LogChannels.Profile, "Error parsing local profile: " + ex, new object[0]);
				return false;
			}
			// A major version mismatch discards the local save. A minor version above 1, checked
			// below, only logs a warning and loading goes on.
			if (localProfile.Version != PlayerProfileData.PROFILE_DATA_MAJOR_VERSION)
			{
				Log.Warning(LogChannels.Profile, "Local profile version mismatch, expected {0} got {1}", new object[]
				{
					localProfile.Version,
					PlayerProfileData.PROFILE_DATA_MAJOR_VERSION
				});
				return false;
			}
			try
			{
				this._versionedData = Spark.Deserialize<VersionedPlayerProfileData>(localProfile.Bytes);
				if (this._versionedData.Data.MinorVersion > 1)
				{
					Log.Warning(LogChannels.Profile, "Local profile minor version mismatch, expected {0} got {1}", new object[]
					{
						this._versionedData.Data.MinorVersion,
						1
					});
				}
				// Raw upgrades run on the versioned data before it is unpacked into _data.
				this.UpgradeRawProfile(this._versionedData);
				this.UnpackInternalData(this._versionedData.Data);
			}
			catch (Exception ex2)
			{
				Log.Error(LogChannels.Profile, "Error deserializing local profile bytes " + ex2, new object[0]);
				return false;
			}
			Log.Info(LogChannels.Profile, "Player data loaded", new object[0]);
			// Logs the names of all points that are not Locked, for diagnostics.
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("Unlocked points: ");
			foreach (KeyValuePair<string, MapPointState> keyValuePair in from p in this.EnumerateAllPoints()
			where p.Value.Visibility != MapPointVisibility.Locked
			select p)
			{
				stringBuilder.AppendFormat("{0}  ", keyValuePair.Key);
			}
			Log.Info(LogChannels.Profile, stringBuilder.ToString(), new object[0]);
			// Must run after unpacking, because it attaches map info to the points and rebuilds
			// the helper objects that the Resources log line below reads from.
			this.FillTransientData();
			Log.Info(LogChannels.Profile, "prime {0} exp {1} level {2}", new object[]
			{
				Resources.Prime,
				Resources.Exp,
				this._data.Level
			});
			Log.Info(LogChannels.Profile, "CB: {0} CC: {1}", new object[]
			{
				this._versionedData.Version.BaseCommitId,
				this._versionedData.Version.CommitId
			});
			this.UpgradeLoadedProfile();
			this.TrySetAutomaticName();
			return true;
		}

		/// <summary>
		/// Makes sure every point in the world map has a state entry in the container for its type,
		/// creating a Locked one when it is missing. With hideTestPoints, a test point that is not
		/// Locked is replaced by a fresh Locked state, which drops its progress. Existing non-test
		/// entries are left as they are.
		/// </summary>
		private void UpdateMapPoints(bool hideTestPoints)
		{
			using (List<MapPointInfo>.Enumerator enumerator = this._worldMapInfo.Points.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					MapPointInfo mapPointInfo = enumerator.Current;
					switch (mapPointInfo.Type)
					{
					case MapPointType.Story:
					{
						MapPointState mapPointState = this._data.StoriesState.GetOrDefault(mapPointInfo.Name);
						if (mapPointState == null || (hideTestPoints && mapPointState.IsTest && mapPointState.Visibility != MapPointVisibility.Locked))
						{
							this._data.StoriesState[mapPointInfo.Name] = new StoryPointState
							{
								PointName = mapPointInfo.Name,
								Visibility = MapPointVisibility.Locked
							};
						}
						break;
					}
					case MapPointType.Mine:
					{
						MapPointState mapPointState2 = this._data.MinesState.GetOrDefault(mapPointInfo.Name);
						if (mapPointState2 == null || (hideTestPoints && mapPointState2.IsTest && mapPointState2.Visibility != MapPointVisibility.Locked))
						{
							this._data.MinesState[mapPointInfo.Name] = new MinePointState
							{
								PointName = mapPointInfo.Name,
								Visibility = MapPointVisibility.Locked
							};
						}
						break;
					}
          case MapPointType.LeagueMine:
          {
            // League mine names are registered with the PvpManager on every pass, whether or not a
            // state already exists. This case needs PvpManager to be non-null, which
            // FillTransientData ensures before calling this method.
            PvpManager.LeagueMinePointNames.Add(mapPointInfo.Name);
            MapPointState mapPointState3 = this.PvpManager.MineStates.GetOrDefault(mapPointInfo.Name);
            if (mapPointState3 == null || (hideTestPoints && mapPointState3.IsTest && mapPointState3.Visibility != MapPointVisibility.Locked))
            {
              this.PvpManager.MineStates[mapPointInfo.Name] = new LeagueMinePointState
              {
                PointName = mapPointInfo.Name,
                Visibility = MapPointVisibility.Locked,
                MineState = LeagueMineState.WaitingInfo
              };
            }
            break;
          }
					case MapPointType.Endless:
					{
						MapPointState mapPointState4 = this._data.EpvesState.GetOrDefault(mapPointInfo.Name);
						if (mapPointState4 == null || (hideTestPoints && mapPointState4.IsTest && mapPointState4.Visibility != MapPointVisibility.Locked))
						{
							this._data.EpvesState[mapPointInfo.Name] = new EpvePointState
							{
								PointName = mapPointInfo.Name,
								Visibility = MapPointVisibility.Locked
							};
						}
						break;
					}
					case MapPointType.Bonus:
					{
						MapPointState mapPointState5 = this._data.BonusesState.GetOrDefault(mapPointInfo.Name);
						if (mapPointState5 == null || (hideTestPoints && mapPointState5.IsTest && mapPointState5.Visibility != MapPointVisibility.Locked))
						{
							this._data.BonusesState[mapPointInfo.Name] = new BonusPointState
							{
								PointName = mapPointInfo.Name,
								Visibility = MapPointVisibility.Locked
							};
						}
						break;
					}
					case MapPointType.RaidPve:
					{
						MapPointState mapPointState6 = this._data.RaidsState.GetOrDefault(mapPointInfo.Name);
						if (mapPointState6 == null || (hideTestPoints && mapPointState6.IsTest && mapPointState6.Visibility != MapPointVisibility.Locked))
						{
							this._data.RaidsState[mapPointInfo.Name] = new RaidPointState
							{
								PointName = mapPointInfo.Name,
								Visibility = MapPointVisibility.Locked
							};
						}
						break;
					}
					case MapPointType.ReplayablePve:
					{
						MapPointState mapPointState7 = this._data.RpvesState.GetOrDefault(mapPointInfo.Name);
						if (mapPointState7 == null || (hideTestPoints && mapPointState7.IsTest && mapPointState7.Visibility != MapPointVisibility.Locked))
						{
							this._data.RpvesState[mapPointInfo.Name] = new RpvePointState
							{
								PointName = mapPointInfo.Name,
								Visibility = MapPointVisibility.Locked
							};
						}
						break;
					}
					// Friend PvE entries are only created when missing. They are not checked for
					// test points.
					case MapPointType.FriendPve:
						if (!this._data.FriendPvesState.ContainsKey(mapPointInfo.Name))
						{
							this._data.FriendPvesState[mapPointInfo.Name] = new MapPointState
							{
								PointName = mapPointInfo.Name,
								Visibility = MapPointVisibility.Locked
							};
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds everything not stored in _data after a load. It clears derived caches, syncs
		/// zones and points with the world map, attaches map info to each point, and recreates the
		/// helper objects on top of the loaded data. It then runs the repair passes. It throws when
		/// a stored point has no entry in the world map.
		/// </summary>
		private void FillTransientData()
		{
			this._activePves = null;
			this._forSaleZonesCount = -1;
			this._lastWinPvePointName = null;
			this._maxSpendingAmount = -1;
			this._averageSpendingAmount = -1;
			this._nextSpendingAmountCalcTime = default(DateTime);
			this._friendHelpPointStates = null;
			bool hideTestPoints = true;
			foreach (MapZoneInfo mapZoneInfo in this._worldMapInfo.Zones)
			{
				// The zone named "ZoneTest" is forced back to Locked on every load. Other zones
				// new to the profile start Locked and are recorded in AddedNewZones.
				if (hideTestPoints && mapZoneInfo.Name == "ZoneTest")
				{
					this._data.ZonesState[mapZoneInfo.Name] = MapZoneState.Locked;
				}
				else if (!this._data.ZonesState.ContainsKey(mapZoneInfo.Name))
				{
					this._data.ZonesState[mapZoneInfo.Name] = MapZoneState.Locked;
					this._data.AddedNewZones.Add(mapZoneInfo.Name);
				}
			}
			if (this.PvpManager == null)
			{
				_pvpManager = new PvpManager(this);
			}
			this.UpdateMapPoints(hideTestPoints);
			// Iterates over a snapshot array, so the enumeration is not live while CachedInfo is
			// set on each state.
			foreach (KeyValuePair<string, MapPointState> keyValuePair in this.EnumerateAllPoints().ToArray<KeyValuePair<string, MapPointState>>())
			{
				MapPointInfo cachedInfo;
				if (!this._worldMapInfo.TryGetPoint(keyValuePair.Key, out cachedInfo))
				{
					Log.Error(LogChannels.Profile, "Not found map point info for: " + keyValuePair.Key, new object[0]);
					throw new Exception("Not found map point info for: " + keyValuePair.Key);
				}
				keyValuePair.Value.CachedInfo = cachedInfo;
			}
			// League mines are already covered by EnumerateAllPoints above, so this pass assigns
			// their CachedInfo a second time with the same lookup.
			foreach (LeagueMinePointState leagueMine in this.PvpManager.MineStates.Points)
			{
				MapPointInfo cachedInfo;
				if (!this._worldMapInfo.TryGetPoint(leagueMine.PointName, out cachedInfo))
				{
					Log.Error(LogChannels.Profile, "Not found pvp map point info for: " + leagueMine.PointName, new object[0]);
					throw new Exception("Not found map point info for: " + leagueMine.PointName);
				}
				leagueMine.CachedInfo = cachedInfo;
			}
			this._data.IncomingMessageQueue.PrepareAll();
			this._data.OutgoingMessageQueue.PrepareAll();
			foreach (StoredUiMessage storedUiMessage in this._data.ActiveUiMessages)
			{
				storedUiMessage.Container.Prepare();
			}
			// Resources is built first because Talents, Collection, RandomShop and ShipManager all
			// take it as a dependency.
			this.Resources = new PlayerProfileResources(this._data.ResourceData, this);
			this.Talents = new PlayerProfileTalents(this._data.TalentsData, this, this, this.Resources);
			this.Registry = new PlayerProfileRegistry(this._data.RegistryData);
			this.Collection = new PlayerProfileCardCollection(this._data.CardCollectionData, this.Resources, this, this);
			this.Tutorial = new PlayerProfileTutorial(this._data.TutorialData);
			this.RandomShop = new PlayerProfileRandomShop(this._data.RandomShopData, this, this, this.Resources, this);
      this._shipManager = new ShipManager(this._data.ShipTalentsData, this, this.Resources);
			this.RewardedVideoManager = new RewardedVideoManager(this);
			this.TaskManager.SetData(this._data.TaskData);
			this.TaskManager.SyncAchievementsWithPlatform();
			this.RewardedVideoManager.SetData(this._data.RewardedVideoData);
			this.ContextOfferManager.SetData(this._data);
			this.TimeOfferManager.SetData(this._data);
			this.BonusManager.SetData(this._data, this, this);
			this.Content.Init(this.Resources.Exp);
			this.LootSystem.UpdateStates(this._data.LootData);
			_gmEventManager.SetData(_data.GMEvents);
			_boostManager.SetData(_data);
			_gmEventManager.Init();
			// The TryFix repairs run last, once all managers and cached info are in place.
			this.TryFixPveSpawn();
			this.TryFixRpveLoot();
			this.TryFixCrewStorage();
			this.TryFixCrewUpgrades();
			this.TryFixDeletedPoints();
			this.TryFixDailyRewards();
			// Incremented on each rebuild, giving the profile a new token value after every load.
			this._asyncOperationToken++;
		}

		/// <summary>
		/// Round-trips the profile through local storage. When LoadLocal fails, FullUpdateUI still
		/// runs on the unchanged in-memory state.
		/// </summary>
		public void TestSerialization()
		{
			this.SaveLocal();
			this.LoadLocal();
			FullUpdateUI();
		}

		/// <summary>
		/// Adds value to the point's battle difficulty and clamps the result to at least 1. For
		/// example, a difficulty of 2 with value -5 gives -3, which is stored as 1. Unknown point
		/// names are ignored.
		/// </summary>
		public void ChangePointStateDifficulty(string pointName, int value)
		{
			MapPointState pointState = this.GetPointState(pointName);
			if (pointState != null)
			{
				int difficulty = pointState.BattleDifficulty;
				difficulty += value;
				if (difficulty <= 0)
				{
					difficulty = 1;
				}
				pointState.BattleDifficulty = difficulty;
				this.SendUpdatePointState(pointState);
			}
		}

		/// <summary>
		/// Sends the listener a UI clone of the state rather than the live object.
		/// </summary>
		public void SendUpdatePointState(MapPointState state)
		{
			if (this.ChangeListener != null)
			{
				this.ChangeListener.UpdatePointState(state.PointName, state.CloneForUi());
			}
		}

		/// <summary>
		/// Reads the zone's state with the indexer, which throws if zoneName is not present in
		/// ZonesState.
		/// </summary>
		private void SendUpdateZoneState(string zoneName)
		{
			if (this.ChangeListener != null)
			{
				this.ChangeListener.UpdateZoneState(zoneName, this._data.ZonesState[zoneName]);
			}
		}

		/// <summary>
		/// Counts the visible, mining mines whose resource is the requested essence, and sums their
		/// daily output. Each mine's rate is truncated to an int before it is added. For example,
		/// two mines at 10.7 per day give a perDay of 20.
		/// </summary>
		public void GetWorkingEssenceMinesInfo(EssenceTypes essenceType, out int count, out int perDay)
		{
			count = 0;
			perDay = 0;
			foreach (MinePointState minePointState in this._data.MinesState.Points)
			{
				if (minePointState.Visibility == MapPointVisibility.Visible && minePointState.MineState == MineState.Mining)
				{
					PlayerResourceType resourceType = minePointState.GetResourceType();
					if (resourceType.Type == ResourceTypes.Essence && resourceType.EssenceType == essenceType)
					{
						count++;
						perDay += (int)minePointState.GetResourcePerDay();
					}
				}
			}
		}
	}
}
