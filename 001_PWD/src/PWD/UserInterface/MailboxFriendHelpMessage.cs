/*
 * A mailbox list row for a friend's help request that can expire. SetMsg computes an expiry time
 * from the message's creation time plus its time-to-live, when both are set, and fills the name,
 * level, avatar and description. Update then keeps a countdown label current and switches the row
 * to expired once that time passes. UpdateState combines selection, the read flag, the expiry and
 * a daily help counter from the profile registry to show or hide the highlight, the delete button
 * and the preview button. Click and preview both mark the message read before invoking their
 * callbacks, and preview is ignored once the row has expired.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class MailboxFriendHelpMessage : MailboxMessage
    {
        [SerializeField] private GameObject _selection;
        [SerializeField] private GameObject _newLabel;

        [SerializeField] private UILabel _playerNameLabel;
        [SerializeField] private UILabel _textLabel;
        [SerializeField] private UILabel _timeLabel;
        [SerializeField] private UILabel _playerLevelLabel;

        [SerializeField] private UIButtonAnimator _previewBtn;
        [SerializeField] private GameObject _deleteBtn;

        [SerializeField] private BundledUITexture _avatarTexture;

        public FriendHelpMessage Message { get; private set; }

        private Action<MailboxFriendHelpMessage> _clickCallback;
        private Action<MailboxFriendHelpMessage> _clickPreviewCallback;
        private Action<MailboxFriendHelpMessage> _deleteCallback;

        /// <summary>
        /// Holds default(DateTime) when the message has no expiry, and every check treats that
        /// value as "never expires".
        /// </summary>
        private DateTime _removeTime;
        /// <summary>
        /// Latches to true once expiry is detected, and from then on Update stops touching the
        /// label.
        /// </summary>
        private bool _expired;
        private bool _needLoadAvatar;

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
            get { return !StoredMessage.WasRead; }
        }

        public void SetMsg(StoredUiMessage uiMessage,
            Action<MailboxFriendHelpMessage> callback, Action<MailboxFriendHelpMessage> previewCallback,
            Action<MailboxFriendHelpMessage> deleteCallback)
        {
            StoredMessage = uiMessage;
            SecondsSinceCreated = (int) (Core.PlayerProfile.CurrentTime - StoredMessage.TimeAddedUtc).TotalSeconds;
            Message = StoredMessage.Container.Message as FriendHelpMessage;

            _newLabel.SetActive(!StoredMessage.WasRead);

            // Created at time T with a three-day time-to-live gives T plus three days; if either
            // part is unset, the result is default and the row never expires.
            _removeTime = Message.CreatedUtc != default(DateTime) && Message.ClientTimeToLiveDays != default(TimeSpan)
                ? (Message.CreatedUtc + Message.ClientTimeToLiveDays)
                : default(DateTime);

            // In the unexpired branch the label is only shown or hidden here; its countdown text
            // comes from Update.
            if (_removeTime == default(DateTime) || Core.PlayerProfile.CurrentTime < _removeTime)
            {
                _expired = false;
                _timeLabel.gameObject.SetActive(_removeTime != default(DateTime));
                // This is provisional: the UpdateState call at the end of SetMsg recomputes the
                // button from the daily help count.
                _previewBtn.Active = true;
            }
            else
            {
                _previewBtn.Active = false;

                _timeLabel.text = TextManager.ParseAndFormat("friendhelp_expired");
                _expired = true;
            }

            _playerNameLabel.text = Message.PlayerName;
            _textLabel.text = TextManager.ParseAndFormat("mail_helpme_description");
            _clickCallback = callback;
            _clickPreviewCallback = previewCallback;
            _deleteCallback = deleteCallback;

            _playerLevelLabel.text = Message.PlayerLevel.ToString();

            if (!string.IsNullOrEmpty(Message.FacebookId))
            {
                _avatarTexture.SetTexture(Core.GetStandartAvatarUrl(Message.FacebookId));

            }
            else
            {
                _avatarTexture.SetTexture(null);
            }

            UpdateState();
        }

        /// <summary>
        /// Does nothing until SetMsg has set Message, and nothing after the row has expired.
        /// </summary>
        public void Update()
        {
            if (!_expired && Message != null)
            {
                if (_removeTime != default(DateTime))
                {
                    if (Core.PlayerProfile.CurrentTime < _removeTime)
                    {
                        _timeLabel.text = Core.GetStringCooldown(_removeTime);
                    }
                    else
                    {
                        // Reaching the expiry time while the row is shown switches it to the same
                        // expired state SetMsg would have chosen.
                        _timeLabel.text = TextManager.ParseAndFormat("friendhelp_expired");
                        _previewBtn.Active = false;
                        _expired = true;
                    }
                }
            }
        }

        private void UpdateState()
        {
            _newLabel.SetActive(!StoredMessage.WasRead);
            _selection.SetActive(_selected);
            _deleteBtn.SetActive(_selected);

            int giftCount;
            // A missing registry entry counts as zero helps given today.
            if (!Core.PlayerProfile.Registry.GetNumberValue(ProfileRegistryKeys.DailyFriendHelpCount, out giftCount))
            {
                giftCount = 0;
            }

            // The preview stays available only while fewer than three daily helps are recorded and
            // the request is not expired: a count of 2 enables it, 3 disables it.
            _previewBtn.Active = giftCount < 3 && !_expired;
        }

        public void OnClick()
        {
            Core.PlayerProfile.MarkMessageAsRead(StoredMessage);
            UpdateState();

            if (_clickCallback != null)
            {
                _clickCallback(this);
            }
        }

        public void OnPreviewClick()
        {
            // Guards against a preview click that arrives after expiry, even if the button was
            // still visible.
            if (_expired)
            {
                return;
            }

            // The message is marked read and the row refreshed before the callback runs, so the
            // callback sees the row in its read state.
            Core.PlayerProfile.MarkMessageAsRead(StoredMessage);
            UpdateState();

            if (_clickPreviewCallback != null)
            {
                _clickPreviewCallback(this);
            }
        }

        public void OnClickDelete()
        {
            if (_deleteCallback != null)
            {
                _deleteCallback(this);
            }
        }
    }
}
