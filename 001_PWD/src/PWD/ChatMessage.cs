/*
 * Data shapes for chat traffic: messages with an optional announcement payload, the poll result
 * and the send result, each field tagged with a numbered Member attribute.
 */
using System.Collections.Generic;
using static Spark;

namespace PWD
{
    public class ChatMessage
    {
        [Member(1)] public int Id;
        [Member(2)] public uint Sender;
        [Member(3)] public string SenderName;
        [Member(4)] public string Message;
        /// <summary>
        /// When non-null, ChatMessageViewSettings formats the message as an announcement and
        /// ignores Message.
        /// </summary>
        [Member(5)] public ChatMessageAnnounceData Announce;
    }

    public class ChatMessageAnnounceData
    {
        [Member(1)] public string Operation;
        [Member(2)] public string StrParam;
        [Member(3)] public int IntParam;
    }

    public class ChatGetRequestResult
    {
        [Member(1)] public int NewMessagesCount;
        [Member(2)] public List<ChatMessage> Messages;
    }

    public class ChatSendRequestResult
    {
        [Member(1)] public ChatMessage SentMessage;
    }
}
