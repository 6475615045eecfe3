/*
 * Base class for the mailbox message types; computed, unstored defaults that subclasses override:
 * a one-day client lifetime and no interaction needed.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;

namespace PWD
{
	public abstract class MailboxMessage
	{
		public override string ToString()
		{
			return this.GetType().Name;
		}

		protected MailboxMessage()
		{
		}

		[BsonIgnore]
		public virtual TimeSpan ClientTimeToLiveDays
		{
			get
			{
				return TimeSpan.FromDays(1.0);
			}
		}

		[BsonIgnore]
		public virtual bool NeedsInteraction
		{
			get
			{
				return false;
			}
		}
	}
}
