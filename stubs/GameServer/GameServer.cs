// Stands in for the game's server: answers the client's service calls on 127.0.0.1 with the project's own types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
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
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        private readonly Dictionary<string, uint> _players = new Dictionary<string, uint>();
        private readonly Dictionary<uint, byte[]> _profiles = new Dictionary<uint, byte[]>();
        private readonly Dictionary<string, Func<Session, List<byte[]>, byte[]>> _calls;
        private readonly Dictionary<string, byte[]> _friendHelps = new Dictionary<string, byte[]>();
        private readonly Random _random = new Random();
        private uint _nextPlayerId = 1;

        public int Port { get; private set; }

        // What the server holds for the player, handed in by a test.
        public readonly List<MailboxMessageContainer> Mailbox = new List<MailboxMessageContainer>();
        public readonly List<ChatMessage> Chat = new List<ChatMessage>();
        public GetGMEventsResult GMEvents = new GetGMEventsResult();
        public FetchPvpDataResult PvpData = new FetchPvpDataResult();
        public int Rank;
        public ScoresDataResponse Scores = new ScoresDataResponse();
        public List<ScoreData> FriendsScores = new List<ScoreData>();
        public SyncData SyncData = new SyncData();
        public UpdatePlayerProfileResponse NextProfileResponse;
        public SessionEndServerResult SessionEndResult = new SessionEndServerResult();

        public GameServer(int port)
        {
            Port = port;
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _calls = new Dictionary<string, Func<Session, List<byte[]>, byte[]>>
            {
                { "ProfileService/GetUTCTime", (s, a) => Spark.Serialize(DateTime.UtcNow, true) },
                { "ProfileService/GetServerData", (s, a) => Spark.Serialize(new ServerData { OfferConfig = new OfferConfig(), RandomShopConfig = new RandomShopConfig(), ChatConfig = new ChatConfig { Active = true }, DailyRewardsConfig = new DailyRewardsConfig() }, true) },
                { "ProfileService/UpdatePlayerProfile", UpdatePlayerProfile },
                { "ProfileService/FetchPvpData", (s, a) => Spark.Serialize(PvpData, true) },
                { "ProfileService/FetchMessages", (s, a) => Spark.Serialize(new FetchMessagesResult { Messages = Mailbox, MessageOfTheDay = MessageOfTheDay.Create(0, string.Empty) }, true) },
                { "ProfileService/SessionEnd", (s, a) => Spark.Serialize(SessionEndResult, true) },
                { "ProfileService/GetRank", (s, a) => Spark.Serialize(Rank, true) },
                { "ProfileService/GetFriendsScoreData", (s, a) => Spark.Serialize(FriendsScores, true) },
                { "ProfileService/GetPlayersScoreData", (s, a) => Spark.Serialize(Scores, true) },
                { "ProfileService/GetSyncData", (s, a) => Spark.Serialize(SyncData, true) },
                { "ProfileService/FriendHelp", FriendHelp },
                { "ProfileService/FetchFriendHelpData", FetchFriendHelpData },
                { "ProfileService/ResetProfile", (s, a) => { _profiles.Remove(s.PlayerId); return new byte[0]; } },
                { "ProfileService/SendLog", (s, a) => new byte[0] },
                { "ShopService/FetchShopSettings", (s, a) => Spark.Serialize(new PremiumShopSettings(), true) },
                { "ShopService/ValidateLimitedItem", (s, a) => Spark.Serialize(PremiumShopTransactionState.Successful, true) },
                { "ShopService/UpdateLimitedItem", (s, a) => Spark.Serialize(true, true) },
                { "ShopService/FetchTimeOffersSettings", (s, a) => Spark.Serialize(new TimeOffersUpdate(), true) },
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
            uint playerId;
            if (!_players.TryGetValue(deviceId, out playerId))
            {
                playerId = _nextPlayerId++;
                _players[deviceId] = playerId;
            }
            var session = new Session { PlayerId = playerId, Key = NewBytes(16) };
            byte[] sessionId = NewBytes(16);
            _sessions[Convert.ToBase64String(sessionId)] = session;

            var auth = new AuthResponse2
            {
                PlayerId = playerId,
                SessionId = sessionId,
                SessionKey = session.Key,
                DeviceOrdinal = 1,
                IpAddress = "127.0.0.1",
                ClientConfig = new ClientConfig { MessagePollInterval = 60, PvpPollInterval = 60, LogTimeToLive = 7, MineCaptureWaitTime = 60 }
            };
            return Spark.Serialize(auth, true);
        }

        private byte[] UpdatePlayerProfile(Session session, List<byte[]> args)
        {
            UpdatePlayerProfileResponse response = NextProfileResponse ?? new UpdatePlayerProfileResponse { Result = UpdatePlayerProfileResponse.Code.Ok };
            NextProfileResponse = null;
            if (response.Result == UpdatePlayerProfileResponse.Code.Ok)
            {
                _profiles[session.PlayerId] = Spark.Deserialize<byte[]>(args[0]);
            }
            return Spark.Serialize(response, true);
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
