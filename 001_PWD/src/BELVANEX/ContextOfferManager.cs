/*
 * Tracks which offers are eligible, active or finished in the player profile, and puts the active
 * ones into the premium shop. SetData rebuilds the per-type lists from saved states and the
 * settings storage. SetConfig then applies server records and sets the enabled flag, so SetData
 * must run first. Game events (level up, win, loss, scenario end, session end) mark matching
 * offers CanActive and place them in a context pool or an other pool. InternalUpdate activates at
 * most one candidate per call, flushes both pools and expires offers whose time has passed;
 * AfterBuy extends reusable offers or deactivates the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SharedTypes;
using PWD;

namespace BELVANEX
{
    public class ContextOfferManager
    {
        public enum TryAppearResult
        {
            Fail,
            Miss,
            Appear
        }

        /// <summary>
        /// Static switch that gates Info logging in this class and in the offer setting subclasses.
        /// </summary>
        public static bool LogEnabled = false;

        /// <summary>
        /// Set only by SetConfig. While it is false, InternalUpdate and the event handlers that
        /// check it return without touching any offer.
        /// </summary>
        private bool _enabled;
        
        /// <summary>
        /// Offer states sorted by setting type in SetData. Counter offers are checked on level
        /// loss, progress offers on level up, win and scenario end, and all other offers at session
        /// end.
        /// </summary>
        private readonly List<ContextOfferState> _counterOffers = new List<ContextOfferState>();
        private readonly List<ContextOfferState> _otherOffers = new List<ContextOfferState>();
        private readonly List<ContextOfferState> _progressOffers = new List<ContextOfferState>();

        /// <summary>
        /// Candidates marked CanActive since the last InternalUpdate, split by whether the setting
        /// IsContext. Both pools are emptied on every enabled update, so a candidate only lasts
        /// until the next call.
        /// </summary>
        private readonly HashSet<ContextOfferState> _contextOffersPool;
        private readonly HashSet<ContextOfferState> _otherOffersPool;

        /// <summary>
        /// Offers currently placed in the shop. The Add and Remove return values decide whether the
        /// shop listener is notified, and re-adding an offer in SetConfig cannot duplicate it.
        /// </summary>
        private readonly HashSet<ContextOfferState> _activeOffers;

        private PlayerProfile _profile;
        private IPlayerProfileCommon _common;
        private IPlayerProfileRandom _profileRandom;
        
        /// <summary>
        /// Assigned in SetData; every method that reads saved offer state depends on that call
        /// having happened.
        /// </summary>
        private PlayerProfileData _profileData;

        public ContextOfferManager(PlayerProfile profile, IPlayerProfileRandom profileRandom, IPlayerProfileCommon common)
        {
            _profile = profile;
            _profileRandom = profileRandom;
            _common = common;
            _contextOffersPool = new HashSet<ContextOfferState>();
            _otherOffersPool = new HashSet<ContextOfferState>();
            _activeOffers = new HashSet<ContextOfferState>();
        }

        public bool HasActiveOffers => _activeOffers != null && _activeOffers.Count > 0;

        public ContextOfferState GetOfferState(string id)
        {
            ContextOfferState state;
            // Returns null for an unknown id instead of throwing.
            return _profileData.ContextOffers.TryGetValue(id, out state) ? state : null;
        }

        public int NewCount()
        {
            // Counts active offers the player has not seen yet; Shown turns them into Active.
            return _activeOffers.Count > 0 ? _activeOffers.Count(s => s.Status == ContextOfferStatus.NewActive) : 0;
        }

        /// <summary>
        /// Marks every unseen active offer as seen. The save and the shop refresh happen only if at
        /// least one status changed.
        /// </summary>
        public void Shown()
        {
            var changed = false;
            foreach (var state in _activeOffers)
            {
                if (state.Status == ContextOfferStatus.NewActive)
                {
                    state.Status = ContextOfferStatus.Active;
                    changed = true;
                }
            }

            if (changed)
            {
                _profile.SaveLocalDeferred();

                var listener = _common.ChangeListener;
                if (listener != null)
                    listener.UpdateShop();
            }
        }
        
        /// <summary>
        /// Offer activated by InternalUpdate and not yet shown. While it is non-null no new offer
        /// is activated; ShowOffer clears it.
        /// </summary>
        public ContextOfferState CurrentActiveOffer { get; private set; }

        public ContextOfferState GetOfferStateByProduct(string productId)
        {
            // Linear scan over all states that returns the first match, or null when none matches.
            return _profileData.ContextOffers.Values.FirstOrDefault(s => s.Setting.Product.ProductId == productId);
        }

        public void SetData(PlayerProfileData data)
        {
            _profileData = data;
            
            _counterOffers.Clear();
            _otherOffers.Clear();
            _progressOffers.Clear();
            _contextOffersPool.Clear();
            _otherOffersPool.Clear();
            // Every OfferGroup except Context gets a state entry, so that GetOfferGroupWeight can
            // index OfferGroups without a missing key.
            foreach (var groupValue in Enum.GetValues(typeof(OfferGroup)))
            {
                var group = (OfferGroup)groupValue;
                if (group == OfferGroup.Context)
                    continue;
                
                if (!_profileData.OfferGroups.ContainsKey(group))
                {
                    _profileData.OfferGroups.Add(group, new OfferGroupState());
                }
            }
            // The active set is emptied here; SetConfig puts back the states that are still marked
            // active through ActivateOfferInShop.
            _activeOffers.Clear();
            CurrentActiveOffer = null;
            
            // New settings get a fresh state, and the next loop drops saved states whose setting
            // no longer exists, so afterwards both key sets match.
            foreach (var s in SettingsStorage.ContextOfferSettings.Values)
            {
                if (!_profileData.ContextOffers.ContainsKey(s.Id))
                {
                    var cs = new ContextOfferState(s.Id);
                    _profileData.ContextOffers.Add(s.Id, cs);
                }
            }
            
            // The keys are copied with ToArray because entries are removed from the dictionary
            // inside the loop.
            foreach (var id in _profileData.ContextOffers.Keys.ToArray())
            {
                if (!SettingsStorage.ContextOfferSettings.ContainsKey(id))
                {
                    _profileData.ContextOffers.Remove(id);
                }
                else
                {
                    var os = _profileData.ContextOffers[id];
                    
                    var setting = os.Setting;
                    // Dispatches on the runtime type of the setting; anything that is not a
                    // counter or progress setting goes to the session-end list.
                    switch (setting)
                    {
                        case CounterOfferSetting _:
                            _counterOffers.Add(os);
                            break;
                        case ProgressOfferSetting _:
                            _progressOffers.Add(os);
                            break;
                        default:
                            _otherOffers.Add(os);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Applies server records to the settings and reconciles saved states with them. With null
        /// records no setting is changed and _enabled ends up false, which keeps InternalUpdate and
        /// the event handlers inert.
        /// </summary>
        public void SetConfig(ContextOfferRecord[] records)
        {
            var isServerDataReceived = false;
            if (!isServerDataReceived && records != null)
            {
                // Records are keyed by their Id, which is matched against each setting's product
                // id. ToDictionary throws if two records share an Id.
                var recordsById = records.ToDictionary(r => r.Id, r1 => r1);
                foreach (var setting in SettingsStorage.ContextOfferSettings.Values)
                {
                    if (recordsById.TryGetValue(setting.Product.ProductId, out var record))
                    {
                        FillServerSettings(setting, record);
                        
                        if (LogEnabled)
                            Log.Info(LogChannels.Social, $"{setting.Product.ProductId} enable: {record.ToLogString()}");
                    }
                    else
                    {
                        // A setting with no matching record is switched off.
                        setting.Enabled = false;
                        
                        if (LogEnabled)
                            Log.Info(LogChannels.Social, $"{setting.Product.ProductId} disable");
                    }
                }
            
                isServerDataReceived = true;
            }
            
            // Second pass over saved states. Disabled settings lose any active or pending status,
            // and pending CanActive states of enabled settings are reset so later events recheck
            // them. Offers that are still active are put back into the shop and the active set.
            foreach (var offerState in _profileData.ContextOffers.Values)
            {
                if (!offerState.Setting.Enabled)
                {
                    if (offerState.IsActive || offerState.Status == ContextOfferStatus.CanActive)
                    {
                        offerState.Status = ContextOfferStatus.NoActive;
                        offerState.Time = default;
                    }
                }
                else
                {
                    if (offerState.Status == ContextOfferStatus.CanActive)
                    {
                        // recheck
                        offerState.Status = ContextOfferStatus.NoActive;
                        offerState.Time = default;
                    }
                    else if (offerState.IsActive)
                    {
                        // Re-adds the saved offer with its saved end time, leaving its status and
                        // time unchanged.
                        ActivateOfferInShop(offerState);
                    }
                }
            }

            _enabled = isServerDataReceived;
        }

        /// <summary>
        /// Copies a server record onto a setting. Presentation fields are overwritten only when the
        /// record supplies a value, so a null or empty string, empty loot or a None preview keeps
        /// the local value. ForFbShare is always copied.
        /// </summary>
        private void FillServerSettings(ContextOfferSetting setting, ContextOfferRecord record)
        {
            setting.Enabled = record.Enabled;
            setting.Group = record.Group;
            setting.ForSpenders = record.ForSpenders;
            setting.AppearLevel = record.AppearLevel;
            setting.DisappearLevel = record.DisappearLevel;
            setting.ActivateStartHour = record.ActivateStartHour;
            setting.ActivateEndHour = record.ActivateEndHour;
            setting.BuyCount = record.BuyCount;
            setting.Repeatable = record.Repeatable;
            setting.Rebuyable = record.Rebuyable;

            if (record.ItemSetting != null)
            {
                var itemSetting = record.ItemSetting;
                var offerSetting = setting.Product.OfferSetting;
                if (offerSetting != null)
                {
                    offerSetting.ForFbShare = itemSetting.ForFbShare;

                    if (itemSetting.Loot != null && itemSetting.Loot.Length > 0)
                        offerSetting.Loot[0] = itemSetting.Loot;
                    
                    if (itemSetting.Preview != OfferPreviewMode.None)
                        offerSetting.Preview = itemSetting.Preview;

                    if (!string.IsNullOrEmpty(itemSetting.Title))
                        offerSetting.TitleKey = itemSetting.Title;

                    if (!string.IsNullOrEmpty(itemSetting.Description))
                        offerSetting.Description = itemSetting.Description;
                    
                    if (!string.IsNullOrEmpty(itemSetting.Caption))
                        offerSetting.Caption = itemSetting.Caption;
                    
                    if (!string.IsNullOrEmpty(itemSetting.IconName))
                        offerSetting.IconName = itemSetting.IconName;
                }
            }
        }

        public void ShowOffer(string offerId)
        {
            var state = GetOfferState(offerId);
            ShowOffer(state);
        }

        /// <summary>
        /// Clears CurrentActiveOffer so InternalUpdate may activate another offer. A state that is
        /// not active is logged but still clears it; a null state leaves it unchanged.
        /// </summary>
        public void ShowOffer(ContextOfferState state)
        {
            if (state != null)
            {
                if (!state.IsActive)
                    Log.Error(LogChannels.Social, "Attempt to show wrong offer {0}, status {1}", state.Id,
                        state.Status);

                CurrentActiveOffer = null;
            }
        }

        public void AfterBuy(string offerId)
        {
            var state = GetOfferState(offerId);
            AfterBuy(state);
        }

        /// <summary>
        /// A reusable offer stays active and its BoughtCount goes up; any other offer is
        /// deactivated as bought. For non-context offers the group's followers weight is raised and
        /// the next-offer cooldown restarts with the after-buy length.
        /// </summary>
        public void AfterBuy(ContextOfferState state)
        {
            if (state != null)
            {
                var result = TryExtendOffer(state);
                if (!result)
                    DeactivateOffer(state, true);
                
                if (!state.Setting.IsContext)
                {
                    _profile.IncreaseOfferGroupFollowersWeight(state.Setting.Group);
                    _profile.UpdateNextActiveOfferTime(ConstantData.OfferConfig.AfterBuyCooldownMinutes);
                }
            }
        }

        /// <summary>
        /// Per-tick driver. When no activated offer is waiting to be shown, it tries the force
        /// queue, then the context pool, then the other pool, and activates at most one offer. It
        /// then flushes both pools, so candidates that were not picked return to NoActive and need
        /// a later event to trigger them again.
        /// </summary>
        public void InternalUpdate(DateTime currentTime)
        {
            if (!_enabled)
                return;

            if (CurrentActiveOffer == null)
            {
                ContextOfferState candidate;
                if (TryFindForceOffersCandidate(out candidate))
                {
                    ActivateOffer(candidate);
                }
                else if (TryFindContextOffersCandidate(out candidate))
                {
                    ActivateOffer(candidate);
                }
                else if (TryFindOtherOffersCandidate(out candidate))
                {
                    ActivateOffer(candidate);
                }
            }

            FlushPool(_contextOffersPool);
            FlushPool(_otherOffersPool);
            UpdateActiveOffersLifetime(currentTime);
        }

        /// <summary>
        /// Checks progress offers against the new player level and saves once if any became a
        /// candidate.
        /// </summary>
        public void LevelUp()
        {
            if (!_enabled)
                return;
            
            var args = new ProgressOfferArgs
            {
                PlayerLevelReached = _profile.Level
            };

            var needSave = false;

            for (var i = 0; i < _progressOffers.Count; i++)
            {
                if (TryActivateOffer(_progressOffers[i], args))
                    needSave = true;
            }

            if (needSave)
                _profile.SaveLocalDeferred();
        }

        public void NewCard(ICardInstance card)
        {
        }

        public void InEvolveTab(ICardInstance card)
        {
        }

        /// <summary>
        /// Checks offers of all other types with a null context at session end.
        /// </summary>
        public void EndSession()
        {
            if (!_enabled)
                return;
            
            var needSave = false;

            for (var i = 0; i < _otherOffers.Count; i++)
            {
                if (TryActivateOffer(_otherOffers[i], null))
                    needSave = true;
            }

            if (needSave)
                _profile.SaveLocalDeferred();
        }

        public void WinLevel(string levelName)
        {
            // The warning is logged before the enabled check, so it appears even while offers are
            // disabled.
            UnityEngine.Debug.LogWarning(string.Format("Level Win {0}: add context offer processing", levelName));
            
            if (!_enabled)
                return;
            
            var args = new ProgressOfferArgs
            {
                LevelWon = levelName
            };

            var needSave = false;

            for (var i = 0; i < _progressOffers.Count; i++)
            {
                if (TryActivateOffer(_progressOffers[i], args))
                    needSave = true;
            }

            if (needSave)
                _profile.SaveLocalDeferred();
        }

        public void LossLevel(int challengeNumber, string[] entities)
        {
            if (!_enabled)
                return;
            
            var args = new CounterOfferArgs
            {
                LossChallengeNumber = challengeNumber,
                Entities = entities
            };

            var needSave = false;

            for (var i = 0; i < _counterOffers.Count; i++)
            {
                // One args object is reused for every counter offer, with State set to the offer
                // being checked before each call.
                args.State = _counterOffers[i];
                if (TryActivateOffer(_counterOffers[i], args))
                    needSave = true;
            }

            if (needSave)
                _profile.SaveLocalDeferred();
        }

        public void AwayMine()
        {
        }

        public void NotEnoughKeys()
        {
        }

        public void SpawnBonuses(int visibleCount)
        {
        }

        public void ScenarioEnded(ProfileRegistryKeys scenarioKey)
        {
            // The warning is logged before the enabled check, so it appears even while offers are
            // disabled.
            UnityEngine.Debug.LogWarning(string.Format("Tutorial part ended: {0}", scenarioKey.ToString()));
            
            if (!_enabled)
                return;
            
            var args = new ProgressOfferArgs
            {
                ScenarioCompleted = scenarioKey
            };

            var needSave = false;

            for (var i = 0; i < _progressOffers.Count; i++)
            {
                if (TryActivateOffer(_progressOffers[i], args))
                    needSave = true;
            }

            if (needSave)
                _profile.SaveLocalDeferred();
        }

        /// <summary>
        /// Walks ForceOfferQueue in order and takes the first product that maps to a known state
        /// whose lane still has space. For example, with the context lane full and one free other
        /// slot, a queued context product is skipped and a later non-context one is taken. The
        /// chosen entry is removed from the queue and marked CanActive without entering a pool.
        /// Entries with no matching state stay queued.
        /// </summary>
        private bool TryFindForceOffersCandidate(out ContextOfferState candidate)
        {
            if (_profileData.ForceOfferQueue.Count > 0 && GetFreeSpace() > 0)
            {
                var contextOffersFreeSpace = GetFreeSpace(true);
                var otherOffersFreeSpace = GetFreeSpace(false);
                
                for (var i = 0; i < _profileData.ForceOfferQueue.Count; i++)
                {
                    candidate = GetOfferStateByProduct(_profileData.ForceOfferQueue[i]);
                    if (candidate != null)
                    {
                        if (candidate.Setting.IsContext ? contextOffersFreeSpace > 0 : otherOffersFreeSpace > 0)
                        {
                            candidate.Status = ContextOfferStatus.CanActive;
                            _profileData.ForceOfferQueue.RemoveAt(i);
                            _profile.SaveLocalDeferred();
                            // Returning right after RemoveAt means the loop never continues over
                            // shifted indexes.
                            return true;
                        }
                    }
                }
            }
            
            candidate = null;
            return false;
        }

        /// <summary>
        /// Picks from the context pool while a context slot is free. A single candidate is taken
        /// directly; otherwise one is chosen with the profile's random source.
        /// </summary>
        private bool TryFindContextOffersCandidate(out ContextOfferState candidate)
        {
            candidate = null;
            if (_contextOffersPool.Count > 0 && GetFreeSpace(true) > 0)
            {
                var candidates = GetCandidatesFromPool(_contextOffersPool);
                if (candidates.Length > 0)
                {
                    candidate = candidates.Length == 1 ? candidates[0] : RandomUtils.GetRandomItemOrDefault(candidates, _profileRandom.Random);
                }
            }

            return candidate != null;
        }

        /// <summary>
        /// Other offers also wait for the profile's next-offer time. Candidates are grouped by
        /// offer group, the group with the highest weight wins and ties are broken at random, and
        /// then one offer in that group is picked at random. For example, groups weighted 3, 3 and
        /// 1 give a random choice between the two weight-3 groups.
        /// </summary>
        private bool TryFindOtherOffersCandidate(out ContextOfferState candidate)
        {
            candidate = null;
            if (_otherOffersPool.Count > 0 && GetFreeSpace(false) > 0)
            {
                if (_profile.IsNextActiveOfferTime)
                {
                    var candidates = GetCandidatesFromPool(_otherOffersPool);
                    if (candidates.Length > 0)
                    {
                        if (candidates.Length == 1)
                        {
                            candidate = candidates[0];
                        }
                        else
                        {
                            var availableItemsByGroups = candidates.GroupBy(s => s.Setting.Group)
                                .ToDictionary(g => g.Key, g => g.ToList());
                            OfferGroup groupId;
    
                            var groupIds = availableItemsByGroups.Keys.ToArray();
                            if (groupIds.Length == 1)
                            {
                                groupId = groupIds[0];
                            }
                            else
                            {
                                var groupPriorities = groupIds.ToDictionary(g => g, g => GetOfferGroupWeight(g));
                                var maxPriority = groupPriorities.Values.Max();
                                var selectedGroupIds = groupPriorities.Where(kvp => kvp.Value == maxPriority)
                                    .Select(kvp => kvp.Key).ToArray();
                                groupId = selectedGroupIds.Length == 1
                                    ? selectedGroupIds[0]
                                    : RandomUtils.GetRandomItemOrDefault(selectedGroupIds, _profileRandom.Random);
                            }
    
                            candidate = RandomUtils.GetRandomItemOrDefault(availableItemsByGroups[groupId],
                                _profileRandom.Random);
                        }
                    }
                }
            }

            return candidate != null;
        }

        /// <summary>
        /// Iterates over a copy because DeactivateOffer removes from the set. An offer whose Time
        /// is before currentTime expires as not bought.
        /// </summary>
        private void UpdateActiveOffersLifetime(DateTime currentTime)
        {
            if (_activeOffers.Count > 0)
            {
                foreach (var state in _activeOffers.ToArray())
                {
                    if (state.Time < currentTime)
                    {
                        DeactivateOffer(state);
                        // Exactly one free slot after the removal means the other lane was full
                        // before this offer expired; only then is the extra cooldown applied.
                        if (!state.Setting.IsContext && GetFreeSpace(false) == 1)
                            _profile.UpdateNextActiveOfferTime(ConstantData.OfferConfig.AdditionalCooldownMinutes);
                    }
                }
            }
        }

        /// <summary>
        /// The indexer throws for a group missing from OfferGroups; SetData creates entries for
        /// every group except Context.
        /// </summary>
        private int GetOfferGroupWeight(OfferGroup group)
        {
            return _profileData.OfferGroups[group].Weight;
        }

        /// <summary>
        /// Filters a pool by the player's spender groups. If nothing matches, every group above NP
        /// is lowered by one step and the filter runs once more, with no further fallback. The
        /// next-greater-spender-group time is updated only when the first pass finds candidates.
        /// </summary>
        private ContextOfferState[] GetCandidatesFromPool(HashSet<ContextOfferState> pool)
        {
            var spenderGroups = _profile.GetSpenderGroups();
            var candidates = pool.Where(s => s.Setting.ForSpenderGroups(spenderGroups)).ToArray();
            if (candidates.Length == 0)
            {
                // try get group using another spender group
                for (var i = 0; i < spenderGroups.Count; i++)
                {
                    if (spenderGroups[i] > SpenderGroup.NP)
                    {
                        spenderGroups[i] = spenderGroups[i] - 1;
                    }
                }

                candidates = pool.Where(s => s.Setting.ForSpenderGroups(spenderGroups)).ToArray();
            }
            else
            {
                _profile.UpdateNextGreaterSpenderGroupTime();
            }

            return candidates;
        }

        /// <summary>
        /// Free slots in one lane are the lane's max count minus the active offers of that kind.
        /// For example, a context max of 2 with one active context offer gives 1. The result can be
        /// zero or negative when more offers are active than the limit allows.
        /// </summary>
        private int GetFreeSpace(bool contextOffers)
        {
            return contextOffers
                ? ConstantData.OfferConfig.ContextOffersMaxCount -
                  _activeOffers.Count(s => s.Setting.IsContext)
                : ConstantData.OfferConfig.OtherOffersMaxCount -
                  _activeOffers.Count(s => !s.Setting.IsContext);
        }

        /// <summary>
        /// Free slots over both lanes combined, used as a quick check before the force queue is
        /// scanned.
        /// </summary>
        private int GetFreeSpace()
        {
            return ConstantData.OfferConfig.ContextOffersMaxCount + ConstantData.OfferConfig.OtherOffersMaxCount - _activeOffers.Count;
        }
        /// <summary>
        /// The pool is chosen by IsContext. Sets ignore duplicates, so a state triggered twice
        /// before an update is held only once.
        /// </summary>
        private void PushToPool(ContextOfferState state)
        {
            if (state.Setting.IsContext)
            {
                _contextOffersPool.Add(state);
            }
            else
            {
                _otherOffersPool.Add(state);
            }
        }

        /// <summary>
        /// Removing a state that is not in the pool does nothing, which is what happens for
        /// force-queue candidates.
        /// </summary>
        private void PullFromPool(ContextOfferState state)
        {
            if (state.Setting.IsContext)
            {
                _contextOffersPool.Remove(state);
            }
            else
            {
                _otherOffersPool.Remove(state);
            }
        }

        /// <summary>
        /// Resets every leftover candidate to NoActive and clears the pool, saving only when there
        /// was something to flush.
        /// </summary>
        private void FlushPool(HashSet<ContextOfferState> pool)
        {
            if (pool.Count > 0)
            {
                foreach (var state in pool)
                {
                    state.Status = ContextOfferStatus.NoActive;
                }

                pool.Clear();
                _profile.SaveLocalDeferred();
            }
        }

        /// <summary>
        /// Only Reusable states are extended. The higher count is saved, but the offer's end time
        /// stays the same.
        /// </summary>
        private bool TryExtendOffer(ContextOfferState state)
        {
            if (state.Reusable)
            {
                state.BoughtCount++;
                _profile.SaveLocalDeferred();
                return true;
            }

            return false;
        }

        /// <summary>
        /// An offer becomes a candidate only from NoActive, with an enabled setting whose CanAppear
        /// accepts the profile and context. It is then marked CanActive and pooled by lane.
        /// </summary>
        private bool TryActivateOffer(ContextOfferState state, object context)
        {
            if (state.Status == ContextOfferStatus.NoActive && state.Setting.Enabled && state.Setting.CanAppear(_profile, context))
            {
                state.Status = ContextOfferStatus.CanActive;
                PushToPool(state);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Requires CanActive status, otherwise it logs and returns. The end time comes from the
        /// setting's LifeTime or the configured default minutes, counted from the profile's current
        /// time. For non-context offers the group states and the base cooldown are updated.
        /// </summary>
        private void ActivateOffer(ContextOfferState state)
        {
            if (state.Status != ContextOfferStatus.CanActive)
            {
                Log.Error(LogChannels.Social, "Cannot activate offer {0}, status {1}", state.Id, state.Status);
                return;
            }
            
            state.Status = ContextOfferStatus.NewActive;

            if (state.Setting.LifeTime.HasValue)
            {
                state.Time = _profile.CurrentTime + state.Setting.LifeTime.Value;
            }
            else
            {
                state.Time = _profile.CurrentTime + TimeSpan.FromMinutes(ConstantData.OfferConfig.ActiveOfferLifeTimeMinutes);
            }

            state.BoughtCount = 0;

            _profile.SaveLocalDeferred();

            // Pulled from its pool so that the flush at the end of InternalUpdate does not reset
            // it to NoActive.
            PullFromPool(state);

            CurrentActiveOffer = state;

            ActivateOfferInShop(state);

            if (!state.Setting.IsContext)
            {
                _profile.UpdateOfferGroupStates(state.Setting.Group);
                _profile.UpdateNextActiveOfferTime(ConstantData.OfferConfig.BaseCooldownMinutes);
            }
        }
        
        /// <summary>
        /// Adds the state to the active set and publishes a cloned product carrying a time-limit
        /// ribbon from now until the state's end time, keyed by the state id. The listener is
        /// notified only for a newly added, unseen offer.
        /// </summary>
        private void ActivateOfferInShop(ContextOfferState state)
        {
            var shopUpdateRequired = _activeOffers.Add(state);
            if (state.Status == ContextOfferStatus.NewActive)
            {
                if (shopUpdateRequired && _common.ChangeListener != null)
                    _common.ChangeListener.UpdateShop();
            }

            var offer = Spark.CloneObject(typeof(PremiumShopItem), state.Setting.Product) as PremiumShopItem;

            offer.Limits = new PremiumShopLimits();

            offer.Limits.TimeLimitEnabled = true;
            offer.Limits.TimeLimitRibbon = true;
            offer.Limits.StartTime = _profile.CurrentTime;
            offer.Limits.EndTime = state.Time;

            if (LogEnabled)
                Log.Info(LogChannels.Social, "Activate offer {0} product {1}", state.Id, offer.ProductId);
            
            Core.PremiumShop.AddOffer(state.Id, offer);
        }

        /// <summary>
        /// Only active states can be deactivated. A bought offer returns to NoActive if Rebuyable
        /// and becomes Bought otherwise; an expired offer returns to NoActive if Repeatable and
        /// becomes Off otherwise. The listener is told only when an unseen offer left the active
        /// set, and the shop entry is removed by id either way.
        /// </summary>
        private void DeactivateOffer(ContextOfferState state, bool bought = false)
        {
            if (!state.IsActive)
            {
                Log.Error(LogChannels.Social, "Cannot deactivate offer {0}, status {1}", state.Id, state.Status);
                return;
            }
            
            var shopUpdateRequired = _activeOffers.Remove(state);
            if (state.Status == ContextOfferStatus.NewActive)
            {
                if (shopUpdateRequired && _common.ChangeListener != null)
                    _common.ChangeListener.UpdateShop();
            }

            if (bought)
            {
                state.Status = state.Setting.Rebuyable ? ContextOfferStatus.NoActive : ContextOfferStatus.Bought;
            }
            else
            {
                state.Status = state.Setting.Repeatable ? ContextOfferStatus.NoActive : ContextOfferStatus.Off;
            }
            state.Time = default;
            
            state.BoughtCount = 0;

            _profile.SaveLocalDeferred();

            if (LogEnabled)
                Log.Info(LogChannels.Social, "Deactivate offer {0}", state.Id);
            
            Core.PremiumShop.RemoveOffer(state.Id);
        }
    }
}
