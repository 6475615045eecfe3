/*
 * Keeps a game client connected to its server as a state machine driven by ProcessingCoroutine.
 * The machine authenticates, syncs the clock, loads server config, loads or creates the local
 * profile, commits it, waits out any conflict, fetches PvP data and messages, and then loops in
 * Working to commit the profile, poll messages and start GM event and chat updates. Events from
 * RemoteWebService push State into waiting states and drop pending requests, and public methods
 * such as PrepareSessionRestart and RestartSession move it back to Authentication. Each server
 * call becomes a coroutine that yields once per frame until the proxy callback raises a done flag.
 * Profile commits are only requested through _commitStatus and _profileCommitAlarm, and only the
 * coroutine loop sends them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using static Spark;
using System.Diagnostics;


namespace PWD
{
    public class Client : IPlayerProfileAsyncRequestService, IClientStatistic, IClientShopMethods, IClientSteamMethods
    {
        /// <summary>
        /// HMAC key shared by all instances; ComputeHash uses it so that device identifiers reach
        /// the auth service only in hashed form.
        /// </summary>
        static byte[] _key = Encoding.UTF8.GetBytes("HMAC_KEY_PLACEHOLDER");

        private const bool CommitAfterEachProcesssedMessage = true;

        private PlayerProfile _playerProfile;

        /// <summary>
        /// While true, the next AuthenticateAsync sends forceUnregister and clears the flag.
        /// RestartSession and OnLowerVersion set it again.
        /// </summary>
        private bool _firstTimeAuth = true;

        private IStatisticProvider _statisticProvider;
        private ICoroutineController _coroutineController;

        /// <summary>
        /// Platform code sent with both the auth request and the GM event request.
        /// </summary>
        private int _platformType;

        private string _hashedDeviceId;

        /// <summary>
        /// Falls back to _hashedDeviceId when no Unity device id is given, so the auth request
        /// always carries two hashes.
        /// </summary>
        private string _hashedUnityDeviceId;

        private string _deviceName;

        /// <summary>
        /// Default config used until the first successful auth replaces it with the server's, so
        /// poll intervals read before then come from ClientConfig's defaults.
        /// </summary>
        private ClientConfig _clientConfig = new ClientConfig();

        /// <summary>
        /// Nesting counter: every DisableMessageFetch needs a matching EnableMessageFetch. While it
        /// is above zero, FetchMessages sends no request, and any reply still in flight is ignored
        /// apart from the Online flag.
        /// </summary>
        private int _messageFetchDisabled;

        public void DisableMessageFetch()
        {
            ++_messageFetchDisabled;
        }

        public void EnableMessageFetch()
        {
            // Refusing to go below zero matters because the reply handler in FetchMessages only
            // applies results when the counter is exactly zero. A negative count would let
            // requests go out while every reply is thrown away.
            if (_messageFetchDisabled == 0)
                throw new Exception("Unpaired call to EnableMessageFetch");
            --_messageFetchDisabled;
        }

        /// <summary>
        /// Seconds Authenticate waits after a failed attempt before the loop tries again.
        /// </summary>
        private const float AuthRetryWaitTime = 10;
        private const float OnlineStatisticWaitTime = 60 * 60;

        /// <summary>
        /// None means no commit is wanted, Pending asks for a normal commit, and
        /// PendingUnconditional makes CommitProfile send the unconditional flag.
        /// RequestProfileCommit only raises None to Pending, so it never downgrades an
        /// unconditional request.
        /// </summary>
        private enum ProfileCommitStatus
        {
            None, Pending, PendingUnconditional
        }

        /// <summary>
        /// Outcome reported by ProcessSessionEndAsync; several server response codes fold into each
        /// value.
        /// </summary>
        public enum SessionEndProcessingCode
        {
            Ok,
            NoConnection,
            SessionCaptured,
            ServerError,
            NeedsUpdate,
            ServerMaintenance
        }

        /// <summary>
        /// Read and consumed by the Working loop and the startup commit; CommitProfile resets it to
        /// None as soon as the request is sent.
        /// </summary>
        private ProfileCommitStatus _commitStatus = ProfileCommitStatus.None;

        public uint PlayerId { get; private set; }
        public uint DeviceOrdinal { get; private set; }
        public bool IsTest { get { return _clientConfig.IsTestMode; } } 
        
        public bool UseTestKontagent { get { return _clientConfig.KontagentTestMode; } }

        public string IpAddress { get; private set; }

        private ClientState _state;
        /// <summary>
        /// State that Authenticate switches to on success. It starts as StartupTimeSync so that the
        /// whole startup runs, becomes Working once startup ends, takes the interrupted state in
        /// OnSessionRestore, and goes back to StartupTimeSync on maintenance or an invalidated
        /// session.
        /// </summary>
        private ClientState _stateAfterAuthSuccess = ClientState.StartupTimeSync;

        /// <summary>
        /// Conflict info returned with the server profile. It is kept alongside ServerProfile until
        /// ResolveConflict passes it on or clears it.
        /// </summary>
        private string _serverCommitId = string.Empty;

        /// <summary>
        /// Every real transition is logged. Assigning the current value logs a warning and leaves
        /// the state unchanged.
        /// </summary>
        public ClientState State
        {
            get { return _state; }
            private set
            {
                if (value != _state)
                {
                    Log.Info(LogChannels.Client, "State change {0}->{1}", _state, value);
                    _state = value;
                }
                else
                    Log.Warning(LogChannels.Client, "Redundant state change {0}->{0}", value);
            }
        }

        /// <summary>
        /// Set by InvalidateSession: true when the server reported the invalid session, false after
        /// a device sync.
        /// </summary>
        public bool ManualSessionRestart { get; set; }

        /// <summary>
        /// Server copy of the profile, deserialized when a commit reports a conflict;
        /// ResolveConflict clears it.
        /// </summary>
        public PlayerProfileData ServerProfile { get; private set; }

        //Default date/time. Can be suitable as "Not Set"
        private DateTime _nextMessagePoll = new DateTime();

        private DateTime _nextOnlineStatisticTime = new DateTime();

        /// <summary>
        /// Anything other than None pauses the Working loop and makes FetchMessages return at once,
        /// until ResolveConflict resets it.
        /// </summary>
        public ProfileConflict Conflict { get; private set; }

        /// <summary>
        /// Updated on every FetchMessages reply, true only when the reply code was OK.
        /// </summary>
        public bool Online { get; private set; }

        /// <summary>
        /// Counts every message fetch actually sent; fetches skipped by a conflict or by disabled
        /// fetching are not counted.
        /// </summary>
        public uint FetchMessagesRequestCount { get; private set; }
        public uint FetchMessagesHostUnreachableCount { get; private set; }

        public ClientConnectionStatus ConnectionStatus { get; private set; }

        public string ConnectionStatusString { get; private set; }

        /// <summary>
        /// A negative rank from the server is stored as int.MaxValue - 1, so unranked players sort
        /// last.
        /// </summary>
        public int PvpRank { get; private set; }

        public string LocationCode { get; private set; }

        public ContextOfferRecord[] OfferSettings { get; private set; }

        public List<TimeOfferRecord> TimeOfferRecords { get; private set; }

        public ServerConfigManager Config { get; private set; }

        public ChatConfig ChatConfig { get; private set; }

        public MessageOfTheDay MessageOfTheDay { get; private set; }

        public bool MessageOfTheDayIsNew { get; private set; }

        public SharedTypes.DailyRewardsConfig DailyRewardsConfig { get; private set; }

        public bool TimeSynced { get; private set; }

        /// <summary>
        /// When true, ProcessSessionEndAsync still sends the report but tells the caller
        /// NoConnection whatever the server answers.
        /// </summary>
        public bool ServerEndResultRequestAlwaysFails { get; set; }

        private readonly RemoteWebService _remoteWebService;

        private readonly AuthServiceProxy _authServiceProxy;
        private readonly ProfileServiceProxy _profileServiceProxy;
        private readonly ShopServiceProxy _shopServiceProxy;
        private readonly SteamServiceProxy _steamServiceProxy;
        private readonly GMEventServiceProxy _gmEventServiceProxy;
        private readonly ChatServiceProxy _chatServiceProxy;

        /// <summary>
        /// Device elapsed-realtime in milliseconds at the last accepted time sync; _serverBaseTime
        /// holds the server UTC time estimated for that same instant. SyncedRealTime and the
        /// five-minute resync check both measure from this base.
        /// </summary>
        private long _syncTimerBase = 0;
        private long _timeLastValidated = 0;
        private DateTime _serverBaseTime;

        private Action<string, string> _contextCallback;

        /// <summary>
        /// Earliest pending commit deadline; DateTime(0) means no alarm. The Working loop turns it
        /// into a commit request once it has passed, and CommitProfile clears it.
        /// </summary>
        private DateTime _profileCommitAlarm = new DateTime(0);

        /// <summary>
        /// Subscribes to the web service events that drive the state transitions, and builds every
        /// proxy on the same RemoteWebService, so they share its session and PlayerId.
        /// </summary>
        public Client(RemoteWebService remoteWebService, PlayerProfile playerProfile,
                      IStatisticProvider statisticProvider,
                      ICoroutineController coroutineController,
                      Action<string, string> contextCallback,
                      int platformType,
                      string deviceId, string unityDeviceId, string deviceName)
        {
            Config = new ServerConfigManager();

            _remoteWebService = remoteWebService;
            _remoteWebService.OnSessionRestore += OnSessionRestore;
            _remoteWebService.OnMaintenanceMode += OnMaintenanceMode;
            _remoteWebService.OnBanned += OnBanned;
            _remoteWebService.OnSessionInvalid += OnSessionInvalid;
            _remoteWebService.OnVersionMismatch += OnVersionMismatch;
            _remoteWebService.OnLowerVersion += OnLowerVersion;

            _authServiceProxy = new AuthServiceProxy(_remoteWebService);
            _profileServiceProxy = new ProfileServiceProxy(_remoteWebService);
            _shopServiceProxy = new ShopServiceProxy(_remoteWebService);
            _steamServiceProxy = new SteamServiceProxy(_remoteWebService);
            _gmEventServiceProxy = new GMEventServiceProxy(_remoteWebService);
            _chatServiceProxy = new ChatServiceProxy(_remoteWebService);

            _contextCallback = contextCallback;
            // A null callback is replaced by a no-op, so later code can call it without checks.
            if(_contextCallback == null)
                _contextCallback = (x,y) => { };

            _serverCommitId = string.Empty;
            _platformType = platformType;
            // ComputeHash throws on a null deviceId, so construction fails without one.
            _hashedDeviceId = ComputeHash(deviceId);
            _hashedUnityDeviceId = string.IsNullOrEmpty(unityDeviceId) ? _hashedDeviceId : ComputeHash(unityDeviceId);
            _deviceName = deviceName;
            _playerProfile = playerProfile;
            _statisticProvider = statisticProvider;
            _coroutineController = coroutineController;

            Conflict = ProfileConflict.None;

            // Restores the last message of the day and its unseen flag from prefs, so they show
            // before the first fetch.
            MessageOfTheDay = MessageOfTheDay.Create(PrefsConstants.MessageOfTheDayId, PrefsConstants.MessageOfTheDay);
            MessageOfTheDayIsNew = PrefsConstants.MessageOfTheDayIsNew;

            // The status starts as Connecting so that ConnectionStatusString has localized text
            // before the first auth attempt.
            SetConnectionStatus(ClientConnectionStatus.Connecting);
        }

        /// <summary>
        /// Hashes a value with HMAC-MD5 under _key and returns it as Base64 with the last two
        /// characters cut off. The 16-byte digest always encodes to 24 characters ending in "==",
        /// so the result is a fixed 22-character string.
        /// </summary>
        private string ComputeHash(string value)
        {
            var binaryData = System.Text.Encoding.UTF8.GetBytes(value);
            var hash = new System.Security.Cryptography.HMACMD5(_key);
            var binaryResult = hash.ComputeHash(binaryData);
            string result = Convert.ToBase64String(binaryResult);
            string modded = result.Substring(0, result.Length - 2);
            return modded;
        }

        /// <summary>
        /// Set to UtcNow on each successful message fetch.
        /// </summary>
        private DateTime _lastMessageTime;
        public DateTime LastMessageTime
        {
            get { return _lastMessageTime; }
        }

        /// <summary>
        /// When not zero, FetchMessages schedules the next poll this many seconds ahead before
        /// sending, whatever the reply. At zero, the server's MessagePollInterval is applied after
        /// the reply instead.
        /// </summary>
        public int OverrideMessagePollInterval { get; set; }

        /// <summary>
        /// Static, so it counts across all Client instances. ProfileCommitAsync increments it
        /// before the request and its callback decrements it.
        /// </summary>
        public static int NumCommitsInFlight { get; private set; }

        /// <summary>
        /// With noLaterThan 0, saves the profile locally and marks a commit Pending unless one is
        /// already requested. A positive value only sets an alarm that many seconds ahead, keeping
        /// the earlier deadline. For example, with an alarm 30 s away, a request of 60 leaves it as
        /// it is, while a request of 10 replaces it. The alarm path does not save locally; that
        /// happens when the alarm fires and calls back with 0.
        /// </summary>
        public void RequestProfileCommit(int noLaterThan = 0, PlayerProfile.CommitProfileContext commitProfileContext = PlayerProfile.CommitProfileContext.None)
        {
            if (noLaterThan == 0)
            {
                _playerProfile.SaveLocal();

                if (_commitStatus == ProfileCommitStatus.None)
                {
                    Log.Info(LogChannels.Client, "Requested profile commit id=[{0}] {1}", PlayerId, commitProfileContext);
                    _commitStatus = ProfileCommitStatus.Pending;
                }
            }
            else
            {
                DateTime alarm = DateTime.UtcNow.AddSeconds(noLaterThan);
                if (_profileCommitAlarm == new DateTime(0) || alarm < _profileCommitAlarm)
                {
                    Log.Info(LogChannels.Client, "Commit alarm set for {0} (in {1} seconds)", alarm, (alarm - DateTime.UtcNow).TotalSeconds);
                    _profileCommitAlarm = alarm;
                }
            }
        }

        /// <summary>
        /// Overwrites any pending status, so an unconditional commit wins over a normal one already
        /// queued.
        /// </summary>
        public void RequestUnconditionalProfileCommit()
        {
            _playerProfile.SaveLocal();
            _commitStatus = ProfileCommitStatus.PendingUnconditional;
            Log.Info(LogChannels.Client, "Requested profile commit id=[{0}] (unconditional)", PlayerId);
        }

        /// <summary>
        /// StartupWaitForProfileInit spins until this is true. Nothing in this class sets it back
        /// to false.
        /// </summary>
        private bool _canInitializeProfile;

        public void SetCanInitalizeProfile()
        {
            _canInitializeProfile = true;
        }

        /// <summary>
        /// Only valid while a conflict exists. UseServerProfile replaces the local profile with
        /// ServerProfile and its commit id, and any other permitted resolution keeps the local
        /// data. Either way the server copy is dropped and Conflict returns to None, which releases
        /// StartupConflictResolution or the paused Working loop.
        /// </summary>
        public void ResolveConflict(ProfileConflictResolution resolution)
        {
            Log.Info(LogChannels.Client,
                     "Resolving profile conflict with action {0}", resolution);

            if (Conflict == ProfileConflict.None)
                throw new Exception("UpdatedToServerProfile when not is conflict state");

            if (resolution == ProfileConflictResolution.OverwriteServerProfileWithLocal
                && Conflict == ProfileConflict.ServerOverwritesLocalProfile)
                throw new Exception("Cannot update server profile when server requested to update client profile");

            if (resolution == ProfileConflictResolution.UseServerProfile)
                _playerProfile.ReplaceProfile(ServerProfile, _serverCommitId);

            ServerProfile = null;
            _serverCommitId = string.Empty;
            Conflict = ProfileConflict.None;
        }

        /// <summary>
        /// Only records the player id and device ordinal from the ban response; State is not
        /// changed here. A parse failure is logged and leaves both values as they were.
        /// </summary>
        private void OnBanned(byte[] response)
        {
            try
            {
                var authResponse = Spark.Deserialize<SharedTypes.AuthResponse2>(response);
                PlayerId = authResponse.PlayerId;
                DeviceOrdinal = authResponse.DeviceOrdinal;
                Log.Info(LogChannels.Client, "Player {0} banned device ordinal: {1}", authResponse.PlayerId, authResponse.DeviceOrdinal);
            }
            catch (Exception e)
            {
                Log.Error(LogChannels.Client, "Parse response exception after banned status: {0}", e.ToString());
            }
        }

        /// <summary>
        /// Logs what it can from the body, which is plain UTF-8 text after an HTTP 403 and a
        /// serialized AuthResponse2 otherwise. Any parse error, including a null body, is caught,
        /// and the state change below still happens.
        /// </summary>
        private void OnMaintenanceMode(byte[] response, bool gotHttp403)
        {
            try
            {
                Log.Warning(LogChannels.Client, "Maintenance response lenght: {0} http403={1}", response.Length, gotHttp403);

                if (response.Length > 0)
                {
                    if (gotHttp403)
                    {
                        string errorStr = Encoding.UTF8.GetString(response);
                        Log.Warning(LogChannels.Client, errorStr);
                    }
                    else
                    {
                        var parsedResponse = Spark.Deserialize<SharedTypes.AuthResponse2>(response);
                        Log.Warning(LogChannels.Client, "Ordinal={0} ETA={1}", 
                                    parsedResponse.DeviceOrdinal, parsedResponse.MaintenenceEndUtc);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(LogChannels.Client, "Exception during parse of maintenance mode response (http403={0}) : {1}",
                          gotHttp403, e.ToString());
            }

            // During Authentication the state is left alone: Authenticate sees the failed code,
            // waits and retries, so the loop keeps trying to log in until maintenance ends.
            if (State == ClientState.Authentication)
            {
                Log.Warning(LogChannels.Client, "Maintenance mode, already in {0}", State);
                return;
            }

            Log.Warning(LogChannels.Client, "Maintenance mode from client state {0}", State);

            State = ClientState.ServerMaintenance;
            // After maintenance, PrepareSessionRestart and RestartSession lead back to
            // Authentication, and this makes the following login run the whole startup again.
            _stateAfterAuthSuccess = ClientState.StartupTimeSync;

            RemoteWebService.DropAllPendingRequests();
        }

        /// <summary>
        /// VersionMismatch is a waiting state for the loop; only PendingToUpdate moves on from it.
        /// </summary>
        private void OnVersionMismatch()
        {
            Log.Warning(LogChannels.Client, "Version mismatch from client state {0}", State);

            State = ClientState.VersionMismatch;

            RemoteWebService.DropAllPendingRequests();
        }

        /// <summary>
        /// Only arms a forced unregister for the next auth; the state is not touched.
        /// </summary>
        private void OnLowerVersion()
        {
            _firstTimeAuth = true;
        }

        public void PendingToUpdate()
        {
            if (State != ClientState.VersionMismatch)
                throw new Exception("Pending to update can only be started from state " + ClientState.VersionMismatch + " and client is in state " + State);

            State = ClientState.PendingToUpdate;
        }

        /// <summary>
        /// Remembers the current state so a successful re-auth resumes there. For example, Working
        /// goes to Authentication and then, through Authenticate(Working), back to Working, without
        /// rerunning startup. When already authenticating it does nothing, so the saved target is
        /// not overwritten with Authentication.
        /// </summary>
        private void OnSessionRestore()
        {
            if (State == ClientState.Authentication)
            {
                Log.Warning(LogChannels.Client, "Restoring session, already in {0}", State);
                return;
            }

            Log.Warning(LogChannels.Client, "Restoring session from client state {0}", State);
            _stateAfterAuthSuccess = State;
            State = ClientState.Authentication;
        }

        /// <summary>
        /// Ignored while already in SessionInvalid or PrepareRestart, so repeated calls neither
        /// change ManualSessionRestart nor drop requests again. Otherwise the next login is set to
        /// rerun the full startup.
        /// </summary>
        public void InvalidateSession(bool manualRestart)
        {
            if (State == ClientState.SessionInvalid || State == ClientState.PrepareRestart)
            {
                Log.Warning(LogChannels.Client, "Invalidate session, already in state {0}", State);
                return;
            }
            Log.Warning(LogChannels.Client, "Invalidate session from client state {0}", State);
            State = ClientState.SessionInvalid;
            _stateAfterAuthSuccess = ClientState.StartupTimeSync;
            ManualSessionRestart = manualRestart;

            RemoteWebService.DropAllPendingRequests();
        }

        /// <summary>
        /// An invalid session reported by the server counts as a manual restart.
        /// </summary>
        private void OnSessionInvalid()
        {
            InvalidateSession(true);
        }

        /// <summary>
        /// Allowed only from SessionInvalid or ServerMaintenance; any other state throws.
        /// </summary>
        public void PrepareSessionRestart()
        {
            if (State != ClientState.SessionInvalid && State != ClientState.ServerMaintenance)
                throw new Exception("Prepare session restart cannot be started from state " + State);

            State = ClientState.PrepareRestart;
        }

        /// <summary>
        /// Requires PrepareRestart. It returns to Authentication with a forced unregister, and
        /// because _stateAfterAuthSuccess was reset when the session was invalidated or maintenance
        /// began, the full startup runs again.
        /// </summary>
        public void RestartSession()
        {
            if (State != ClientState.PrepareRestart)
                throw new Exception("Session can only be restrted from state " + ClientState.PrepareRestart + " and client is in state " + State);

            State = ClientState.Authentication;

            _firstTimeAuth = true;
        }

        /// <summary>
        /// Leaves _stateAfterAuthSuccess as it is, so once startup is done (it is Working by then)
        /// the re-auth goes straight back to Working.
        /// </summary>
        private void ResetClientState()
        {
            State = ClientState.Authentication;
        }

        /// <summary>
        /// Persists the seen flag, so the message stays old across launches until FetchMessages
        /// receives different text.
        /// </summary>
        public void SeenMessageOfTheDay()
        {
            MessageOfTheDayIsNew = false;
            PrefsConstants.MessageOfTheDayIsNew = false;
        }

        /// <summary>
        /// Maps an auth failure code to the status shown to the user; any code not listed becomes
        /// ProtocolError.
        /// </summary>
        private ClientConnectionStatus ResponceErrorToConnectionStatus(SharedConsts.ServerResponseCodes code)
        {
            switch (code)
            {
                case SharedConsts.ServerResponseCodes.LowerVersion:
                    return ClientConnectionStatus.LowerVersion;
                case SharedConsts.ServerResponseCodes.VersionMismatch:
                    return ClientConnectionStatus.VersionMismatch;
                case SharedConsts.ServerResponseCodes.HostUnreachable:
                    return ClientConnectionStatus.NoServerConnection;
                case SharedConsts.ServerResponseCodes.ExpiredSessionId:
                    return ClientConnectionStatus.Reconnecting;
                case SharedConsts.ServerResponseCodes.MaintanenceMode:
                    return ClientConnectionStatus.ServerMaintenance;
                case SharedConsts.ServerResponseCodes.Banned:
                    return ClientConnectionStatus.Banned;
                default:
                    return ClientConnectionStatus.ProtocolError;
            }
        }

        /// <summary>
        /// Yields once per frame until the proxy callback runs. PvP data is handed to the
        /// PvpManager and onSuccess is called only on OK; on failure nothing changes.
        /// </summary>
        private IEnumerator FetchPvpData(Action onSuccess)
        {
            var pollDone = false;

            _profileServiceProxy.FetchPvpData((result, code) =>
            {
                pollDone = true;

                if (code == SharedConsts.ServerResponseCodes.OK)
                {
                    _playerProfile.PvpManager.OnNewPvpData(result);

                    if (onSuccess != null)
                        onSuccess();
                }
            });

            while (!pollDone)
                yield return null;
        }

        /// <summary>
        /// With a conflict open, it returns without calling onSuccess, so the startup step waits
        /// and retries. With fetching disabled, it reports success without contacting the server,
        /// which lets startup reach Working.
        /// </summary>
        private IEnumerator FetchMessages(Action onSuccess)
        {
            if (Conflict != ProfileConflict.None)
                yield break;

            if (_messageFetchDisabled > 0)
            {
                if (onSuccess != null)
                    onSuccess();

                yield break;
            }

            var pollDone = false;
            FetchMessagesRequestCount++;

            // An override interval schedules the next poll before the request goes out, so even
            // errors keep to that cadence.
            if(OverrideMessagePollInterval != 0)
                _nextMessagePoll = DateTime.UtcNow.AddSeconds(OverrideMessagePollInterval);

            _profileServiceProxy.FetchMessages((result, code) =>
            {
                pollDone = true;
                Online = (code == SharedConsts.ServerResponseCodes.OK);

                // Fetching may have been disabled while the request was in flight; in that case
                // the reply only updates Online.
                if (_messageFetchDisabled == 0)
                {
                    if (code == SharedConsts.ServerResponseCodes.OK)
                    {
                        _lastMessageTime = DateTime.UtcNow;

                        _playerProfile.NewMessagesArrived(result.Messages);

                        MessageOfTheDay = result.MessageOfTheDay;

                        // Only a change in message text counts as new. The new text and id are
                        // written to prefs so the comparison holds across launches.
                        if (MessageOfTheDay.Message != PrefsConstants.MessageOfTheDay)
                        {
                            MessageOfTheDayIsNew = true;
                            PrefsConstants.MessageOfTheDayIsNew = true;
                            PrefsConstants.MessageOfTheDay = MessageOfTheDay.Message;
                            PrefsConstants.MessageOfTheDayId = MessageOfTheDay.Id;
                        }

                        if (onSuccess != null)
                            onSuccess();
                    }
                    else if (code == SharedConsts.ServerResponseCodes.HostUnreachable)
                    {
                        FetchMessagesHostUnreachableCount++;
                    }

                    // An expired session leaves _nextMessagePoll in the past, so once the session
                    // is restored the next Working pass polls at once. Otherwise, with an interval
                    // of 30, the next poll is due 30 s after this reply.
                    if (OverrideMessagePollInterval == 0
                        && code != SharedConsts.ServerResponseCodes.ExpiredSessionId)
                        _nextMessagePoll = DateTime.UtcNow.AddSeconds(_clientConfig.MessagePollInterval);
                }
            });

            while (!pollDone)
                yield return null;
        }

        /// <summary>
        /// Waits for the server data reply. On OK with data, it copies the plain fields and
        /// installs each config block that is present and passes Validate. A block that fails keeps
        /// the previous ConstantData value and is logged, except DailyRewardsConfig, which falls
        /// back to a locally generated config. onSuccess runs only on that path, so startup retries
        /// after 5 s otherwise.
        /// </summary>
        private IEnumerator GetServerData(Action onSuccess)
        {
            var done = false;

            SharedTypes.ServerData resp = null;

            bool ok = false;

            _profileServiceProxy.GetServerData((data, code) =>
            {
                ok = (code == SharedConsts.ServerResponseCodes.OK);
                resp = data;
                done = true;
            });

            while (!done)
                yield return null;

            if (ok && resp != null)
            {
                // For example, a rank of -1 is stored as 2147483646.
                PvpRank = (resp.PvpRank >= 0) ? resp.PvpRank : int.MaxValue - 1;
                LocationCode = resp.LocationCode;
                OfferSettings = resp.OfferSettings;
                TimeOfferRecords = resp.TimeOfferRecords;
                ChatConfig = resp.ChatConfig;

                Config.SetHelpConfig(resp.HelpConfig);

                string message;

                // A missing DailyRewardsConfig leaves the property as it was, which is null before
                // any successful fetch.
                if (resp.DailyRewardsConfig != null)
                {
                    if (resp.DailyRewardsConfig.Validate(out message))
                    {
                        DailyRewardsConfig = resp.DailyRewardsConfig;
                    }
                    else
                    {
                        Log.Warning(LogChannels.Client, "Server DailyRewardsConfig Validate failed: {0}. Falling back to local.", message);
                        DailyRewardsConfig = LocalDailyRewardConfig.Generate();
                    }
                }

                if (resp.BattleConfig != null)
                {
                    if (resp.BattleConfig.Validate(out message))
                        ConstantData.BattleConfig = resp.BattleConfig;
                    else
                        Log.Error(LogChannels.Client, "BattleConfig Validate failed: " + message);
                }

                if (resp.OfferConfig != null)
                {
                    if (SharedTypes.OfferConfigEx.Validate(resp.OfferConfig, out message))
                        ConstantData.OfferConfig = resp.OfferConfig;
                    else
                        Log.Error(LogChannels.Client, "OfferConfig Validate failed: " + message);
                }

                if (resp.RandomShopConfig != null)
                {
                    if (resp.RandomShopConfig.Validate(out message))
                        ConstantData.RandomShopConfig = resp.RandomShopConfig;
                    else
                        Log.Error(LogChannels.Client, "RandomShopConfig Validate failed: " + message);
                }

                if (resp.VideoRewardConfig != null)
                {
                    if (resp.VideoRewardConfig.Validate(out message))
                        ConstantData.VideoRewardConfig = resp.VideoRewardConfig;
                    else
                        Log.Error(LogChannels.Client, "VideoRewardConfig Validate failed: " + message);
                }

                if (resp.PvpConfig != null)
                {
                    if(resp.PvpConfig.Validate(out message))
                        ConstantData.PvpConfig = resp.PvpConfig;
                    else
                        Log.Error(LogChannels.Client, "PvpConfig Validate failed: " + message);
                }

                // Each external locale's texts are added to TextManager under the locale key.
                if (resp.ExternalLocales != null && resp.ExternalLocales.Length > 0)
                {
                    foreach (var locale in resp.ExternalLocales)
                        TextManager.AddExternalText(locale.Key, locale.Localizations);
                }

                if (onSuccess != null)
                    onSuccess();
            }
        }

        /// <summary>
        /// Times the GetUTCTime round trip and takes half of it as the one-way delay. With a reply
        /// of 12:00:00.000 and a 400 ms round trip, the delay is 200 ms, so the server time
        /// 12:00:00.200 is pinned to the device realtime read once the reply has been seen.
        /// </summary>
        private IEnumerator SyncTime(Action onSuccess)
        {
            DateTime serverTime;

            var done = false;
            serverTime = new DateTime();
            var ok = false;

            var sw = new Stopwatch();
            sw.Start();

            _profileServiceProxy.GetUTCTime((time, code) =>
            {
                done = true;
                ok = ( code == SharedConsts.ServerResponseCodes.OK );
                serverTime = time;
                sw.Stop();
            });

            while (!done)
                yield return null;

            if (ok)
            {
                var deviceTime = NativeSystemUtils.GetElapsedRealtime();
                // This delta only feeds the log line, which compares the old estimate with the new
                // server time.
                var realtimeDelta = deviceTime - _syncTimerBase;

                Log.Info(LogChannels.Client, "Sync time: local =  {0}, server = {1}, ping = {2}ms, device = {3}", 
                         _serverBaseTime.AddMilliseconds(realtimeDelta), serverTime, sw.ElapsedMilliseconds, DateTime.UtcNow);

                var ping = sw.ElapsedMilliseconds / 2;

                // A round trip over 120 s is rejected: TimeSynced, the base values and onSuccess
                // are all left untouched, so startup waits and retries.
                if (ping > 60000)
                    Log.Warning(LogChannels.Client, "Estimated ping is very large ({0} ms), retrying", ping);
                else
                {
                    TimeSynced = true;

                    _syncTimerBase = deviceTime;
                    _serverBaseTime = serverTime + TimeSpan.FromMilliseconds(ping);

                    // Pushes the corrected clock into the profile right away.
                    UpdateProfileTime(false);

                    if (onSuccess != null)
                        onSuccess();
                }
            }
        }

        /// <summary>
        /// Clears the alarm, has the profile serialize itself through BeginCommit, and sends the
        /// bytes. The unconditional flag is read from _commitStatus at send time. The callback
        /// receives the server response, or null when the transport failed.
        /// </summary>
        private IEnumerator CommitProfile(Action<UpdatePlayerProfileResponse> callback)
        {
            _profileCommitAlarm = new DateTime(0);

            var commitDone = false;

            Log.Info(LogChannels.Client, "Starting profile commit id=[{0}]", PlayerId);

            byte[] data;
            _playerProfile.BeginCommit(out data);

            UpdatePlayerProfileResponse response = null;

            ProfileCommitAsync(data, _commitStatus == ProfileCommitStatus.PendingUnconditional, resp =>
            {
                response = resp;
                commitDone = true;

            });

            // Reset right after the send rather than on completion, so a RequestProfileCommit made
            // during the round trip sets Pending again and causes a follow-up commit. The Working
            // loop restores the status if the commit fails.
            _commitStatus = ProfileCommitStatus.None;

            while (!commitDone)
                yield return null;

            Log.Info(LogChannels.Client, "Finishing profile commit id=[{0}] {1}", PlayerId, response);
            callback(response);
        }

        /// <summary>
        /// Builds the localization key from the lowercased enum name, so NoServerConnection looks
        /// up "conn_status_noserverconnection", formatted with args.
        /// </summary>
        private void SetConnectionStatus(ClientConnectionStatus status, params object[] args)
        {
            ConnectionStatus = status;
            ConnectionStatusString = TextManager.ParseAndFormat("conn_status_" + status.ToString().ToLower(), args);
        }

        /// <summary>
        /// On OK it sets Connected and moves to successState. On failure it shows the mapped status
        /// and waits AuthRetryWaitTime while State stays Authentication, so the loop simply calls
        /// this again.
        /// </summary>
        private IEnumerator Authenticate(ClientState successState)
        {
            var authResult = SharedConsts.ServerResponseCodes.OK;
            var authDone = false;

            SetConnectionStatus(ClientConnectionStatus.Connecting);
            AuthenticateAsync(r =>
                              {
                                  authResult = r;
                                  authDone = true;
                              });

            while (!authDone)
                yield return null;

            if (authResult == SharedConsts.ServerResponseCodes.OK)
            {
                SetConnectionStatus(ClientConnectionStatus.Connected);
                State = successState;
            }
            else
            {
                SetConnectionStatus(ResponceErrorToConnectionStatus(authResult));

                Log.Info(LogChannels.Client, "Error authorizing, waiting {0} seconds", AuthRetryWaitTime);
                yield return new WaitForSeconds(AuthRetryWaitTime);
            }
        }

        private void UpdateProfileTime(bool forceUpdate)
        {
            // Callers must wait for the first accepted SyncTime; ResetProfile reaches this too and
            // throws if time was never synced.
            if (!TimeSynced)
                throw new Exception("Cannot update profile time - time not synced");

            _playerProfile.UpdateTime(SyncedRealTime, forceUpdate);
        }

        public DateTime SyncedRealTime
        {
            // Server time plus device realtime elapsed since the sync. For example, a base of
            // 12:00:00.200 taken at realtime 50,000 ms gives 12:00:03.700 at realtime 53,500 ms.
            // Before the first sync the value is meaningless.
            get { return _serverBaseTime.AddMilliseconds(NativeSystemUtils.GetElapsedRealtime() - _syncTimerBase); }
        }

        /// <summary>
        /// Does nothing until time is synced; after that it feeds the profile the synced clock and
        /// Unity's frame delta.
        /// </summary>
        public void UpdateProfile()
        {
            if (TimeSynced)
            {
                UpdateProfileTime(false);

                _playerProfile.Update(Time.deltaTime);
            }
        }

        /// <summary>
        /// Ok closes the commit successfully with the server's last processed message ordinal.
        /// VersionConflict and UseServerProfile close it as failed and open a
        /// ServerOverwritesLocalProfile conflict carrying the deserialized server profile and its
        /// commit id. Other results are only logged.
        /// </summary>
        private bool HandleProfileUpdateResponse(UpdatePlayerProfileResponse response)
        {
            Log.Info(LogChannels.Client, "UpdatePlayerProfile response code: {0}", response.Result);

            switch (response.Result)
            {
                case UpdatePlayerProfileResponse.Code.Ok:
                _playerProfile.EndCommit(true, response.LastProcessedMessageOrdinal);
                return true;
                case UpdatePlayerProfileResponse.Code.VersionConflict:
                case UpdatePlayerProfileResponse.Code.UseServerProfile:
                _playerProfile.EndCommit(false, 0);
                ServerProfile = Spark.Deserialize<PlayerProfileData>(response.ServerProfile);
                _serverCommitId = response.ConflictInfo;
                Conflict = ProfileConflict.ServerOverwritesLocalProfile;
                return false;
                default:
                Log.Error(LogChannels.Client, "Unhandled UpdatePlayerProfileResponse result {0}", response.Result);
                return false;
            }
        }

        /// <summary>
        /// Any transport code other than OK reaches the callback as a null response, which the
        /// callers treat as a failed commit to retry.
        /// </summary>
        private void ProfileCommitAsync(byte[] bytes, bool unconditional, Action<UpdatePlayerProfileResponse> callback)
        {
            NumCommitsInFlight++;

            _profileServiceProxy.UpdatePlayerProfile(bytes, unconditional, (resp, code) =>
            {
                NumCommitsInFlight--;

                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Network, "Failed to update player profile, code {0}", code.ToString());
                    callback(null);
                }
                else
                {
                    callback(resp);
                }
            });
        }

        /// <summary>
        /// The first call after construction, RestartSession or a lower-version notice sends
        /// forceUnregister. On OK it installs the session key, the Base64 session id and the player
        /// id into the web service used by every proxy, then replaces _clientConfig, restarts
        /// statistics deferred by a profile reset and reports the player id. The callback receives
        /// the code in every case.
        /// </summary>
        private void AuthenticateAsync(Action<SharedConsts.ServerResponseCodes> callback)
        {
            var forceUnregister = false;

            if (_firstTimeAuth)
            {
                forceUnregister = true;
                _firstTimeAuth = false;
            }

            _authServiceProxy.Auth(_hashedDeviceId, _platformType, _deviceName, SystemInfo.deviceModel, SystemInfo.operatingSystem, _hashedUnityDeviceId, forceUnregister,
                                   (resp, code) =>
                                   {
                                       Log.Info(LogChannels.Network, "Auth code: {0}", code);

                                       if (code == SharedConsts.ServerResponseCodes.OK)
                                       {
                                           _remoteWebService.Integrity.SessionHash.Key = resp.SessionKey;
                                           _remoteWebService.SessionId = Convert.ToBase64String(resp.SessionId);
                                           _remoteWebService.PlayerId = resp.PlayerId;

                                           PlayerId = resp.PlayerId;
                                           DeviceOrdinal = resp.DeviceOrdinal;
                                           IpAddress = resp.IpAddress;
                                           _clientConfig = resp.ClientConfig;

                                           SendProfileResetedDefferedStatistic();
                                           _contextCallback("playerId", PlayerId.ToString());

                                           Log.Info(LogChannels.Client, "Session id received");
                                           Log.Info(LogChannels.Client, "MsgPoll = {0}, PvPPoll = {1}, MineWait = {2}, KTTest = {3}, ServerV = {4}",
                                                    _clientConfig.MessagePollInterval,
                                                    _clientConfig.PvpPollInterval,
                                                    _clientConfig.MineCaptureWaitTime,
                                                    _clientConfig.KontagentTestMode,
                                                    _clientConfig.ServerVersion);
                                       }

                                       // A response can arrive with a failure code, so the ordinal
                                       // is logged whenever one is present.
                                       if (resp != null)
                                           Log.Info(LogChannels.Client, "Device ordinal: {0}", resp.DeviceOrdinal);

                                       callback(code);
                                   });
        }

        /// <summary>
        /// Set by ProfileReseted, which stops statistics, and cleared on the next successful auth,
        /// which restarts them. The guards make both calls idempotent.
        /// </summary>
        private bool _profileReseted = false;
        private void SendProfileResetedDefferedStatistic()
        {
            if (!_profileReseted)
                return;

            _profileReseted = false;
            _statisticProvider.Start(true);
        }

        private void ProfileReseted()
        {
            if (_profileReseted)
                return;

            _profileReseted = true;
            _statisticProvider.Stop();
        }

        /// <summary>
        /// Fire-and-forget: the result code is discarded.
        /// </summary>
        public void SendLog(string log)
        {
            _profileServiceProxy.SendLog(log, codes => { });
        }

        /// <summary>
        /// Folds the server code into a SessionEndProcessingCode. Only OK passes the result on;
        /// HostUnreachable and ExpiredSessionId become NoConnection, InvalidSessionId and
        /// SessionCaptured become SessionCaptured, VersionMismatch and LowerVersion become
        /// NeedsUpdate, and anything unlisted becomes ServerError.
        /// </summary>
        public void ProcessSessionEndAsync(SessionEndReport report, Action<SessionEndProcessingCode, SessionEndServerResult> callback)
        {
            _profileServiceProxy.SessionEnd(report, (result, code) =>
            {
                if (ServerEndResultRequestAlwaysFails)
                    callback(SessionEndProcessingCode.NoConnection, null);
                else
                {
                    switch (code)
                    {
                        case SharedConsts.ServerResponseCodes.OK:
                        callback(SessionEndProcessingCode.Ok, result);
                        break;
                        case SharedConsts.ServerResponseCodes.HostUnreachable:
                        case SharedConsts.ServerResponseCodes.ExpiredSessionId:
                        callback(SessionEndProcessingCode.NoConnection, null);
                        break;
                        case SharedConsts.ServerResponseCodes.InvalidSessionId:
                        case SharedConsts.ServerResponseCodes.SessionCaptured:
                        callback(SessionEndProcessingCode.SessionCaptured, null);
                        break;
                        case SharedConsts.ServerResponseCodes.VersionMismatch:
                        case SharedConsts.ServerResponseCodes.LowerVersion:
                        callback(SessionEndProcessingCode.NeedsUpdate, null);
                        break;
                        case SharedConsts.ServerResponseCodes.MaintanenceMode:
                        callback(SessionEndProcessingCode.ServerMaintenance, null);
                        break;
                        default:
                        callback(SessionEndProcessingCode.ServerError, null);
                        break;
                    }
                }
            });
        }

        private void InitProfile(PlayerProfile profile, string name)
        {
            profile.InitWithEmptyData(name);
        }

        /// <summary>
        /// After the server confirms, it stops statistics, invalidates the local profile, keeps the
        /// old player name, forces a profile time update and rebuilds empty data. It then saves
        /// locally, refreshes the UI, stamps the login time, queues an unconditional commit,
        /// returns to Authentication and resets time offers before reporting true. On failure it
        /// still returns to Authentication and reports false.
        /// </summary>
        public void ResetProfile(Action<bool> callback = null)
        {
            _profileServiceProxy.ResetProfile(code =>
            {
                if (code == SharedConsts.ServerResponseCodes.OK)
                {
                    ProfileReseted();

                    Log.Warning(LogChannels.Client, "Profile reset done!");

                    var oldName = _playerProfile.PlayerName;
                    _playerProfile.Invalidate();

                    // Throws if time has never been synced, which aborts the rest of the reset
                    // after the profile was already invalidated.
                    UpdateProfileTime(true);

                    InitProfile(_playerProfile, oldName);

                    _playerProfile.SaveLocal();
                    _playerProfile.FullUpdateUI();
                   
                    _playerProfile.UpdateLastLoginTime();
                    _playerProfile.ProfileReseted();

                    RequestUnconditionalProfileCommit();

                    ResetClientState();

                    Core.PlayerProfile.TimeOfferManager.Reset();

                    if (callback != null)
                        callback(true);
                }
                else
                {
                    Log.Error(LogChannels.Client, "Profile reset failed!");

                    ResetClientState();

                    if (callback != null)
                        callback(false);
                }
            });
        }

        /// <summary>
        /// Changes the profile and queues an unconditional commit so the server takes it.
        /// </summary>
        public void GodMode()
        {
            _playerProfile.GodMode();
            RequestUnconditionalProfileCommit();
        }

        /// <summary>
        /// A backlog of at least 20 queued messages switches to batch mode, which handles at most
        /// 19 messages per call and reports progress.
        /// </summary>
        const int MESSAGES_COUNT_TO_START_UNSTUCK_PROCESS = 20;
        const int MAX_MESSAGES_UNSTUCK_IN_ONE_FRAME = 19;

        /// <summary>
        /// Batch mode, when active, handles this call on its own. Otherwise it drains the queue: a
        /// message the profile does not handle goes to gameProcessMessageCallback, every message is
        /// acknowledged, and if the profile handled any of them an immediate commit is requested.
        /// </summary>
        public void ProcessServerMessages(Action<MailboxMessage> gameProcessMessageCallback,
                                          Action<int, int> showProgressBar)
        {
            if (!ProcessStuckMessages(showProgressBar))
            { 
                return;
            }

            bool committable = false;

            while (true)
            {
                var msg = _playerProfile.GetFirstMessage();

                if (msg == null)
                    break;

                if (!_playerProfile.ProcessServerMessage(msg.Message))
                {
                    if (gameProcessMessageCallback != null)
                        gameProcessMessageCallback(msg.Message);
                }
                else
                    committable = true;

                _playerProfile.AcknowledgeMessage(msg);
            }

            if (committable)
                RequestProfileCommit(0);
        }

        //Return false if messages is still being processed (so we should return from ProcessServerMessages)
        private bool ProcessStuckMessages(Action<int, int> updateProgressBar)
        {
            // Once a batch has thrown, batch mode is off for the rest of this instance's life and
            // every message goes through the normal loop.
            if (_hasCrashingMessages)
            {
                return true;
            }


            // A batch starts only when none is running and at least 20 messages are queued. With
            // 45 queued, calls handle 19, 19 and 7 and return false; the next call finds 0,
            // reports (0, 45), resets and returns true.
            var incomingMessagesCount = _playerProfile.IncomingMessagesCount();
            if (_initialStuckMessagesCount < 1 && incomingMessagesCount >= MESSAGES_COUNT_TO_START_UNSTUCK_PROCESS)
            {
                _initialStuckMessagesCount = incomingMessagesCount;
                _processedStuckMessagesCount = 0;
            }

            if (incomingMessagesCount > 0 && _initialStuckMessagesCount > 0)
            {
                if (updateProgressBar != null)
                    updateProgressBar(incomingMessagesCount, _initialStuckMessagesCount);

                // Here ProcessServerMessage's result is not checked, so messages are acknowledged
                // without reaching gameProcessMessageCallback and no commit is requested.
                int messagesToProcess = Math.Min(incomingMessagesCount, MAX_MESSAGES_UNSTUCK_IN_ONE_FRAME);

                for (int i = 0; i < messagesToProcess; ++i)
                {
                    try
                    {
                        var msg = _playerProfile.GetFirstMessage();

                        if (msg != null)
                        {
                            _playerProfile.ProcessServerMessage(msg.Message);
                            _playerProfile.AcknowledgeMessage(msg);
                            _processedStuckMessagesCount++;
                        }
                    }
                    catch (Exception e)
                    {
                        // The failing message was not acknowledged, so the normal loop that runs
                        // right after this return picks it up first. The progress bar is cleared
                        // with (0, 0).
                        _hasCrashingMessages = true;
                        UnityEngine.Debug.LogErrorFormat("[ProcessStuckMessages] Failed. Exception: {0}", e.Message);
                        if (updateProgressBar != null)
                            updateProgressBar(0, 0);
                        return true;
                    }
                }
                return false;
            }
            else if (_initialStuckMessagesCount > 0)
            {
                // The backlog has been drained: a final (0, initial) lets the caller finish its
                // progress display.
                if (updateProgressBar != null)
                    updateProgressBar(0, _initialStuckMessagesCount);
            }


            // Reached whenever no batch is running, including when fewer than 20 messages are
            // queued, so those go through the normal loop at once.
            _initialStuckMessagesCount = 0;
            return true;
        }

        private bool _hasCrashingMessages = false;
        private int _initialStuckMessagesCount = 0;
        private int  _processedStuckMessagesCount = 0;

        /// <summary>
        /// The profile's own commit requests go through the same flags as everyone else's, so they
        /// are sent only by the coroutine loop.
        /// </summary>
        void IPlayerProfileAsyncRequestService.Commit()
        {
            RequestProfileCommit(0);
        }

        void IPlayerProfileAsyncRequestService.CommitNoLaterThan(int seconds)
        {
            RequestProfileCommit(seconds);
        }

        /// <summary>
        /// Resetting to the default DateTime makes the next Working pass see the poll as due.
        /// </summary>
        public void ForceMessagePoll()
        {
            //Default = Not Set = long form "01.01.0001 00:00:00"
            _nextMessagePoll = new DateTime();
        }

        public int MessagePollInterval { get { return _clientConfig.MessagePollInterval; } }

        public int ServerVersion { get { return _clientConfig.ServerVersion; } }

        
        /// <summary>
        /// Shared generator for the jitter on the first message poll after startup.
        /// </summary>
        private static System.Random _random = new System.Random();

        /// <summary>
        /// Runs forever. Each pass reads State once, runs one step for it and yields, and every
        /// state change is reported through _contextCallback. prevState starts as Working so that
        /// the first Authentication is reported too.
        /// </summary>
        public IEnumerator ProcessingCoroutine()
        {
            {
                State = ClientState.Authentication;
                var prevState = ClientState.Working;
                _stateAfterAuthSuccess = ClientState.StartupTimeSync;

                while (true)
                {
                    if (State != prevState)
                    {
                        prevState = State;
                        _contextCallback("clientState", State.ToString());
                    }

                    var state = State;

                    switch (state)
                    {
                        case ClientState.Authentication:
                        // _stateAfterAuthSuccess is read when this step starts; a change during
                        // the attempt applies to the next one.
                        yield return _coroutineController.DoStartCoroutine(Authenticate(_stateAfterAuthSuccess)); break;

                        case ClientState.StartupTimeSync:
                        // Success moves to StartupDataSync. If State is still this step, the sync
                        // failed and the loop waits 5 s; if an event moved State elsewhere, the
                        // wait is skipped.
                        yield return _coroutineController.DoStartCoroutine(SyncTime(() => State = ClientState.StartupDataSync));
                        if (State == ClientState.StartupTimeSync)
                            yield return new WaitForSeconds(5.0f); 
                        break;

                        case ClientState.StartupDataSync:
                        yield return _coroutineController.DoStartCoroutine(GetServerData(() => State = ClientState.StartupWaitForProfileInit));
                        if (State == ClientState.StartupDataSync)
                            yield return new WaitForSeconds(5.0f);
                        break;

                        case ClientState.StartupWaitForProfileInit:
                        // Blocks here, one frame at a time, until SetCanInitalizeProfile is
                        // called.
                        while (!_canInitializeProfile)
                            yield return null;

                        if (!_playerProfile.LoadLocal())
                        {
                            // No local profile could be loaded, so a new one is created under the
                            // name stored in PlayerPrefs, or "Player" if none is stored.
                            var playerName = PlayerPrefs.GetString("default_player_name", "Player");
                            InitProfile(_playerProfile, playerName);
                        }

                        State = ClientState.StartupProfileCommit;
                        break;

                        case ClientState.StartupProfileCommit:
                        UpdatePlayerProfileResponse resp = null;

                        // Sends whatever profile was loaded or created, unconditionally if
                        // PendingUnconditional was requested; CommitProfile resets the status
                        // either way.
                        yield return _coroutineController.DoStartCoroutine(CommitProfile(r=>resp=r));

                        if (resp != null)
                        {
                            HandleProfileUpdateResponse(resp);

                            if (Conflict == ProfileConflict.None)
                                State = ClientState.StartupPvpDataFetch;
                            else
                                State = ClientState.StartupConflictResolution;
                        }
                        else
                        {
                            // A null response means a transport failure: wait 5 s and run this
                            // step again.
                            yield return new WaitForSeconds(5.0f);
                        }

                        break;

                        case ClientState.StartupConflictResolution:
                        // Waits for ResolveConflict to clear the conflict.
                        while (Conflict != ProfileConflict.None)
                            yield return null;

                        State = ClientState.StartupPvpDataFetch;
                        break;

                        case ClientState.StartupPvpDataFetch:
                        // The outcome is ignored; startup moves on even if PvP data could not be
                        // fetched.
                        yield return _coroutineController.DoStartCoroutine(FetchPvpData(() => { }));
                        State = ClientState.StartupMessageFetch;
                        break;

                        case ClientState.StartupMessageFetch:
                        yield return _coroutineController.DoStartCoroutine(FetchMessages(() => 
                                                                                         {
                            // The first poll is jittered to between one and just under two
                            // intervals. With an interval of 30, Next(0, 30) adds 0 to 29, so it
                            // falls 30 to 59 s ahead. Making Working the target of auth also means
                            // a later forced re-auth skips startup.
                            _nextMessagePoll = DateTime.UtcNow.AddSeconds(_clientConfig.MessagePollInterval + _random.Next(0, _clientConfig.MessagePollInterval));
                            State = ClientState.Working;
                            _stateAfterAuthSuccess = ClientState.Working;
                        }));

                        // Still here means the fetch failed or was skipped by a conflict, so wait
                        // 5 s and try again.
                        if (State == ClientState.StartupMessageFetch)
                            yield return new WaitForSeconds(5.0f);

                        break;

                        case ClientState.Working:
                        //Online process

                        if (Conflict != ProfileConflict.None)
                        {
                            yield return null;
                            continue;
                        }

                        // Resyncs once more than 1000*60*5 = 300,000 ms of device time have passed
                        // since the last accepted sync. A failed sync leaves the base unchanged,
                        // so the next pass tries again.
                        if ((Conflict == ProfileConflict.None)
                            && (NativeSystemUtils.GetElapsedRealtime() - _syncTimerBase > 1000*60*5))
                            yield return _coroutineController.DoStartCoroutine(SyncTime(null));

                        // An event during the sync may have moved the client into another state;
                        // this pass stops and the switch handles that state next.
                        if (State != ClientState.Working)
                            break;

                        // An alarm that has passed becomes an immediate commit request, which is
                        // then sent by the code just below.
                        if (_profileCommitAlarm != new DateTime(0)
                            && _profileCommitAlarm < DateTime.UtcNow)
                        {
                            Log.Info(LogChannels.Client, "Reached commit alarm");
                            RequestProfileCommit(0);
                        }

                        if (_commitStatus != ProfileCommitStatus.None)
                        {
                            // The requested status is kept because CommitProfile resets it to
                            // None. If the commit fails and nothing new was requested meanwhile,
                            // the old status comes back. For example, a failed unconditional
                            // commit is retried unconditionally, while a Pending set during the
                            // round trip stays as it is.
                            var requestedCommitStatus = _commitStatus;
                            var commitFailed = false;
                            yield return _coroutineController.DoStartCoroutine(CommitProfile(resp2 =>
                                                                                             {
                                if (resp2 != null)
                                    HandleProfileUpdateResponse(resp2);
                                else
                                {
                                    commitFailed = true;
                                    if (_commitStatus == ProfileCommitStatus.None)
                                        _commitStatus = requestedCommitStatus;
                                }
                            }));

                            // The retry is delayed 5 s only while still Working, so a state change
                            // is handled at once.
                            if (commitFailed && State == ClientState.Working)
                                yield return new WaitForSeconds(5.0f);
                        }

                            // A commit can open a conflict, so polling stops here until it is
                            // resolved.
                            if (Conflict != ProfileConflict.None)
                            {
                            yield return null;
                            continue;
                            }

                        // True right away after ForceMessagePoll or an expired session, otherwise
                        // once the scheduled interval has passed.
                        if (DateTime.UtcNow > _nextMessagePoll)
                            yield return _coroutineController.DoStartCoroutine(FetchMessages(null));

                        // GM event and chat updates are started as separate coroutines; the loop
                        // does not wait for them.
                        RequestUpdateGMEvents();

                        RequestUpdateChat();

                        if (State != ClientState.Working)
                            break;

                        // One Working pass per frame.
                        yield return null;
                        break;

                        // Waiting states idle one frame at a time until an event or a public
                        // method such as PrepareSessionRestart or PendingToUpdate changes State.
                        case ClientState.SessionInvalid:
                        case ClientState.PrepareRestart:
                        case ClientState.VersionMismatch:
                        case ClientState.PendingToUpdate:
                        case ClientState.ServerMaintenance:
                        yield return null;
                        break;

                        default:
                        // Any other state throws, which ends the coroutine.
                        throw new Exception("Invalid ClientState");
                    }
                }
            }
        }

        /// <summary>
        /// True in the editor, when the network operator code equals one fixed value, or when the
        /// operator name exactly matches an entry of ConstantData.OBMENO_OPERATOR_NAMES; otherwise
        /// false.
        /// </summary>
        static public bool IsOBMENOOperator
        {
            get
            {
                if (Application.isEditor)
                    return true;

                if (NativeSystemUtils.GetNetworkOperatorCode() == "25001")
                    return true;

                var netOperatorName = NativeSystemUtils.GetNetworkOperatorName();
                for (int i = 0; i < ConstantData.OBMENO_OPERATOR_NAMES.Length; ++i)
                    if (netOperatorName == ConstantData.OBMENO_OPERATOR_NAMES[i])
                        return true;

                return false;
            }
        }

        /// <summary>
        /// A non-OK code is logged and passed to the callback as null, so callers only need a null
        /// check.
        /// </summary>
        public void FetchShopSettings(Action<PremiumShopSettings> callback)
        {
            _shopServiceProxy.FetchShopSettings((settings, code) =>
            {               
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to fetch shop settings, code {0}", code.ToString());
                    callback(null);
                }
                else
                {
                    callback(settings);
                }
            });
        }

        /// <summary>
        /// Same pattern as FetchShopSettings: null on any non-OK code.
        /// </summary>
        public void FetchTimeOffersSettings(Action<SharedTypes.TimeOffersUpdate> callback)
        {
            _shopServiceProxy.FetchTimeOffersSettings((update, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to fetch shop settings, code {0}", code.ToString());
                    callback(null);
                }
                else
                {
                    callback(update);
                }
            });
        }

        /// <summary>
        /// A transport failure is reported as ValidationFailed, the same value a rejected
        /// validation could carry.
        /// </summary>
        public void ValidateLimitedItem(string productId, Action<PremiumShopTransactionState> callback)
        {
            _shopServiceProxy.ValidateLimitedItem(productId, (state, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to validate limited item: productId={0}, code={1}", productId, code.ToString());
                    callback(PremiumShopTransactionState.ValidationFailed);
                }
                else
                {
                    callback(state);
                }
            });
        }

        /// <summary>
        /// Any non-OK code is reported as false.
        /// </summary>
        public void UpdateLimitedItem(string productId, Action<bool> callback)
        {
            _shopServiceProxy.UpdateLimitedItem(productId, (ok, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to update limited item: productId={0}, code={1}", productId, code.ToString());
                    callback(false);
                }
                else
                {
                    callback(ok);
                }
            });
        }

        /// <summary>
        /// Passes the raw response code to the callback, with a null purchase when no response
        /// arrived. The log prefers the server's error text and falls back to the code.
        /// </summary>
        public void ValidatePurchaseAsync(string productId, string receipt, string store, Action<SharedConsts.ServerResponseCodes, SharedTypes.PurchaseDetails> callback)
        {
            _shopServiceProxy.ValidatePurchase(productId, false, receipt, store, (response, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    string error = response == null || string.IsNullOrEmpty(response.Error) ? string.Format("Server response error code: {0}", code) : response.Error;
                    Log.Warning(LogChannels.IAP, "Purchase validation error: " + error);
                }

                callback(code, response == null ? null : response.Purchase);
            });
        }

        /// <summary>
        /// Reports -1 on failure. A successful global query also updates PvpRank, with a negative
        /// rank stored as int.MaxValue - 1, while the callback still gets the raw value.
        /// </summary>
        public void GetRank(bool global, Action<int> callback)
        {
            _profileServiceProxy.GetRank(global, (rank, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to get rank, code={0}", code.ToString());
                    callback(-1);
                }
                else
                {
                    if (global)
                        PvpRank = (rank >= 0) ? rank: int.MaxValue - 1;

                    callback(rank);
                }
            });
        }

        /// <summary>
        /// Null on any non-OK code.
        /// </summary>
        public void GetFriendsScoreData(Action<List<SharedTypes.ScoreData>> callback)
        {
            _profileServiceProxy.GetFriendsScoreData((scoreData, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to get friends score data, code={0}", code.ToString());
                    callback(null);
                }
                else
                {
                    callback(scoreData);
                }
            });
        }

        /// <summary>
        /// Null on any non-OK code; the rank range is only used in the warning.
        /// </summary>
        public void GetPlayersScoreData(int fromRank, int toRank, bool global, Action<SharedTypes.ScoresDataResponse> callback)
        {
            _profileServiceProxy.GetPlayersScoreData(fromRank, toRank, global, (response, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to get score data for players in rank [{0}:{1}], code={2}", fromRank, toRank, code.ToString());
                    callback(null);
                }
                else
                {
                    callback(response);
                }
            });
        }

        /// <summary>
        /// Sends one FetchMessages request after another, forever, and logs each round trip. The
        /// replies are discarded, and the next request goes out in the same frame the previous
        /// reply is seen.
        /// </summary>
        private IEnumerator PingCoroutine()
        {
            var sw = new Stopwatch();

            while (true)
            {
                var done = false;

                sw.Reset();
                sw.Start();

                _profileServiceProxy.FetchMessages((r,c) =>
                                                   {
                    done = true;
                    Log.Error(LogChannels.Client, "Roundtrip: {0}ms", sw.ElapsedMilliseconds);
                });

                while (!done)
                    yield return null;
            }
        }

        public void Ping()
        {
            // Writes the field directly, so the State setter's transition log is skipped.
            _state = ClientState.None;
            _coroutineController.DoStartCoroutine(PingCoroutine());
        }


        /// <summary>
        /// Failures are dropped silently. On success the token goes back to the profile together
        /// with the data.
        /// </summary>
        public void GetActualPlayerInfo(uint playerId, int token)
        {
            _profileServiceProxy.GetActualPlayerInfo(playerId, (data, code) =>
            {
                if (code == SharedConsts.ServerResponseCodes.OK)
                {
                    _playerProfile.OnPlayerInfoUpdated(data, token);
                }
            });
        }

        /// <summary>
        /// Only the response code reaches the caller.
        /// </summary>
        public void PayloadTestAsync(PayloadTestRequest req, Action<SharedConsts.ServerResponseCodes> action)
        {
            _profileServiceProxy.PayloadTest(req, (resp, code) => action(code));
        }

        /// <summary>
        /// Null on any non-OK code.
        /// </summary>
        public void GetSyncInfoAsync(Action<SyncData> action)
        {
            _profileServiceProxy.GetSyncData((resp, code) =>
                                             {
                if (code == SharedConsts.ServerResponseCodes.OK)
                    action(resp);
                else
                    action(null);
            });
        }

        /// <summary>
        /// Success needs both an OK code and a true result. It then invalidates the session as a
        /// non-manual restart, which moves the client to SessionInvalid and drops pending requests
        /// before the caller is told.
        /// </summary>
        public void SyncDeviceToOtherDeviceAsync(uint otherDeviceOrdinal, Action<bool> action)
        {
            _profileServiceProxy.SyncDeviceToOtherDevice(otherDeviceOrdinal, (result, code) =>
            {
                var ok = code == SharedConsts.ServerResponseCodes.OK && result;
                if (ok)
                    InvalidateSession(false);

                action(ok);
            });
        }

        /// <summary>
        /// Same flow as SyncDeviceToOtherDeviceAsync, with the restore request.
        /// </summary>
        public void SyncToOriginalAsync(Action<bool> action)
        {
            _profileServiceProxy.RestoreOriginalDevicePlayer((result, code) =>
            {
                var ok = code == SharedConsts.ServerResponseCodes.OK && result;
                if (ok)
                    InvalidateSession(false);

                action(ok);
            });
        }

        /// <summary>
        /// Null on any non-OK code.
        /// </summary>
        public void GetUserInfo(ulong steamId, Action<SteamUserInfoResponse> callback)
        {
            _steamServiceProxy.GetUserInfo(steamId, (result, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to get Steam user info: code={0}", code);
                    callback(null);
                }
                else
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// Null on any non-OK code, so the caller cannot tell a failed purchase from an unreachable
        /// server.
        /// </summary>
        public void PurchaseItem(ulong steamId, SteamItemInfo product, string currency, Action<SteamPurchaseResponse> callback)
        {
            _steamServiceProxy.PurchaseItem(steamId, product, currency, (result, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to purchase Steam product: code={0}", code);
                    callback(null);
                }
                else
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// Null on any non-OK code.
        /// </summary>
        public void CompletePurchase(ulong orderId, Action<SteamPurchaseResponse> callback)
        {
            _steamServiceProxy.CompletePurchase(orderId, (result, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to complete Steam purchase: code={0}", code);
                    callback(null);
                }
                else
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// Null on any non-OK code.
        /// </summary>
        public void FriendHelp(string pointName, byte[] binaryData, Action<string> callback)
        {
            _profileServiceProxy.FriendHelp(pointName, binaryData, (result, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to send friend help: code={0}", code);
                    callback(null);
                }
                else
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// Null on any non-OK code.
        /// </summary>
        public void FetchFriendHelpData(string friendHelpId, Action<FetchFriendHelpResult> callback)
        {
            _profileServiceProxy.FetchFriendHelpData(friendHelpId, (result, code) =>
            {
                if (code != SharedConsts.ServerResponseCodes.OK)
                {
                    Log.Warning(LogChannels.Client, "Failed to fetch friend help data: code={0}", code);
                    callback(null);
                }
                else
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// The Working loop calls this on every pass; each call starts a new UpdateEvents coroutine
        /// on the profile's GM event manager.
        /// </summary>
        public void RequestUpdateGMEvents()
        {
            _coroutineController.DoStartCoroutine(_playerProfile.GMEventManager.UpdateEvents());
        }

        /// <summary>
        /// Sends the known event version along with the player's current level and platform. A
        /// result that arrives with OK is unpacked before it is handed over; a failure or a missing
        /// result becomes null.
        /// </summary>
        public void UpdateGMEvents(int version, Action<SharedTypes.GetGMEventsResult> action)
        {
            int level = _playerProfile.Level;

            _gmEventServiceProxy.GetGMEvents(version, level, _platformType, (result, code) =>
            {
                bool ok = (code == SharedConsts.ServerResponseCodes.OK && result != null);

                if (ok)
                {
                    result.Unpack();
                    action(result);
                }
                else
                {
                    action(null);
                }
            });
        }

        /// <summary>
        /// Starts a chat update coroutine only when the chat manager reports that one is due.
        /// </summary>
        private void RequestUpdateChat()
        {
            var chatManager = _playerProfile.ChatManager;
            if (chatManager.UpdateRequired())
            {
                _coroutineController.DoStartCoroutine(chatManager.UpdateMessages());
            }
        }

        /// <summary>
        /// Null unless the code is OK and a result arrived.
        /// </summary>
        public void ChatSend(string channel, string name, string message, Action<ChatSendRequestResult> callback)
        {
            _chatServiceProxy.SendText(channel, name, message, (result, code) =>
            {
                bool ok = (code == SharedConsts.ServerResponseCodes.OK && result != null);
                callback(ok ? result : null);
            });
        }

        /// <summary>
        /// Announce variant of ChatSend with the same null-on-failure rule.
        /// </summary>
        public void ChatSend(string channel, string name, string operation, string strParam, int intParam, Action<ChatSendRequestResult> callback)
        {
            _chatServiceProxy.SendAnnounce(channel, name, operation, strParam, intParam, (result, code) =>
            {
                bool ok = (code == SharedConsts.ServerResponseCodes.OK && result != null);
                callback(ok ? result : null);
            });
        }

        /// <summary>
        /// Fetches channel messages after lastMessageId; null unless the code is OK and a result
        /// arrived.
        /// </summary>
        public void ChatUpdate(string channel, int lastMessageId, Action<ChatGetRequestResult> callback)
        {
            _chatServiceProxy.Get(channel, lastMessageId, (result, code) =>
            {
                bool ok = (code == SharedConsts.ServerResponseCodes.OK && result != null);
                callback(ok ? result : null);
            });
        }
    }

}
