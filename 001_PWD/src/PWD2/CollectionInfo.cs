/*
 * Shows a card's details in a collection screen and lets the player swipe to the neighbouring
 * cards. It keeps three copies of one view prefab: the center copy shows the selected card, and
 * the left and right copies hold the previous and next cards. Awake builds the views and a
 * SwipeManager that is driven from Update, and the ISwipe members here move, scale and finally
 * rotate the three views. Most public properties and commands forward to whichever view is
 * currently centered, while socket and rune refreshes go to all three. The stored ViewMode is
 * re-applied to the views whenever side cards change or a swipe ends, and it decides which
 * infocard panels are refreshed afterwards.
 */
using System.Collections.Generic;
using System.Collections;
using PWD.UserInterface;
using PWD.Utils;
using static PWD.UserInterface.NewInfocard;
using UnityEngine;
using PWD;
using Debug = UnityEngine.Debug;
using BELVANEX.UserInterface;

namespace PWD2
{
	public class CollectionInfo : MonoBehaviour, ISwipe
	{
		#region Fields
		/// <summary>
		/// All three views are spawned at this position; DoPrepareSwipe later moves the side views
		/// out to the left and right.
		/// </summary>
		private readonly Vector3 s_viewDefaultPosition = Vector3.zero;

		/// <summary>
		/// Last mode given to SetMode. It is re-applied after SetCardView and after each swipe, so
		/// rotating views keeps them in the same mode.
		/// </summary>
		private ViewMode _currentMode;
		/// <summary>
		/// Read from Core on every access rather than cached.
		/// </summary>
		private PlayerProfile PlayerProfile { get { return Core.PlayerProfile; } }

		[SerializeField]
		private CollectionInfoView _viewPrefab;

		private SwipeManager _swipeManager;

		/// <summary>
		/// These three fields are roles, not fixed objects: FinishSwipe rotates the same three
		/// instances between them.
		/// </summary>
		private CollectionInfoView _leftView;
		private CollectionInfoView _rightView;
		private CollectionInfoView _centerView;
		#endregion

		#region Propreties
		/// <summary>
		/// This and the properties below read from _centerView, so after a swipe they report the
		/// newly centered card.
		/// </summary>
		public GameObject InfoGO
		{
			get { return _centerView.gameObject; }
		}

		public ICardInstance CardInstance
		{
			get { return _centerView.CardInstance; }
		}

		public InfocardModel Model
		{
			get { return _centerView.Model; }
		}

		public CollectionCardView CardView
		{
			get { return _centerView.CardView; }
		}

		public GameObject UpgrageBtnGo
		{
			get { return _centerView.UpgrageBtnGo; }
		}

		public GameObject DamageStatGo
		{
			get { return _centerView.DamageStatGo; }
		}

		public GameObject CounterIconGo
		{
			get { return _centerView.CounterIconGo; }
		}

		public GameObject RunesStatsGo
		{
			get { return _centerView.RunesStatsGo; }
		}

		public SocketItemView[] Sockets
		{
			get { return _centerView.CurrentSockets; }
		}

		public GameObject FuseExpGo
		{
			get { return _centerView.FuseExpGo; }
		}

		public GameObject ShardsGo
		{
			get { return _centerView.ShardsGo; }
		}

		public CollectionInfoView ActiveView
		{
			get { return _centerView; }
		}

		public SwipeSettings SwipeSettings { get; set; }
		#endregion

		#region UnityMethods
		void Awake()
		{
			SwipeSettings = new SwipeSettings();
			_swipeManager = new SwipeManager(this);

			// The views are created before Prepare is called, so they already exist when the swipe
			// manager prepares.
			LoadViewPrefabs();
			_swipeManager.Prepare();
		}

		void OnEnable()
		{
			_swipeManager.Reset();
		}

		void OnDisable()
		{

		}
		#endregion

		#region Methods
		private void LoadViewPrefabs()
		{
			var go = NGUITools.AddChild(gameObject, _viewPrefab.gameObject);
			go.SetActive(true);
			go.transform.localPosition = s_viewDefaultPosition;
			_centerView = go.GetComponent<CollectionInfoView>();

			go = NGUITools.AddChild(gameObject, _viewPrefab.gameObject);
			go.SetActive(true);
			go.transform.localPosition = s_viewDefaultPosition;
			_leftView = go.GetComponent<CollectionInfoView>();

			go = NGUITools.AddChild(gameObject, _viewPrefab.gameObject);
			go.SetActive(true);
			go.transform.localPosition = s_viewDefaultPosition;
			_rightView = go.GetComponent<CollectionInfoView>();
		}

		/// <summary>
		/// Side views get the mode here only when a swipe is possible, but UpdateSideCards at the
		/// end sets the mode on both side views either way.
		/// </summary>
		public void SetMode(ViewMode mode)
		{
			_centerView.SetMode(mode);
			if (CanSwipe())
			{
				_leftView.SetMode(mode);
				_rightView.SetMode(mode);
			}

			_currentMode = mode;

            // Info clears the shard flag, and Fuse, Evolve and Runes set it; any other mode leaves
            // it as it was.
            switch (mode)
            {
                case ViewMode.Info:
                    CollectionTab.IgnoreShardsWhileSwiping = false;
                    break;
                case ViewMode.Fuse:
                case ViewMode.Evolve:
                case ViewMode.Runes:
                    CollectionTab.IgnoreShardsWhileSwiping = true;
                    break;
            }

            UpdateSideCards();
		}

		public void UpdateFuseStats()
		{
			_centerView.UpdateFuseStats();
		}

		/// <summary>
		/// Sockets and runes are refreshed on all three views so a side card shows current data
		/// while it is being dragged in.
		/// </summary>
		public void UpdateSockets()
		{
			_centerView.UpdateSockets();
			_rightView.UpdateSockets();
			_leftView.UpdateSockets();
		}

		public void FillActiveRunes()
		{
			_centerView.FillActiveRunes();
			_rightView.FillActiveRunes();
			_leftView.FillActiveRunes();
		}

		public bool HasFreeSlotForRune(RuneSlots slot, bool canInsert)
		{
			return _centerView.HasFreeSlotForRune(slot, canInsert);
		}

		/// <summary>
		/// A null view, or a view with no card instance, hides the whole panel and returns before
		/// the side cards are touched. Otherwise the center is filled, the neighbours are loaded,
		/// and SetMode re-applies the stored mode, which loads the side cards a second time.
		/// </summary>
		public void SetCardView(CollectionCardView cardView)
		{
			if (cardView == null || cardView.CardInstance == null)
			{
				gameObject.SetActive(false);
				_centerView.gameObject.SetActive(false);
				return;
			}

			_centerView.gameObject.SetActive(true);
			_centerView.SetCardView(cardView);

			UpdateSideCards();

			SetMode(_currentMode);
		}

		/// <summary>
		/// Finds the collection tab for the center card's kind. It loads the previous card on the
		/// left and the next card on the right. With no neighbour, a null card view is passed on,
		/// but the side view is still activated.
		/// </summary>
		private void UpdateSideCards()
		{
			var kind = CollectionWindow.GetKindFromCard(_centerView.CardInstance);
			var tab = Ui.Get<WindowController>().CollectionWindow.GetTab(kind);

			var nextCard = GetNextCard(false, _centerView.CardInstance);
			var cardView = nextCard != null ? tab.GetCardView(nextCard.Card) : null;
			_leftView.gameObject.SetActive(true);
			_leftView.SetCardView(cardView);
			_leftView.SetMode(_currentMode);

			nextCard = GetNextCard(true, _centerView.CardInstance);
			cardView = nextCard != null ? tab.GetCardView(nextCard.Card) : null;
			_rightView.gameObject.SetActive(true);
			_rightView.SetCardView(cardView);
			_rightView.SetMode(_currentMode);
		}

		public void SetUpgradeBtnVisibility(bool value)
		{
			_centerView.SetUpgradeBtnVisibility(value);
		}

		public void SetUpgradeMarkVisibility(bool value)
		{
			_centerView.SetUpgradeMarkVisibility(value);
		}

		public void FillRunesStats()
		{
			_centerView.FillRunesStats();
			_rightView.FillRunesStats();
			_leftView.FillRunesStats();
		}

		public void UpdateStats()
		{
			_centerView.UpdateStats();
		}

		public void UpdateRunesStats()
		{
			_centerView.UpdateRunesStats();
		}
		#region Highlight

		public void AnimateAssembeBtn()
		{
			_centerView.AnimateAssembeBtn();
		}
		#endregion
		#region UI events
		/// <summary>
		/// Opens the Fuse mode only once the UnlockFuse bonus is unlocked; otherwise the click does
		/// nothing.
		/// </summary>
		public void OnMoreClick()
		{
			if (!PlayerProfile.IsUnlocked(GameBonus.UnlockFuse))
				return;

			ShowInfoCard(ViewMode.Fuse);
		}

		public void OnDoubleClick()
		{
			ShowInfoCard(ViewMode.Info);
		}

		private void ShowInfoCard(ViewMode mode)
		{
			_centerView.ShowInfoCard(mode);
		}

		public void OnClickButton(ViewMode mode)
		{
			_centerView.OnClickButton(mode);
		}

		public void ShowStatTooltip(InfocardStat stat)
		{
			// The "_dot" suffix is used only for entity cards with the HasDOT flag and only for
			// the Damage stat. For example, that case builds
			// "infocard_stat_damage_dot_<kind>_description".
			bool hasDot = false;
            var cardType = CardInstance.CardType as EntityCardType;

            if (cardType != null)
			    hasDot = cardType.EntitySettings.Flags.HasFlag(EntityFlags.HasDOT) && stat.Stat == CardStat.Damage;

			Ui.Get<ModalController>().Tooltip.Show(stat.transform, TextManager.ParseAndFormat(string.Format("infocard_stat_{0}{2}_{1}_description", stat.Stat.ToString().ToLower(), Model.Kind.ToString().ToLower(), hasDot ? "_dot" : string.Empty)));
		}

		public void OpenMultiSellTab()
		{
			if (CardView != null)
				_centerView.OpenMultiSellTab(CardView);
		}

		/// <summary>
		/// Picks the tooltip text from the clicked object's name. A name not listed leaves the text
		/// empty, which is still shown.
		/// </summary>
		public void ShowTooltip(GameObject go)
		{
			string text = string.Empty;
			switch (go.name)
			{
				case "Role":
					text = TextManager.LocalizeCardRoleDescription(Model.CardRole, Model.CardInstanceKind);
					break;

				case "Count":
					text = TextManager.ParseAndFormat(string.Format("infocard_count_description_{0}", Model.CardInstanceKind.ToString().ToLower()));
					break;

				case "Runes":
					text = TextManager.ParseAndFormat("infocard_runes_description");
					break;

				case "Level":
					// A suffix of 0 marks the player's own card and 1 any other. For example, a
					// shard not owned gives "infocard_level_shard_description_1".
					text = TextManager.ParseAndFormat(string.Format("{0}_{1}", Model[InfocardBoolData.IsShard] ? "infocard_level_shard_description" : "infocard_level_description", (Model[InfocardBoolData.IsMyCard] ? "0" : "1")));
					break;

				case "CardName":
					text = TextManager.ParseAndFormat("infocard_cardname_description");
					break;

				case "RarityLetter":
					// Enchanted cards use their current rarity and others use their base rarity.
					// For example, owned rarity 3 gives "infocard_rarity_3_description_0".
					int rarity = Model[InfocardBoolData.IsEnchante] ? Model[InfocardCountData.Rarity] : Model[InfocardCountData.BaseRarity];
					text = TextManager.ParseAndFormat(string.Format("infocard_rarity_{0}_description_", rarity) + (Model[InfocardBoolData.IsMyCard] ? "0" : "1"));
					break;

				case "ShardBack":
					text = TextManager.ParseAndFormat("infocard_level_shard_description");
					break;

				// Once fuse is unlocked, no tooltip is shown; before that, it names the level at
				// which fuse unlocks.
				case "OpenInfoCard":
					if (PlayerProfile.IsUnlocked(GameBonus.UnlockFuse))
						return;

					text = TextManager.ParseAndFormat("infocard_fuse_locked_tooltip", ConstantData.GetLevelForNextGameBonus(PlayerProfile.Level, GameBonus.UnlockFuse));
					break;
			}
			Ui.Get<ModalController>().Tooltip.Show(go.transform, text);
		}

		public void HideTootip()
		{
			Ui.Get<ModalController>().Tooltip.Hide();
		}
		#endregion
		#endregion
		#region Swipe
		void Update()
		{
			_swipeManager.ProcessSwipe();
		}

		/// <summary>
		/// Swiping is blocked by open dialogs or a locked scenario. It also needs a next card to
		/// exist; only the next side is checked, not the previous.
		/// </summary>
		public bool CanSwipe()
		{
			if(Ui.Get<ModalController>().HasActiveDialogs || BaseScenario.Locked)
				return false;

			var next = GetNextCard(true, CardInstance);
			return (next != null) && (next.Card != null);
		}

		/// <summary>
		/// Releases the tab's scroll view press when a swipe begins, so the list and the card swipe
		/// do not both react to the same drag.
		/// </summary>
		public void StartSwipe()
		{
			var kind = CollectionWindow.GetKindFromCard(_centerView.CardInstance);
			var tab = Ui.Get<WindowController>().CollectionWindow.GetTab(kind);
			tab.ScrollView.Press(false);
		}

		public void DoSwipe(float leftX, float rightX, float centerX)
		{
			_leftView.transform.SetLocalX(leftX);
			_rightView.transform.SetLocalX(rightX);
			_centerView.transform.SetLocalX(centerX);
		}

		public void DoSwipeScale(float leftScaleFactor, float rightScaleFactor, float centerScaleFactor)
		{
			_leftView.transform.localScale = new Vector3(leftScaleFactor, leftScaleFactor, leftScaleFactor);
			_rightView.transform.localScale = new Vector3(rightScaleFactor, rightScaleFactor, rightScaleFactor);
			_centerView.transform.localScale = new Vector3(centerScaleFactor, centerScaleFactor, centerScaleFactor);
		}

		public void DoPrepareSwipe()
		{
			var uiRoot = NGUITools.FindInParents<UIRoot>(Ui.Get<WindowController>().NewInfocard.gameObject);

			// For example, a width of 1000 with an adjustment of 1 gives centerWidth (1000 - 2) /
			// 2 = 499. RightX is then 500 + 499 + 1 = 1000, because edgePixel / 2 is integer
			// division, and LeftX is -1000.
			float halfScreenWidth = Screen.width * uiRoot.pixelSizeAdjustment;
			// little screen space to side cards
			const int edgePixel = 2;
            SwipeSettings.Adjustment = uiRoot.pixelSizeAdjustment;
            float centerWidth = (halfScreenWidth - edgePixel) / 2;
			SwipeSettings.RightX = halfScreenWidth / 2 + centerWidth + edgePixel / 2;
			SwipeSettings.LeftX = -SwipeSettings.RightX;

			SwipeSettings.PreswipeOffset = 25f;
			SwipeSettings.SwipeSpeed = 5000f;

			_leftView.transform.SetLocalX(SwipeSettings.LeftX);
			_rightView.transform.SetLocalX(SwipeSettings.RightX);
		}

		/// <summary>
		/// The direction is inverted before it reaches the coroutine, so the private toLeft is the
		/// opposite of the value passed in here.
		/// </summary>
		void ISwipe.FinishSwipe(bool toLeft)
		{
			StartCoroutine(FinishSwipe(!toLeft));
		}

		private IEnumerator FinishSwipe(bool toLeft)
		{
			var currentTabKind = CollectionWindow.GetKindFromCard(_centerView.CardInstance);
			var currentTab = Ui.Get<WindowController>().CollectionWindow.GetTab(currentTabKind);

			// The right view becomes the center, the old center moves to the left, and the old
			// left is recycled as the new right and loaded with the card after the new center. The
			// else branch mirrors this, loading the recycled view with the previous card.
			if(!toLeft)
			{
				var tempView = _centerView;
				_centerView = _rightView;
				_rightView = _leftView;
				_leftView = tempView;

				_rightView.transform.SetLocalX(SwipeSettings.RightX);
				var nextCard = GetNextCard(true, _centerView.CardInstance);
				var cardView = nextCard != null ? currentTab.GetCardView(nextCard.Card) : null;

				_rightView.SetCardView(cardView);
				_rightView.SetMode(_currentMode);
				_leftView.SetMode(_currentMode);

				_leftView.transform.SetLocalX(SwipeSettings.LeftX);
				_centerView.transform.SetLocalX(SwipeSettings.XOffset);
			}
			else
			{
				var tempView = _centerView;
				_centerView = _leftView;
				_leftView = _rightView;
				_rightView = tempView;

				_leftView.transform.SetLocalX(SwipeSettings.LeftX);
				var nextCard = GetNextCard(false, _centerView.CardInstance);
				var cardView = nextCard != null ? currentTab.GetCardView(nextCard.Card) : null;

				_leftView.SetCardView(cardView);
				_leftView.SetMode(_currentMode);
				_rightView.SetMode(_currentMode);

				_centerView.transform.SetLocalX(SwipeSettings.XOffset);
				_rightView.transform.SetLocalX(SwipeSettings.RightX);
			}

			// Side views rest at half size with z kept at 1, and the center returns to full size.
			_rightView.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			_leftView.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			_centerView.transform.localScale = Vector3.one;

			var collection = Ui.Get<WindowController>().CollectionWindow;
			Ui.Get<ModalController>().Tooltip.Hide();

			// The card is looked up after the swap, so it is the newly centered one. Waiting one
			// frame before filling the center view follows.
			var kind = CollectionWindow.GetKindFromCard(CardInstance);
			var card = collection.GetCardView(kind, _centerView.CardInstance);
			yield return null;

			_centerView.UpdateCard(card);
			_centerView.UpdateStats();
			_centerView.SetMode(_currentMode);

			// Selection is saved in every mode except Fuse and Runes.
			if (NeedSaveSelection())
				Ui.Get<WindowController>().CollectionWindow.TrySetInfoFocus(kind, _centerView.CardInstance);

			// In Fuse and Evolve, the deck cards are cleared and the infocard is rebound to the
			// new center card before its buttons are refreshed.
			if (_currentMode == ViewMode.Fuse || _currentMode == ViewMode.Evolve)
			{
				Ui.Get<WindowController>().NewInfocard.FusePanel.ClearDeckCards();
				Ui.Get<WindowController>().NewInfocard.UpdateCardInstance(_centerView.CardInstance, null, null);
				Ui.Get<WindowController>().NewInfocard.EvolvePanel.Tooltip.Hide();
				Ui.Get<WindowController>().NewInfocard.UpdateButtons();
			}

			if (_currentMode == ViewMode.Runes)
			{
				Ui.Get<WindowController>().NewInfocard.RunesPanel.OnFinishSwipe();
				Ui.Get<WindowController>().NewInfocard.UpdateButtons();
				Ui.Get<WindowController>().NewInfocard.UpdateCardInstance(CardInstance, null, null);
				Ui.Get<WindowController>().NewInfocard.RunesPanel.SelectLastRune();
			}

			if (NeedSaveSelection())
				collection.GetTab(kind).FocusOn(card.transform, false);
		}

		private bool NeedSaveSelection()
		{
			return _currentMode != ViewMode.Fuse && _currentMode != ViewMode.Runes;
		}

		/// <summary>
		/// Shards force Info for any other mode. Because &amp;&amp; binds before ||, Fuse switches
		/// when both maxima are reached or when there is no fuse. For example, MaxFuseReached true,
		/// MaxCountReached false and HasFuse true returns false. Evolve switches at rarity 6 or
		/// above, or when there is no evolve.
		/// </summary>
		public bool NeedSwitchModeToInfo(ViewMode mode)
		{
			if (mode != ViewMode.Info && Model[InfocardBoolData.IsShard])
				return true;

			switch (mode)
			{
				case ViewMode.Fuse:
					return Model[InfocardBoolData.MaxFuseReached] && Model[InfocardBoolData.MaxCountReached] || !Model[InfocardBoolData.HasFuse];
				case ViewMode.Evolve:
					return Model[InfocardCountData.Rarity] >= 6 || !Model[InfocardBoolData.HasEvolve];
				case ViewMode.Runes:
					return !Model[InfocardBoolData.HasRunes];
			}
			return false;
		}

		/// <summary>
		/// false asks the collection window for the previous card and true asks for the next card.
		/// </summary>
		private SwipeData<ICardInstance> GetNextCard(bool toLeft, ICardInstance cardInstance)
		{
		    return !toLeft ? Ui.Get<WindowController>().CollectionWindow.GetPrevCard(cardInstance) : Ui.Get<WindowController>().CollectionWindow.GetNextCard(cardInstance);
		}
		#endregion
	}
}
