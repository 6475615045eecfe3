/*
 * Keeps a cache of GM events fetched from the backend, and a progression record for each event
 * inside the player's progression data. It also runs the roll, task, text and currency-drop rules
 * over those records. The UpdateEvents coroutine asks Core.Client for events newer than the last
 * dataset version. The OnUpdateEvents callback then merges the reply into the cache, preprocesses
 * and validates each new or changed event, rebuilds the per-type counts, notifies the change
 * listener, and on the first load picks a text event to show at start. Operations that change
 * progression finish through CommitProgressionChanges. GMEventsExt adds static key, ad, drop and
 * query helpers on top of the manager, and RollGMEventShuffle stores shuffled item orders per loot
 * table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BELVANEX;

namespace PWD
{
    /// <summary>Global manager for all GM Events.</summary>
    public class GMEventManager : IGMEventManager
    {
        /// <summary>Special event Id that selects test data.</summary>
        public const int TestEventId = -1;

        /// <summary>
        /// The profile that supplies current time, the boost manager, resources, statistics, the
        /// loot system and the change listener used throughout.
        /// </summary>
        private readonly PlayerProfile _player;
        /// <summary>
        /// Its Random feeds both the shuffle generation in PreprocessEvent and the fallback pick in
        /// RollEventPeekRandom.
        /// </summary>
        private readonly IPlayerProfileRandom _random;

        /// <summary>
        /// Progression records keyed by event id, assigned by SetData. It is dereferenced without a
        /// null check in CheckProgression and GetProgression, so SetData has to come before the
        /// first merge or progression lookup.
        /// </summary>
        private SharedTypes.PlayerProfileGMEventProgression _data;
        /// <summary>
        /// Built in the constructor with a back-reference to this manager. It receives Update
        /// ticks, boost changes and progression validation for zone events.
        /// </summary>
        private ZoneGMEventManager _zones;

        /// <summary>
        /// Backend events in the order they were merged, with new ones appended at the end. An
        /// entry whose id equals TestEventId is never removed by a merge.
        /// </summary>
        private readonly List<SharedTypes.BaseGMEvent> _events = new List<SharedTypes.BaseGMEvent>();
        /// <summary>
        /// Counts keyed by each event's exact runtime type. GetEventsCount&lt;T&gt; looks up
        /// typeof(T) directly, so it returns the number of events whose type is exactly T. The
        /// dictionary is rebuilt only when a merge changed something.
        /// </summary>
        private readonly Dictionary<Type, int> _counts = new Dictionary<Type, int>();

        /// <summary>
        /// Scratch list, reused on each merge, of the cache indices to drop. Indices are collected
        /// in ascending order.
        /// </summary>
        private readonly List<int> _itemsToRemove = new List<int>();

        /// <summary>
        /// Becomes true after the first merge that carried a nonzero version, so the show-on-start
        /// choice is made only once.
        /// </summary>
        private bool _firstLoadDone;

        /// <summary>
        /// True from the start of UpdateEvents until OnUpdateEvents clears it. A second
        /// UpdateEvents started meanwhile ends at once instead of waiting.
        /// </summary>
        private bool _isUpdating;
        /// <summary>
        /// Set by InvalidateCache and consumed by the next UpdateEvents, which then requests the
        /// full dataset.
        /// </summary>
        private bool _invalidateFlag;

        /// <summary>
        /// The version sent with each request. 0 asks the backend not to use cached data; otherwise
        /// it holds the version of the last merged result.
        /// </summary>
        private int _datasetVersion;

        public GMEventManager(PlayerProfile player, IPlayerProfileRandom random)
        {
            _player = player;
            _random = random;

            _datasetVersion = 0;
            _isUpdating = false;
            _invalidateFlag = false;

            _zones = new ZoneGMEventManager(this);

            // Nothing in this class changes it after construction, because the setter is private.
            AnimateDrop = true;
        }

        public IZoneGMEventManager Zones
        {
            get { return _zones; }
        }

        public bool AnimateDrop { get; private set; }
        
        /// <summary>
        /// Keeps the reference, so the progression changes made later are written straight into the
        /// caller's object.
        /// </summary>
        public void SetData(SharedTypes.PlayerProfileGMEventProgression data)
        {
            _data = data;
        }

        public void Init()
        {
            // Each call to Init adds another subscription to the boost change event, so it is
            // meant to run once.
            _player.BoostManager.OnActiveChangeEvent += OnBoostChangeHandler;
        }
        public void Update(float deltaTime)
        {
            // Only the zone manager is ticked here; event polling happens in UpdateEvents.
            _zones.Update(deltaTime);
        }

        #region Poll events from backend

        /// <summary>Update events cache with testcloud check.</summary>
        public IEnumerator UpdateEvents()
        {
            // Guards against overlapping requests. The caller of a rejected second call gets an
            // immediately finished enumerator.
            if (_isUpdating)
                yield break;

            _isUpdating = true;

            DateTime currentTime = _player.CurrentTime;

            // An expired event forces a full refresh. For example, an EndTime one minute in the
            // past makes the next request use version 0, even if nothing else changed.
            bool hasOutdatedEvents = _events.Any(e => e.EndTime < currentTime);
            if (_invalidateFlag || hasOutdatedEvents)
            {
                _datasetVersion = 0; //do not use cached data
                _invalidateFlag = false;
            }

            // The reply arrives in OnUpdateEvents, which is the only place that clears
            // _isUpdating. The loop below keeps yielding until that happens.
            Core.Client.UpdateGMEvents(_datasetVersion, OnUpdateEvents);

            while (_isUpdating)
                yield return null;
        }

        public void InvalidateCache()
        {
            // Affects only the next UpdateEvents call; the cache itself is not touched.
            _invalidateFlag = true;
        }

        /// <summary>Gets number of all items of any companent type.</summary>
        public int GetTotalEventsCount()
        {
            return _events.Count;
        }

        /// <summary>Gets number of items of subclasses of components of requested type.</summary>
        public int GetEventsCount<T>() where T : SharedTypes.BaseGMEvent
        {
            Type componentType = typeof (T);

            int count;
            // A type that never occurred in the last rebuild yields 0.
            return _counts.TryGetValue(componentType, out count) ? count : 0;
        }

        /// <summary>Tries to extract an event of a certain time at index.</summary>
        public T GetEvent<T>(int index) where T : SharedTypes.BaseGMEvent
        {
            // An index at or past Count gives null, as does an event at that index that is not a
            // T. A negative index throws from the List indexer.
            T result = index < _events.Count ? _events[index] as T : null;
            return result;
        }

        /// <summary>
        /// It searches gm events with predicate.
        /// If found, returns the first event for which the predicate function returns <see langword="true"/>.
        /// If not found, returns <see langword="null"/>.
        /// </summary>
        /// <param name="findPredicate">Find predicate.</param>
        public SharedTypes.BaseGMEvent FindEvent(Func<SharedTypes.BaseGMEvent, bool> findPredicate)
        {
            // Searches in cache order, so when several events match, the earliest merged one wins.
            SharedTypes.BaseGMEvent result = _events.FirstOrDefault(findPredicate);
            return result;
        }

        /// <summary>Finds any event by its id.</summary>
        public T GetEventById<T>(int eventId) where T : SharedTypes.BaseGMEvent
        {
            // Negative ids, TestEventId among them, return null without searching, so the test
            // event cannot be reached through this method.
            if (eventId < 0) //TestEventId=-1
                return null;

            T result = _events.OfType<T>().FirstOrDefault(e => e.EventId == eventId);
            return result;
        }

        public IEnumerable<T> GetEvents<T>() where T : SharedTypes.BaseGMEvent
        {
            // The sequence is evaluated lazily over the live cache, so it reflects whatever the
            // cache holds when it is enumerated.
            IEnumerable<T> result = _events.OfType<T>();
            return result;
        }

        /// <summary>Does the full routine of acquiring new amount of currency into the given event.</summary>
        /// <param name="gmEvent">Event to aquire currency for.</param>
        /// <param name="value">Amount of currency.</param>
        /// <param name="source">Source of the currency add, is used in statistics.</param>
        /// <param name="useDropDue">Flag to check CurrencyDropDue before acquiring.</param>
        /// <returns>Result of the operation, false if no currency was acquired.</returns>
        public bool AcquireCurrency(SharedTypes.BaseGMEvent gmEvent, int value, string source, bool useDropDue)
        {
            // Both preconditions throw before any state is read.
            if (gmEvent == null)
                throw new ArgumentNullException("gmEvent");

            if (value <= 0)
                throw new ArgumentOutOfRangeException("value");

            // Drops that honour the due time are refused, with no change made, once
            // CurrencyDropDue is at or before the profile's current time. A due time equal to now
            // already counts as too late.
            if (useDropDue)
            {
                DateTime now = _player.CurrentTime;

                // do not drop, if cheater or just before start/end exchange time
                if (gmEvent.CurrencyDropDue <= now)
                    return false;
            }

            // This relies on the record that CheckProgression created when the event was merged;
            // GetProgression returns null for an event without one.
            SharedTypes.GMEventProgression progression = GetProgression(gmEvent);
            progression.IncreaseCurrency(value);
            // Statistics are reported after the increase and before the commit request.
            _player.StatisticProvider.GMEventsCurrencyDropEvent(gmEvent, source, value);

            CommitProgressionChanges(gmEvent);
            return true;
        }

        /// <summary>
        /// Merge callback. Events missing from the reply are removed, events whose ModifyTime
        /// changed are replaced, and unknown ids are appended. Every replaced or added event is
        /// preprocessed and its progression checked.
        /// </summary>
        private void OnUpdateEvents(SharedTypes.GetGMEventsResult result)
        {
            bool doNotify = false;

            // On a null reply a warning is logged and the updating flag cleared. Both the cache
            // and _datasetVersion are kept, so the next request repeats the same version.
            if (result == null)
            {
                //warning if the result we were waiting for, not invalidate or timeout
                Log.Warning(LogChannels.Missions, "Networking error on gm events updade.");
                _isUpdating = false;
                return;
            }

            // A version of 0 is treated as nothing to apply. The cache and the stored version stay
            // as they are.
            if (result.Version == 0)
            {
                _isUpdating = false;
                return; //either no change or GMEvent feature instert
            }

            _itemsToRemove.Clear();

            var backendEvents = result.Events;

            //remove events that where removed in the new dataset
            for (int i = 0; i < _events.Count; ++i)
            {
                SharedTypes.BaseGMEvent oldEvent = _events[i];

                // Test events are skipped so that a backend reply can neither remove nor replace
                // them.
                if (oldEvent.EventId == TestEventId) //test events are not from backend
                    continue;

                // Linear lookup by id for every cached event, so the loop costs cached count times
                // reply count.
                SharedTypes.BaseGMEvent newEvent = backendEvents.FirstOrDefault(e => e.EventId == oldEvent.EventId);
                if (newEvent == null)
                {
                    doNotify = true;
                    // Only the index is recorded here. Removing inside the loop would shift the
                    // indices still to be visited.
                    _itemsToRemove.Add(i);
                    continue;
                }

                //update timestamp is changed by the client when the content changes
                if (oldEvent.ModifyTime == newEvent.ModifyTime)
                    continue;

                doNotify = true;
                
                //update items
                _events[i] = newEvent;
                PreprocessEvent(newEvent);
                CheckProgression(newEvent);
            }

            // Removing from the highest index down keeps the lower indices valid. For indices [1,
            // 3], index 3 goes first, then 1.
            for (int i = _itemsToRemove.Count - 1; i >= 0; --i)
                _events.RemoveAt(_itemsToRemove[i]);

            //add new events
            foreach (SharedTypes.BaseGMEvent newEvent in backendEvents)
            {
                // Ids that are already cached, including those just replaced, are skipped. So only
                // ids first seen in this reply are appended.
                bool isEventInList = _events.Any(e => e.EventId == newEvent.EventId);
                if (isEventInList)
                    continue;

                doNotify = true;

                _events.Add(newEvent);
                PreprocessEvent(newEvent);
                CheckProgression(newEvent);
            }

            if (doNotify)
            {
                // Counts are rebuilt from the whole cache rather than adjusted, which keeps them
                // in step with removals and replacements.
                _counts.Clear();

                //update counts
                foreach (SharedTypes.BaseGMEvent e in _events)
                {
                    Type t = e.GetType();
                    if (_counts.ContainsKey(t))
                        _counts[t] += 1;
                    else 
                        _counts[t] = 1;
                }

                // The listener is optional and is only called when the cache actually changed.
                if (_player.ChangeListener != null)
                    _player.ChangeListener.UpdateGMEvents();
            }

            // Stored only after a successful merge, so the next request sends the version just
            // applied.
            _datasetVersion = result.Version;
            _isUpdating = false;

            if (!_firstLoadDone)
            {
                _firstLoadDone = true;

                // A result of -1 means no text event qualifies, and then the start dialog flag
                // stays false.
                _showOnStartId = TextEventToShowOnStart();
                if (_showOnStartId >= 0)
                    _showOnStart = true;
            }
        }

        #endregion

        #region Some processing

        /// <summary>
        /// Ensures that a progression record exists for the event and that its EventType matches
        /// the event's runtime type name. A missing record is created with zero values. On a
        /// mismatch, the test event keeps its values and is only retyped; any other event gets a
        /// fresh zeroed record and an error is logged. Roll and zone events then run their own
        /// validation against that record.
        /// </summary>
        public void CheckProgression(SharedTypes.BaseGMEvent gmEvent)
        {
            //get progression by event id or generate new
            SharedTypes.GMEventProgression progression;
            int eventId = gmEvent.EventId;
            string eventType = gmEvent.GetType().Name;

            if (!_data.Events.TryGetValue(eventId, out progression))
            {
                progression = SharedTypes.GMEventProgression.Create(eventId, eventType, 0, 0);
                _data.Events[eventId] = progression;
            }
            //if there is mismatching type, try to fix the type for editor test event or reset the item
            else if (progression.EventType != eventType)
            {
                if (eventId == TestEventId)
                {
                    progression.EventType = eventType;
                }
                else
                {
                    Log.Error(LogChannels.GMEvents, "Wrong progression type for event {0} (required {1}, found {2}). Creating new.", 
                        eventId, eventType, progression.EventType);

                    progression = SharedTypes.GMEventProgression.Create(eventId, eventType, 0, 0);
                    _data.Events[eventId] = progression;
                }
            }

            // Roll events have their parameter arrays resized to the current loot tables.
            SharedTypes.RollGMEvent rollEvent = gmEvent as SharedTypes.RollGMEvent;
            if (rollEvent != null)
            {
                CheckProgression(rollEvent, progression);
            }

            // Zone events are validated by the zone manager against the same record.
            SharedTypes.ZoneGMEvent zoneEvent = gmEvent as SharedTypes.ZoneGMEvent;
            if (zoneEvent != null)
            {
                _zones.ValidateProgression(zoneEvent, progression);
            }
        }

        /// <summary>Tries to find a progression for chosen event.</summary>
        public SharedTypes.GMEventProgression GetProgression(SharedTypes.BaseGMEvent gmEvent)
        {
            SharedTypes.GMEventProgression progression;
            // Returns null, after logging an error, when no record exists for the event id.
            // Callers in this class dereference the result directly.
            if (_data.Events.TryGetValue(gmEvent.EventId, out progression))
                return progression;

            Log.Error(LogChannels.GMEvents, "Progression not found for event {0}", gmEvent.EventId);
            return null;
        }

        /// <summary>Sets a flag to stop gathering changes into a one bucket, instead commit new progression to backend.</summary>
        public void CommitProgressionChanges(SharedTypes.BaseGMEvent gmEvent)
        {
            // Saves locally first and then asks the client for a profile commit with the value the
            // code marks as the shortest delay. The event argument is not passed to either call.
            _player.SaveLocalDeferred();
            Core.Client.RequestProfileCommit(15); //shortest delay
        }

        private void PreprocessEvent(SharedTypes.BaseGMEvent gmEvent)
        {
            // Only roll events are preprocessed. Their shuffle data is regenerated with the
            // profile random and keyed by the LootRandom object.
            SharedTypes.RollGMEvent rollEvent = gmEvent as SharedTypes.RollGMEvent;
            if (rollEvent != null)
            {
                RollGMEventShuffle.GenerateShuffleData(rollEvent.LootRandom, _random.Random);
            }
        }    
    
        private void OnBoostChangeHandler(bool active)
        {
            // Boost changes matter here only to zone events, so they are forwarded straight on.
            _zones.OnBoostChange(active);
        }
        #endregion

        #region Smart GM events

        #region RollEvent (Random)

        /// <summary>Tries to roll a new item id.</summary>
        /// <returns>ItemIndex that was rolled, or -1 if there in no enough currency.</returns>
        public int RollEventPeekRandom(SharedTypes.RollGMEvent rollEvent, bool withPremium)
        {
            // Order of steps: check affordability, pay, pick an item, bump the counters, grant the
            // card, report statistics, commit. Each successful call performs one roll.
            SharedTypes.LootRandom lootRandom = rollEvent.LootRandom;
            SharedTypes.GMEventProgression progression = GetProgression(rollEvent);
            // Returns -1 before any payment when the chosen payment path is disabled or cannot be
            // afforded.
            if (!RollEventRandomEnoughCurrency(progression, lootRandom, withPremium))
                return -1;

            if (withPremium)
            {
                //trying to buy with premium
                if (!_player.Resources.PurchaseItem(ResourceTypes.Premium, lootRandom.PremiumPrice, CurrencyAction.RollEventRandomRoll))
                    throw new NotSupportedException("Purchase for premium failed");
            }
            else
            {
                // Event currency is taken from the progression itself, not from player resources.
                progression.DecreaseCurrency(lootRandom.Price);
            }

            //pick new item
            int itemIndex = lootRandom.FindRequiredItem(progression.IntParams, progression.Counter + 1);

            //if there is no dependend item, choose any random item
            if (itemIndex == -1)
            {
                // r lies in [0, 1) and is mapped by FindItem to an item index, given the current
                // per-item counts.
                float r = (float) _random.Random.NextDouble();
                itemIndex = lootRandom.FindItem(progression.IntParams, r);
            }

            //update the loot progression
            progression.IncreaseCounter();
            // IntParams holds one count per loot position. Its length was fitted by
            // CheckProgression to LootRandom.ProgressionLength, and itemIndex indexes into it.
            progression.IntParams[itemIndex]++;

            // get item card
            SharedTypes.LootRandomItem roll = lootRandom.Items[itemIndex];
            _player.LootSystem.GetAndAddCard(roll.ItemKey, CurrencyAction.RollEventRandomReward);

            //report the roll operation and whole backend update operation
            _player.StatisticProvider.GMEventsDoRollEvent(rollEvent, itemIndex,
                withPremium ? 0 : lootRandom.Price,
                withPremium ? lootRandom.PremiumPrice : 0,
                roll.ItemKey);

            CommitProgressionChanges(rollEvent);
            return itemIndex;
        }

        /// <summary>
        /// A price of 0 or less disables that payment path. Otherwise premium is checked against
        /// the player's collection, and the normal price against the event currency in the
        /// progression.
        /// </summary>
        private bool RollEventRandomEnoughCurrency(SharedTypes.GMEventProgression progression,
            SharedTypes.LootRandom lootRandom, bool withPremium)
        {
            if (withPremium)
            {
                if (lootRandom.PremiumPrice <= 0)
                    return false;

                if (!_player.Collection.HaveEnoughPremium(lootRandom.PremiumPrice))
                    return false;
            }
            else
            {
                if (lootRandom.Price <= 0)
                    return false;

                if (!progression.HasEnoughCurrency(lootRandom.Price))
                    return false;
            }

            return true;
        }

        /// <summary>Reads and updates all progression for the task tree of the given event.</summary>
        public void RollEventUpdateTaskProgression(SharedTypes.RollGMEvent rollEvent, int rollDropIndex = -1)
        {
            SharedTypes.GMEventProgression progression = GetProgression(rollEvent);
            // Only the upper bound is checked. The default of -1, or any negative value, means no
            // dropped item key is passed to the task checks.
            if (rollDropIndex >= progression.IntParams.Length)
                throw new ArgumentOutOfRangeException("rollDropIndex");

            int openedIndex;

            string newItemKey = rollDropIndex >= 0 ? rollEvent.LootRandom.Items[rollDropIndex].ItemKey : null;

            // Repeats until no further task opens, so tasks that unlock one another all open in a
            // single call.
            do
            {
                openedIndex = RollEventCheckTasks(rollEvent, newItemKey);
            } while (openedIndex != -1);

            // The commit is requested even when no task opened.
            CommitProgressionChanges(rollEvent);
        }

        /// <summary>
        /// Opens at most one task per call and returns its index, or -1. A task that requires the
        /// just-dropped item, matched case-insensitively, is stored as ready and taken, and is
        /// reported to statistics. Any other opened task is stored as ready only, waiting for
        /// RollEventTakeTaskReward.
        /// </summary>
        private int RollEventCheckTasks(SharedTypes.RollGMEvent rollEvent, string itemKey = null)
        {
            SharedTypes.LootTask lootTask = rollEvent.LootTask;
            SharedTypes.GMEventProgression progression = GetProgression(rollEvent);

            int newlyOpenedIndex = lootTask.NextOpens(progression.BoolParams, (int) progression.Counter,
                itemKey);

            if (newlyOpenedIndex == -1)
                return -1;

            SharedTypes.LootTaskItem taskItem = lootTask.Items[newlyOpenedIndex];

            // When itemKey is null the comparison is false, so without a dropped item every opened
            // task is stored as ready only.
            if (taskItem.ItemRequired && taskItem.ItemKey.Equals(itemKey, StringComparison.InvariantCultureIgnoreCase))
            {
                progression.BoolParams.StoreProgression(newlyOpenedIndex, true, true);
                _player.StatisticProvider.GMEventsDoTaskEvent(rollEvent, newlyOpenedIndex, taskItem.ItemKey);
            }
            else
            {
                progression.BoolParams.StoreProgression(newlyOpenedIndex, true, false);
            }

            return newlyOpenedIndex;
        }

        public void RollEventTakeTaskReward(SharedTypes.RollGMEvent rollEvent, int taskIndex)
        {
            SharedTypes.GMEventProgression progression = GetProgression(rollEvent);

            // Tasks that are not ready, or whose reward was already taken, return with nothing
            // changed and no commit.
            if (!progression.BoolParams.IsReady(taskIndex))
                return;

            if (progression.BoolParams.IsTaken(taskIndex))
                return;

            //mark as already taken
            progression.BoolParams.StoreProgression(taskIndex, true, true);
            SharedTypes.LootTaskItem taskItem = rollEvent.LootTask.Items[taskIndex];
            _player.LootSystem.GetAndAddCard(taskItem.ItemKey, CurrencyAction.RollEventTaskReward);
            _player.StatisticProvider.GMEventsDoTaskEvent(rollEvent, taskIndex, taskItem.ItemKey);

            CommitProgressionChanges(rollEvent);
        }

        #endregion

        #region Progression normalization

        /// <summary>
        /// Fits IntParams to the loot table's progression length and BoolParams to the task
        /// table's. Whenever a stored array is longer than its table, its original contents are
        /// logged before stripping. A commit is requested once, and only if either normalization
        /// reports a change.
        /// </summary>
        private void CheckProgression(SharedTypes.RollGMEvent rollEvent, SharedTypes.GMEventProgression progression)
        {
            bool needCommit = false;

            int lootRandomLength = rollEvent.LootRandom.ProgressionLength();
            if (progression.IntParams.Length > lootRandomLength)
                Log.Error(LogChannels.GMEvents, "RollEvent {0} has less LootRandom items. Stripping progression. Original: {1}",
                    rollEvent.EventId,
                    progression.IntParamsToString());

            if (progression.NormalizeIntParams(lootRandomLength))
                needCommit = true;

            int lootTaskLength = rollEvent.LootTask.ProgressionLength();
            if (progression.BoolParams.Length > lootTaskLength)
                Log.Error(LogChannels.GMEvents, "RollEvent {0} has less LootTask items. Stripping progression. Original: {1}",
                    rollEvent.EventId,
                    progression.BoolParamsToString());

            if (progression.NormalizeBoolParams(lootTaskLength))
                needCommit = true;

            if (needCommit)
                CommitProgressionChanges(rollEvent);
        }

        #endregion

        #endregion

        #region Text event extension

        public static int TextEventSortingNewest(SharedTypes.TextGMEvent eventA, SharedTypes.TextGMEvent eventB)
        {
            // Negating the comparison sorts the newest StartTime first. With start times A earlier
            // than B, CompareTo gives -1, negated to 1, so B is placed before A.
            int compareResult = -eventA.StartTime.CompareTo(eventB.StartTime);
            return compareResult;
        }

        public bool TextEventGetRead(SharedTypes.TextGMEvent textEvent)
        {
            SharedTypes.GMEventProgression progression = GetProgression(textEvent);
            // A text event counts as read once its progression Counter is above 0.
            bool isRead = progression.Counter > 0;

            return isRead;
        }

        public void TextEventSetRead(SharedTypes.TextGMEvent textEvent)
        {
            SharedTypes.GMEventProgression progression = GetProgression(textEvent);

            // Already read events return without a commit, so repeated calls cost nothing.
            bool isRead = progression.Counter > 0;
            if (isRead)
                return;

            progression.Counter = 1;
            CommitProgressionChanges(textEvent);
        }

        /// <summary>
        /// Set on the first load when a qualifying text event exists; cleared by
        /// TextEventStartDialogSetShown.
        /// </summary>
        private bool _showOnStart;
        /// <summary>
        /// Filled on the first load. Until then it keeps the int default of 0.
        /// </summary>
        private int _showOnStartId;

        public bool TextEventStartDialogNeedShow()
        {
            return _showOnStart;
        }

        public void TextEventStartDialogSetShown()
        {
            _showOnStart = false;
        }

        int IGMEventManager.TextEventToShowFirst()
        {
            // Returns the id chosen on the first load, or -1 when none qualified.
            return _showOnStartId;
        }

        private int TextEventToShowOnStart()
        {
            // The list is copied so it can be sorted without touching the cache.
            var texts = GetEvents<SharedTypes.TextGMEvent>()
                .Where(e => e.ShowOnStart)
                .ToList();

            texts.Sort(TextEventSortingNewest);

            foreach (SharedTypes.TextGMEvent text in texts)
            {
                // Events not marked HideIfViewed qualify whether read or not. Those marked
                // HideIfViewed qualify only while unread. The newest qualifying event wins.
                if (!text.HideIfViewed)
                    return text.EventId;

                bool isRead = TextEventGetRead(text);
                if (!isRead)
                    return text.EventId;
            }

            // no campaign or not campaign we havent viewed
            return -1;
        }
        #endregion
    }

    public static partial class GMEventsExt
    {
        #region bullshitting

        /// <summary>Value for indexes, ids when there is no meningfull data.</summary>
        public const int Undefined = -1;

        /// <summary>Indicator that point to field or some process internal fuckup.</summary>
        public const int Failed = -1;

        /// <summary>Specialized Undefined value for UI during capsule process.</summary>
        public const int NoneRolled = -1;


        public const string RollEventCurrencyAd = "video_gmevent";

        public const string StatFieldEventId = "gm_event_id";
        public const string StatFieldDropSource = "drop_source";
        public const string StatFieldDropAmount = "drop_amount";
        public const string StatFieldItemId = "item_id";
        public const string StatFieldCurrencyPrice = "currency_price";
        public const string StatFieldPremiumPrice = "premium_price";
        public const string StatFieldLoot = "loot";

        /// <summary>Buy pack drop source for event's currency.</summary>
        public const string StatDropBuyPack = "currency_drop_buy_pack";
        /// <summary>Ad watch drop source for event's currency.</summary>
        public const string StatDropAdWatch = "currency_drop_ad_watch";
        /// <summary>Battle win drop source for event's currency.</summary>
        public const string StatDropBattleWin = "currency_drop_battle_win";
        /// <summary>Map chest drop source for event's currency.</summary>
        public const string StatDropMapChest = "currency_drop_map_chest";
        /// <summary>Mission award drop source for event's currency.</summary>
        public const string StatDropMission = "currency_drop_mission";
        /// <summary>Ad watch result drop source for event's currency.</summary>
        public const string StatDropTaskTier1 = "currency_drop_task_1";
        /// <summary>Boss fight result pack drop source for event's currency.</summary>
        public const string StatDropTaskTier2 = "currency_drop_task_2";
        /// <summary>Siege result pack drop source for event's currency.</summary>
        public const string StatDropTaskTier3 = "currency_drop_task_3";
        #endregion

        #region Currency

        /// <summary>
        /// Templates whose {0} is replaced by the event's currency code.
        /// </summary>
        private const string CurrencyTitle = "evc_{0}_title";
        private const string CurrencyDescription = "evc_{0}_desc";
        private const string CurrencyDescriptionInfocard = "evc_{0}_desc_infocard";
        private const string CurrencyIcon = "evc_{0}_icon";
        private const string CurrencySmallTexture = "evc_{0}_small";
        private const string CurrencyLargeTexture = "evc_{0}_large";

        public const string WarningNotEnoughCurrency = "gmevent_warning_not_enough_currency";

        public static string GetCurrencyTitleKey(string currencyCode)
        {
            // The whole key is lowercased, so a code "Gem" gives "evc_gem_title".
            string localizationKey = string.Format(CurrencyTitle, currencyCode).ToLower();
            return localizationKey;
        }

        public static string GetCurrencyDescriptionKey(this string currencyCode, bool infocard = false)
        {
            string template = infocard ? CurrencyDescriptionInfocard : CurrencyDescription;
            // Unlike the other keys, this one is not lowercased: "Gem" gives "evc_Gem_desc", or
            // "evc_Gem_desc_infocard" when infocard is true.
            string localizationKey = string.Format(template, currencyCode);
            return localizationKey;
        }

        public static string GetCurrencyIconName(this string currencyCode)
        {
            string textureName = string.Format(CurrencyIcon, currencyCode).ToLower();
            return textureName;
        }

        public static string GetCurrencySmallCardTexture(string currencyCode)
        {
            string textureName = string.Format(CurrencySmallTexture, currencyCode).ToLower();
            return textureName;
        }

        public static string GetCurrencyLargeCardTexture(string currencyCode)
        {
            string textureName = string.Format(CurrencyLargeTexture, currencyCode).ToLower();
            return textureName;
        }

        #endregion

        #region Common

        public static PlayerResource CreateCurrencyResource(this SharedTypes.BaseGMEvent gmEvent, int amount)
        {
            // Builds a resource carrying the amount, the event's currency code and the event id.
            PlayerResource resource = PlayerResource.CreateGMCurrency(amount, gmEvent.CurrencyCode, gmEvent.EventId);
            return resource;
        }

        public static bool AdWatchAvailable(this SharedTypes.BaseGMEvent gmEvent)
        {
            // Ads need both a positive currency reward on the event and a rewarded video reported
            // as available by Core.
            if (gmEvent.CurrencyForAd <= 0)
                return false;

            if (!Core.SupersonicManager.RewardedVideoAvailability)
                return false;

            return true;
        }

        /// <summary>Gets the number of minutes till next ad can be watched.</summary>
        public static int AdWatchCooldown(this SharedTypes.BaseGMEvent gmEvent)
        {
            // Reads the progression through the global profile rather than an injected manager.
            PlayerProfile profile = Core.PlayerProfile;
            SharedTypes.GMEventProgression progression = profile.GMEventManager.GetProgression(gmEvent);
            DateTime now = profile.CurrentTime;

            DateTime nextEventTime = progression.AdWatchTimeStamp + TimeSpan.FromMinutes(gmEvent.CurrencyForAdCooldown);

            if (now >= nextEventTime)
                return 0;

            // Partial minutes round up. With a 30-minute cooldown and the ad watched 10.5 minutes
            // ago, 19.5 remaining gives 20.
            return (int)Math.Ceiling((nextEventTime - now).TotalMinutes);
        }

        /// <summary>Call if the ad was watched to start cooldown.</summary>
        public static void AdWatchCooldownUpdate(this SharedTypes.BaseGMEvent gmEvent)
        {
            PlayerProfile profile = Core.PlayerProfile;
            SharedTypes.GMEventProgression progression = profile.GMEventManager.GetProgression(gmEvent);
            DateTime now = Core.PlayerProfile.CurrentTime;
            // Restarts the cooldown from the profile's current time, then commits.
            progression.AdWatchTimeStamp = now;
            profile.GMEventManager.CommitProgressionChanges(gmEvent);
        }

        #endregion

        #region CurrencyDrop

        public static SharedTypes.BaseGMEvent CurrencyDropBattleWin(this IGMEventManager eventManager)
        {
            DateTime dropTime = Core.PlayerProfile.CurrentTime;
            // Picks the first cached event with a positive battle-win amount whose drop due time
            // is still after now.
            return eventManager.FindEvent(e => e.CurrencyForBattleWin > 0 && e.CurrencyDropDue > dropTime);
        }

        public static SharedTypes.BaseGMEvent CurrencyDropMapChest(this IGMEventManager eventManager)
        {
            DateTime dropTime = Core.PlayerProfile.CurrentTime;
            return eventManager.FindEvent(e => e.CurrencyForMapChest > 0 && e.CurrencyDropDue > dropTime);
        }

        public static SharedTypes.BaseGMEvent CurrencyDropMission(this IGMEventManager eventManager)
        {
            DateTime dropTime = Core.PlayerProfile.CurrentTime;
            return eventManager.FindEvent(e => e.CurrencyForMission > 0 && e.CurrencyDropDue > dropTime);
        }

        public static SharedTypes.BaseGMEvent CurrencyDropTask(this IGMEventManager eventManager, int tier)
        {
            DateTime dropTime = Core.PlayerProfile.CurrentTime;
            // Tiers 0, 1 and 2 map to CurrencyForTask1, CurrencyForTask2 and CurrencyForTask3; any
            // other tier finds nothing.
            switch (tier)
            {
                case 0:
                    return eventManager.FindEvent(e => e.CurrencyForTask1 > 0 && e.CurrencyDropDue > dropTime);
                case 1:
                    return eventManager.FindEvent(e => e.CurrencyForTask2 > 0 && e.CurrencyDropDue > dropTime);
                case 2:
                    return eventManager.FindEvent(e => e.CurrencyForTask3 > 0 && e.CurrencyDropDue > dropTime);
                default:
                    return null;
            }
        }

        public static int CurrencyDropTask(this SharedTypes.BaseGMEvent gmEvent, int tier)
        {
            // Same tier mapping as above, but returning the raw amount, with 0 for unknown tiers.
            switch (tier)
            {
                case 0:
                    return gmEvent.CurrencyForTask1;
                case 1:
                    return gmEvent.CurrencyForTask2;
                case 2:
                    return gmEvent.CurrencyForTask3;
                default:
                    return 0;
            }
        }

        public static ConstantData.BoostedValueI FinalDropForBattleWin(this SharedTypes.BaseGMEvent gmEvent)
        {
            // The boost state comes from the static BoostManager.Active, not from the player's
            // boost manager instance.
            bool isBoosted = BoostManager.Active;
            int value = gmEvent.CurrencyForBattleWin;
            // The wrappers below use the Total of this boosted result as the amount to acquire.
            var finalCount = ConstantData.BoostEventDropAddValue(value, isBoosted);
            return finalCount;
        }

        public static ConstantData.BoostedValueI FinalDropForMapChest(this SharedTypes.BaseGMEvent gmEvent)
        {
            bool isBoosted = BoostManager.Active;
            int value = gmEvent.CurrencyForMapChest;
            var finalCount = ConstantData.BoostEventDropAddValue(value, isBoosted);
            return finalCount;
        }

        public static ConstantData.BoostedValueI FinalDropForMission(this SharedTypes.BaseGMEvent gmEvent)
        {
            bool isBoosted = BoostManager.Active;
            int value = gmEvent.CurrencyForMission;
            var finalCount = ConstantData.BoostEventDropAddValue(value, isBoosted);
            return finalCount;
        }

        public static ConstantData.BoostedValueI FinalDropForTask(this SharedTypes.BaseGMEvent gmEvent, int tier)
        {
            bool isBoosted = BoostManager.Active;
            int value = gmEvent.CurrencyDropTask(tier);
            var finalCount = ConstantData.BoostEventDropAddValue(value, isBoosted);
            return finalCount;
        }

        #region Convenient wrappers

        public static bool AcquireDropAdWatch(this IGMEventManager eventManager, SharedTypes.BaseGMEvent gmEvent)
        {
            // Ad drops use the unboosted amount and skip the due-time check.
            int value = gmEvent.CurrencyForAd;
            return value > 0 && eventManager.AcquireCurrency(gmEvent, value, StatDropAdWatch, false);
        }

        public static bool AcquireDropBattleWin(this IGMEventManager eventManager, SharedTypes.BaseGMEvent gmEvent)
        {
            int value = gmEvent.FinalDropForBattleWin().Total;
            // The boosted amount is used, and the due time is checked. A total of 0 returns false
            // without calling AcquireCurrency, so the range exception there is never reached.
            return value > 0 && eventManager.AcquireCurrency(gmEvent, value, StatDropBattleWin, true);
        }

        public static bool AcquireDropMapChest(this IGMEventManager eventManager, SharedTypes.BaseGMEvent gmEvent)
        {
            int value = gmEvent.FinalDropForMapChest().Total;
            return value > 0 && eventManager.AcquireCurrency(gmEvent, value, StatDropMapChest, true);
        }

        public static bool AcquireDropMission(this IGMEventManager eventManager, SharedTypes.BaseGMEvent gmEvent)
        {
            int value = gmEvent.FinalDropForMission().Total;
            return value > 0 && eventManager.AcquireCurrency(gmEvent, value, StatDropMission, true);
        }

        public static bool AcquireDropTask(this IGMEventManager eventManager, SharedTypes.BaseGMEvent gmEvent, int tier)
        {
            int value = gmEvent.FinalDropForTask(tier).Total;
            string statDropSource;

            // The tier selects the statistic source. An unknown tier returns false before anything
            // is acquired.
            switch (tier)
            {
                case 0:
                    statDropSource = StatDropTaskTier1;
                    break;
                case 1:
                    statDropSource = StatDropTaskTier2;
                    break;
                case 2:
                    statDropSource = StatDropTaskTier3;
                    break;
                default:
                    return false;
            }

            return value > 0 && eventManager.AcquireCurrency(gmEvent, value, statDropSource, true);
        }

        public static bool AcquireDropResource(this IGMEventManager eventManager, SharedTypes.BaseGMEvent gmEvent, CurrencyAction currencyAction, int value)
        {
            // The enum name is the statistic source. The due time is not checked.
            bool result = value > 0 && eventManager.AcquireCurrency(gmEvent, value, currencyAction.ToString(), false);
            return result;
        }
        #endregion

        #endregion

        #region Misc

        public static int GetRollEventsCount(this IGMEventManager manager)
        {
            // While GM events are locked for the player, every helper in this region reports
            // nothing: 0, -1 or an empty sequence.
            if (!Core.PlayerProfile.IsUnlocked(GameBonus.UnlockGMEvents))
                return 0;

            return manager.GetEventsCount<SharedTypes.RollGMEvent>();
        }

        public static int GetActiveRollEventId(this IGMEventManager manager)
        {
            if (!Core.PlayerProfile.IsUnlocked(GameBonus.UnlockGMEvents))
                return -1;

            // Takes the first roll event in cache order, or -1 when there is none.
            SharedTypes.BaseGMEvent e = manager.FindEvent(ev => ev is SharedTypes.RollGMEvent);
            int eventId = e != null ? e.EventId : -1;
            return eventId;
        }

        public static int GetTextEventsCount(this IGMEventManager manager)
        {
            if (!Core.PlayerProfile.IsUnlocked(GameBonus.UnlockGMEvents))
                return 0;

            return manager.GetEventsCount<SharedTypes.TextGMEvent>();
        }

        public static IEnumerable<SharedTypes.TextGMEvent> GetTextEvents(this IGMEventManager manager)
        {
            if (!Core.PlayerProfile.IsUnlocked(GameBonus.UnlockGMEvents))
                return Enumerable.Empty<SharedTypes.TextGMEvent>();

            IEnumerable<SharedTypes.TextGMEvent> collection = manager.GetEvents<SharedTypes.TextGMEvent>();
            return collection;
        }

        public static int IndexOfEvent(this List<SharedTypes.TextGMEvent> collection, int eventId)
        {
            int initIndex = -1;
            // Linear search by id that returns the first matching position, or -1.
            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i].EventId == eventId)
                    return i;
            }

            return initIndex;
        }
        #endregion
    }

    public static class RollGMEventShuffle
    {
        /// <summary>
        /// Static store of shuffled item orders, keyed by LootRandom instance. Entries are only
        /// added or overwritten here, and are shared across all managers.
        /// </summary>
        private static readonly Dictionary<SharedTypes.LootRandom, IList<int>> ShuffleData = new Dictionary<SharedTypes.LootRandom, IList<int>>();

        public static IList<int> GetShuffleData(this SharedTypes.LootRandom lootRandom)
        {
            if (lootRandom == null)
                throw new ArgumentNullException("lootRandom");

            IList<int> result;
            if (ShuffleData.TryGetValue(lootRandom, out result))
                return result;

            // Null means no shuffle has been generated for this table, for example before its
            // event was merged.
            return null;
        }

        public static void GenerateShuffleData(this SharedTypes.LootRandom lootRandom, Random random)
        {
            if (lootRandom == null)
                throw new ArgumentNullException("lootRandom");

            if (random == null)
                throw new ArgumentNullException("random");

            List<int> generated = new List<int>();
            // Only enabled items take part. Their original indices are kept, so enabled items at
            // 0, 2 and 3 give the list [0, 2, 3].
            for (int i = 0; i < lootRandom.Items.Count; i++)
            {
                if (lootRandom.Items[i].Enabled)
                    generated.Add(i);
            }

            // The order is shuffled with the given random, for example into [3, 0, 2], and then
            // replaces any earlier entry for this table.
            generated.Shuffle(random);

            ShuffleData[lootRandom] = generated;
        }
    }
}
