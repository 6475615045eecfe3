/*
 * Carries a network test exchange. The request holds send time, payload and a requested response
 * size; the response holds receive time and payload.
 */
using System;
using static Spark;


namespace PWD
{
    public class PayloadTestRequest
    {
        [Member(1)]
        public DateTime SentTimeUtc;

        [Member(2)]
        public byte[] Payload;

        [Member(3)]
        public SecureInt ResponseSize = 0;
    }

    public class PayloadTestResponse
    {
        [Member(1)]
        public DateTime ReceivedTimeUtc;

        [Member(2)]
        public byte[] Payload;
    }
}
