using System;
using System.Collections.Generic;
using System.Linq;
using PWD;
using Xunit;

namespace PWD.Tests
{
    public class SerializationTests
    {
        private static ChatGetRequestResult ChatReply()
        {
            return new ChatGetRequestResult
            {
                NewMessagesCount = 2,
                Messages = new List<ChatMessage>
                {
                    new ChatMessage { Id = 7, Sender = 42u, SenderName = "Ann", Message = "hi" },
                    new ChatMessage
                    {
                        Id = 8, Sender = 3u, SenderName = null, Message = "event",
                        Announce = new ChatMessageAnnounceData { Operation = "win", StrParam = "boss", IntParam = -5 }
                    }
                }
            };
        }

        [Fact]
        public void ChatReplyRoundTripsThroughSpark()
        {
            var reply = Spark.Deserialize<ChatGetRequestResult>(Spark.Serialize(ChatReply(), true));

            Assert.Equal(2, reply.NewMessagesCount);
            Assert.Equal(new[] { 7, 8 }, reply.Messages.Select(m => m.Id));
            Assert.Equal(42u, reply.Messages[0].Sender);
            Assert.Equal("hi", reply.Messages[0].Message);
            Assert.Null(reply.Messages[0].Announce);
            Assert.Null(reply.Messages[1].SenderName);
            Assert.Equal("boss", reply.Messages[1].Announce.StrParam);
            Assert.Equal(-5, reply.Messages[1].Announce.IntParam);
        }

        [Fact]
        public void PayloadTestRequestRoundTripsThroughSpark()
        {
            var sent = new PayloadTestRequest
            {
                SentTimeUtc = new DateTime(2024, 3, 1, 12, 30, 5, DateTimeKind.Utc),
                Payload = new byte[] { 0, 255, 7 },
                ResponseSize = 4096
            };

            var request = Spark.Deserialize<PayloadTestRequest>(Spark.Serialize(sent, true));

            Assert.Equal(sent.SentTimeUtc, request.SentTimeUtc);
            Assert.Equal(DateTimeKind.Utc, request.SentTimeUtc.Kind);
            Assert.Equal(sent.Payload, request.Payload);
            Assert.Equal(4096, (int)request.ResponseSize);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TruncatedBytesThrowInsteadOfDecoding(bool compressed)
        {
            byte[] bytes = Spark.Serialize(ChatReply(), compressed);

            for (int length = 1; length < bytes.Length; length++)
            {
                byte[] cut = bytes.Take(length).ToArray();
                Assert.ThrowsAny<Exception>(() => Spark.Deserialize<ChatGetRequestResult>(cut));
            }
        }
    }
}
