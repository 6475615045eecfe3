/*
 * Simulates a player against the server without playing. Each Update advances per-mission-type
 * countdowns by real elapsed time and submits a fake session-end report for whichever mission is
 * due. Otherwise it unlocks zones or tops up prime or experience. Results go through a coroutine
 * that retries the server call, and Update does nothing until the coroutine reports back. A PvP
 * win queues a harder follow-up challenge on the same point, which takes over Update until it
 * fires. An invalid session, a profile conflict and incoming messages are handled before any
 * mission work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PWD {
    public class Bot {
        /// <summary>
        /// One kind of mission the bot runs on a schedule, or a queued PvP challenge. TimeToFire
        /// counts down in seconds, and WaitTime is added back each time the action fires.
        /// </summary>
        private class MissionAction {
            public MapPointType Type;
            public float TimeToFire;
            public float WaitTime;
            public float WinChance;
            public Func<string> FindMission;
            public string Tag;
            public string PointName;
            public int ChallengeNumber;
        }

        public int Index { get; private set; }

        public PlayerProfile Profile => _profile;

        /// <summary>
        /// Extra attempts allowed after a failed session-end submission, so there are up to four
        /// calls in all.
        /// </summary>
        private const int RequestRetryCount = 3;

        private bool _firstUpdate = true;

        private string _id;
        private BotConfig _config;
        private PlayerProfile _profile;
        private Client _client;
        private ICoroutineController _coroutineController;
        private IBotManager _manager;

        private System.Random _random;
        private int _retryCount;
        /// <summary>
        /// Set while a session result is being submitted; Update returns early until the callback
        /// clears it.
        /// </summary>
        private bool _waitForResult;
        private SessionProgress _currentProgress;

        private List<MissionAction> _actions;
        /// <summary>
        /// Pending PvP follow-up challenge; while it is set, Update counts down only this action.
        /// </summary>
        private MissionAction _challengeAction;

        private DateTime _lastUpdated;

        public bool CanUpdate;

        public Bot(string id, BotConfig config, Client client, PlayerProfile profile, ICoroutineController coroutineController, IBotManager manager, int index) {
            _id = id;
            _config = config;
            _client = client;
            _profile = profile;
            _coroutineController = coroutineController;
            _manager = manager;
            _random = new System.Random();
            Index = index;
            InitActions();
        }

        /// <summary>
        /// Each enabled mission kind fires on average Frequency times per MissionPeriod, e.g. 3600
        /// / 10 = 360 s between story missions. A kind with frequency zero is left out.
        /// </summary>
        private void InitActions() {
            _actions = new List<MissionAction>();
            if (_config.PVPFrequency > 0) {
                _actions.Add(new MissionAction {
                    Type = MapPointType.Mine,
                    WaitTime = _config.MissionPeriod / _config.PVPFrequency,
                    WinChance = _config.PVPWinChance,
                    FindMission = _profile.GetAvailablePVP,
                    Tag = "PVP"
                });
            }

            if (_config.StoryFrequency > 0) {
                _actions.Add(new MissionAction {
                    Type = MapPointType.Story,
                    WaitTime = _config.MissionPeriod / _config.StoryFrequency,
                    WinChance = _config.StoryWinChance,
                    FindMission = _profile.GetAvailableStory,
                    Tag = "Story"
                });
            }

            if (_config.RaidFrequency > 0) {
                _actions.Add(new MissionAction {
                    Type = MapPointType.RaidPve,
                    WaitTime = _config.MissionPeriod / _config.RaidFrequency,
                    WinChance = _config.RaidWinChance,
                    FindMission = _profile.GetAvailableRaid,
                    Tag = "Raid"
                });
            }

            if (_config.RpveFrequency > 0) {
                _actions.Add(new MissionAction {
                    Type = MapPointType.ReplayablePve,
                    WaitTime = _config.MissionPeriod / _config.RpveFrequency,
                    WinChance = _config.RpveWinChance,
                    FindMission = _profile.GetAvailableRpve,
                    Tag = "Rpve"
                });
            }

            if (_config.EpveFrequency > 0) {
                _actions.Add(new MissionAction {
                    Type = MapPointType.Endless,
                    WaitTime = _config.MissionPeriod / _config.EpveFrequency,
                    WinChance = _config.EpveWinChance,
                    FindMission = _profile.GetAvailableEpve,
                    Tag = "Epve"
                });
            }

            for (var i = 0; i < _actions.Count; i++) {
                // First firings are staggered by bot index and action order, e.g. bot 2's third
                // action fires after 2 + 0.2 + 5 = 7.2 s.
                _actions[i].TimeToFire = Index * 1.0f + i * 0.1f + 5f;
            }
        }

        public void Update() {
            // The first call only sets the clock, so later deltas are measured between real
            // updates.
            if (_firstUpdate) {
                _lastUpdated = DateTime.UtcNow;
                _firstUpdate = false;
                return;
            }

            var utcNow = DateTime.UtcNow;
            var deltaTime = (float) (utcNow - _lastUpdated).TotalSeconds;
            _lastUpdated = utcNow;
            _client.UpdateProfile();

            // An invalid session is restarted even though the client is not working; any other
            // non-working state just waits.
            if (_client.State == ClientState.SessionInvalid) {
                ProcessServerMessagesAndProblems();
                return;
            }

            if (_client.State != ClientState.Working) {
                return;
            }

            if (_waitForResult) {
                return;
            }

            // Challenge mode skips message handling and the regular countdowns until the challenge
            // fires.
            if (_challengeAction != null) {
                _challengeAction.TimeToFire -= deltaTime;
                if (_challengeAction.TimeToFire <= 0f) {
                    _manager.UpdateFireCount(_challengeAction.Tag);
                    StartMission(_challengeAction);
                }

                return;
            }

            ProcessServerMessagesAndProblems();

            foreach (var action in _actions) {
                action.TimeToFire -= deltaTime;
            }

            if (_config.TakeResourceFromMine) {
                _profile.CollectResourcesFromMines();
            }

            // Positive when the profile lacks enough prime to enter a session.
            var primeDelta = CalcPrimeDelta(_profile.Talents.SessionEntryPrimeCost);

            var pointName = string.Empty;
            // Actions are checked in list order, and the first one that is both available and due
            // runs. pointName also remembers any available mission that was not yet due, which
            // later prevents the experience top-up. Adding WaitTime instead of resetting the timer
            // keeps the average rate when an action fires late.
            foreach (var action in _actions) {
                var name = action.FindMission();
                if (!string.IsNullOrEmpty(name)) {
                    pointName = name;
                    if (action.TimeToFire <= 0f) {
                        action.PointName = pointName;
                        action.TimeToFire += action.WaitTime;
                        _manager.UpdateFireCount(action.Tag);

                        if (primeDelta > 0) {
                            AddMorePrime(primeDelta, "Cannot entry mission " + pointName);
                        }

                        StartMission(action);
                        return;
                    }
                }
            }

            // Reached only when no mission started during this update.
            if (_profile.WasLevelUp) {
                _profile.GiveLevelUpBonuses(null);
            }

            // A zone that is ready to unlock is bought, with prime added first if the profile is
            // short, and that ends the update.
            var zoneName = _profile.FindAvailableZone();
            if (!string.IsNullOrEmpty(zoneName)) {
                primeDelta = CalcPrimeDelta(_profile.GetZoneUnlockPrice(zoneName));
                if (primeDelta > 0) {
                    AddMorePrime(primeDelta, "Cannot unlock zone " + zoneName);
                }

                _profile.UnlockZone(zoneName, false, false, true);
                return;
            }

            // With no zone to unlock and no mission available, the bot receives exactly enough
            // experience to reach the next level.
            if (string.IsNullOrEmpty(pointName)) {
                AddMoreExp("Cannot find zones or missions");
            }
        }

        /// <summary>
        /// Checks run in order, and each of the first two ends the call. First an invalid session
        /// is restarted; otherwise a profile conflict is settled by taking the server copy and
        /// committing it; otherwise queued server messages are handled. Old UI messages are pruned
        /// only on that last path.
        /// </summary>
        private void ProcessServerMessagesAndProblems() {
            if (_client.State == ClientState.SessionInvalid) {
                _client.PrepareSessionRestart();
                _client.RestartSession();
                return;
            }

            if (_client.Conflict != ProfileConflict.None) {
                LogWarning("Profile conflict resolution: downloaded profile from server");
                _client.ResolveConflict(ProfileConflictResolution.UseServerProfile);
                _client.RequestProfileCommit();
                return;
            }

            _client.ProcessServerMessages(msg => {
                if (msg is ServerNotificationMessage) {
                    LogInfo("Server message: {0}", msg.ToString());
                } else if (msg is ServiceMessage) {
                    var serviceMessage = msg as ServiceMessage;
                    switch (serviceMessage.MessageType) {
                        case ServiceMessageType.GetLog:
                            _client.SendLog(Log.GetLogFilesData(serviceMessage.LogsCount));
                            break;
                        case ServiceMessageType.ForceResetProfile:
                            _client.ResetProfile(null);
                            break;
                    }
                } else if (msg is FindOpponentMessage) {
                    var findOpponentMessage = msg as FindOpponentMessage;
                    _profile.ProcessFindOpponentMessage(findOpponentMessage);
                    // When the opponent search reports no better groups, ChangeTheMine is called
                    // for that point.
                    if (findOpponentMessage.Type == FindOpponentResultType.NoGroupsBetter) {
                        _profile.ChangeTheMine(findOpponentMessage.PointName, false);
                    }
                }
            }, null);
            _profile.RemoveOldUIMessages();
        }

        /// <summary>
        /// Shortfall of prime for a cost, e.g. a cost of 50 with 30 held gives 20; zero or a
        /// negative value means the profile has enough.
        /// </summary>
        private int CalcPrimeDelta(int cost) {
            return cost - _profile.Resources.Prime;
        }

        private void AddMorePrime(int delta, string reason) {
            LogWarning("{0}: add {1} prime", reason, delta);
            _profile.Resources.UpdateResource(ResourceTypes.Prime, delta, CurrencyAction.Cheat, EssenceTypes.Air);
            _client.RequestProfileCommit();
        }

        /// <summary>
        /// Adds the experience missing to reach the next level, e.g. with 950 held and the next
        /// level at 1000, it adds 50.
        /// </summary>
        private void AddMoreExp(string reason) {
            var exp = _profile.Resources.Exp;
            var level = ConstantData.GetLevelByExp(exp);
            exp = ConstantData.GetExpByLevel(level + 1) - exp;
            LogWarning("{0}: add {1} exp", reason, exp);
            _profile.Resources.UpdateResource(ResourceTypes.Exp, exp, CurrencyAction.Cheat, EssenceTypes.Air);
            _client.RequestProfileCommit();
        }

        /// <summary>
        /// Rolls the outcome against WinChance, builds a fake session-end report and submits it. A
        /// PvP attack without a mining group is abandoned, which also ends any challenge chain.
        /// </summary>
        private void StartMission(MissionAction action) {
            var win = _random.NextDouble() < action.WinChance;
            var pointName = action.PointName;
            LogInfo("{0} found: pointName={1}, win={2}, hard={3}", action.Type, pointName, win, action.ChallengeNumber);
            var report = _profile.CreateFakeSessionEndReport(pointName, win, action.ChallengeNumber);
            if (report.Mode == SessionMode.PvpAttack && report.MiningGroup == null) {
                LogError("PvpAttack empty mining group, bid={0}, pointName={1}, hard={2}", _client.PlayerId, pointName, action.ChallengeNumber);
                _challengeAction = null;
                return;
            }

            _waitForResult = true;
            // On success the profile is updated and committed. A PvP win queues a challenge after
            // HardCooldown seconds, and a loss reports the end of the PvP fight. A failed
            // submission drops any challenge. In every case the bot resumes and the retry counter
            // resets.
            _coroutineController.DoStartCoroutine(ProcessSessionResult(report, (ok, serverResult) => {
                if (ok) {
                    _profile.UpdateStateAfterSession(report, serverResult, false, PlayerProfile.SessionRewardMode.Regular);
                    if (report.Mode == SessionMode.PvpAttack) {
                        if (win) {
                            _challengeAction = CreateChallenge(action, _config.HardCooldown);
                        } else {
                            _profile.ReportPvpEnd(pointName);
                            _challengeAction = null;
                        }
                    }

                    _client.RequestProfileCommit();
                } else {
                    LogWarning("Process session result fail: retry={0}", _retryCount);
                    _challengeAction = null;
                }

                _waitForResult = false;
                _retryCount = 0;
            }));
        }

        /// <summary>
        /// Follow-up on the same point with the next challenge number and three quarters of the win
        /// chance, e.g. 0.5, then 0.375, then 0.28125.
        /// </summary>
        private MissionAction CreateChallenge(MissionAction action, float timeToFire) {
            return new MissionAction {
                TimeToFire = timeToFire,
                PointName = action.PointName,
                Type = action.Type,
                Tag = action.Tag,
                ChallengeNumber = action.ChallengeNumber + 1,
                WinChance = action.WinChance * 0.75f
            };
        }

        /// <summary>
        /// Message fetching is turned off during submission and turned back on before the callback.
        /// Each attempt polls once per frame until the client answers. Failures retry while
        /// _retryCount is below RequestRetryCount; that field is reset only by the StartMission
        /// callback.
        /// </summary>
        private IEnumerator ProcessSessionResult(SessionEndReport report, Action<bool, SessionEndServerResult> callback) {
            _client.DisableMessageFetch();
            while (true) {
                var done = false;
                var success = false;
                SessionEndServerResult result = null;
                _client.ProcessSessionEndAsync(report, (code, r) => {
                    done = true;
                    success = code == Client.SessionEndProcessingCode.Ok;
                    result = r;
                });
                while (!done) {
                    yield return null;
                }

                if (success) {
                    _client.EnableMessageFetch();
                    callback(true, result);
                    break;
                }

                if (_retryCount < RequestRetryCount) {
                    _retryCount++;
                    continue;
                }

                _client.EnableMessageFetch();
                callback(false, null);
                break;
            }
        }

        /// <summary>
        /// The log helpers prefix each line with the bot id.
        /// </summary>
        private void LogInfo(string text, params object[] args) {
            Log.Info(LogChannels.Bot, "(" + _id + ") " + text, args);
        }

        private void LogWarning(string text, params object[] args) {
            Log.Warning(LogChannels.Bot, "(" + _id + ") " + text, args);
        }

        private void LogError(string text, params object[] args) {
            Log.Error(LogChannels.Bot, "(" + _id + ") " + text, args);
        }
    }
}
