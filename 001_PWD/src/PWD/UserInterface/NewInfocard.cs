/*
 * Drives a card details window that keeps three InfocardView instances (left, center, right) and
 * lets the user drag sideways to step through a card or booster sequence supplied by the window
 * context. It also switches between Info, Fuse, Evolve and Runes modes, working with the
 * collection window's current info panel and tabs. It plays shard-assemble, fuse and evolve
 * animations that block swiping until they end or a tap skips them. Show rebuilds and lays out the
 * views, fills the center card and buttons, and pauses the session. Close runs after Hide(Buttons)
 * and an optional pre-close callback: it reports the pressed button, resyncs the collection,
 * unpauses and destroys the views, while Update advances the drag state kept in the swipe fields
 * every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PWD.Utils;
using PWD2;
using UnityEngine;
using System.Linq;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    /// <summary>
    /// Context, inherited from the window base, carries mode, buttons, price, swipe sources and
    /// callbacks; many members branch on Context.ViewMode to decide whether to read the local
    /// center view or the collection window's current info panel.
    /// </summary>
    public class NewInfocard : Window<InfocardWindowContext>
    {
        /// <summary>
        /// ActivateCategory parses a tab object's name, minus its first character, into one of
        /// these values, so tab object names must end in these exact member names.
        /// </summary>
        public enum ViewMode
        {
            Info,
            Fuse,
            Evolve,
            Runes
        }

        /// <summary>
        /// FillButtons tests each flag by masking. None is 1 rather than 0, so a value above 1
        /// means at least one other flag is set: Take|Close is 48 and can show the buttons frame,
        /// while None alone (1) hides it.
        /// </summary>
        [Flags]
        public enum Buttons
        {
            None = 1,
            FBShare = 4,
            Sell = 8,
            Take = 16,
            Close = 32,
            ForceTake = 64,
            Evolve = 128,
            Fuse = 256,
            Runes = 512,
            Buy = 1024,
            Info = 2048
        }

        /// <summary>
        /// Preview lowers all three views by DOWN_OFFSET; Collection turns on collection-tab
        /// syncing, marking swiped cards as not new and the settings button.
        /// </summary>
        public enum OpenedFromPlace
        {
            Unknown,
            Collection,
            Preview
        }

        /// <summary>
        /// Inspector-configured tab styling per mode: HighLightCategory turns on Active and turns
        /// off Deactevated for the current mode (the reverse for other modes), and FillButtons
        /// hides DisableOnLock while that mode's lock marker is active.
        /// </summary>
        [Serializable]
        public class CategorySelection
        {
            public ViewMode Mode;
            public List<GameObject> Active;
            public List<GameObject> Deactevated;
            public List<GameObject> DisableOnLock;
        }

        public const string FUSE_LETTER_LOCALIZATION_PREFIX = "fuse_level_letter_";

        /// <summary>
        /// Loader key loaded by EvolveAnim and released by UnloadEvolveAnim.
        /// </summary>
        private const string EVOLVE_PREFAB_NAME = "EvolveAnim";
        /// <summary>
        /// Loader key loaded by AssembleAnimation and released by UnloadShardsAnim.
        /// </summary>
        private const string SHARD_ANIM_PREFAB_NAME = "shard_card_fuse";
        /// <summary>
        /// Local Y given to all three views when opened from Preview, and 0 otherwise.
        /// </summary>
        private const int DOWN_OFFSET = -90;
        /// <summary>
        /// Drag distance, in UI units after pixel adjustment, that turns a press into a real swipe.
        /// </summary>
        private const float PRESWIPE_OFFSET = 20f;
        /// <summary>
        /// Glide speed after release, in UI units per unscaled second, so it still moves while the
        /// game is paused.
        /// </summary>
        private const float SWIPE_SPEED = 4000f;

        /// <summary>
        /// Filled by OnFuse with each mapped stat's fuse bonus and exposed through FuseStatsValues;
        /// entries are added or overwritten, never removed here.
        /// </summary>
        private readonly Dictionary<CardStat, StatData> _fuseStatsValues = new Dictionary<CardStat, StatData>();

        /// <summary>
        /// Enabled during the shard animation and disabled by its cleanup, by the skip path and by
        /// OnClose.
        /// </summary>
        [SerializeField] private GameObject _fuseAnimationCamera;
        
        [SerializeField] private EvolvePanel _evolvePanel;

        [SerializeField] private FusePanel _fusePanel;
        [SerializeField] private RunesPanel _runesPanel;
        [SerializeField] private GameObject _runesNotification;
        [SerializeField] private UILabel _runesNotificationLabel;

        [SerializeField] private GameObject _fuseNotification;

        [SerializeField] private GameObject _evolveNotification;
        [SerializeField] private GameObject _btnEvolve;
        [SerializeField] private GameObject _btnEvolveLock;
        [SerializeField] private GameObject _btnFuse;
        [SerializeField] private GameObject _btnFuseLock;
        [SerializeField] private GameObject _btnRunes;
        [SerializeField] private GameObject _btnRunesLock;

        [SerializeField] private GameObject _btnTake;
        [SerializeField] private GameObject _btnSell;
        [SerializeField] private GameObject _btnBuy;
        [SerializeField] private UILabel _cardPrice;
        [SerializeField] private UIAtlasedSprite _currencySprite;

        [SerializeField] private UIGrid _buttonsGrid;
        
        [SerializeField] private GameObject _assembleRoot;
        [SerializeField] private UIButtonAnimator _assembleBtn;
        [SerializeField] private UILabel _assemblePrice;
        
        [SerializeField] private List<CategorySelection> _tabPreferences;

        [SerializeField] private GameObject _backButtonFrame;
        [SerializeField] private GameObject _buttonsFrame;

        [SerializeField] private GameObject _blocker;

        [SerializeField] private Shader _grayShader;
        [SerializeField] private Shader _normalShader;

        /// <summary>
        /// True while a drag is tracked after passing PRESWIPE_OFFSET; InSwipe also covers the
        /// settling glide after release.
        /// </summary>
        private bool _swipeStarted;
        /// <summary>
        /// Whether Close should unpause: Show sets it only when a session manager exists and was
        /// not already paused, so a pause that existed before opening survives closing.
        /// </summary>
        private bool _needUnpause = true;
        /// <summary>
        /// Handle to the running FuseDelayd, kept so OnSkipFuse can stop that exact coroutine.
        /// </summary>
        private Coroutine _fuseDelayCoroutine;

        /// <summary>
        /// Copied from the context in Show and reused by every FillButtons refresh, including after
        /// swipes.
        /// </summary>
        private Buttons _buttons;
        private Action<Buttons> _actionCallback;
        private CardRole _currentCardRole;
        /// <summary>
        /// Card remembered on entering Runes mode; on leaving Runes or hiding, the collection tab
        /// is refocused on it and the field is cleared.
        /// </summary>
        private ICardInstance _prevCardInstance;

        /// <summary>
        /// Replaced by the instantiated evolve prefab in EvolveAnim and nulled by UnloadEvolveAnim;
        /// EvolveDelayd exits early when it is missing or inactive.
        /// </summary>
        [SerializeField] private GameObject _evoleAnimation;
        [SerializeField] private InfocardView _evolveAnimationView;

        [SerializeField] private GameObject _fuseAnimation;
        [SerializeField] private InfocardView _fuseAnimationView;
        [SerializeField] private GameObject _evolveBtnAnimation;

        /// <summary>
        /// Parent of the shard effect instance; Show and both fuse reveal paths remove all its
        /// children.
        /// </summary>
        [SerializeField] private GameObject _fuseAnimationsContainer;
        [SerializeField] private Animator _shardAnimation;
             
        public Dictionary<CardStat, StatData> FuseStatsValues { get { return _fuseStatsValues; } }

        public FusePanel FusePanel { get { return _fusePanel; } }

        public EvolvePanel EvolvePanel {
	        get { return _evolvePanel; }
        }

        public RunesPanel RunesPanel { get { return _runesPanel; } }

        /// <summary>
        /// Set by OnFuseUpdateAll and cleared by FuseDelayd or OnSkipFuse; CanSwipe refuses swipes
        /// while it is set.
        /// </summary>
        public bool FuseAnimationPlaying { get; private set; }

        /// <summary>
        /// Set in EvolveAnim and cleared by EvolveDelayd, OnSkipEvolve or a load error; Update
        /// sends taps to OnSkipEvolve while it is set.
        /// </summary>
        public bool EvolveAnimationPlaying { get; private set; }

        public GameObject FuseAnimationCamera { get { return _fuseAnimationCamera; } }

        public GameObject CardLevelProgressGO
        {
            get { return _centerView.LevelPgrogressbarGO; }
        }

        /// <summary>
        /// In Info mode the model comes from the local center view; in other modes it comes from
        /// the collection window's current info panel, where fuse, evolve and runes edits take
        /// place.
        /// </summary>
        public InfocardModel Model
        {
            get { return Context.ViewMode == ViewMode.Info ? _centerView.Model : Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().Model; }
        }

        /// <summary>
        /// True both while dragging and while the views glide to their target after release.
        /// </summary>
        public bool InSwipe
        {
            get { return _swipeStarted || _needTweakingSwipe; }
        }

        /// <summary>
        /// Same source rule as Model, so in non-Info modes this is the card shown in the collection
        /// info panel.
        /// </summary>
        public ICardInstance CardInstance
        {
            get { return Context.ViewMode == ViewMode.Info ? _centerView.CardInstance : Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().CardInstance; }
        }

        public EntityModifiers EntityModifiers
        {
            get { return _centerView.EntityModifiers; }
        }

        public InfocardView CurrentView
        {
            get { return _centerView; }
        }

        /// <summary>
        /// Views are created once here so members touching them work before the first Show; panels
        /// and the fuse camera start hidden.
        /// </summary>
        private void Awake()
        {
            _runesPanel.gameObject.SetActive(false);
            _fusePanel.gameObject.SetActive(false);
            FuseAnimationCamera.SetActive(false);
            LoadViewPrefabs();
        }

        public override void Show(InfocardWindowContext context)
        {
            // An already active window ignores Show, so a repeat call does not rebuild views or
            // reset state.
            if (gameObject.activeSelf)
            {
                return;
            }

            // Clears animation flags that a previous opening may have left set.
            _assembleAnimationPlaying = false;
            
            FuseAnimationPlaying = false;

            _fuseAnimationsContainer.transform.RemoveAllChildren();
            _fuseAnimation.SetActive(false);

            // Old views are destroyed and new ones created before PrepareSwipe, which measures the
            // new center view's border to place the side views.
            DestroyPrefabs();
            LoadViewPrefabs();
            PrepareSwipe();

            _buttons = context.Buttons;


            // Center view price, currency and pre-close callback come from Context; ExecuteSwipe
            // later copies them back from whichever view becomes centered.
            _centerView.Currency = Context.Currency;
            _centerView.Price = Context.CardPrice;
            _centerView.PreCloseCallback = Context.PreCloseCallback;

            _centerView.transform.SetLocalY(context.OpendeFrom == OpenedFromPlace.Preview ? DOWN_OFFSET : 0);
            _rightView.transform.SetLocalY(context.OpendeFrom == OpenedFromPlace.Preview ? DOWN_OFFSET : 0);
            _leftView.transform.SetLocalY(context.OpendeFrom == OpenedFromPlace.Preview ? DOWN_OFFSET : 0);

            // A booster context fills all three views from the booster swipe source; otherwise
            // only the center card is set here, and SetMode inside UpdateCardInstance refills the
            // side views.
            if (context.Booster == null)
            {
                UpdateCardInstance(context.CardInstance, context.CardType, context.EntityModifiers);
            }
            else
            {
                UpdateBooster();
            }

            _actionCallback = context.Callback;

            // Read before SetPause(true) so it reflects the state before this window paused the
            // session.
            _needUnpause = Core.SessionManager != null && !Core.SessionManager.IsPaused;
            SetPause(true);
            
            // Started after the center card is set, because the animation also drives the center
            // view's shard animation.
            if (Context.NeedPlayShardAnimation)
                StartCoroutine(AssembleAnimation());
        }

        /// <summary>
        /// Counts new rune cards across the whole collection: the badge shows only when the count
        /// is above zero and runes are not locked for this card, while the label always gets the
        /// count (3 new runes gives "3").
        /// </summary>
        public void UpdateNewRunesCount()
        {
            var newRunesCount = Core.PlayerProfile.Collection.AllCards().Count(instance => instance.Kind == CardInstanceKind.Rune && instance.IsNew);

            _runesNotification.SetActive(newRunesCount > 0 && !Model[InfocardBoolData.LockedRunes]);
            _runesNotificationLabel.text = newRunesCount.ToString();
        }
        
        /// <summary>
        /// True from the start of AssembleAnimation until it finishes or is skipped; both ends
        /// check it before unlocking input, so the lock taken at the start is released by only one
        /// of them, and Update routes taps to SkipAssembleAnimation while it is set.
        /// </summary>
        private bool _assembleAnimationPlaying;
        
        /// <summary>
        /// Locks input, polls the loader each frame until the shard prefab is ready, then plays it
        /// for two seconds before hiding and unloading it.
        /// </summary>
        private IEnumerator AssembleAnimation()
        {
            Ui.LockInput();
            _assembleAnimationPlaying = true;
            var job = Core.Loader.Load<GameObject>(SHARD_ANIM_PREFAB_NAME);
            while (job.State != JobState.Done)
            {
                yield return null;
            }

            // A load error releases the input lock and closes the whole window.
            if (!string.IsNullOrEmpty(job.Error))
            {
                Log.Error(LogChannels.Common, "Core.Loader returned null while loading prefab shard prefab");
                if (_assembleAnimationPlaying)
                {
                    _assembleAnimationPlaying = false;
                    Ui.UnLockInput();
                }
                OnClose();
                yield break;
            }

            // No error but no object ends the animation quietly and leaves the window open.
            if (!job.Result)
            {
                if (_assembleAnimationPlaying)
                {
                    _assembleAnimationPlaying = false;
                    Ui.UnLockInput();
                }
                yield break;
            }

            FuseAnimationCamera.gameObject.SetActive(true);

            var go = Instantiate(job.Result);
            go.transform.parent = _fuseAnimationsContainer.transform;
            go.transform.localScale = Vector3.one*0.115f;
            go.transform.localPosition = new Vector3(0f, 400f, 0f);
            _shardAnimation = go.GetComponent<Animator>();
            _shardAnimation.gameObject.SetActive(true);
            _fuseAnimationsContainer.SetActive(true);

            _fuseAnimationCamera.gameObject.SetActive(true);

            _shardAnimation.Play("shard_lavaflow");
            _centerView.PlayShardAnimation();
            Ui.PlaySound("shard_1");
            // A tap during the wait may already have run SkipAssembleAnimation, which did the
            // cleanup and unlock, so the flag is rechecked before repeating them.
            yield return new WaitForSeconds(2f);
            
            if (!_assembleAnimationPlaying)
                yield break;
            
            _shardAnimation.gameObject.SetActive(false);
            _fuseAnimationCamera.gameObject.SetActive(false);
            _fuseAnimationsContainer.SetActive(false);
            _assembleAnimationPlaying = false;
            StartCoroutine(UnloadShardsAnim());
            Ui.UnLockInput();
        }

        /// <summary>
        /// Acts only while the assemble flag is set, so a second tap does nothing; clearing the
        /// flag here makes the waiting AssembleAnimation exit at its post-wait check instead of
        /// cleaning up again.
        /// </summary>
        private void SkipAssembleAnimation()
        {
            if(!_assembleAnimationPlaying)
                return;
            
            _centerView.SkipAssembleAnimation();
            _assembleAnimationPlaying = false;
            StopCoroutine(AssembleAnimation());
            if (_shardAnimation)
                _shardAnimation.gameObject.SetActive(false);
            _fuseAnimationCamera.gameObject.SetActive(false);
            _fuseAnimationsContainer.SetActive(false);
            Ui.StopSound();
            Ui.UnLockInput();
            StartCoroutine(UnloadShardsAnim());
        }

        /// <summary>
        /// Sets the booster on the center view and fills the side views from the booster swipe
        /// source when the model reports a booster, or from the card swipe source otherwise. A side
        /// view keeps its previous content when the source returns nothing.
        /// </summary>
        private void UpdateBooster()
        {
            Enable();
            _centerView.SetBooster(Context.Booster);
            if (Model[InfocardBoolData.IsBooster])
            {
                var nextCard = GetNextBooster(false, _centerView.Booster);
                if (nextCard != null && nextCard.Card != null)
                {
                    _rightView.Currency = nextCard.Currency;
                    _rightView.Price = nextCard.Price;
                    _rightView.PreCloseCallback = nextCard.PreCloseCallback;
                    _rightView.SetBooster(nextCard.Card);
                }

                var prevCard = GetNextBooster(true, _centerView.Booster);
                if (prevCard != null && prevCard.Card != null)
                {
                    _leftView.Currency = prevCard.Currency;
                    _leftView.Price = prevCard.Price;
                    _leftView.PreCloseCallback = prevCard.PreCloseCallback;
                    _leftView.SetBooster(prevCard.Card);
                }
            }
            else
            {
                var nextCard = GetNextCard(false, _centerView.CardInstance);
                if (nextCard != null && nextCard.Card != null)
                {
                    _rightView.Currency = nextCard.Currency;
                    _rightView.Price = nextCard.Price;
                    _rightView.PreCloseCallback = nextCard.PreCloseCallback;
                    _rightView.SetCard(nextCard.Card, null, nextCard.Modifiers, Context.ViewMode, Context.OpendeFrom);
                }

                var prevCard = GetNextCard(true, _centerView.CardInstance);
                if (prevCard != null && prevCard.Card != null)
                {
                    _leftView.Currency = prevCard.Currency;
                    _leftView.Price = prevCard.Price;
                    _leftView.PreCloseCallback = prevCard.PreCloseCallback;
                    _leftView.SetCard(prevCard.Card, null, prevCard.Modifiers, Context.ViewMode, Context.OpendeFrom);
                }
            }

            SetMode(Context.ViewMode);
            FillButtons(_buttons);
        }

        /// <summary>
        /// Template for the three views built by LoadViewPrefabs.
        /// </summary>
        [SerializeField] private InfocardView _viewPrefab;

        /// <summary>
        /// ExecuteSwipe rotates these three references, so whichever view sits in the middle is
        /// always _centerView.
        /// </summary>
        private InfocardView _leftView;
        private InfocardView _centerView;
        private InfocardView _rightView;

        /// <summary>
        /// Resting local X of the side views, computed by PrepareSwipe, with _leftX = -_rightX;
        /// also used as swipe targets and scale references.
        /// </summary>
        private float _leftX;
        private float _rightX;

        /// <summary>
        /// True after release while the views glide toward _offsetTarget; cleared once within 100
        /// units.
        /// </summary>
        private bool _needTweakingSwipe;

        /// <summary>
        /// Horizontal displacement applied to all three views, in UI units; negative means dragged
        /// left.
        /// </summary>
        private float _currentSwipeOffset;
        /// <summary>
        /// UIRoot pixel size adjustment that converts screen pixels of mouse movement into UI
        /// units.
        /// </summary>
        private float _adjustment;
        /// <summary>
        /// True after a press that may become a swipe, until movement passes PRESWIPE_OFFSET or the
        /// button is released.
        /// </summary>
        private bool _preswipe;
        /// <summary>
        /// Where a released swipe settles: 0 to snap back, or _leftX/_rightX to complete a move to
        /// the neighbour.
        /// </summary>
        private float _offsetTarget;

        /// <summary>
        /// Screen position of the press, reset when the swipe starts so the drag offset begins at
        /// zero.
        /// </summary>
        Vector2 _touchPosition;

        /// <summary>
        /// Creates three children from the same prefab; the order only decides which field gets
        /// which instance.
        /// </summary>
        private void LoadViewPrefabs()
        {
            var obj = NGUITools.AddChild(gameObject, _viewPrefab.gameObject);
            _centerView = obj.GetComponent<InfocardView>();

            obj = NGUITools.AddChild(gameObject, _viewPrefab.gameObject);
            _leftView = obj.GetComponent<InfocardView>();

            obj = NGUITools.AddChild(gameObject, _viewPrefab.gameObject);
            _rightView = obj.GetComponent<InfocardView>();
        }

        /// <summary>
        /// Destroys immediately rather than at frame end, so Show can add fresh children in the
        /// same call. Unity compares destroyed objects as null, so a later call skips views already
        /// gone, as when Show follows Close.
        /// </summary>
        private void DestroyPrefabs()
        {
            if (_centerView != null)
            {
                _centerView.gameObject.SetActive(false);
                DestroyImmediate(_centerView.gameObject);
            }
            if (_leftView != null)
            {
                _leftView.gameObject.SetActive(false);
                DestroyImmediate(_leftView.gameObject);
            }
            if (_rightView != null)
            {
                _rightView.gameObject.SetActive(false);
                DestroyImmediate(_rightView.gameObject);
            }
        }

        /// <summary>
        /// Side views are placed one card width plus the free space beyond the screen middle:
        /// rightX = stage/2 + (stage - card)/2 + card/2, which equals stage. For a 1000 px screen
        /// with adjustment 1.5, stage and _rightX are 1500 and _leftX is -1500, whatever the card
        /// width.
        /// </summary>
        private void PrepareSwipe()
        {
            var root = NGUITools.FindInParents<UIRoot>(gameObject);
            var stage = Screen.width * root.pixelSizeAdjustment;

            var size = NGUIMath.CalculateRelativeWidgetBounds(_centerView.Border.transform);
            var cardWidth = size.size.x;
            _adjustment = root.pixelSizeAdjustment;

            var freeSpace = (stage - cardWidth) / 2;

            _rightX = stage / 2 + freeSpace + cardWidth / 2;
            _leftX = -_rightX;

            _leftView.transform.SetLocalX(_leftX);
            _rightView.transform.SetLocalX(_rightX);

            // Applies SwipeScale at the current offset; at offset 0 this gives the center scale 1
            // and the side views 0.3.
            if (Ui.IsNeedToAdjustAspect)
            {
                SwipeScale();
            }
        }

        /// <summary>
        /// Logs and returns, leaving the views unchanged, when neither an instance nor a type is
        /// given. Otherwise it refreshes the center view, flags the runes panel to reload
        /// collection and sockets, and reapplies mode and buttons; SetMode in turn refills the side
        /// cards.
        /// </summary>
        public void UpdateCardInstance(ICardInstance cardInstance, CardType cardType, EntityModifiers modifiers)
        {
            if (cardInstance == null && cardType == null)
            {
                Log.Error(LogChannels.Dialog, "CardInstance and CardType are null, cannot show infocard.");
                return;
            }

            Enable();
            _centerView.SetCard(cardInstance, cardType, modifiers, Context.ViewMode, Context.OpendeFrom);
            _runesPanel.NeedUpdateCollection = true;
            _runesPanel.NeedUpdateSockets = true;

            SetMode(Context.ViewMode);
            FillButtons(_buttons);
        }

        /// <summary>
        /// Returns outside Info because SetMode hides all three views in other modes; a side view
        /// keeps its previous card when the swipe source has no neighbour.
        /// </summary>
        public void UpdateSideCards()
        {
            if (Context.ViewMode != ViewMode.Info)
            {
                return;
            }

            var nextCard = GetNextCard(false, _centerView.CardInstance);
            if (nextCard != null && nextCard.Card != null)
            {
                _rightView.Currency = nextCard.Currency;
                _rightView.Price = nextCard.Price;
                _rightView.PreCloseCallback = nextCard.PreCloseCallback;
                _rightView.SetCard(nextCard.Card, null, nextCard.Modifiers, Context.ViewMode, Context.OpendeFrom);
            }

            var prevCard = GetNextCard(true, _centerView.CardInstance);
            if (prevCard != null && prevCard.Card != null)
            {
                _leftView.Currency = prevCard.Currency;
                _leftView.Price = prevCard.Price;
                _leftView.PreCloseCallback = prevCard.PreCloseCallback;
                _leftView.SetCard(prevCard.Card, null, prevCard.Modifiers, Context.ViewMode, Context.OpendeFrom);
            }
        }

        /// <summary>
        /// When the collection window is involved, refocuses its tab on the card remembered for
        /// Runes, or else on the current card, then clears all swipe flags so the next opening
        /// starts idle.
        /// </summary>
        public override void Hide(bool overlap)
        {
            _fusePanel.Hide();
            var collectionWindow = Ui.Get<WindowController>().CollectionWindow;

            if (collectionWindow.Enabled || Context.OpendeFrom == OpenedFromPlace.Collection)
            {
                var instance = _prevCardInstance == null ? CardInstance : _prevCardInstance;

                collectionWindow.GetCurrentCollectionInfo().gameObject.SetActive(false);
                var tab = collectionWindow.GetTab(CollectionWindow.GetKindFromCard(instance));
                tab.Mode = CollectionWindow.Mode.CollectionWithInfo;
                tab.gameObject.SetActive(false);
                collectionWindow.SyncTabAndTrySetInfoFocus(CollectionWindow.GetKindFromCard(instance), instance);
                _prevCardInstance = null;
            }

            _preswipe = false;
            _swipeStarted = false;
            _needTweakingSwipe = false;

            Disable();
        }

        /// <summary>
        /// Asks the same source that Model and CardInstance read for the current Context mode.
        /// </summary>
        private bool NeedSwitchModeToInfo(ViewMode mode)
        {
            return Context.ViewMode == ViewMode.Info ? _centerView.NeedSwitchModeToInfo(mode) : Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().NeedSwitchModeToInfo(mode);
        }

        /// <summary>
        /// Central mode switch: it may fall back to Info when the card cannot use the requested
        /// mode, hides the three views outside Info, restores collection focus when not in Runes,
        /// and sets up the panel for the chosen mode. Context.ViewMode is written only after the
        /// switch, so code inside it that reads Model or CardInstance still uses the previous
        /// mode's source.
        /// </summary>
        public void SetMode(ViewMode mode)
        {
            _evolvePanel.Hide();
            if (NeedSwitchModeToInfo(mode))
            {
                mode = ViewMode.Info;
            }

            if (mode != ViewMode.Info)
            {
                _centerView.gameObject.SetActive(false);
                _leftView.gameObject.SetActive(false);
                _rightView.gameObject.SetActive(false);
            }

            var collectionWindow = Ui.Get<WindowController>().CollectionWindow;
            _evolveBtnAnimation.SetActive(false);
            // Any mode other than Runes refocuses the collection on the card remembered for Runes
            // and hides the runes panel.
            if (mode != ViewMode.Runes)
            {
                if (_prevCardInstance != null)
                {
                    collectionWindow.GetCurrentCollectionInfo().gameObject.SetActive(false);
                    var tab = collectionWindow.GetTab(CollectionWindow.GetKindFromCard(_prevCardInstance));
                    tab.Mode = CollectionWindow.Mode.CollectionWithInfo;
                    tab.gameObject.SetActive(false);
                    collectionWindow.SyncTabAndTrySetInfoFocus(CollectionWindow.GetKindFromCard(_prevCardInstance), _prevCardInstance);
                    _prevCardInstance = null;
                }

                _runesPanel.Hide();
            }


            switch (mode)
            {
                case ViewMode.Info:
                    _centerView.gameObject.SetActive(true);
                    _leftView.gameObject.SetActive(true);
                    _rightView.gameObject.SetActive(true);

                    // The center view is refilled from CardInstance while Context still holds the
                    // previous mode, so returning from Fuse, Evolve or Runes takes the card from
                    // the collection info panel with its changes.
                    if (!Model[InfocardBoolData.IsBooster])
                    {
                        _centerView.SetCard(CardInstance, null, EntityModifiers, mode, Context.OpendeFrom);
                    }
                    else
                    {
                        _centerView.SetBooster(Context.Booster);
                    }

                    _centerView.SetMode(mode);
                    _rightView.SetMode(mode);
                    _leftView.SetMode(mode);

                    if (collectionWindow.isActiveAndEnabled)
                    {
                        collectionWindow.Hide(false);
                    }

                    // Puts the collection tab back into its with-info mode, resyncs it and returns
                    // its info panel to Info while leaving both hidden.
                    if (collectionWindow.Enabled || Context.OpendeFrom == OpenedFromPlace.Collection)
                    {
                        collectionWindow.GetCurrentCollectionInfo().gameObject.SetActive(false);
                        var tab = collectionWindow.GetTab(CollectionWindow.GetKindFromCard(CardInstance));
                        tab.Mode = CollectionWindow.Mode.CollectionWithInfo;
                        tab.SyncWithCollection(null);
                        tab.gameObject.SetActive(false);
                        collectionWindow.GetCurrentCollectionInfo().SetMode(ViewMode.Info);
                    }

                    _fusePanel.Hide();
                    UpdateSideCards();
                    break;
                case ViewMode.Fuse:

                    // The fuse panel works on the collection info panel's card, with
                    // OnFuseUpdateAll and OnFuse passed as handlers.
                    _fusePanel.Show(Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().CardInstance, OnFuseUpdateAll, OnFuse);
                    collectionWindow.GetCurrentCollectionInfo().SetUpgradeBtnVisibility(false);
                    collectionWindow.GetCurrentCollectionInfo().SetMode(ViewMode.Fuse);

                    Ui.Get<CommonUiController>().Notification.Show(TextManager.GetText("select_cards_for_fuse_notification"), 1f);

                    break;
                case ViewMode.Evolve:
                    _fusePanel.Hide();

                    _evolvePanel.Show(Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().CardInstance, OnEvolveUpdateAll);


                    collectionWindow.GetTab(CollectionWindow.GetKindFromCard(CardInstance)).gameObject.SetActive(false);
                    collectionWindow.GetCurrentCollectionInfo().gameObject.SetActive(true);


                    collectionWindow.GetCurrentCollectionInfo().SetUpgradeBtnVisibility(false);
                    collectionWindow.GetCurrentCollectionInfo().SetMode(ViewMode.Evolve);

                    collectionWindow.SyncTabAndTrySetInfoFocus(CollectionWindow.GetKindFromCard(CardInstance), CardInstance);
                    Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().SetUpgradeMarkVisibility(false);

                    break;
                case ViewMode.Runes:
                    // Remembered only on the first entry, so repeated SetMode(Runes) calls keep
                    // the original card for later refocusing.
                    if (_prevCardInstance == null)
                    {
                        _prevCardInstance = CardInstance;
                    }

                    _fusePanel.Hide();
                    collectionWindow.GetTab(CollectionWindow.GetKindFromCard(CardInstance)).gameObject.SetActive(false);
                    collectionWindow.GetCurrentCollectionInfo().gameObject.SetActive(true);
                    collectionWindow.GetCurrentCollectionInfo().SetUpgradeBtnVisibility(false);
                    // The runes panel's first handler refreshes the collection panel's rune stats
                    // and reapplies the card to this window's center view.
                    _runesPanel.Show(() =>
                    {
                        collectionWindow.GetCurrentCollectionInfo().FillRunesStats();
                        UpdateCardInstance(CardInstance, null, null);
                    }, collectionWindow.GetCurrentCollectionInfo().UpdateStats);
                    collectionWindow.GetCurrentCollectionInfo().SetMode(ViewMode.Runes);
                    break;
            }

            // Stored only now; from here on Model and CardInstance follow the new mode.
            Context.ViewMode = mode;
            UpdateSideCards();
            FillAssemble();

            _centerView.BtnSettings.SetActive(Context.ViewMode == ViewMode.Info && Context.OpendeFrom == OpenedFromPlace.Collection);
            _centerView.BtnShare.SetActive(false);
            HighLightCategory();

            // Evolve badge needs the card not locked for evolve, an evolve upgrade available in
            // the collection and the Evolve tab not open; the fuse badge adds the player's fuse
            // unlock.
            _evolveNotification.SetActive(!Model[InfocardBoolData.LockedEvolve] && Core.PlayerProfile.Collection.HasEvolveUpgrade(CardInstance) && Context.ViewMode != ViewMode.Evolve);
            _fuseNotification.SetActive(!Model[InfocardBoolData.LockedFuse] && Core.PlayerProfile.Collection.HasFuseUpgrade(CardInstance) && Context.ViewMode != ViewMode.Fuse && Core.PlayerProfile.IsUnlocked(GameBonus.UnlockFuse));
            if (Context.Booster != null)
            {
                return;
            }
        }

        private void FillAssemble()
        {
            _assembleRoot.SetActive(false);
        }

        /// <summary>
        /// For each stat mapped to this card kind, stores the fuse bonus when its value is positive
        /// or its extra value exists and is positive (value 0 with extra 5 is stored). It then asks
        /// the collection panel and the center view to redraw fuse stats. Stats with no bonus are
        /// skipped, leaving any value stored earlier.
        /// </summary>
        private void OnFuse()
        {
            var statsToShowOnPrevCard = InfocardView.StatsFuseMapping.Where(tuple => tuple.Item1 == Model.Kind);

            foreach (var statsFuseMapping in statsToShowOnPrevCard)
            {
                StatData statFuseBonus = InfocardStatHelpers.GetStatFuseBonus(statsFuseMapping.Item2, CardInstance);

                if ((statFuseBonus.Value > 0 || (statFuseBonus.AddValue != null && statFuseBonus.AddValue > 0)))
                {
                    _fuseStatsValues[statsFuseMapping.Item2] = statFuseBonus;
                }
            }

            Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().UpdateFuseStats();
            _centerView.UpdateFuseStats();

        }

        public void ShowBackButtonAnimated()
        {
            _buttonsFrame.transform.parent.GetComponent<Animation>().Play("show_buttons");
        }

        private void OnEvolveUpdateAll(ICardInstance cardInstance)
        {
            StartCoroutine(EvolveAnim(cardInstance));
        }
        
        /// <summary>
        /// Locks input, hides buttons and views, loads the evolve prefab and pauses one second
        /// before starting EvolveDelayd, which reveals the result 4.5 seconds later unless a tap
        /// skips. Card data and the Info mode are refreshed while the animation covers the screen.
        /// </summary>
        private IEnumerator EvolveAnim(ICardInstance cardInstance)
        {
            Ui.LockInput();

            EvolveAnimationPlaying = true;
            _centerView.gameObject.SetActive(false);
            // The center view gets the card in Fuse mode while hidden; the final Info presentation
            // comes from the reveal or skip path.
            _centerView.SetCard(CardInstance, null, null, ViewMode.Fuse, OpenedFromPlace.Collection);
            _buttonsFrame.transform.parent.GetComponent<Animation>().Play("hide_buttons");
            _backButtonFrame.gameObject.SetActive(false);
            var leftCard = GetNextCard(true, CardInstance);
            if (leftCard != null && leftCard.Card != null)
            {
                _leftView.SetCard(leftCard.Card, null, leftCard.Modifiers, Context.ViewMode, Context.OpendeFrom);
            }

            var rightCard = GetNextCard(false, CardInstance);
            if (rightCard != null && rightCard.Card != null)
            {
                _rightView.SetCard(rightCard.Card, null, rightCard.Modifiers, Context.ViewMode, Context.OpendeFrom);
            }

            Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().gameObject.SetActive(false);
            Ui.Get<WindowController>().CollectionWindow.Hide(false);
            _evolvePanel.Hide();

            _centerView.gameObject.SetActive(false);

            var job = Core.Loader.Load<GameObject>(EVOLVE_PREFAB_NAME);
            while (job.State != JobState.Done)
            {
                yield return null;
            }

            yield return new WaitForSeconds(1f);

            // Started before the error check; if the load failed, EvolveDelayd finds no active
            // animation after its wait and exits.
            StartCoroutine(EvolveDelayd(cardInstance));

            if (!string.IsNullOrEmpty(job.Error))
            {
                Log.Error(LogChannels.Common, "Core.Loader returned null while loading prefab evolve prefab");
                EvolveAnimationPlaying = false;
                Ui.UnLockInput();
                OnClose();
                yield break;
            }

            // The instance replaces the serialized field and its InfocardView is found among its
            // children; that view gets the skip handler so the animation itself can trigger
            // OnSkipEvolve.
            _evoleAnimation = Instantiate(job.Result);
            _evoleAnimation.transform.parent = transform;
            _evoleAnimation.transform.localScale = Vector3.one * 100f;
            _evolveAnimationView = _evoleAnimation.GetComponentInChildrenRecursivly<InfocardView>();
            _evolveAnimationView.SetOnSkipEvolve(OnSkipEvolve);
            _evoleAnimation.SetActive(true);
            _evolveAnimationView.SetCard(CardInstance, null, null, ViewMode.Info, OpenedFromPlace.Collection);
            _evolveAnimationView.ShowEvolveResultInDescription();
            // Music is lowered while the evolve sound plays; EvolveDelayd and OnSkipEvolve restore
            // it.
            AudioManager.Instance.SetMusicVolume(0.2f);
            Ui.PlaySound("evolve");

            // Data is refreshed and Info mode applied behind the animation; SetMode reactivates
            // the center view, so it is hidden again right after.
            UpdateAllInfo(cardInstance, null, false);
            SetMode(ViewMode.Info);

            _centerView.gameObject.SetActive(false);

            Ui.UnLockInput();
        }

        /// <summary>
        /// Destroys the instance and clears both references, releases the loader entry, waits for
        /// Unity to unload unused assets, then forces a garbage collection.
        /// </summary>
        private IEnumerator UnloadEvolveAnim()
        {
            if (_evoleAnimation != null)
            {
                DestroyImmediate(_evoleAnimation.gameObject);
                _evoleAnimation = null;
                _evolveAnimationView = null;
            }
            
            Core.Loader.Unload(EVOLVE_PREFAB_NAME);
            var clear = Resources.UnloadUnusedAssets();
            yield return clear;
            GC.Collect();
        }
        
        private IEnumerator UnloadShardsAnim()
        {
            if (_shardAnimation != null)
            {
                DestroyImmediate(_shardAnimation.gameObject);
                _shardAnimation = null;
            }
            
            Core.Loader.Unload(SHARD_ANIM_PREFAB_NAME);
            var clear = Resources.UnloadUnusedAssets();
            yield return clear;
            GC.Collect();
        }

        /// <summary>
        /// Shows the evolved card at once with animated stats. Deactivating the animation object
        /// also makes a pending EvolveDelayd exit at its check. It does nothing unless the
        /// animation is flagged as playing and its view exists.
        /// </summary>
        public void OnSkipEvolve()
        {
            if (!EvolveAnimationPlaying)
            {
                return;
            }

            if (_evolveAnimationView == null)
            {
                return;
            }

            StopCoroutine(EvolveDelayd(_evolveAnimationView.CardInstance));
            
            _centerView.gameObject.SetActive(true);
            _centerView.SetCard(_evolveAnimationView.CardInstance, null, null, ViewMode.Info, OpenedFromPlace.Collection);
            _centerView.ShowStatsAnimated();
            _centerView.ShowEvolveResultInDescription();
            _evoleAnimation.SetActive(false);

            _buttonsFrame.transform.parent.GetComponent<Animation>().Play("show_buttons");
            _backButtonFrame.SetActive(true);

            EvolveAnimationPlaying = false;
            Ui.StopSound();
            AudioManager.Instance.ResetMusicVolume();
            
            StartCoroutine(UnloadEvolveAnim());
        }

        /// <summary>
        /// Stops the pending FuseDelayd through its stored handle and performs the same reveal at
        /// once. It runs its steps whenever it is called, without checking FuseAnimationPlaying.
        /// </summary>
        public void OnSkipFuse()
        {
            if (_fuseDelayCoroutine != null)
            {
                StopCoroutine(_fuseDelayCoroutine);
                _fuseDelayCoroutine = null;
            }
            _centerView.gameObject.SetActive(true);
            _centerView.SetCard(_fuseAnimationView.CardInstance, null, null, ViewMode.Info, OpenedFromPlace.Collection);
            _centerView.ShowStatsAnimated();
            _centerView.ShowFuseResultInDescription();
            _fuseAnimation.SetActive(false);

            _buttonsFrame.transform.parent.GetComponent<Animation>().Play("show_buttons");
            _backButtonFrame.SetActive(true);
            _fuseAnimationsContainer.transform.RemoveAllChildren();
            _fuseAnimationsContainer.SetActive(false);
            FuseAnimationPlaying = false;
            AudioManager.Instance.ResetMusicVolume();
            Ui.StopSound();
        }

        /// <summary>
        /// After 4.5 seconds it reveals the card unless the animation object is gone or already
        /// hidden by a skip. The end-of-frame wait lets the revealed center view render once before
        /// the animation object is hidden.
        /// </summary>
        private IEnumerator EvolveDelayd(ICardInstance card)
        {
            yield return new WaitForSeconds(4.5f);

            if (_evoleAnimation == null || !_evoleAnimation.activeSelf)
            {
                yield break;
            }

            _centerView.gameObject.SetActive(true);
            _centerView.SetCard(card, null, null, ViewMode.Info, OpenedFromPlace.Collection);
            _centerView.ShowStatsAnimated();
            _centerView.ShowEvolveResultInDescription();
            yield return new WaitForEndOfFrame();
            _evoleAnimation.SetActive(false);

            _buttonsFrame.transform.parent.GetComponent<Animation>().Play("show_buttons");
            _backButtonFrame.gameObject.SetActive(true);

            AudioManager.Instance.ResetMusicVolume();
            EvolveAnimationPlaying = false;
            StartCoroutine(UnloadEvolveAnim());
        }

        /// <summary>
        /// Same timing as EvolveDelayd, but also animates the card count, clears the shard
        /// container and leaves unloading to nothing, since the fuse animation object is reused
        /// rather than loaded.
        /// </summary>
        private IEnumerator FuseDelayd(ICardInstance card)
        {
            yield return new WaitForSeconds(4.5f);

            if (!_fuseAnimation.activeSelf)
            {
                yield break;
            }

            _centerView.gameObject.SetActive(true);
            _centerView.SetCard(card, null, null, ViewMode.Info, OpenedFromPlace.Collection);
            _centerView.ShowStatsAnimated();
            _centerView.ShowFuseResultInDescription();
            StartCoroutine(_centerView.ShowCountAnimated());
            yield return new WaitForEndOfFrame();
            _fuseAnimation.SetActive(false);

            _buttonsFrame.transform.parent.GetComponent<Animation>().Play("show_buttons");
            _backButtonFrame.SetActive(true);
            _fuseAnimationsContainer.transform.RemoveAllChildren();
            _fuseAnimationsContainer.SetActive(false);
            AudioManager.Instance.ResetMusicVolume();
            FuseAnimationPlaying = false;
        }

        /// <summary>
        /// Starts the fuse sequence in one frame: it hides collection UI and buttons, shows the
        /// fuse animation view with the card, refreshes data and forces Info mode behind it, then
        /// schedules FuseDelayd. Input is not locked; FuseAnimationPlaying is what stops swiping
        /// meanwhile.
        /// </summary>
        private void OnFuseUpdateAll(ICardInstance cardInstance)
        {
            FuseAnimationPlaying = true;
            AudioManager.Instance.SetMusicVolume(0.2f);
            _fuseAnimationsContainer.transform.RemoveAllChildren();
            _fuseAnimationsContainer.SetActive(true);
            _centerView.gameObject.SetActive(true);
            _centerView.SetCard(CardInstance, null, null, ViewMode.Fuse, OpenedFromPlace.Collection);
            Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().gameObject.SetActive(false);
            Ui.Get<WindowController>().CollectionWindow.Hide(false);
            FusePanel.Hide();

            _buttonsFrame.transform.parent.GetComponent<Animation>().Play("hide_buttons");

            _backButtonFrame.SetActive(false);
            // Side views are refilled so the neighbours match the fused card when the reveal shows
            // them.
            var leftCard = GetNextCard(true, CardInstance);
            if (leftCard != null && leftCard.Card != null)
            {
                _leftView.SetCard(leftCard.Card, null, leftCard.Modifiers, Context.ViewMode, Context.OpendeFrom);
            }

            var rightCard = GetNextCard(false, CardInstance);
            if (rightCard != null && rightCard.Card != null)
            {
                _rightView.SetCard(rightCard.Card, null, rightCard.Modifiers, Context.ViewMode, Context.OpendeFrom);
            }

            _fuseAnimation.SetActive(true);

            _fuseAnimationView.SetCard(CardInstance, null, null, ViewMode.Info, OpenedFromPlace.Collection);
            _fuseAnimationView.ShowFuseResultInDescription();
            StartCoroutine(_fuseAnimationView.PlayFuseAnimation());

            UpdateAllInfo(cardInstance, null, false);
            SetMode(ViewMode.Info);
            _centerView.ShowFuseResultInDescription();

            _centerView.gameObject.SetActive(false);

            Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().gameObject.SetActive(false);
            Ui.Get<WindowController>().CollectionWindow.Hide(false);

            // The handle is kept so OnSkipFuse can stop this reveal.
            _fuseDelayCoroutine = StartCoroutine(FuseDelayd(cardInstance));

        }

        /// <summary>
        /// Fades stats out, waits the delay (0.4 s by default), switches mode, then hides stats and
        /// the settings and share buttons on the new center view and puts the collection tab back
        /// into its with-info mode.
        /// </summary>
        private IEnumerator SwitchModeDelayed(ViewMode mode, float delay = 0.4f)
        {
            _centerView.HideAllStatsAnimated();
            yield return new WaitForSeconds(delay);
            SetMode(mode);
            _centerView.HideAllStatsAnimated();
            _centerView.BtnSettings.SetActive(false);
            _centerView.BtnShare.SetActive(false);

            Ui.Get<WindowController>().CollectionWindow.GetTab(CollectionWindow.GetKindFromCard(CardInstance)).Mode = CollectionWindow.Mode.CollectionWithInfo;
            UpdateSideCards();
        }

        private void OnSelectRune()
        {
            _centerView.OnSelectRune(RunesPanel.SingleRune);
        }

        /// <summary>
        /// With the Fuse mode current, the Fuse tab's Active objects turn on and its Deactevated
        /// ones off, while every other tab gets the reverse.
        /// </summary>
        private void HighLightCategory()
        {
            foreach (var tab in _tabPreferences)
            {
                foreach (var goToEnable in tab.Deactevated)
                {
                    goToEnable.SetActive(tab.Mode != Context.ViewMode);
                }
                foreach (var goToDisable in tab.Active)
                {
                    goToDisable.SetActive(tab.Mode == Context.ViewMode);
                }

            }
        }

        public void UpdateButtons()
        {
            FillButtons(_buttons);
        }

        /// <summary>
        /// Refreshes share and settings buttons on all three views, then shows each action button
        /// from the flags and each lock marker from the model. Lock markers are set before the tab
        /// loop below reads their active state, so that order matters.
        /// </summary>
        private void FillButtons(Buttons buttons)
        {
            _centerView.BtnShareCheckVisability();
            _centerView.BtnSettingsCheckVisability();
            
            _rightView.BtnShareCheckVisability();
            _rightView.BtnSettingsCheckVisability();
            
            _leftView.BtnShareCheckVisability();
            _leftView.BtnSettingsCheckVisability();
            
            // Flag test by mask: with Fuse|Close (288), the Evolve bit is absent and the evolve
            // button hides.
            _btnEvolve.SetActive((buttons & Buttons.Evolve) == Buttons.Evolve);
            _btnEvolveLock.SetActive(Model[InfocardBoolData.LockedEvolve]);
            _btnFuse.SetActive((buttons & Buttons.Fuse) == Buttons.Fuse);
            _btnFuseLock.SetActive(Model[InfocardBoolData.LockedFuse]);
            _btnRunes.SetActive((buttons & Buttons.Runes) == Buttons.Runes);
            _btnRunesLock.SetActive(Model[InfocardBoolData.LockedRunes]);
            _btnTake.SetActive((buttons & Buttons.Take) == Buttons.Take || (buttons & Buttons.ForceTake) == Buttons.ForceTake);
            // Sell needs the Sell flag without the Evolve flag, and a card that is neither a
            // resource nor a shard; Sell|Evolve hides it.
            _btnSell.SetActive((buttons & Buttons.Sell) == Buttons.Sell && (buttons & Buttons.Evolve) != Buttons.Evolve && CardInstance.Kind != CardInstanceKind.Resource && !CardInstance.IsShard);
            _evolveNotification.SetActive(!Model[InfocardBoolData.LockedEvolve] && Core.PlayerProfile.Collection.HasEvolveUpgrade(CardInstance) && Context.ViewMode != ViewMode.Evolve);
            _fuseNotification.SetActive(!Model[InfocardBoolData.LockedFuse] && Core.PlayerProfile.Collection.HasFuseUpgrade(CardInstance) && Context.ViewMode != ViewMode.Fuse && Core.PlayerProfile.IsUnlocked(GameBonus.UnlockFuse));

            // Buy needs both the flag and a positive price; the price label is written even when
            // the button stays hidden.
            var needBuyBtn = (buttons & Buttons.Buy) == Buttons.Buy && Context.CardPrice > 0;
            _btnBuy.SetActive(needBuyBtn);
            _cardPrice.text = Context.CardPrice.ToString();
            if (needBuyBtn)
            {
                var spriteName = string.Empty;
                switch (Context.Currency)
                {
                    case ResourceTypes.Prime:
                        spriteName = "silvercoin_icon";
                        break;
                    case ResourceTypes.Premium:
                        spriteName = "money_icon";
                        break;
                    default:
                        // An unhandled currency only logs, and the empty sprite name is still
                        // applied.
                        Log.Warning(LogChannels.Dialog, "{0} icon is not implemented", Context.Currency);
                        break;
                }
                _currencySprite.SetSpriteName(spriteName);
                _currencySprite.ForceRedrawAndSnap();
                // Fits the icon to a height of 58 keeping its aspect: an 80x40 sprite becomes
                // 116x58. The width is computed before the height changes and uses integer
                // division.
                const int spriteHeight = 58;
                var width = _currencySprite.width * spriteHeight / _currencySprite.height;
                _currencySprite.height = spriteHeight;
                _currencySprite.width = width;
            }

            foreach (var tab in _tabPreferences)
            {
                GameObject lockBtn = null;
                switch (tab.Mode)
                {
                    case ViewMode.Fuse:
                        lockBtn = _btnFuseLock;
                        break;
                    case ViewMode.Evolve:
                        lockBtn = _btnEvolveLock;

                        break;
                    case ViewMode.Runes:
                        lockBtn = _btnRunesLock;

                        break;
                }
                // Tabs for modes without a lock marker, such as Info, are left untouched.
                if (lockBtn != null)
                {
                    foreach (var disableLock in tab.DisableOnLock)
                    {
                        disableLock.SetActive(!lockBtn.activeSelf);
                    }
                }
            }

            UpdateNewRunesCount();

            // Shows the player-level lock only when the feature is not yet unlocked and the card
            // itself is not locked for it, so both lock kinds never show together.
            UiUtils.SetLockButton(_btnEvolve, !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockEvolve) && !Model[InfocardBoolData.LockedEvolve]);
            UiUtils.SetLockButton(_btnRunes, !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockRunes) && !Model[InfocardBoolData.LockedRunes]);
            UiUtils.SetLockButton(_btnFuse, !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockFuse) && !Model[InfocardBoolData.LockedFuse]);

            // The frame needs a real button flag, a Collection opening, and a card that is neither
            // a shard nor flagged enchante.
            _buttonsFrame.gameObject.SetActive((int) buttons > 1 && Context.OpendeFrom == OpenedFromPlace.Collection && !Model[InfocardBoolData.IsShard] && !Model[InfocardBoolData.IsEnchante]);
            _buttonsGrid.Reposition();
        }

        /// <summary>
        /// Refreshes the center view and the collection card view, and falls back to Info when the
        /// center card no longer supports the current mode; otherwise the buttons are refreshed
        /// directly.
        /// </summary>
        private void UpdateAllInfo(ICardInstance cardInstance, EntityModifiers modifiers, bool needAnimateFuse)
        {
            _centerView.UpdateAllInfo(cardInstance, modifiers, needAnimateFuse);
            var collectionWindow = Ui.Get<WindowController>().CollectionWindow;
            collectionWindow.GetCurrentCollectionInfo().SetCardView(collectionWindow.GetCardView(CollectionWindow.GetKindFromCard(cardInstance), cardInstance));
            if (_centerView.NeedSwitchModeToInfo(Context.ViewMode))
            {
                SetMode(ViewMode.Info);
            }

            FillButtons(_buttons);
        }

        /// <summary>
        /// Reports the button to the caller, closes the window, then resyncs the collection unless
        /// it is in Deck mode. After a sale the card is gone, so info resets to the first card;
        /// otherwise the tab refocuses on the card, falling back to the first. It then returns the
        /// info panel to Info, unpauses if Show paused, and destroys the views.
        /// </summary>
        private void Close(Buttons buttons)
        {
            if (_actionCallback != null)
            {
                _actionCallback(buttons);
            }

            Ui.CloseWindow();
            var context = Context.PrevContext as CollectionWindowContext;
            if (context != null && context.Mode != CollectionWindow.Mode.Deck)
            {
                var kind = CollectionWindow.GetKindFromCard(CardInstance);

                if (buttons == Buttons.Sell)
                {
                    Ui.Get<WindowController>().CollectionWindow.GetTab(kind).SyncWithCollection(null);
                    Ui.Get<WindowController>().CollectionWindow.ResetInfoToFirtsCardOrNull(kind);
                }
                else
                {
                    if (!Ui.Get<WindowController>().CollectionWindow.SyncTabAndTrySetInfoFocus(kind, CardInstance))
                    {
                        Ui.Get<WindowController>().CollectionWindow.ResetInfoToFirtsCardOrNull(kind);
                    }
                }
            }

            if (Context.ViewMode != ViewMode.Info)
            {
                Ui.Get<WindowController>().CollectionWindow.GetCurrentCollectionInfo().SetMode(ViewMode.Info);
            }

            if (_needUnpause)
            {
                SetPause(false);
            }
            _centerView.OnHide();
            _rightView.OnHide();
            _leftView.OnHide();
            DestroyPrefabs();
        }

        /// <summary>
        /// With a pre-close callback, closing waits for it to report true; a false result keeps the
        /// window open with nothing changed.
        /// </summary>
        private void Hide(Buttons buttons)
        {
            if (Context.PreCloseCallback != null)
            {
                Context.PreCloseCallback(buttons, (result) =>
                {
                    if (result)
                    {
                        Close(buttons);
                    }
                });
            }
            else
            {
                Close(buttons);
            }


        }

        /// <summary>
        /// Touches the session only when it is active or already paused, so screens without a
        /// running session are not affected.
        /// </summary>
        private void SetPause(bool pause)
        {
            if (Core.SessionManager != null)
            {
                if (Core.SessionManager.IsActive || Core.SessionManager.IsPaused)
                {
                    Core.SessionManager.SetPause(pause);
                }
            }
        }

        public bool IsBoosterCard()
        {
            return Context.Booster != null;
        }

        /// <summary>
        /// A card used in mining is refused with an alert. A card with any non-null active rune
        /// gets a confirmation before DoSell; otherwise DoSell runs at once and shows its own
        /// confirmation.
        /// </summary>
        public void OnSell()
        {
            if (CardInstance.IsUsedInMining)
            {
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("boss_is_used_in_mining_warning"));
                return;
            }

            var upgrades = CardInstance.Upgrades;
            if (upgrades != null)
            {
                var hasActiveRunes = upgrades.ActiveRunes.Any(s => s != null);
                if (hasActiveRunes)
                {
                    Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"),
                        TextManager.ParseAndFormat("sell_card_with_runes_warning"), DoSell);
                    return;
                }
            }

            DoSell();
        }

        /// <summary>
        /// Runes and use-enchant cards take rarity from their upgrades; every other card uses its
        /// type's base rarity.
        /// </summary>
        public static int GetRarityForColor(ICardInstance card)
        {
            if (card.Kind == CardInstanceKind.Rune)
            {
                return (int) card.Upgrades.Rarity;
            }

            if (card.CardType.Role == CardRole.UseEnchant)
            {
                return (int) card.Upgrades.Rarity;
            }

            return card.CardType.BaseRarity;
        }

        /// <summary>
        /// Message keys chosen by DoSell from the sale price's essence type; the first is the
        /// default.
        /// </summary>
        private const string SellCardPrimeMessage = "sell_card_warning";
        private const string SellCardBronzeMessage = "sell_card_bronze_warning";
        private const string SellCardSilverMessage = "sell_card_silver_warning";
        private const string SellCardGoldMessage = "sell_card_gold_warning";

        /// <summary>
        /// Prices the card from kind, enchant role and rarity, scales shards by their share of an
        /// assemble, and shows a confirmation whose positive button performs the sale.
        /// </summary>
        private void DoSell()
        {
            var card = CardInstance;
            var isEnchant = card.CardType.Role == CardRole.UseEnchant || card.CardType.Role == CardRole.FuseEnchant;
            var price = ConstantData.GetPriceForCardSelling(card.Kind, isEnchant, (int)card.Upgrades.Rarity);
            var sellAmount = (int)price.Amount;

            if (card.IsShard)
            {
                // Shards sell in proportion: a price of 100 with 3 of the 10 shards needed to
                // assemble gives RoundToInt(100 * 0.3) = 30.
                sellAmount = Mathf.RoundToInt(sellAmount * ((float)card.ShardsCount / (float)card.CardType.GetShardsForAssemble((int)card.Upgrades.Rarity)));
            }

            // Non-essence prices and essence types other than the three hero tiers keep the
            // default message.
            var message = SellCardPrimeMessage;
            if (price.Type.Type == ResourceTypes.Essence)
            {
                switch (price.Type.EssenceType)
                {
                    case EssenceTypes.HeroBronze:
                        message = SellCardBronzeMessage;
                        break;

                    case EssenceTypes.HeroSilver:
                        message = SellCardSilverMessage;
                        break;

                    case EssenceTypes.HeroGold:
                        message = SellCardGoldMessage;
                        break;
                }
            }

            Ui.Get<ModalController>()
                .ShowCustom(new AlertDialog()
                    .SetTitle("warning_title")
                    .SetMessage(TextManager.ParseAndFormat(message, card.CardType.TitleKey, sellAmount))
                    .SetNegativeButton("confirm_window_no", null, "ui_click_4")
                    .SetPositiveButton("runespanel_sell_button", delegate
                    {
                        // Reads CardInstance when the button is pressed; on success it requests a
                        // profile commit and closes with Sell, which makes Close reset the
                        // collection tab.
                        if (Core.PlayerProfile.Collection.SellCard(CardInstance))
                        {
                            Core.Client.RequestProfileCommit(10);
                            Hide(Buttons.Sell);
                        }
                    }));
        }

        public void OnTake()
        {
            Hide(Buttons.Take);
        }

        public void OnBuy()
        {
            Hide(Buttons.Buy);
        }

        /// <summary>
        /// The fuse camera is turned off at once, even if a pre-close callback delays or refuses
        /// the actual close.
        /// </summary>
        public void OnClose()
        {
            Hide(Buttons.Close);
            FuseAnimationCamera.SetActive(false);
        }

        /// <summary>
        /// Parses the mode from the object's name minus its first character ("xRunes" gives Runes);
        /// Enum.Parse throws on names that match no mode. The current mode, or a feature the player
        /// has not unlocked, is ignored.
        /// </summary>
        public void ActivateCategory(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            var mode = (ViewMode) Enum.Parse(typeof (ViewMode), go.name.Substring(1));
            if (mode == Context.ViewMode)
            {
                return;
            }

            if (mode == ViewMode.Evolve && !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockEvolve))
            {
                return;
            }

            if (mode == ViewMode.Runes && !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockRunes))
            {
                return;
            }

            if (mode == ViewMode.Fuse && !Core.PlayerProfile.IsUnlocked(GameBonus.UnlockFuse))
            {
                return;
            }

            SetMode(mode);
        }

        public void ShowRoleTooltip()
        {
            _centerView.OnShowRoleTooltip();
        }

        public void HideRoleTooltip()
        {
            Ui.Get<ModalController>().Tooltip.Hide();
        }

        /// <summary>
        /// Builds the key from stat, damage-over-time suffix and model kind in that order: Damage
        /// with the DOT flag gives infocard_stat_damage_dot_&lt;kind&gt;_description. Only entity
        /// cards can get the DOT suffix, and only for Damage.
        /// </summary>
        public void ShowStatTooltip(InfocardStat stat)
        {
            if (_centerView != null && _centerView.gameObject.activeSelf)
            {
                StartSwipe();
            }
            var hasDOT = false;

            var entityCardType = CardInstance.CardType as EntityCardType;
            if (entityCardType != null)
            {
                hasDOT = (entityCardType.EntitySettings.Flags & EntityFlags.HasDOT) == EntityFlags.HasDOT && stat.Stat == CardStat.Damage;
            }

            Ui.Get<ModalController>().Tooltip.Show(stat.transform, TextManager.ParseAndFormat(string.Format("infocard_stat_{0}{2}_{1}_description", stat.Stat.ToString().ToLower(), Model.Kind.ToString().ToLower(), hasDOT ? "_dot" : string.Empty)));
        }

        /// <summary>
        /// Boosters and resources get no tooltip. Keys ending in 0 are for the player's own cards
        /// and 1 for others; runes get no rarity tooltip and the runes frame tooltip is only for
        /// own cards. An unknown object name shows an empty tooltip.
        /// </summary>
        public void ShowInfoToolTip(GameObject go)
        {
            var tooltip = string.Empty;

            if (Context.Booster != null || CardInstance.Kind == CardInstanceKind.Resource)
            {
                return;
            }

            switch (go.name)
            {
                case "Level":
                    StartSwipe();
                    tooltip = TextManager.ParseAndFormat(string.Format("{0}_{1}", CardInstance.IsShard ? "infocard_level_shard_description" : "infocard_level_description", Model[InfocardBoolData.IsMyCard] ? "0" : "1"));
                    break;
                case "Count":
                    StartSwipe();
                    tooltip = TextManager.ParseAndFormat(string.Format("infocard_count_description_{0}", CardInstance.Kind.ToString().ToLower()));
                    break;
                case "CardName":
                    tooltip = TextManager.ParseAndFormat("infocard_cardname_description");
                    break;
                case "RarityLetter":
                    if (Model.Kind == InfocardModel.CardKind.Rune)
                    {
                        return;
                    }
                    // Use-enchant cards show their upgraded rarity and others their base rarity,
                    // matching GetRarityForColor.
                    var rarity = Model.CardRole == CardRole.UseEnchant ? Model[InfocardCountData.Rarity] : Model[InfocardCountData.BaseRarity];
                    tooltip = TextManager.ParseAndFormat(string.Format("infocard_rarity_{0}_description_", rarity) + (Model[InfocardBoolData.IsMyCard] ? "0" : "1"));
                    break;
                case "Stars":
                    tooltip = TextManager.ParseAndFormat("infocard_stars_description_" + (Model[InfocardBoolData.IsMyCard] ? "0" : "1"));
                    break;
                case "RunesFrame":
                    if (!Model[InfocardBoolData.IsMyCard])
                    {
                        return;
                    }
                    tooltip = TextManager.ParseAndFormat("infocard_runesframe_description");
                    break;
            }


            Ui.Get<ModalController>().Tooltip.Show(go.transform, tooltip);
        }

        /// <summary>
        /// Passes the name's last character, so "Lock3" gives '3'.
        /// </summary>
        public void ShowRuneLockTooltip(GameObject go)
        {
            var count = go.name[go.name.Length - 1];
            Ui.Get<ModalController>().Tooltip.Show(go.transform, TextManager.ParseAndFormat("infocard_rune_lock", count));
        }

        private void ShowRuneTooltip(RuneItemView rune)
        {
            Ui.Get<ModalController>().Tooltip.Show(rune.transform, TextManager.ParseAndFormat(rune.RuneCardType.TitleKey));
        }

        public void ShowRuneSlotTooltip(GameObject go)
        {
            Ui.Get<ModalController>().Tooltip.Show(go.transform, TextManager.ParseAndFormat("infocard_rune_slot"));
        }

        public void HideStatTooltip()
        {
            Ui.Get<ModalController>().Tooltip.Hide();
        }

        /// <summary>
        /// Needs a shard with at least the number of shards required for its rarity, or shows an
        /// alert. After the center view assembles, the window closes when no shards remain.
        /// </summary>
        public void OnAssemble()
        {
            if (!CardInstance.IsShard)
            {
                return;
            }

            if (CardInstance.ShardsCount < CardInstance.CardType.GetShardsForAssemble((int)CardInstance.Upgrades.Rarity))
            {
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("not_enough_shards_warning_msg"));
                return;
            }

            _centerView.OnAssemble(() =>
            {
                FillAssemble();
                if (CardInstance.ShardsCount <= 0)
                {
                    OnClose();
                }
            });
        }

        /// <summary>
        /// Matches the button name case-insensitively, checking evolve, then runes, then fuse, and
        /// shows the player level at which that feature unlocks unless it is already unlocked.
        /// </summary>
        public void ShowLockTooltip(GameObject btn)
        {
            if (btn.name.ToLower().Contains("evolve"))
            {
                if (Core.PlayerProfile.IsUnlocked(GameBonus.UnlockEvolve))
                {
                    return;
                }

                Ui.Get<ModalController>().Tooltip.Show(btn.transform, TextManager.ParseAndFormat("infocard_evolve_locked_tooltip", ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, GameBonus.UnlockEvolve)));
            }
            else if (btn.name.ToLower().Contains("runes"))
            {
                if (Core.PlayerProfile.IsUnlocked(GameBonus.UnlockRunes))
                {
                    return;
                }

                Ui.Get<ModalController>().Tooltip.Show(btn.transform, TextManager.ParseAndFormat("infocard_runes_locked_tooltip", ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, GameBonus.UnlockRunes)));
            }
            else if (btn.name.ToLower().Contains("fuse"))
            {
                if (Core.PlayerProfile.IsUnlocked(GameBonus.UnlockFuse))
                {
                    return;
                }

                Ui.Get<ModalController>().Tooltip.Show(btn.transform, TextManager.ParseAndFormat("infocard_fuse_locked_tooltip", ConstantData.GetLevelForNextGameBonus(Core.PlayerProfile.Level, GameBonus.UnlockFuse)));
            }
        }

        public void EndSwipe()
        {
            
        }

        public void StartSwipe()
        {
            
        }

        /// <summary>
        /// Waits a frame, then rotates the view references. Swiping left makes the right view the
        /// center, the old center the left, and the old left becomes the new right, refilled with
        /// the next item. Context price, currency and pre-close callback are copied from the new
        /// center so buttons and Close act on it.
        /// </summary>
        private IEnumerator ExecuteSwipe(bool toLeft)
        {
            yield return null;

            if (toLeft)
            {
                var temp = _centerView;
                _centerView = _rightView;
                Context.CardPrice = _rightView.Price;
                Context.Currency = _rightView.Currency;
                Context.PreCloseCallback = _rightView.PreCloseCallback;
                _rightView = _leftView;
                _leftView = temp;

                _rightView.transform.SetLocalX(_rightX);

                if (IsBoosterCard())
                {
                    var card = GetNextBooster(false, _centerView.Booster);
                    _rightView.Price = card.Price;
                    _rightView.Currency = card.Currency;
                    _rightView.PreCloseCallback = card.PreCloseCallback;
                    _rightView.SetBooster(card.Card);
                }
                else
                {
                    var card = GetNextCard(false, _centerView.CardInstance);
                    _rightView.Price = card.Price;
                    _rightView.Currency = card.Currency;
                    _rightView.PreCloseCallback = card.PreCloseCallback;
                    _rightView.SetCard(card.Card, null, card.Modifiers, Context.ViewMode, Context.OpendeFrom);
                }

                _leftView.transform.SetLocalX(_leftX);
                _centerView.transform.SetLocalX(0);
            }
            else
            {
                var temp = _centerView;
                _centerView = _leftView;
                Context.CardPrice = _leftView.Price;
                Context.Currency = _leftView.Currency;
                Context.PreCloseCallback = _leftView.PreCloseCallback;
                _leftView = _rightView;
                _rightView = temp;


                _leftView.transform.SetLocalX(_leftX);

                if (IsBoosterCard())
                {
                    var card = GetNextBooster(true, _centerView.Booster);
                    _leftView.Price = card.Price;
                    _leftView.Currency = card.Currency;
                    _leftView.PreCloseCallback = card.PreCloseCallback;
                    _leftView.SetBooster(card.Card);
                }
                else
                {
                    var card = GetNextCard(true, _centerView.CardInstance);
                    _leftView.Price = card.Price;
                    _leftView.Currency = card.Currency;
                    _leftView.PreCloseCallback = card.PreCloseCallback;
                    _leftView.SetCard(card.Card, null, card.Modifiers, Context.ViewMode, Context.OpendeFrom);
                }

                _centerView.transform.SetLocalX(0);
                _rightView.transform.SetLocalX(_rightX);
            }
            // Final resting scales: side views half size, center full size.
            _rightView.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            _leftView.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            _centerView.transform.localScale = Vector3.one;
            // In the collection, the tab and info panel follow the new card and a new card loses
            // its new flag once shown.
            if (Context.OpendeFrom == OpenedFromPlace.Collection)
            {
                var collectionWindow = Ui.Get<WindowController>().CollectionWindow;
                collectionWindow.SyncTabAndTrySetInfoFocus(CollectionWindow.GetKindFromCard(CardInstance), CardInstance);
                collectionWindow.GetCurrentCollectionInfo().SetCardView(collectionWindow.GetCardView(CollectionWindow.GetKindFromCard(CardInstance), CardInstance));
                if (_centerView.CardInstance.IsNew)
                {
                    Core.PlayerProfile.Collection.SetCardNotNew(_centerView.CardInstance);
                }
            }

            if (Context.OpendeFrom == OpenedFromPlace.Preview)
            {
                Ui.Get<SessionUiController>().NewItemNotificationPanel.HideNewItemNotificator(_centerView.CardInstance.CardType);
            }
            // Fuse selections are cleared and the runes panel flagged to reload, so nothing from
            // the previous card carries over.
            FusePanel.ClearDeckCards();
            _runesPanel.NeedUpdateCollection = true;
            _runesPanel.NeedUpdateSockets = true;
            SetMode(Context.ViewMode);
            FillButtons(_buttons);
            Ui.Get<ModalController>().Tooltip.Hide();
            _centerView.HideSettings();
            _rightView.HideSettings();
            _leftView.HideSettings();
        }

        /// <summary>
        /// Returns null without a swipe source or card. Outside Info the static
        /// IgnoreShardsWhileSwiping flag is set before the query, so neighbours there come without
        /// shards; toLeft gives the previous item.
        /// </summary>
        private SwipeData<ICardInstance> GetNextCard(bool toLeft, ICardInstance cardInstance)
        {
            if (Context.CardSwipe == null || cardInstance == null)
            {
                return null;
            }

            CollectionTab.IgnoreShardsWhileSwiping = Context.ViewMode != ViewMode.Info;
            return toLeft ? Context.CardSwipe.GetPrevCard(cardInstance) : Context.CardSwipe.GetNextCard(cardInstance);
        }

        /// <summary>
        /// Same contract as GetNextCard for boosters, without the card-null check or the shard
        /// flag.
        /// </summary>
        private SwipeData<ShopItemSetting> GetNextBooster(bool toLeft, ShopItemSetting settings)
        {
            if (Context.BoosterSwipe == null)
            {
                return null;
            }

            return toLeft ? Context.BoosterSwipe.GetPrevCard(settings) : Context.BoosterSwipe.GetNextCard(settings);
        }

        /// <summary>
        /// Runs the swipe state machine each frame. A press starts a preswipe if CanSwipe allows;
        /// moving past PRESWIPE_OFFSET starts the swipe and locks input; dragging moves the views.
        /// Release picks a target and the views glide there, after which they either snap back or
        /// ExecuteSwipe shifts to the neighbour.
        /// </summary>
        private void Update()
        {
            // Evolve taps count only once input is unlocked, which EvolveAnim does after the
            // animation is shown.
            if (Ui.EnableInput && Input.GetMouseButtonDown(0) && EvolveAnimationPlaying)
            {
                OnSkipEvolve();
            }

            // The assemble skip ignores the input lock, because AssembleAnimation itself holds
            // that lock.
            if (Input.GetMouseButtonDown(0) && _assembleAnimationPlaying)
            {
                SkipAssembleAnimation();
            }
            
            if (Input.GetMouseButtonDown(0) && Ui.EnableInput)
            {
                if (!CanSwipe())
                {
                    // Returning here skips the rest of this frame's processing as well.
                    return;
                }

                _touchPosition = Input.mousePosition;
                _preswipe = true;
            }

            if (Input.GetMouseButtonUp(0) && _swipeStarted)
            {
                _swipeStarted = false;
                _needTweakingSwipe = true;

                // More than 80 units commits the move: an offset of -120 targets _leftX and ends
                // as a left swipe, while 50 glides back to 0.
                if (Mathf.Abs(_currentSwipeOffset) > 80f)
                {
                    _offsetTarget = _currentSwipeOffset < 0 ? _leftX : _rightX;
                }
                else
                {
                    _offsetTarget = 0f;
                }
            }

            if (Input.GetMouseButtonUp(0) && _preswipe)
            {
                _preswipe = false;
            }

            if (_preswipe)
            {
                // Offset in UI units: 15 px with adjustment 1.5 is 22.5, past the 20-unit
                // threshold, so the swipe starts and the offset restarts from zero at that point.
                _currentSwipeOffset = (Input.mousePosition.x - _touchPosition.x)*_adjustment;
                if (Mathf.Abs(_currentSwipeOffset) > PRESWIPE_OFFSET)
                {
                    _preswipe = false;
                    _swipeStarted = true;
                    _currentSwipeOffset = 0f;
                    _touchPosition = Input.mousePosition;
                    Ui.LockInput();
                }
            }

            if (_swipeStarted)
            {
                // Tooltips and a selected rune are dropped once the drag passes 5 units.
                if (Ui.Get<ModalController>().Tooltip.gameObject.activeSelf && Mathf.Abs(_currentSwipeOffset) > 5f)
                {
                    Ui.Get<ModalController>().Tooltip.Hide();
                }

                if (_runesPanel.RuneSelected && Mathf.Abs(_currentSwipeOffset) > 5f)
                {
                    _runesPanel.DeselectActiveRune();
                }

                _currentSwipeOffset = (Input.mousePosition.x - _touchPosition.x)*_adjustment;
                _leftView.transform.SetLocalX(_leftX + _currentSwipeOffset);
                _rightView.transform.SetLocalX(_rightX + _currentSwipeOffset);
                _centerView.transform.SetLocalX(_currentSwipeOffset);
                SwipeScale();
            }

            if (_needTweakingSwipe)
            {
                // Within 100 units of the target counts as arrived; the final placement is set
                // directly rather than glided.
                if (SwipeInPosition())
                {
                    Ui.UnLockInput();
                    _needTweakingSwipe = false;
                    _currentSwipeOffset = 0f;
                    // Snap back: views return to rest with resting scales.
                    if (Mathf.Abs(_offsetTarget) <= Mathf.Epsilon)
                    {
                        _rightView.transform.SetLocalX(_rightX);
                        _leftView.transform.SetLocalX(_leftX);
                        _centerView.transform.SetLocalX(0);
                        _rightView.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                        _leftView.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                        _centerView.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        // Completing a move places the views where their new roles will be before
                        // ExecuteSwipe swaps the references a frame later; for a left swipe the
                        // right view goes to 0, the left to _rightX and the center to _leftX.
                        var toLeft = _offsetTarget < 0;
                        _rightView.transform.SetLocalX(toLeft ? 0 : _leftX);
                        _leftView.transform.SetLocalX(toLeft ? _rightX : 0);
                        _centerView.transform.SetLocalX(toLeft ? _leftX : _rightX);


                        _rightView.transform.localScale = Ui.IsNeedToAdjustAspect && !toLeft? new Vector3(0.5f, 0.5f, 1f) : Vector3.one;
                        _leftView.transform.localScale = Ui.IsNeedToAdjustAspect && toLeft? new Vector3(0.5f, 0.5f, 1f) : Vector3.one;
                        _centerView.transform.localScale = Ui.IsNeedToAdjustAspect? new Vector3(0.5f, 0.5f, 1f) : Vector3.one;

                        StartCoroutine(ExecuteSwipe(_offsetTarget < 0));
                    }
                }
                else
                {
                    // Steps toward the target: the sign follows the offset and flips when the
                    // offset is already beyond the target's magnitude. At -150 toward -1500 with
                    // 1/60 s the step is about -66.7; at 50 toward 0 it is negative.
                    var delta = SWIPE_SPEED*Time.unscaledDeltaTime*(_currentSwipeOffset < 0 ? -1f : 1f)*(Mathf.Abs(_currentSwipeOffset) > Mathf.Abs(_offsetTarget) ? -1f : 1f);

                    // Takes the target directly when the current offset lies between the target
                    // and the stepped value; otherwise advances by the step.
                    if (InRange(_offsetTarget, _currentSwipeOffset + delta, _currentSwipeOffset))
                    {
                        _currentSwipeOffset = _offsetTarget;
                    }
                    else
                    {
                        _currentSwipeOffset += delta;
                    }
                    _leftView.transform.SetLocalX(_leftX + _currentSwipeOffset);
                    _rightView.transform.SetLocalX(_rightX + _currentSwipeOffset);
                    _centerView.transform.SetLocalX(_currentSwipeOffset);
                    SwipeScale();
                }
            }

        }

        /// <summary>
        /// Center scale shrinks and side scale grows with the offset, both mapped into 0.3..1 by
        /// Lerp, which clamps. With _rightX 1500 and offset 750, both ratios are 0.5 and both
        /// scales 0.65; at offset 0 the center is 1 and the sides 0.3.
        /// </summary>
        private void SwipeScale()
        {
            var currentWidth = Mathf.Abs(((_currentSwipeOffset > 0) ? (_rightX) - _currentSwipeOffset : (_leftX) - _currentSwipeOffset)) / _rightX;
            currentWidth = Mathf.Lerp(0.3f, 1f, currentWidth);
            _centerView.transform.localScale = new Vector3(currentWidth, currentWidth, currentWidth);
            var leftWidth = Mathf.Abs(_currentSwipeOffset) / _rightX;
            leftWidth = Mathf.Lerp(0.3f, 1f, leftWidth);
            _leftView.transform.localScale = new Vector3(leftWidth, leftWidth, leftWidth);
            _rightView.transform.localScale = new Vector3(leftWidth, leftWidth, leftWidth);
        }

        /// <summary>
        /// A 100-unit tolerance, so the glide stops short and the remaining distance is covered by
        /// the snap or by ExecuteSwipe's positioning.
        /// </summary>
        private bool SwipeInPosition()
        {
            return Mathf.Abs(_currentSwipeOffset - _offsetTarget) <= 100f;
        }

        /// <summary>
        /// Inclusive range check that works whichever bound is larger.
        /// </summary>
        private bool InRange(float n1, float n2, float value)
        {
            var max = Mathf.Max(n1, n2);
            var min = Mathf.Min(n1, n2);
            return value >= min && value <= max;
        }

        /// <summary>
        /// Refuses while dialogs, fuse, evolve or assemble animations run, or a scenario lock
        /// holds. Only the previous neighbour's existence is checked, and a settling glide also
        /// blocks. Cards additionally require Info mode; boosters do not.
        /// </summary>
        private bool CanSwipe()
        {
            if (Ui.Get<ModalController>().HasActiveDialogs || FuseAnimationPlaying || EvolveAnimationPlaying || BaseScenario.Locked || _assembleAnimationPlaying)
            {
                return false;
            }

            if (IsBoosterCard())
            {
                var card = GetNextBooster(true, _centerView.Booster);
                return card != null && card.Card != null && Context.BoosterSwipe != null && !_needTweakingSwipe;
            }

            var card2 = GetNextCard(true, CardInstance);
            return card2 != null && card2.Card != null && Context.CardSwipe != null && !_needTweakingSwipe && Context.ViewMode == ViewMode.Info;
        }

        /// <summary>
        /// Forwards the blocker click to the center view when one exists.
        /// </summary>
        public void OnFuseBlockerClick()
        {
            if (_centerView != null)
            {
                _centerView.OnBlockerClick();
            }
        }
    }
}
