/*
 * Acts as the game's single persistent controller, running startup, the per-frame loop, and the
 * switches between the world map and combat sessions. The Start coroutine brings up platform
 * services, game data, the statistics providers, the player profile, the web service and the
 * client in a fixed order. It then builds the UI and the map info, waits for the server
 * connection, and finishes profile, shop and tutorial setup. Update sends frame time either to the
 * live SessionManager or to metagame logic, and handles server messages only while the map is
 * idle. GoToSession, RestartSession and GoToMap lock input, set InLoading, and run coroutines that
 * play the load screen and create, reuse or drop the SessionManager.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Code.Client.Services;
using PWD.UserInterface;
using PWD.Utils;
using ThirdParty.AppsFlyer;
using BELVANEX;
using BELVANEX.UserInterface;

namespace PWD {
	/// <summary>
	/// Also serves as the ICoroutineController handed to Client, PremiumShop, FirebaseController
	/// and SupersonicManager, so their coroutines run on this object, which survives scene loads
	/// and is stopped with everything else in OnApplicationQuit.
	/// </summary>
	public class Core : MonoBehaviour, ICoroutineController {
		/// <summary>
		/// Sent to Bugsnag from DidReceiveMemoryWarning; it carries a fixed message and no other
		/// data.
		/// </summary>
		public class DidReceiveMemoryWarningException : System.Exception {
			public DidReceiveMemoryWarningException() : base("Application Did Recieve Memory Warning") {
			}
		}

		/// <summary>
		/// Checked at the start of Start; startup waits for the request callback, and a grant or a
		/// denial both let startup continue.
		/// </summary>
		private const string StoragePermission = "android.permission.WRITE_EXTERNAL_STORAGE";

		/// <summary>
		/// Assigned in the inspector; Start calls Init after the game data loads, and its
		/// thirdPartySettings go to the AppsFlyer service once the client exists.
		/// </summary>
		[SerializeField] protected Settings.SettingsManager settings = null;
		private Platforms.IPlatform _platform = null;
		private SupersonicManager _supersonicManager = null;
		private FacebookPlatform _facebookPlatform = null;

		private SessionManager _sessionManager = null;
		private PlayerProfile _playerProfile = null;
		private WorldMapInfo _worldMapInfo = null;
		private Client _client = null;
		private ScenarioController _scenarioController = null;
		private RemoteWebService _remoteWebService = null;
		private IStatisticProvider _statisticProvider = null;
		private ISupportController _support = null;
		private PremiumShop _premiumShop = null;
		/// <summary>
		/// Stored by GoToSessionAsync once the session is ready; GoToMapAsync invokes it once with
		/// the ended progress on the return-to-map path and then clears it.
		/// </summary>
		private System.Action<SessionProgress> _sessionEndCallback = null;
		/// <summary>
		/// Set true only at the end of startup, after the server connection and profile
		/// configuration. Until then Update skips client profile updates and dialogs, and
		/// CanProcessServerMessages stays false.
		/// </summary>
		private bool _canUpdateMetagame = false;

		private Loader _loader = null;
		private TextureCache _textureCache = null;

		/// <summary>
		/// Set once the UI is built and the logo is gone, before the server connection finishes;
		/// CanShowDialog needs it.
		/// </summary>
		private bool _inited = false;

		/// <summary>
		/// Set once the bundle step is done. Until then Update runs only the Scheduler and Log, and
		/// LateUpdate skips the texture cache.
		/// </summary>
		private bool _readyForUpdate = false;
		/// <summary>
		/// NeedSync is raised by the sync-info callback in ProcessServerMessages and consumed by
		/// UpdateNeedShow. InSync stays true while the sync prompt or its window is open, and it
		/// also stops new sync-info queries.
		/// </summary>
		public static bool NeedSync = false;
		public static bool InSync = false;

		/// <summary>
		/// Raised through OnOnAppPaused with true on pause or focus loss and false on resume or
		/// focus gain, so one switch away from the app can raise it twice.
		/// </summary>
		public static event System.Action<bool> OnAppPaused;

		/// <summary>
		/// Stored in PlayerPrefs as an int. A missing key reads as false and any positive value as
		/// true; Start reads it once to decide whether tutorial scenarios are registered.
		/// </summary>
		public static bool TutorialOff {
			get {
				bool off = false;
				if(PlayerPrefs.HasKey("TutorialOff")) {
					off = PlayerPrefs.GetInt("TutorialOff") > 0;
				}
				return off;
			}
			set {
				PlayerPrefs.SetInt("TutorialOff", value ? 1 : 0);
			}
		}

		/// <summary>
		/// Adds the current access token only when the instance, its Facebook platform and a
		/// non-empty token all exist; otherwise returns the URL without a token, so it also works
		/// before Start.
		/// </summary>
		public static string GetStandartAvatarUrl(string facebookId) {
			if (_instance != null  &&  _instance._facebookPlatform != null  &&  !string.IsNullOrEmpty(_instance._facebookPlatform.CurrentToken))
				return string.Format("https://graph.facebook.com/{0}/picture?access_token={1}", facebookId, _instance._facebookPlatform.CurrentToken);
			else
				return string.Format("https://graph.facebook.com/{0}/picture", facebookId);
		}

		/// <summary>
		/// Same token rule as GetStandartAvatarUrl, but asks for a 160 by 160 picture.
		/// </summary>
		public static string GetMainAvatarUrl(string facebookId) {
			if (_instance != null  &&  _instance._facebookPlatform != null  &&  !string.IsNullOrEmpty(_instance._facebookPlatform.CurrentToken))
				return string.Format("https://graph.facebook.com/{0}/picture?width=160&height=160&access_token={1}", facebookId, _instance._facebookPlatform.CurrentToken);
			else
				return string.Format("https://graph.facebook.com/{0}/picture?width=160&height=160", facebookId);
		}

		private void Awake()
		{
			Spark.FullAot = Application.platform == RuntimePlatform.IPhonePlayer;
			// Enforces a single Core: a second one throws here, before it can overwrite _instance
			// or be kept across scene loads.
			if (_instance != null)
				throw new System.Exception("Core already created");

			_instance = this;
			DontDestroyOnLoad(this);
			
			// DeleteAll also removes the "reset" key itself, so setting that key wipes the stored
			// preferences on the next launch only.
			if(PlayerPrefs.HasKey("reset")) {
				PlayerPrefs.DeleteAll();
			}
			
			Log.Initialize(5, 3);
			ConstantData.Initialize();

			// Loader, TextureCache and the platform are created here so the static accessors
			// return them before Start runs; the platform's Init waits for Start.
			_loader = new Loader(this);
			_textureCache = new TextureCache();
			_platform = Platforms.PlatformFactory.Instantiate();
		}

		/// <summary>
		/// Adds the pair to the "pwd2" Bugsnag tab and to the Unity log. Startup writes "startup"
		/// as 1, 2, 3 and done, so a crash report shows how far startup got.
		/// </summary>
		public static void UpdateCustomBugContext(string id, string value) {
			Bugsnag.AddToTab("pwd2", id, value);
			UnityEngine.Debug.Log("Custom context: " + id + " " + value);
		}

		/// <summary>
		/// Desktop players only; Start uses this to choose the standalone Facebook platform instead
		/// of the mobile one.
		/// </summary>
		public static bool IsStandalone {
			get {
				return Application.platform == RuntimePlatform.WindowsPlayer
					|| Application.platform == RuntimePlatform.OSXPlayer
					|| Application.platform == RuntimePlatform.LinuxPlayer;
			}
		}

		/// <summary>
		/// Shows the waiter with the client's own status text.
		/// </summary>
		private void UpdateConnectionWaiter() {
			Ui.Get<WaiterScreenController>().Show(Client.ConnectionStatusString, false);
		}

		/// <summary>
		/// Builds a text key from the enum name, so a status of Connecting looks up
		/// "conn_status_connecting".
		/// </summary>
		private void UpdateConnectionWaiter(ClientConnectionStatus status) {
			Ui.Get<WaiterScreenController>().Show(TextManager.ParseAndFormat("conn_status_" + status.ToString().ToLower()), false);
		}

		/// <summary>
		/// The server profile always wins: the local one is replaced, a commit is requested and the
		/// user is told. Time offers are reset only after the client reports that no conflict
		/// remains.
		/// </summary>
		private IEnumerator ResolveStartupConflict() {
			Log.Warning(LogChannels.Core, "Profile conflict resolution");
			Client.ResolveConflict(ProfileConflictResolution.UseServerProfile);
			Client.RequestProfileCommit();
			PlayerProfile.FullUpdateUI();
			Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("profile_downloaded_from_server"));

			while (Client.Conflict != ProfileConflictStatus.NoConflict) {
				yield return null;
			}

			PlayerProfile.TimeOfferManager.Reset();
		}

		/// <summary>
		/// Polls every frame until the client is Working or reports a profile conflict.
		/// clientStatus keeps the last status handled, so each dialog opens once per change of
		/// status and not on every frame.
		/// </summary>
		private IEnumerator StartupConnection(System.Action<bool> onFinished) {
			ClientConnectionStatus clientStatus = ClientConnectionStatus.Connecting;
			UpdateConnectionWaiter();

			while (Client.State != ClientState.Working  &&  Client.Conflict == ProfileConflictStatus.NoConflict) {
				ClientConnectionStatus newClientStatus = Client.ConnectionStatus;
				if (clientStatus != newClientStatus) {
					bool done = false;
					System.Action callback = () => done = true;
					ModalController modal = Ui.Get<ModalController>();

					if (newClientStatus == ClientConnectionStatus.VersionMismatch) {
						done = false;
						ShowNewVersionDialog();
						while (!done) {
							yield return null;
						}
					} else if (newClientStatus == ClientConnectionStatus.Banned) {
						done = false;
						modal.Info(string.Empty, TextManager.ParseAndFormat("conn_status_banned"), "confirm_window_exit", "confirm_window_support", callback, ContactSupport);
						while (!done) {
							yield return null;
						}
						Application.Quit();
						UpdateConnectionWaiter(ClientConnectionStatus.Connecting);
					} else if (newClientStatus == ClientConnectionStatus.NoServerConnection) {
						done = false;
						modal.Alert(string.Empty, TextManager.ParseAndFormat("feedback_alert_failed_text"), callback);
						while (!done) {
							yield return null;
						}
						UpdateConnectionWaiter();
					} else {
						UpdateConnectionWaiter();
					}

					clientStatus = newClientStatus;
				}
				yield return null;
			}

			// The first loop can end on a conflict before the client is Working, so the conflict
			// is resolved first and the Working state is then awaited separately. onFinished
			// learns whether a conflict happened.
			bool hadConflict = false;
			if (Client.Conflict != ProfileConflictStatus.NoConflict) {
				hadConflict = true;
				yield return StartCoroutine(ResolveStartupConflict());
			}

			while (Client.State != ClientState.Working) {
				yield return null;
			}

			if (onFinished != null) {
				onFinished(hadConflict);
			}
		}

		/// <summary>
		/// Opens nothing when ConstantData has no market URL.
		/// </summary>
		private void OpenStore() {
			string marketUrl = ConstantData.GetMarketUrl();
			if (!string.IsNullOrEmpty(marketUrl)) {
				Application.OpenURL(marketUrl);
			}
		}

		/// <summary>
		/// Opens a mail draft whose subject carries the player id, the device ordinal and the build
		/// version, so support can identify the account.
		/// </summary>
		private void ContactSupport() {
			string email = "support@game.example";
			string subject = string.Format("[Defenders 2] Suspended ID: {0} Ordinal: {1}  V. {2}", Client.PlayerId, Client.DeviceOrdinal, BuildInfo.Instance.Version);
			string mailUrl = string.Format("mailto:{0}?subject={1}", email, EscapeURL(subject));
			Application.OpenURL(mailUrl);
		}

		private string EscapeURL(string url) {
			return WWW.EscapeURL(url).Replace("+", "%20").Replace("\r\n", "%0D%0A");
		}

		/// <summary>
		/// Needs a live instance whose ScenarioController has already been created in Start.
		/// Without force, the first combat scenario starts only when the build sets ForceScenario.
		/// </summary>
		public static void CheckStartFirstScenario(bool force) {
			if (force  ||  BuildInfo.Instance.ForceScenario) {
				_instance._scenarioController.StartScenario(ProfileRegistryKeys.FirstCombatScenario);
			}
		}

		/// <summary>
		/// The suffix is empty unless set in PlayerPrefs. When set, it is appended to the device
		/// id, the default player name and the device name sent to the client.
		/// </summary>
		private string ReadClientSuffix() {
			return PlayerPrefs.GetString("debug_client_suffix", string.Empty);
		}

		/// <summary>
		/// The shared permission callback may report other permissions, so only the result for the
		/// storage permission reaches the caller.
		/// </summary>
		private void CheckStoragePermissions(System.Action<bool> callback) {
			PermissionUtils.RequestPermission(StoragePermission, (permission, result) => {
				if (permission == StoragePermission  &&  callback != null) {
					callback(result);
				}
			});
		}

		/// <summary>
		/// Shows a native yes/no dialog whose texts come from static texts for the given language,
		/// because TextManager has not been set up yet at this stage, and passes the answer on.
		/// </summary>
		private void AdvancePermissionRequest(string systemLanguage, System.Action<bool> callback) {
			NativeWindows.ShowYesNo(
				TextManager.GetStaticText(systemLanguage, "android6_permission_caption3"),
				TextManager.GetStaticText(systemLanguage, "android6_permission_text3"),
				TextManager.GetStaticText(systemLanguage, "android6_permission_button3"),
				TextManager.GetStaticText(systemLanguage, "android6_permission_button4"),
				result => {
					if (callback != null) {
						callback(result);
					}
				});
		}

		/// <summary>
		/// Startup order matters: game data before settings and validation, the profile before the
		/// client, the client before the UI. The UI and the scenario controller come before the
		/// server connection, and shop, offers and tutorial come after it. Every later system reads
		/// the state these steps create.
		/// </summary>
		private IEnumerator Start()
		{
			_platform.Init();
			// Waits one real-time second after platform init, unaffected by time scale, before
			// touching permissions.
			yield return new WaitForSecondsRealtime(1f);

			// Permissions
			string systemLanguage = GetSystemLanguage();
			// Polls every half second until the permission callback arrives, whatever the user
			// chose.
			if (!PermissionUtils.IsPermissionGranted(StoragePermission)) {
				bool permDone = false;
				CheckStoragePermissions(result => permDone = true);

				while(!permDone) {
					yield return new WaitForSeconds(0.5f);
				}
			}

			// Starts ObbLoader only when it reports nothing loaded, then polls every half second
			// until it does.
			if (!ObbLoader.IsObbLoaded()) {
				ObbLoader.Load();
				while (!ObbLoader.IsObbLoaded()) {
					yield return new WaitForSeconds(0.5f);
				}
			}

			// Start other stuff
			Data.DataLoader.Load();
			// Runs after DataLoader.Load; ValidateConstantData further down reads the loaded
			// ConstantData and SettingsStorage.
			settings.Init();

			if (!IsStandalone) {
				_facebookPlatform = new FacebookPlatformMobile();
				_facebookPlatform.Init();
			} else {
				_facebookPlatform = new FacebookPlatformStandalone();
				_facebookPlatform.Init();
			}
			
			_supersonicManager = new SupersonicManager();

			CapsuleCollider dummyCapsuleCollider = new CapsuleCollider();
			MeshCollider dummyMeshCollider = new MeshCollider();

			// The spinner and the never-sleep screen setting last for all of startup; they are
			// undone near the end of Start.
			Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
			Handheld.StartActivityIndicator();
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			// Client creating
			UpdateCustomBugContext("startup", "1");
			// The scene must contain an object named "Logo"; its children hold the splash image
			// and the bundle progress UI.
			GameObject logo = GameObject.Find("Logo");

			UnityEngine.UI.Image logoSprite = logo.GetComponentInChildren<UnityEngine.UI.Image>();

			// Bundle scope
			if(!BuildInfo.Instance.BundlesIncluded) {
				BundlesManagerUi bUi = logo.GetComponentInChildrenRecursivly<BundlesManagerUi>();
				BundlesManager bManager = new BundlesManager();
				
				bUi.SetManager(bManager);
				bUi.SetActive(true);
				
				bManager.Process();
				while(!bManager.Finished) {
					yield return null;
				}
				bUi.SetActive(false);
			}
			// No yield falls between here and the creation of the player profile, so by the next
			// Update the profile that Update reads already exists.
			_readyForUpdate = true;

			ValidateConstantData();
			RandomNames.Load();

			string idSuffix = ReadClientSuffix();

			FirebaseController.Instance.Init(this);

			// Each statistic event is spread to both providers through the aggregator. It gets the
			// profile now, the client after the client exists, and Start only after the server
			// connection.
			List<IStatisticProvider> statisticPoviders = new List<IStatisticProvider>() { FirebaseController.Instance, new FacebookStatistic() };
			_statisticProvider = new StatisticAggregator(statisticPoviders);

			ZendeskManager.Instance.Init();
			_support = ZendeskManager.Instance;

			_playerProfile = new PlayerProfile(_statisticProvider, PWD.PlayerProfile.LocalSaveMode.Regular, KeychainUUID.GetUUID());
			_statisticProvider.InitWithPlayerProfile(_playerProfile);
			// The device name becomes the default name unless Censor flags it; then "Player " is
			// used, with any debug suffix appended in both cases.
			string defaultPlayerName = (Censor.HasBadWords(SystemInfo.deviceName))? "Player " : SystemInfo.deviceName;
			_playerProfile.SetDefaultPlayerName(defaultPlayerName + idSuffix);

			int platformType = _platform.TypeCode;

			// The web service's request pump runs as a coroutine on Core, so it keeps running
			// across scene loads.
			_remoteWebService = new RemoteWebService(platformType, null);
			_remoteWebService.Config.BaseUrl = ServerSwitch.GetServerUrl();
			StartGlobalCoroutine(_remoteWebService.ServiceWebRequests());

			SocialPlatformsHelper.Init();

			// When the stored id differs from uuid plus suffix, the cached "player_data"
			// preference is deleted and the new id saved. Setting a debug suffix of "_2", for
			// example, discards the local data of the id without a suffix.
			string uuid = KeychainUUID.GetUUID();
			string deviceId = uuid + idSuffix;
			string unityDeviceId = string.Empty;
			string prefsDeviceId = PlayerPrefs.GetString("deviceId", string.Empty);
			if(!deviceId.Equals(prefsDeviceId)) {
				PlayerPrefs.DeleteKey("player_data");
				PlayerPrefs.SetString("deviceId", deviceId);
			}

			_client = new Client(_remoteWebService, _playerProfile, _statisticProvider, this, UpdateCustomBugContext, platformType, deviceId, unityDeviceId, SystemInfo.deviceName + idSuffix);
			// The profile sends its async requests through the client, and the statistics provider
			// gets the client; both links need the client built first.
			_playerProfile.SetAsyncRequestService(Client);
			_statisticProvider.InitWithClient(_client);

			StartGlobalCoroutine(Client.ProcessingCoroutine());
			UpdateCustomBugContext("startup", "2");

			// Waits for the startup loader jobs, checked at each end of frame, until every one
			// reports Done; the list holds only the common atlas.
			IEnumerable<ILoaderJob> requests = CreateStartGameRequests();
			while (true) {
				bool ready = requests.All((ILoaderJob request) => request.State == JobState.Done);
				if (ready)
					break;

				yield return new WaitForEndOfFrame();
			}
			// Language is chosen only after the atlas loads and before the UI is created.
			SetGameLanguage();

			_platform.AppsFlyerService.Init(settings.thirdPartySettings, _client.IsTest);

			Ui.CreateUi();
			Ui.CreateAllComponents();

			Ui.SwitchToMap();
			// From here, maintenance warnings from the web service reach OnMaintenanceTime.
			_remoteWebService.OnMaintenanceTime += OnMaintenanceTime;
			yield return new WaitForEndOfFrame();

			// Built one frame after switching to the map. The profile needs this info before the
			// client may initialise the profile from server data.
			_worldMapInfo = ValidateWorldMapAndGenerateInfo();
			_playerProfile.SetWorldMapInfo(_worldMapInfo);

			// On start client will update profile based on given part.
			Client.SetCanInitalizeProfile();

			// MetagameScenario
			UpdateCustomBugContext("startup", "3");
			// Created here because CheckStartFirstScenario and the tutorial setup below need it.
			_scenarioController = new ScenarioController(_playerProfile);

			// DONE
			Handheld.StopActivityIndicator();

			// Input that no UI element takes falls through to this object, which is why OnClick
			// and OnDoubleClick live on Core.
			UICamera.fallThrough = this.gameObject;

			// REMOVE LOGO
			if(logoSprite != null) {
				Resources.UnloadAsset(logoSprite.sprite.texture);
				Resources.UnloadAsset(logoSprite.sprite);
				logoSprite.sprite = null;
			}
			DestroyImmediate(logo);

			_inited = true;

			AudioManager.Instance.PlayMenu();

			// Deferred statistics are sent only when no profile conflict occurred during the
			// connection.
			bool sendDeferredStatistic = true;
			bool connDone = false;
			bool hadProfileConflict = false;
			yield return StartCoroutine(StartupConnection((hadConflict) => {
				connDone = true;
				sendDeferredStatistic = !hadConflict;
				hadProfileConflict = hadConflict;
			}));
			while(!connDone) {
				yield return null;
			}
			
			// When platform sign-in succeeds and the platform user name passes the censor, it
			// becomes the automatic player name.
			SocialPlatformsHelper.TryLoginWithUserRefuseCheck(result => {
				string playerName = Social.localUser.userName;
				if(result) {
					if (!Censor.HasBadWords(playerName)) {
						PlayerProfile.SetAutomaticName(playerName);
					}
				}
			});
			
			_playerProfile.UpdateLastLoginTime();

			_statisticProvider.Start(sendDeferredStatistic);
			_playerProfile.UpdateClientInfo(BuildInfo.Instance.Version, "1.196");
			_platform.Notifications.Init();
			StartCoroutine(WaitDeviceToken());

			// Built only after the connection, because the shop needs the working client, which it
			// receives in three roles, and the platform store.
			_premiumShop = new PremiumShop(_playerProfile, _client, this, _client, _client, _platform.Store);
			
			// Offer, time-offer and chat settings come from the connected client, and the chat
			// channel follows the language abbreviation; the UI is refreshed once at the end.
			_playerProfile.SetChangeListener(Ui.ProfileListener);
			_playerProfile.Collection.ApplyPurchasedCards();
			_playerProfile.ContextOfferManager.SetConfig(_client.OfferSettings);
			_playerProfile.TimeOfferManager.SetServerRecords(_client.TimeOfferRecords);
			_playerProfile.ChatManager.SetConfig(_client.ChatConfig);
			_playerProfile.ChatManager.SetChannel(TextManager.GetLanguageAbbreviation());
			_playerProfile.FullUpdateUI();

			Ui.Get<WindowController>().CollectionWindow.Init(true);

			_support.Auth(_client.PlayerId, _playerProfile.PlayerName);
			// From the next frame, Update runs client profile updates and UpdateNeedShow, and
			// server messages can be processed.
			_canUpdateMetagame = true;

			// Tutorial scenarios are registered only while TutorialOff is false. The first combat
			// scenario starts here only when the build forces it.
			if (!TutorialOff) {
				_scenarioController.InitScenario(new FirstCombatScenario());
				_scenarioController.InitScenario(new FuseScenario());
				_scenarioController.InitScenario(new SecondBattleScenario());
				_scenarioController.InitScenario(new UnlockZoneScenario());
				_scenarioController.InitScenario(new EquipDeckScenario());
				_scenarioController.InitScenario(new DeckCountersScenario());
				_scenarioController.InitScenario(new RespawnPveScenario());
				_scenarioController.InitScenario(new MineCapturedScenario());
				_scenarioController.InitScenario(new EvolveScenario());
				_scenarioController.InitScenario(new ShardsScenario());
				_scenarioController.InitScenario(new RunesScenario());
				_scenarioController.InitScenario(new RateUsScenario());
				_scenarioController.InitScenario(new TowerLimitScenario());
				_scenarioController.InitScenario(new MagicLimitScenario());
				_scenarioController.InitScenario(new TowerUpgradeScenario());
				_scenarioController.InitScenario(new UseMagicScenario());
				_scenarioController.InitScenario(new HardModeScenario());
				_scenarioController.InitScenario(new DeckFlyCountersScenario());
				_scenarioController.InitScenario(new BuyBoosterScenario());
				_scenarioController.InitScenario(new MapChestScenario());
				_scenarioController.InitScenario(new OpenChestScenario());
				_scenarioController.InitScenario(new EpicBattleScenario());
				_scenarioController.InitScenario(new LeagueMineScenario());
				_scenarioController.InitScenario(new LeagueMineRatingsScenario());
				_scenarioController.InitScenario(new LeagueWindowScenario());

				CheckStartFirstScenario(false);
			}
			
			AudioManager.Instance.PlayMenu();

			StatisticProvider.LoadedEvent();

			// Wait with FB
			if (_facebookPlatform != null  &&  _facebookPlatform is FacebookPlatformMobile) {
				float fbInitTimeout = 10.0f;
				do {
					yield return new WaitForSeconds(0.5f);
					fbInitTimeout -= 0.5f;
				} while(!Facebook.Unity.FB.IsInitialized  &&  fbInitTimeout >= 0);

				if (Facebook.Unity.FB.IsInitialized  &&  Facebook.Unity.FB.IsLoggedIn) {
					_facebookPlatform.AuthAndLoadFriends(_playerProfile, null);
				}
			}
			NotificationsExt.UpdateBonusAndRespawnNotifications(_platform.Notifications);
			Ui.Get<WaiterScreenController>().Hide();

			UpdateCustomBugContext("startup", "done");

			// Ends the never-sleep setting from the start of Start now that startup is done.
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			_supersonicManager.Init(_playerProfile, _playerProfile, this);

			if (GoogleAnalyticsV4.instance != null)
				GoogleAnalyticsV4.instance.StartSession();

			// After a startup conflict the server profile is in use, so achievements are synced
			// again when a social platform is active and signed in.
			if (hadProfileConflict  &&  Social.Active != null  &&  Social.localUser.authenticated) {
				_playerProfile.TaskManager.SyncAchievementsWithPlatform();
			}

			// GM events are requested only if the client is still Working at this point.
			if (_client.State == ClientState.Working) {
				_client.RequestUpdateGMEvents();
			}
		}

		[System.Diagnostics.Conditional("USE_CHEATS")]
		private void InitCheatsIfCheatsEnabled() {
		}

		/// <summary>
		/// Sends push settings one second after startup, with the current language and the night
		/// notification option.
		/// </summary>
		private System.Collections.IEnumerator WaitDeviceToken() {
			yield return new WaitForSeconds(1.0f);
			_playerProfile.SetPushData("not_implemented_yet", TextManager.Language, Options.IsNotificationAtNightEnabled);
		}

		/// <summary>
		/// True only when Core is initialised, no session exists, every window and modal dialog is
		/// closed, and no transition is running.
		/// </summary>
		public static bool CanShowDialog() {
			return _instance != null  &&  _instance._inited  &&  _instance._sessionManager == null  && Ui.Get<WindowController>().AllWindowsDisabled  &&  !Ui.Get<ModalController>().HasActiveDialogs  &&  InLoading == false;
		}

		/// <summary>
		/// Applies only outside the editor and only when no "Language" preference exists. Any
		/// system language outside the ten listed reads that missing preference and so becomes
		/// "English"; Japanese, for example, gives English.
		/// </summary>
		private void SetGameLanguage() {
			if(!Application.isEditor) {
				if(!PlayerPrefs.HasKey("Language")) {
					switch(Application.systemLanguage) {
						case SystemLanguage.English:
							TextManager.Language = "English";
							break;

						case SystemLanguage.Russian:
							TextManager.Language = "Russian";
							break;

						case SystemLanguage.Turkish:
							TextManager.Language = "Turkish";
							break;

						case SystemLanguage.French:
							TextManager.Language = "French";
							break;

						case SystemLanguage.German:
							TextManager.Language = "German";
							break;

						case SystemLanguage.Italian:
							TextManager.Language = "Italian";
							break;

						case SystemLanguage.Spanish:
							TextManager.Language = "Spanish";
							break;

						case SystemLanguage.Arabic:
							TextManager.Language = "Arabic";
							break;

						case SystemLanguage.Polish:
							TextManager.Language = "Polish";
							break;

						case SystemLanguage.Portuguese:
							TextManager.Language = "Portuguese";
							break;

						default:
							TextManager.Language = PlayerPrefs.GetString("Language", "English");
							break;
					}
				}
			}
		}

		/// <summary>
		/// Same mapping as SetGameLanguage but without the editor or preference gate. An unlisted
		/// system language returns the saved language or "English".
		/// </summary>
		private static string GetSystemLanguage() {
			switch (Application.systemLanguage) {
				case SystemLanguage.English:
					return "English";

				case SystemLanguage.Russian:
					return "Russian";

				case SystemLanguage.Turkish:
					return "Turkish";

				case SystemLanguage.French:
					return "French";

				case SystemLanguage.German:
					return "German";

				case SystemLanguage.Italian:
					return "Italian";

				case SystemLanguage.Spanish:
					return "Spanish";

				case SystemLanguage.Arabic:
					return  "Arabic";

				case SystemLanguage.Polish:
					return "Polish";

				case SystemLanguage.Portuguese:
					return "Portuguese";

				default:
					return PlayerPrefs.GetString("Language", "English");
			}
		}

		/// <summary>
		/// This and the accessors below return null before Awake; callers that run early must check
		/// for it.
		/// </summary>
		public static WorldMapInfo WorldMapInfo { get { return _instance == null ? null : _instance._worldMapInfo; } }

		/// <summary>
		/// Startup jobs that must reach Done before the UI is built.
		/// </summary>
		private IEnumerable<ILoaderJob> CreateStartGameRequests() {
			yield return Loader.Load<UserInterface.AtlasData>(UserInterface.AtlasDataManager.GetAtlasFileName("CommonAtlas"));
		}

		public static Platforms.IPlatform Platform { get { return _instance == null ? null : _instance._platform; } }
		public static PlayerProfile PlayerProfile { get { return _instance == null ? null : _instance._playerProfile; } }
		public static ScenarioController ScenarioController { get { return _instance == null ? null : _instance._scenarioController; } }
		public static SessionManager SessionManager { get { return _instance == null ? null : _instance._sessionManager; } }
		public static FacebookPlatform FacebookPlatform { get { return _instance == null ? null : _instance._facebookPlatform; } }
		public static Client Client { get { return _instance == null ? null : _instance._client; } }
		public static Loader Loader { get { return _instance == null ? null : _instance._loader; } }
		public static TextureCache TextureCache { get { return _instance == null ? null : _instance._textureCache; } }
		public static IStatisticProvider StatisticProvider { get { return _instance == null ? null : _instance._statisticProvider; } }
		public static ISupportController Support { get { return _instance == null ? null : _instance._support; } }
		public static PremiumShop PremiumShop { get { return _instance == null ? null : _instance._premiumShop; } }
		public static SupersonicManager SupersonicManager { get { return _instance == null ? null : _instance._supersonicManager; } }
		public static Settings.SettingsManager Settings { get { return _instance == null ? null : _instance.settings; } }

		/// <summary>
		/// Starts a global coroutine
		/// </summary>
		public static Coroutine StartGlobalCoroutine(IEnumerator coroutine) {
			if (_instance == null)
				return null;

			return _instance.StartCoroutine(coroutine);
		}

		/// <summary>
		/// StopCoroutine with an enumerator stops only that same enumerator object that was passed
		/// when it started.
		/// </summary>
		public static void StopGlobalCoroutine(IEnumerator coroutine) {
			if (_instance == null)
				return;

			_instance.StopCoroutine(coroutine);
		}

		/// <summary>
		/// The action runs after rendering of the current frame.
		/// </summary>
		public static void StartOnEndOfFrame(System.Action method) {
			Core.StartGlobalCoroutine(WaitEndOfFrame(method));
		}

		/// <summary>
		/// The action runs in the next frame, after that frame's Update calls.
		/// </summary>
		public static void StartOnNextFrame(System.Action method) {
			Core.StartGlobalCoroutine(WaitNextFrame(method));
		}

		private static IEnumerator WaitNextFrame(System.Action method) {
			yield return null;
			method();
		}

		private static IEnumerator WaitEndOfFrame(System.Action method) {
			yield return new WaitForEndOfFrame();
			method();
		}

		/// <summary>
		/// Uses WaitForSeconds, so the delay is scaled time and stretches or pauses with
		/// Time.timeScale.
		/// </summary>
		public static void StartAfterTime(System.Action method, float time) {
			Core.StartGlobalCoroutine(WaitTime(method, time));
		}

		private static IEnumerator WaitTime(System.Action method, float time) {
			yield return new WaitForSeconds(time);
			method();
		}

		/// <summary>
		/// Lets objects given Core as an ICoroutineController run coroutines on it.
		/// </summary>
		public Coroutine DoStartCoroutine(System.Collections.IEnumerator coroutine) {
			return StartCoroutine(coroutine);
		}

		public void DoStopCoroutine(System.Collections.IEnumerator coroutine) {
			StopCoroutine(coroutine);
		}

		/// <summary>
		/// Set true when a transition starts and false when its coroutine finishes; CanShowDialog
		/// refuses dialogs in between.
		/// </summary>
		public static bool InLoading { get; private set; }

		public static void OnReturnedToMap(SessionProgress progress) {
			Ui.Get<WorldmapUIController>().OnReturnedToMap();
			PlayerProfile.OnReturnedToMap(progress);
		}

		/// <summary>
		/// Takes an already built SessionProgress; unlike the overload below, it prepares no loot,
		/// mining groups or friend cards.
		/// </summary>
		public static void GoToSession(SessionProgress sessionProgress, SessionManager.PreviewMode previewMode, System.Action<SessionProgress> sessionEndCallback) {
			InLoading = true;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Bugsnag.Context = "GoToSession";

			UpdateStateManager.StartState("GoToSession");
			AudioManager.Instance.StopMusic();
			Ui.LockInput();

			StartGlobalCoroutine(GoToSessionAsync(sessionProgress, previewMode, sessionEndCallback));
		}

		/// <summary>
		/// Builds the session from a map point: loot is prepared and copied in, PvP attack and
		/// setup modes get the target mine's mining group, and league battles get their league
		/// group and loot. Friend cards are prepared before loading starts.
		/// </summary>
		public static void GoToSession(MapPointState state, int playerLevel, ICardCollection cardCollection, SessionManager.PreviewMode previewMode, System.Action<SessionProgress> sessionEndCallback, uint friendId = 0) {
			InLoading = true;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Bugsnag.Context = "GoToSession (PointType:" + $"{state.CachedInfo.Type}" + " " + $"{state.CachedInfo.Name})";

			UpdateStateManager.StartState("GoToSession");
			AudioManager.Instance.StopMusic();
			Ui.LockInput();

			PlayerProfile.PrepareMapPointStateLoot(state);
			SessionProgress progress = new SessionProgress(state.PointName, playerLevel, cardCollection, state.FriendHelpId, friendId){
				Result = SessionResult.None,
				Mode = state.SessionMode,
				DifficultyMode = state.DifficultyMode
			};
			progress.SetLootFromMapPointState(state);

			if (state.SessionMode == SessionMode.PvpAttack  ||  state.SessionMode == SessionMode.PvpSetup)
				progress.MiningGroup = PlayerProfile.GetMiningGroup(state.CachedInfo.Name, MineState.PvpTarget);
			else if (state.SessionMode == SessionMode.PvpLeague) {
				progress.MiningLeagueGroup = PlayerProfile.GetMiningLeagueGroup(state.CachedInfo.Name);
				progress.SetLeagueBattleLoot(state);
			}

			PlayerProfile.PrepareFriendCardsForSession(cardCollection);

			StartGlobalCoroutine(GoToSessionAsync(progress, previewMode, sessionEndCallback));
		}

		/// <summary>
		/// Closes the load screen, waits for it, frees unused assets and runs a collection before
		/// creating the new session. _sessionManager is assigned by the OnInitilized handler and
		/// not here, so Update keeps treating the game as on the map until that handler runs.
		/// </summary>
		private static IEnumerator GoToSessionAsync(SessionProgress sessionProgress, SessionManager.PreviewMode previewMode, System.Action<SessionProgress> sessionEndCallback) {
			InLoading = true;

			UpdateStateManager.StartState("LoadScreenController init");
			LoadScreenController loading = Ui.Get<LoadScreenController>();
			Ui.Get<MapUiController>().WaitForResourceUpdate = true;
			loading.AnimateClose();

			UpdateStateManager.StartState("Wait loading");
			while(loading.IsWorking) {
				yield return null;
			}

			AsyncOperation clearOperation = Resources.UnloadUnusedAssets();
			yield return clearOperation;

			System.GC.Collect();

			sessionProgress.CardCollection.RemoveFriendCardsFromDeck();

			SessionManager sessionManager = new SessionManager();
			sessionManager.OnInitilized += () => _instance._sessionManager = sessionManager;
			sessionManager.StartInitializing(sessionProgress, previewMode, true);

			while(!sessionManager.IsInitialized) {
				yield return new WaitForEndOfFrame();
			}

			// The end callback is kept only once the session is initialised; GoToMapAsync uses it
			// when returning to the map.
			_instance._sessionEndCallback = sessionEndCallback;
			AudioManager.Instance.PlaySession();

			Bugsnag.Context = "Playing (PointType:" + $"{sessionProgress.Mode}" + " " + $"{sessionProgress.PointName})";

			loading.AnimateOpen();
			while(loading.IsWorking) {
				yield return null;
			}

			Ui.UnLockInput();
			InLoading = false;
		}

		/// <summary>
		/// Needs a live instance and a running session, which RestartSessionAsync ends.
		/// </summary>
		public static void RestartSession(SessionEndReport sessionEndReport) {
			InLoading = true;
			Bugsnag.Context = "RestartSession";

			Ui.LockInput();

			StartGlobalCoroutine(_instance.RestartSessionAsync(sessionEndReport));
		}

		/// <summary>
		/// Ends the running session and starts a new one for the same point, level, cards, friends
		/// and battle uid, with Restart set. Loot values pass through Spark.CloneObject, and PvP
		/// and league groups are looked up again.
		/// </summary>
		public IEnumerator RestartSessionAsync(SessionEndReport sessionEndReport) {
			InLoading = true;
			UpdateCustomBugContext("restartSession", "0");
			AudioManager.Instance.StopMusic();
			Ui.Get<SessionUiController>().PrepareForVictoryScreen();
			UpdateCustomBugContext("restartSession", "1");

			SessionProgress endedSessionProgress = _sessionManager.EndSession(true);

			SessionProgress sessionProgress = new SessionProgress(
				endedSessionProgress.PointName,
				endedSessionProgress.PlayerLevel,
				endedSessionProgress.CardCollection,
				endedSessionProgress.FriendHelpId,
				endedSessionProgress.FriendId,
				endedSessionProgress.BattleUid
			) {
				Result = SessionResult.None,
				Mode = endedSessionProgress.Mode,
				DifficultyMode = endedSessionProgress.DifficultyMode,
				Restart = true,
				LootResource = Spark.CloneObject<PlayerResource>(endedSessionProgress.LootResource),
				PredefinedLootIndex = endedSessionProgress.PredefinedLootIndex,
				Loot = Spark.CloneObject<List<LootElement>>(endedSessionProgress.Loot)
			};

			if (sessionProgress.Mode == SessionMode.PvpAttack  || sessionProgress.Mode == SessionMode.PvpSetup)
				sessionProgress.MiningGroup = PlayerProfile.GetMiningGroup(endedSessionProgress.PointName, MineState.PvpTarget);
			else if (sessionProgress.Mode == SessionMode.PvpLeague)
				sessionProgress.MiningLeagueGroup = PlayerProfile.GetMiningLeagueGroup(endedSessionProgress.PointName);

			LoadScreenController loading = Ui.Get<LoadScreenController>();
			loading.AnimateClose();

			while(loading.IsWorking) {
				yield return null;
			}

			Ui.Get<SessionUiController>().Disable();
			// The same SessionManager object is reinitialised. _sessionManager is cleared so
			// Update stops driving it meanwhile; this coroutine never sets it back, and the only
			// assignment shown that can restore it is the OnInitilized handler attached in
			// GoToSessionAsync.
			SessionManager oldSessionManager = _sessionManager;
			_sessionManager = null;
			oldSessionManager.StartInitializing(sessionProgress, SessionManager.PreviewMode.Fast, false);

			while(!oldSessionManager.IsInitialized) {
				yield return new WaitForEndOfFrame();
			}
			UpdateCustomBugContext("restart", "done");
			AudioManager.Instance.PlaySession();

			Bugsnag.Context = "Playing (PointType:" + $"{sessionProgress.Mode}" + " " + $"{sessionProgress.PointName})";

			// Restart statistics use the report of the ended battle, not the new progress.
			MapPointState pointState = PlayerProfile.GetPointState(sessionEndReport.PointName);
			string deckId = StatisticProvider.CurrentDeckEvent(sessionEndReport.BattleUid, sessionEndReport.Deck);
			StatisticProvider.BattleRestartedEvent(pointState, sessionEndReport, deckId);

			loading.AnimateOpen();

			while(loading.IsWorking){
				yield return null;
			}

			Ui.UnLockInput();
			InLoading = false;
		}

		/// <summary>
		/// Restores the system sleep setting straight away; the restart and challenge paths set
		/// never-sleep again.
		/// </summary>
		public static void GoToMap(SessionEndReport sessionEndReport, bool showVictoryScreen = false) {
			InLoading = true;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Bugsnag.Context = "GoToMap";
			
			Ui.LockInput();

			StartGlobalCoroutine(_instance.GoToMapAsync(sessionEndReport, showVictoryScreen));
		}

		/// <summary>
		/// Ends in one of three ways: a restart chosen in the victory window, a challenge, or a
		/// return to the map. Win or loss music plays only when the victory screen is shown;
		/// otherwise music stops.
		/// </summary>
		public IEnumerator GoToMapAsync(SessionEndReport sessionEndReport, bool showVictoryScreen) {
			InLoading = true;
			UpdateCustomBugContext("gotoMap", "1");

			if (showVictoryScreen && sessionEndReport.Result == SessionResult.Win) {
				AudioManager.Instance.PlayWin();
			} else if (showVictoryScreen && sessionEndReport.Result == SessionResult.Loss) {
				AudioManager.Instance.PlayLoss();
			} else {
				AudioManager.Instance.StopMusic();
			}

			Ui.Get<SessionUiController>().PrepareForVictoryScreen();
			VictoryWindow vs = Ui.Get<WindowController>().VictoryWindow;
			LoadScreenController loading =  Ui.Get<LoadScreenController>();

			// With the victory screen the load screen is never closed. The coroutine waits for the
			// reward animation, lets the window go on with input unlocked, and waits until the
			// window starts closing.
			if (showVictoryScreen) {
				while(!vs.HasState(VictoryWindow.States.ResAnimationDone)) {
					yield return null;
				}
			}

			UpdateCustomBugContext("gotoMap", "2");
			if (!showVictoryScreen) {
				loading.AnimateClose();
				
				while(loading.IsWorking) {
					yield return null;
				}
			}

			UpdateCustomBugContext("gotoMap", "3");

			if (showVictoryScreen) {
				vs.SetState(VictoryWindow.States.ReadyToMainAnimation);
				Ui.UnLockInput();
				
				while(!vs.HasState(VictoryWindow.States.Closing)) {
					yield return null;
				}
			}

			// Works like RestartSessionAsync but without the Restart flag, and keeps the preview
			// mode: None stays None and any other mode becomes Fast. Input is locked only if it is
			// currently enabled.
			if (showVictoryScreen && vs.HasState(VictoryWindow.States.Restart)) {
				UpdateCustomBugContext("restart", "1");
				SessionProgress endedSessionProgress = _sessionManager.EndSession(true);
				if (Ui.EnableInput) {
					Ui.LockInput();
				}
				SessionProgress sessionProgress = new SessionProgress(
					endedSessionProgress.PointName,
					endedSessionProgress.PlayerLevel,
					endedSessionProgress.CardCollection,
					endedSessionProgress.FriendHelpId,
					endedSessionProgress.FriendId,
					endedSessionProgress.BattleUid
				) {
					Result = SessionResult.None,
					Mode = endedSessionProgress.Mode,
					DifficultyMode = endedSessionProgress.DifficultyMode,
					LootResource = Spark.CloneObject<PlayerResource>(endedSessionProgress.LootResource),
					PredefinedLootIndex = endedSessionProgress.PredefinedLootIndex,
					Loot = Spark.CloneObject<List<LootElement>>(endedSessionProgress.Loot)
				};

				if (sessionProgress.Mode == SessionMode.PvpAttack  || sessionProgress.Mode == SessionMode.PvpSetup)
					sessionProgress.MiningGroup = PlayerProfile.GetMiningGroup(endedSessionProgress.PointName, MineState.PvpTarget);
				else if (sessionProgress.Mode == SessionMode.PvpLeague)
					sessionProgress.MiningLeagueGroup = PlayerProfile.GetMiningLeagueGroup(endedSessionProgress.PointName);

				Ui.Get<SessionUiController>().Disable();
				SessionManager.PreviewMode previewMode = _sessionManager.StartPreviewMode == SessionManager.PreviewMode.None ? 
					SessionManager.PreviewMode.None : 
					SessionManager.PreviewMode.Fast;

				SessionManager oldSessionManager = _sessionManager;
				
				_sessionManager = null;
				oldSessionManager.StartInitializing(sessionProgress, previewMode, true);

				while(!oldSessionManager.IsInitialized) {
					yield return new WaitForEndOfFrame();
				}

				Ui.UnLockInput();

				UpdateCustomBugContext("restart", "done");
				AudioManager.Instance.PlaySession();
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				Bugsnag.Context = "Playing (PointType:" + $"{sessionProgress.Mode}" + " " + $"{sessionProgress.PointName})";

				MapPointState pointState = PlayerProfile.GetPointState(sessionEndReport.PointName);
				string deckId = StatisticProvider.CurrentDeckEvent(sessionEndReport.BattleUid, sessionEndReport.Deck);
				StatisticProvider.BattleRestartedEvent(pointState, sessionEndReport, deckId);
			} else if (showVictoryScreen && vs.HasState(VictoryWindow.States.Challenge)) {
				_sessionManager.Challenge();

				if (!Ui.EnableInput) {
					Ui.UnLockInput();
				}

				AudioManager.Instance.PlaySession();
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			} else {
				Ui.SwitchToMap();
				Ui.LockInput();

				System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
				sw.Start();

				var sessionProgress = _sessionManager.EndSession(false);

				yield return null;
				_sessionManager.UnloadResources();
				yield return null;

				AsyncOperation clearOperation = Resources.UnloadUnusedAssets();
				yield return clearOperation;

				System.GC.Collect();
				_sessionManager = null;
				Log.Info(LogChannels.Session, "Level unloaded for {0} ms", sw.ElapsedMilliseconds);
				UpdateCustomBugContext("gotoMap", "4");
				sw.Stop();

				UpdateCustomBugContext("gotoMap", "5");
				Ui.Get<MapUiController>().WaitForResourceUpdate = false;
				PlayerProfile.FullUpdateUI();

				if (_instance._sessionEndCallback != null) {
					_sessionEndCallback(sessionProgress);
					_sessionEndCallback = null;
				}

				UpdateCustomBugContext("gotoMap", "6");

				// PvP attack and league battle ends are reported to the profile only when a report
				// was given.
				if (sessionEndReport != null  &&  sessionEndReport.Mode == SessionMode.PvpAttack)
					PlayerProfile.ReportPvpEnd(sessionEndReport.PointName);

				if (sessionEndReport != null  &&  sessionEndReport.Mode == SessionMode.PvpLeague)
					PlayerProfile.ReportLeagueBattleEnd(sessionEndReport.PointName);

				_client.RequestProfileCommit();

				AudioManager.Instance.PlayMenu();

				Bugsnag.Context = "Map";
				StatisticProvider.LoadedEvent();
				
				// The load screen opens only if it was closed at the start; after a victory screen
				// the input lock is rebuilt from the last UI layer.
				if (!showVictoryScreen) {
					loading.AnimateOpen();

					while(loading.IsWorking) {
						yield return null;
					}
				} else {
					Ui.ReLockByLastLayer();
				}

				Ui.UnLockInput();
				UpdateCustomBugContext("gotoMap", "done");
			}
			InLoading = false;
		}

		/// <summary>
		/// Polls every frame until the level-up screen is shown and active, then gives the level
		/// bonuses once and reports the new level.
		/// </summary>
		System.Collections.IEnumerator WaitForLevelUpToShow(ICardInstance randomCard) {
			while(true) {
				LevelUpScreen screen = Ui.Get<WindowController>().LevelUpScreen;

				if(screen.InState(LevelUpScreen.State.Show) && screen.IsActive()) {
					PlayerProfile.GiveLevelUpBonuses(randomCard);

					_platform.AppsFlyerService.TrackLevelUp(PlayerProfile.ActualLevel);
					
					break;
				} else {
					yield return null;
				}
			}
		}

		/// <summary>
		/// Sends each pending server message to a handler by its type; the second callback passes
		/// download progress to the modal controller.
		/// </summary>
		void ProcessServerMessages() {
			_client.ProcessServerMessages((msg) => {
				if(msg is ServerNotificationMessage) {
					ModalController modal = Ui.Get<ModalController>();
					modal.Alert("Server message", msg.ToString());
				} else if(msg is ServiceMessage) {
					ServiceMessage serviceMessage = msg as ServiceMessage;

					switch(serviceMessage.MessageType) {
						case ServiceMessageType.GetLog:
							_client.SendLog(Log.GetLogFilesData(serviceMessage.LogsCount));
						break;
						
						// The profile is reset on the client before the player is told.
						case ServiceMessageType.ForceResetProfile:
							_client.ResetProfile();
							
							ModalController modal = Ui.Get<ModalController>();
							modal.Alert("Remote reset", "Server reset profile.");
						break;

						// A commit the server asks for is skipped, with only a warning, while a
						// profile conflict is open.
						case ServiceMessageType.PerformCommit:
							if (_client.Conflict != ProfileConflictStatus.NoConflict) {
								Log.Warning(LogChannels.Metagame, "Profile commit requested by server, but profile in conflicting state. reason={0}", serviceMessage.Info);
							} else {
								Log.Warning(LogChannels.Metagame, "Server requested profile commit, reason={0}", serviceMessage.Info);
								_client.RequestProfileCommit();
							}
							break;

						default:
							Log.Warning(LogChannels.Metagame, "Unknown server service message {0}", serviceMessage.MessageType);
						break;
					}
				} else if(msg is SocialNetworkUpdatedMessage) {
					SocialNetworkUpdatedMessage snMessage = msg as SocialNetworkUpdatedMessage;
					Log.Info(LogChannels.Metagame, "Updated social network: {0}", snMessage.Network);

					// Asks for sync info only when no sync prompt is open. NeedSync is set when
					// any other profile uses the updated network and cleared when no data comes
					// back; with data but no match it is left as it was.
					if(!InSync) {
						_client.GetSyncInfoAsync(data => {
							if(data == null) {
								NeedSync = false;
							} else {
								if(data.OtherProfiles != null  &&  data.OtherProfiles.Count > 0) {
									for(int i=0; i<data.OtherProfiles.Count; i++) {
										if(data.OtherProfiles[i].SocialNetworks != null 
												&&  data.OtherProfiles[i].SocialNetworks.Contains(snMessage.Network)) {
											NeedSync = true;
											break;
										}
									}
								}
							}
						});
					}
				} else if (msg is FindOpponentMessage) {
					// The profile handles the message first. Impossible shows an alert,
					// NoGroupsBetter asks before changing the mine, and other result types show
					// nothing.
					FindOpponentMessage findOppMsg = msg as FindOpponentMessage;
					_playerProfile.ProcessFindOpponentMessage(findOppMsg);

					switch (findOppMsg.Type) {
						case FindOpponentResultType.Impossible:
							Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("warning_cannot_fetch_opponent"));
							break;
						case FindOpponentResultType.NoGroupsBetter:
							Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("warning_cannot_find_better_group"), () => _playerProfile.ChangeTheMine(findOppMsg.PointName, false));
							break;
					}
				} else {
					Log.Warning(LogChannels.Metagame, "Unknown server message {0}", msg.ToString());
				}
			}, (progress, total) => {
				Ui.Get<ModalController>().UpdateProgress(progress, total);
			});

		}

		/// <summary>
		/// Reads _instance without a null check, so it needs a live Core. Besides metagame
		/// readiness it needs the world map UI enabled, no open windows and no scenario lock.
		/// </summary>
		public static bool CanProcessServerMessages {
			get {
				return _instance._canUpdateMetagame  &&  Ui.Get<WorldmapUIController>().Enabled  &&  Ui.Get<WindowController>().AllWindowsDisabled  &&  !BaseScenario.Locked;
			}
		}

		/// <summary>
		/// Returns "--:--" while the profile is invalid and "0:00" once the timeout has passed;
		/// otherwise the remaining time, localised.
		/// </summary>
		public static string GetStringCooldown(System.DateTime timeout) {
			string time = null;
			if (!PlayerProfile.IsValid) {
				time = "--:--";
			} else {
				if (timeout < PlayerProfile.CurrentTime) {
					time = "0:00";
				} else {
					System.TimeSpan remain = timeout - PlayerProfile.CurrentTime;
					time = TextManager.LocalizeDateTime(remain);
				}
			}
			return time;
		}

		/// <summary>
		/// Counts up from startTime; a start in the future shows "0:00".
		/// </summary>
		public static string GetStringTimer(System.DateTime startTime) {
			string time = null;
			if (!PlayerProfile.IsValid) {
				time = "--:--";
			} else {
				if (startTime > PlayerProfile.CurrentTime) {
					time = "0:00";
				} else {
					System.TimeSpan elapsed = PlayerProfile.CurrentTime - startTime;
					time = TextManager.LocalizeDateTime(elapsed);
				}
			}
			return time;
		}

		/// <summary>
		/// Hours come from whole seconds, minutes from the remainder within the hour. 5400 seconds
		/// gives hours 1 and minutes 30, so the hours text gets both; 125 seconds gives hours 0,
		/// minutes 2. Zero seconds gives the moments-ago text, and a future start gives an empty
		/// string.
		/// </summary>
		public static string GetStringAgo(System.DateTime startTime) {
			string time = null;
			if (!PlayerProfile.IsValid) {
				time = "--:--";
			} else {
				if (startTime > PlayerProfile.CurrentTime) {
					time = string.Empty;
				} else {
					long elapsedSeconds = (long)(PlayerProfile.CurrentTime - startTime).TotalSeconds;
					long hours = elapsedSeconds / 60 / 60;
					long minutes = (elapsedSeconds % 3600) / 60;

					if (elapsedSeconds < 1) {
						time = TextManager.ParseAndFormat("pvp_msg_moments_ago");
					} else if (hours == 0) {
						time = TextManager.ParseAndFormat("pvp_msg_minutes_ago", minutes);
					} else {
						time = TextManager.ParseAndFormat("pvp_msg_hours_ago", hours, minutes);
					}
				}
			}
			return time;
		}

		/// <summary>
		/// Same format as GetStringCooldown, counting to the profile's next PvE respawn for the
		/// given mode and difficulty.
		/// </summary>
		public static string GetNextPveSpawnCooldown(SessionMode sessionMode, DifficultyMode difficultyMode) {
			string time = null;
			if (!PlayerProfile.IsValid) {
				time = "--:--";
			} else {
				System.DateTime nextRespawnTime = PlayerProfile.GetNextPveSpawnTime(sessionMode, difficultyMode);
				if (nextRespawnTime < PlayerProfile.CurrentTime) {
					time = "0:00";
				} else {
					System.TimeSpan remain = nextRespawnTime - PlayerProfile.CurrentTime;
					time = TextManager.LocalizeDateTime(remain);
				}
			}
			return time;
		}

		/// <summary>
		/// Restarts the client session and reruns the startup connection flow; once done it hides
		/// the waiter, restarts scenarios and, with tutorials on, may start the first scenario.
		/// </summary>
		private void RestartNetworkSession() {
			Client.RestartSession();
			StartCoroutine(StartupConnection((hadConflict) => {
				Ui.Get<WaiterScreenController>().Hide();
				
				_scenarioController.Restart();
				if (!TutorialOff) {
					CheckStartFirstScenario(false);
				}
			}));
		}

		/// <summary>
		/// Checks problems in priority order: version mismatch, server maintenance, invalid
		/// session, profile conflict. Server messages are handled only when none applies. Each
		/// problem branch stops running scenarios first.
		/// </summary>
		void ProcessServerMessagesAndProblems() {
			if (Client.State == ClientState.VersionMismatch) {
				if (_scenarioController != null) {
					_scenarioController.Stop();
				}

				Log.Warning(LogChannels.Core, "Version mismatch!");
				Client.PendingToUpdate();

				ShowNewVersionDialog();

			} else if (Client.State == ClientState.ServerMaintenance) {
				if (_scenarioController != null) {
					_scenarioController.Stop();
				}

				Log.Warning(LogChannels.Core, "Server maintenance!");
				Client.PrepareSessionRestart();
				RestartNetworkSession();
			} else if (Client.State == ClientState.SessionInvalid) {
				if (_scenarioController != null) {
					_scenarioController.Stop();
				}

				Log.Warning(LogChannels.Core, "Session is invalid!");
				Client.PrepareSessionRestart();
				// With a manual restart the player must confirm that the game runs on another
				// device before the network session restarts.
				if (Client.ManualSessionRestart) {
					ModalController modal = Ui.Get<ModalController>();
					modal.Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("game_running_on_other_device"), RestartNetworkSession);
				} else {
					RestartNetworkSession();
				}
			} else if (Client.Conflict != ProfileConflictStatus.NoConflict) {
				Log.Warning(LogChannels.Core, "Profile conflict resolution");
				Client.ResolveConflict(ProfileConflictResolution.UseServerProfile);
				Client.RequestProfileCommit();

				PlayerProfile.FullUpdateUI();
				ModalController modal = Ui.Get<ModalController>();
				modal.Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("profile_downloaded_from_server"));
				PlayerProfile.TimeOfferManager.Reset();
			} else {
				ProcessServerMessages();
				_playerProfile.RemoveOldUIMessages();
			}
		}

		/// <summary>
		/// Platform type codes 1 and 2 get an update button that opens the store; every other
		/// platform gets an exit button that runs ExitGame.
		/// </summary>
		void ShowNewVersionDialog() {
			ModalController modal = Ui.Get<ModalController>();
			switch(_platform.TypeCode) {
				case 1:
				case 2:
					modal.Info(string.Empty, TextManager.ParseAndFormat("conn_status_versionmismatch"), "confirm_window_update", OpenStore);
					break;
				default:
					modal.Info(string.Empty, TextManager.ParseAndFormat("conn_status_versionmismatch"), "confirm_window_exit", ExitGame);
					break;
			}
		}

        /// <summary>
        /// The texture cache is updated after all Update calls, and only once startup has reached
        /// the bundle step.
        /// </summary>
        void LateUpdate() {
			if (!_readyForUpdate) {
				return;
			}
			
			_textureCache.Update();
        }
		
		/// <summary>
		/// The Scheduler and Log run every frame, even during startup. After that the frame goes
		/// either to the session, with scaled time, or to metagame updates, never both. Shop and
		/// profile use unscaled time, so they keep counting when the game is slowed or paused.
		/// </summary>
		void Update()
		{
			float dt = Time.deltaTime;
			float realDt = Time.unscaledDeltaTime;
			Scheduler.Update();
			Log.Update(realDt);

			if (!_readyForUpdate) {
				return;
			}

			if (_sessionManager != null) {
 				_sessionManager.Update(dt);
			} else if (_canUpdateMetagame) {
				_client.UpdateProfile();
				UpdateNeedShow();
			}

			if (_premiumShop != null) {
				_premiumShop.Update(realDt);
			}

			if(CanProcessServerMessages) {
				ProcessServerMessagesAndProblems();
			}

			if (_playerProfile.IsValid) {
				_playerProfile.Update(realDt);
				_playerProfile.PerformDefferedSave();
			}
		}

		/// <summary>
		/// Shows at most one metagame prompt per call, in priority order: lost loot, level-up, GM
		/// text event, context offer, daily reward. Those branches return early. The choose-three
		/// branch does not, so the sync prompt below can follow it in the same call.
		/// </summary>
		public void UpdateNeedShow() {
			if (!_playerProfile.IsValid || !CanShowDialog())
				return;

			if (_playerProfile.GiveLostLoot())
				return;

			// A pending level-up blocks every later prompt until its screen has been hidden;
			// bonuses are given only once the screen shows.
			if (_playerProfile.WasLevelUp) {
				LevelUpScreen screen = Ui.Get<WindowController>().LevelUpScreen;
				if (screen.InState(LevelUpScreen.State.Hide)) {
					ICardInstance randomCard = PlayerProfile.GenerateRandomCardForLevelUp();
					screen.Show(PlayerProfile.ActualLevel, randomCard);

					StartCoroutine(WaitForLevelUpToShow(randomCard));
				}
				return;
			} else {
				IGMEventManager gmEventManager = _playerProfile.GMEventManager;
				// Also needs the GM events bonus unlocked, and marks the dialog as shown so it
				// opens once.
				if (!BaseScenario.Locked && gmEventManager.TextEventStartDialogNeedShow() && _playerProfile.IsUnlocked(GameBonus.UnlockGMEvents)) {
					int tId = gmEventManager.TextEventToShowFirst();
					GMTextsWindowContext context = new GMTextsWindowContext(tId);
					Ui.Get<WindowController>().ShowWindow(context);
					gmEventManager.TextEventStartDialogSetShown();
					return;
				} else if (!BaseScenario.Locked && _playerProfile.ContextOfferManager.CurrentActiveOffer != null) {
					var offer = _playerProfile.ContextOfferManager.CurrentActiveOffer;
					var premItem = PremiumShop.GetPremiumShopItemByOfferId(offer.Id);
					if(premItem != null) {
						if(PremiumShop.ShopItemEnabled(premItem.ProductId)) {
							string productName = StatisticHelper.ProductName(premItem.ProductId);
							OfferShoppingConfirmContext context = new OfferShoppingConfirmContext(
								premItem,
								premItem.OfferSetting,
								() => {
									// Purchase
									PremiumShop.PurchaseItem(premItem, (loot, result) => {
										// Only a successful purchase unlocks the shop and counts
										// the offer as bought; shop items are refreshed whatever
										// the result.
										if (result == PremiumShopTransactionState.Successful) {
											PlayerProfile.UnlockGameBonus(GameBonus.UnlockShop);

											OfferShoppingConfirm offerWindow = Ui.Get<WindowController>().OfferShoppingConfirm;
											PlayerProfile.ContextOfferManager.AfterBuy(offerWindow.OfferState);
											offerWindow.UpdateBuyCount();
										}

										PremiumShop.UpdateShopItems();
									}, PurchaseSource.ContextOffer);
								},
								() => {
									// Cancel
									string currency = premItem.ForReal ? "USD" : premItem.Currency.ToString();
									StatisticProvider.OfferEvent("offer_declined", productName, "N/A", PurchaseSource.ContextOffer, (int)premItem.Price, currency);
								},
								() => {
									// Share
									Ui.Get<WaiterScreenController>().Show(true);

									const string postTitle = "share_offer_title";
									const string postDesc = "share_offer_desc";
									SharingHelper.FbPostFeed(TextManager.ParseAndFormat(postTitle), TextManager.ParseAndFormat(postDesc), SharingHelper.GetPictureUrl("achiev_default_new"), ok => {
										Ui.Get<WaiterScreenController>().Hide();
										
										if(ok) {
											ICardInstance[] loot = PlayerProfile.GenerateLoot(premItem, CurrencyAction.ShareReward);
											foreach(ICardInstance c in loot) {
												PlayerProfile.Collection.AddCard(c);
											}
											_client.RequestProfileCommit();

											OfferShoppingConfirm offerWindow = Ui.Get<WindowController>().OfferShoppingConfirm;
											PlayerProfile.ContextOfferManager.AfterBuy(offerWindow.OfferState);
											offerWindow.UpdateBuyCount();
											PremiumShop.UpdateShopItems();

											StatisticProvider.OfferEvent("offer_accepted", productName, "N/A", PurchaseSource.Shop, 1, "fb_share");
										}
									});
								}
							);
							Ui.ShowWindow(context);
						} else {
							_playerProfile.ContextOfferManager.ShowOffer(offer.Id);
						}
					}
					return;
				} else if (!BaseScenario.Locked && _playerProfile.IsDailyRewardTime) {
					if (_playerProfile.NextDailyRewardTime == default(System.DateTime))
						_playerProfile.UpdateNextDailyReward();
					else
						Ui.ShowWindow(new DailyRewardContext(true));

					// Reset daily friend help count
					_playerProfile.Registry.SetNumberValue(ProfileRegistryKeys.DailyFriendHelpCount, 0);

					// Reset jobs refresh counter
					_playerProfile.TaskManager.ResetJobRefreshCounter();
					return;
				} else if (!BaseScenario.Locked && _playerProfile.CanShowChooseThree()) {
					ChooseThreeWindowContext context = new ChooseThreeWindowContext();
					Ui.ShowWindow(context);
				}
			}

			// Clears NeedSync at once and keeps InSync set until the player declines or the sync
			// window closes, so the prompt cannot stack.
			if (!BaseScenario.Locked && NeedSync  &&  !InSync) {
				InSync = true;

				Ui.Get<ModalController>().Confirm("sync_window_title", "sync_window_msg", () => {
					Ui.Get<WindowController>().ShowWindow(new ProfileAndOptionsWindowContext() {
						ShowSyncPanel = true,
						OnCloseAction = () => {
							InSync = false;
						}
					});
				},

				() => {
					InSync = false;
				});

				NeedSync = false;
			}
		}

		/// <summary>
		/// Warns in whole minutes rounded up, so 90 seconds shows 2. An active session is paused
		/// until the alert is dismissed, and then its state from before the pause comes back.
		/// </summary>
		void OnMaintenanceTime(int nextMaintSeconds) {
			Log.Warning(LogChannels.Metagame, "Maintenance after {0} seconds", nextMaintSeconds);
			
			if (SessionManager != null  &&  SessionManager.SessionState == SessionManager.State.Active) {
				SessionManager.SetSessionState(global::PWD.SessionManager.State.Paused);
			}

			Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("warning_maintenance_is_coming", Mathf.CeilToInt(nextMaintSeconds / 60.0f)),
				() => {
					if (SessionManager != null)
						SessionManager.RestorePreState(global::PWD.SessionManager.State.Paused);
				});
		}

		/// <summary>
		/// Shows the waiter and returns the closer: call it once with the result; false also shows
		/// the server-not-responding alert.
		/// </summary>
		public static System.Action<bool> StartBlockingOperation() {
			Ui.Get<WaiterScreenController>().Show(true);

			return r => {
				Ui.Get<WaiterScreenController>().Hide();

				if (!r) {
					Ui.Get<ModalController>().Alert(TextManager.GetText("deck_alert_title"), TextManager.GetText("alert_server_is_not_responding"));
				}
			};
		}

		/// <summary>
		/// These codes end the result loop at once with no dialog and a failed result.
		/// </summary>
		private bool SyncCanceledCode(Client.SessionEndProcessingCode code) {
			return code == Client.SessionEndProcessingCode.SessionCaptured ||
					code == Client.SessionEndProcessingCode.NeedsUpdate ||
					code == Client.SessionEndProcessingCode.ServerMaintenance;
		}

		/// <summary>
		/// Message fetching is paused until the loop ends. Ok returns true with the server result.
		/// No connection lets the player retry or give up. Any other code shows an alert and gives
		/// up. Every failure returns false with a null result, and the callback runs after fetching
		/// resumes.
		/// </summary>
		private IEnumerator DoSendAndProcessSessionResults(SessionEndReport report, System.Action<bool, SessionEndServerResult> callback) {
			Client.DisableMessageFetch();
			SessionEndServerResult result = null;
			bool returnFlag = false;
			bool syncFailed = false;

			while (true) {
				Ui.Get<WaiterScreenController>().Show(true);
				bool done = false;
				Client.SessionEndProcessingCode code = Client.SessionEndProcessingCode.Ok;

				Client.ProcessSessionEndAsync(report, (c, r) => {
					done = true;
					code = c;
					result = r;
				});

				while (!done) {
					yield return null;
				}

				Ui.Get<WaiterScreenController>().Hide();

				if (code == Client.SessionEndProcessingCode.Ok) {
					returnFlag = true;
					break;
				}

				result = null;

				if (SyncCanceledCode(code)) {
					break;
				}

				if (!syncFailed) {
					syncFailed = true;
				}

				if (code == Client.SessionEndProcessingCode.NoConnection) {
					int modalResult = 0;
					// The first action sets 1 and sends the report again on the next loop; the
					// second sets 2 and gives up.
					Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("processing_session_result_confirm_msg"), () => modalResult = 1, () => modalResult = 2);
					while(modalResult == 0) {
						yield return null;
					}

					if (modalResult == 2)
						break;
				} else {
					bool modalEnd = false;
					// The alert text key is built from the code name in lowercase, after
					// "processing_session_result_".
					string msg = "processing_session_result_" + code.ToString().ToLower();
					
					Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat(msg), () => modalEnd = true);
					while(!modalEnd) {
						yield return null;
					}

					break;
				}
			}
			Client.EnableMessageFetch();

			callback(returnFlag, result);
		}

		public static void SendAndProcessSessionResults(SessionEndReport report, System.Action<bool, SessionEndServerResult> callback) {
			_instance.StartCoroutine(_instance.DoSendAndProcessSessionResults(report, callback));
		}

		/// <summary>
		/// Gets clicks that fell through the UI to Core; they are dropped when the UI blocks
		/// fall-through and go to the session only while one exists.
		/// </summary>
		void OnClick() {
			if (Ui.BlockFallTrough)
				return;

			if (_sessionManager != null) {
				_sessionManager.OnClick();
			}
		}

		void OnDoubleClick() {
			if (Ui.BlockFallTrough)
				return;

			if (_sessionManager != null) {
				_sessionManager.OnDoubleClick();
			}
		}

		/// <summary>
		/// Collects zones and points from the loaded scene; only enabled ones go into the info.
		/// Spaces in names and story loot on non-story points make StopEditorBuild throw, which
		/// stops startup. Bad unlock ids and tiny weights are only logged.
		/// </summary>
		public static WorldMapInfo ValidateWorldMapAndGenerateInfo() {
			WorldMapInfo info = new WorldMapInfo();

			bool validationFailed = false;
			WorldMapZone[] zones = Object.FindObjectsOfType(typeof(WorldMapZone)) as WorldMapZone[];

			foreach (var zone in zones) {
				if (zone.name.Contains(" ")) {
					Log.Error(LogChannels.Core, "Zone '{0}' name contains SPACES", zone.name);
					validationFailed = true;
				}

				if (zone.enabled)
					info.AddZone(zone.Info);
			}

			WorldMapPoint[] points = Object.FindObjectsOfType(typeof(WorldMapPoint)) as WorldMapPoint[];

			foreach (var point in points) {
				if (point.ComplexName.ToString().Contains(" ")) {
					Log.Error(LogChannels.Core, "Point '{0}' name contains SPACES", point.ComplexName);
					validationFailed = true;
				}

				if (point.enabled)
					info.AddPoint(point.Info);

				if (point.Info.StoryLoot.Count > 0  &&  point.Info.Type != MapPointType.Story) {
					Log.Error(LogChannels.Core, "Point {0} cannot contain story loot", point.ComplexName);
					validationFailed = true;
				}

				foreach(UnlockElement unlock in point.Info.UnlockedContent) {
					if (SettingsStorage.GetCardType(unlock.Id) == null)
						Log.Error(LogChannels.Core, "Invalid unlock id {0} in point {1}", unlock.Id, point.ComplexName);

					// The threshold is 1/4096, about 0.000244; a weight of 0.0001, for example, is
					// logged.
					const float EPS = 1/4096f;
					if(unlock.Weight < EPS) {
						Log.Error(LogChannels.Core, "Weight too small for unlock id {0} in point {1}", unlock.Id, point.ComplexName);
					}
				}
			}

			if (validationFailed) {
				StopEditorBuild();
			}

			return info;
		}

		/// <summary>
		/// Per card it checks that the id exists, then the optional base type, then that an entity
		/// card has entity settings; it logs only the first failure for each card and never throws.
		/// </summary>
		private static void ValidateCards(IEnumerable<string> cards, string context, System.Type desiredBaseType = null) {
			foreach (string cardId in cards) {
				CardType type = SettingsStorage.GetCardType(cardId);
				if (type == null) {
					Log.Error(LogChannels.Core, "Invalid card type in {0} : {1}", context, cardId);
					continue;
				}

				if (desiredBaseType != null  &&  !desiredBaseType.IsInstanceOfType(type)) {
					Log.Error(LogChannels.Core, "Invalid card subtype in {0} : {1}", context, cardId);
					continue;
				}

				if (type is EntityCardType) {
					EntityCardType eType = type as EntityCardType;
					if(eType.EntitySettings == null) {
						Log.Error(LogChannels.Core, "Invalid entity id {0} in card type {1}", eType.EntityId, cardId);
						continue;
					}
				}
			}
		}

		// 1. Validate tower cards
		// 1. Validate magic cards
		// 2. Validate boss cards
		// 3. validate unlock cards
		// 4. Validate starting tower cards
		// 5. Validate exp/evolve unlock cards
		// 6. Validate loot settings
		// 7. Validate level up cards
		public static void ValidateConstantData() {
			// Only logs errors and never stops startup; it runs in Start after game data and
			// settings load.
			ValidateCards(ConstantData.StartupTowers.Select(c => c.Item1), "StartupTowers", typeof(TowerCardType));
			ValidateCards(ConstantData.StartupRunes, "StartupRunes", typeof(RuneCardType));
			ValidateCards(ConstantData.StartupMagic.Select(c => c.Item1), "StartupMagic", typeof(MagicCardType));
			ValidateCards(ConstantData.StartupBosses, "StartupBosses", typeof(BossCardType));
			ValidateCards(ConstantData.DefaultUnlocks, "Starup unlocks", typeof(EntityCardType));

			foreach (var lootSetting in SettingsStorage.LootSettings.Values) {
				lootSetting.Validate(err => {
					Log.Error(LogChannels.Core, err);
				});
			}

			ValidateCards(ConstantData.LevelUpBonuses.Where(b => b.Bonus == GameBonus.Card).Select(b => b.CardId), "Levelup bonus cards", typeof(EntityCardType));
			ValidateCards(ConstantData.LevelUpBonuses.Where(b => b.Bonus == GameBonus.CardShards).Select(b => b.CardId), "Levelup bonus shards", typeof(EntityCardType));

			// Every level from 2 to 90 must have at least one bonus; if none has Level 15, for
			// example, "No bonuses for level 15" is logged.
			bool[] bonusLevels = new bool[91];
			foreach(var bonus in ConstantData.LevelUpBonuses) {
				bonusLevels[bonus.Level] = true;
			}

			for(int i=2; i<=90; ++i) {
				if(!bonusLevels[i]) {
					Log.Error(LogChannels.Core, "No bonuses for level {0}", i);
				}
			}

			// A shard bonus card must be buildable from shards with a non-zero count at its base
			// rarity, and a card whose shards depend on rarity needs a non-empty rarity table.
			foreach(var bonus in ConstantData.LevelUpBonuses.Where(b => b.Bonus == GameBonus.CardShards)) {
				CardType ct = SettingsStorage.GetCardType(bonus.CardId);
				if(!ct.AssembledFromShards || ct.GetShardsForAssemble(ct.BaseRarity) == 0) {
					Log.Error(LogChannels.Core, "Card cannot be created from shards {0} ", bonus.CardId);
				}
				if(ct.ShardsDependFromRarity) {
					if(ct.RarityShardsForAssemble == null || ct.RarityShardsForAssemble.Length == 0) {
						Log.Error(LogChannels.Core, "Card cannot be created from shards {0} ", bonus.CardId);
					}
				}
			}

			// Random-loot and required-chest bonuses must name an existing loot setting.
			foreach(var bonus in ConstantData.LevelUpBonuses.Where(b => (b.Bonus == GameBonus.RandomLoot || b.Bonus == GameBonus.RequiredChestLoot) && !SettingsStorage.LootSettings.ContainsKey(b.RandomLootName))) {
				Log.Error(LogChannels.Core, "Invalid loot setting in level {0} bonus: {1}", bonus.Level, bonus.RandomLootName);
			}

			foreach(var unlock in ConstantData.GetAllExpEffects()) {
				if(unlock.Kind == ConstantData.ExpEffectKind.UnlockContent || unlock.Kind == ConstantData.ExpEffectKind.UnlockForPve || unlock.Kind == ConstantData.ExpEffectKind.UnlockForPvp) {
					CardType ct = SettingsStorage.GetCardType(unlock.UnlockId);
					if(ct != null) {
						// The kind must agree with the card: UnlockContent needs
						// IsUnlockedAsContent true, while the PvE and PvP kinds need it false, so
						// UnlockForPve on a content card is logged.
						if(unlock.Kind == ConstantData.ExpEffectKind.UnlockContent != ct.IsUnlockedAsContent) {
							Log.Error(LogChannels.Core, "Invalid exp unlock type for card id {0}", unlock.UnlockId);
						}
					} else {
						Log.Error(LogChannels.Core, "Invalid card id {0} in exp unlock", unlock.UnlockId);
					}

					const float unlockWeightEps = 1.0f/4096f;
					if(unlock.UnlockWeight < unlockWeightEps) {
						Log.Error(LogChannels.Core, "Unlock weight to small for {0} ", unlock.UnlockId);
					}
				}
			}
		}

		/// <summary>
		/// Stops every coroutine running on Core, including the global ones, before closing the
		/// log.
		/// </summary>
		void OnApplicationQuit() {
			StopAllCoroutines();

			Log.Quit();

			if (GoogleAnalyticsV4.instance != null)
				GoogleAnalyticsV4.instance.StopSession();
		}

		public void OnDrawGizmos() {
			if (SessionManager != null)
				SessionManager.OnDrawGizmos();
		}

		/// <summary>
		/// Pause and focus both go through OnOnAppPaused, focus being inverted, so losing focus
		/// counts as pausing.
		/// </summary>
		protected  void OnApplicationPause(bool pause) 
		{
			OnOnAppPaused(pause);
		}

		protected  void OnApplicationFocus(bool focusStatus) 
		{
			OnOnAppPaused(!focusStatus);
		}

		public void DidReceiveMemoryWarning(string arg) {
			Bugsnag.Notify(new DidReceiveMemoryWarningException());
		}

		/// <summary>
		/// Sets the loader's pause flag, then raises OnAppPaused from a local copy of the handler,
		/// then tells SupersonicManager, which is null until late in Start.
		/// </summary>
		private static void OnOnAppPaused(bool obj)
		{
			Loader.IsPaused = obj;
			System.Action<bool> handler = OnAppPaused;
			if (handler != null) {
				handler(obj);
			}

			if (SupersonicManager != null) {
				SupersonicManager.OnAppPaused(obj);
			}
		}

		/// <summary>
		/// Always throws after logging, so the calling code stops at this point.
		/// </summary>
		public static void StopEditorBuild() {
			Log.Error(LogChannels.Editor, "StopEditorBuild() called");
			throw new System.Exception("Forced application quit");
		}			

		/// <summary>
		/// Needs a live Core, which runs the exit sequence.
		/// </summary>
		public static void ExitGame() {
			Core._instance.StartCoroutine(_instance.ExitSequence());
		}

		/// <summary>
		/// Turns off every camera, then clears the screen to black at two ends of frame for each
		/// camera found, so three cameras give six clears. It waits 0.3 seconds before quitting.
		/// </summary>
		public IEnumerator ExitSequence() {
			Camera[] cams = FindObjectsOfType(typeof(Camera)) as Camera[];
			if(cams != null) {
				foreach(Camera c in cams) {
					c.enabled = false;
				}
				for(int i=0; i<cams.Length; ++i) {
					yield return new WaitForEndOfFrame();
					GL.Clear(true, true, Color.black, 10000.0f);
					yield return new WaitForEndOfFrame();
					GL.Clear(true, true, Color.black, 10000.0f);
				}
			}

			yield return new WaitForSeconds(0.3f);
			Application.Quit();
		}

		/// <summary>
		/// Set once in Awake and never cleared; all static accessors and helpers go through it.
		/// </summary>
		static Core _instance = null;
	}
}
