/*
 * Runs one tower-defense battle session: an asynchronous loading chain, a state machine that gates
 * per-frame work, and the player's currency, HP, card use counts and magic cooldowns.
 * StartInitializing prepares the progress data, start currency, map level and point state, then
 * hands control to the resource manager. Its callbacks run InitalizingStep2, InitalizingStep3,
 * InitalizingStep4, then SessionReady and OnLoadFinished, each timed with one shared stopwatch.
 * Update is called every frame and ticks entities, spawns, cooldowns and regeneration only once
 * initialization is done and the state allows it. Input handlers and GameOver, Challenge and
 * EndSession change the shared SessionProgress and raise events for the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PWD.UserInterface;
using UnityEngine;
using Time = UnityEngine.Time;
using PWD.Utils;
using BELVANEX;
using BELVANEX.UserInterface;

namespace PWD
{
	public class SessionManager
	{
		/// <summary>
		/// False from the start of StartInitializing until InitalizingStep4; Update returns
		/// immediately while it is false.
		/// </summary>
		private bool _initialized;

		/// <summary>
		/// Created once in the constructor and reused for every session on this manager. EndSession
		/// either resets parts of it for a restart or disposes its resources.
		/// </summary>
		private readonly SessionResourceManager _resourceManager;
		/// <summary>
		/// Zero means no opponent. It is set only for PvpAttack and PvpSetup sessions that have a
		/// mining group, and PlayerInfoUpdated compares incoming updates against it.
		/// </summary>
		private uint _opponentId;
		private SessionProgress _sessionProgress;
		private string _levelName;
		private PreviewMode _previewMode;
		/// <summary>
		/// Seconds left on the shared lockout after any magic cast. SetGlobalMagicCooldowns sets it
		/// to 3, and UpdateMagicCooldowns counts it down to a floor of 0.
		/// </summary>
		private float _globalMagicCooldown;
		/// <summary>
		/// Shared by every loading step: each step stops it, logs the elapsed milliseconds, resets
		/// it and starts it again for the next step.
		/// </summary>
		private System.Diagnostics.Stopwatch _stopwatch;
		private UnitTestManager _unitTestManager;
		private SessionProfiler _sessionProfiler;
		private DateTime _sessionStartTimeUtc;
		/// <summary>
		/// Last spawned-waves count seen from the SpawnManager. It is set to -1 before waves start,
		/// so the next UpdateWaveCounter call sees a change for any count of 0 or more and
		/// refreshes the wave indicator.
		/// </summary>
		private SecureInt _waveCounter = 0;
		/// <summary>
		/// Fractional HP built up between frames by RegenHP. Only whole points are moved into
		/// PlayerHp; the remainder stays here.
		/// </summary>
		public SecureDouble _playerHPRegen = 0d;
		public bool MagicCdEnabled = true;
		/// <summary>
		/// Keys of bosses whose first appearance has been handled. This class only ever adds to it,
		/// so a boss key seen earlier on the same manager gets the soft cinematic path.
		/// </summary>
		private HashSet<string> _cinematicViewed = new HashSet<string>();
		/// <summary>
		/// Baseline prime of the normal session, recorded on the first Challenge. It is the divisor
		/// of the creep HP coefficient in every later challenge.
		/// </summary>
		private SecureInt _currencyAfterNormal = 0;
		/// <summary>
		/// Prime accumulated up to the current challenge. It starts at the normal session's
		/// PrimeSum and grows by each challenge's PrimeThisSession.
		/// </summary>
		private SecureInt _currencyAfterPrevious = 0;

		public SessionManager()
		{
			_resourceManager = new SessionResourceManager();
		}

		public bool IsInitialized { get { return _initialized; } }

		/// <summary>
		/// Raised once per initialization, in InitalizingStep4, right after _initialized becomes
		/// true.
		/// </summary>
		public event Action OnInitilized;
		public event Action<int> OnPlayerHPChange;
		public event Action<int> OnPlayerPrimeChange;
		public event Action<int> OnPlayerHPRegen;
		/// <summary>
		/// The argument is the card id whose count changed, or null after SetupDeck to mean that
		/// every count was rebuilt.
		/// </summary>
		public event Action<string> OnCardUseCountChange; //change card count action
		public event Action<bool> OnTileChange;
		/// <summary>
		/// The entity is null when the reward comes from an early wave call rather than from a kill
		/// or a sale.
		/// </summary>
		public event Action<Entity, float> OnPrimeReward;//prime action
		public event Action<Entity, string> OnFailMagic;

		public Camera SessionCamera { get { return CameraController.ActiveCamera; } }
		public MapArt MapArtInstance{ get { return _resourceManager.MapArt; } }
		public MapLevel MapLevel { get; private set; }
		public MapPointState MapPointState { get; private set; }
		public GameCameraController CameraController { get; private set; }
		public SpeedUpState SpeedState { get; private set; }
		public string OpponentName { get; private set; }
		public SessionProgress SessionProgress { get { return _sessionProgress; } }

		public int PlayerLevel { get { return _sessionProgress.PlayerLevel; } }
		public ICardCollection CardCollection { get { return _sessionProgress.CardCollection; } }
		public bool Restart { get { return _sessionProgress.Restart; } }
		public int PlayerHP { get { return _sessionProgress.PlayerHp; } }
		public SessionMode SessionMode { get { return _sessionProgress.Mode; } }
		public int ChallengeNumber { get { return _sessionProgress.ChallengeNumber; } }
		public string PointName { get { return _sessionProgress.PointName; } }
		/// <summary>
		/// Both pools can be spent. Pay drains SellCurrency before LeftCurrency, so this sum is
		/// what the player can afford.
		/// </summary>
		public int SessionCurrency { get { return _sessionProgress.LeftCurrency + _sessionProgress.SellCurrency; } }
		public float TowerDamage { get { return _sessionProgress.TowerDamage; }}
		public int BuiltTowers { get { return _sessionProgress.BuiltTowers; }}

		public Dictionary<string, EntityModifiers> PreviewEnemyModifiers { get { return _previewEnemyModifiers; } }
		private Dictionary<string, EntityModifiers> _previewEnemyModifiers = new Dictionary<string, EntityModifiers>();

		/// <summary>
		/// Updatse the enemy modifers for previewing purposes
		/// </summary>
		/// <param name="spawnSettings">Spawns settings</param>
		/// <param name="spawnManager">Spawn Manager</param>
		private void UpdatePreviewEnemyModifiers(SpawnSettings spawnSettings, SpawnManager spawnManager)
		{
			// Cleared first so entity names from earlier spawn settings do not linger. If one
			// entity name appears in several waves, the later wave's modifiers overwrite the
			// earlier ones.
			_previewEnemyModifiers.Clear();
			List<WaveSettings> waveSettings = spawnSettings.GetWaveSettings();

			for (int i = 0; i < waveSettings.Count; i++)
			{
				EntitySettings entitySettings = SettingsStorage.GetEntitySettings(waveSettings[i].EntityName);
				EntityModifiers modifiers = EntityBuilder.BuildWaveEntityModifiers(entitySettings, waveSettings[i].AdditionalModifiers, null);

				// Modifiers pass through the spawn manager's aura before they are stored.
				// Challenge calls this again after adding its HP aura so the preview picks that
				// up.
				spawnManager.ApplyAura(modifiers);
				_previewEnemyModifiers[waveSettings[i].EntityName] = modifiers;
			}
		}

		/// <summary>
		/// Clamped so that the -1 and 0 values used before the first wave both show as wave 1.
		/// </summary>
		public int WaveCounter { get { return System.Math.Max(_waveCounter, 1); } }
		public int TotalWaves { get; private set; }

		public State SessionState { get { return _state; } }
		public bool IsPreview { get { return _previewMode != PreviewMode.None; } }

		/// <summary>
		/// _currentMagicCooldowns is filled by SetupDeck from the magic deck, so an empty
		/// dictionary means no magic cards. Even with cards, magic is usable only in Active, Ready
		/// or Paused, while the UI deck is not already casting and has a castable card.
		/// </summary>
		public bool CanUseMagic()
		{
			if (_currentMagicCooldowns.Count > 0) 
			{
				if(_state == State.Active || _state == State.Ready || _state == State.Paused)
				{
					return !Ui.Get<SessionUiController>().MagicDeck.UsingMagic && 
						Ui.Get<SessionUiController>().MagicDeck.GetFirstCanUseMagicCard() != null;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns at the first requested entity found in the spawn settings. An empty array, a
		/// missing MapLevel or missing spawn settings all give false.
		/// </summary>
		public bool ContainesAnyEntities(string[] entities)
		{
			if (MapLevel != null && MapLevel.SpawnSettings != null) 
			{
				for (int i = 0; i < entities.Length; i++) 
				{
					if(MapLevel.SpawnSettings.GetAllEntities().Contains(entities[i]))
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool CanPlay
		{
			get { return _state == State.Active || _state == State.Paused || _state == State.Ready; }
		}

		public CounterPowers MinCounterPower { get; set; }

		/// <summary>
		/// None means a normal session. Normal and Fast are preview modes that StartInitializing
		/// can begin in; EndPreview leads out of them.
		/// </summary>
		public enum PreviewMode
		{
			None, Normal, Fast
		}

		public enum SpeedUpState
		{
			x1, x2, x4
		}

		/// <summary>
		/// The session starts in Warmup. InitalizingStep4 moves it to Inactive, and SessionReady
		/// moves it to Ready. Update does nothing in Warmup or PendingClose.
		/// </summary>
		public enum State
		{
			Warmup, Inactive, Ready, Active, Paused, Intermediate, GameOver, PendingClose, WaitingResources, Cinematic, HardPause
		}

		public PreviewMode StartPreviewMode { get; private set; }

		/// <summary>
		/// When set, SessionReady creates a SessionProfiler. GameOver then records the result as
		/// Loss.
		/// </summary>
		public static bool EnableProfiling = false;


		/// <summary>
		/// Rebuilds the session's start entities from the base spawn settings using crew talents.
		/// Positive events go onto the configured spawn nodes, crew custom events go onto the last
		/// of those nodes, and bad events are then removed. Because it always starts from
		/// BaseSpawnSettings and writes to SpawnSettings, calling it again for a new session does
		/// not stack effects.
		/// </summary>
		private void ApplyTalentsEntities()
		{
			var crew = Core.PlayerProfile.ShipManager;

			List<SpawnEntitySettings> newStartEntities = new List<SpawnEntitySettings>(MapLevel.BaseSpawnSettings.StartEntities);

			// if enable add Events
			string[] startNodesForPositivEvents = MapLevel.BaseSpawnSettings.SpawnNodesForPositiveEvents;
			if (startNodesForPositivEvents != null)
			{
				// set positive Events
				float countPositiveEvent = Math.Min(crew.GetTotalCrewBonus(CrewMemberTalentType.AddPositiveAnomaly), startNodesForPositivEvents.Length);
				// The float bonus is compared against an int counter, so a fractional bonus rounds
				// up. With a bonus of 1.5 and three nodes, i takes 0 and 1 and two events are
				// added; with a bonus of 3 and two nodes, the Min caps it at two.
				for (int i = 0; i < countPositiveEvent; i++)
				{
					SpawnEntitySettings spawnEntity = new SpawnEntitySettings()
					{
						EntityName = ConstantData.GoodEvents.GetRandomItem(s => 0),
						SpawnTileName = startNodesForPositivEvents[i],
						Count = 1,
						CheckDead = false
					};
					newStartEntities.Add(spawnEntity);
				}

				// set Custom Events 
				var customEvent = crew.GetCrewCustomEvents().Select(crewEvent =>
				{
					SpawnEntitySettings spawnEntity = new SpawnEntitySettings()
					{
						EntityName = crewEvent, 
						SpawnTileName = startNodesForPositivEvents[startNodesForPositivEvents.Length - 1], 
						Count = 1, 
						CheckDead = false
					};
					return spawnEntity;
				});
				newStartEntities.AddRange(customEvent);
			}

			// reduce count of negativeEvents
			var upCountNegativeEvents = crew.GetTotalCrewBonus(CrewMemberTalentType.DestroyNegativeAnomaly);
			// Each pass removes the first remaining bad event from the whole list, base entries
			// included. With a bonus of 2 and three bad events, two are removed; with none left,
			// the loop stops early.
			for (int i = 0; i < upCountNegativeEvents; i++)
			{
				var badEvent = newStartEntities.FirstOrDefault(e => ConstantData.BadEvents.Contains(e.EntityName));
				if (badEvent == null)
				{
					//in this session can't add more BadEvent, maybe not have, but other test sessions do
					break;
				}

				newStartEntities.Remove(badEvent);
			}

			// Reset StartEntities
			MapLevel.SpawnSettings.StartEntities = newStartEntities.ToArray();
		}

		/// <summary>
		/// First stage of the loading chain. It resets per-session counters, binds the progress,
		/// computes start currency, resolves MapLevel and MapPointState for the mode, records the
		/// opponent, forces normal speed and applies talent entities. It then starts loading the
		/// map prefab, which continues in InitalizingStep2.
		/// </summary>
		public void StartInitializing(SessionProgress sessionProgress, PreviewMode previewMode, bool resetSpawnSettings = true)
		{
			_initialized = false;
      		_waveCounter = 0;
			_playerHPRegen = 0d;

			MinCounterPower = CounterPowers.No;
			Core.UpdateCustomBugContext("sessionStart", "start");
			UpdateStateManager.StartState("StartInitalizing");
		
			// The stopwatch is created on the first session and restarted on later ones, so it
			// always times this step from zero.
			if (_stopwatch == null)
				_stopwatch = System.Diagnostics.Stopwatch.StartNew();
			else
			{
				_stopwatch.Stop();
				_stopwatch.Reset();
				_stopwatch.Start();
			}

			_sessionProgress = sessionProgress;
			StartPreviewMode = previewMode;
			_previewMode = previewMode;

			_state = State.Warmup;
			_preState = State.Warmup;

			// ZoneEvent sessions take their level name from the point's own map level further down
			// instead.
			if(_sessionProgress.Mode != SessionMode.ZoneEvent) _levelName = Core.PlayerProfile.GetPointLevelName(_sessionProgress.PointName);

			// The cast truncates the talent bonus. For example, an entry currency of 100 and a
			// StartPrime bonus of 20.7 give 120. PvpLeague then passes that value through
			// CalcStartBattlePrime.
			_sessionProgress.StartCurrency = ConstantData.GetSessionEntryCurrency(_sessionProgress.PlayerLevel)
				+ (int) Core.PlayerProfile.ShipManager.GetTalentBonus(ShipTalentType.StartPrime);
			_sessionProgress.GainCurrency = 0;
			if (_sessionProgress.Mode == SessionMode.PvpLeague)
				_sessionProgress.StartCurrency = ConstantData.PvpConfig.CalcStartBattlePrime(_sessionProgress.StartCurrency);
			// Left and all-session currency start equal. SellCurrency is not touched here.
			_sessionProgress.LeftCurrency = _sessionProgress.StartCurrency;
			_sessionProgress.AllSessionCurrency = _sessionProgress.LeftCurrency;

			// Fired before any map is loaded, so listeners get the start currency early.
			if (OnPlayerPrimeChange != null)
				OnPlayerPrimeChange(_sessionProgress.StartCurrency);

			// ZoneEvent uses the point state's own MapLevel and copies BattleDifficulty, MapLevel
			// and CachedInfo onto the CloneObject result explicitly.
			if (_sessionProgress.Mode == SessionMode.ZoneEvent)
			{
				MapPointState mapPointState = Core.PlayerProfile.GetPointState(_sessionProgress.PointName);
				
				MapPointState = (MapPointState)Spark.CloneObject (mapPointState.GetType (), mapPointState);
				MapPointState.BattleDifficulty = mapPointState.BattleDifficulty;
				MapPointState.MapLevel = mapPointState.MapLevel;
				MapPointState.CachedInfo = mapPointState.CachedInfo;

				MapLevel = mapPointState.MapLevel;
				_levelName = MapLevel.BaseSpawnSettings.LevelName;
			}
			else
			{
				// Other modes ask the profile for a session map level, honouring
				// resetSpawnSettings. PvpLeague then replaces both the point state and the map
				// level with the mine state stored for this point.
				MapLevel = Core.PlayerProfile.GetPointSessionMapLevel(_sessionProgress.PointName, _sessionProgress.Mode, resetSpawnSettings);
				MapPointState mapPointState = Core.PlayerProfile.GetPointState(_sessionProgress.PointName);
				MapPointState = (MapPointState)Spark.CloneObject(mapPointState.GetType(), mapPointState);
				MapPointState.CachedInfo = mapPointState.CachedInfo;
				if (_sessionProgress.Mode == SessionMode.PvpLeague)
				{
					var mineState = Core.PlayerProfile.PvpManager.MineStates.GetOrDefault(_sessionProgress.PointName);
					MapPointState = (MapPointState)Spark.CloneObject(mineState.GetType(), mineState);
					MapPointState.CachedInfo = mineState.CachedInfo;
					MapLevel = mineState.MapLevel;
				}
			}
				
			// Taken from whichever point state the branch above selected, so PvpLeague uses the
			// mine state's difficulty.
			_sessionProgress.DifficultyLevel = MapPointState.BattleDifficulty;

			_opponentId = 0;
			OpponentName = String.Empty;
			if (_sessionProgress.Mode == SessionMode.PvpAttack || _sessionProgress.Mode == SessionMode.PvpSetup)
			{
				if (_sessionProgress.MiningGroup != null) 
				{
					_opponentId = _sessionProgress.MiningGroup.OwnerPlayerId;
					OpponentName = _sessionProgress.MiningGroup.State.OwnerName;
					// Opponent info is requested only when the group has an id and a non-zero
					// owner. The reply comes back through PlayerInfoUpdated.
					if (!string.IsNullOrEmpty(_sessionProgress.MiningGroup.Id) && _opponentId != 0)
						Core.PlayerProfile.UpdateOpponentInfo (_opponentId);
				}
				
				Core.PlayerProfile.SetTutorialTrigger (TutorialHelperTriggers.StartPVPLevel);
			}
			else if (_sessionProgress.Mode == SessionMode.Endless)
			{
				Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.StartEPVELevel);
			}

			_stopwatch.Stop();
			Log.Info(LogChannels.General, "StartInitalizing time: " + _stopwatch.ElapsedMilliseconds);
			_stopwatch.Reset();

			UpdateStateManager.StartState("StartLoadMapPrefab");
			_stopwatch.Start();

			ForceSpeedUp(SpeedUpState.x1);

			// Runs after MapLevel is resolved and before _resourceManager.Init(MapLevel), so the
			// map level passed on already carries the adjusted start entities.
			ApplyTalentsEntities();

			_resourceManager.Init(MapLevel);
			// Asynchronous: InitalizingStep2 runs when the prefab load completes.
			_resourceManager.StartLoadMapPrefab(InitalizingStep2);			
		}

		public void PlayerInfoUpdated(PlayerInfoUpdate upd) {
			if (_opponentId == upd.PlayerId) 
			{
				OpponentName = upd.Name;
			}
		}


		/// <summary>
		/// Second stage: instantiates the map art, adapts it for night and tall devices, and sets
		/// up the camera controller, adding the component if the art lacks it. The camera stays
		/// disabled until InitalizingStep4. It throws if the art prefab failed to load.
		/// </summary>
		private void InitalizingStep2()
		{
			Core.UpdateCustomBugContext("sessionStart", "step2");
			_stopwatch.Stop();
			Log.Info(LogChannels.General, "StartLoadMapPrefab time: " + _stopwatch.ElapsedMilliseconds);
			_stopwatch.Reset();

			UpdateStateManager.StartState("InitalizingStep2");
			_stopwatch.Start();

			Log.Info(LogChannels.General, "Initializing level " + _levelName);

			if (_resourceManager.MapArtPrefab == null)
				throw new Exception("Unable to load art for level " + _levelName);

			_resourceManager.InstantiateMap();
			_resourceManager.MapArt.SetNight(MapLevel.BaseSpawnSettings.ContainesNight());
			_resourceManager.MapArt.AdaptForTallDevices();

			CameraController = _resourceManager.MapArt.GetComponent<GameCameraController>();

			if (CameraController == null)
				CameraController = _resourceManager.MapArt.gameObject.AddComponent<GameCameraController>();

			CameraController.Init();

			AudioManager.Instance.SetParent(SessionCamera.transform);
			CameraController.Enabled = false;

			// Unsubscribing before subscribing keeps one handler even if the same controller is
			// initialized more than once.
			CameraController.OnDragged -= GameCameraWasDragged;
			CameraController.OnDragged += GameCameraWasDragged;

			_stopwatch.Stop();
			Log.Info(LogChannels.General, "InitalizingStep2 time: " + _stopwatch.ElapsedMilliseconds);
			_stopwatch.Reset();

			UpdateStateManager.StartState("StartLoadTileMap");
			_stopwatch.Start();

			_resourceManager.StartLoadTileMap(InitalizingStep3);
		}

		/// <summary>
		/// Third stage: instantiates the tile map and requires spawn settings. It sets tutorial
		/// triggers from the enemy groups: Air sets both the fly-enemy and special-enemy triggers,
		/// and Stealth sets only the special-enemy trigger.
		/// </summary>
		private void InitalizingStep3()
		{
			Core.UpdateCustomBugContext("sessionStart", "step3");
			_stopwatch.Stop();
			Log.Info(LogChannels.General, "StartLoadTileMap time: " + _stopwatch.ElapsedMilliseconds);
			_stopwatch.Reset();

			UpdateStateManager.StartState("InitalizingStep3");
			_stopwatch.Start();

			_resourceManager.InstantiateTileMap();

			if (MapLevel.SpawnSettings == null)
				throw new Exception("Missing MapLevel.SpawnSettings");

			EntityGroups groups = MapLevel.SpawnSettings.GetAllGroups();

			if ((groups & EntityGroups.Air) == EntityGroups.Air)
				Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.ContainsFlyEnemies);

			if ((groups & EntityGroups.Air) == EntityGroups.Air || (groups & EntityGroups.Stealth) == EntityGroups.Stealth)
				Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.ContainsSpecialEnemies);

			_stopwatch.Stop();
			Log.Info(LogChannels.General, "InitalizingStep3 time: " + _stopwatch.ElapsedMilliseconds);
			_stopwatch.Reset();

			UpdateStateManager.StartState("StartLoadPreviewEntities");
			_stopwatch.Start();

			_resourceManager.StartLoadPreviewEntities(_sessionProgress, InitalizingStep4);
		}

		/// <summary>
		/// True when any tower in the deck lacks the GroundOccupier flag and still has uses left.
		/// OnClick reads it for nodes that allow only flying towers. It is recomputed after each
		/// build and when loading finishes.
		/// </summary>
		public bool FlyTowersInDeck;
		private void InitFlyTowersInDeck()
		{
			FlyTowersInDeck = false;
			foreach (ICardInstance card in CardCollection.TowerDeck)
			{
				EntityCardType cardType = (card.CardType as EntityCardType);
				if((cardType.EntitySettings.Flags & EntityFlags.GroundOccupier) != EntityFlags.GroundOccupier && GetCardUseCount(card.CardType.Id) > 0)
				{
                    FlyTowersInDeck = true;
				}
			}
		}

		/// <summary>
		/// Fourth stage: marks the session initialized, creates the managers, computes preview
		/// modifiers, switches the UI to the session and sets start HP, then enters Inactive. A
		/// preview session stops here until EndPreview is called. A normal session goes straight on
		/// to load the deck.
		/// </summary>
		private void InitalizingStep4()
		{
			Core.UpdateCustomBugContext("sessionStart", "step4");
			_stopwatch.Stop();
			Log.Info(LogChannels.General, "StartLoadPreviewEntities time: " + _stopwatch.ElapsedMilliseconds);
			_stopwatch.Reset();

			UpdateStateManager.StartState("InitalizingStep4");
			_stopwatch.Start();

			_initialized = true;
			if (OnInitilized != null)
				OnInitilized();

			InitManagers();

			UpdatePreviewEnemyModifiers(MapLevel.SpawnSettings, SpawnManager.Instance);

			Ui.SwitchToSession(_previewMode, _sessionProgress);
      		Ui.Get<SessionUiController>().Indicators.SetActiveEndlessPve(false);
			// Reset again here because InitManagers may have started waves during preview.
			_waveCounter = -1;
			_sessionProgress.StartPlayerHp = Core.PlayerProfile.Talents.SessionEntryHp;
			_sessionProgress.PlayerHp = _sessionProgress.StartPlayerHp;
			Ui.Get<SessionUiController>().FallTrough();

			// SlowDown after entering Inactive applies the normal time scale without changing
			// SpeedState.
			SetSessionState(State.Inactive);
			SlowDown();
			Core.PlayerProfile.Registry.SetNumberValue(ProfileRegistryKeys.EnteredSession, 1);

			_stopwatch.Stop();
			Log.Info(LogChannels.General, "InitalizingStep4 time: " + _stopwatch.ElapsedMilliseconds);

			if (UpdateStateManager.Instance != null)
				Log.Warning(LogChannels.Performance, "UpdateStateManager init result " + UpdateStateManager.StopAndGetResultString());

			// Non-preview path: the same deck-loading start that EndPreview performs, with
			// SessionReady as the callback.
			if (_previewMode == PreviewMode.None)
			{
				_stopwatch.Reset();

				UpdateStateManager.StartState("StartLoadDeckAndStartWaves");
				_stopwatch.Start();

				Ui.Get<WaiterScreenController>().ShowInSession();

				ZoneEventModeDecreaseStamina();

				_resourceManager.StartLoadDeckAndStartWaves(CardCollection, SessionReady);
			}

			// Enabled in both preview and normal sessions once the map is ready.
			CameraController.Enabled = true;
		}

		/// <summary>
		/// Spends one stamina of the active zone event, only for ZoneEvent sessions. A missing
		/// event or zero stamina is logged but does not stop the session.
		/// </summary>
		private void ZoneEventModeDecreaseStamina()
		{
			if (_sessionProgress.Mode != SessionMode.ZoneEvent)
			{ 
				return;
			}

			IZoneGMEventManager zoneManager = Core.PlayerProfile.GMEventManager.Zones;
			var zoneEvent = zoneManager.GetActive();
			if(zoneEvent == null)
			{
				Log.Error(LogChannels.Session, "No active ZoneEvent found");
				return;
			}

			if (!zoneManager.DecreaseStamina(zoneEvent))
			{
				Log.Error(LogChannels.Session, "ZoneEvent session started with zero stamina");
			}
		}

		/// <summary>
		/// Runs when the deck and first waves are loaded, and again after each unit test's
		/// resources load. It charges the entry fee unless this is a restart, leaves preview mode,
		/// builds the deck tables, enters Ready, starts loading all waves and sends the
		/// battle-start statistic.
		/// </summary>
		private void SessionReady()
		{		
			// The state is normally Inactive here, so ToggleSpeedUp takes its else branch and sets
			// x1 with a time scale of 1.
			ToggleSpeedUp(true);
			Core.UpdateCustomBugContext("sessionStart", "sessionReady");
			_stopwatch.Stop();
			Log.Info(LogChannels.General, "StartLoadDeckAndStartWaves time: " + _stopwatch.ElapsedMilliseconds);

			// Mining league cost is the base battle cost reduced by the talent fraction and
			// rounded by Convert.ToInt32. For example, a base of 200 with a 0.25 cut gives 150,
			// and 101 with 0.25 gives 75.75, which becomes 76. Without a league group, the talent
			// entry cost is used.
			if (!Restart)
			{
				_sessionProgress.CardCollection.UpdateDeckLastUse(Core.PlayerProfile.CurrentTime);

				int entryCost = 0;
				PlayerResourceType entryResource = PlayerResourceType.Prime();
				var group = _sessionProgress.MiningLeagueGroup;
				if (group != null)
				{
					var miningLevel = group.GroupLeaderboard.FirstOrDefault(e => e.ClientId == Core.Client.PlayerId).MineLevel;
					var resource = Core.WorldMapInfo.GetPoint(_sessionProgress.PointName).MineResource;
					int baseCost = ConstantData.PvpConfig.CalcBattleCost(group.League, miningLevel, resource);
					float talCoef = (1 - Core.PlayerProfile.ShipManager.GetTalentBonus(ShipTalentType.LeagueMineCostCut));
					int miningCost = Convert.ToInt32(baseCost * talCoef);
					entryCost = Restart ? 0 : miningCost;
					entryResource = resource;
				}
				else
				{
					entryCost = Restart ? 0 : Core.PlayerProfile.Talents.SessionEntryPrimeCost;
				}
				_sessionProgress.EntryFee = Core.PlayerProfile.SessionStart(entryCost, entryResource, _sessionProgress.CardCollection);
			}
			else
			{
				// A restart pays no fee; only the deck's last-use time is updated and a save is
				// deferred.
				_sessionProgress.CardCollection.UpdateDeckLastUse(Core.PlayerProfile.CurrentTime);
				Core.PlayerProfile.SaveLocalDeferred();
			}

			Log.Info(LogChannels.General, "SessionManager.EndPreview");
			// Clearing the preview mode here switches OnClick and ShowInfocardIfNeeded to their
			// normal-session behaviour.
			_previewMode = PreviewMode.None;

			// Must run before the Ready state so cooldowns, build prices and use counts exist when
			// the player can act.
			SetupDeck();
			Log.Info(LogChannels.General, "SessionManager.EndPreview1");
			CameraController.Enabled = true;
			Log.Info(LogChannels.General, "SessionManager.EndPreview2");
			SpawnManager.Instance.EndPreview();
			Log.Info(LogChannels.General, "SessionManager.EndPreview3");

			// Relies on the CounterPowers ordering: only Minor and higher reach the tutorial
			// trigger.
			if (MinCounterPower >= CounterPowers.Minor)
			{
				//Tutorial Show only for minor and major
				Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.EquipDeckForSpecialEnemies);
			}

			Log.Info(LogChannels.General, "SessionManager.EndPreview4");

			// Ready shows path hints and the placement notification. The Inactive to Ready
			// transition also records the session start time.
			SetSessionState(State.Ready);

			NextWaveUiController.Instance.Restart();

			// The file name is built from UTC month, day and hour as two digits, minute as three
			// digits, then the point name, the batching flag and the device model.
			if (EnableProfiling)
			{
				var time = DateTime.UtcNow;
				var filename = string.Format(
					"{0:D2}{1:D2}{2:D2}{3:D3}-{4}-{5}-{6}.csv"
					, time.Month
					, time.Day
					, time.Hour
					, time.Minute
					, _sessionProgress.PointName
					, Library.EnableBatching ? "bon" : "boff"
					, SystemInfo.deviceModel
					);
				_sessionProfiler = new SessionProfiler(filename);
				// The state is Ready here, so this again resolves to x1 with a time scale of 1.
				ToggleSpeedUp(true);
			}

			Ui.Get<WaiterScreenController>().Hide();

			// Unit test and profiling runs skip waiting for the player and go straight to Active.
			if (_unitTestManager != null || _sessionProfiler != null)
			{
				SetSessionState(State.Active);
			}

			Log.Info(LogChannels.General, "SessionManager.EndPreview5");

			UpdateStateManager.StartState("StartLoadAllWaves");
			_resourceManager.StartLoadAllWaves(OnLoadFinished);

			Log.Info(LogChannels.General, "SessionManager.EndPreview6");
			Log.Info(LogChannels.General, "SessionManager.EndPreview7");
			PlayerProfile playerProfile = Core.PlayerProfile;
			MapPointState mapPointState = playerProfile.GetPointState(_sessionProgress.PointName);
			string deckEvent = Core.StatisticProvider.CurrentDeckEvent(_sessionProgress.BattleUid, _sessionProgress.CardCollection.InternalCardsInDeck());
			Core.StatisticProvider.BattleStartEvent(mapPointState, _sessionProgress, deckEvent);
		}

		private System.Collections.IEnumerator StartLoadAllWaves(Action callback)
		{
			yield return new WaitForSeconds(20f);
			_resourceManager.StartLoadAllWaves(callback);
		}

		/// <summary>
		/// Final loading callback. Now that every wave's resources are present, it recomputes
		/// FlyTowersInDeck and refreshes node views and path hints.
		/// </summary>
		private void OnLoadFinished()
		{
			Core.UpdateCustomBugContext("sessionStart", "loadFinished");
			Log.Info(LogChannels.General, "All resources loaded");

			if (UpdateStateManager.Instance != null)
				Log.Warning(LogChannels.Performance, "UpdateStateManager start result " + UpdateStateManager.StopAndGetResultString());

			UpdateStateManager.Destroy();

			InitFlyTowersInDeck();

      		OnUpdatePaths();
		}

		/// <summary>
		/// Creates the unit test manager once if the point is flagged as a unit test, then
		/// initializes the entity, spawn and path hint managers. It hooks four SpawnManager events,
		/// which EndSession and StartNextUnitTest unhook before disposing. It also records
		/// TotalWaves.
		/// </summary>
		private void InitManagers()
		{
			if (MapPointState.CachedInfo.UnitTest)
			{
				if (_unitTestManager == null)
					_unitTestManager = new UnitTestManager(this);
			}

			EntityManager.Init();

			SpawnManager.Init(MapLevel.SpawnSettings, _resourceManager.Nodes.Values, _resourceManager);

      SpawnManager.Instance.OnAllWavesDead += OnAllWavesDead;
      SpawnManager.Instance.UpdatedPaths += OnUpdatePaths;
      SpawnManager.Instance.OnStartEntity += OnStartEntity;
	  SpawnManager.Instance.BossComming += OnBossComming;

			// Only a Normal preview passes true. Fast preview and normal sessions pass false.
			var sessionMode = (_previewMode == PreviewMode.Normal);
      		SpawnManager.Instance.Start(sessionMode);

      		PathHintManager.Init();

			TotalWaves = SpawnManager.Instance.TotalWaves;
		}

		/// <summary>
		/// Updates kill statistics on the session progress. The checks are independent, so one kill
		/// can raise several counters.
		/// </summary>
		public void EntityDead(Entity target, Entity source)
		{
			if (target.Modifiers.Flags.Is(EntityFlags.Totem))
			{
				_sessionProgress.KilledTotems += 1;
			}

			if (target.Modifiers.Flags.Is(EntityFlags.Boss))
			{
				_sessionProgress.KilledBosses += 1;
			}

			if (target.Modifiers.Flags.Is(EntityFlags.Creep | EntityFlags.Fly))
			{
				_sessionProgress.KilledFly += 1;
			}

			if ((target.Settings.Groups & EntityGroups.Swarm) != 0)
			{
				_sessionProgress.KilledSwarm += 1;
			}

			if (target.Modifiers.Damage > 0 && (target.Settings.Groups & (EntityGroups.TargetDamage | EntityGroups.AOEDamage)) != 0)
			{
				_sessionProgress.KilledDamagers += 1;
			}
			
			if (target.Modifiers.Flags.Is(EntityFlags.Creep) && target.Modifiers.UniversalDamageResistance > 0)
			{
				_sessionProgress.KilledArmored += 1;
			}

			if (target.Modifiers.Flags.Is(EntityFlags.Creep | EntityFlags.Spawner))
			{
				_sessionProgress.KilledSpawners += 1;
			}

			if (target.Modifiers.Underground || target.Modifiers.Flags.Is(EntityFlags.Creep | EntityFlags.UndergroundPath))
			{
				_sessionProgress.KilledUndergrounds += 1;
			}

			if (target.Modifiers.Flags.Is(EntityFlags.Creep))
			{
				// A null source or a source with an empty key is counted under the empty string. A
				// trailing "_foil" is stripped, so "laser_foil" and "laser" share one counter.
				var key = source != null && !string.IsNullOrEmpty(source.Key) ? source.Key : string.Empty;
				if (key.EndsWith("_foil"))
				{
					key = key.Substring(0, key.Length - "_foil".Length);
				}
				
				SecureInt value;
				// The first kill for a key adds 1; later kills increment the stored value.
				if (!_sessionProgress.KilledBySource.TryGetValue(key, out value))
				{
					_sessionProgress.KilledBySource.Add(key, 1);
				}
				else
				{
					_sessionProgress.KilledBySource[key] = value + 1;
				}
				
				// For a tower killer, every buff ability on it that has a caster key gets one kill
				// credited under that key.
				if (source != null && source.Modifiers.Flags.Is(EntityFlags.Tower))
				{
					foreach (var ability in source.GetAbilities())
					{
						if ((ability.AbilityType & AbilityTypes.Buff) == AbilityTypes.Buff)
						{
							if (!string.IsNullOrEmpty(ability.CasterKey))
							{
								if (!_sessionProgress.KilledUnderSourceBuff.TryGetValue(ability.CasterKey, out value))
								{
									_sessionProgress.KilledUnderSourceBuff.Add(ability.CasterKey, 1);
								}
								else
								{
									_sessionProgress.KilledUnderSourceBuff[ability.CasterKey] = value + 1;
								}
							}
						}
					}
				}

				// Every debuff on the victim credits its caster key, with "_foil" stripped. If
				// that debuff's caster is a tower, each buff on that tower is credited too, so one
				// kill can raise the same buff key several times.
				foreach (var ability in target.GetAbilities())
				{
					if ((ability.AbilityType & AbilityTypes.Debuff) == AbilityTypes.Debuff)
					{
						if (!string.IsNullOrEmpty(ability.CasterKey))
						{
							var tkey = ability.CasterKey.EndsWith("_foil") ? ability.CasterKey.Substring(0, ability.CasterKey.Length - "_foil".Length) : ability.CasterKey;
							if (!_sessionProgress.KilledUnderSource.TryGetValue(tkey, out value))
							{
								_sessionProgress.KilledUnderSource.Add(tkey, 1);
							}
							else
							{
								_sessionProgress.KilledUnderSource[tkey] = value + 1;
							}
						}

						if (ability.Caster != null && ability.Caster.Modifiers.Flags.Is(EntityFlags.Tower))
						{
							foreach (var casterAbility in ability.Caster.GetAbilities())
							{
								if ((casterAbility.AbilityType & AbilityTypes.Buff) == AbilityTypes.Buff)
								{
									if (!string.IsNullOrEmpty(casterAbility.CasterKey))
									{
										var tkey = casterAbility.CasterKey.EndsWith("_foil") ? casterAbility.CasterKey.Substring(0, casterAbility.CasterKey.Length - "_foil".Length) : casterAbility.CasterKey;
										
										if (!_sessionProgress.KilledUnderSourceBuff.TryGetValue(tkey, out value))
										{
											_sessionProgress.KilledUnderSourceBuff.Add(tkey, 1);
										}
										else
										{
											_sessionProgress.KilledUnderSourceBuff[tkey] = value + 1;
										}
									}
								}
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Adds damage to the tower or magic totals only when the target is a creep or totem. The
		/// tower test comes first, so an entity matching both conditions counts as tower damage.
		/// Event magic is excluded.
		/// </summary>
		public void DealDamage(Entity target, Entity source, float result)
		{
			
			if (source.Modifiers.Flags.Is(EntityFlags.Tower | EntityFlags.HasCard) && target.Modifiers.Flags.Any(EntityFlags.Creep | EntityFlags.Totem))
			{
				_sessionProgress.TowerDamage += result;
			}
			else if (source.Modifiers.Flags.Is(EntityFlags.Magic | EntityFlags.HasCard)
				&& !source.Modifiers.Flags.Is(EntityFlags.Event)
				&& target.Modifiers.Flags.Any(EntityFlags.Creep | EntityFlags.Totem))
			{
				_sessionProgress.MagicDamage += result;
			}
		}
	  	/// <summary>
	  	/// A boss whose key is already in _cinematicViewed gets the soft cinematic; first
	  	/// appearances are handled in OnStartEntity.
	  	/// </summary>
	  	private void OnBossComming(EntitySettings bossSetings)
	  	{
			if (_cinematicViewed.Contains(bossSetings.Key))
			{
				Ui.Get<SessionUiController>().CinematicController.ShowSoftCinematic(bossSetings.Key);
			}
	  	}

		/// <summary>
		/// On a real boss's first appearance with a playable cinematic, both the boss and the
		/// session enter Cinematic. The completion callback restores each only if it is still in
		/// Cinematic, so a state change during the cinematic is kept. The key is recorded even when
		/// no cinematic could play.
		/// </summary>
		private void OnStartEntity(Entity entity)
		{
			if (_unitTestManager != null)
			{
				_unitTestManager.OnStartEntity(entity);
			}

			if (entity.Modifiers.Flags.IsRealBoss())
			{
				if (entity.View.CanPlayCinematic() && !_cinematicViewed.Contains(entity.Key))
				{
					entity.State = EntityStates.Cinematic;
					SetSessionState(State.Cinematic);
					Ui.Get<SessionUiController>().CinematicController.ShowCinematic(entity, e =>
					{
						if (e.State == EntityStates.Cinematic)
						{
							e.State = EntityStates.Alive;
						}
						
						if (_state == State.Cinematic)
						{
							SetSessionState(State.Active);
						}
					});
				}

				_cinematicViewed.Add(entity.Key);
			}
		}

		/// <summary>
		/// Start entities that have a card type and are not yet seen, plus every enemy name from
		/// the spawn settings. GameOver marks this set as seen after a win.
		/// </summary>
		private HashSet<string> CollectNewItems()
		{
			HashSet<string> newEnemies = new HashSet<string>();

			if (MapLevel.SpawnSettings.StartEntities != null)
			{
				foreach (var entity in MapLevel.SpawnSettings.StartEntities)
				{
					var card = SettingsStorage.GetCardType(entity.EntityName);
					if (card != null && !Core.PlayerProfile.Registry.IsCardSeen(entity.EntityName))
					{
						newEnemies.Add(entity.EntityName);
					}
				}
			}

			newEnemies.UnionWith(MapLevel.SpawnSettings.EnemyEntitysNames());
			return newEnemies;
		}

		public void ShowNodes(bool visible)
		{
			foreach (Node node in _resourceManager.Nodes.Values)
			{
				node.Visible = visible;
				node.UpdateView();
			}
		}

    /// <summary>
    /// Called by the SpawnManager when paths change and once after loading. The null check covers
    /// the call before PathHintManager is initialized or after it is disposed.
    /// </summary>
    private void OnUpdatePaths()
    {
      foreach(Node node in _resourceManager.Nodes.Values)
      {
        node.UpdateView();
      }

      if (PathHintManager.Instance != null)
      {
        PathHintManager.Instance.Regenerate();
      }
    }

		private void OnAllWavesDead()
		{
			GameOver(SessionResult.Win, SpawnManager.Instance.KilledWavesCount);
		}

		private void ShowLootWindow()
		{
		}

		/// <summary>
		/// Current state plus one level of history in _preState, which RestorePreState returns to.
		/// </summary>
		private State _state;
		private State _preState;
		/// <summary>
		/// Returns early when the state is unchanged, so _preState is not overwritten with the same
		/// value and the side effects do not repeat. Each real change updates the pause and speed
		/// indicators, path hints, the error-report context and music volume, and records the start
		/// time on Inactive to Ready.
		/// </summary>
		public void SetSessionState(State newState)
		{
			if (_state == newState)
				return;
			
			_preState = _state;
			_state = newState;

			var indicators = Ui.Get<SessionUiController>().Indicators;
			indicators.SetEnablePauseBySessionState(_state);
			indicators.SetSpeedUpButtonState(SpeedState);

			Log.Info(LogChannels.General, "New session state: " + _state);

			switch(_state)
			{
				case State.Active:
					PathHintManager.Instance.HideAll();
					break;
				case State.Inactive:
					break;
				case State.Ready:
					PathHintManager.Instance.ShowAll();
					Ui.Get<CommonUiController>().Notification.DelayedShow(TextManager.GetText("tap_to_place_tower_notification"), 0.5f, 1f);
					break;
				case State.WaitingResources:
					break;
				case State.Paused:
					PathHintManager.Instance.ShowAll();
					break;
				case State.GameOver:
					CameraController.Enabled = true;
					break;
				case State.Intermediate:
					break;
			}

			// The error-reporting context is refreshed on every state change so crash reports show
			// the state, mode and point.
			Bugsnag.Context = string.Format("Playing in state {0} (PointType:{1} {2})", _state.ToString(), _sessionProgress.Mode, _sessionProgress.PointName);

			// Music drops to 0.4 volume while a cinematic plays. Leaving Cinematic hides the
			// cinematic UI and resets the volume.
			if (_state == State.Cinematic)
			{
				AudioManager.Instance.SetMusicVolume(0.4f);
			}
			else if (_preState == State.Cinematic)
			{
				Ui.Get<SessionUiController>().CinematicController.Hide();
				AudioManager.Instance.ResetMusicVolume();
			}

			// Only this transition sets the start time used for SessionDuration in GameOver.
			// Challenge sets it directly because it skips Ready.
			if (_preState == State.Inactive && _state == State.Ready)
			{
				_sessionStartTimeUtc = DateTime.UtcNow;
			}
		}


		/// <summary>
		/// Reverts only if the session is still in the state the caller set. For example, after a
		/// pause is followed by GameOver, RestorePreState(Paused) does nothing.
		/// </summary>
		public void RestorePreState(State state)
		{
			if (_state != state)
				return;

			SetSessionState(_preState);
		}

		/// <summary>
		/// Leaves a preview by starting the same deck load as a normal session. SessionReady later
		/// clears _previewMode. It throws if the session is not a preview.
		/// </summary>
		public void EndPreview()
		{
			if (_previewMode == PreviewMode.None)
				throw new Exception("Session is not in preview mode");

			_stopwatch.Reset();

			UpdateStateManager.StartState("StartLoadDeckAndStartWaves");
			_stopwatch.Start();

			SpawnManager.Instance.EndPreview();
			Ui.Get<WaiterScreenController>().ShowInSession();

			ZoneEventModeDecreaseStamina();

			_resourceManager.StartLoadDeckAndStartWaves(CardCollection, SessionReady);
		}

		/// <summary>
		/// Coroutine run after a unit test ends with a win or loss. When no test remains, it ends
		/// the session as Aborted without a victory screen. Otherwise it rebuilds the managers,
		/// resets HP and currency, returns to Inactive and loads the next creep and tower, which
		/// ends again in SessionReady.
		/// </summary>
		public System.Collections.IEnumerator StartNextUnitTest(SessionResult result)
		{
			yield return new WaitForEndOfFrame();

			if (!_unitTestManager.NextUnitTest(MapPointState, MapLevel, result == SessionResult.Win))
			{
				// GameOver intercepts only Win and Loss for unit tests, so Aborted goes through
				// normal reporting instead of starting another test.
				GameOver(SessionResult.Aborted, 0, false);
				yield break;
			}

			_waveCounter = -1;
			// PendingClose makes Update return early while the managers below are disposed and
			// recreated.
			SetSessionState(State.PendingClose);
			SpawnManager.Instance.UpdatedPaths -= OnUpdatePaths;
			SpawnManager.Instance.OnAllWavesDead -= OnAllWavesDead;
			SpawnManager.Instance.OnStartEntity -= OnStartEntity;
			SpawnManager.Instance.BossComming -= OnBossComming;
			SpawnManager.Dispose();
			PathHintManager.Dispose();
			EntityManager.Dispose();
			InitManagers();

			UpdatePreviewEnemyModifiers(MapLevel.SpawnSettings, SpawnManager.Instance);

			Ui.SwitchToSession(PreviewMode.None, _sessionProgress);

			SetHP(_sessionProgress.StartPlayerHp);
			_sessionProgress.GainCurrency = 0;
			_sessionProgress.StartCurrency = ConstantData.GetSessionEntryCurrency(_sessionProgress.PlayerLevel);

			_sessionProgress.LeftCurrency = _sessionProgress.StartCurrency;
			_sessionProgress.AllSessionCurrency = _sessionProgress.LeftCurrency;

			if (OnPlayerPrimeChange != null)
				OnPlayerPrimeChange(SessionCurrency);

			SetSessionState(State.Inactive);

			_stopwatch.Reset();
			_stopwatch.Start();
			_resourceManager.LoadEntityResources(new string[]{ _unitTestManager.CurrentCreep, _unitTestManager.CurrentTower }, SessionReady);
		}

		/// <summary>
		/// Continues a session with harder waves. It builds a new SessionProgress carrying over HP,
		/// currency, loot and an incremented challenge number, raises the difficulty, regenerates
		/// the spawn settings, and scales creep HP through an aura coefficient. Waves then restart
		/// directly in Active.
		/// </summary>
		public void Challenge()
		{
			_waveCounter = -1;
			_sessionStartTimeUtc = DateTime.UtcNow;
			int difficultyUp;
			var sessionProgress = _sessionProgress;
			difficultyUp = sessionProgress.DifficultyLevel;

			// PvpLeague raises difficulty based on remaining HP, ZoneEvent leaves it unchanged,
			// and other modes add the mode's fixed step.
			switch (sessionProgress.Mode)
			{
				case SessionMode.PvpLeague:
					difficultyUp += ConstantData.GetLeagueMineLevelIncrease(sessionProgress.PlayerHp);
					break;
				case SessionMode.ZoneEvent:
					break;
				default:
					difficultyUp += ConstantData.GetDifficultyUp(sessionProgress.Mode);
					break;
			}
			
			// StartPlayerHp becomes the HP left now, so RegenHP can never heal above it.
			// StartCurrency counts both pools, while Left and Sell keep their separate balances
			// for Pay.
			_sessionProgress = new SessionProgress(sessionProgress.PointName, sessionProgress.PlayerLevel, sessionProgress.CardCollection, sessionProgress.FriendHelpId, sessionProgress.FriendId, sessionProgress.BattleUid)
			{
				StartPlayerHp = sessionProgress.PlayerHp,
				PlayerHp = sessionProgress.PlayerHp,

				StartCurrency = sessionProgress.LeftCurrency + sessionProgress.SellCurrency,
				LeftCurrency = sessionProgress.LeftCurrency,
				SellCurrency = sessionProgress.SellCurrency,
				AllSessionCurrency = sessionProgress.AllSessionCurrency,

				Mode = sessionProgress.Mode,
				DifficultyMode = sessionProgress.DifficultyMode,
				DifficultyLevel = difficultyUp,
				ChallengeNumber = sessionProgress.ChallengeNumber + 1,

				LootResource = Spark.CloneObject<PlayerResource>(sessionProgress.LootResource),
				Loot = Spark.CloneObject<List<LootElement>>(sessionProgress.Loot),
			};

			// The loot index is recomputed only when the previous progress used predefined loot,
			// meaning an index of 0 or more.
			if (sessionProgress.PredefinedLootIndex >= 0)
			{
				_sessionProgress.PredefinedLootIndex = SettingsStorage.GetPredefinedLootIndexForMapPoint(PointName, _sessionProgress.ChallengeNumber);
			}

			// On the first challenge, both prime baselines take the normal session's spawn total.
			if (sessionProgress.ChallengeNumber == 0)
			{
				_currencyAfterNormal = MapLevel.SpawnSettings.PrimeSum; // Spawned by default
				_currencyAfterPrevious = MapLevel.SpawnSettings.PrimeSum;
			}

			var playerLevel = _sessionProgress.PlayerLevel;
			var difficultyLevel = _sessionProgress.DifficultyLevel;
			// Catch-up raise for difficulty below player level, outside league and zone modes. It
			// adds the larger of 1 and 40% of the gap, truncated. Player 20 at difficulty 10 gives
			// +4, ending at 14; a gap of 2 gives 0.8, which truncates to 0, so +1 applies. The
			// local difficultyLevel keeps the value from before this raise.
			if (difficultyLevel < playerLevel 
				&& _sessionProgress.Mode != SessionMode.PvpLeague
				&& _sessionProgress.Mode != SessionMode.ZoneEvent)
			{
				_sessionProgress.DifficultyLevel += Mathf.Max(1, (int) (0.4f * (playerLevel - difficultyLevel)));
			}

			if (_sessionProgress.Mode == SessionMode.PvpAttack)
			{
				_sessionProgress.MiningGroup = Core.PlayerProfile.GetMiningGroup(sessionProgress.PointName, MineState.Mining);
			}
			else if (_sessionProgress.Mode == SessionMode.PvpLeague)
			{
				_sessionProgress.MiningLeagueGroup = Core.PlayerProfile.GetMiningLeagueGroup(sessionProgress.PointName);
			}

			// Change PointState (CachedInfo)
			MapPointState.BattleDifficulty = _sessionProgress.DifficultyLevel;
			Core.PlayerProfile.UpdateStateAfterChallenge(_sessionProgress.PointName, _sessionProgress.DifficultyLevel);

			// Incrase Loot must for Raid
			if (_sessionProgress.Mode == SessionMode.Raid)
			{
				if (_sessionProgress.LootResource != null)
				{
					// Raid loot grows by 5%, rounded up: 100 becomes 105, and 30 becomes 31.5,
					// then 32.
					_sessionProgress.LootResource.Amount = Mathf.CeilToInt(_sessionProgress.LootResource.Amount + _sessionProgress.LootResource.Amount * 5f/100f);
				}
			}

			// Change SpawnSettings (MapLevel)
			string aura = MapLevel.SpawnSettings.BossAura.BossKey;

			// Sets the wave count on the base settings that the generator reads below.
			MapLevel.BaseSpawnSettings.WavesCount = ConstantData.ChallengeWavesCount;

			float minPrime = _currencyAfterPrevious;
			float difficultyMult = 1f;
			float creepHPBase = 2f;

			var activeEvent = Core.PlayerProfile.GMEventManager.Zones.GetActive();
			if (activeEvent != null)
			{
				difficultyMult = activeEvent.ChallengeLevelMultiplier;
				creepHPBase = activeEvent.ChallengeCreepHPBase;
			}

			// ZoneEvent adds the challenge number times the event multiplier, rounded. Difficulty
			// 10, challenge 2 and multiplier 1.5 give 13. Other modes use the difficulty level as
			// it is.
			var fixedPlayerLevel = _sessionProgress.Mode == SessionMode.ZoneEvent ? _sessionProgress.DifficultyLevel + Mathf.RoundToInt(_sessionProgress.ChallengeNumber * difficultyMult) : (int)_sessionProgress.DifficultyLevel;
			MapLevel.SpawnSettings = MapLevelGenerator.GenerateSpawnSettings(
				MapLevel.BaseSpawnSettings, _sessionProgress.Mode, MapPointState.DifficultyMode, aura, fixedPlayerLevel, null, false
				, (int)minPrime
				, _currencyAfterNormal);
    
			if (_sessionProgress.Mode == SessionMode.ZoneEvent && activeEvent != null) {
				ZoneGMEventManager.InjectCreeps(activeEvent, MapLevel.SpawnSettings);
			}

			int spawned = MapLevel.SpawnSettings.PrimeThisSession;

			// The prime this challenge spawns joins the baseline for the next challenge.
			_currencyAfterPrevious += spawned;

			float hardCoef;
			switch (sessionProgress.DifficultyMode)
			{
				case DifficultyMode.Easy:
					hardCoef = ConstantData.BattleConfig.HardHPMultiplierEasy;
					break;
				case DifficultyMode.Hard:
					hardCoef = ConstantData.BattleConfig.HardHPMultiplierHard;
					break;
				default:
					hardCoef = ConstantData.BattleConfig.HardHPMultiplier;
					break;
			}

			// Difficulty 6 or below uses 0.4; 7 to 12 interpolate, and above 12 uses hardCoef.
			// With hardCoef 0.2 at difficulty 9: 0.2 + 3 * 0.2 / 6 = 0.3. This uses the pre-raise
			// difficultyLevel.
			float hardmod = hardCoef;
			if (difficultyLevel <= 6)
				hardmod = 0.4f;
			else if (difficultyLevel <= 12)
				hardmod = (hardCoef + (difficultyLevel - 6) * (0.4f - hardCoef) / 6);
			float multCoef = _sessionProgress.Mode == SessionMode.ZoneEvent ? creepHPBase : (1 + hardmod);
			// HP coefficient = multCoef ^ challenge number * (prime before this challenge + prime
			// spawned now) / normal prime * HPCoefHard / HPCoefNormal. With hardmod 0.4, challenge
			// 1, 1000 before, 500 spawned, 1000 normal and equal HP coefs: 1.4 * 1.5 = 2.1.
			float coef = Mathf.Pow(multCoef, _sessionProgress.ChallengeNumber) * (minPrime + spawned) / _currencyAfterNormal * ConstantData.BattleConfig.HPCoefHard / ConstantData.BattleConfig.HPCoefNormal;

			// Waves restart before the aura is added, and preview modifiers are rebuilt afterwards
			// so they include the new MaxHpCoef.
			SpawnManager.Instance.RestartWaves(MapLevel.SpawnSettings);
			SpawnManager.Instance.AddAuraModifiers(new Modifier(ModifierTypes.MaxHpCoef, coef));
			UpdatePreviewEnemyModifiers(MapLevel.SpawnSettings, SpawnManager.Instance);

			// Magic use counts are refilled, but cooldowns keep running; tower counts keep their
			// remaining uses.
			ResetMagicUseCount();
			
			Ui.SwitchToSession(PreviewMode.None, _sessionProgress);

			RestoreSpeed();
			// Goes straight to Active, which is why the start time was set at the top instead of
			// by the Ready transition.
			SetSessionState(State.Active);

			PlayerProfile playerProfile = Core.PlayerProfile;
			MapPointState mapPointState = playerProfile.GetPointState(_sessionProgress.PointName);
			string deckEvent = Core.StatisticProvider.CurrentDeckEvent(_sessionProgress.BattleUid, _sessionProgress.CardCollection.InternalCardsInDeck());
			// The continue statistic reports the previous progress's duration and defended waves.
			Core.StatisticProvider.BattleContinueEvent(mapPointState, _sessionProgress, sessionProgress.SessionDuration, sessionProgress.StatisticContext.WavesDefended, deckEvent);
		}

		/// <summary>
		/// Tears down the session and returns its final progress. PendingClose is set first so
		/// Update stops, the time scale returns to 1, and SpawnManager events are unhooked before
		/// the managers are disposed. A restart keeps the map, destroys only the entity root and
		/// resets every node; otherwise resources are disposed and batching resources cleaned up.
		/// </summary>
		public SessionProgress EndSession(bool restart)
		{  
			UpdateStateManager.Destroy();
			AudioManager.Instance.SetParent(null);

			SetSessionState(State.PendingClose);
			
			Time.timeScale = 1;
			SpawnManager.Instance.UpdatedPaths -= OnUpdatePaths;
			SpawnManager.Instance.OnAllWavesDead -= OnAllWavesDead;
			SpawnManager.Instance.OnStartEntity -= OnStartEntity;
			SpawnManager.Instance.BossComming -= OnBossComming;
			SpawnManager.Dispose();
			PathHintManager.Dispose();
			EntityManager.Dispose();

			AudioManager.Instance.ClearSoundPool();

			if (restart)
			{
				_resourceManager.DestroyEntityRoot();

				foreach (Node node in _resourceManager.Nodes.Values)
				{
					node.Reset();
				}
			}
			else
			{
				_resourceManager.Dispose(false);

				Library.Instance.CleanupBathcingResources();
			}

			return _sessionProgress;
		}

		public void UnloadResources()
		{
			_resourceManager.UnloadResources();
		}

		/// <summary>
		/// Acts only when the spawned-waves count changes. The indicator shows at least 1, while
		/// the tutorial trigger gets the raw count.
		/// </summary>
		private void UpdateWaveCounter()
		{
			int spawnedWaves = SpawnManager.Instance.SpawnedWavesCount;
			if (spawnedWaves != _waveCounter)
			{
				_waveCounter = spawnedWaves;
				Ui.Get<SessionUiController>().Indicators.SetWaves(Math.Max(_waveCounter, 1), MapLevel.SpawnSettings.Waves.Length);
				Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.AfterWaves, _waveCounter);
			}
		}

		/// <summary>
		/// Only in Active. The BaseHPRegen talent is read as HP per minute. At 6 per minute and 0.5
		/// s frames, 0.05 accumulates per frame until it exceeds 1, and the whole point is then
		/// moved to HP. HP is capped at StartPlayerHp. When already at the cap, the whole points
		/// are still used up but no event fires.
		/// </summary>
		private void RegenHP(float dt)
		{
			if (_state == State.Active)
			{
				double tbonus = Core.PlayerProfile.ShipManager.GetTalentBonus(ShipTalentType.BaseHPRegen);
				_playerHPRegen += tbonus * dt / 60;
				if (_playerHPRegen > 1)
				{
					int value = (int)_playerHPRegen;
					_playerHPRegen -= value;

					int maxHp = Math.Min(_sessionProgress.StartPlayerHp, _sessionProgress.PlayerHp + value);
					if (maxHp != _sessionProgress.PlayerHp)
					{
						_sessionProgress.PlayerHp = maxHp;
						if (OnPlayerHPChange != null)
							OnPlayerHPChange(_sessionProgress.PlayerHp);
						if (OnPlayerHPRegen != null)
							OnPlayerHPRegen(value);
					}
				}
			}
		}


		private bool InvalidClientState()
		{
			ClientState cs = Core.Client.State;
			return cs == ClientState.SessionInvalid || cs == ClientState.VersionMismatch || cs == ClientState.ServerMaintenance;
		}

		/// <summary>
		/// Per-frame driver. It runs only when initialized and not in PendingClose or Warmup, then
		/// updates path hints, entities, spawns, magic cooldowns, regeneration and the wave counter
		/// in that order. The state is checked again after each subsystem because the calls before
		/// it can change it, and nothing further runs once it is PendingClose.
		/// </summary>
		public void Update(float deltaTime)
		{
			if (!_initialized)
				return;

			if (_state == State.PendingClose || _state == State.Warmup)
				return;

			// While BaseScenario is locked, an invalid client state does not end the session.
			if (!BaseScenario.Locked)
			{
				if (_state == State.Active || _state == State.Paused || _state == State.HardPause || _state == State.Ready)
				{
					if (InvalidClientState())
					{
						SetSessionState(State.PendingClose);
						Core.GoToMap(null, false);
						return;
					}
				}
			}

			if (_sessionProfiler != null)
			{
				_sessionProfiler.Update(SpawnManager.Instance.SpawnedWavesCount);
			}

			// Only an Active session switches to WaitingResources. It returns to Active once
			// nothing is pending, so a Paused session that is waiting stays Paused.
			if (_resourceManager.Waiting)
			{
				if (_state == State.Active)
				{
					Log.Warning(LogChannels.General, "Start Waiting Resources !!! " + string.Join(",", _resourceManager.GetWaitingPrefabNames().ToArray()));
					SetSessionState(State.WaitingResources);
				}
			}
			else if (_state == State.WaitingResources)
			{
				Log.Info(LogChannels.General, "Stop Waiting Resources ");
				SetSessionState(State.Active);
			}

			if (_state == State.PendingClose)
			{
				return;
			}

			// The delta is divided by the time scale. At x2 with a scaled deltaTime, hints
			// therefore advance at the x1 rate.
			PathHintManager.Instance.Update(deltaTime / Time.timeScale);

			if (_state == State.PendingClose)
			{
				return;
			}

			// Active gives full updates; Ready and Inactive update views only; Paused, HardPause,
			// Cinematic, WaitingResources, GameOver and Intermediate give no updates.
			EntityManager.Instance.ActiveMode = _state == State.Active ? EntityActiveModes.ActiveMode : (_state == State.Ready || _state == State.Inactive ? EntityActiveModes.UpdateViewMode : EntityActiveModes.NoUpdateMode);
			EntityManager.Instance.Update(deltaTime);

			if (_state == State.PendingClose)
			{
				return;
			}

			SpawnManager.Instance.Active = (_state == State.Active);
			SpawnManager.Instance.Update(deltaTime);
	
			if (_state == State.PendingClose)
			{
				return;
			}

			// Both methods check for Active themselves; UpdateWaveCounter runs in every state that
			// reaches this line.
			UpdateMagicCooldowns(deltaTime);
			RegenHP(deltaTime);
			UpdateWaveCounter();
		}

		/// <summary>
		/// Asks for confirmation before restarting. It is allowed only in Active, Ready or Paused
		/// while no exit dialogue is open. Since &amp;&amp; binds tighter than ||, any other state
		/// or an open dialogue returns. An Active session is paused during the dialogue and resumed
		/// only if the player cancels.
		/// </summary>
		public void RestartSession()
		{
			if (_state != State.Active && _state != State.Ready && _state != State.Paused || _exitDialogueIsShown)
				return;

			_exitDialogueIsShown = true;

			bool setActiveOnClosed = false;
			if(_state == State.Active)
			{
				SetSessionState (State.Paused);
				setActiveOnClosed = true;
			}

			CameraController.Enabled = false;

			Ui.Get<ModalController>().Confirm("warning_title", 
				TextManager.ParseAndFormat("restart_dialogue_message"), 
				() => { 
				// Confirming ends the session as Restart without a victory screen; GameOver then
				// routes the report to Core.RestartSession.
				GameOver (SessionResult.Restart, 0, false);
				_exitDialogueIsShown = false;
			}, 
				() => {
				CameraController.Enabled = true;
				_exitDialogueIsShown = false;
				if(setActiveOnClosed)
				{
					SetSessionState (State.Active);
				}
			});
		}

		/// <summary>
		/// Same flow as RestartSession, but confirming ends the session as Aborted and the result
		/// is sent to the server.
		/// </summary>
		public void LeaveSession()
		{
			if (_state != State.Active && _state != State.Ready && _state != State.Paused || _exitDialogueIsShown)
				return;
			
			_exitDialogueIsShown = true;

			bool setActiveOnClosed = false;
			if(_state == State.Active)
			{
				SetSessionState(State.Paused);
				setActiveOnClosed = true;
			}

			CameraController.Enabled = false;

			Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"),
				TextManager.ParseAndFormat("exit_dialogue_message"),
				() => 
				{
				GameOver(SessionResult.Aborted, 0, false);
				_exitDialogueIsShown = false;
				},
				() => 
				{
				CameraController.Enabled = true;
				_exitDialogueIsShown = false;
				if(setActiveOnClosed)
				{
					SetSessionState(State.Active);
				}
				});
		}

		public void ShowBuildTowerMenu(GameObject nodeGameObject)
		{
			TileView tileView = nodeGameObject.GetComponent<TileView>();
			Ui.Get<SessionUiController>().ShowBuildTowerMenu(tileView.Node, SelectBuildCardCallBack, ConfirmCardBuild);
		}

		/// <summary>
		/// Casts all hits under the pointer. The tile chosen is the last hit tile on a build node,
		/// or the first hit tile if none is a build node. The entity chosen is the first non-tile
		/// collider whose parent has an EntityView. Physics.RaycastAll does not sort its hits, so
		/// array order decides ties.
		/// </summary>
		private void ReycastMousePosition(out int hitCount, out EntityView entityView, out TileView tileView)
		{
			Ray ray = SessionCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] raycastHitArray = Physics.RaycastAll(ray);

			entityView = null;
			tileView = null;

			hitCount = raycastHitArray.Length;
			if (hitCount > 0)
			{
				for (int i = 0; i < hitCount; i++)
				{
					if (raycastHitArray[i].collider != null)
					{
						TileView currentTileView = raycastHitArray[i].collider.GetComponent<TileView>();
						if (currentTileView != null)
						{
							if (currentTileView.Node.IsBuildNode)
							{
								tileView = currentTileView;
							}

							if (tileView == null)
							{
								tileView = currentTileView;
							}
						}
						else
						{
							if (entityView == null && raycastHitArray[i].collider.transform.parent != null)
							{
								entityView = raycastHitArray[i].collider.transform.parent.GetComponent<EntityView>();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// A tile takes priority over an entity. Outside preview: a buildable node opens the build
		/// menu, a fly-only node opens the fly menu when the deck has fly towers, and an occupied
		/// node opens the menu of its first tower. Any other case falls through to the info card,
		/// which by default appears only in preview. FallTrough runs unless a menu branch returned
		/// early.
		/// </summary>
		public void OnClick()
		{
			var ui = Ui.Get<SessionUiController> ();

			int hitCount;
			EntityView entityView = null;
			TileView tileView = null;
			ReycastMousePosition(out hitCount, out entityView, out tileView);

			if (hitCount > 0 )
			{
				if (tileView != null)
				{
					Node node = tileView.Node;
					if (_previewMode == PreviewMode.None)
					{
						if (node.CanBuild)
						{
							ui.ShowBuildTowerMenu(node, SelectBuildCardCallBack, ConfirmCardBuild);
							OnTileChange(false);
							return;
						}
						else if (!node.CanBuild && node.CanBuildOnlyFly)
						{
							if (FlyTowersInDeck)
							{
								ui.ShowBuildTowerMenuFly(node, SelectBuildCardCallBack, ConfirmCardBuild);
							}
							OnTileChange(true);
							return;
						}
						else 
						{
							Entity[] occupiers = SpawnManager.Instance.PathManager.GetOccupierEntitiesInNode(node);
							if (occupiers != null && occupiers.Length > 0)
							{
								for (int i = 0; i < occupiers.Length; i++)
								{
									if (occupiers[i].Modifiers.Flags.Is(EntityFlags.Tower))
									{
										ui.ShowTowerMenu(node, occupiers[i]);
										return;
									}
								}
							}
						}
					}

					ShowInfocardIfNeeded(node);
				}
				else if (entityView != null)
				{
					ShowInfocardIfNeeded(null, entityView.Owner);
				}
			}

			ui.FallTrough();
		}

		/// <summary>
		/// Towers use their card from the deck. Other entities, or towers missing from the deck,
		/// get a temporary card built from their settings and the current boss aura. In preview,
		/// the info card is linked to the level preview for swiping.
		/// </summary>
		private void ShowInfocard(Entity entity)
		{
			ICardInstance card = null;

			if ((entity.Modifiers.Flags & EntityFlags.Tower) == EntityFlags.Tower)
			{
				card = CardCollection.GetTowerFromDeck(entity.Key);
			}

			if (card == null)
			{
				// Create empty card
				EntitySettings settings = SettingsStorage.GetEntitySettingsByCardTypeId(entity.Key);
				card = CardInstanceHelper.InstantiateSessionEntityCard(settings, SpawnManager.Instance.BossAura, CurrencyAction.Temporary);
			}

			Ui.Get<SessionUiController>().NewItemNotificationPanel.HideNewItemNotificator(card.CardType);
	  
			var context = new InfocardWindowContext(card, entity.Modifiers, NewInfocard.Buttons.None, null, NewInfocard.OpenedFromPlace.Preview);

			if (_previewMode != PreviewMode.None)
			{
				context.CardSwipe = Ui.Get<SessionUiController>().LevelPreview;
			}

			Ui.ShowWindow(context);
		}

		/// <summary>
		/// Returns false outside preview unless onlyInPreviewMode is false, or when both node and
		/// entity are null. With only a node, it takes the first entity in it. The entity needs a
		/// key, the Alive state, at least one bit of the flag mask and the HasCard flag before its
		/// card is shown.
		/// </summary>
		private bool ShowInfocardIfNeeded(Node node, Entity entity = null, bool onlyInPreviewMode = true)
		{
			if (onlyInPreviewMode && _previewMode == PreviewMode.None || node == null && entity == null)
				return false;
			
			if (entity == null)
			{
				entity = EntityManager.Instance.GetEntitiesInNode(null, node).FirstOrDefault();
			}

			if (entity != null && !string.IsNullOrEmpty(entity.Key) && entity.State == EntityStates.Alive && ((long)entity.Modifiers.Flags & 775) > 0)
			{
				if((entity.Modifiers.Flags & EntityFlags.HasCard) != EntityFlags.HasCard)
				{
					Log.Warning(LogChannels.General, "Entity {0} doesn't have CardType", CombatLogger.GetEntityLogName(entity));
					return false;
				}

				ShowInfocard(entity);
				return true;
			}

			return false;
		}

		public void OnDoubleClick()
		{
			
		}

		public void SelectBuildCardCallBack(Node node, ICardInstance card)
		{
		}

		/// <summary>
		/// Spends SellCurrency first, then LeftCurrency, clamped at 0. With Sell 30 and Left 100, a
		/// price of 50 leaves Sell 0 and Left 80; a price of 200 leaves both at 0. GainCurrency and
		/// AllSessionCurrency are not reduced.
		/// </summary>
		public void Pay(int price)
		{
			_sessionProgress.SellCurrency -= price;
			if (_sessionProgress.SellCurrency < 0)
			{
				_sessionProgress.LeftCurrency += _sessionProgress.SellCurrency;
				_sessionProgress.SellCurrency = 0;
				if (_sessionProgress.LeftCurrency < 0)
				{
					_sessionProgress.LeftCurrency = 0;
				}
			}

			if (OnPlayerPrimeChange != null)
				OnPlayerPrimeChange(SessionCurrency);
		}

		/// <summary>
		/// Called from the build menu. On confirm it pays the build price and, if the session was
		/// Ready, starts it and clears every magic cooldown. It then spends one use of the card,
		/// recomputes FlyTowersInDeck, spawns the tower and updates statistics and tutorial
		/// triggers.
		/// </summary>
		public void ConfirmCardBuild(ICardInstance card, Node node, bool confirm)
		{
			if (confirm)
			{
				int buildPrice = _towerBuildPrices[card.CardType.Id];
				Pay(buildPrice);

				var state = _state;
				if (state == State.Ready)
				{
					SetSessionState(State.Active);
					foreach (string id in _currentMagicCooldowns.Keys.ToArray())
					{
						_currentMagicCooldowns[id] = 0;
					}
				}

				int count = GetCardUseCount(card.CardType.Id);
				count--;
				SetCardUseCount(card.CardType.Id, count);
				InitFlyTowersInDeck();

				Entity entity = SpawnManager.Instance.SpawnEntityFromCard(card, node);

				entity.GetComponent<OccupierComponent>().Reset();

				Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.BuildTower);

				_sessionProgress.BuiltTowers += 1;
				// The registry flag is set once the player has built more than one tower in the
				// session.
				if (_sessionProgress.BuiltTowers > 1)
				{
					Core.PlayerProfile.Registry.SetNumberValue(ProfileRegistryKeys.FirstCombatScenario, 1);
				}

				if (entity.Modifiers.Flags.Is(EntityFlags.AirOccupier))
				{
					Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.BuildAirOccupierTower);
				}
				
				if (count <= 0)
				{
					Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.UseCountZero);
				}
			}
		}

		/// <summary>
		/// Prevents a second restart or leave dialogue while one is open; both confirm and cancel
		/// clear it.
		/// </summary>
		private bool _exitDialogueIsShown;
		/// <summary>
		/// When set, GetCardUseCount reports 99. SetCardUseCount still stores the decremented
		/// values.
		/// </summary>
		public bool UnlimitedCardsBuild = false;

		/// <summary>
		/// Enters GameOver and finalizes the progress. A profiler run forces Loss, and unit tests
		/// take over on Win or Loss. A non-win zeroes HP, and a win marks new items as seen. It
		/// then builds the end report. Restart goes straight to Core.RestartSession; other results
		/// are sent to the server, and on success the profile is updated, the currency drop is
		/// claimed, and the game returns to the map, optionally showing the victory screen. On
		/// failure it returns to the map without a report.
		/// </summary>
		public void GameOver(SessionResult result, int killedWavesCount, bool showVictoryScreen = true, int bossHpPercent = -1)
		{
			SetSessionState(State.GameOver);

			if (_sessionProfiler != null)
			{
				_sessionProfiler.Stop();
				result = SessionResult.Loss;
			}

			if (_unitTestManager != null)
			{
				if (result == SessionResult.Win || result == SessionResult.Loss)
				{
					Core.StartGlobalCoroutine(StartNextUnitTest(result));
					return;
				}
			}

			_sessionProgress.StatisticContext = new SessionEndStatistic()
			{
				WavesDefended = killedWavesCount == 0 ? (int) SpawnManager.Instance.KilledWavesCount : killedWavesCount,
				PlayerHp = _sessionProgress.PlayerHp
			};

			if (result == SessionResult.Win)
			{
				Core.PlayerProfile.Registry.SetCardsSeen(CollectNewItems());
			}
			else
			{
				_sessionProgress.PlayerHp = 0;
			}

			_sessionProgress.Result = result;
			_sessionProgress.WavesDefended = killedWavesCount;

			_sessionProgress.WavesTotal = SpawnManager.Instance.TotalWaves;
			_sessionProgress.AllEntities = MapLevel.SpawnSettings.GetAllEntities();
			// Measured from the time recorded on Inactive to Ready, or from the Challenge start.
			_sessionProgress.SessionDuration = (DateTime.UtcNow - _sessionStartTimeUtc).TotalSeconds;

			Core.PlayerProfile.TaskManager.SessionOver(_sessionProgress);
			Time.timeScale = 1;

			SessionEndReport report = Core.PlayerProfile.GenerateSessionEndReport(
				_sessionProgress, MapPointState, bossHpPercent);

			if (result == SessionResult.Restart)
			{
				Core.RestartSession(report);
			}
			else
			{
				Core.SendAndProcessSessionResults(report, (ok, serverResult) => 
				{
					if (ok)
					{
						Core.PlayerProfile.UpdateStateAfterSession(report, serverResult, result == SessionResult.Aborted || result == SessionResult.Restart, PlayerProfile.SessionRewardMode.Regular);
						if (report.Result == SessionResult.Win) {
							var zeManager = Core.PlayerProfile.GMEventManager;
							var cdrEvent = zeManager.CurrencyDropBattleWin();
							if (cdrEvent != null && ! zeManager.AcquireDropBattleWin(cdrEvent)) 
							{
								Log.Error (LogChannels.Session, "Can't get session currency drop for event {0}", cdrEvent.EventId);
							}
						}
						Core.Client.RequestProfileCommit(0);

						if (showVictoryScreen)
						{
							Ui.Get<WindowController>().ShowVictoryScreen(report, null);
						}

						if (result == SessionResult.Restart) // Restart after timeout
						{
							Core.RestartSession(report);
						}
						else
						{
							Core.GoToMap(report, showVictoryScreen);
						}
					}
					else
					{
						Core.GoToMap(null, false);
					}
				});
			}
		}

		/// <summary>
		/// When Entity damage player HP, by reached destination or shoot entity
		/// </summary>
		public void EntityNotification(Entity entity)
		{
			
		}

		/// <summary>
		/// Applies damage when an entity reaches its destination. A non-boss in a prime-mine
		/// session uses PlayerDamage; bosses and other sessions use MaxPlayerDamage, truncated to
		/// int. HP falling to 0 ends the session as a Loss with the boss HP percent: a health
		/// coefficient of 0.374 gives 37, a boss without health gives 100, and a non-boss gives -1.
		/// </summary>
		public void ReachedDestination(Entity entity)
		{
			int reducedHP = 0;
			if (SpawnManager.Instance.WithPrimeMine && !entity.Modifiers.Flags.IsRealBoss())
			{
				reducedHP = (int)entity.Modifiers.PlayerDamage;
			}
			else
			{
				reducedHP = (int)entity.Modifiers.MaxPlayerDamage;
			}

			if (CombatLogger.Enabled)
				CombatLogger.Put("PlayerDamage", entity, null, "player damage = " + reducedHP);

			// Nothing happens once HP is already 0, so later arrivals cannot trigger GameOver
			// again.
			if (reducedHP > 0 && _sessionProgress.PlayerHp > 0)
			{
				SetHP(_sessionProgress.PlayerHp - reducedHP);

				if (_sessionProgress.PlayerHp <= 0)
				{
					var bossHP = entity.Modifiers.Flags.Is(EntityFlags.Boss) ? (entity.Health != null ? (int)(entity.Health.Coef * 100) : 100) : -1;
					GameOver(SessionResult.Loss, SpawnManager.Instance.KilledWavesCount, true, bossHP);
				}
			}
		}

		/// <summary>
		/// An early wave call adds to LeftCurrency and GainCurrency. A positive reward resets the
		/// next-wave UI's last change. The reward event fires after AddPrime so the displayed total
		/// is already updated.
		/// </summary>
		public void EarlyCallReward(int reward)
		{
			AddPrime(reward, false);
      		if (reward > 0 && NextWaveUiController.Instance != null)
      		{
				NextWaveUiController.Instance.ResetLastChange();
      		}

			// Invoke viewon top of add prime
			if (OnPrimeReward != null)
				OnPrimeReward(null, reward);	
		}

		/// <summary>
		/// PvpLeague scales the kill reward with Math.Round, which rounds halves to even: 10 with a
		/// coefficient of 0.75 gives 7.5, which becomes 8, and 2.5 would become 2.
		/// </summary>
		public void KillReward(Entity entity, int reward)
		{
			if (_sessionProgress.Mode == SessionMode.PvpLeague)
			{
				reward = (int)Math.Round(reward * ConstantData.PvpConfig.PrimeRewardCoeff);
			}
			
			AddPrime(reward, false);

			if (OnPrimeReward != null)
				OnPrimeReward(entity, reward);	
		}

		/// <summary>
		/// Cycles speed only in Active or Paused, or resets it to x1 when reset is true. Every
		/// other state forces x1 with a time scale of exactly 1.
		/// </summary>
		public void ToggleSpeedUp(bool reset = false)
		{
			if (_state == State.Active || _state == State.Paused)
			{
				SpeedState = reset ? SpeedUpState.x1 : GetNextState(SpeedState);
				Time.timeScale = GetTimeScale(SpeedState);
			}
			else
			{
				SpeedState = SpeedUpState.x1;
				Time.timeScale = 1;
			}
		}

		/// <summary>
		/// Applies the given speed in any state.
		/// </summary>
		public void ForceSpeedUp(SpeedUpState speedUpState)
		{
			SpeedState = speedUpState;
			Time.timeScale = GetTimeScale(SpeedState);
		}

		/// <summary>
		/// x1 goes to x2, x2 goes to x4 only while BoostManager is active and otherwise back to x1,
		/// and x4 goes back to x1.
		/// </summary>
		private static SpeedUpState GetNextState(SpeedUpState speedUpState)
		{
			if (speedUpState == SpeedUpState.x1)
			{
				return SpeedUpState.x2;
			}
			else if (speedUpState == SpeedUpState.x4)
			{
				return SpeedUpState.x1;
			}
			else if (speedUpState == SpeedUpState.x2 && BoostManager.Active)
			{
				return SpeedUpState.x4;
			}
			else
			{
				return SpeedUpState.x1;
			}
		}

		private static float GetTimeScale(SpeedUpState speedUpState)
		{
			switch (speedUpState)
			{
				case SpeedUpState.x1:
					return ConstantData.SessionNormalTimeScale;
				case SpeedUpState.x2:
					return ConstantData.SessionSpeedUpTimeScale;
				case SpeedUpState.x4:
					return ConstantData.SessionSpeedUpX4TimeScale;
				default:
					return ConstantData.SessionNormalTimeScale;
			}
		}

		/// <summary>
		/// Drops to normal time scale without changing SpeedState, so RestoreSpeed can reapply the
		/// chosen speed later. It does nothing in PendingClose and GameOver.
		/// </summary>
		public void SlowDown()
		{
			if (_state != State.PendingClose && _state != State.GameOver)
			{
				Time.timeScale = ConstantData.SessionNormalTimeScale;
			}
		}

		public void RestoreSpeed()
		{
			ForceSpeedUp(SpeedState);
		}

		/// <summary>
		/// Does nothing if the pause state already matches. Otherwise it throws unless pausing from
		/// Active or unpausing from Paused.
		/// </summary>
		public void SetPause(bool pause)
		{
			if (pause == IsPaused)
				return;
			
			if (pause)
			{
				if (_state != State.Active)
					throw new Exception("Cannot pause in state " + _state);
				
				SetSessionState(State.Paused);
			}
			else
			{
				if (_state != State.Paused)
					throw new Exception("Cannot unpause in state " + _state);
				
				SetSessionState(State.Active);
			}
		}

		public bool IsPaused { get { return _state == State.Paused; } }
		public bool IsActive { get { return _state == State.Active; } }

		/// <summary>
		/// Negative values are clamped to 0 before listeners are notified.
		/// </summary>
		public void SetHP(int hp)
		{
			_sessionProgress.PlayerHp = hp < 0 ? 0 : hp;
			
			if (OnPlayerHPChange != null)
				OnPlayerHPChange(_sessionProgress.PlayerHp);
		}

		/// <summary>
		/// A sale adds to SellCurrency; any other source adds to LeftCurrency and also counts as
		/// gained. Both add to AllSessionCurrency. For example, KillReward(10) raises Left, Gain
		/// and All by 10, while selling for 40 raises only Sell and All by 40.
		/// </summary>
		private void AddPrime(int reward, bool sell)
		{
			if (sell)
			{
				_sessionProgress.SellCurrency += reward;
			}
			else
			{
				_sessionProgress.LeftCurrency += reward;
			}

			if (!sell)
			{
				_sessionProgress.GainCurrency += reward;
			}

			_sessionProgress.AllSessionCurrency += reward;

			if (OnPlayerPrimeChange != null)
				OnPlayerPrimeChange(SessionCurrency);
		}

		/// <summary>
		/// Rebuilds every per-card table from the current deck. Magic cards start with no cooldown
		/// if they can be cast at start, otherwise with their full cooldown. Towers record their
		/// build price. Both kinds record their use count in the shared _cardUseCounts. The null
		/// event tells listeners that all counts changed.
		/// </summary>
		private void SetupDeck()
		{
			_globalMagicCooldown = 0;
			_currentMagicCooldowns.Clear();
			_magicCooldowns.Clear();
			_cardUseCounts.Clear();

			foreach (ICardInstance card in CardCollection.MagicDeck)
			{
				EntityModifiers modifiers = EntityBuilder.BuildEntityModifiers(card);
				if ((card.CardType as MagicCardType).CanCastAtStart)
				{
					_currentMagicCooldowns.Add(card.CardType.Id, 0);
				}
				else
				{
					_currentMagicCooldowns.Add(card.CardType.Id, modifiers.UseCooldown);
				}

				_magicCooldowns.Add(card.CardType.Id, modifiers.UseCooldown);
				_cardUseCounts[card.CardType.Id] = card.Upgrades.UseCount;
			}

			_towerBuildPrices.Clear();
			bool hasAnyUpgradedTower = false;
			foreach (ICardInstance card in CardCollection.TowerDeck)
			{
				EntityModifiers modifiers = EntityBuilder.BuildEntityModifiers(card);
				if (modifiers.MaxUpgradeLevel > 0)
				{
					hasAnyUpgradedTower = true;
				}

				_towerBuildPrices.Add(card.CardType.Id, modifiers.UsePrice);
				_cardUseCounts[card.CardType.Id] = card.Upgrades.UseCount;
			}

			if (hasAnyUpgradedTower)
			{
				Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.CanUpgradeTower);
			}

			if (OnCardUseCountChange != null)
			{
				OnCardUseCountChange(null);
			}
		}

		/// <summary>
		/// Refills only the magic cards' use counts.
		/// </summary>
		private void ResetMagicUseCount()
		{
			foreach (ICardInstance card in CardCollection.MagicDeck)
			{
				_cardUseCounts[card.CardType.Id] = card.Upgrades.UseCount;
			}
		}

		/// <summary>
		/// Counts the global and per-card cooldowns down to 0, only while Active. Keys are copied
		/// to a list first so the loop can assign values without invalidating the dictionary's
		/// enumerator.
		/// </summary>
		private void UpdateMagicCooldowns(float dt)
		{
			if (_state != State.Active)
				return;

			_globalMagicCooldown -= dt;
			_globalMagicCooldown = Mathf.Max(0, _globalMagicCooldown);

			List<string> ids = new List<string>(_currentMagicCooldowns.Keys);
			foreach (string id in ids)
			{
				if (_currentMagicCooldowns[id] > 0)
				{
					_currentMagicCooldowns[id] -= dt;
					_currentMagicCooldowns[id] = Mathf.Max(0, _currentMagicCooldowns[id]);
				}
			}
		}

		/// <summary>
		/// The 3-second lockout here must match the 3 used by GetMagicCdIconValue to compute the
		/// icon fill.
		/// </summary>
		private void SetGlobalMagicCooldowns()
		{
			_globalMagicCooldown = 3;
		}

		/// <summary>
		/// Clears per-card cooldowns only; the global lockout keeps running.
		/// </summary>
		public void ResetMagicCooldowns()
		{
			List<string> ids = new List<string>(_currentMagicCooldowns.Keys);
			foreach (string id in ids)
			{
				if (_currentMagicCooldowns[id] > 0)
				{
					_currentMagicCooldowns[id] = 0;
				}
			}
		}


		public void MoveTower(Entity tower, Node newNode)
		{
			tower.CurrentNode = newNode;
			tower.Mover.SetMoveTargetPosition(newNode.CenterPosition);
		}

		/// <summary>
		/// Casts a magic card onto a node. Non-magic cards and cards with no uses left are ignored.
		/// A cast from Ready starts the session and clears all cooldowns; only after that is the
		/// cast card's own full cooldown applied, so it still waits. It then spends one use, starts
		/// the global lockout and records statistics.
		/// </summary>
		public void UseMagic(ICardInstance card, Node node)
		{
			MagicCardType type = card.CardType as MagicCardType;
			if (type == null)
				return;
			
			int count = GetCardUseCount(type.Id);
			if (count <= 0)
				return;

			int upgradeLevel = MagicDeckCard.GetChallengeUpgradeLevel(card);
			SpawnManager.Instance.SpawnEntityFromCard(card, node, upgradeLevel);

			var state = _state;
			if (state == State.Ready)
			{
				SetSessionState(State.Active);
				foreach (string id in _currentMagicCooldowns.Keys.ToArray())
				{
					_currentMagicCooldowns[id] = 0;
				}
			}

			if (_currentMagicCooldowns.ContainsKey(type.Id))
			{
				_currentMagicCooldowns[type.Id] = _magicCooldowns[type.Id];
			}

			count--;
			SetCardUseCount(type.Id, count);
			SetGlobalMagicCooldowns();

			Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.CastMagic);

			_sessionProgress.UsedMagics += 1;
			Core.PlayerProfile.Registry.SetNumberValue(ProfileRegistryKeys.MagicUse, 1);
			
			if (count == 0)
			{
				Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.UseCountZero);
			}
		}

		/// <summary>
		/// The failure message is raised only when the pointer is not over a UI element according
		/// to UICamera.Raycast.
		/// </summary>
		public void FailMagic(Entity entity)
		{
			if (OnFailMagic != null && !UICamera.Raycast(Input.mousePosition))
			{
				OnFailMagic(entity, TextManager.GetText("magic_failed"));
			}
		}

		/// <summary>
		/// Returns the icon fill as remaining cooldown over full cooldown: full 10 with 4 left
		/// gives 0.4. When the card's own cooldown is done, or the global lockout outlasts it, the
		/// global fraction is used instead: 1.5 s left gives 0.5, and none left gives 0. Disabled,
		/// non-magic and zero-cooldown cards return 0.
		/// </summary>
		public float GetMagicCdIconValue(ICardInstance card)
		{
			if (!MagicCdEnabled)
				return 0;

			MagicCardType type = card.CardType as MagicCardType;
			if (type == null)
				return 0;

			float fullTime = _magicCooldowns[type.Id];
			if (fullTime <= 0)
				return 0;

			if (_currentMagicCooldowns.ContainsKey(type.Id))
			{
				float percentage = 1 - (fullTime - _currentMagicCooldowns[type.Id]) / fullTime;

				if (percentage <= 0 || (_globalMagicCooldown > 0 && _currentMagicCooldowns[type.Id] < _globalMagicCooldown))
				{
					percentage = 1 - (3 - _globalMagicCooldown) / 3;
				}

				return percentage;
			}

			return 0;
		}

		/// <summary>
		/// All four tables are keyed by card type id and filled by SetupDeck.
		/// </summary>
		private readonly Dictionary<string, SecureInt> _towerBuildPrices = new Dictionary<string, SecureInt>();
		private readonly Dictionary<string, SecureFloat> _magicCooldowns = new Dictionary<string, SecureFloat>();
		private readonly Dictionary<string, float> _currentMagicCooldowns = new Dictionary<string, float>();
		private readonly Dictionary<string, SecureInt> _cardUseCounts = new Dictionary<string, SecureInt>();

		/// <summary>
		/// Cards not in the tower deck report a price of 0.
		/// </summary>
		public int GetTowerBuildPrice(string id)
		{
			SecureInt result;
			if (!_towerBuildPrices.TryGetValue(id, out result))
			{
				result = 0;
			}

			return result;
		}

		/// <summary>
		/// Reports 99 while UnlimitedCardsBuild is set; otherwise returns the stored remaining
		/// uses.
		/// </summary>
		public int GetCardUseCount(string id)
		{
			if (UnlimitedCardsBuild)
			{
				return 99;
			}

			SecureInt result = 0;
			_cardUseCounts.TryGetValue(id, out result);
			return result;
		}
		
		/// <summary>
		/// Stores the new count and notifies listeners with the card id.
		/// </summary>
		public void SetCardUseCount(string id, int newCount)
		{
			_cardUseCounts[id] = newCount;

			if (OnCardUseCountChange != null)
			{
				OnCardUseCountChange(id);
			}
		}

		/// <summary>
		/// Sell price = build price times the sell coefficient, truncated, plus build price times
		/// TowerUpgradeCoef times the sell coefficient for each upgrade level, with
		/// MinTowerSellPrice as the floor. Price 100, coefficient 0.5, upgrade coefficient 0.6 and
		/// level 2 give 50, then 80, then 110. The bool reports whether the tower's repair
		/// component marks it as new. Null arguments give (0, false).
		/// </summary>
		public Tuple<int, bool> GetTowerSellPrice(Entity entity, TowerCardType cardType)
		{
			bool isNew = false;
			if (entity == null || cardType == null)
			{
				return new Tuple<int, bool>(0, isNew);
			}

			float buildPrice = _towerBuildPrices[cardType.Id];
			float coef = entity.Modifiers.SellCoef;
			float upgradeLevel = entity.Upgrade == null ? 0 : entity.Upgrade.Level;

			isNew = entity.Repair != null && entity.Repair.IsNew;

			int res = (int) (buildPrice * coef);
			for (int i = 0; i < upgradeLevel; ++i)
			{
				res = (int) (res + buildPrice * ConstantData.TowerUpgradeCoef * coef);
			}

			res = Mathf.Max(res, ConstantData.MinTowerSellPrice);

			return new Tuple<int, bool>(res, isNew); 
		}

		/// <summary>
		/// Proceeds go to SellCurrency, which Pay spends first, and the tower is despawned. A new
		/// tower or an explicit restore returns its card use and undoes its build and upgrade
		/// statistics.
		/// </summary>
		public void SellTower(Entity entity, TowerCardType card, bool restoreUseCount = false)
		{
			if (entity == null || card == null)
				return;

			Tuple<int, bool> info = GetTowerSellPrice(entity, card);

			AddPrime(info.Item1, true);

			if (OnPrimeReward != null)
				OnPrimeReward(entity, info.Item1);	
			
			entity.State = EntityStates.Despawn;

			if (info.Item2 || restoreUseCount)
			{
				this.SetCardUseCount(card.Id, this.GetCardUseCount(card.Id) + 1);
				_sessionProgress.BuiltTowers -= 1;
				if (entity.Upgrade != null && entity.Upgrade.Level > 0)
				{
					_sessionProgress.UpgradeTowers -= entity.Upgrade.Level;
				}
			}
		}


		/// <summary>
		/// Allowed only when the upgrade component permits it, the tower is spawning or alive, and
		/// the player can afford build price times TowerUpgradeCoef, truncated: 100 * 0.6 gives 60.
		/// The price is looked up by the tower's key.
		/// </summary>
		public bool CanUpgradeTower(Entity tower)
		{
			if (tower.Upgrade != null && tower.Upgrade.Can())
			{
				if (tower.State == EntityStates.Spawn || tower.State == EntityStates.Alive)
				{
					int price = (int)(_towerBuildPrices[tower.Key] * ConstantData.TowerUpgradeCoef);
					if (SessionCurrency >= price)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Reads the use count table directly, so UnlimitedCardsBuild does not affect this check.
		/// An unknown key returns false.
		/// </summary>
		public bool CanBuildTower(string towerKey)
		{
			SecureInt price;
			SecureInt useCount;
			if (_towerBuildPrices.TryGetValue(towerKey, out price) && (price <= SessionCurrency) && _cardUseCounts.TryGetValue(towerKey, out useCount) && (useCount >= 1))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns without effect when the upgrade is not possible or the player cannot afford it;
		/// otherwise pays, upgrades and records the upgrade.
		/// </summary>
		public void UpgradeTower(Entity entity, TowerCardType cardType)
		{
			if (entity == null || cardType == null)
				return;

			if (entity.Upgrade != null && entity.Upgrade.Can())
			{
				int price = (int)(_towerBuildPrices[cardType.Id] * ConstantData.TowerUpgradeCoef);
				
				if (SessionCurrency < price)
					return;

				Pay(price);

				entity.Upgrade.Do();

				Core.PlayerProfile.SetTutorialTrigger(TutorialHelperTriggers.UpgradedTower);

				_sessionProgress.UpgradeTowers += 1;
				Core.PlayerProfile.Registry.SetNumberValue(ProfileRegistryKeys.TowerUpgrade, 1);
			}
		}	  


		#region DEBUG

		public void OnDrawGizmos()
		{
		}

		private bool IsLevelDecorViewEnabled()
		{
			if (_resourceManager.TileContainer == null)
				return false;

			return _resourceManager.TileContainer.activeSelf;
		}
		
		private bool ToggleLevelViewDecor()
		{
			if (_resourceManager.TileContainer == null)
				return true;
			
			_resourceManager.TileContainer.SetActive(!IsLevelDecorViewEnabled());
			return IsLevelDecorViewEnabled();
		}

		private bool IsLevelViewEnabled()
		{
			if (_resourceManager.Static == null)
				return true;
			
			return _resourceManager.Static.activeSelf;
		}
		
		private bool ToggleViewLevel()
		{
			if (_resourceManager.Static == null)
				return true;
			
			_resourceManager.Static.SetActive(!IsLevelViewEnabled());
			return IsLevelViewEnabled();
		}

		private bool IsEntitiesViewEnabled()
		{
			if (_resourceManager.EntityRoot == null)
				return true;
			
			return _resourceManager.EntityRoot.gameObject.activeSelf;
		}
		
		private bool ToggleEntitiesView()
		{
			if (_resourceManager.EntityRoot == null)
				return true;
			
			_resourceManager.EntityRoot.gameObject.SetActive(!IsEntitiesViewEnabled());
			return IsEntitiesViewEnabled();
		}

		private bool IsRoadsViewEnabled()
		{
			var mapArt = _resourceManager.MapArt;
			if (mapArt == null)
				return true;
			
			GameObject roads = mapArt.gameObject.GetChildWithNameRecursivly("Roads");
			if (roads == null)
				return true;
			
			return roads.activeSelf;
		}
		
		private bool ToggleRoadsView()
		{
			var mapArt = _resourceManager.MapArt;
			if (mapArt == null)
				return true;
			
			GameObject roads = mapArt.gameObject.GetChildWithNameRecursivly("Roads");
			if (roads == null)
				return true;
			
			roads.SetActive(!roads.activeSelf);
			return roads.activeSelf;
		}

		private bool IsFxViewEnabled()
		{
			var mapArt = _resourceManager.MapArt;
			if (mapArt == null)
				return true;

			GameObject fx = mapArt.gameObject.GetChildWithNameRecursivly("FX");
			if (fx == null)
				return true;

			return fx.activeSelf;
		}

		private bool ToggleFxView()
		{
			var mapArt = _resourceManager.MapArt;
			if (mapArt == null)
				return true;

			GameObject fx = mapArt.gameObject.GetChildWithNameRecursivly("FX");
			if (fx == null)
				return true;

			fx.SetActive(!fx.activeSelf);
			return fx.activeSelf;
		}

		#endregion

		/// <summary>
		/// A camera drag resets the miss-click controller so the drag is not taken as a click.
		/// </summary>
		private void GameCameraWasDragged()
		{
			Ui.MissClickController.ForceReset();
		}

		public IEnumerable<Node> Nodes
		{
			get { return _resourceManager.Nodes.Values; }
		}

		/// <summary>
		/// Returns null when no node has that name.
		/// </summary>
		public Node GetNode(string nodeName)
		{
			Node node;
			return _resourceManager.Nodes.TryGetValue(nodeName, out node) ? node : null;
		}
	}
}
