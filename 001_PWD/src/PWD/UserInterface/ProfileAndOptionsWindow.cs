/*
 * Drives a profile and settings window for the player. Show resets the sub-panels, rebuilds the
 * option checkboxes from Options, refreshes level, rating, experience, name and avatar, builds the
 * language toggles once, and sets the login button captions, then applies the active tab. The sync
 * panel and the prompt dialog are layered over the settings area, and OnClose removes them one at
 * a time before the window itself closes. The remaining public methods are UI callbacks for
 * renaming, social logins, support pages, credits, language change and a profile reset that needs
 * a typed confirmation word.
 */
using BELVANEX.UserInterface;
namespace PWD.UserInterface
{
    using PWD.Utils;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    public class ProfileAndOptionsWindow : Window<ProfileAndOptionsWindowContext>
    {
        [SerializeField]
        private UILabel _lvlLabel;

        [SerializeField]
        private BundledUITexture _userAvatarTexture;
        [SerializeField]
        private UITexture _steamAvatarTexture;

        [SerializeField]
        private UILabel _ratingLabel;
        [SerializeField]
        private UILabel _playerNameLabel;
        [SerializeField]
        private UIAtlasedSprite _expSprite;
        [SerializeField]
        private UILabel _expLabel;
        [SerializeField]
        private UILabel _playerId;
        [SerializeField]
        private SortDropDownItem _optionViewPrefab;
        [SerializeField]
        private UIGrid _optionsGrid;
        [SerializeField]
        private GameObject _optionsRoot;
        [SerializeField]
        private GameObject _gpButton;
        [SerializeField]
        private UILabel _fbBtnText;
        [SerializeField]
        private UILabel _gpBtnText;
        [SerializeField]
        private GameObject _settings;
        [SerializeField]
        private ProfileSyncPanel _profileSync;
        [SerializeField]
        private GameObject _fbButton;
        [SerializeField]
        private GameObject _syncButton;
        [SerializeField]
        private GameObject _faqButton;
        [SerializeField]
        private GameObject _sendRequestButton;
        [SerializeField]
        private GameObject _myRequestsButton;
        [SerializeField]
        private PromptDialog _promptDialog;
        [SerializeField]
        private GameObject _languagePrefab;
        [SerializeField]
        private GameObject _languagesGrid;
        [SerializeField]
        private GameObject _tabsRoot;
        /// <summary>
        /// Tab definitions switched by ApplyTab; the entry whose Name equals _activeTab is the
        /// selected one.
        /// </summary>
        [SerializeField]
        private List<TabData> _tabs;
        /// <summary>
        /// Starts at the value set in the inspector and changes only through SetLanguageTab and
        /// SetSettingsTab.
        /// </summary>
        [SerializeField]
        private TabName _activeTab;
        [SerializeField]
        private LocationView _locationView;

        /// <summary>
        /// Set just before a Facebook auth request and cleared in its callback, so repeated clicks
        /// while a request is in flight are ignored.
        /// </summary>
        private bool _lockFbClick;


        /// <summary>
        /// Objects in Active are shown only while this tab is selected; objects in Deactevated are
        /// shown only while it is not.
        /// </summary>
        [Serializable]
        public class TabData
        {
            public TabName Name;
            public List<GameObject> Active;
            public List<GameObject> Deactevated;
        }

        public enum TabName
        {
            Settings,
            Languages
        }
        
        public override void Show(ProfileAndOptionsWindowContext context)
        {
            // Each Show starts from the settings view, with the sync panel hidden and any leftover
            // prompt closed.
            _settings.SetActive(true);
            _profileSync.gameObject.SetActive(false);

            _promptDialog.Hide();
            var optionsSettings = Options.GetSettingsList();
            // With no registered settings, the whole options block is hidden instead of showing an
            // empty grid.
            _optionsRoot.SetActive(optionsSettings.Count > 0);
            Enable();
            FillOptions();
            FillStats();
            FillLanguages();
            // The Google Play button and its caption exist only on Android.
            _gpButton.SetActive(Application.platform == RuntimePlatform.Android);
            _tabsRoot.SetActive(true);

            if (Core.FacebookPlatform != null)
            {
                _fbBtnText.text = Core.FacebookPlatform.localUser.authenticated ? TextManager.GetText("btn_logout") : TextManager.GetText("btn_login");
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                _gpBtnText.text = SocialPlatformsHelper.IsAuthenticated ? TextManager.GetText("btn_logout") : TextManager.GetText("btn_login");
            }

            _locationView.Init(Core.Client.LocationCode);

            // Standalone builds have no FAQ or support ticket buttons.
            if (Core.IsStandalone)
            {
                _faqButton.SetActive(false);
                _sendRequestButton.SetActive(false);
                _myRequestsButton.SetActive(false);
            }

            // Opening the sync panel here hides the settings area and the tab row that were just
            // activated above.
            if (context.ShowSyncPanel)
            {
                this.OnShowProfileSync();
            }

            // Runs last so the tab lists decide the final visibility of the objects they contain.
            ApplyTab();
        }

        public override void Hide(bool overlap)
        {
            Disable();
        }

        private void FillOptions()
        {
            // The grid is emptied on every Show, so each checkbox reflects the setting's value at
            // the moment the window opens.
            _optionsGrid.transform.RemoveAllChildren();
            var optionsSettings = Options.GetSettingsList();
            foreach (var settings in optionsSettings)
            {
                GameObject optionGo = NGUITools.AddChild(_optionsGrid.gameObject, _optionViewPrefab.gameObject);
                var optionView = optionGo.GetComponent<SortDropDownItem>();
                
                // Both delegates are required: the click handler writes through ValueAction and
                // reads back through ValueFunc.
                if (settings.ValueFunc == null)
                {
                    Log.Warning(LogChannels.PlayerProfile, "Option {0} hasn't ValueFunc and wasn't added to options.", settings.LocalizationKey);
                    continue;
                }

                if (settings.ValueAction == null)
                {
                    Log.Warning(LogChannels.PlayerProfile, "Option {0} hasn't ValueAction and wasn't added to options.", settings.LocalizationKey);
                    continue;
                }

                optionView.Checked = settings.ValueFunc();
                optionView.Title = TextManager.GetText(settings.LocalizationKey);
                // The click sends the inverted current state to the setter and then reads the real
                // value back. If the setter refuses a change, the checkbox returns to its previous
                // state instead of showing a value that was never applied.
                optionView.SetOnClick(item =>
                    {
                        settings.ValueAction(!item.Checked);
                        item.Checked = settings.ValueFunc();
                    });
                optionGo.SetActive(true);
            }

            _optionsGrid.Reposition();
        }
        
        /// <summary>
        /// Keyed by language code. A non-empty dictionary also marks the language list as already
        /// built.
        /// </summary>
        Dictionary<string, UIToggle> _languageSwitchers = new Dictionary<string, UIToggle>();
        private void FillLanguages()
        {
            // Toggles are created only once per window instance, so the flag locations use the
            // location code that was current at the first build.
            if (_languageSwitchers.Count > 0) return;

            string currentLocation = Core.Client.LocationCode;

            foreach (var language in TextManager.AvailableLanguages)
            {
                GameObject go = NGUITools.AddChild(_languagesGrid, _languagePrefab);
                // ApplyLanguage reads this name back as the language code when the toggle is
                // clicked.
                go.name = language;
                UIToggle toggle = go.GetComponent<UIToggle>();
                UILabel label = go.GetComponentInChildrenRecursivly<UILabel>();
                label.IgnoreArabicRevert = true;
                label.text = TextManager.LanguageLocalName[language];
                LocationView locationView = go.GetComponentInChildrenRecursivly<LocationView>();
                locationView.Init(TextManager.GetLanguageLocation(language, currentLocation));
                go.SetActive(true);

                _languageSwitchers.Add(language, toggle);
            }

            ApplyLanguageToLanguageSwitchers();
        }

        private void FillStats()
        {
            _lvlLabel.text = TextManager.ParseAndFormat("player_level", Core.PlayerProfile.Level);
            _playerId.text = TextManager.ParseAndFormat("player_id", Core.Client.PlayerId);
            _ratingLabel.text = TextManager.ParseAndFormat("player_rating", ConstantData.RoundPvpRating(Core.PlayerProfile.PVPRating));
            _expSprite.fillAmount = Core.PlayerProfile.Resources.CalculateExpPart();
            // Shows current experience against the amount required for the next level, which is
            // Level + 1.
            _expLabel.text = TextManager.ParseAndFormat("player_exp", Core.PlayerProfile.Resources.Exp, ConstantData.GetExpByLevel(Core.PlayerProfile.Level + 1));
            SetName(Core.PlayerProfile.PlayerName);

            // A Facebook login shows the remote avatar. Otherwise, if a bundle name is set, the
            // URL texture is cleared and the bundled one is redrawn. The Steam texture is hidden
            // in both cases.
            if (Core.FacebookPlatform.localUser.authenticated)
            {
                _userAvatarTexture.SetTexture(Core.GetMainAvatarUrl(Core.FacebookPlatform.localUser.id));
                _steamAvatarTexture.gameObject.SetActive(false);
                _userAvatarTexture.gameObject.SetActive(true);
            }
            else
            {
                if (!string.IsNullOrEmpty(_userAvatarTexture.BundleName))
                {
                    _userAvatarTexture.SetTexture(null);
                    _userAvatarTexture.ForceRedraw();
                    _steamAvatarTexture.gameObject.SetActive(false);
                    _userAvatarTexture.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Closing works in layers: an open prompt is closed first, then the sync panel, restoring
        /// settings and tabs. Only when neither is open does the context's close action run and the
        /// window close.
        /// </summary>
        public void OnClose()
        {
            if (_promptDialog.Enabled)
            {
                _promptDialog.Hide();
            }
            else if (_profileSync.gameObject.activeSelf)
            {
                _profileSync.gameObject.SetActive(false);
                _settings.SetActive(true);
                _tabsRoot.SetActive(true);
            }
            else                
            {
                if (Context != null && Context.OnCloseAction != null)
                {
                    Context.OnCloseAction();
                }

                Ui.CloseWindow();
            }
        }

        public void OnChangeName(string newName)
        {
            // Empty input is ignored and the prompt stays open.
            if(string.IsNullOrEmpty(newName)) return;

            if (Censor.HasBadWords(newName))
            {
                Ui.Get<ModalController>().Alert("warning_title", "invalid_characters_in_name");
                return;
            }

            Core.PlayerProfile.SetName(newName);
            // Displays the name as the profile stored it rather than the raw input.
            SetName(Core.PlayerProfile.PlayerName);
            _promptDialog.Hide();
        }

        /// <summary>
        /// Fits the name into a label width of 362 by trimming one character per pass and measuring
        /// again. For example, a name 14 characters long that measures 380 wide is shortened to 13,
        /// then 12, and so on until it fits, and ".." is then appended to the fitted text.
        /// </summary>
        private void SetName(string playerName)
        {
            string modifiedName = playerName;
            bool isDotAdded = false;
            while (true)
            {
                _playerNameLabel.text = modifiedName;
                if (_playerNameLabel.width > 362)
                {
                    // Remove(n) keeps the first n characters of the full name, so each pass
                    // shortens the shown text by exactly one character.
                    modifiedName = playerName.Remove(modifiedName.Length - 1);
                    isDotAdded = true;
                }
                else
                {
                    break;
                }
            }
            if (isDotAdded)
            {
                _playerNameLabel.text = _playerNameLabel.text + "..";
            }
        }

        private void LateUpdate()
        {
            // Escape closes only the prompt dialog here; it does not close the window.
            if (Input.GetKeyUp(KeyCode.Escape) && _promptDialog.Enabled)
            {
                _promptDialog.Hide();
            }
        }

        public void OnFAQ()
        {
            Core.Support.ViewHelp();
        }

        public void OnSendRequest()
        {
            Core.Support.CreateTicket();
        }

        public void OnRequests()
        {
            Core.Support.ViewTickets();
        }

        public void ShowChangeNameDialogue()
        {
            // The prompt is prefilled with the current name and submits to OnChangeName.
            _promptDialog.Show(TextManager.GetText("change_name_title"), OnChangeName, Core.PlayerProfile.PlayerName);
        }
        
        public void OnFB()
        {
            if (Core.FacebookPlatform.localUser.authenticated)
            {
                Core.FacebookPlatform.Logout(Core.PlayerProfile);
                _fbBtnText.text = TextManager.GetText("btn_login");
                // Refreshes the stats so the Facebook avatar is replaced by the fallback avatar.
                FillStats();
            }
            else
            {
                this.OnFacebookLogin();
            }
        }

        public void OnFacebookLogin()
        {
            if (_lockFbClick) return;

            var fb = Core.FacebookPlatform;

            // Requires the Facebook SDK to be initialized unless this is a standalone build. An
            // early return here leaves the lock unset.
            if (!Facebook.Unity.FB.IsInitialized && !Core.IsStandalone) return;

            _lockFbClick = true;

            if (!fb.localUser.authenticated)
            {
                // The callback always clears the lock, but it updates the avatar and caption only
                // if the user actually ended up authenticated.
                fb.AuthAndLoadFriends(Core.PlayerProfile,
                    () =>
                    {
                        _lockFbClick = false;
                        if (fb.localUser.authenticated)
                        {
                            FillStats();
                            _fbBtnText.text = TextManager.GetText("btn_logout");
                        }
                    });
            }
        }

        public void OnGP()
        {
            if (SocialPlatformsHelper.IsAuthenticated)
            {
                SocialPlatformsHelper.Logout();
                _gpBtnText.text = TextManager.GetText("btn_login");
            }
            else
            {
                // On a successful login, the platform user name is adopted as the automatic player
                // name unless the censor rejects it.
                SocialPlatformsHelper.Login(result =>
                    {
                        if (result)
                        {
                            _gpBtnText.text = TextManager.GetText("btn_logout");
                            if (!Censor.HasBadWords(Social.localUser.userName))
                            {
                                Core.PlayerProfile.SetAutomaticName(Social.localUser.userName);
                                SetName(Core.PlayerProfile.PlayerName);
                            }
                        }
                    });
            }
        }

        public void OnLinkDevice()
        {
            
        }

        public void OnGPGames()
        {
        }

        public void OnShowProfileSync()
        {
            _settings.SetActive(false);
            _profileSync.Show();
            _tabsRoot.SetActive(false);
        }

        /// <summary>
        /// Reset needs two steps, a confirmation modal and then a prompt where the player types
        /// DELETE. It is offered only while the profile's reset cooldown allows it.
        /// </summary>
        public void ShowResetProfileDialog()
        {
            if (Core.PlayerProfile.IsResetProfileAvailable())
            {
                Ui.Get<ModalController>().Confirm("warning_title", "confirm_reset_profile", () =>
                {
                    _promptDialog.Show(TextManager.ParseAndFormat("prompt_reset_profile_pass", "DELETE"), this.OnProfileReset, null);
                }, null);
            }
            else
            {
                Ui.Get<ModalController>().Alert("warning_title", "alert_reset_profile_limit");
            }
        }

        public void OnProfileReset(string pass)
        {
            if(string.IsNullOrEmpty(pass)) return;

            // The match is exact and case-sensitive, so "delete" is rejected with the
            // invalid-password alert.
            if (pass == "DELETE")
            {
                // The scenario is stopped and the windows are closed before the server call, so
                // nothing runs against the old profile while the reset is pending.
                Core.ScenarioController.Stop();
                _promptDialog.Hide();
                Ui.Get<WaiterScreenController>().Show(TextManager.GetText("resetting_progress"), false);
                Ui.Get<WindowController>().CloseWindow();
                // A collection window that has a context is switched back to its Tower tab so it
                // does not stay on a tab from the discarded profile.
                if (Ui.Get<WindowController>().CollectionWindow.Context != null)
                {
                    Ui.Get<WindowController>().CollectionWindow.Context.ActiveTab = CollectionWindow.TabKind.Tower;
                    Ui.Get<WindowController>().CollectionWindow.UpdateTabButtons();
                }
                // The scenario restarts whether or not the reset succeeded. On success, the first
                // scenario check is forced, the next allowed reset time is recorded, and a
                // logged-in Facebook user is re-authenticated to reload friends. The waiter screen
                // is hidden in both outcomes.
                Core.Client.ResetProfile(ok =>
                    {
                        Core.ScenarioController.Restart();
                        if (ok)
                        {
                            Core.CheckStartFirstScenario(true);
                            Core.PlayerProfile.UpdateNextResetProfileAvailableTime();
                            if (Core.FacebookPlatform != null && Core.FacebookPlatform.localUser.authenticated)
                            {
                                Core.FacebookPlatform.AuthAndLoadFriends(Core.PlayerProfile, null);
                            }
                        }
                        else
                        {
                            Ui.Get<ModalController>().Alert("warning_title", "client_server_universal_error_msg");
                        }
                        Ui.Get<WaiterScreenController>().Hide();
                    });


            }
            else
            {
                Ui.Get<ModalController>().Alert("warning_title", "invalid_reset_profile_pass");
            }
        }

        public void OnCredits()
        {
            StartCoroutine(StartShowCredits());
        }

        /// <summary>
        /// Starts preparing the credits, shows the waiter screen and checks IsReady once per frame.
        /// It opens the credits window only after hiding the waiter.
        /// </summary>
        private IEnumerator StartShowCredits()
        {
            var credits = Ui.Get<WindowController>().Credits;
            credits.Prepare();
            Ui.Get<WaiterScreenController>().Show(true);
            while (!credits.IsReady)
            {
                yield return null;
            }
            Ui.Get<WaiterScreenController>().Hide();
            Ui.ShowWindow(new CreditsWindowContex());
        }

        public void SetLanguageTab()
        {
            _activeTab = TabName.Languages;
            ApplyTab();
        }
        public void SetSettingsTab()
        {
            _activeTab = TabName.Settings;
            ApplyTab();
        }

        /// <summary>
        /// Updates every tab on each call. For example, with Languages active, the Languages tab's
        /// Active objects and the Settings tab's Deactevated objects are shown, and the rest are
        /// hidden. The options grid is repositioned because it may have just become visible.
        /// </summary>
        public void ApplyTab()
        {
            foreach (TabData tab in _tabs)
            {
                bool isEnabled = tab.Name == this._activeTab;

                foreach (GameObject go in tab.Active)
                {
                    go.SetActive(isEnabled);
                }

                foreach (GameObject go in tab.Deactevated)
                {
                    go.SetActive(!isEnabled);
                }
            }

            _optionsGrid.Reposition();
        }

        private void ApplyLanguageToLanguageSwitchers()
        {
            string language = TextManager.Language;
            foreach (var pair in _languageSwitchers)
            {
                // Exactly one toggle is on: the one whose code equals the current language. If the
                // current language has no toggle, all are off.
                pair.Value.value = pair.Key == language;
            }
        }

        /// <summary>
        /// go is one of the toggles built in FillLanguages, and its name is a language code. After
        /// switching, localized labels are refreshed by broadcast, the formatted stat texts are
        /// rebuilt, and the chat channel follows the new language's abbreviation.
        /// </summary>
        public void ApplyLanguage(GameObject go)
        {
            TextManager.Language = go.name;

            ApplyLanguageToLanguageSwitchers();

            UIRoot.Broadcast("OnLocalize");
            FillStats();

            Core.PlayerProfile.ChatManager.SetChannel(TextManager.GetLanguageAbbreviation());
        }
    }
}
