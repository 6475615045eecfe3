// Stands in for the game's server: answers the client's service calls on 127.0.0.1 with the project's own types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using PWD;
using SharedTypes;
using ServerResponseCodes = SharedConsts.ServerResponseCodes;

namespace GameServer
{
    public class GameServer
    {
        private class Session
        {
            public uint PlayerId;
            public byte[] Key;
            public Device Device;
        }

        private class Device
        {
            public uint Ordinal;
            public uint PlayerId;
            public uint OriginalPlayerId;
            public string Name;
            public string Model;
        }

        private class Purchase
        {
            public uint PlayerId;
            public string ProductId;
            public DateTime Time;
        }

        // The shop catalogue shipped beside the server (Catalogue.json).
        public class Catalogue
        {
            public List<PremiumShopItem> Items;
            public TimeOfferSettings TimeOfferSettings;
            public List<TimeOfferRecord> TimeOfferRecords;
        }

        private class SecureIntConverter : JsonConverter<SecureInt>
        {
            public override SecureInt ReadJson(JsonReader reader, Type objectType, SecureInt existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                return Convert.ToInt32(reader.Value);
            }

            public override void WriteJson(JsonWriter writer, SecureInt value, JsonSerializer serializer)
            {
                writer.WriteValue((int)value);
            }
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private readonly Dictionary<string, Device> _devices = new Dictionary<string, Device>();
        private readonly Dictionary<uint, byte[]> _profiles = new Dictionary<uint, byte[]>();
        private readonly Dictionary<string, Func<Session, List<byte[]>, byte[]>> _calls;
        private readonly Dictionary<string, byte[]> _friendHelps = new Dictionary<string, byte[]>();
        private readonly List<Purchase> _purchases = new List<Purchase>();
        private readonly Dictionary<uint, List<MailboxMessageContainer>> _mailboxes = new Dictionary<uint, List<MailboxMessageContainer>>();
        private readonly Dictionary<string, MiningLeagueGroup> _leagueGroups = new Dictionary<string, MiningLeagueGroup>();
        private int _lastMessageOrdinal = 1000;
        private readonly Catalogue _catalogue;
        private readonly Random _random = new Random();
        private uint _nextPlayerId = 1;
        private ContextOfferRecord[] _offerSettings;
        private List<PremiumShopItem> _items;

        public int Port { get; private set; }

        // What the server holds for the player, handed in by a test.
        public readonly List<ChatMessage> Chat = new List<ChatMessage>();
        public GetGMEventsResult GMEvents = new GetGMEventsResult();
        public FetchPvpDataResult PvpData = new FetchPvpDataResult();
        public ScoresDataResponse Scores = new ScoresDataResponse();
        public List<ScoreData> FriendsScores = new List<ScoreData>();
        public SessionEndServerResult SessionEndResult = new SessionEndServerResult();

        public GameServer(int port)
        {
            Port = port;
            _catalogue = JsonConvert.DeserializeObject<Catalogue>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Catalogue.json")), new SecureIntConverter());
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _calls = new Dictionary<string, Func<Session, List<byte[]>, byte[]>>
            {
                { "ProfileService/GetUTCTime", (s, a) => Spark.Serialize(DateTime.UtcNow, true) },
                { "ProfileService/GetServerData", (s, a) => Spark.Serialize(new ServerData { PvpRank = Rank(s.PlayerId), OfferConfig = new OfferConfig { TimeOfferSettings = CurrentTimeOfferSettings() }, OfferSettings = OfferSettings(), TimeOfferRecords = _catalogue.TimeOfferRecords, RandomShopConfig = new RandomShopConfig(), ChatConfig = new ChatConfig { Active = true }, DailyRewardsConfig = new DailyRewardsConfig(), VideoRewardConfig = new VideoRewardConfig(), PvpConfig = DefaultPvpConfig() }, true) },
                { "ProfileService/UpdatePlayerProfile", UpdatePlayerProfile },
                { "ProfileService/FetchPvpData", (s, a) => Spark.Serialize(new FetchPvpDataResult { PlayerPvpProgress = PvpData.PlayerPvpProgress, MiningGroups = _leagueGroups.Values.Where(g => g.GroupLeaderboard.Any(e => e.ClientId == s.PlayerId)).ToDictionary(g => g.PointName) }, true) },
                { "ProfileService/FetchMessages", (s, a) => Spark.Serialize(new FetchMessagesResult { Messages = Mailbox(s.PlayerId), MessageOfTheDay = MessageOfTheDay.Create(0, string.Empty) }, true) },
                { "ProfileService/SessionEnd", SessionEnd },
                { "ProfileService/GetRank", (s, a) => Spark.Serialize(Rank(s.PlayerId), true) },
                { "ProfileService/GetFriendsScoreData", (s, a) => Spark.Serialize(FriendsScores, true) },
                { "ProfileService/GetPlayersScoreData", (s, a) => Spark.Serialize(Scores, true) },
                { "ProfileService/GetSyncData", GetSyncData },
                { "ProfileService/FriendHelp", FriendHelp },
                { "ProfileService/FetchFriendHelpData", FetchFriendHelpData },
                { "ProfileService/ResetProfile", (s, a) => { _profiles.Remove(s.PlayerId); return new byte[0]; } },
                { "ProfileService/SendLog", (s, a) => new byte[0] },
                { "ProfileService/SyncDeviceToOtherDevice", SyncDeviceToOtherDevice },
                { "ProfileService/RestoreOriginalDevicePlayer", (s, a) => { s.Device.PlayerId = s.Device.OriginalPlayerId; return Spark.Serialize(true, true); } },
                { "ShopService/FetchShopSettings", FetchShopSettings },
                { "ShopService/ValidateLimitedItem", ValidateLimitedItem },
                { "ShopService/UpdateLimitedItem", UpdateLimitedItem },
                { "ShopService/ValidatePurchase", ValidatePurchase },
                { "ShopService/FetchTimeOffersSettings", (s, a) => Spark.Serialize(new TimeOffersUpdate { Settings = CurrentTimeOfferSettings(), TimeOfferRecords = _catalogue.TimeOfferRecords }, true) },
                { "ChatService/Get", ChatGet },
                { "ChatService/SendText", ChatSendText },
                { "ChatService/SendAnnounce", ChatSendAnnounce },
                { "GMEventService/GetGMEvents", (s, a) => Spark.Serialize(GMEvents, true) },
                { "CrashReportsService/ProcessCrashData", (s, a) => new byte[0] },
            };
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            Console.WriteLine("game server stand-in listening on 127.0.0.1:{0}", Port);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                lock (_calls)
                {
                    Answer(context);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            byte[] bytes = body.ToArray();
            string call = context.Request.Url.AbsolutePath.Trim('/');
            int paramLength = int.Parse(context.Request.Headers["x-DL"] ?? "0");

            var reader = new BinaryReader(new MemoryStream(bytes));
            var args = new List<byte[]>();
            while (reader.BaseStream.Position < paramLength)
            {
                args.Add(reader.ReadBytes(reader.ReadInt32()));
            }
            string sessionId = reader.ReadString();

            var response = context.Response;
            byte[] reply = new byte[0];
            ServerResponseCodes code = ServerResponseCodes.OK;
            Session session = null;
            if (call == "AuthService/Auth")
            {
                reply = Auth(args);
            }
            else if (!_sessions.TryGetValue(sessionId, out session))
            {
                code = ServerResponseCodes.InvalidSessionId;
                response.Headers["x-DO"] = "0";
            }
            else if (!Integrity(session, bytes, context.Request.Headers["x-DI"]))
            {
                code = ServerResponseCodes.DataCorruption;
            }
            else
            {
                Func<Session, List<byte[]>, byte[]> handler;
                if (_calls.TryGetValue(call, out handler))
                {
                    reply = handler(session, args);
                    if (reply == null) // the call is refused
                    {
                        code = ServerResponseCodes.ValidationFailed;
                        reply = new byte[0];
                    }
                }
                else
                {
                    code = ServerResponseCodes.NoData;
                }
            }

            Console.WriteLine("{0} -> {1}", call, code);
            response.Headers["x-SRC"] = ((int)code).ToString();
            if (session != null)
            {
                response.Headers["x-DI"] = Convert.ToBase64String(Hash(session.Key, reply, reply.Length));
            }
            response.ContentLength64 = reply.Length;
            response.OutputStream.Write(reply, 0, reply.Length);
            response.Close();
        }

        private byte[] Auth(List<byte[]> args)
        {
            string deviceId = Spark.Deserialize<string>(args[0]);
            Device device;
            if (!_devices.TryGetValue(deviceId, out device))
            {
                device = new Device { Ordinal = (uint)_devices.Count + 1, PlayerId = _nextPlayerId, OriginalPlayerId = _nextPlayerId++, Name = Spark.Deserialize<string>(args[2]), Model = Spark.Deserialize<string>(args[3]) };
                _devices[deviceId] = device;
            }
            uint playerId = device.PlayerId;
            var session = new Session { PlayerId = playerId, Key = NewBytes(16), Device = device };
            byte[] sessionId = NewBytes(16);
            _sessions[Convert.ToBase64String(sessionId)] = session;

            var auth = new AuthResponse2
            {
                PlayerId = playerId,
                SessionId = sessionId,
                SessionKey = session.Key,
                DeviceOrdinal = device.Ordinal,
                IpAddress = "127.0.0.1",
                ClientConfig = new ClientConfig { MessagePollInterval = 60, PvpPollInterval = 60, LogTimeToLive = 7, MineCaptureWaitTime = 60 }
            };
            return Spark.Serialize(auth, true);
        }

        // A commit is kept when it follows the profile held (its base is the commit held) or repeats it, or when it is
        // unconditional; otherwise the answer is a version conflict with the profile held.
        private byte[] UpdatePlayerProfile(Session session, List<byte[]> args)
        {
            byte[] profile = Spark.Deserialize<byte[]>(args[0]);
            VersionedPlayerProfileData held = HeldProfile(session.PlayerId);
            if (held != null && !Spark.Deserialize<bool>(args[1]))
            {
                PlayerProfileVersion version = Spark.Deserialize<VersionedPlayerProfileData>(profile).Version;
                if (version.BaseCommitId != held.Version.CommitId && version.CommitId != held.Version.CommitId)
                {
                    return Spark.Serialize(new UpdatePlayerProfileResponse { Result = UpdatePlayerProfileResponse.Code.VersionConflict, ServerProfile = Spark.SerializeNoCompression(held.Data), ConflictInfo = held.Version.CommitId }, true);
                }
            }
            _profiles[session.PlayerId] = profile;
            PlayerProfileData data = HeldProfile(session.PlayerId).Data;
            int processed = held == null ? 0 : (int)held.Data.LastOutgoingMessageOrdinal;
            foreach (MailboxMessageContainer message in data.OutgoingMessageQueue.Messages.Where(m => m.OrdinalNumber >= processed))
            {
                message.Prepare();
                ProcessNotification(session, message.Message as ClientNotificationMessage, data.Name);
            }
            return Spark.Serialize(new UpdatePlayerProfileResponse { Result = UpdatePlayerProfileResponse.Code.Ok, LastProcessedMessageOrdinal = (int)data.LastOutgoingMessageOrdinal - 1 }, true);
        }

        // The client's messages that the commit held did not carry: a league mine asks for a group, which the
        // player joins, and a league battle's end is reported; the answer to both is the group in the mailbox.
        private void ProcessNotification(Session session, ClientNotificationMessage notification, string name)
        {
            MiningLeagueGroup group = null;
            if (notification != null && notification.Notification == ClientNotification.RequestLeagueGroup)
            {
                group = LeagueGroup(session.PlayerId, notification.StringValue, name);
            }
            else if (notification != null && notification.Notification == ClientNotification.ReportLeagueBattleEnd)
            {
                _leagueGroups.TryGetValue(notification.StringList[0], out group);
            }
            if (group != null)
            {
                Mail(session.PlayerId, new LeagueUpdateMessage { MessageType = LeagueMessageType.UpdateLeagueMineGroup, UpdatedLeagueMineGroup = Spark.CloneObject(group) });
            }
        }

        // The point's group: its league the first of the point's leagues, its run as long as the leagues' settings
        // say, its map seed drawn once; a player joins it at mine level 1.
        private MiningLeagueGroup LeagueGroup(uint playerId, string pointName, string name)
        {
            MiningLeagueGroup group;
            if (!_leagueGroups.TryGetValue(pointName, out group))
            {
                PvpConfig config = DefaultPvpConfig();
                group = new MiningLeagueGroup { Id = "league" + (_leagueGroups.Count + 1), PointName = pointName, MapSeed = _random.Next(), League = config.GetDefaultLeagueForPoint(pointName), RunEndTime = DateTime.UtcNow.AddMinutes(config.RunTime) };
                _leagueGroups[pointName] = group;
            }
            if (!group.GroupLeaderboard.Any(e => e.ClientId == playerId))
            {
                group.GroupLeaderboard.Add(new MiningLeaderboardEntry { ClientId = playerId, Name = name, MineLevel = 1, RecordTime = DateTime.UtcNow });
            }
            return group;
        }

        // A league battle won takes the player's mine a level up in the group's leaderboard.
        private byte[] SessionEnd(Session session, List<byte[]> args)
        {
            SessionEndReport report = Spark.Deserialize<SessionEndReport>(args[0]);
            MiningLeagueGroup group;
            MiningLeaderboardEntry entry = report.Mode == SessionMode.PvpLeague && report.Result == SessionResult.Win && _leagueGroups.TryGetValue(report.PointName, out group)
                ? group.GroupLeaderboard.FirstOrDefault(e => e.ClientId == session.PlayerId) : null;
            if (entry != null)
            {
                entry.MineLevel++;
                entry.RecordTime = DateTime.UtcNow;
                _leagueGroups[report.PointName].GroupLeaderboard.Sort(MiningLeaderboardEntry.Sort);
            }
            return Spark.Serialize(SessionEndResult, true);
        }

        // A message to the player's mailbox, numbered after the last message the server sent.
        public void Mail(uint playerId, MailboxMessage message)
        {
            lock (_calls)
            {
                Mailbox(playerId).Add(MailboxMessageContainer.WrapMessage(message, ++_lastMessageOrdinal));
            }
        }

        private List<MailboxMessageContainer> Mailbox(uint playerId)
        {
            List<MailboxMessageContainer> mailbox;
            if (!_mailboxes.TryGetValue(playerId, out mailbox))
            {
                _mailboxes[playerId] = mailbox = new List<MailboxMessageContainer>();
            }
            return mailbox;
        }

        private VersionedPlayerProfileData HeldProfile(uint playerId)
        {
            byte[] profile;
            return _profiles.TryGetValue(playerId, out profile) ? Spark.Deserialize<VersionedPlayerProfileData>(profile) : null;
        }

        // The player's place among the players whose profiles the server holds, by their PvP ratings, 0 for the
        // highest; a player who has played no PvP session has no rating and is not ranked (-1).
        private int Rank(uint playerId)
        {
            VersionedPlayerProfileData held = HeldProfile(playerId);
            if (held == null || held.Data.PvpSessionsPlayed == 0)
            {
                return -1;
            }
            return _profiles.Keys.Select(HeldProfile).Count(p => p.Data.PvpSessionsPlayed > 0 && p.Data.CachedPvpRating > held.Data.CachedPvpRating);
        }

        // The devices on the session's player, and every other player the server holds a profile of with its devices.
        private byte[] GetSyncData(Session session, List<byte[]> args)
        {
            var sync = new SyncData { CurrentProfileDevices = Devices(session.PlayerId) };
            foreach (uint playerId in _profiles.Keys.Where(id => id != session.PlayerId))
            {
                PlayerProfileData data = HeldProfile(playerId).Data;
                SecureInt premium;
                data.ResourceData.SimpleResources.TryGetValue(ResourceTypes.Premium, out premium);
                var profile = new ProfileSyncData { Id = playerId, Level = data.Level, Premium = premium, PvpRating = data.CachedPvpRating, Name = data.Name, Resources = data.ResourceData, Devices = Devices(playerId) };
                if (playerId == session.Device.OriginalPlayerId)
                {
                    sync.OriginalProfile = profile;
                }
                else
                {
                    sync.OtherProfiles.Add(profile);
                }
            }
            return Spark.Serialize(sync, true);
        }

        private List<DeviceSyncData> Devices(uint playerId)
        {
            return _devices.Values.Where(d => d.PlayerId == playerId).Select(d => new DeviceSyncData { DeviceOrdinal = d.Ordinal, DeviceName = d.Name, DeviceModel = d.Model }).ToList();
        }

        // The device moves to the player of the device with the given ordinal; its next login gets that player.
        private byte[] SyncDeviceToOtherDevice(Session session, List<byte[]> args)
        {
            uint ordinal = Spark.Deserialize<uint>(args[0]);
            foreach (Device other in _devices.Values)
            {
                if (other.Ordinal == ordinal)
                {
                    session.Device.PlayerId = other.PlayerId;
                    return Spark.Serialize(true, true);
                }
            }
            return Spark.Serialize(false, true);
        }

        private byte[] FetchShopSettings(Session session, List<byte[]> args)
        {
            var purchaseData = new List<PremiumShopPurchaseData>();
            foreach (PremiumShopItem item in Items())
            {
                int total = _purchases.Count(p => p.ProductId == item.ProductId);
                if (total > 0)
                {
                    purchaseData.Add(new PremiumShopPurchaseData { ProductId = item.ProductId, TotalPurchased = total, PurchasedByPlayer = _purchases.Any(p => p.PlayerId == session.PlayerId && p.ProductId == item.ProductId) });
                }
            }
            return Spark.Serialize(new PremiumShopSettings { Items = Items(), PurchaseData = purchaseData, ServerConfig = new PremiumShopConfig() }, true);
        }

        // A purchase billing has paid is valid when it is of a product the shop sells for real money; any other is refused.
        private byte[] ValidatePurchase(Session session, List<byte[]> args)
        {
            string productId = Spark.Deserialize<string>(args[0]);
            return Items().Any(i => i.ProductId == productId && i.ForReal) ? Spark.Serialize(new ValidatePurchaseResponse(), true) : null;
        }

        // A time offer's record limits the player's buys of its product in the record's day or week.
        private byte[] ValidateLimitedItem(Session session, List<byte[]> args)
        {
            string productId = Spark.Deserialize<string>(args[0]);
            PremiumShopItem item = Items().FirstOrDefault(i => i.ProductId == productId);
            TimeOfferRecord record = _catalogue.TimeOfferRecords.FirstOrDefault(r => r.ProductId == productId);
            PremiumShopTransactionState state = PremiumShopTransactionState.Successful;
            if (item == null)
            {
                state = PremiumShopTransactionState.Failed;
            }
            else if (item.Limits != null && (item.Limits.CountLimitEnabled && _purchases.Count(p => p.ProductId == productId) >= item.Limits.CountLimit
                || item.Limits.TimeLimitEnabled && (DateTime.UtcNow < item.Limits.StartTime || DateTime.UtcNow > item.Limits.EndTime))
                || record != null && _purchases.Count(p => p.PlayerId == session.PlayerId && p.ProductId == productId && p.Time >= OfferPeriodStart(record.Category)) >= record.BuyCountLimit)
            {
                state = PremiumShopTransactionState.LimitReached;
            }
            return Spark.Serialize(state, true);
        }

        private DateTime OfferPeriodStart(TimeOfferCategory category)
        {
            TimeOfferSettings settings = CurrentTimeOfferSettings();
            switch (category)
            {
                case TimeOfferCategory.Daily:
                    return settings.DailyOffersEndTime.AddDays(-1);
                case TimeOfferCategory.Weekly:
                    return settings.WeeklyOffersEndTime.AddDays(-7);
                default:
                    return DateTime.MinValue;
            }
        }

        private byte[] UpdateLimitedItem(Session session, List<byte[]> args)
        {
            string productId = Spark.Deserialize<string>(args[0]);
            bool known = Items().Any(i => i.ProductId == productId);
            if (known)
            {
                _purchases.Add(new Purchase { PlayerId = session.PlayerId, ProductId = productId, Time = DateTime.UtcNow });
            }
            return Spark.Serialize(known, true);
        }

        // The leagues' settings, from the game's own defaults.
        private static PvpConfig DefaultPvpConfig()
        {
            var config = new PvpConfig();
            config.PopulateWithDefaultData();
            return config;
        }

        // The context offers' settings, one record for each offer of the game's own data (built as the game's start
        // builds it: the log, then ConstantData.Initialize), taken when first asked for.
        private ContextOfferRecord[] OfferSettings()
        {
            if (_offerSettings == null)
            {
                Log.Initialize(5, 3);
                ConstantData.Initialize();
                _offerSettings = SettingsStorage.ContextOfferSettings.Values.Select(o => new ContextOfferRecord
                {
                    Id = o.Product.ProductId, Enabled = o.Enabled, Group = o.Group, ForSpenders = o.ForSpenders, AppearLevel = o.AppearLevel, DisappearLevel = o.DisappearLevel,
                    ActivateStartHour = o.ActivateStartHour, ActivateEndHour = o.ActivateEndHour, BuyCount = o.BuyCount, Repeatable = o.Repeatable, Rebuyable = o.Rebuyable
                }).ToArray();
            }
            return _offerSettings;
        }

        // What the shop sells: the catalogue's items and each offer's product as the game's own data defines it, held
        // Hidden: an offer is listed by the client only while it is active (PremiumShop.AddOffer).
        private List<PremiumShopItem> Items()
        {
            if (_items == null)
            {
                OfferSettings();
                _items = _catalogue.Items.Concat(SettingsStorage.ContextOfferSettings.Values.Select(o => new PremiumShopItem
                {
                    ProductId = o.Product.ProductId, ForReal = o.Product.ForReal, Currency = o.Product.Currency, Price = o.Product.Price, LootId = o.Product.LootId, Category = PremiumShopCategory.Hidden
                })).ToList();
            }
            return _items;
        }

        // Days end at the catalogue's DayEndHour (UTC), weeks on its WeekEndDay.
        private TimeOfferSettings CurrentTimeOfferSettings()
        {
            TimeOfferSettings settings = _catalogue.TimeOfferSettings;
            DateTime now = DateTime.UtcNow;
            DateTime dayEnd = now.Date.AddHours(settings.DayEndHour);
            if (dayEnd <= now)
            {
                dayEnd = dayEnd.AddDays(1);
            }
            DateTime weekEnd = dayEnd.AddDays(((int)settings.WeekEndDay - (int)dayEnd.DayOfWeek + 7) % 7);
            return new TimeOfferSettings { DayEndHour = settings.DayEndHour, WeekEndDay = settings.WeekEndDay, DailyOffersEndTime = dayEnd, WeeklyOffersEndTime = weekEnd, OperatorEditTime = settings.OperatorEditTime };
        }

        private byte[] FriendHelp(Session session, List<byte[]> args)
        {
            string helpId = "help" + (_friendHelps.Count + 1);
            _friendHelps[helpId] = Spark.Deserialize<byte[]>(args[1]);
            return Spark.Serialize(helpId, true);
        }

        private byte[] FetchFriendHelpData(Session session, List<byte[]> args)
        {
            byte[] data;
            bool kept = _friendHelps.TryGetValue(Spark.Deserialize<string>(args[0]), out data);
            return Spark.Serialize(new FetchFriendHelpResult { Expired = !kept, Data = data }, true);
        }

        private byte[] ChatGet(Session session, List<byte[]> args)
        {
            int lastMessageId = Spark.Deserialize<int>(args[1]);
            List<ChatMessage> messages = Chat.FindAll(m => m.Id > lastMessageId);
            return Spark.Serialize(new ChatGetRequestResult { NewMessagesCount = messages.Count, Messages = messages }, true);
        }

        private byte[] ChatSendText(Session session, List<byte[]> args)
        {
            var message = new ChatMessage { Id = Chat.Count + 1, Sender = session.PlayerId, SenderName = Spark.Deserialize<string>(args[1]), Message = Spark.Deserialize<string>(args[2]) };
            Chat.Add(message);
            return Spark.Serialize(new ChatSendRequestResult { SentMessage = message }, true);
        }

        private byte[] ChatSendAnnounce(Session session, List<byte[]> args)
        {
            var announce = new ChatMessageAnnounceData { Operation = Spark.Deserialize<string>(args[2]), StrParam = Spark.Deserialize<string>(args[3]), IntParam = Spark.Deserialize<int>(args[4]) };
            var message = new ChatMessage { Id = Chat.Count + 1, Sender = session.PlayerId, SenderName = Spark.Deserialize<string>(args[1]), Announce = announce };
            Chat.Add(message);
            return Spark.Serialize(new ChatSendRequestResult { SentMessage = message }, true);
        }

        public byte[] GetProfile(uint playerId)
        {
            byte[] profile;
            lock (_calls)
            {
                return _profiles.TryGetValue(playerId, out profile) ? profile : null;
            }
        }

        private bool Integrity(Session session, byte[] body, string hash)
        {
            return hash == Convert.ToBase64String(Hash(session.Key, body, body.Length));
        }

        private static byte[] Hash(byte[] key, byte[] data, int length)
        {
            var hash = new Hash();
            hash.Key = key;
            return hash.calculateHash(data, length);
        }

        private byte[] NewBytes(int count)
        {
            var bytes = new byte[count];
            _random.NextBytes(bytes);
            return bytes;
        }

        public static void Main(string[] args)
        {
            string address = ServerSwitch.GetServerUrl();
            int port = int.Parse(address.Substring(address.LastIndexOf(':') + 1));
            var server = new GameServer(port);
            server.Start();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
