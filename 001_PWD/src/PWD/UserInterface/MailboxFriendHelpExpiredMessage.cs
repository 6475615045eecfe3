/*
 * A mailbox list row for a notice that a friend-help request has expired. SetMsg must run first:
 * it stores the callbacks and the stored message, computes the message's age, casts the contained
 * message and decides whether the map point view is shown. Selection and the read flag drive the
 * highlight, the delete button and the "new" label through UpdateState. A click marks the message
 * read and refreshes the row before the click callback runs, and FocusOnPoint sends the world map
 * to the named point.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class MailboxFriendHelpExpiredMessage : MailboxMessage
    {

        [SerializeField] private GameObject _selection;
        [SerializeField] private GameObject _newLabel;

        [SerializeField] private UILabel _textLabel;
        [SerializeField] private MapPointView _mapPointView;

        [SerializeField] private GameObject _deleteBtn;

        public FriendHelpExpiredMessage Message { get; private set; }

        private Action<MailboxFriendHelpExpiredMessage> _clickCallback;
        private Action<MailboxFriendHelpExpiredMessage> _deleteCallback;

        /// <summary>
        /// Refreshes the row only when the value actually changes, so setting the same value again
        /// does no UI work.
        /// </summary>
        public override bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    UpdateState();
                }
            }
        }

        public override bool MarkedAsNew
        {
            // Derived from the read flag, so it turns false as soon as OnClick marks the message
            // read.
            get { return !StoredMessage.WasRead; }
        }

        public void SetMsg(StoredUiMessage uiMessage, Action<MailboxFriendHelpExpiredMessage> callback,
            Action<MailboxFriendHelpExpiredMessage> deleteCallback)
        {
            _clickCallback = callback;
            _deleteCallback = deleteCallback;
            StoredMessage = uiMessage;
            // Whole seconds between the profile's current time and when the message was added:
            // 300.7 seconds becomes 300, because the cast truncates.
            SecondsSinceCreated = (int) (Core.PlayerProfile.CurrentTime - StoredMessage.TimeAddedUtc).TotalSeconds;
            // The container must hold a FriendHelpExpiredMessage; otherwise the cast yields null
            // and the PointName access below fails.
            Message = StoredMessage.Container.Message as FriendHelpExpiredMessage;
            _textLabel.text = TextManager.ParseAndFormat("mail_help_expired_description");
            // The map point view is shown only when the message names a point, which keeps it in
            // step with FocusOnPoint's guard.
            if (!string.IsNullOrEmpty(Message.PointName))
            {
                _mapPointView.gameObject.SetActive(true);
                _mapPointView.SetPointParams(Message.PointSessionMode, Message.PointDifficultyMode,
                    Message.PointDifficultyLevel);
            }
            else
            {
                _mapPointView.gameObject.SetActive(false);
            }
            UpdateState();
        }

        public void UpdateState()
        {
            _deleteBtn.SetActive(_selected);
            _newLabel.SetActive(!StoredMessage.WasRead);
            _selection.SetActive(_selected);
        }

        public void OnClick()
        {
            // The message is marked read before UpdateState so the "new" label hides in the same
            // click.
            Core.PlayerProfile.MarkMessageAsRead(StoredMessage);
            UpdateState();
            if (_clickCallback != null)
            {
                _clickCallback(this);
            }
        }

        public void OnClickDelete()
        {
            if (_deleteCallback != null)
            {
                _deleteCallback(this);
            }
        }

        [UsedImplicitly]
        public void FocusOnPoint()
        {
            // No named point means no map view is shown, so there is nothing to travel to.
            if (string.IsNullOrEmpty(Message.PointName))
            {
                return;
            }

            Ui.Get<WorldmapUIController>().StartGoToPoint(Message.PointName);
        }
    }
}
