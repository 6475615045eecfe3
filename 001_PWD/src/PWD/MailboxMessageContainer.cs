/*
 * Wraps one mailbox message in whichever private field is named after the message's type, so the
 * message is stored under its own field and the null fields are omitted on write. WrapMessage
 * fills that field and the cached Message together. The cache is not persisted, so after
 * deserialization Prepare must run to find the filled field before Message is read. OrdinalNumber
 * is what MessageQueue uses to order, deduplicate and remove containers.
 */
using System;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;
using static Spark;
using MongoDB.Bson;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class MailboxMessageContainer
	{
		[Member(1)]
		public int OrdinalNumber { get; private set; }

		[Member(2), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		PrimeUpdatedMessage PrimeUpdatedMessage;

		[Member(3), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		ServerNotificationMessage ServerNotificationMessage;

		[Member(4), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		ProfileCommittedMessage ProfileCommittedMessage;

		[Member(5), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		SessionEndMessage SessionEndMessage;

		[Member(6), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		ResourceTransactionMessage ResourceTransactionMessage;

		[Member(7), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		PvpRatingChangeMessage PvpRatingChangeMessage;

		[Member(8), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		PvpAttackMessage PvpAttackMessage;

		[Member( 9), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		ServiceMessage ServiceMessage;

		[Member(10), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		PvpAttackDisplayInfoMessage PvpAttackDisplayInfoMessage;

		[Member(11), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		RewardMessage RewardMessage;

		[Member(12), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		ClientNotificationMessage ClientNotificationMessage;

		[Member(13), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		SocialNetworkUpdatedMessage SocialNetworkUpdatedMessage;

		[Member(14), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		OpponentGaveUpMessage OpponentGaveUpMessage;

		[Member(15), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		FindOpponentMessage FindOpponentMessage;

		[Member(16), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		ProductMessage ProductMessage;
		
		[Member(17), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		FriendHelpMessage FriendHelpMessage;

		[Member(18), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		FriendHelpRewardMessage FriendHelpRewardMessage;
		
		[Member(19), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		FriendHelpExpiredMessage FriendHelpExpiredMessage;

		[Member(20), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		ForceServerSetMessage ForceServerSetMessage;

		[Member(21), BsonIgnoreIfDefault] [BsonDefaultValue(null)]
		LeagueUpdateMessage LeagueUpdateMessage;
		
		/// <summary>
		/// This cache is not persisted. It is null until WrapMessage or Prepare sets it, and
		/// Message returns it as is.
		/// </summary>
		[BsonIgnore]
		MailboxMessage _cachedMessage;

        public MailboxMessageContainer()
		{
		}
		
		/// <summary>
		/// The field is matched by the exact short name of the runtime type. A message whose type
		/// has no same-named field, such as a subclass of one of these types, throws instead of
		/// being wrapped.
		/// </summary>
		public static MailboxMessageContainer WrapMessage(MailboxMessage msg, int ordinalNumber = 0)
		{
			var t = msg.GetType();
			var typeName = t.Name;
			var field = typeof(MailboxMessageContainer).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).FirstOrDefault(fi => fi.Name == typeName);
			if (field == null)
			{
				throw new Exception("Type " + typeName + " is not supported by this container");
			}
			var container = new MailboxMessageContainer();
			field.SetValue(container, msg);
			container._cachedMessage = msg;
			container.OrdinalNumber = ordinalNumber;
			return container;
		}

        public void Prepare()
        {
            // Only fields whose declared type derives directly from MailboxMessage are checked,
            // and the cache field is excluded by name.
            var fields = GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Where(fi => fi.Name != "_cachedMessage" && fi.FieldType.BaseType == typeof(MailboxMessage));
            foreach (var field in fields)
            {
                var obj = field.GetValue(this);
                if (obj != null)
                {
                    // The first non-null field found wins. A container holds a single message, so
                    // the remaining fields are not examined.
                    _cachedMessage = obj as MailboxMessage;
                    return;
                }
            }

            // A container with no message field set cannot be prepared, so MessageQueue.PrepareAll
            // fails on it here.
            throw new Exception("MailboxMessageContainer.Prepare: all fields are null");
        }
		
		public MailboxMessage Message { get { return _cachedMessage; } }
	}
}
