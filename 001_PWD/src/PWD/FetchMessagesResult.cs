/*
 * Data carried back when mailbox messages are fetched: a list of message containers, a message of
 * the day, and a separate player update with name, level, rating and id.
 */
using MongoDB.Bson.Serialization.Attributes;
using static Spark;
using System.Collections.Generic;

namespace PWD
{
	public class FetchMessagesResult
	{
		[Member(1)]
		public List<MailboxMessageContainer> Messages;
		[Member(2)]
		public MessageOfTheDay MessageOfTheDay;

		public FetchMessagesResult()
		{
		}
	}

	/// <summary>
	/// Fields in a stored document that this class lacks are skipped on load instead of raising an
	/// error.
	/// </summary>
	[BsonIgnoreExtraElements]
	public class MessageOfTheDay
	{
		[Member(1)]
		public uint Id;
		[Member(2)]
		public string Message;

		public static MessageOfTheDay Create(uint id, string message)
		{
			return new MessageOfTheDay()
			{
				Id = id,
				Message = message
			};
		}

		public MessageOfTheDay()
		{
		}
	}

	public class PlayerInfoUpdate
	{
		[Member(1)]
		public string Name;
		[Member(2)]
		public SecureInt Level = 0;
		[Member(3)]
		public SecureDouble PvpRating = 0.0;
		[Member(4)]
		public uint PlayerId;

		public PlayerInfoUpdate()
		{
		}
	}
}
