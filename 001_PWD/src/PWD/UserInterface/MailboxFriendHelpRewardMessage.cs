/*
 * Fills a mailbox row for a friend-help reward. SetMsg stores the stored message and three
 * callbacks, fills the player name, the description and an optional map point, and then calls
 * UpdateState. UpdateState sets every button and label visibility from the collected flag, the
 * selection and the profile's read state. Click handlers mark the message read through the player
 * profile, refresh, and pass this row to the matching callback. ShowInfo opens the shared popup,
 * and FocusOnPoint moves the world map to the helped point.
 */
using System;
using static Contexts;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class MailboxFriendHelpRewardMessage : MailboxMessage
	{
		public FriendHelpRewardMessage Message { get; private set; }

		public override bool Selected
		{
			get { return (_selected); }
			set
			{
				// The row refreshes only on a real change, so assigning the same value twice does
				// not redo the visibility pass.
				if (_selected != value)
				{
					_selected = value;
					UpdateState();
				}
			}
		}

		public override bool MarkedAsNew
		{
			get { return (!StoredMessage.WasRead); }
		}

		[SerializeField]
		private GameObject _selection;

		[SerializeField]
		private GameObject _newLabel;

		[SerializeField]
		private UILabel _playerNameLabel;

		[SerializeField]
		private UILabel _textLabel;

		[SerializeField]
		private MapPointView _mapPointView;

		[SerializeField]
		private GameObject _collectBtn;

		[SerializeField]
		private GameObject _detailsBtn;

		[SerializeField]
		private GameObject _deleteBtn;

		private Action<MailboxFriendHelpRewardMessage> _clickCallback;
		private Action<MailboxFriendHelpRewardMessage> _clickCollectCallback;
		private Action<MailboxFriendHelpRewardMessage> _deleteCallback;

		public void SetMsg(StoredUiMessage uiMessage, Action<MailboxFriendHelpRewardMessage> callback, Action<MailboxFriendHelpRewardMessage> collectCallback, Action<MailboxFriendHelpRewardMessage> deleteCallback)
		{
			_clickCallback = callback;
			_clickCollectCallback = collectCallback;
			_deleteCallback = deleteCallback;

			StoredMessage = uiMessage;
			// Age in whole seconds. The int cast truncates, so 90.7 s gives 90, and a message
			// stamped after the profile's current time gives a negative value.
			SecondsSinceCreated = (int)(Core.PlayerProfile.CurrentTime - StoredMessage.TimeAddedUtc).TotalSeconds;

			Message = StoredMessage.Container.Message as FriendHelpRewardMessage;

			_playerNameLabel.text = Message.PlayerName;
			_textLabel.text = TextManager.ParseAndFormat("mail_helped_description");

			// With no point name the map view is hidden; FocusOnPoint also returns early in that
			// case.
			if (!string.IsNullOrEmpty(Message.PointName))
			{
				_mapPointView.gameObject.SetActive(true);
				_mapPointView.SetPointParams(Message.PointSessionMode, Message.PointDifficultyMode, Message.PointDifficultyLevel);
			}
			else
				_mapPointView.gameObject.SetActive(false);
			UpdateState();
		}

		public void UpdateState()
		{
			// Before collection only the collect button shows. Details and delete appear once the
			// reward is collected, and only on the selected row.
			_collectBtn.SetActive(!Collected);
			_detailsBtn.SetActive(Collected && _selected);
			_deleteBtn.SetActive(Collected && _selected);
			_newLabel.SetActive(!StoredMessage.WasRead);
			_selection.SetActive(_selected);
		}

		public bool Collected
		{
			// A missing loot list or an empty one counts as already collected.
			get { return (Message.Loot == null || Message.Loot.Count == 0); }
		}

		public void OnClick()
		{
			Core.PlayerProfile.MarkMessageAsRead(StoredMessage);
			UpdateState();
			if (_clickCallback != null)
				_clickCallback(this);
		}

		public void OnCollectClick()
		{
			Core.PlayerProfile.MarkMessageAsRead(StoredMessage);
			UpdateState();
			if (_clickCollectCallback != null)
				_clickCollectCallback(this);
		}

		public void OnClickDelete()
		{
			if (_deleteCallback != null)
				_deleteCallback(this);
		}

		public void ShowInfo()
		{
			Ui.Get<WindowController>().MailboxPopUp.Show(Message);
		}

		public void FocusOnPoint()
		{
			if (string.IsNullOrEmpty(Message.PointName))
				return;
			Ui.Get<WorldmapUIController>().StartGoToPoint(Message.PointName);
		}
	}
}
