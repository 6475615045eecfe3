/*
 * Shared base for mailbox rows, holding the creation age, the stored message and the backing flag
 * for each row's Selected.
 */
using UnityEngine;

namespace PWD.UserInterface
{
	public abstract class MailboxMessage : MonoBehaviour
	{
		[HideInInspector]
		public int SecondsSinceCreated;

		[HideInInspector]
		public StoredUiMessage StoredMessage;

		public abstract bool Selected { get; set; }

		public abstract bool MarkedAsNew { get; }

		protected bool _selected;
	}
}
