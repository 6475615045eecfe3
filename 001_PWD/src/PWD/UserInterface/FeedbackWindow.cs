/*
 * Shows a message with a feedback input, and sends the message together with the user's text and
 * player details by mail. There are two ways to send: OnSend needs non-empty feedback and mails
 * just that text, while OnSendLog always sends and attaches the current log. Both refuse to send
 * and show a failure alert when there is no network. Update keeps the input hint visible only
 * while the field is unfocused and empty.
 */
using System;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class FeedbackWindow : Window<FeedbackWindowContext>
    {
        [SerializeField] private UILabel _title;
        [SerializeField] private UILabel _message;
        [SerializeField] private UILabel _feedback;
        [SerializeField] private UIInput _input;
        [SerializeField] private UILabel _hint;

        private bool _hintEnabled;
        /// <summary>
        /// Id of the shown message, used in both mail subjects and bodies.
        /// </summary>
        private uint _messageId;

        /// <summary>
        /// The input and feedback are cleared before enabling. The hint state is read only after
        /// Enable, so Update compares against what is actually displayed.
        /// </summary>
        public override void Show(FeedbackWindowContext context)
        {
            _messageId = context.Container.Id;
            _message.text = context.Container.Message;
            _input.value = string.Empty;
            _feedback.text = string.Empty;

            Enable();
            _hintEnabled = _hint.enabled;
        }

        private void Update()
        {
            // The label's enabled flag is written only when the computed visibility differs from
            // the cached one, not on every frame.
            if (_hintEnabled != (!_input.isSelected && string.IsNullOrEmpty(_feedback.text)))
            {
                _hintEnabled = !_input.isSelected && string.IsNullOrEmpty(_feedback.text);
                _hint.enabled = _hintEnabled;
            }
        }

        public override void Hide(bool overlap)
        {
            Disable();
        }

        public void OnClose()
        {
            Ui.CloseWindow();
        }

        public void OnLinkClick()
        {
            // Finds a link in the message label at the last UI touch or click position. Nothing
            // happens when no link is there.
            string url = _message.GetUrlAtPosition(UICamera.lastWorldPosition);

            if (!string.IsNullOrEmpty(url))
            {
                Log.Info(LogChannels.SOUI, "Click on feedback url " + url);
                Application.OpenURL(url);
            }
        }

        public void OnSendLog()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("feedback_alert_failed_title"),
                    TextManager.ParseAndFormat("feedback_alert_failed_text"));
                return;
            }

            // Each log mail is identified by the player id, while feedback mails carry the message
            // id in their subject instead.
            string subject = $"Logs from Player Id {Core.Client.PlayerId}";

            //We send message even if user don't write it
            string message =
                $"\nFeedback for MessageID: {_messageId}\n{_message.text}\n----\n{_feedback.text}\n\nClient Id: {Core.Client.PlayerId}\nLevel: {Core.PlayerProfile.Level}\nPlayer Name: {Core.PlayerProfile.PlayerName}\nBuild: {BuildInfo.Instance.Version}";

            Log.SendCurrentLogByMail(subject, message);
            Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("feedback_alert_sent_title"),
                TextManager.ParseAndFormat("feedback_alert_sent_text"), Ui.CloseWindow);
        }

        public void OnSend()
        {
            if (!string.IsNullOrEmpty(_feedback.text))
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("feedback_alert_failed_title"),
                        TextManager.ParseAndFormat("feedback_alert_failed_text"));
                    return;
                }

                string subject = $"Feedback for MSGID{_messageId}X";

                string message =
                    $"\nFeedback for MessageID: {_messageId}\n{_message.text}\n----\n{_feedback.text}\n\nClient Id: {Core.Client.PlayerId}\nLevel: {Core.PlayerProfile.Level}\nPlayer Name: {Core.PlayerProfile.PlayerName}\nBuild: {BuildInfo.Instance.Version}";

                // Sent with an empty attachment array. After the success alert is dismissed, the
                // window closes.
                MailSender.SendMail(subject, message, new string[0]);
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("feedback_alert_sent_title"),
                    TextManager.ParseAndFormat("feedback_alert_sent_text"), Ui.CloseWindow);
            }
            else
            {
                // Empty feedback is rejected with an alert and nothing is sent.
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("feedback_alert_failed_title"),
                    TextManager.ParseAndFormat("feedback_alert_empty_text"));
            }
        }
    }
}
