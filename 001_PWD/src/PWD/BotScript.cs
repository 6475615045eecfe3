using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Xml.Serialization;
using System.Text;
using UnityEngine;

namespace PWD
{
    public class BotScript : MonoBehaviour, ICoroutineController, IBotManager
    {
        private BotStatistic _statistic;

        [SerializeField]
        private List<BotConfig> _botConfigs = new List<BotConfig>();

        private Dictionary<string, Bot> _bots = new Dictionary<string, Bot>();

        private ServerSwitch.ServerType[] _ignoredServerTypes = new[]
        {
            ServerSwitch.ServerType.LoadTest
        };

        private const int NumUpdateBins = 5;

        private int _currentBin = 0;

        private const int DefaultStartIndex = 0;
        private const string StartIndexCommandLineArg = "-startIndex";

        #region ICoroutineController

        public Coroutine DoStartCoroutine(IEnumerator coroutine)
        {
            return StartCoroutine(coroutine);
        }

        public void DoStopCoroutine(IEnumerator coroutine)
        {
            StopCoroutine(coroutine);
        }

        #endregion

        #region Configuration

        private void LoadConfigs()
        {
            string configPath = Path.Combine(new DirectoryInfo(Application.dataPath).Parent.FullName, "botconfig.xml");
            if (File.Exists(configPath))
            {
                Log.Info(LogChannels.Network, "Found bot config {0}, try loading", configPath);
                StreamReader reader = new StreamReader(configPath, Encoding.UTF8);
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<BotConfig>));
                    _botConfigs = (List<BotConfig>)serializer.Deserialize(reader);
                }
                catch (Exception e)
                {
                    Log.Warning(LogChannels.Network, "Failed to load bot configs: " + e.ToString());
                }
                finally
                {
                    reader.Close();
                }
            }
            else
            {
                Log.Warning(LogChannels.Network, "Failed to find bot config {0}, use default", configPath);
            }
        }

        private void SaveConfigs()
        {
            string configPath = Path.Combine(new DirectoryInfo(Application.dataPath).Parent.FullName, "botconfig.xml");
            StreamWriter writer = new StreamWriter(configPath, false, Encoding.UTF8);
            XmlSerializer serializer = new XmlSerializer(typeof(List<BotConfig>));
            serializer.Serialize(writer, _botConfigs);
            writer.Close();
        }

        #endregion

        private void LoadMapPrefab()
        {
            UIAtlasedSprite.PrecacheOnAwake = false;
            GameObject map = GameObject.Instantiate(Resources.Load<GameObject>("UI/WorldMap/Map"));
	        if(map != null)
            {
                var uiBasicSprites = map.GetComponentsInChildren(typeof(UIBasicSprite), true);
                foreach (var sprite in uiBasicSprites)
                {
                    GameObject.DestroyImmediate(sprite);
                }

                var uiBasicColider = map.GetComponentsInChildren(typeof(Transform), true);
                foreach (var trans in uiBasicColider)
                {
                    if ((trans as Transform).name == "PriceIconPivot")
                    {
                        GameObject.DestroyImmediate((trans as Transform).gameObject);
                    }
                }
	        }
        }

        private void Awake()
        {
            DontDestroyOnLoad(this);

            Log.Initialize(5, 3);
            Log.ResetLogChannels();

            RandomNames.Load();
            ConstantData.Initialize();
            _statistic = new BotStatistic();
        }

        private IEnumerator Start()
        {
            LoadConfigs();
            LoadMapPrefab();

            yield return new WaitForEndOfFrame();

            if (Log.IsSetLogChannel(LogChannels.All))
            {
                Log.SwitchLogChannel(Log.AllWithoutMask); // To not spam output
            }
            FirebaseController.Instance.Init(this);
            FirebaseController statisticProvider = FirebaseController.Instance;
            WorldMapInfo worldMapInfo = Core.ValidateWorldMapAndGenerateInfo();
            string startPrefix = GetCommandLineStartIndex().ToString("D4");

            foreach (var type in _ignoredServerTypes)
            {
                if (ServerSwitch.IsSavedServerType(type))
                {
                    Log.Error(LogChannels.Network, "{0} server type is in ignored list!", type);
                    yield break;
                }
            }

            int configIdx = 0;
            int idx = 0; // Idx across all configurations
            foreach (var config in _botConfigs)
            {
                for (int i = 0; i < config.BotsCount; ++i)
                {
                    string botId = "bot_" + configIdx + "_" + i;
                    string runLocalId = startPrefix + botId;
                    var profile = new PlayerProfile(statisticProvider, PlayerProfile.LocalSaveMode.NoLocalSaves, runLocalId);
                    int debugClientId = 0;
                    RemoteWebService webService = new RemoteWebService(debugClientId, OnRequestFail);
                    webService.Config.BaseUrl = ServerSwitch.GetServerUrl();
                    StartCoroutine(webService.ServiceWebRequests());
                    var client = new Client(webService, profile, statisticProvider, this, UpdateCustomContext, debugClientId
                    , startPrefix + botId, string.Empty, SystemInfo.deviceName + botId);
                    client.OverrideMessagePollInterval = 2; // As we are going to have a lot of bots, message poll interval should be smaller for now. Performace fix.
                    profile.SetAsyncRequestService(client);
                    StartCoroutine(client.ProcessingCoroutine());
                    profile.SetWorldMapInfo(worldMapInfo);
                    client.SetCanInitalizeProfile();

                    StartCoroutine(StartupConnection(client, botId));
                    _bots.Add(botId, new Bot(botId, config, client, profile, this, this, idx));
                    ++idx;
                }

                configIdx++;
            }
        }

        private void OnRequestFail(uint clientId, string requestUrl, SharedConsts.ServerResponseCodes responseCode)
        {
            string error = string.Format("Request fail: url={0}, status={1}, clientID={2}", requestUrl, responseCode, clientId);
            _statistic.PushError(error);
        }

        private void UpdateCustomContext(string id, string value)
        {
            Log.Info(LogChannels.Network, "Custom context: " + id + " " + value);
        }

        private IEnumerator StartupConnection(Client client, string botId)
        {
            ClientConnectionStatus clientStatus = ClientConnectionStatus.Connecting;

            while (client.State != ClientState.Working && client.Conflict == ProfileConflictResolutionState.None)
            {
                ClientConnectionStatus newClientStatus = client.ConnectionStatus;
                if (clientStatus != newClientStatus)
                {
                    if (newClientStatus == ClientConnectionStatus.VersionMismatch)
                    {
                        Log.Warning(LogChannels.Network, TextManager.ParseAndFormat("conn_status_versionmismatch"));
                        while (true)
                        {
                            yield return null;
                        }
                    }

                    clientStatus = newClientStatus;
                }

                yield return null;
            }

            if (client.Conflict != ProfileConflictResolutionState.None)
            {
                Log.Warning(LogChannels.Network, "Profile conflict resolution: client={0}", client.PlayerId);
                client.ResolveConflict(ProfileConflictResolution.UseServerProfile);
                client.RequestProfileCommit(CommitPriority.Immediate);
                while (client.Conflict != ProfileConflictResolutionState.None)
                {
                    yield return null;
                }
            }

            _bots[botId].CanUpdate = true;
        }

        private void OnApplicationQuit()
        {
            Log.Quit();
            _statistic.Dispose();//Dispose and close file!
            SaveConfigs();
        }

        private Dictionary<string, int> FireCounts = new Dictionary<string, int>();
        public void UpdateFireCount(string tag)
        {
            int value;
            if (!FireCounts.TryGetValue(tag, out value))
            {
                value = 0;
            }
            ++value;
            FireCounts[tag] = value;
        }

        private DateTime _lastStatsPrint;

        private void PrintStats()
        {
            if ((DateTime.Now - _lastStatsPrint).TotalSeconds < 60)
                return;

            double deltaTime = (DateTime.Now - _lastStatsPrint).TotalSeconds;
            StringBuilder builder = new StringBuilder();
            foreach (var pair in FireCounts)
            {
                double perHour = pair.Value * 3600.0 / deltaTime;
                builder.AppendFormat("{0} : {1} per hour ({2} total)", pair.Key, perHour, pair.Value);
                builder.AppendLine();
            }
            _lastStatsPrint = DateTime.Now;
            Log.Error(LogChannels.Network, builder.ToString());
            FireCounts.Clear();
            
            // Print profiles
            SortedDictionary<int, int> levels = new SortedDictionary<int, int>();
            foreach (var bot in _bots.Values)
            {
                if (!bot.Profile.IsValid)
                    continue;
                
                int level = bot.Profile.Level;
                int currentPlayerCountForLevel = 0;
                if (!levels.TryGetValue(level, out currentPlayerCountForLevel))
                {
                    currentPlayerCountForLevel = 0;
                }
                currentPlayerCountForLevel++;
                levels[level] = currentPlayerCountForLevel;
            }
            
            builder = new StringBuilder();
            builder.Append("Levels: ");
            foreach (var pair in levels)
            {
                builder.AppendFormat(" {0}:{1}", pair.Key, pair.Value);
            }
            
            Log.Error(LogChannels.Network, builder.ToString());
            Log.Error(LogChannels.Network, "Commits in flight: {0}", Client.NumCommitsInFlight);
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            Log.Update(deltaTime);
            _statistic.Update(deltaTime);

            PrintStats();

            foreach (var bot in _bots.Values)
            {
                // Spreads load across multiple frames. In theory this should smooth performace out a bit.
                if (bot.CanUpdate && bot.Index % NumUpdateBins == _currentBin)
                    bot.Update();
            }

            _currentBin++;
            if (_currentBin >= NumUpdateBins)
                _currentBin = 0;
            Thread.Sleep(20);
        }

        private int GetCommandLineStartIndex()
        {
            string commandLineResult = string.Empty;
            int staringValue;
            if (TryGetEnviromentVariableValue(StartIndexCommandLineArg, out commandLineResult) &&
                int.TryParse(commandLineResult, out staringValue))
            {
                return staringValue;
            }

            return DefaultStartIndex;
        }

        private bool TryGetEnviromentVariableValue(string variable, out string value)
        {
            value = string.Empty;
            var arguments = Environment.GetCommandLineArgs();
            for (var i = 0; i < arguments.Length; i++)
            {
                if (arguments[i] == variable && arguments.Length > i + 1)
                {
                    value = arguments[i + 1];
                    return true;
                }
            }

            return false;
        }
    }
}
