/*
 * Drives the world-map HUD: resource and rating labels, notification badges, button lock states,
 * the Facebook login/invite button, and handlers that open windows or tooltips when buttons are
 * clicked. Panel visibility follows the MapUISetting flags: SetMapUISetting switches panels at
 * once with their animators disabled, while ShowWithAnimation plays animators only for panels that
 * the stored setting lacked and then, one second later, restores the local positions recorded in
 * Start. The prime, exp and PvP rating setters keep a current and a last value. Unless
 * WaitForResourceUpdate is set, they write the label or start a coroutine or NumberTween from last
 * to current. CreateSubordinates must run before PopUpMenu, GetPopUp, ChangeBattlePopUp or Reset
 * are used, because it builds those popups.
 */
using BELVANEX.UserInterface;
using BELVANEX;
namespace PWD.UserInterface
{
    using JetBrains.Annotations;
    using System;
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using Facebook.Unity;
    using UnityEngine;
    using PWD;
    using PWD.Utils;

    /// <summary>
    /// Overrides the UIController hooks Enable, Awake, Reset and CreateSubordinates; Unity calls
    /// the private Start and Update by name.
    /// </summary>
    public class MapUiController : UIController
    {
        #region Inspector settings

        /// <summary>
        /// Receives exp fill, level, name, avatar and boost status, and supplies the indicator
        /// roots under which floating "+N" labels are spawned.
        /// </summary>
        [SerializeField]
        protected PlayerProfileButtonView profileButtonView;

        [SerializeField]
        private UILabel _primeLabel;

        [SerializeField]
        private UILabel _ratingLabel;

        [SerializeField]
        private UILabel _starsLabel;

        [SerializeField]
        private UILabel _keysLabel;

        /// <summary>
        /// Text is either written directly or counted up by a NumberTween in AddRatingAnimated.
        /// </summary>
        [SerializeField]
        private UILabel _pvpRating;

        /// <summary>
        /// Played by AddRatingAnimated once the rating tween's duration has elapsed.
        /// </summary>
        [SerializeField]
        private Animation _pvpRatingAnimation;

        /// <summary>
        /// Active state follows the BottomControlls flag and can also be set directly through
        /// SetBottomControllsActive.
        /// </summary>
        [SerializeField]
        private Transform _bottomControlls;

        /// <summary>
        /// Active state follows the TopInfoPanel flag; its BoxCollider2D children are toggled by
        /// LockTopButtons/UnlockTopButtons and its UIPanel depth by PushTopInfo.
        /// </summary>
        [SerializeField]
        private Transform _topInfoConstrolls;

        /// <summary>
        /// Active state follows the PlayerInfo flag.
        /// </summary>
        [SerializeField]
        private Transform _playerInfo;

        /// <summary>
        /// Active state follows the Options flag.
        /// </summary>
        [SerializeField]
        private Transform _options;

        /// <summary>
        /// Active state follows the Chat flag.
        /// </summary>
        [SerializeField]
        private Transform _bottomLeftControls;

        [SerializeField]
        private Transform _rewardCountTransform;

        [SerializeField]
        private UILabel _rewardCountLabel;

        [SerializeField]
        private Transform _mailCountTransform;

        [SerializeField]
        private UILabel _mailCountLabel;

        /// <summary>
        /// Template that CreateAddResourcesAnimation clones for each floating label; the clone is
        /// activated explicitly, so the template itself may stay inactive.
        /// </summary>
        [SerializeField]
        private GameObject _rewardCount;

        [SerializeField]
        private Transform _shopCountTransform;

        [SerializeField]
        private UILabel _shopCountLabel;

        /// <summary>
        /// Parent of the "+1" label spawned by AddCardWithAnimation.
        /// </summary>
        [SerializeField]
        private Transform _addCardIndicatorRoot;

        // Collection counter
        [SerializeField]
        private UILabel _collectionNewCounterLabel;

        [SerializeField]
        private GameObject _collectionNewCounter;

        // Special offers counter
        [SerializeField]
        private UILabel _offersNewCounterLabel;

        [SerializeField]
        private GameObject _offersNewCounter;

        // For player attracter
        [SerializeField]
        private Transform _primeAttracter;

        /// <summary>
        /// Read by other code through the EssenceAttracter property, as _primeAttracter is through
        /// PrimeAttracter.
        /// </summary>
        [SerializeField]
        private Transform _essenceAttracter;

        /// <summary>
        /// Active only while the scale pulse started in AddPrimeAnimated runs; the tween's finish
        /// callback switches it off.
        /// </summary>
        [SerializeField]
        private GameObject _primeAnimation;

        // Facebook button (login / invate)
        [SerializeField]
        private GameObject _fbButton;

        [SerializeField]
        private GameObject _fbLoginReward;

        [SerializeField]
        private UILabel _fbLoginRewardLabel;

        /// <summary>
        /// Enable and Update keep this icon enabled exactly when _fbInvateIcon is disabled.
        /// </summary>
        [SerializeField]
        private UIAtlasedSprite _fbLoginIcon;

        [SerializeField]
        private UIAtlasedSprite _fbInvateIcon;

        #endregion

        #region Fields and consts

        /// <summary>
        /// Wraps the three popups made in CreateSubordinates; stays null until that call.
        /// </summary>
        private WorldMapPopUpDecorator _popUpDecorator;

        // Buttons state
        [SerializeField]
        private GameObject _essenceButtonLocked;

        [SerializeField]
        private GameObject _essenceButtonUnLocked;

        [SerializeField]
        private GameObject _shipButton;

        [SerializeField]
        private GameObject _cardsButton;

        [SerializeField]
        private GameObject _shopButton;

        [SerializeField]
        private GameObject _tasksButton;

        [SerializeField]
        private GameObject _mailButton;

        [SerializeField]
        private GameObject _leaguesButton;

        [SerializeField]
        private GameObject _offersButton;

        [SerializeField]
        private ChatWidgetView _chatWidget;

        [SerializeField]
        private GameObject _resourceShopButton;

        /// <summary>
        /// The four animators are disabled by SetMapUISetting and re-enabled by ShowWithAnimation
        /// only for panels that are newly shown; their transforms are listed in
        /// ObjectsToResetPositions.
        /// </summary>
        [SerializeField]
        private Animator _topPanelAnimator;

        [SerializeField]
        private Animator _bottomPanelAnimator;

        [SerializeField]
        private Animator _topLeftPanelAnimator;

        [SerializeField]
        private Animator _optionsAnimator;

        /// <summary>
        /// Repositioned only when UpdateRightButtons reports that a button's active state changed.
        /// </summary>
        [SerializeField]
        private UIGrid _rightButtonsGrid;

        [SerializeField]
        private GameObject _saleButton;

        [SerializeField]
        private GameObject _gmEventsButton;

        [SerializeField]
        private GameObject _gmTextsButton;

        [SerializeField]
        private GameObject _eventAreaButton;

        /// <summary>
        /// Last applied flags; ShowWithAnimation compares against it so that panels already visible
        /// are not animated again.
        /// </summary>
        private MapUISetting _currentUISettings = MapUISetting.Default;

        /// <summary>
        /// Filled in Start with each animated panel's local position and read back by
        /// DelayedReposition.
        /// </summary>
        private Dictionary<Transform, Vector3> _startPositions = new Dictionary<Transform, Vector3>();

        [SerializeField]
        private UILabel _shipLeveLabel;

        /// <summary>
        /// Found on the level label's parent in Awake and repositioned after the text changes.
        /// </summary>
        private UITable _shipLevelTable;

        /// <summary>
        /// Created on the first ShowCollection and reused afterwards, with only its collection
        /// reference refreshed.
        /// </summary>
        private CollectionWindowContext _collectionContext;

        /// <summary>
        /// Used as a time in seconds, not as a rate: the exp fill and the rating tween both last
        /// about 0.5 s, and the rating animation waits this long before playing.
        /// </summary>
        private const float RESOURCE_ANIMATION_SPEED = 0.5f;

        /// <summary>
        /// Latest prime amount passed to SetPrime; _lastPrimeValue is what the label shows, and
        /// AddPrimeAnimated counts from the last value to this one.
        /// </summary>
        private int _currentPrimeValue;

        private int _lastPrimeValue;

        /// <summary>
        /// Fill fraction from SetExp; _lastExpValue starts at 0, so the first SetExp on an active
        /// object animates from an empty bar.
        /// </summary>
        private float _currentExpValue;

        private float _lastExpValue;

        private int _currentPvpRatingValue;

        /// <summary>
        /// Starts at 0, and SetPvpRating skips animation while it is 0, so the first rating is
        /// written to the label directly.
        /// </summary>
        private int _lastPvpRatingValue;

        /// <summary>
        /// Set while a Facebook login or friend picker is pending and cleared in that operation's
        /// callback, so taps made meanwhile are ignored.
        /// </summary>
        private bool _lockFbClick;

        #endregion

        #region Properties

        public IWorldMapPopUp PopUpMenu
            {
            get
                {
                // Null before CreateSubordinates has run.
                return _popUpDecorator;
                }
            }

        public T GetPopUp<T>() where T : IWorldMapPopUp
            {
            // Delegates to the decorator, so it has the same precondition as PopUpMenu.
            return _popUpDecorator.GetPopUp<T>();
            }

        /// <summary>
        /// Assigned in CreateSubordinates and hidden right after creation.
        /// </summary>
        public ChangeBattlePopUp ChangeBattlePopUp { get; private set; }

        public Transform PrimeAttracter
            {
            get
                {
                return _primeAttracter;
                }
            }

        public Transform EssenceAttracter
            {
            get
                {
                return _essenceAttracter;
                }
            }

        public ChatWidgetView ChatWidget
            {
            get { return _chatWidget; }
            }

        /// <summary>
        /// While true, SetPrime, SetExp and SetPvpRating only record the new current value and
        /// leave the display and the last value unchanged, so a later animation can cover the whole
        /// difference.
        /// </summary>
        public bool WaitForResourceUpdate { get; set; }

        /// <summary>
        /// None is 1 rather than 0, so it is a bit of its own; passing None alone hides all five
        /// panels, because none of the tested bits is set. Default is 2+4+8+16+32 = 62.
        /// </summary>
        [Flags]
        public enum MapUISetting
            {
            None = 1,
            TopInfoPanel = 2,
            BottomControlls = 4,
            PlayerInfo = 8,
            Options = 16,
            Chat = 32,
            Default = TopInfoPanel | BottomControlls | PlayerInfo | Options | Chat
            }

        #endregion

        #region Unity Lifecycle

        /// <summary>
        /// Restores the default panel layout and chooses the Facebook icon. The button is hidden
        /// only on standalone with an authenticated user. The invite icon is shown only off
        /// standalone with an authenticated user, and the login icon otherwise; for example, a
        /// mobile user who is logged in sees the button with the invite icon.
        /// </summary>
        public override void Enable()
            {
            base.Enable();
            this.SetMapUISetting( MapUISetting.Default );
            this._fbButton.SetActive( !(Core.IsStandalone && Core.FacebookPlatform.localUser.authenticated) );
            this._fbInvateIcon.enabled = !Core.IsStandalone && Core.FacebookPlatform.localUser.authenticated;
            this._fbLoginIcon.enabled = !this._fbInvateIcon.enabled;
            }

        /// <summary>
        /// Caches the ship level table and subscribes to the static AreaSwiched event, which
        /// switches the event-area button to icon 1 inside the GM event area and to icon 0
        /// elsewhere.
        /// </summary>
        protected override void Awake()
            {
            this._shipLevelTable = this._shipLeveLabel.transform.parent.GetComponent<UITable>();

            WorldmapUIController.AreaSwiched += area =>
                {
                this._eventAreaButton.GetComponent<IMultiIconButton>()
                    .SetIconIndex(area == ConstantData.WorldMapAreas.GmEventArea ? 1 : 0);
                };
            }

        /// <summary>
        /// Every frame, resyncs the icons when the authentication state differs from the invite
        /// icon, and sets the avatar from the Facebook id or clears it. Unlike Enable, this icon
        /// choice ignores IsStandalone, so a standalone user who is logged in gets the invite icon
        /// on the next frame while the button stays hidden.
        /// </summary>
        private void Update()
            {
            var authenticated = Core.FacebookPlatform.localUser.authenticated;
            if (authenticated != this._fbInvateIcon.enabled)
                {
                this._fbButton.SetActive( !(Core.IsStandalone && Core.FacebookPlatform.localUser.authenticated) );
                this._fbInvateIcon.enabled = Core.FacebookPlatform.localUser.authenticated;
                this._fbLoginIcon.enabled = !this._fbInvateIcon.enabled;
                }

            if (authenticated)
                {
                var url = Core.GetMainAvatarUrl(Core.FacebookPlatform.localUser.id);
                this.profileButtonView.SetAvatar(url);
                }
            else
                {
                this.profileButtonView.SetAvatar();
                }
            }

        /// <summary>
        /// Does nothing while a previous request is pending, or off standalone before the Facebook
        /// SDK is initialized. Otherwise it locks and either logs in and loads friends, or opens
        /// the friend picker and sends invites to the chosen ids; each path clears the lock in its
        /// callback.
        /// </summary>
        public void OnFacebookClick()
            {
            if (_lockFbClick)
                return;

            var platform = Core.FacebookPlatform;

            if (!Core.IsStandalone && !FB.IsInitialized)
                return;
            _lockFbClick = true;
            if (!platform.localUser.authenticated)
                platform.AuthAndLoadFriends(Core.PlayerProfile, () => _lockFbClick = false);
            else
                platform.SelectFriends(platform.localUser, selected =>
                    {
                    _lockFbClick = false;
                    // A null or empty selection sends no invites but still releases the lock
                    // above.
                    if (selected != null && selected.Length > 0)
                        Core.PlayerProfile.InviteFriends(selected.Select(f => f.id).ToList());
                    });
            }

        #endregion

        /// <summary>
        /// Non-generic sequence, so callers cast each item to Transform in their foreach loops.
        /// </summary>
        public IEnumerable ObjectsToResetPositions
            {
            get
                {
                yield return this._topPanelAnimator.transform;
                yield return this._bottomPanelAnimator.transform;
                yield return this._topLeftPanelAnimator.transform;
                yield return this._optionsAnimator.transform;
                }
            }

        /// <summary>
        /// Records the resting positions before any show animation moves the panels;
        /// DelayedReposition indexes this dictionary and so relies on Start having run first.
        /// </summary>
        private void Start()
            {
            foreach (Transform el in this.ObjectsToResetPositions)
                this._startPositions[el] = el.localPosition;
            }

        /// <summary>
        /// Disables all four animators first so that they stop driving the panel transforms, then
        /// activates each panel only if its flag bit is set. For example, SetMailBoxMode(true)
        /// passes 2|8|16 = 26, which hides the bottom controls and the chat.
        /// </summary>
        public void SetMapUISetting( MapUISetting setting )
            {
            this._topPanelAnimator.enabled = false;
            this._bottomPanelAnimator.enabled = false;
            this._topLeftPanelAnimator.enabled = false;
            this._optionsAnimator.enabled = false;

            this._options.gameObject.SetActive( (setting & MapUISetting.Options) == MapUISetting.Options );
            this._playerInfo.gameObject.SetActive( (setting & MapUISetting.PlayerInfo) == MapUISetting.PlayerInfo );
            this._topInfoConstrolls.gameObject.SetActive((setting & MapUISetting.TopInfoPanel) == MapUISetting.TopInfoPanel);
            this._bottomControlls.gameObject.SetActive( (setting & MapUISetting.BottomControlls) ==
                                                        MapUISetting.BottomControlls );
            this._bottomLeftControls.gameObject.SetActive( (setting & MapUISetting.Chat) == MapUISetting.Chat );
            this._currentUISettings = setting;
            }

        /// <summary>
        /// Hides both popup layers; requires CreateSubordinates to have run.
        /// </summary>
        public override void Reset()
            {
            this.PopUpMenu.Disable();
            this.ChangeBattlePopUp.Hide();
            }

        /// <summary>
        /// Loads the popups by resource path; the three map popups are wrapped together in one
        /// decorator, while ChangeBattlePopUp is kept separately and starts hidden.
        /// </summary>
        public override void CreateSubordinates()
            {
            var worldMapPopUp = this.CreateSubordinate<MapUiController, WorldMapPopUp>( "WorldMap/PopUp" );
            var pvpRewardPopUp = this.CreateSubordinate<MapUiController, ZoneGMEventPointPopUp>( "WorldMap/EventPointPopUp" );
            var exploreZonePopUp = this.CreateSubordinate<MapUiController, ExploreZonePopUp>( "WorldMap/ExploreZonePopUp" );
            this._popUpDecorator = new WorldMapPopUpDecorator( new IWorldMapPopUp[]
                {
                worldMapPopUp,
                pvpRewardPopUp,
                exploreZonePopUp
                } );
            this.ChangeBattlePopUp = this.CreateSubordinate<MapUiController, ChangeBattlePopUp>( "WorldMap/ChangeBattlePopUp" );
            this.ChangeBattlePopUp.Hide();
            }

        /// <summary>
        /// Records the value first, so a later AddPrimeAnimated can animate up to it even when the
        /// label was not updated here.
        /// </summary>
        public void SetPrime( int prime )
            {
            _currentPrimeValue = prime;
            if (WaitForResourceUpdate)
                return;

            this._primeLabel.text = prime.ToString();
            _lastPrimeValue = prime;
            }

        public void SetStars( int stars )
            {
            this._starsLabel.text = stars.ToString();
            }

        public void SetKeys( int keys )
            {
            this._keysLabel.text = keys.ToString();
            }

        /// <summary>
        /// expPart is the bar's fill fraction. On an active object the fill is animated, otherwise
        /// it is set at once. StartCoroutine runs AddExpAnimated up to its first yield immediately,
        /// so it reads _lastExpValue before the assignment below overwrites it.
        /// </summary>
        public void SetExp( float expPart )
            {
            _currentExpValue = expPart;
            if (WaitForResourceUpdate)
                return;

            if (_lastExpValue >= 0 && gameObject.activeSelf)
                {
                StartCoroutine( AddExpAnimated() );
                }
            else
                {
                profileButtonView.SetExpFill( expPart );
                }

            _lastExpValue = expPart;
            }

        /// <summary>
        /// Re-evaluates the essence button lock on every level change.
        /// </summary>
        public void SetLvl( int lvl )
            {
            profileButtonView.SetLevel( lvl );
            this.UpdateEssenceButton();
            }

        /// <summary>
        /// Rewrites the label and repositions its parent table, because the new text can change the
        /// label's width.
        /// </summary>
        public void UpdateShipLevel()
            {
            this._shipLeveLabel.text = Core.PlayerProfile.ShipManager.GetShipLevel().ToString();
            this._shipLevelTable.Reposition();
            }

        public void SetPlayerName( string pName )
            {
            profileButtonView.SetPlayerName( pName );
            }

        /// <summary>
        /// Toggles the bottom panel without updating _currentUISettings, so a later
        /// ShowWithAnimation still judges this panel by the stored flags.
        /// </summary>
        public void SetBottomControllsActive( bool enable )
            {
            if (this._bottomControlls != null)
                {
                this._bottomControlls.gameObject.SetActive( enable );
                }
            }

        /// <summary>
        /// The rating is rounded through ConstantData before any comparison. A tween runs only if
        /// the value changed, the previous value is nonzero and the object is active. For example,
        /// going from 1200 to 1215 tweens the label, while going from 0 to 1215 writes it directly.
        /// AddRatingAnimated reads _lastPvpRatingValue before its first yield, and so before it is
        /// reassigned below.
        /// </summary>
        public void SetPvpRating( double rating )
            {
            var value = ConstantData.RoundPvpRating( rating );
            _currentPvpRatingValue = value;
            if (WaitForResourceUpdate)
                return;
            var change = _lastPvpRatingValue - _currentPvpRatingValue;
            if (Mathf.Abs( change ) > 0 && _lastPvpRatingValue != 0 && gameObject.activeSelf)
                {
                StartCoroutine( AddRatingAnimated() );
                }
            else
                {
                this._pvpRating.text = value.ToString();
                }

            _lastPvpRatingValue = value;
            }

        public void SetMinesState( int mining )
            {
            }

        /// <summary>
        /// Updates the reward count.
        /// </summary>
        public void UpdateRewardCount()
            {
            // The badge total adds five counts. Quests count when their progress, truncated to
            // int, reaches the quest's maximum. Jobs count when they reach their maximum and are
            // unclaimed. Achievements count when completed with ClaimedTime still at
            // default(DateTime). PvP and league rewards count when completed and unclaimed. For
            // example, 2 quests, 1 job and 1 league reward give 4.
            int countDone = Core.PlayerProfile.TaskManager.GetActiveQuests().Count( pair => (int)pair.Value.Progress >= TaskManager.GetMaxProgressOfQuest(pair.Key) );
            int jobCountDone = Core.PlayerProfile.TaskManager.GetActiveJobs().Count( pair => (int)pair.Value.Progress >= TaskManager.GetMaxProgressOfJob(pair.Key) && !pair.Value.Claimed );
            int achievementCountDone = Core.PlayerProfile.TaskManager.GetAchievements().Values.Where( ap => ap.Completed && ap.ClaimedTime == default(DateTime) ).Count();
            int pvpRewardsCount = Core.PlayerProfile.TaskManager.GetPvPRewards().Count( progress => progress.Completed && !progress.Claimed );
            int leaguePvPrewardsCount = Core.PlayerProfile.TaskManager.GetLeaguePvPRewards().Count( progress => progress.Completed && !progress.Claimed );
            int count = countDone + jobCountDone + achievementCountDone + leaguePvPrewardsCount + pvpRewardsCount;
            // The badge needs both a positive count and unlocked quests; the label is written
            // either way.
            this._rewardCountTransform.gameObject.SetActive( count > 0 && Core.PlayerProfile.IsUnlocked( GameBonus.UnlockQuests ) );
            this._rewardCountLabel.text = count.ToString();

            this._fbLoginReward.SetActive( false );

            if (this._fbLoginReward.activeSelf)
                this._fbLoginRewardLabel.text = "+" + SettingsStorage.AchieveDictionary["achieve_fblogin"].Reward;
            }

        /// <summary>
        /// A message counts when it is unread or still needs interaction, so read messages that
        /// await a response still raise the badge.
        /// </summary>
        public void UpdateMailCounter()
            {
            var unreadCount = Core.PlayerProfile.UIMessages.Where(msg => !msg.WasRead || msg.NeedsInteraction).Count();
            this._mailCountTransform.gameObject.SetActive( unreadCount > 0 && Core.PlayerProfile.IsUnlocked( GameBonus.UnlockMail ) );
            this._mailCountLabel.text = unreadCount.ToString();
            }

        public void UpdateNewCardsCount( int numNewCards )
            {
            // The badge is hidden until the collection is unlocked, even when new cards exist.
            this._collectionNewCounter.SetActive( numNewCards > 0 && Core.PlayerProfile.IsUnlocked( GameBonus.UnlockCollection ) );
            this._collectionNewCounterLabel.text = numNewCards.ToString();
            }

        public void UpdateNewOffersCount( int newOffersCount )
            {
            // Unlike the other badges, this one is not gated by an unlock check here;
            // UpdateShopNotification calls it only when the shop is unlocked.
            this._offersNewCounter.SetActive( newOffersCount > 0 );
            this._offersNewCounterLabel.text = newOffersCount.ToString();
            }

        public void LockTopButtons()
            {
            // GetComponentsInChildren without includeInactive skips colliders on inactive
            // children, so those keep their state.
            var buttons = this._topInfoConstrolls.transform.GetComponentsInChildren<BoxCollider2D>();
            foreach (var button in buttons)
                {
                button.enabled = false;
                }
            }

        public void UnlockTopButtons()
            {
            var buttons = this._topInfoConstrolls.transform.GetComponentsInChildren<BoxCollider2D>();
            foreach (var button in buttons)
                {
                button.enabled = true;
                }
            }

        public void PushTopInfo( bool up, int depth = 60 )
            {
            // Raises the top panel to the given depth (60 by default) or drops it to 0, then tells
            // NGUI that the hierarchy changed so the new draw order applies; this does nothing if
            // the panel has no UIPanel.
            var panel = this._topInfoConstrolls.gameObject.GetComponent<UIPanel>();
            if (panel != null)
                {
                panel.depth = up ? depth : 0;
                NGUITools.MarkParentAsChanged(panel.gameObject);
                }
            }

        public void UpdateShopNotification()
            {
            // When the shop is locked the count stays 0, the badge is hidden and the offers
            // counter is left as it was.
            int count = 0;

            var profile = Core.PlayerProfile;
            if (profile.IsUnlocked( GameBonus.UnlockShop ))
                {
                var contextCount = profile.ContextOfferManager.NewCount();
                var timeCount = profile.TimeOfferManager.NewCount();
                this.UpdateNewOffersCount( contextCount + timeCount );

                // Adds the premium shop's notifications, plus one for new random-shop items at a
                // high enough level and one for an available booster video. For example, 2
                // notifications and new random-shop items give 3.
                count += Core.PremiumShop.Notifications != null ? Core.PremiumShop.Notifications.Count : 0;
                if (profile.RandomShop.HasNew() && profile.Level >= ConstantData.RandomShopMarkerMinLevel)
                    {
                    count++;
                    }

                if (profile.NeedShowVideoBooster() && profile.RewardedVideoManager.ShowNewBoosterVideo && profile.RewardedVideoManager.CanGetVideoBooster() && Core.SupersonicManager.RewardedVideoAvailability)
                    count++;
                }

            this._shopCountTransform.gameObject.SetActive( count > 0 );

            // The label is written only for a positive count, since the badge is hidden otherwise.
            if (count > 0)
                {
                _shopCountLabel.text = count.ToString();
                }

            this.UpdateRightButtons();
            }

        #region Resource animations

        public void AddCardWithAnimation()
            {
            // StartCoroutine needs an active GameObject, so the floating label is skipped while
            // the HUD is inactive.
            if (gameObject.activeSelf)
                {
                StartCoroutine( CreateAddResourcesAnimation( _addCardIndicatorRoot, "+1" ) );
                }
            }

        public void AddRatingWithAnimation( int oldRating, int newRating )
            {
            // Only positive changes get an explicit "+", since ToString already prefixes negatives
            // with "-"; 100 to 95 shows "-5", and an unchanged rating shows "0".
            int change = newRating - oldRating;
            if (gameObject.activeSelf)
                {
                StartCoroutine( CreateAddResourcesAnimation( profileButtonView.ratingIndicatorRoot, ( change > 0 ? "+" : string.Empty ) + change.ToString() ) );
                }

            // The label tween runs even when the floating label was skipped; an existing
            // NumberTween is reset and reused rather than stacked.
            NumberTween labelTween = _ratingLabel.gameObject.GetComponent<NumberTween>();
            if (labelTween == null)
                {
                labelTween = _ratingLabel.gameObject.AddComponent<NumberTween>();
                }

            labelTween.Reset();
            labelTween.TargetValue = newRating;
            labelTween.CurrentValue = oldRating;
            labelTween.AutoUpdate = true;
            }

        public void AddExpWithAnimation( int value )
            {
            if (gameObject.activeSelf)
                {
                StartCoroutine( CreateAddResourcesAnimation( profileButtonView.expIndicatorRoot, "+" + value.ToString() ) );
                }
            }

        public void AddPrimeAnimated( int count )
            {
            // Counts the label from _lastPrimeValue up to _currentPrimeValue over 1.5 s, the
            // amounts that SetPrime recorded while WaitForResourceUpdate was set.
            NumberTween labelTween = _primeLabel.gameObject.GetComponent<NumberTween>()
                                     ?? _primeLabel.gameObject.AddComponent<NumberTween>();

            labelTween.Reset();
            labelTween.Duration = 1.5f;

            labelTween.TargetValue = _currentPrimeValue;
            labelTween.CurrentValue = _lastPrimeValue;
            labelTween.AutoUpdate = true;
            _primeAnimation.SetActive( true );

            TweenScale tween = UITweener.Begin<TweenScale>( _primeLabel.gameObject, 1.5f );
            tween.from = new Vector3( 1f, 1f );
            tween.to = new Vector3( 1.6f, 1.6f );
            tween.method = UITweener.Method.EaseInOut;
            // Curve keys 0, 1, 1, 0 at 0, 0.3, 0.6 and 1, so the label grows from scale 1 to 1.6,
            // holds there from about 0.45 s to 0.9 s of the 1.5 s tween, and shrinks back to 1.
            tween.animationCurve = new AnimationCurve(
                new Keyframe( 0f, 0f ),
                new Keyframe( .3f, 1f ),
                new Keyframe( .6f, 1f ),
                new Keyframe( 1f, 0f ) );

            tween.PlayForward();
            tween.AddOnFinished( () => _primeAnimation.SetActive( false ) );
            }

        IEnumerator AddExpAnimated()
            {
            // Fills at the rate that covers the gap in RESOURCE_ANIMATION_SPEED seconds. For
            // example, going from 0.2 to 0.6 gives 0.8 per second, about 30 frames at 60 fps. The
            // target is re-read each frame, so a later SetExp extends it at the old rate. If the
            // new value is not above the old one, the loop is skipped and the final line sets the
            // fill at once.
            var speed = ( _currentExpValue - _lastExpValue ) / RESOURCE_ANIMATION_SPEED;
            var fill = _lastExpValue;

            while (_currentExpValue > fill)
                {
                fill += Time.deltaTime * speed;

                // Clamps the last step so the bar does not overshoot the target.
                if (fill > _currentExpValue)
                    {
                    fill = _currentExpValue;
                    }

                profileButtonView.SetExpFill( fill );

                yield return null;
                }

            profileButtonView.SetExpFill( _currentExpValue );
            }

        IEnumerator AddRatingAnimated()
            {
            // Reuses any existing NumberTween on the label, resetting it before setting the new
            // range.
            var numberTween = _pvpRating.gameObject.GetComponent<NumberTween>()
                              ?? _pvpRating.gameObject.AddComponent<NumberTween>();

            numberTween.Reset();
            numberTween.Duration = RESOURCE_ANIMATION_SPEED;

            numberTween.TargetValue = _currentPvpRatingValue;
            numberTween.CurrentValue = _lastPvpRatingValue;
            numberTween.AutoUpdate = true;

            // Plays the rating animation once the count-up should be finished.
            yield return new WaitForSeconds( RESOURCE_ANIMATION_SPEED );
            _pvpRatingAnimation.Play();
            }

        IEnumerator CreateAddResourcesAnimation( Transform tr, string value )
            {
            // Parents the clone under the target without keeping world position, then resets its
            // local transform so it sits exactly on the indicator root; it is destroyed 1.5 s
            // later.
            var label = Instantiate(_rewardCount, tr.transform, false);
            label.GetComponentInChildrenRecursivly<UILabel>().text = value;
            label.gameObject.SetActive( true );
            label.transform.localPosition = Vector3.zero;
            label.transform.localRotation = Quaternion.identity;
            label.transform.localScale = Vector3.one;

            yield return new WaitForSeconds( 1.5f );
            DestroyImmediate( label );
            }

        #endregion

        /// <summary>
        /// Each flag in setting that the stored setting lacks gets its panel activated and, except
        /// for chat, which has no animator, its animator re-enabled and played. Panels missing from
        /// setting are not hidden here, yet the stored flags are replaced by setting, so such a
        /// panel would animate again on a later call that includes it.
        /// </summary>
        public void ShowWithAnimation(MapUISetting setting)
            {
            if ((setting & MapUISetting.TopInfoPanel) == MapUISetting.TopInfoPanel &&
                (this._currentUISettings & MapUISetting.TopInfoPanel) != MapUISetting.TopInfoPanel)
                {
                this._topPanelAnimator.enabled = true;
                this._topInfoConstrolls.gameObject.SetActive(true);
                this._topPanelAnimator.Play(0);
                }

            if ((setting & MapUISetting.Options) == MapUISetting.Options &&
                (this._currentUISettings & MapUISetting.Options) != MapUISetting.Options)
                {
                this._optionsAnimator.enabled = true;
                this._options.gameObject.SetActive(true);
                this._optionsAnimator.Play(0);
                }

            if ((setting & MapUISetting.PlayerInfo) == MapUISetting.PlayerInfo &&
                (this._currentUISettings & MapUISetting.PlayerInfo) != MapUISetting.PlayerInfo)
                {
                this._topLeftPanelAnimator.enabled = true;
                this._playerInfo.gameObject.SetActive(true);
                this._topLeftPanelAnimator.Play(0);
                // Resets the rating label's scale whenever the player info panel is shown.
                this._pvpRating.transform.localScale = Vector3.one;
                }

            if ((setting & MapUISetting.BottomControlls) == MapUISetting.BottomControlls &&
                (this._currentUISettings & MapUISetting.BottomControlls) != MapUISetting.BottomControlls)
                {
                this._bottomPanelAnimator.enabled = true;
                this._bottomControlls.gameObject.SetActive(true);
                this._bottomPanelAnimator.Play(0);
                }

            if ((setting & MapUISetting.Chat) == MapUISetting.Chat &&
                (this._currentUISettings & MapUISetting.Chat) != MapUISetting.Chat)
                {
                this._bottomLeftControls.gameObject.SetActive(true);
                }

            this._currentUISettings = setting;

            // The delayed position restore is a coroutine, so it is started only while active.
            if (gameObject.activeSelf)
                {
                this.StartCoroutine(this.DelayedReposition());
                }
            }

        /// <summary>
        /// After one second, puts each animated panel back at the local position recorded in Start;
        /// the animators remain enabled until the next SetMapUISetting.
        /// </summary>
        private IEnumerator DelayedReposition()
            {
            yield return new WaitForSeconds(1.0f);

            foreach (Transform el in this.ObjectsToResetPositions)
                el.localPosition = this._startPositions[el];
            }

        #region User actions handlers

        public void ShowCollection()
            {
            if (!Core.PlayerProfile.IsUnlocked( GameBonus.UnlockCollection ))
                return;

            // Clears pending touches before the window opens.
            Ui.ResetTouches();
            if (this._collectionContext == null)
                this._collectionContext = new CollectionWindowContext( Core.PlayerProfile.Collection, CollectionWindow.Mode.CollectionWithInfo, CollectionWindow.TabKind.Tower );
            else
                this._collectionContext.CardCollection = Core.PlayerProfile.Collection;
            Ui.ShowWindow( this._collectionContext );
            }

        public void ShowQuestsWindow()
            {
            if (!Core.PlayerProfile.IsUnlocked( GameBonus.UnlockQuests ))
                return;

            Ui.ShowWindow( new TaskWindowContext( TasksWindow.Category.Quests ) );
            }

        public void ShowMailbox()
            {
            if (!Core.PlayerProfile.IsUnlocked( GameBonus.UnlockMail ))
                return;

            // Acts as a toggle: a tap while the mailbox is open closes the current window instead
            // of opening another mailbox.
            if (Ui.Get<WindowController>().Mailbox.isActiveAndEnabled)
                Ui.CloseWindow();
            else
                Ui.ShowWindow(new MailboxWindowContext());
            }

        public void ShowShop()
            {
            var shopUnlocked = Core.PlayerProfile.IsUnlocked(GameBonus.UnlockShop);
            var hasActiveOffers = Core.PlayerProfile.ContextOfferManager.HasActiveOffers;

            // The shop opens when it is unlocked or when context offers are active, matching the
            // lock state set in UpdateButtonsState.
            if (!(shopUnlocked || hasActiveOffers))
                return;

            Ui.Get<WindowController>().ShowWindow( new ShopWindowContext( ShopPanelState.BoosterPanel ) );
            }

        public void ShowOffers()
            {
            var shopUnlocked = Core.PlayerProfile.IsUnlocked(GameBonus.UnlockShop);
            var hasActiveOffers = Core.PlayerProfile.ContextOfferManager.HasActiveOffers;

            if (!( shopUnlocked || hasActiveOffers ))
                return;

            Ui.Get<WindowController>().ShowWindow( new OffersWindowContext( OfferWindowState.DailyPanel ) );
            }

        public void GoToWorldMapArea()
            {
            var worldmapUiController = Ui.Get<WorldmapUIController>();
            // Toggles by area name: from any other area it switches to the GM event area, and from
            // inside it switches back.
            if (worldmapUiController.CurrentAreaName
                != ConstantData.WorldMapAreas.GmEventArea.Name)
                worldmapUiController.SwitchToGmEventArea();
            else
                worldmapUiController.SwitchAreaBack();
            }

        public void ShowShip()
            {
            if (!Core.PlayerProfile.IsUnlocked( GameBonus.UnlockShip ))
                return;

            Ui.Get<WindowController>().ShowWindow( new ShipWindowContext( CollectionWindow.TabKind.ShipTalents ) );
            }

        public void ShowResourcesShop()
            {
            if (!Core.PlayerProfile.IsUnlocked( GameBonus.UnlockShop ))
                return;

            Ui.Get<WindowController>().ShowWindow( new ShopWindowContext( ShopPanelState.BoosterPanel ) );
            }

        public void ShowGMEvents()
            {
            var em = Core.PlayerProfile.GMEventManager;
            var gmEventId = em.GetActiveRollEventId();
            // -1 means there is no active roll event, so nothing opens.
            if (gmEventId == -1)
                return;

            var context = new GMEventsWindowContext(gmEventId);
            Ui.Get<WindowController>().ShowWindow( context );
            }

        public void ShowGMTexts()
            {
            var em = Core.PlayerProfile.GMEventManager;
            // Opens the texts window only when at least one text event exists.
            if (em.GetTextEventsCount() == 0)
                return;

            var context = new GMTextsWindowContext(-1);
            Ui.Get<WindowController>().ShowWindow( context );
            }

        public void ShowHelp()
            {
            var context = new HelpWindowContext();
            Ui.ShowWindow(context);
            }

        public void ShowTalents()
            {
            // Opens no window; it always shows the locked-ship alert.
            Ui.Get<ModalController>().Alert( TextManager.ParseAndFormat("info_title"), TextManager.ParseAndFormat("locked_ship_message") );
            }

        public void ShowEssenceInventory()
            {
            var context = new EssencesInventoryContext();
            Ui.ShowWindow( context );
            }

        public void ShowLeaderboards()
            {
            // Shows a warning instead of the window when the device reports no network.
            if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                Ui.Get<ModalController>().Alert( "warning_title", "warning_internet_not_reachable_leaderboards" );
                return;
                }

            Ui.Get<WindowController>().ShowWindow( new LeaderboardWindowContext() );
            }

        public void ShowLeagues()
            {
            if (!Core.PlayerProfile.IsUnlocked( GameBonus.UnlockLeagues ))
                return;

            Ui.Get<WindowController>().ShowWindow( new LeagueWindowContext(LeaguePanelState.LeaguesPanel ));
            }

        public void ShowLeaguesTooltip( GameObject go )
            {
            // The tooltip shows only while leagues are locked, with the level of the next unlock
            // of this bonus formatted into the text.
            if (Core.PlayerProfile.IsUnlocked( GameBonus.UnlockLeagues ))
                return;
            var text = TextManager.ParseAndFormat("leagues_locked_tooltip", ConstantData.GetLevelForNextGameBonus( Core.PlayerProfile.Level, GameBonus.UnlockLeagues ) );
            Ui.Get<ModalController>().Tooltip.Show( go.transform, text );
            }

        public void ShowProfileAndOptions()
            {
            Ui.Get<WindowController>().ShowWindow(new ProfileWindowContext());
            }

        public void ShowSettings()
            {
            // Opens the profile window and switches it to its settings tab, then breaks the
            // running scenario.
            Ui.Get<WindowController>().ShowWindow(new ProfileAndOptionsWindowContext());
            Ui.Get<WindowController>().ProfileAndOptionsWindow.SetSettingsTab();
            Core.ScenarioController.Break();
            }

        public void UpdateEssenceButton()
            {
            var isEnabled = Core.PlayerProfile.IsUnlocked( GameBonus.UnlockEvolve );
            this._essenceButtonLocked.SetActive( !isEnabled );
            this._essenceButtonUnLocked.SetActive( isEnabled );
            }

        #region Menu's callbacks

        /// <summary>
        /// Mailbox mode keeps the top info, player info and options panels and drops the bottom
        /// controls and chat; leaving it restores the default layout.
        /// </summary>
        public void SetMailBoxMode( bool flag )
            {
            if (flag)
                {
                this.SetMapUISetting(
                    MapUISetting.TopInfoPanel |
                    MapUISetting.PlayerInfo |
                    MapUISetting.Options);
                }
            else
                {
                this.SetMapUISetting( MapUISetting.Default );
                }
            }

        public void CloseMailbox()
            {
            Ui.CloseWindow();
            this.SetMailBoxMode( false );
            }

        public void ShowTooltip( GameObject go )
            {
            var text = string.Empty;
            // Chooses the text by a substring of the GameObject's name, with the first match
            // winning in the order Keys, Prime, Money, Mines, Ess; for example, "PrimeButton" gets
            // the prime text. The Ess case applies only while evolve is locked, and when no case
            // matches the text stays empty and no tooltip is shown.
            if (go.name.Contains( "Keys" ))
                {
                text = TextManager.LocalizeResourceTitle( ResourceTypes.Keys ) + "\n" +
                       TextManager.ParseAndFormat("keys_description");
                }
            else if (go.name.Contains( "Prime" ))
                {
                text = TextManager.LocalizeResourceTitle( ResourceTypes.Prime ) + "\n" +
                       TextManager.ParseAndFormat("prime_description");
                }
            else if (go.name.Contains( "Money" ))
                {
                text = TextManager.LocalizeResourceTitle( ResourceTypes.Premium ) + "\n" +
                       TextManager.ParseAndFormat("premium_description");
                }
            else if (go.name.Contains( "Mines" ))
                {
                text = TextManager.ParseAndFormat( "mines_tooltip" );
                }
            else if (go.name.Contains( "Ess" ) && ( !Core.PlayerProfile.IsUnlocked( GameBonus.UnlockEvolve ) ))
                {
                text = TextManager.ParseAndFormat("essence_inventory_locked_tooltip", ConstantData.GetLevelForNextGameBonus( Core.PlayerProfile.Level, GameBonus.UnlockEvolve ) );
                }

            if (!string.IsNullOrEmpty( text ))
                {
                Ui.Get<ModalController>().Tooltip.Show( go.transform, text );
                }
            }

        public void HideTooltip()
            {
            Ui.Get<ModalController>().Tooltip.Hide();
            }

        public void ShowLockedCollectionTooltip( GameObject go )
            {
            if (Core.PlayerProfile.IsUnlocked( GameBonus.UnlockCollection ))
                return;

            var text = TextManager.ParseAndFormat("collection_locked_tooltip", ConstantData.GetLevelForNextGameBonus( Core.PlayerProfile.Level, GameBonus.UnlockCollection ) );
            Ui.Get<ModalController>().Tooltip.Show( go.transform, text );
            }

        public void ShowLockedShopTooltip( GameObject go )
            {
            var shopUnlocked = Core.PlayerProfile.IsUnlocked( GameBonus.UnlockShop );
            var hasActiveOffers = Core.PlayerProfile.ContextOfferManager.HasActiveOffers;
            // The tooltip is suppressed in exactly the cases where ShowShop would open the shop.
            if (shopUnlocked || hasActiveOffers)
                return;

            var text = TextManager.ParseAndFormat("shop_locked_tooltip", ConstantData.GetLevelForNextGameBonus( Core.PlayerProfile.Level, GameBonus.UnlockShop ) );
            Ui.Get<ModalController>().Tooltip.Show( go.transform, text );
            }

        public void ShowLockedShipTooltip( GameObject go )
            {
            if (Core.PlayerProfile.IsUnlocked( GameBonus.UnlockShip ))
                return;

            var text = TextManager.ParseAndFormat("ship_locked_tooltip", ConstantData.GetLevelForNextGameBonus( Core.PlayerProfile.Level, GameBonus.UnlockShip ) );
            Ui.Get<ModalController>().Tooltip.Show( go.transform, text );
            }

        public void ShowLockedQuestsTooltip( GameObject go )
            {
            if (Core.PlayerProfile.IsUnlocked( GameBonus.UnlockQuests ))
                return;

            var text = TextManager.ParseAndFormat("quests_locked_tooltip", ConstantData.GetLevelForNextGameBonus( Core.PlayerProfile.Level, GameBonus.UnlockQuests ) );
            Ui.Get<ModalController>().Tooltip.Show( go.transform, text );
            }

        public void ShowLockedMailTooltip( GameObject go )
            {
            if (Core.PlayerProfile.IsUnlocked( GameBonus.UnlockMail ))
                return;

            var text = TextManager.ParseAndFormat("mail_locked_tooltip", ConstantData.GetLevelForNextGameBonus( Core.PlayerProfile.Level, GameBonus.UnlockMail ) );
            Ui.Get<ModalController>().Tooltip.Show( go.transform, text );
            }

        #endregion

        #endregion

        public void UpdateButtonsState()
            {
            // Each button is marked locked when its bonus is not unlocked.
            UiUtils.SetLockButton( this._shipButton, ( !Core.PlayerProfile.IsUnlocked( GameBonus.UnlockShip ) ) );
            UiUtils.SetLockButton( this._cardsButton, ( !Core.PlayerProfile.IsUnlocked( GameBonus.UnlockCollection ) ) );

            var shopUnlocked = Core.PlayerProfile.IsUnlocked( GameBonus.UnlockShop );
            var hasActiveOffers = Core.PlayerProfile.ContextOfferManager.HasActiveOffers;

            // The shop and offers buttons also open up through active context offers, while the
            // resource shop button needs the shop bonus itself.
            UiUtils.SetLockButton( this._shopButton, ( !( shopUnlocked || hasActiveOffers ) ) );
            UiUtils.SetLockButton( this._offersButton, ( !( shopUnlocked || hasActiveOffers ) ) );
            UiUtils.SetLockButton( this._resourceShopButton, ( !( shopUnlocked ) ) );

            var questsAreUnlocked = Core.PlayerProfile.IsUnlocked( GameBonus.UnlockQuests );
            UiUtils.SetLockButton( this._tasksButton, !questsAreUnlocked );
            // The reward badge is refreshed only once quests are unlocked; until then it keeps
            // whatever state it had.
            if (questsAreUnlocked)
                {
                this.UpdateRewardCount();
                }

            UiUtils.SetLockButton( this._mailButton, ( !Core.PlayerProfile.IsUnlocked( GameBonus.UnlockMail ) ) );
            UiUtils.SetLockButton( this._leaguesButton, ( !Core.PlayerProfile.IsUnlocked( GameBonus.UnlockLeagues ) ) );

            this.UpdateRightButtons();
            }

        public void UpdateBoostStatus(bool active, TimeSpan remaining)
            {
            this.profileButtonView.SetBoostStatus(active, remaining);
            }

        private void UpdateRightButtons()
            {
            var profile = Core.PlayerProfile;
            var em = profile.GMEventManager;

            // Uses the non-short-circuit | so all four TryChangeActiveState calls run even after
            // one returns true; with || the later buttons could be left in their old state.
            var updated =
                // GM roll events
                this._gmEventsButton.TryChangeActiveState( em.GetRollEventsCount() > 0 ) |
                    this._gmTextsButton.TryChangeActiveState(em.GetTextEventsCount() > 0) | 
                    this._saleButton.TryChangeActiveState(profile.IsUnlocked(GameBonus.UnlockShop) && Core.PremiumShop.Sale)|
                    this._eventAreaButton.TryChangeActiveState(em.Zones.GetActive() != null);

            // Apply changes if needed
            if (updated)
                this._rightButtonsGrid.Reposition();
            }
        }
    }
