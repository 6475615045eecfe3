/*
 * Keeps a chat window in step with the profile's chat manager. Awake binds the view's exit and
 * submit events once. Show clears the input, rebuilds the log, subscribes to manager updates and
 * switches the manager to fast polling with an immediate refresh. Hide undoes the subscription and
 * fast mode before disabling. A sent message goes straight to the manager, and the log is redrawn
 * only when the manager reports new history.
 */
using System;
using System.Linq;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class ChatWindowController : Window<ChatWindowContext>
    {
        [UnityEngine.SerializeField]
        protected ChatWindowView view;

        [UnityEngine.SerializeField]
        protected ChatMessageViewSettings settings;

        /// <summary>
        /// Set after a send so that the next history update forces a scroll position reset, which
        /// brings the player's own message into view. The flag is cleared once that update has run.
        /// </summary>
        private bool waitForOwnMessage;

        // ----------------------------------------------------------------------
        void Awake()
        {
            view.OnExitEvent += OnExitClickHandler;
            view.OnSubmitEvent += OnSubmitHandler;
        }

        // ----------------------------------------------------------------------
        public override void Show(ChatWindowContext context)
        {
            Enable();

            view.ClearInput();
            // Passing true resets the scroll position even when the text is taller than the panel.
            UpdateMessageLog(true);

            var manager = Core.PlayerProfile.ChatManager;
            // Show and Hide must stay paired, because each Show adds this handler again and only
            // Hide removes it.
            manager.OnMessagesUpdated += OnMessagesUpdatedHandler;

            manager.FastUpdate = true;
            manager.ForceUpdate();
        }

        public override void Hide(bool overlap)
        {
            var manager = Core.PlayerProfile.ChatManager;
            manager.FastUpdate = false;
            manager.OnMessagesUpdated -= OnMessagesUpdatedHandler;

            Disable();
        }

        // ----------------------------------------------------------------------
        private void UpdateMessageLog(bool forcePosition)
        {
            var messages = Core.PlayerProfile.ChatManager.MessageHistory;
            view.SetLinesCount(messages.Count);

            var formatted = messages.Select(m => settings.FormatMessage(m));

            var index = 0;
            foreach (var text in formatted)
            {
                view.SetLine(index, text);
                index++;
            }

            view.UpdateLineViews(forcePosition);
        }

        // ----------------------------------------------------------------------
        private static void OnExitClickHandler(CommonView sender)
        {
            Ui.CloseWindow();
        }

        private void OnSubmitHandler(CommonView sender, string message)
        {
            Core.PlayerProfile.ChatManager.SendMessage(message);

            view.ClearInput();
            waitForOwnMessage = true;
        }

        private void OnMessagesUpdatedHandler()
        {
            // Skips updates that arrive while the window is disabled.
            if (!Enabled)
                return;

            UpdateMessageLog(waitForOwnMessage);
            waitForOwnMessage = false;
        }
    }
}
