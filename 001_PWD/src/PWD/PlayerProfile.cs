/*
 * Holds a player's profile state and the rules that change it. The state lives in a versioned data
 * object that stays null until a profile is loaded or built with InitWithEmptyData. Building a
 * fresh profile needs the world map info set first and the current time synced. It then sets zone
 * and map-point states, startup currencies, cards and decks, the player name and the first quests,
 * with UI change notices held back until the end. Other members read counts cached from that data,
 * record login and payment figures, hand out saved lost loot, and apply session results to PvE
 * points and rewards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;



using NivalCrypt;

using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;

using BELVANEX;

namespace PWD
{
	public partial class PlayerProfile : IPlayerProfileRandom, IPlayerProfileCommon, IPlayerProfileStatistic
	{
        #region UI message strings

        /// <summary>
        /// Localization key for the mail text used when a reward is sent as a message instead of
        /// being granted at once.
        /// </summary>
        private const string SessionWinMailMessage = "session_win_mail";

		#endregion

		#region memebers and properties

		/// <summary>
		/// Stamped into FixVersion of every profile built by InitWithEmptyData.
		/// </summary>
		public const int CURRENT_FIX_VERSION = 1;
		private VersionedPlayerProfileData _versionedData = null;
		/// <summary>
		/// Reads straight through _versionedData, so any member that uses it needs IsValid to be
		/// true first or it throws a NullReferenceException.
		/// </summary>
		private PlayerProfileData _data
		{
			get
			{
				return _versionedData.Data;
			}
		}
        
		private string _automaticPlayerName = string.Empty;
		private string _defaultPlayerName = string.Empty;
		private Dictionary<SocialNetwork, PlayerProfile.SocialIdStatus> _currentSocialIds = new Dictionary<SocialNetwork, PlayerProfile.SocialIdStatus>();

        // state
		private int _asyncOperationToken = 0;
		private DateTime _currentTime = default(DateTime);
		public bool IsCurrentTimeValid { get; private set; }
		/// <summary>
		/// Throws until IsCurrentTimeValid is set, so every member that reads CurrentTime depends
		/// on the time sync having happened.
		/// </summary>
		public DateTime CurrentTime
		{
			get
			{
				if(!IsCurrentTimeValid)
				{
					throw new Exception("PlayerProfile.Current time is used before time sync");
				}
				return _currentTime;
			}
		}
		public DateTime SyncedRealTime
		{
			get
			{
				return _asyncRequestService.SyncedRealTime;
			}
		}
		public DateTime NextBonusTime
		{
			get
			{
				return _data.NextBonusTime;
			}
		}
		public int WinInRowCount
		{
			get
			{
				return _data.WinInRowCount;
			}
        }

        public bool _pendingLocalSave = false;

        private DateTime _uiMessagesNextCleanupTime = default(DateTime);

        // calculated cache data
        private int _forSaleZonesCount = -1;
        /// <summary>
        /// Counted lazily and cached, with a value below zero marking it as not yet counted;
        /// InitWithEmptyData sets it to 0 because every zone starts Locked.
        /// </summary>
        public int ForSaleZonesCount
        {
            get
            {
                if(_forSaleZonesCount < 0)
                {
                    _forSaleZonesCount = 0;
                    foreach(var kv in _data.ZonesState)
                    {
                        // Zones in the ForSale state are counted, except the one named "ZoneTest".
                        if(kv.Value == MapZoneState.ForSale && kv.Key != "ZoneTest")
                        {
                            _forSaleZonesCount++;
                        }
                    }
                }
                return _forSaleZonesCount;
            }
        }

        private List<MapPointState> _activePves;
        /// <summary>
        /// Built once from the visible, non-test points of the raid, endless and replayable
        /// containers, in that order; the list stays as built until the field is set back to null.
        /// </summary>
        public List<MapPointState> ActivePves
        {
            get
            {
                if (_activePves == null)
                {
                    _activePves = new List<MapPointState>();
                    foreach (var pvePointState in _data.RaidsState.Points)
                    {
                        if (pvePointState.Visibility == MapPointVisibility.Visible && !pvePointState.IsTest)
                        {
                            _activePves.Add(pvePointState);
                        }
                    }
                    foreach (var pvePointState in _data.EpvesState.Points)
                    {
                        if (pvePointState.Visibility == MapPointVisibility.Visible && !pvePointState.IsTest)
                        {
                            _activePves.Add(pvePointState);
                        }
                    }
                    foreach (var pvePointState in _data.RpvesState.Points)
                    {
                        if (pvePointState.Visibility == MapPointVisibility.Visible && !pvePointState.IsTest)
                        {
                            _activePves.Add(pvePointState);
                        }
                    }
                }
                return _activePves;
            }
        }

        private System.Random _random = new System.Random(DateTime.Now.Millisecond);

        /// <summary>
        /// Gives the managers that take this profile as IPlayerProfileRandom one shared generator.
        /// </summary>
        System.Random IPlayerProfileRandom.Random
        {
            get
            {
                return _random;
            }
        }

        double IPlayerProfileRandom.GetNextRandom()
        {
            return _random.NextDouble();
        }
        
        // other objects
		private WorldMapInfo _worldMapInfo = null;
        /// <summary>
        /// The profile itself is passed to several managers as more than one of its interfaces.
        /// Content is created before LootSystem because LootSystem takes it as an argument. The PvP
        /// manager is left unset here; InitWithEmptyData creates it when it is still null.
        /// </summary>
        public PlayerProfile(IStatisticProvider statisticProvider, PlayerProfile.LocalSaveMode localSaveMode, string deviceId)
		{
            _statisticProvider = statisticProvider;
            _taskManager = new TaskManager(this, this, this);
            _bonusManager = new BonusManager(this);
            _contextOfferManager = new ContextOfferManager(this, this, this);
            _timeOfferManager = new TimeOfferManager(this, this, this);
            Content = new PlayerProfileContent(this);
            _gmEventManager = new GMEventManager(this, this);
            _boostManager = new BoostManager(this);
            _chatManager = new ChatManager();
            LootSystem = new LootSystem(this, Content, this);
			_currentTime = default(DateTime);
			_localSaveMode = localSaveMode;
			_deviceId = deviceId;
		}

        public TaskManager TaskManager {
            get { return _taskManager; }
        }

        public BonusManager BonusManager {
            get { return _bonusManager; }
        }

        public ContextOfferManager ContextOfferManager {
            get { return _contextOfferManager; }
        }

        public TimeOfferManager TimeOfferManager {
            get { return _timeOfferManager; }
        }

        public ShipManager ShipManager {
            get { return _shipManager; }
        }

        public PvpManager PvpManager {
            get { return _pvpManager; }
        }

        public IStatisticProvider StatisticProvider
        {
            get { return _statisticProvider; }
        }

        /// <summary>
        /// Returns null while _blockSendingUiChanges is set, which is why every caller checks for
        /// null before sending a notice.
        /// </summary>
        public IChangeListener ChangeListener {
            get { return _blockSendingUiChanges ? null : _changeListener; }
        }

        public IGMEventManager GMEventManager {
            get { return _gmEventManager; }
        }

        public IBoostManager BoostManager {
            get { return _boostManager; }
        }

        public IChatManager ChatManager {
            get { return _chatManager; }
        }

		private IStatisticController _statisticController;
        private IStatisticProvider _statisticProvider;
        private TaskManager _taskManager;
        private ShipManager _shipManager;
        private PvpManager _pvpManager;
		private BonusManager _bonusManager;
		public PlayerProfileRegistry Registry { get; private set; }
		public PlayerProfileCardCollection Collection { get; private set; }
		public PlayerProfileTalents Talents { get; private set; }
		public PlayerProfileTutorial Tutorial { get; private set; }
		public LootSystem LootSystem { get; private set; }
		public PlayerProfileResources Resources { get; private set; }
		public PlayerProfileRandomShop RandomShop { get; private set; }
        public RewardedVideoManager RewardedVideoManager { get; private set; }
		private LocalSaveMode _localSaveMode;
		private ContextOfferManager _contextOfferManager;
		private TimeOfferManager _timeOfferManager;
        public PlayerProfileContent Content { get; private set; }
        private readonly GMEventManager _gmEventManager;
        private readonly BoostManager _boostManager;
        private readonly ChatManager _chatManager;
        private const string PLAYER_DATA_KEY = "player_data";
		private string _deviceId;
		
        private IPlayerProfileAsyncRequestService _asyncRequestService;
		
		// gameplay
		public bool IsUnlocked(GameBonus bonus)
		{
			// A bonus stored in UnlockedBonuses counts as unlocked whatever its kind.
			if(_data.UnlockedBonuses.ContainsKey(bonus))
			{
				return true;
			}

			// The listed bonuses can also unlock by player level; any other bonus not in
			// UnlockedBonuses stays locked.
			if(bonus == GameBonus.UnlockHardMode ||
			   bonus == GameBonus.UnlockEvolve ||
			   bonus == GameBonus.UnlockMail ||
			   bonus == GameBonus.UnlockQuests ||
			   bonus == GameBonus.UnlockShop ||
			   bonus == GameBonus.UnlockRunes ||
			   bonus == GameBonus.UnlockCardSelling ||
			   bonus == GameBonus.UnlockCollection ||
			   bonus == GameBonus.UnlockFriendCards ||
			   bonus == GameBonus.UnlockFuse ||
               bonus == GameBonus.UnlockShip ||
               bonus == GameBonus.UnlockLeagues ||
               bonus == GameBonus.UnlockGMEvents
               )
			{
				// A negative level means the bonus has no level unlock. For example, if the level
				// returned is 5, a player at level 4 gets false and one at level 5 gets true.
				int lvl = ConstantData.GetMaxLevelForBonus(bonus);
				if(lvl < 0)
				{
					return false;
				}
				return lvl <= Level;
			}
			return false;
		}

		public string PlayerName
		{
			get
			{
				return _data.Name;
			}
		}

		public void SetDefaultPlayerName(string name)
		{
			_defaultPlayerName = name;
		}

		/// <summary>
		/// An empty value keeps the name stored earlier, but the attempt still runs, so a name
		/// given before the profile loads is applied by a later call once IsValid holds.
		/// </summary>
		public void SetAutomaticName(string value)
		{
			if(!string.IsNullOrEmpty(value))
			{
				_automaticPlayerName = value;
			}
			TrySetAutomaticName();
		}

		public void SetName(string value)
		{
			if(!IsValid)
			{
				throw new Exception("Cannot set name when profile is not fully loaded");
			}

			// The async request service is committed only when the name actually changed; a null
			// or empty name does nothing.
			if(DoSetName(value))
            {
				_asyncRequestService.Commit();
			}
		}

		private bool DoSetName(string value)
		{
            if(string.IsNullOrEmpty(value))
            {
                return false;
            }

            // Setting this flag stops TrySetAutomaticName from ever replacing a name the player
            // chose.
            _data.IsPlayerNameSet = true;

            _data.Name = value;

            if(ChangeListener != null)
            {
                ChangeListener.UpdatePlayerName(_data.Name);
            }

            return true;
		}

		private void TrySetAutomaticName()
		{
			// Applies only with a pending name, loaded data and no name chosen by the player.
			if(!string.IsNullOrEmpty(_automaticPlayerName) && IsValid && !_data.IsPlayerNameSet)
			{
				Log.Info(LogChannels.PlayerProfile, "Setting automatic name to " + _automaticPlayerName);
				_data.Name = _automaticPlayerName;
				// Clearing the pending name makes the automatic name apply at most once per value
				// given.
				_automaticPlayerName = string.Empty;
				if(ChangeListener != null)
				{
					ChangeListener.UpdatePlayerName(_data.Name);
				}
			}
		}
		
		public double PVPRating
		{
			get
			{
				return _data.CachedPvpRating;
			}
		}

        public int TotalRevenue
        {
            get
            {
                return _data.TotalRevenue;
            }
        }

		public bool IsValid
		{
			get
			{
				return _versionedData != null;
			}
        }

		/// <summary>
		/// Writes each update into the public field of the parameters object whose name matches the
		/// parameter's enum name; updates that match no field are skipped.
		/// </summary>
		public void UpdateMapLevelParameters(MapLevelParameters parameters, List<MapLevelParameterUpdate> updatedParameters)
		{
			Type parametersType = parameters.GetType();
			FieldInfo[] fields = parametersType.GetFields();

			// Field names of the runtime type become the lookup keys.
			Dictionary<string /* Name */, FieldInfo> fieldsDict = fields.ToDictionary(f => f.Name);

			foreach (MapLevelParameterUpdate newFieldValue in updatedParameters)
			{
				string fieldName = newFieldValue.Parameter.ToString();
                SecureInt newValue = newFieldValue.Value;

				FieldInfo parameterField;
				bool inDict = fieldsDict.TryGetValue(fieldName, out parameterField);

				if (inDict && parameterField != null)
				{
					// FieldInfo.SetValue throws an ArgumentException if the field's type cannot
					// take a SecureInt.
					parameterField.SetValue(parameters, newValue);

					Log.Info(LogChannels.PlayerProfile, "Updating parameter {0} = {1}", fieldName, newValue);
				}
			}
		}

		/// <summary>
		/// Must be called before InitWithEmptyData, which reads its zones and points.
		/// </summary>
		public void SetWorldMapInfo(WorldMapInfo info)
		{
			_worldMapInfo = info;
			_worldMapInfo.Update();
		}

        private PWD.PlayerProfile.IChangeListener _changeListener;
        public void SetChangeListener(PWD.PlayerProfile.IChangeListener listener)
        {
            _changeListener = listener;
        }
		private bool _blockSendingUiChanges = false;
        /// <summary>
        /// The service can be assigned only once; a second call throws.
        /// </summary>
        public void SetAsyncRequestService(IPlayerProfileAsyncRequestService service)
        {
			if(_asyncRequestService != null)
			{
				throw new Exception("Attemp to re-assign async request service");
			}
            _asyncRequestService = service;
        }
        public bool IsInitialized
        {
            get
            {
                return _versionedData != null;
            }
        }
        /// <summary>
        /// After this call IsValid and IsInitialized are false, and data-backed members can't be
        /// used until data is loaded or built again.
        /// </summary>
        public void Invalidate()
        {
            _versionedData = null;
        }

		private DateTime _lastTimeWarningTime;
		private string _lastWinPvePointName;
		private MapPointState[] _friendHelpPointStates;
		/// <summary>
		/// Builds a complete starting profile. It needs SetWorldMapInfo called first and a synced
		/// time, since CurrentTime throws without one.
		/// </summary>
		public void InitWithEmptyData(string playerName)
		{
			// UI change notices are held back while the profile is only partly built; they are
			// released at the end of the method.
			_blockSendingUiChanges = true;
			// A new profile starts its version chain with no base commit, a freshly generated
			// commit id and sequence 1.
			_versionedData = new VersionedPlayerProfileData();
			_versionedData.Version.BaseCommitId = string.Empty;
			_versionedData.Version.CommitId = VersionedPlayerProfileData.GenerateCommitId();
			_versionedData.Version.Sequence = 1;
			_versionedData.Data = new PlayerProfileData();
			_versionedData.Data.Level = 1;
			_versionedData.Data.ActualLevel = 1;
			_data.LastUpdatedTimeUtc = default(DateTime);
			_data.FixVersion = CURRENT_FIX_VERSION;

			// Every zone starts Locked; the starting zone is unlocked further down.
			foreach(MapZoneInfo zone in _worldMapInfo.Zones)
			{
				_data.ZonesState[zone.Name] = MapZoneState.Locked;
			}
            // Matches the all-Locked state, so ForSaleZonesCount does not need to count again.
            _forSaleZonesCount = 0;

			// points
			_data.MinesState = new PointsStateContainer<MinePointState>();
			// The PvP manager must exist before the point loop, which writes league mine states
			// into it instead of into _data.
			if(PvpManager == null)
				_pvpManager = new PvpManager(this);
			_data.EpvesState = new PointsStateContainer<EpvePointState>();
			_data.StoriesState = new PointsStateContainer<StoryPointState>();
			_data.BonusesState = new PointsStateContainer<BonusPointState>();
			_data.RaidsState = new PointsStateContainer<RaidPointState>();
			_data.RpvesState = new PointsStateContainer<RpvePointState>();
			_data.LootData = new PlayerProfileLootData();
			// Each container is initialized after all of them are created.
			foreach(IPointsStateContainer container in _data.PointsContainers())
			{
				container.Init();
			}
			
			// Each map point gets a Locked state in the container for its type, keyed by point
			// name; a later point with the same name overwrites an earlier one, and types with no
			// case are skipped.
			foreach(MapPointInfo pointInfo in _worldMapInfo.Points)
			{
				switch(pointInfo.Type)
				{
				case MapPointType.FriendPve:
					_data.FriendPvesState[pointInfo.Name] = new MapPointState
					{
						PointName = pointInfo.Name,
						Visibility = MapPointVisibility.Locked,
					};
					break;
					
				case MapPointType.Story:
					_data.StoriesState[pointInfo.Name] = new StoryPointState
					{
						PointName = pointInfo.Name,
						Visibility = MapPointVisibility.Locked,
					};
					break;
					
				case MapPointType.Mine:
					_data.MinesState[pointInfo.Name] = new MinePointState
					{
						PointName = pointInfo.Name,
						Visibility = MapPointVisibility.Locked,
					};
					break;

				case MapPointType.LeagueMine:
					PvpManager.MineStates [pointInfo.Name] = new LeagueMinePointState {
						PointName = pointInfo.Name,
						Visibility = MapPointVisibility.Locked,
						MineState = LeagueMineState.New,
					};
					break;

				case MapPointType.Endless:
					_data.EpvesState[pointInfo.Name] = new EpvePointState
					{
						PointName = pointInfo.Name,
						Visibility = MapPointVisibility.Locked,
					};
					break;
				
				case MapPointType.Bonus:
					_data.BonusesState[pointInfo.Name] = new BonusPointState
					{
						PointName = pointInfo.Name,
						Visibility = MapPointVisibility.Locked,
					};
					break;
					
				case MapPointType.RaidPve:
					_data.RaidsState[pointInfo.Name] = new RaidPointState
					{
						PointName = pointInfo.Name,
						Visibility = MapPointVisibility.Locked,
					};
					break;

				case MapPointType.ReplayablePve:
					_data.RpvesState[pointInfo.Name] = new RpvePointState
					{
						PointName = pointInfo.Name,
						Visibility = MapPointVisibility.Locked,
					};
					break;
					
				default:
					break;
				}
			}

			_data.TalentsData.UnlockedSlotCount = 1;

			// The resource and card steps below come after this call and need the Resources and
			// Collection properties to be set by then.
			FillTransientData();
			
			// initial loot
			Resources.UpdateResource(ResourceTypes.Prime, ConstantData.StartupPrime, CurrencyAction.Startup, EssenceTypes.Air);
			Resources.UpdateResource(ResourceTypes.Premium, ConstantData.StartupPremium, CurrencyAction.Startup, EssenceTypes.Air);
            Resources.UpdateResource(ResourceTypes.Keys, ConstantData.StartupKeys, CurrencyAction.Startup, EssenceTypes.Air);
			
            // open starting zone
			UnlockZone("Zone01_Start", false, true, true);
			
			Collection.UpdateMaxOtherCardCount();
			Collection.UpdateMaxRuneCardCount();

			// Each entry pairs an object id with a flag. A flagged card goes into the deck slot
			// equal to its index, but only while the index is below the deck size. For example,
			// with five flagged towers and a deck size of 4, the first four are slotted and the
			// fifth only joins the collection.
			for(int i=0; i<ConstantData.StartupTowers.Length; i++)
			{
				var data = ConstantData.StartupTowers[i];
				var towerCard = CardInstanceHelper.InstantiateCardFromObject(data.Item1, CurrencyAction.Startup);
				Collection.AddCard(towerCard);
				if (i < Collection.TowerDeckSize && data.Item2)
				{
					Collection.AssignCardToDeckSlot(towerCard, i);
				}
			}

			for(int i=0; i<ConstantData.StartupMagic.Length; i++)
			{
				var data = ConstantData.StartupMagic[i];
				var magicCard = CardInstanceHelper.InstantiateCardFromObject(data.Item1, CurrencyAction.Startup);
				Collection.AddCard(magicCard);
				if (i < Collection.MagicDeckSize && data.Item2)
				{
					Collection.AssignCardToDeckSlot(magicCard, i);
				}
			}

            for (int i = 0; i < ConstantData.StartupRunes.Length; ++i )
            {
                var runeObjectId = ConstantData.StartupRunes[i];
                var magicCard = CardInstanceHelper.InstantiateCardFromObject(runeObjectId, CurrencyAction.Startup);
                Collection.AddCard(magicCard);
            }

            foreach (var bossObjectId in ConstantData.StartupBosses)
            {
                Collection.AddCard(CardInstanceHelper.InstantiateCardFromObject(bossObjectId, CurrencyAction.Startup));
            }

            foreach(var essenceStartupResource in ConstantData.GetStartupEssences())
            {
                Resources.UpdateResource(ResourceTypes.Essence, essenceStartupResource.Item3, CurrencyAction.Startup, essenceStartupResource.Item1, essenceStartupResource.Item2);
            }

            Collection.SetAllNotNew();

            // The default name is written first, so the profile still has a name when the platform
            // user name is empty and TrySetAutomaticName does nothing.
            _data.Name = _defaultPlayerName;
            _automaticPlayerName = Social.localUser.userName;
            TrySetAutomaticName();

			// These calls read CurrentTime, so they also depend on the time sync.
			_taskManager.RefreshJobs(CurrentTime);
            _taskManager.SyncAchievementsWithPlatform();
			_taskManager.CreateAvailableQuests(CurrentTime, TaskManager.MaxQuestCount);

			// Replaced with an empty dictionary after all startup steps, so anything the earlier
			// steps put there is dropped.
			_data.UnlockedBonuses = new Dictionary<GameBonus, SecureInt>();

			// Notices resume only now, after the profile is complete.
			_blockSendingUiChanges = false;

        }
		
		#endregion

		// map

        public bool IsZoneUnlocked(string zoneName)
        {
            MapZoneState zoneState = _data.ZonesState[zoneName];
            return zoneState == MapZoneState.Unlocked;
        }
        
        // progress
        public string LastMission
        {
            get
            {
                return _data.LastMission;
            }
            private set
            {
                _data.LastMission = value;
            }
        }

        public string MaxAvailableStoryMission
        {
            get
            {
                return _data.MaxAvailableStoryMission;
            }
            private set
            {
                _data.MaxAvailableStoryMission = value;
            }
        }

        // analytics
        private int _maxSpendingAmount = -1;
        private int _averageSpendingAmount = -1;
        private DateTime _nextSpendingAmountCalcTime = default(DateTime);

        /// <summary>
        /// The first-login timestamp is written only while it is still 0; the last-login timestamp
        /// is updated on every call.
        /// </summary>
        public void UpdateLastLoginTime()
        {
            long currentUnixTime = CurrentTime.ToUnixTime();

            if (_data.FirstLoginUnixTimestamp == 0)
            {
                _data.FirstLoginUnixTimestamp = currentUnixTime;
            }

            _data.LastLoginUnixTimestamp = currentUnixTime;
        }

        public void SetFirstPaymentTime()
        {
            if (_data.FirstPaymentUnixTimestamp == 0)
            {
                _data.FirstPaymentUnixTimestamp = CurrentTime.ToUnixTime();
            }
        }

        /// <summary>
        /// The amount is in US cents and is added both to TotalRevenue and to the spending entry
        /// for the current time.
        /// </summary>
        public void UpdateLastPayment(int spentUSDCents)
        {
            _data.LastPaymentUnixTimestamp = CurrentTime.ToUnixTime();
            _data.TotalRevenue += spentUSDCents;

            // Payments made at the same CurrentTime add up in one entry; for example, 499 and then
            // 299 at the same instant leave 798.
            if (_data.Spendings.ContainsKey(CurrentTime))
            {
                _data.Spendings[CurrentTime] += spentUSDCents;
            }
            else
            {
                _data.Spendings.Add(CurrentTime, spentUSDCents);
            }
            // Recalculate spending amount cache
            ResetSpendingAmountCache();
            GetSpenderGroups();
        }

        public void AddPurchasedPremiumItem(string premiumItemId)
        {
            if (_data.PurchasedPremiumItems.Contains(premiumItemId))
            {
                return;
            }
            _data.PurchasedPremiumItems.Add(premiumItemId);
        }

        /// <summary>
        /// Returns false for a null item, an item on sale, an offer or a cash item. Otherwise it
        /// answers whether the item has not been bought before and its loot yields premium
        /// currency.
        /// </summary>
        public bool IsFirstPremiumPurchase(PremiumShopItem item)
        {
            if (item == null || item.ForSale || item.IsOffer || item.Category == PremiumShopCategory.Cash)
            {
                return false;
            }

            // The loot is rolled with the Temporary action only so that the first card can be
            // inspected.
            var lootResult = LootSystem.GenerateCards(item.LootId, 1, CurrencyAction.Temporary);
            var card = lootResult[0].CardInstance;
            return !_data.PurchasedPremiumItems.Contains(item.ProductId)
                && card.Kind == CardInstanceKind.Resource && card.Resource.Type.Type == ResourceTypes.Premium;
        }

        /// <summary>
        /// Strictly after the stored time; right after UpdateNextResetProfileAvailableTime, that is
        /// 24 hours from the reset.
        /// </summary>
        public bool IsResetProfileAvailable()
        {
            return _data.NextResetProfileAvailableTime < CurrentTime;
        }

        public void UpdateNextResetProfileAvailableTime()
        {
            // The local save is deferred rather than written at once.
            _data.NextResetProfileAvailableTime = CurrentTime.AddHours(24);
            SaveLocalDeferred();
        }

        #region REPLAY

        /// <summary>
        /// Adds the count of visible mines in the Mining state and in the PvpTarget state under the
        /// two given keys. A key is added only when its count is above zero.
        /// </summary>
        private void FillVisibleMinesStatistic(Dictionary<string, object> nodes, string mining, string pvpTarget)
        {
            if (_data.MinesState != null)
            {
                // The filter runs lazily, so it is evaluated once for each Count call.
                var visiblePoints = _data.MinesState.Points.Where((s) => s.Visibility == MapPointVisibility.Visible);
                var miningPointsCount = visiblePoints.Count((s) => s.MineState == MineState.Mining);
                if (miningPointsCount > 0)
                {
                    nodes.Add(mining, miningPointsCount);
                }
                miningPointsCount = visiblePoints.Count((s) => s.MineState == MineState.PvpTarget);
                if (miningPointsCount > 0)
                {
                    nodes.Add(pvpTarget, miningPointsCount);
                }
            }
        }

        private void FillVisiblePointsStatistic<T>(Dictionary<string, object> nodes, string pointType, PointsStateContainer<T> pointsState) where T : MapPointState
        {
            if (pointsState != null)
            {
                // Adds the number of visible points under pointType; a type with none, or a null
                // container, adds no key.
                var points = pointsState.Points.Where((s) => s.Visibility == MapPointVisibility.Visible);
                var pointsCount = points.Count();
                if (pointsCount > 0)
                {
                    nodes.Add(pointType, pointsCount);
                }
            }
        }

        /// <summary>
        /// Returns one pair named "nodes" that holds a dictionary of visible-point counts by type:
        /// mines, PvP targets, raids, replayables, endless and bonus points.
        /// </summary>
        public KeyValuePair<string, object> VisiblePointsStatistic()
        {
            var nodes = new Dictionary<string, object>();
            if (_data != null)
            {
                FillVisibleMinesStatistic(nodes, "Mine", "Pvp");
                FillVisiblePointsStatistic(nodes, "Raid", _data.RaidsState);
                FillVisiblePointsStatistic(nodes, "Rpve", _data.RpvesState);
                FillVisiblePointsStatistic(nodes, "Epve", _data.EpvesState);
                FillVisiblePointsStatistic(nodes, "Bonus", _data.BonusesState);
            }
            return new KeyValuePair<string, object>("nodes", nodes);
        }

        #endregion
        #region was in mono

		public KeyValuePair<string, object> DeckCardsStatistic()
		{
			return Collection.DeckCardsStatistic();
		}

		public KeyValuePair<string, object> BaseCardStatistic(ICardInstance cardInstance)
		{
			return Collection.BaseCardStatistic(cardInstance);
		}

		public KeyValuePair<string, object> FusingCardStatistic(ICardInstance cardInstance)
		{
			return Collection.FusingCardStatistic(cardInstance);
		}

		/// <summary>
		/// A null or empty point name gives a default pair, with a null key and a null value.
		/// </summary>
		public KeyValuePair<string, object> MapPointStatistic(string pointName, int challengeNumber = 0, DifficultyMode diffMode = DifficultyMode.None)
		{
			if (!string.IsNullOrEmpty(pointName))
			{
				return MapPointStatistic(GetPointState(pointName), challengeNumber, diffMode);
			}
			return new KeyValuePair<string, object>();
        }

        public void SetLostLoot(string id, int amount, CurrencyAction action)
        {
            var data = _data.LootData;
            data.LostLootId = id;
            data.LostLootAmount = amount;
            data.LostLootAction = action;
        }

        /// <summary>
        /// A CurrencyAction of Unknown means no lost loot is waiting.
        /// </summary>
        public bool GiveLostLoot()
        {
            if (_data.LootData.LostLootAction == CurrencyAction.Unknown)
            {
                return false;
            }
            var data = _data.LootData;
            string id = data.LostLootId;
            int amount = data.LostLootAmount;
            var action = data.LostLootAction;

            // An empty id, an amount below 1 or the Temporary action returns false and leaves the
            // stored loot as it is.
            if (string.IsNullOrEmpty(id) || amount < 1 || action == CurrencyAction.Temporary)
            {
                return false;
            }
            var rewards = SessionResultExt.GenerateLoot(id, amount, action);
            foreach (ICardInstance[] rewardArr in rewards)
            {
                foreach (ICardInstance card in rewardArr)
                {
                    // Every generated card is sent as a mail message dated CurrentTime rather than
                    // granted directly.
                    AddRewardMessage(card, new ExternalLocalizedString { LocalizationKey = SessionWinMailMessage }, CurrentTime);
                }
            }
            // The stored loot is cleared before the local save, so the saved profile can't hand
            // the same loot out again.
            ClearLostLoot();
            SaveLocal();
            if (ChangeListener != null)
            {
                ChangeListener.UpdateUIMessages();
            }
            return true;
        }

        public void ClearLostLoot()
        {
            var data = _data.LootData;
            data.LostLootId = string.Empty;
            data.LostLootAmount = 0;
            data.LostLootAction = CurrencyAction.Unknown;
        }

        /// <summary>
        /// Only wins change anything. A point marked Once or IsOld is hidden as complete. Other
        /// points count a streak and, when the streak is full, are shown inactive.
        /// </summary>
        private void SessionProcessUpdatePvePoints(SessionEndReport report, MapPointState state)
        {
            if (report.Result != SessionResult.Win)
            {
                return;
            }
            if (state.CachedInfo.Once || state.CachedInfo.IsOld)
            {
                HideMapPoint(state, PointVisibilityReason.Complete);
            }
            else
            {
                int streak = state.PlayStreak;
                // The streak length is 1 plus the rounded crew farm bonus. For example, a bonus of
                // 1.6 rounds to 2, giving a length of 3: the first two wins store streaks 1 and 2,
                // and the third resets the streak to 0 and makes the point inactive.
                // Mathf.RoundToInt rounds halves to the even number.
                int streamLength = 1 + Mathf.RoundToInt(ShipManager.GetTotalCrewBonus(CrewMemberTalentType.AddFarmPoint));
                // Only challenge 0 moves the streak; a win at another challenge still lowers the
                // prefab chance and records the last won point.
                bool isFirstChallege = report.ChallengeNumber.Equals(0);
                if (isFirstChallege)
                {
                    streak++;
                    if (streak < streamLength)
                    {
                        state.PlayStreak = streak;
                    }
                    else
                    {
                        state.PlayStreak = 0;
                        ShowPvePoint(state, ShowMapPointType.Inactive, PointVisibilityReason.Complete);
                    }
                }
                var levelSettings = SettingsStorage.GetMapLevelSettings(report.LevelName);
                string levelName = levelSettings.PrefabName;
                ReduceChanceOfLevelPrefab(levelName, ConstantData.LevelPrefabChancePercentReduceAfterWin);
                _lastWinPvePointName = state.PointName;
            }
            // Runs for every win, whichever way the point was handled above.
            UpdateAllNextPveSpawn(true);
            SendUpdatePointState(state);
        }

        /// <summary>
        /// Skips a missing reward or an amount of zero or less. In Direct mode the reward is
        /// granted and listed in ReceivedLoot; otherwise it is sent as a mail message.
        /// </summary>
        private void SessionReportFillResourceLoot(SessionEndReport report, SessionRewardMode rewardMode)
        {
            var rewards = report.SessionRewards;
            if (rewards.ResourceReward == null || rewards.ResourceReward.Amount <= 0)
            {
                return;
            }
            ICardInstance card = CardInstanceHelper.InstantiateResourceCard(rewards.ResourceReward, rewards.Action);
            if (rewardMode == SessionRewardMode.Direct)
            {
                // Event currency goes into the collection as a card; any other resource updates
                // the resource totals.
                if (card.Resource.Type.Type == ResourceTypes.EventCurrency)
                {
                    Collection.AddCard(card);
                }
                else
                {
                    Resources.UpdateResource(rewards.ResourceReward, rewards.Action);
                }
                report.ReceivedLoot.Add(card);
            }
            else
            {
                AddRewardMessage(card, SessionWinMailMessage);
            }
        }

        /// <summary>
        /// Works like the resource loot step, but always books the reward under the PVPAttackReward
        /// action.
        /// </summary>
        private void SessionReportFillBonusLoot(SessionEndReport report, SessionEndServerResult result, SessionRewardMode rewardMode)
        {
            if (result.ResourceBonus == null || result.ResourceBonus.Amount <= 0)
            {
                return;
            }
            ICardInstance card = CardInstanceHelper.InstantiateResourceCard(result.ResourceBonus, CurrencyAction.PVPAttackReward);
            if (rewardMode == SessionRewardMode.Direct)
            {
                Resources.UpdateResource(result.ResourceBonus, CurrencyAction.PVPAttackReward);
                report.ReceivedLoot.Add(card);
            }
            else
            {
                AddRewardMessage(card, SessionWinMailMessage);
            }
        }

        /// <summary>
        /// The uid is removed from the unconfirmed list before the server is told the session
        /// result has been processed.
        /// </summary>
        private void ConfirmSession(string sessionUid)
        {
            _data.UnconfirmedSessionUids.Remove(sessionUid);
            PushMessageToServer(new ClientNotificationMessage
                                {
                                    Notification = ClientNotification.SessionResultProcessed, StringValue = sessionUid
                                });
        }

        #endregion
	};
}
