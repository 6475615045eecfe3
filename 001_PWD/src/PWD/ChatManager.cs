/*
 * Keeps a bounded local copy of one chat channel by polling the server, and sends player messages
 * and item announcements to that channel. A caller checks UpdateRequired and, when it returns
 * true, runs UpdateMessages as a coroutine, which issues one ChatUpdate request and yields until
 * OnUpdateHandler clears _isUpdating. Active stays false until SetConfig supplies a config.
 * SetChannel marks the next fetch as a full reload and marks any request still in flight as stale.
 * Results reach listeners through NotifyUi, which raises OnMessagesUpdated and informs the
 * profile's change listener.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PWD
{
    public class ChatManager : IChatManager
    {
        /// <summary>
        /// Sets both the queue's initial capacity and the cap kept in OnUpdateHandler, where the
        /// oldest message is dequeued once the count passes 200.
        /// </summary>
        private const int HistoryItemsCount = 200;
        private const int MaxMessageLength = 200;

        /// <summary>
        /// Seconds between polls; FastUpdate selects the 2-second interval instead.
        /// </summary>
        private const float UpdateTimeDefault = 10f;
        private const float UpdateTimeFast = 2f;

        public bool Active { get { return _config != null && _config.Active; } }
        public bool FastUpdate { private get; set; }
        public Queue<ChatMessage> MessageHistory { get; private set; }

        private ChatConfig _config;
        private readonly HashSet<string> _announceWhitelist = new HashSet<string>();

        private string _channel;
        /// <summary>
        /// Id of the newest message received, sent as the cursor so the server can return only
        /// later messages.
        /// </summary>
        private int _lastMessageId;
        private bool _isUpdating;
        private bool _forceReload;
        /// <summary>
        /// Set when the channel changes during a request, so the reply for the old channel is
        /// dropped.
        /// </summary>
        private bool _staleRequest;
        private System.DateTime _nextUpdate;

        public event System.Action OnMessagesUpdated;

        public ChatManager()
        {
            _config = null;
            MessageHistory = new Queue<ChatMessage>(HistoryItemsCount);
        }

        public void ForceUpdate()
        {
            // The minimum DateTime is always in the past, so the next UpdateRequired call sees the
            // deadline as passed.
            _nextUpdate = default(System.DateTime);
        }

        public bool UpdateRequired()
        {
            if (!Active)
                return false;

            var now = System.DateTime.UtcNow;
            if (now > _nextUpdate)
            {
                // The deadline moves forward even while a request is running, so a busy poll skips
                // a whole interval instead of retrying on the next call; at 12:00:00 with
                // FastUpdate off, the next true result comes after 12:00:10.
                _nextUpdate = now + System.TimeSpan.FromSeconds(FastUpdate ? UpdateTimeFast : UpdateTimeDefault);
                return !_isUpdating;
            }

            return false;
        }

        public IEnumerator UpdateMessages()
        {
            if (!Active)
                yield break;
            if (_isUpdating)
                yield break;

            _isUpdating = true;
            _staleRequest = false;

            // A cursor of 0 requests the channel from the start, which rebuilds the history that
            // the reply handler clears after a channel switch.
            int lastMessageId = _forceReload ? 0 : _lastMessageId;
            Core.Client.ChatUpdate(_channel, lastMessageId, OnUpdateHandler);

            // Keeps the coroutine alive until the callback finishes, so a caller yielding on it
            // waits for the whole round trip.
            while (_isUpdating)
                yield return null;
        }

        private void OnUpdateHandler(ChatGetRequestResult result)
        {
            // The reply belongs to the previous channel, so only the busy flag is cleared;
            // _forceReload stays set, so the next update reloads the new channel.
            if (_staleRequest)
            {
                _staleRequest = false;
                _isUpdating = false;
                return;
            }

            // Cleared before the null check, so a failed reload leaves the history empty and
            // _forceReload still set for the next attempt.
            if (_forceReload)
                MessageHistory.Clear();

            if (result == null)
            {
                _isUpdating = false;
                return;
            }

            if (result.NewMessagesCount == 0)
            {
                _forceReload = false;
                _isUpdating = false;
                return;
            }

            uint playerId = Core.Client.PlayerId;
            // Ends up as the last new message not sent by the local player, or null if every new
            // message is the player's own.
            ChatMessage lastNotReadMessage = null;
            foreach (var msg in result.Messages)
            {
                MessageHistory.Enqueue(msg);
                if (MessageHistory.Count > HistoryItemsCount)
                    MessageHistory.Dequeue();

                if (msg.Sender != playerId)
                    lastNotReadMessage = msg;

                // The last message's id becomes the cursor for the next request.
                _lastMessageId = msg.Id;
            }

            NotifyUi(true, lastNotReadMessage);
            _forceReload = false;
            _isUpdating = false;
        }

        public void SetConfig(ChatConfig config)
        {
            _config = config;

            _announceWhitelist.Clear();
            // Entries are split on commas and trimmed, so "a, b" yields "a" and "b".
            var announceWhitelist = _config.AnnounceList.Split(',').Select(s => s.Trim());
            foreach (var announce in announceWhitelist)
                _announceWhitelist.Add(announce);

            NotifyUi(Active);
        }

        public void SetChannel(string channel)
        {
            _channel = channel;
            _forceReload = true;
            if (_isUpdating)
                _staleRequest = true;
        }

        public void SendMessage(string message)
        {
            if (!Active)
                return;

            // Messages are cut to 200 characters before censoring.
            if (message.Length > MaxMessageLength)
                message = message.Substring(0, MaxMessageLength);

            message = Censor.CensorText(message);
            Core.Client.ChatSend(_channel, Core.PlayerProfile.PlayerName, message, OnSendMessageCallback);
        }

        void OnSendMessageCallback(ChatSendRequestResult obj) { }

        public void SendAnnounce(ChatAnnounceOperation operation, string strParam, int intParam, bool isRune)
        {
            if (!Active)
                return;

            // A whitelisted item id is announced regardless of rarity; otherwise the rarity
            // threshold decides.
            bool isValid = _announceWhitelist.Contains(strParam);
            if (!isValid)
            {
                // intParam is compared one higher, so with AnnounceRarityCard at 3 a card needs
                // intParam 2 or more.
                isValid = (isRune)
                    ? (intParam + 1) >= _config.AnnounceRarityRune
                    : (intParam + 1) >= _config.AnnounceRarityCard;
            }

            if (!isValid)
                return;

            // ChatMessageViewSettings appends this lowercased name to "chat_announce_" to find the
            // text key.
            string opStr = operation.ToString().ToLower();
            Core.Client.ChatSend(_channel, Core.PlayerProfile.PlayerName, opStr, strParam, intParam, OnSendAnnounceCallback);
        }

        void OnSendAnnounceCallback(ChatSendRequestResult obj) { }

        void NotifyUi(bool active, ChatMessage lastMessage = null)
        {
            // The event fires only when active; the change listener is told in either case.
            if (active && OnMessagesUpdated != null)
                OnMessagesUpdated();

            var changeListener = Core.PlayerProfile.ChangeListener;
            if (changeListener != null)
                changeListener.UpdateChat(active, lastMessage);
        }
    }
}
