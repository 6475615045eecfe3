/*
 * These tests check that Spark-encoded data survives both a real HTTP exchange and a direct round
 * trip. In the exchange, ChatServiceProxy.Get queues a request on RemoteWebService. The test
 * advances that request by stepping the ServiceWebRequests enumerator. A one-shot HttpListener on
 * a loopback port decodes the request's arguments and answers with a status header, an HMAC-MD5
 * integrity header and a serialized ChatReply, which the proxy's callback must receive intact. The
 * other tests round-trip a PayloadTestRequest and check that every truncated encoding of ChatReply
 * throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using PWD;
using Xunit;
using static SharedConsts;

namespace PWD.Tests
{
    /// <summary>
    /// Tests in this collection never run while another test collection is running.
    /// </summary>
    [CollectionDefinition("Serialization", DisableParallelization = true)]
    public class SerializationCollection
    {
    }

    [Collection("Serialization")]
    public class SerializationTests
    {
        /// <summary>
        /// The two messages cover an unsigned sender, a null SenderName, a missing Announce and a
        /// nested Announce with a negative IntParam.
        /// </summary>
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
        public async Task ChatProxyRequestReachesTheServerAndItsReplyDecodes()
        {
            Log.Initialize(5, 3);
            // Binding to port 0 makes the OS pick a free port, which is read and released so
            // HttpListener can listen on it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            byte[] sessionKey = { 9, 8, 7, 6 };
            string path = null, channel = null;
            int lastMessageId = 0;
            Task server = Task.Run(() =>
            {
                // Blocks until the first request arrives, so this task serves exactly one request.
                HttpListenerContext context = listener.GetContext();
                var body = new BinaryReader(context.Request.InputStream);
                path = context.Request.Url.AbsolutePath;
                // Each argument is an Int32 byte count followed by that many Spark bytes, in call
                // order: the channel, then the last message id.
                channel = Spark.Deserialize<string>(body.ReadBytes(body.ReadInt32()));
                lastMessageId = Spark.Deserialize<int>(body.ReadBytes(body.ReadInt32()));
                byte[] reply = Spark.Serialize(ChatReply(), true);
                context.Response.Headers[HEADER_SERVER_RESPONSE] = ((int)ServerResponseCodes.OK).ToString();
                // The header is Base64 of HMAC-MD5 over the exact reply bytes, keyed with the same
                // session key given to service.Integrity, so the client's integrity check can
                // match.
                context.Response.Headers[HEADER_DATA_INTEGRITY] = Convert.ToBase64String(new HMACMD5(sessionKey).ComputeHash(reply));
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            var service = new RemoteWebService(1);
            service.Config.BaseUrl = "127.0.0.1:" + port;
            service.Integrity.SessionHash.Key = sessionKey;
            ChatGetRequestResult result = null;
            ServerResponseCodes status = ServerResponseCodes.HostUnreachable;

            // The callback sets result, and that assignment ends the loop below.
            new ChatServiceProxy(service).Get("world", 5, (reply, code) => { result = reply; status = code; });
            var frames = service.ServiceWebRequests();
            // Each MoveNext is one frame of request processing, and there are at most 1000 frames
            // of about 5 ms each.
            for (int frame = 0; frame < 1000 && result == null; frame++)
            {
                frames.MoveNext();
                Thread.Sleep(5);
            }
            // Waits up to one second for the server task before the listener is stopped.
            await Task.WhenAny(server, Task.Delay(1000));
            listener.Stop();

            Assert.Equal("/ChatService/Get", path);
            Assert.Equal("world", channel);
            Assert.Equal(5, lastMessageId);
            Assert.Equal(ServerResponseCodes.OK, status);
            Assert.Equal(2, result.NewMessagesCount);
            Assert.Equal(new[] { 7, 8 }, result.Messages.Select(m => m.Id));
            Assert.Equal(42u, result.Messages[0].Sender);
            Assert.Null(result.Messages[0].Announce);
            Assert.Null(result.Messages[1].SenderName);
            Assert.Equal("boss", result.Messages[1].Announce.StrParam);
            Assert.Equal(-5, result.Messages[1].Announce.IntParam);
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

            // Serializes with the flag set to true, the same value the compressed case of the
            // truncation test passes.
            var request = Spark.Deserialize<PayloadTestRequest>(Spark.Serialize(sent, true));

            Assert.Equal(sent.SentTimeUtc, request.SentTimeUtc);
            // DateTime equality compares ticks only, so Kind needs its own check.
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

            // Every prefix from 1 byte to Length − 1 bytes is tried, so the empty array and the
            // full encoding are left out.
            for (int length = 1; length < bytes.Length; length++)
            {
                byte[] cut = bytes.Take(length).ToArray();
                Assert.ThrowsAny<Exception>(() => Spark.Deserialize<ChatGetRequestResult>(cut));
            }
        }
    }
}
