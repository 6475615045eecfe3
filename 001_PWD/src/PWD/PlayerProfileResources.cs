/*
 * Keeps a player's currencies and tracks the single timed essence transform. Currencies are named
 * simple resources in a dictionary, essence records keyed by type and quality, and crystal counts
 * in a list indexed by level. Nearly every change goes through UpdateResource(PlayerResource,
 * CurrencyAction). It changes the stored value, pushes a ResourceTransactionMessage to the server,
 * reports the change to the profile common object and the change listener, and logs statistics.
 * The transform runs in steps: TransformEssence starts it, InternalUpdate or
 * InstantTransformEssence marks it complete, and TakeTransformedEssence credits the result and
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
	public class PlayerProfileResources : IPlayerProfileResources
	{
		private readonly PlayerProfileResourceData _data;
		private readonly IPlayerProfileCommon _common;

		/// <summary>
		/// Lazily built per-type totals of quality-0 essences; set to null by every essence update
		/// so the next read rebuilds it.
		/// </summary>
		private SecureInt[] _essencesCache;

		public PlayerProfileResources(PlayerProfileResourceData data, IPlayerProfileCommon common)
		{
			_data = data;
			_common = common;
		}

		public SecureInt[] EssencesCache
		{
			get
			{
				// The array is rebuilt only after a null reset, so callers holding an old array
				// see stale totals. Each record's Count is added into the slot given by its Type's
				// integer value.
				if (_essencesCache == null)
				{
					_essencesCache = new SecureInt[10];
					foreach (var r in _data.Essences)
					{
						if (r.Quality == 0)// without quality
						{
							_essencesCache[(int) r.Type] += r.Count;
						}
					}
				}
				return _essencesCache;
			}
		}

		/// <summary>
		/// A resource that is missing from the dictionary reads as 0 rather than throwing, so the
		/// Prime, Premium, Keys and Exp getters work on a fresh profile.
		/// </summary>
		private int SafeGetResource(ResourceTypes t)
		{
			SecureInt value;
			if (_data.SimpleResources.TryGetValue(t, out value))
				return value;
			return 0;
		}

		public int Prime { get { return SafeGetResource(ResourceTypes.Prime); } }
		public int Premium { get { return SafeGetResource(ResourceTypes.Premium); } }
		public int Keys { get { return SafeGetResource(ResourceTypes.Keys); } }
		public int Exp { get { return SafeGetResource(ResourceTypes.Exp); } }

		/// <summary>
		/// Reads the quality-0 record, and creates and stores an empty one if none exists, so even
		/// a read can add to the essence list.
		/// </summary>
		public int GetEssence(EssenceTypes type)
		{
			EssenceRecord r = FindOrCreateEssenceRecord(type, 0);
			return r.Count;
		}

		/// <summary>
		/// The out value is the shortfall. For example, a cost of 50 with 30 Prime gives needPrime
		/// 20 and returns false. A cost of 20 gives -10, which means a surplus, and returns true.
		/// </summary>
		public bool HaveEnoughPrime(int primeCost, out int needPrime)
		{
			needPrime = primeCost - Prime;
			return needPrime <= 0;
		}

		public bool HaveEnoughPremium(int premiumCost, out int needPremium)
		{
			needPremium = premiumCost - Premium;
			return needPremium <= 0;
		}

		public bool HaveEnoughKeys(int keysCost, out int needKeys)
		{
			needKeys = keysCost - Keys;
			return needKeys <= 0;
		}

		public bool HaveEnoughEssence(int essenceCost, EssenceTypes essenceType, out int needEssence)
		{
			needEssence = essenceCost - GetEssence(essenceType);
			return needEssence <= 0;
		}

		/// <summary>
		/// Convenience overloads. Both build a PlayerResource and forward to the main
		/// UpdateResource, which does all the mutation and notification.
		/// </summary>
		public ResourceTransactionMessage UpdateResource(PlayerResourceType resourceType, int delta, CurrencyAction action)
		{
			return UpdateResource(new PlayerResource(resourceType, delta), action);
		}

		public ResourceTransactionMessage UpdateResource(ResourceTypes resourceType, int delta, CurrencyAction action, EssenceTypes essenceType = EssenceTypes.Air, int essenceQuality = 0)
		{
			essenceQuality = 0;
			var playerResourceType = new PlayerResourceType(resourceType, essenceType, essenceQuality, 0);
			return UpdateResource((new PlayerResource(playerResourceType, delta)), action);
		}

		/// <summary>
		/// Essences and crystals have their own storage, and all other types are summed in the
		/// dictionary. The transaction message is sent before listeners and statistics are
		/// notified, and the same message object is returned to the caller.
		/// </summary>
		public ResourceTransactionMessage UpdateResource(PlayerResource pr, CurrencyAction action)
		{
			Log.Info(LogChannels.Currency, "Resource update {0} action={1}", pr.ToString(), action);

			ResourceTransactionMessage msg = null;
			SecureInt prevValue = 0;
			SecureInt newValue = 0;
			if (pr.Type.Type == ResourceTypes.Essence)
			{
				var r = FindOrCreateEssenceRecord(pr.Type.EssenceType, pr.Type.EssenceQuality);
				prevValue = r.Count;
				r.Count += pr.Amount;
				newValue = r.Count;
				// Drops the quality-0 totals cache so EssencesCache picks up this change on its
				// next read.
				_essencesCache = null;
			}
			else if (pr.Type.Type == ResourceTypes.Crystals)
			{
				prevValue = GetCrystalCount(pr.Type.CrystalLevel);
				// The crystal level comes from the resource type, and UpdateCrystals grows the
				// list as needed before adding.
				newValue = UpdateCrystals((int)pr.Amount, pr.Type.CrystalLevel);
			}
			else
			{
				// A missing key starts from 0, so the first grant of a resource creates its entry.
				if (!_data.SimpleResources.TryGetValue(pr.Type.Type, out prevValue))
				{
					prevValue = 0;
				}

				newValue = prevValue + pr.Amount;
				if (pr.Type.Type == ResourceTypes.Exp)
				{
					// Experience is capped at the experience needed for level 90, so grants beyond
					// that are clamped before storing.
					var maxExp = ConstantData.GetExpByLevel(90);
					newValue = Math.Min((int)newValue, maxExp);
				}

				_data.SimpleResources[pr.Type.Type] = newValue;

				if (pr.Type.Type == ResourceTypes.Prime)
				{
					// Passes the new Prime balance to the tutorial trigger system on every Prime
					// change.
					_common.SetTutorialTrigger(TutorialHelperTriggers.AvailableAmountOfPrime, (int)newValue);
				}
			}

			msg = SendResourceTransaction(pr.Type, pr.Amount, action);

			_common.ResourceUpdated(pr.Type, prevValue, newValue, action);
			_common.SaveLocalDeferred();
			if (_common.ChangeListener != null)
				_common.ChangeListener.UpdateResource(pr.Type.Type, newValue, prevValue);

			// Positive amounts are recorded as taken unless the action is on StatisticHelper's
			// ignore list. Negative amounts are always recorded as spent. A zero amount records
			// nothing.
			if (pr.Amount > 0)
			{
				if (!StatisticHelper.IgnoredCurrencyAction(action))
				{
					_common.StatisticProvider.ResourceTakenEvent(pr, action);
				}
			}
			else if (pr.Amount < 0)
			{
				_common.StatisticProvider.SpendResourceEvent(pr, action);
			}

			return msg;
		}

		/// <summary>
		/// Quality above 2 is only logged; the record is still found or created. A missing
		/// type-and-quality pair is created with Count 0 and appended to the stored list.
		/// </summary>
		private EssenceRecord FindOrCreateEssenceRecord(EssenceTypes type, int quality)
		{
			if (quality > 2)
			{
				Log.Error(LogChannels.Currency, "Invalid essence quality");
			}

			var r = _data.Essences.FirstOrDefault(er => er.Type == type && er.Quality == quality);
			if (r == null)
			{
				r = new EssenceRecord
				{
					Type = type,
					Quality = quality,
					Count = 0
				};
				_data.Essences.Add(r);
			}
			return r;
		}

		public EssenceTransformRecord EssenceTransformStatus
		{
			get { return _data.EssenceTransformStatus; }
		}

		/// <summary>
		/// Fails unless a transform exists and is complete. On success it credits one essence
		/// through UpdateResource and then clears the status, so a new transform can start.
		/// </summary>
		public bool TakeTransformedEssence()
		{
			if (_data.EssenceTransformStatus == null)
			{
				Log.Error(LogChannels.Currency, "Essence transform status null");
				return false;
			}
			if (!_data.EssenceTransformStatus.IsComplete)
			{
				Log.Error(LogChannels.Currency, "Essence transform not complete");
				return false;
			}

			UpdateResource(ResourceTypes.Essence, 1, CurrencyAction.EssenceTransform, _data.EssenceTransformStatus.EssenceType, _data.EssenceTransformStatus.TargetEssenceQuality);

			_data.EssenceTransformStatus = null;
			return true;
		}

		/// <summary>
		/// Builds the message from the delta, the current profile time, the action and the type,
		/// and queues it with PushMessageToServer. It is public, so callers can also send a
		/// transaction without changing any local value.
		/// </summary>
		public ResourceTransactionMessage SendResourceTransaction(PlayerResourceType type, int delta, CurrencyAction action)
		{
			var m = new ResourceTransactionMessage
			{
				Delta = delta,
				TimestampUtc = _common.CurrentTime,
				Action = action,
				ResourceType = type
			};

			_common.PushMessageToServer(m);

			return m;
		}

		public int GetEssenceCount(EssenceTypes type, int quality = 0)
		{
			return FindOrCreateEssenceRecord(type, quality).Count;
		}

		/// <summary>
		/// Removes one essence through UpdateResource and then adds the quality-based sell price in
		/// Prime as a second transaction. Both updates are logged under SellEssence.
		/// </summary>
		public bool SellEssence(EssenceTypes type, int quality)
		{
			var record = FindOrCreateEssenceRecord(type, quality);
			if (record.Count < 1)
			{
				Log.Error(LogChannels.Currency, "Cannot sell essence {0}({1}), count == 0", type, quality);
				return false;
			}

			UpdateResource(ResourceTypes.Essence, -1, CurrencyAction.SellEssence, type, quality);

			var price = ConstantData.GetPriceForSellEssence(quality);
			UpdateResource(ResourceTypes.Prime, price, CurrencyAction.SellEssence);

			_common.SaveLocalDeferred();
			return true;
		}

		/// <summary>
		/// Costs a fixed 10 Premium and only sets IsComplete. The player still has to call
		/// TakeTransformedEssence to receive the essence.
		/// </summary>
		public bool InstantTransformEssence()
		{
			if (_data.EssenceTransformStatus == null)
			{
				Log.Error(LogChannels.Currency, "Essence transform status null");
				return false;
			}

			if (Premium < 10)
			{
				Log.Error(LogChannels.Currency, "Instant essence transform failed: not enough premium currency");
				return false;
			}

			UpdateResource(ResourceTypes.Premium, -10, CurrencyAction.InstantEssenceTransform);
			_data.EssenceTransformStatus.IsComplete = true;
			return true;
		}

		/// <summary>
		/// Needs no active transform, a source quality of 0 or 1, and at least 10 essences of that
		/// type and quality. It also needs a Prime balance of 1000 for quality 0 or 10000 for
		/// quality 1. If all pass, it removes 10 essences and stores a record targeting quality + 1
		/// that ends after the quality-specific transform time.
		/// </summary>
		public bool TransformEssence(EssenceTypes type, int quality)
		{
			if (_data.EssenceTransformStatus != null)
			{
				Log.Error(LogChannels.Currency, "Essence transform is already active");
				return false;
			}

			if (quality >= 2)
			{
				Log.Error(LogChannels.Currency, "Essence: {0}({1}) already at max quality", type, quality);
				return false;
			}

			var record = FindOrCreateEssenceRecord(type, quality);
			if (record.Count < 10)
			{
				Log.Error(LogChannels.Currency, "Essence: {0}({1}) count({2}) < needed({3}) ", type, quality, record.Count, 10);
				return false;
			}

			var primeCost = quality == 0 ? 1000 : 10000;
			if (Prime < primeCost)
			{
				Log.Error(LogChannels.Currency, "Essence: {0}({1}) not enough prime to transform", type, quality);
				return false;
			}

			var t = quality == 0 ? ConstantData.EssenceTransformTime1 : ConstantData.EssenceTransformTime2;

			UpdateResource(ResourceTypes.Essence, -10, CurrencyAction.EssenceTransform, type, quality);

			var result = new EssenceTransformRecord
			{
				EssenceType = type,
				IsComplete = false,
				TargetEssenceQuality = quality + 1,
				EndTime = _common.CurrentTime + t
			};
			_data.EssenceTransformStatus = result;

			return true;
		}

		/// <summary>
		/// A negative price is clamped to 0. Only Prime and Premium are accepted, and any other
		/// currency throws NotSupportedException instead of returning false.
		/// </summary>
		public bool PurchaseItem(ResourceTypes currency, int price, CurrencyAction action = CurrencyAction.Purchase)
		{
			if (price < 0)
				price = 0;

			int hasCurrency = 0;
			switch (currency)
			{
				case ResourceTypes.Prime:
					hasCurrency = Prime;
					break;
				case ResourceTypes.Premium:
					hasCurrency = Premium;
					break;
				default:
					throw new NotSupportedException(string.Format("Purchase for {0} is not implemented", currency));
			}

			if (price > hasCurrency)
			{
				Log.Error(LogChannels.Currency, string.Format("Not enough {0}", currency.ToString()));
				return false;
			}

			UpdateResource(currency, -price, action);

			return true;
		}

		/// <summary>
		/// Checks the balance against the quality-0 essence count from GetEssence. A shortfall
		/// returns false without logging.
		/// </summary>
		public bool PurchaseItem(EssenceTypes essenceType, int price, CurrencyAction action = CurrencyAction.Purchase)
		{
			if (price < 0)
				price = 0;

			var hasEssence = GetEssence(essenceType);
			if (price > hasEssence)
			{
				return false;
			}

			UpdateResource(ResourceTypes.Essence, -price, action, essenceType);

			return true;
		}

		/// <summary>
		/// Throws instead of returning false when Premium is short. The bought-resource statistic
		/// is sent between the Premium deduction and the Prime grant.
		/// </summary>
		public void PurchasePrimeForPremium(int premium, int prime)
		{
			if (premium < 0)
				premium = 0;

			if (premium > Premium)
				throw new Exception("Not enough premium");

			UpdateResource(ResourceTypes.Premium, -premium, CurrencyAction.Purchase);
			_common.StatisticProvider.ResourceBoughtEvent(ResourceTypes.Premium, premium, ResourceTypes.Prime.ToString(), prime, true);
			UpdateResource(ResourceTypes.Prime, prime, CurrencyAction.Purchase);
		}

		public void PurchaseKeysForPremium(int premium, int keys)
		{
			if (premium < 0)
				premium = 0;

			if (premium > Premium)
				throw new Exception("Not enough premium");

			UpdateResource(ResourceTypes.Premium, -premium, CurrencyAction.Purchase);
			_common.StatisticProvider.ResourceBoughtEvent(ResourceTypes.Premium, premium, ResourceTypes.Keys.ToString(), keys, true);
			UpdateResource(ResourceTypes.Keys, keys, CurrencyAction.Purchase);
		}

		/// <summary>
		/// Has to be called periodically. It flips an unfinished transform to complete once now
		/// reaches EndTime, and does nothing when no transform exists or it is already complete.
		/// </summary>
		public void InternalUpdate(DateTime now)
		{
			if (_data.EssenceTransformStatus == null || _data.EssenceTransformStatus.IsComplete)
				return;

			if (now >= _data.EssenceTransformStatus.EndTime)
			{
				_data.EssenceTransformStatus.IsComplete = true;
			}
		}

		/// <summary>
		/// A zero or negative count always passes the check, and UpdateResource is then called with
		/// the negated count.
		/// </summary>
		public bool TakeKeys(int count, CurrencyAction action)
		{
			if (Keys >= count)
			{
				UpdateResource(ResourceTypes.Keys, -count, action);
				_common.SaveLocalDeferred();
				return true;
			}

			Log.Error(LogChannels.Currency, "Not enough keys: has {0} requested {1}", Keys, count);
			return false;
		}

		public void FullUpdateUI()
		{
			if (_common.ChangeListener != null)
			{
				_common.ChangeListener.UpdateResource(ResourceTypes.Prime, Prime, Prime);
				_common.ChangeListener.UpdateResource(ResourceTypes.Premium, Premium, Prime);
				_common.ChangeListener.UpdateResource(ResourceTypes.Keys, Keys, Prime);
			}
		}

		#region cheat

		/// <summary>
		/// Cheat grants that go through the normal UpdateResource path, so they are also sent to
		/// the server and logged under CurrencyAction.Cheat.
		/// </summary>
		public void CheatAddExp(int amount)
		{
			UpdateResource(ResourceTypes.Exp, amount, CurrencyAction.Cheat);
		}

		public void CheatAddPrime(int amount)
		{
			UpdateResource(ResourceTypes.Prime, amount, CurrencyAction.Cheat);
		}

		public void CheatAddPremium(int amount)
		{
			UpdateResource(ResourceTypes.Premium, amount, CurrencyAction.Cheat);
		}

		public void CheatAddEssences(int amount)
		{
			var values = (EssenceTypes[])Enum.GetValues(typeof(EssenceTypes));
			foreach (var type in values)
			{
				for (int i = 0; i <= 2; ++i)
				{
					UpdateResource(ResourceTypes.Essence, amount, CurrencyAction.Cheat, type, i);
				}
			}
		}

		/// <summary>
		/// Reads each count and applies its negation, which brings each read record to zero through
		/// UpdateResource.
		/// </summary>
		public void CheatDropEssences()
		{
			var values = (EssenceTypes[])Enum.GetValues(typeof(EssenceTypes));
			foreach (var type in values)
			{
				for (int i = 0; i <= 2; ++i)
				{
					int cnt = GetEssenceCount(type, i);
					UpdateResource(ResourceTypes.Essence, -cnt, CurrencyAction.Cheat, type, i);
				}
			}
		}

		public void CheatAddKeys(int amount)
		{
			UpdateResource(ResourceTypes.Keys, amount, CurrencyAction.Cheat);
		}

		#endregion

		public int GetCrystalCount(CrystalType type)
		{
			return GetCrystalCount((int)type);
		}

		/// <summary>
		/// A level beyond the end of the list reads as 0, and the list is not extended.
		/// </summary>
		public int GetCrystalCount(int level)
		{
			if (_data.Crystals.Count <= level)
				return 0;

			return _data.Crystals[level];
		}

		/// <summary>
		/// Pads the list with zeros up to the level, then adds the amount. For example, with 2
		/// entries and level 4, indices 2, 3 and 4 are added as 0 before index 4 is changed.
		/// </summary>
		private int UpdateCrystals(int amount, int level)
		{
			for (int i = _data.Crystals.Count; i <= level; ++i)
			{
				_data.Crystals.Add(0);
			}

			_data.Crystals[level] += amount;
			return _data.Crystals[level];
		}

		/// <summary>
		/// Keys join the type name and quality, for example "Air1". Records with a count of 0 or
		/// less are left out.
		/// </summary>
		public Dictionary<string, int> GetEssencesStatistic()
		{
			var essencesStat = new Dictionary<string, int>();

			foreach (var e in _data.Essences)
			{
				if (e.Count > 0)
				{
					essencesStat.Add(e.Type.ToString() + e.Quality, e.Count);
				}
			}

			return essencesStat;
		}

		/// <summary>
		/// Keys are the crystal level as a string, and every level in the list is included, even
		/// when its count is zero.
		/// </summary>
		public Dictionary<string, int> GetCrystalsStatistic()
		{
			var stats = new Dictionary<string, int>();
			for (var i = 0; i < _data.Crystals.Count; i++)
			{
				stats.Add(i.ToString(), _data.Crystals[i]);
			}
			return stats;
		}

		public int GetSimpleResourceStatistic(ResourceTypes type, int defaultValue)
		{
			SecureInt v;
			defaultValue = _data.SimpleResources.TryGetValue(type, out v) ? (int)v : 0;
			return defaultValue;
		}

		/// <summary>
		/// Returns progress within the current level. For example, with a level threshold of 100, a
		/// next threshold of 200 and Exp 150, it gives (150-100)/(200-100) = 0.5.
		/// </summary>
		public float CalculateExpPart()
		{
			var level = ConstantData.GetLevelByExp(Exp);
			var levelExp = ConstantData.GetExpByLevel(level);
			var nextLevelExp = ConstantData.GetExpByLevel(level + 1);
			return (float)(Exp - levelExp) / (float)(nextLevelExp - levelExp);
		}
	}
}
