/*
 * Holds client settings as numbered Member fields: message and PvP polling intervals, log
 * lifetime, mine capture wait, a server version and two test-mode flags.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;


namespace PWD
{
	[BsonIgnoreExtraElements]
	public class ClientConfig
	{
		[Member(1)]
		public bool KontagentTestMode;
		
		[Member(2)]
		public int MessagePollInterval;
		
		[Member(3)]
		public int PvpPollInterval;
		
		[Member(4)]
		public int LogTimeToLive;
		
		[Member(5)]
		public int MineCaptureWaitTime;

        [Member(6)] 
        public int ServerVersion;

        [Member(7)] 
        public bool IsTestMode;
	}
}
