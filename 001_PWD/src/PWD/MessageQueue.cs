/*
 * Keeps mailbox containers keyed by OrdinalNumber. Merge adds unseen ones, only the lowest-ordinal
 * head can be taken and removed, and RemoveUpTo drops a processed prefix. Merge reads Message on
 * both sides, so loaded containers need PrepareAll first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson.Serialization.Attributes;

namespace PWD
{
	[BsonIgnoreExtraElements]
	public class MessageQueue
	{
        [Spark.Member(1)]
		public List<MailboxMessageContainer> Messages = new List<MailboxMessageContainer>();

        public MessageQueue()
		{
		}

        public void PrepareAll()
        {
            foreach (var msg in Messages) msg.Prepare();
        }

		public int Merge(List<MailboxMessageContainer> list, int lastProcessed)
		{
			var count = 0;
			foreach (var msg in list)
			{
				// Ordinals at or below lastProcessed are skipped, and an existing ordinal is only
				// type-checked. So with a queue of 5 and 6, a list of 4, 6 and 7, and
				// lastProcessed 4, only 7 is added and 1 is returned.
				if (msg.OrdinalNumber <= lastProcessed) continue;

				var m = Messages.FirstOrDefault(i => i.OrdinalNumber == msg.OrdinalNumber);
				if (m != null)
				{
					if (m.Message.GetType() != msg.Message.GetType())
					{
						throw new Exception(string.Format("Got message with same ordinal {0}, but different type ", msg.OrdinalNumber));
					}
				}
				else
				{
					Messages.Add(msg);
					count++;
				}
			}

			return count;
		}

		public int GetLastOrdinal()
		{
			if (Messages.Count == 0) return -1;
			return Messages.Max(m => m.OrdinalNumber);
		}

		public MailboxMessageContainer GetFirstMessage()
		{
			if (Messages.Count == 0) return null;
			var min = SafeLinq.Min(Messages, m => m.OrdinalNumber);
			return Messages.First(m => m.OrdinalNumber == min); 
		}

		public void RemoveMessage(MailboxMessageContainer msg)
		{
			var m = GetFirstMessage();
			// Only the current head, compared by reference, may be removed.
			if (msg != m) 
			{
				throw new Exception("Attempt to remove invalid message from message queue");
			}
			Messages.Remove(m);
		}

        internal void RemoveUpTo(int minOrdinal)
        {
            // Keeps ordinals strictly above minOrdinal and assigns a new list.
            this.Messages = this.Messages.Where(m => m.OrdinalNumber > minOrdinal).ToList();
        }
    }
}
