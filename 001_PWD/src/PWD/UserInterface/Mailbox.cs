/*
 * Builds and runs the mailbox window. On the first Show it creates one MailboxTab child per
 * MailTab value. Each Show then fills the tabs from the profile's UIMessages, sending each stored
 * message to a tab and prefab by its message type and wiring click, action and delete callbacks
 * back into this class. Every callback that changes selection or removes a message ends by
 * recounting the unread badges. Context.LastMessageSelected is shared state: handlers record the
 * clicked message in it, Show refocuses that message when the window reopens, and tab switches
 * clear it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using BELVANEX.UserInterface;
using PWD.Utils;

namespace PWD.UserInterface
{
    /// <summary>
    /// Hide destroys every message view, so each Show rebuilds them from the profile; only the tabs
    /// themselves and _activeTab persist between openings.
    /// </summary>
    public class Mailbox : Window<MailboxWindowContext>
    {
        /// <summary>
        /// The integer values index _tabButons in CreateTabs, so the inspector list must hold the
        /// buttons in PvP, System, Friends order.
        /// </summary>
        public enum MailTab
        {
            PvP,
            System,
            Friends,
        };

        /// <summary>
        /// An inspector-set tab button. TabType links it to its MailboxTab, and the counter objects
        /// show that tab's unread count.
        /// </summary>
        [Serializable]
        class TabButton
        {
            public MailTab TabType;
            public GameObject CounterGo;
            public UILabel CounterLabel;
            /// <summary>
            /// Passed to the tab as its title key in CreateTabs.
            /// </summary>
            public string HeaderText = String.Empty;
            /// <summary>
            /// Objects shown only while this tab is active; those in Deactevated are shown only
            /// while it is not.
            /// </summary>
            public List<GameObject> Activated = new List<GameObject>();
            public List<GameObject> Deactevated = new List<GameObject>();
        }

        /// <summary>
        /// Instantiated once per MailTab value as a child of this window.
        /// </summary>
        [SerializeField] private GameObject _tabPrefab;

        /// <summary>
        /// Prefab for PvP attack messages; _rewardMsgGo is used for reward messages in the System
        /// tab.
        /// </summary>
        [SerializeField] private GameObject _msgGo;
        [SerializeField] private GameObject _rewardMsgGo;
        [SerializeField] private List<TabButton> _tabButons;

        /// <summary>
        /// Prefabs for the three friend message types, all placed in the Friends tab.
        /// </summary>
        [SerializeField] private GameObject _friendHelpMsgGo;
        [SerializeField] private GameObject _friendHelpRewardMsgGo;
        [SerializeField] private GameObject _friendHelpExpiredMsgGo;

        /// <summary>
        /// Starts as PvP, the first enum value, and keeps its value across Hide and Show.
        /// </summary>
        private MailTab _activeTab;

        /// <summary>
        /// Filled once by CreateTabs; every lookup by MailTab assumes all three keys are present,
        /// so no tab code may run before the first Show.
        /// </summary>
        private Dictionary<MailTab, MailboxTab> _tabs = new Dictionary<MailTab, MailboxTab>();

        const string LastMessageTutorialId = "LastMailMessage";

        #region Main

        /// <summary>
        /// Guards CreateTabs so tabs are built only on the first Show; Dictionary.Add would throw
        /// on a second run.
        /// </summary>
        bool _inited = false;

        void CreateTabs()
        {
            // Enum.GetValues yields PvP, System, Friends in value order; a new MailTab value needs
            // a matching _tabButons entry, or the index throws.
            foreach (MailTab kind in Enum.GetValues(typeof(MailTab)))
            {
		        var go = NGUITools.AddChild(gameObject, this._tabPrefab);
                go.SetActive(go);
                var tab = go.GetComponent<MailboxTab>();
                tab.SetTitleKey(_tabButons[(int)kind].HeaderText);
                tab.SetTab(kind);
                _tabs.Add(kind, tab);
            }

            _inited = true;
        }

        /// <summary>
        /// Order matters: tabs must exist before messages are created in them, and messages must
        /// exist before the counters are computed and the click targets are set.
        /// </summary>
        public override void Show(MailboxWindowContext context)
        {
            if (!_inited)
                CreateTabs();

	        Ui.Get<MapUiController>().SetMailBoxMode(true);
            Enable();
            CreateMsgs();

            ApplyTabButtons();
            ApplySelectedTab();

            // Update mailbox notifications
            UpdateMailboxMarkers();

            var pwp = Ui.Get<WindowController>().MailboxPopUp.gameObject;

            // Points every SelectableChildClick under the window, including the message views just
            // created, at the mailbox popup's object; run before CreateMsgs, the new views would
            // be missed.
            foreach (var item in gameObject.GetComponentsInChildrenRecursivly<SelectableChildClick>())
            {
                item.Target = pwp;
            }

            // focus on specific message
            if (Context.LastMessageSelected != null)
            {
                
                // PvP messages are matched at once. A match with details is selected and its info
                // opened at tint height 2200; a match without details just stops. In both cases
                // the delayed search is skipped and LastMessageSelected stays set.
                foreach(var msg in this._tabs[MailTab.PvP].Messages)
                {
                    if(msg.StoredMessage == Context.LastMessageSelected)
                    {
                        var msgPvP = msg as MailboxPvPMessage;
                        if (msgPvP != null && !msgPvP.Msg.WithoutDetails())
                        {
                            msgPvP.Selected = true;
                            msgPvP.ShowInfo();
                            Ui.Get<CommonTint>().SetCustomeHeight(2200);
                        }
                        return;
                    }
                }

                // System and Friends matches are handled by DelayFocus at the end of the frame,
                // after this frame's updates to the new views.
                StartCoroutine(DelayFocus());
            }
        }

        /// <summary>
        /// Searches System, then Friends, for the stored message, waiting one more frame in
        /// between. FocusOn works on the active tab, not necessarily the tab that holds the
        /// message.
        /// </summary>
        private IEnumerator DelayFocus()
        {
            yield return new WaitForEndOfFrame();

            foreach (var msg in this._tabs[MailTab.System].Messages)
            {
                if (msg.StoredMessage == Context.LastMessageSelected)
                {
                    FocusOn(msg.transform, true);
                    // Only a System match clears the selection, so the next Show will not refocus
                    // it.
                    Context.LastMessageSelected = null;
                    yield break;
                }
            }

            yield return new WaitForEndOfFrame();

            foreach (var msg in this._tabs[MailTab.Friends].Messages)
            {
                if (msg.StoredMessage == Context.LastMessageSelected)
                {
                    if (msg is MailboxFriendHelpRewardMessage)
                    {
                        var friendHelpMsg = msg as MailboxFriendHelpRewardMessage;
                        friendHelpMsg.Selected = true;
                        // An already collected friend help reward is scrolled to; an uncollected
                        // one opens its info panel with tint height 2200 instead.
                        if (friendHelpMsg.Collected)
                        {
                            FocusOn(msg.transform, true);
                        }
                        else
                        {
                            friendHelpMsg.ShowInfo();
                            Ui.Get<CommonTint>().SetCustomeHeight(2200);
                        }
                    }
                    else if (msg is MailboxFriendHelpMessage)
                    {
                        (msg as MailboxFriendHelpMessage).Selected = true;
                        FocusOn(msg.transform, true);
                    }

                    // If no tab holds the message, nothing happens and LastMessageSelected is
                    // kept.
                    yield break;
                }
            }
        }
            
        /// <summary>
        /// Leaves mailbox mode, hides the window and its popup, then destroys all message views;
        /// the stored messages stay in the profile. The world map camera is constrained to its
        /// bounds again.
        /// </summary>
        public override void Hide(bool overlap)
        {
            Ui.Get<MapUiController>().SetMailBoxMode(false);
            gameObject.SetActive(false);
            Ui.Get<WindowController>().MailboxPopUp.Hide();
            RemoveMsgs();
            Ui.Get<WorldmapUIController>().ConstrainCameraToBounds(true);
        }

        public override void Enable()
        {
            gameObject.SetActive(true);
        }

        public override void Disable()
        {
            gameObject.SetActive(false);
        }

        public void Close()
        {
            Ui.CloseWindow();
        }
        #endregion

        #region Messages

        /// <summary>
        /// Empties each tab and repositions it; the tabs stay in _tabs for reuse.
        /// </summary>
        void RemoveMsgs()
        {
            TutorialUi.RemoveTutorialElement(LastMessageTutorialId);
            foreach(var tab in this._tabs.Values)
            {
                tab.RemoveAll();
                tab.Reposition();
            }
        }

        /// <summary>
        /// Creates a view for every stored profile message, in the profile's order.
        /// </summary>
        void CreateMsgs()
        {
            var msgs = Core.PlayerProfile.UIMessages;
            foreach (var msg in msgs)
            {
                CreateMessage(msg);
            }
        }

        /// <summary>
        /// Picks tab and prefab by the runtime type of the contained message; any other type gets
        /// no view. Each prefab must carry the component named in its cast, or SetMsg is called on
        /// null.
        /// </summary>
        public void CreateMessage(StoredUiMessage storedMsg)
        {
            var msg = storedMsg.Container.Message;
            if (msg is PvpAttackDisplayInfoMessage)
            {
                var ms = this._tabs[MailTab.PvP].Add(this._msgGo) as MailboxPvPMessage;
                // PvP views get three callbacks: click, select (which also recounts the badges)
                // and delete.
                ms.SetMsg(storedMsg, PvPMsgClick, SelectAndUpdateMarkers, PvPMsgDeleteClick);
            }
            else if (msg is RewardMessage)
            {
                var ms = this._tabs[MailTab.System].Add(this._rewardMsgGo) as MailboxRewardMessage;
                ms.SetMsg(storedMsg, RewardMsgClick, TakeReward);
            }
            else if (msg is FriendHelpMessage)
            {
                var ms = this._tabs[MailTab.Friends].Add(this._friendHelpMsgGo) as MailboxFriendHelpMessage;
                ms.SetMsg(storedMsg, FriendHelpMsgClick, FriendHelpPreviewClick, FriendHelpMsgDeleteClick);
            }
            else if (msg is FriendHelpRewardMessage)
            {
                var ms = this._tabs[MailTab.Friends].Add(this._friendHelpRewardMsgGo) as MailboxFriendHelpRewardMessage;
                ms.SetMsg(storedMsg, FriendHelpRewardMsgClick, FriendHelpCollectRewardClick, FriendHelpRewardDeleteClick);
            }
            else if (msg is FriendHelpExpiredMessage)
            {
                var ms = this._tabs[MailTab.Friends].Add(this._friendHelpExpiredMsgGo) as MailboxFriendHelpExpiredMessage;
                ms.SetMsg(storedMsg, FriendHelpExpiredMsgClick, FriendHelpExpiredDeleteClick);
            }
        }

        /// <summary>
        /// Selects the view and focuses its point. An open popup switches to this message's info,
        /// or closes when the message has no details.
        /// </summary>
        void PvPMsgClick(MailboxPvPMessage msg)
        {
            this._tabs[MailTab.PvP].SetSelected(msg);
            msg.FocusOnPoint();

            if (Ui.Get<WindowController>().MailboxPopUp.Enabled)
            {
                if (!msg.Msg.WithoutDetails())
                {
                    msg.ShowInfo();
                }
                else
                {
                    Ui.Get<WindowController>().MailboxPopUp.Hide();
                }
            }

            Context.LastMessageSelected = msg.StoredMessage;
            UpdateMailboxMarkers();
        }

        /// <summary>
        /// Deletion happens only in the confirm callback: the view leaves the tab first, then the
        /// stored message leaves the profile, which is saved deferred. The stored message is read
        /// before Remove. The three friend delete handlers follow the same steps on the Friends
        /// tab.
        /// </summary>
        void PvPMsgDeleteClick(MailboxPvPMessage uimsg)
        {
            Ui.Get<ModalController>().Confirm(
                TextManager.ParseAndFormat("warning_title"),
                TextManager.ParseAndFormat("warning_delete_mailbox_msg"),
                () =>
                {
                    var msg = uimsg.StoredMessage;
                    this._tabs[MailTab.PvP].Remove(uimsg);

                    Core.PlayerProfile.RemoveMessage(msg);
                    Core.PlayerProfile.SaveLocalDeferred();
                    UpdateMailboxMarkers();
                });
        }

        /// <summary>
        /// Opens the reward as an info card with the ForceTake button. LastMessageSelected is set
        /// only when a card exists, so a later Show can refocus it.
        /// </summary>
        void RewardMsgClick(MailboxRewardMessage uimsg)
        {
            var rewardCard = Core.PlayerProfile.GetRewardMessageCard(uimsg.Message);

            if (rewardCard != null)
            {
                Context.LastMessageSelected = uimsg.StoredMessage;
                Ui.ShowWindow(new InfocardWindowContext(rewardCard, null, NewInfocard.Buttons.ForceTake));
            }
            else
            {
                Log.Warning(LogChannels.Core, "Reward message card is null");
            }

            UpdateMailboxMarkers();
        }

        /// <summary>
        /// With no card this returns before the badges are recounted. Otherwise the profile takes
        /// the reward, the view leaves the System tab, and a profile commit is requested with the
        /// MailReward context.
        /// </summary>
        public void TakeReward(MailboxRewardMessage uimsg)
        {
            var rewardCard = Core.PlayerProfile.GetRewardMessageCard(uimsg.Message);

            if (rewardCard == null)
                return;

            Core.PlayerProfile.TakeMessageReward(uimsg.Message, rewardCard);
            this._tabs[MailTab.System].Remove(uimsg);

            Core.Client.RequestProfileCommit(commitProfileContext: PlayerProfile.CommitProfileContext.MailReward);
            UpdateMailboxMarkers();
        }

        /// <summary>
        /// Unlike a PvP click, a friend help click always closes an open popup.
        /// </summary>
        void FriendHelpMsgClick(MailboxFriendHelpMessage uimsg)
        {
            this._tabs[MailTab.Friends].SetSelected(uimsg);

            if (Ui.Get<WindowController>().MailboxPopUp.Enabled)
                Ui.Get<WindowController>().MailboxPopUp.Hide();

            Context.LastMessageSelected = uimsg.StoredMessage;
            UpdateMailboxMarkers();
        }

        /// <summary>
        /// Handles an expired friend help message the same way: select it, close any open popup,
        /// record it and recount.
        /// </summary>
        void FriendHelpExpiredMsgClick(MailboxFriendHelpExpiredMessage uimsg)
        {
            this._tabs[MailTab.Friends].SetSelected(uimsg);

            if (Ui.Get<WindowController>().MailboxPopUp.Enabled)
                Ui.Get<WindowController>().MailboxPopUp.Hide();

            Context.LastMessageSelected = uimsg.StoredMessage;
            UpdateMailboxMarkers();
        }

        void FriendHelpMsgDeleteClick(MailboxFriendHelpMessage uimsg)
        {
            Ui.Get<ModalController>().Confirm(
                TextManager.ParseAndFormat("warning_title"),
                TextManager.ParseAndFormat("warning_delete_mailbox_msg"),
                () =>
                {
                    var msg = uimsg.StoredMessage;
                    this._tabs[MailTab.Friends].Remove(uimsg);
                    Core.PlayerProfile.RemoveMessage(msg);
                    Core.PlayerProfile.SaveLocalDeferred();
                    UpdateMailboxMarkers();
                });
        }

        void FriendHelpExpiredDeleteClick(MailboxFriendHelpExpiredMessage uimsg)
        {
            Ui.Get<ModalController>().Confirm(
                TextManager.ParseAndFormat("warning_title"),
                TextManager.ParseAndFormat("warning_delete_mailbox_msg"),
                () =>
                {
                    var msg = uimsg.StoredMessage;
                    this._tabs[MailTab.Friends].Remove(uimsg);
                    Core.PlayerProfile.RemoveMessage(msg);
                    Core.PlayerProfile.SaveLocalDeferred();
                    UpdateMailboxMarkers();
                });
        }

        /// <summary>
        /// With the popup open, a collected reward shows its info and an uncollected one closes the
        /// popup.
        /// </summary>
        void FriendHelpRewardMsgClick(MailboxFriendHelpRewardMessage uimsg)
        {
            this._tabs[MailTab.Friends].SetSelected(uimsg);
            uimsg.FocusOnPoint();

            if (Ui.Get<WindowController>().MailboxPopUp.Enabled)
            {
                if (uimsg.Collected)
                {
                    uimsg.ShowInfo();
                }
                else
                {
                    Ui.Get<WindowController>().MailboxPopUp.Hide();
                }
            }

            Context.LastMessageSelected = uimsg.StoredMessage;
            UpdateMailboxMarkers();
        }

        /// <summary>
        /// Collects through the profile, requests a commit, and refreshes the view state and badges
        /// before any window change.
        /// </summary>
        void FriendHelpCollectRewardClick(MailboxFriendHelpRewardMessage uimsg)
        {
            this._tabs[MailTab.Friends].SetSelected(uimsg);

            Context.LastMessageSelected = uimsg.StoredMessage;
            if (Ui.Get<WindowController>().MailboxPopUp.Enabled)
                Ui.Get<WindowController>().MailboxPopUp.Hide();

            var resultCards = Core.PlayerProfile.CollectFriendHelpRewardMessage(uimsg.Message);
            Core.Client.RequestProfileCommit(commitProfileContext: PlayerProfile.CommitProfileContext.MailReward);
            uimsg.UpdateState();
            UpdateMailboxMarkers();

            // With no result cards the mailbox stays open and nothing more happens.
            if (resultCards != null)
            {
                // Context is kept in a local because this window closes next; the take card
                // window's close action reopens the mailbox with this same object, so Show can
                // refocus the message.
                var context = Context;

                Ui.Get<WindowController>().CloseWindow();
                Ui.Get<WindowController>().TakeCardWindow.Show(new TakeCardWindowContext(resultCards, LootType.BOOSTER, string.Empty, new System.Action(() =>
                {
                    Ui.Get<WindowController>().ShowWindow(context);
                })));
            }
        }

        void FriendHelpRewardDeleteClick(MailboxFriendHelpRewardMessage uimsg)
        {
            Ui.Get<ModalController>().Confirm(
                TextManager.ParseAndFormat("warning_title"),
                TextManager.ParseAndFormat("warning_delete_mailbox_msg"),
                () =>
                {
                    var msg = uimsg.StoredMessage;
                    this._tabs[MailTab.Friends].Remove(uimsg);
                    Core.PlayerProfile.RemoveMessage(msg);
                    Core.PlayerProfile.SaveLocalDeferred();
                    UpdateMailboxMarkers();
                });
        }

        /// <summary>
        /// Checks the daily limit, then fetches the friend's help data and starts a session on the
        /// friend's map.
        /// </summary>
        void FriendHelpPreviewClick(MailboxFriendHelpMessage uimsg)
        {
            if (Ui.Get<WindowController>().MailboxPopUp.Enabled)
                Ui.Get<WindowController>().MailboxPopUp.Hide();

			int dailyTutorCount;
			// A missing registry value counts as zero.
			if (!Core.PlayerProfile.Registry.GetNumberValue(ProfileRegistryKeys.DailyFriendHelpCount, out dailyTutorCount))
                dailyTutorCount = 0;

			// For example, a count of 3 or more shows the limit alert, with 3 as its format
			// argument, and stops before any fetch; a count of 2 goes on.
			if (dailyTutorCount >= ConstantData.FriendHelpDailyLimit)
			{
				Ui.Get<ModalController>().Alert(
					TextManager.ParseAndFormat("warning_title"),
					TextManager.ParseAndFormat("warning_friend_help_daily_limmit_msg", ConstantData.FriendHelpDailyLimit),
					onClose: null);
				return;
			}

            var msg = uimsg.Message;
            // Without a HelpId nothing is fetched and only a warning is logged.
            if (!string.IsNullOrEmpty(msg.HelpId))
            {
                // The waiter screen stays up until the fetch callback, which hides it first on
                // every result path.
                Ui.Get<WaiterScreenController>().Show(true);
                Core.Client.FetchFriendHelpData(msg.HelpId, result =>
                {
                    Ui.Get<WaiterScreenController>().Hide();

                    // A null result means the fetch failed; the message and its view are kept.
                    if (result == null)
                    {
                        Ui.Get<ModalController>().Alert(
                            TextManager.ParseAndFormat("warning_title"),
                            TextManager.ParseAndFormat("fetch_friend_help_error_msg"),
                            onClose: null);
                    }
                    else if (result.Expired)
                    {
                        Ui.Get<ModalController>().Alert(
                            TextManager.ParseAndFormat("warning_title"),
                            TextManager.ParseAndFormat("friend_help_expired_msg"),
                            onClose: null);
                        // An expired request is removed from the profile by HelpId, its view is
                        // dropped, and the profile is saved.
                        Core.PlayerProfile.HelpFriendMsgRemove(msg.HelpId);
                        _tabs[MailTab.Friends].Remove(uimsg);
                        Core.PlayerProfile.SaveLocalDeferred();
                        UpdateMailboxMarkers();
                    }
                    else
                    {
                        // If the data fails to load, the error is only logged and the mailbox
                        // stays open.
                        var container = Core.PlayerProfile.LoadFriendHelpData(result.Data);
                        if (container != null)
                        {
                            // The map point state is prepared for this HelpId, and the friend's
                            // card collection is built from the container's deck sizes and card
                            // limits.
                            var state = Core.PlayerProfile.PrepareFriendMapPointState(container.State, msg.HelpId);
                            var collection = new FriendCardCollection(container.TowerDeckSize, container.MagicDeckSize, container.MaxOtherCardCount, container.Collection);

                            // The mailbox closes before the session starts. The session ends with
                            // Core.OnReturnedToMap, and msg.PlayerId is passed as the friend
                            // id.
                            Ui.Get<WindowController>().CloseWindow();
                            Core.GoToSession(state, msg.PlayerLevel, collection, previewMode: SessionManager.PreviewMode.Normal, sessionEndCallback: Core.OnReturnedToMap, friendId: msg.PlayerId);
                        }
                        else
                        {
                            Log.Error(LogChannels.Core, "Failed to load friend help data, id={0}", msg.HelpId);
                        }
                    }
                });
            }
            else
            {
                Log.Warning(LogChannels.Core, "Friend help id is null");
            }
        }

        /// <summary>
        /// Rune cards are checked against the rune limit and all other kinds against the other-card
        /// limit. For example, MaxOtherCardCount 50 with OtherCardCount 49 gives true; with 50 it
        /// gives false.
        /// </summary>
        private bool InventoryHasFreeSlot(ICardInstance cardInstance)
        {
            if (cardInstance.Kind == CardInstanceKind.Rune)
                return Core.PlayerProfile.Collection.MaxRuneCardCount > Core.PlayerProfile.Collection.RuneCardCount;

            return Core.PlayerProfile.Collection.MaxOtherCardCount > Core.PlayerProfile.Collection.OtherCardCount;
        }

        /// <summary>
        /// Linear search with == over every view in every tab.
        /// </summary>
        private bool HasMsg(StoredUiMessage storedMsg)
        {
            foreach(var tab in this._tabs.Values)
            {
                foreach(var msg in tab.Messages)
                {
                    if(msg.StoredMessage == storedMsg)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds views only for stored messages that have none yet, so repeated calls make no
        /// duplicates. It does nothing while the window is disabled, because Show rebuilds
        /// everything.
        /// </summary>
        public void UpdateMailbox()
        {
            if (!this.Enabled)
                return;

            var msgs = Core.PlayerProfile.UIMessages;
            foreach (var msg in msgs)
            {
                if (!HasMsg(msg))
                {
                    CreateMessage(msg);
                    // The badges are recounted after each new view.
                    UpdateMailboxMarkers();
                }
            }
        }

        /// <summary>
        /// Passed to PvP views as their select callback. It selects and focuses the view, then
        /// recounts the badges.
        /// </summary>
        public void SelectAndUpdateMarkers(MailboxPvPMessage msg)
        {
            this._tabs[MailTab.PvP].SetSelected(msg);
            msg.FocusOnPoint();

            foreach (var button in this._tabButons)
            {
                var c = this._tabs[button.TabType].CalculateNewCount();
                button.CounterGo.SetActive(c > 0);
                button.CounterLabel.text = c.ToString();
            }
        }

        /// <summary>
        /// A badge is hidden at zero and otherwise shows the tab's CalculateNewCount; for example,
        /// 4 unread shows the badge with 4. Each button's TabType must be a key in _tabs.
        /// </summary>
        private void UpdateMailboxMarkers()
        {
            foreach (var button in this._tabButons)
            {
                var c = this._tabs[button.TabType].CalculateNewCount();
                button.CounterGo.SetActive(c > 0);
                button.CounterLabel.text = c.ToString();
            }
        }

        #endregion

        #region Tabs

        /// <summary>
        /// Only the active tab's object stays active; the others are deactivated, not destroyed, so
        /// their views survive switching.
        /// </summary>
        public void ApplySelectedTab()
        {
            foreach(var k in this._tabs.Keys)
            {
                var active = k == this._activeTab;
                this._tabs[k].gameObject.SetActive(active);
            }
        }


        /// <summary>
        /// Each switch updates the buttons and tab visibility, then clears LastMessageSelected so a
        /// later Show does not refocus a message from the old tab.
        /// </summary>
        public void SwitchToPvP()
        {
            this._activeTab = MailTab.PvP;
            ApplyTabButtons();
            ApplySelectedTab();
            Context.LastMessageSelected = null;
        }
        public void SwitchToSystem()
        {
            this._activeTab = MailTab.System;
            ApplyTabButtons();
            ApplySelectedTab();
            Context.LastMessageSelected = null;
        }

        public void SwitchToFriends()
        {
            this._activeTab = MailTab.Friends;
            ApplyTabButtons();
            ApplySelectedTab();
            Context.LastMessageSelected = null;
        }

        /// <summary>
        /// Toggles each button's Activated and Deactevated objects by whether its TabType is the
        /// active tab.
        /// </summary>
        public void ApplyTabButtons()
        {
            foreach (var titem in this._tabButons)
            {
                var active = titem.TabType == this._activeTab;
                foreach (var item in titem.Activated)
                    item.SetActive(active);
                foreach (var item in titem.Deactevated)
                    item.SetActive(!active);
            }
        }

        /// <summary>
        /// Switches to PvP, then returns the first unread view in tab order whose attacker won, or
        /// null if there is none. The switch happens even when null is returned.
        /// </summary>
        public MailboxPvPMessage SwitchToPvpAndGetLostPvpMessage()
        {
			SwitchToPvP();
			var pvpTab = _tabs[MailTab.PvP];

			foreach (var msg in pvpTab.Messages)
			{
				var storedMsg = msg.StoredMessage;
				if (storedMsg.WasRead)
					continue;

				var pvpAttack = storedMsg.Container.Message as PvpAttackDisplayInfoMessage;
				if (pvpAttack == null)
					continue;
				if (!pvpAttack.AttackerWon)
					continue;
                
                return msg as MailboxPvPMessage;
			}

            return null;
        }

        /// <summary>
        /// Delegates to the active tab, so the target should be a view in that tab.
        /// </summary>
        public void FocusOn(Transform target, bool instant = false)
        {
            this._tabs[this._activeTab].FocusOn(target, instant);
        }

        #endregion
    }
}
