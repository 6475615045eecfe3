/*
 * Shows the details of a mailbox message in a popup. One Show overload fills the friend-help
 * section and the other fills the PvP attack section; both share the avatar, name, level and deck
 * strip. Awake builds a fixed pool of card views once, and AssignCards reuses them for each
 * message. Show registers the popup with the miss-click controller and Enable locks the map's top
 * bar. Hide and MissClick go through Disable, which undoes both and clears the avatar. Card clicks
 * open an info card that swipes through the visible cards via GetPrevCard and GetNextCard.
 */
using System;
using System.Linq;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
	public class MailboxPopUp: BaseWindow, IDismissOnMissClick, IInfoCardCardSwipe, IInfoCardSwipe<ICardInstance>
	{
		[SerializeField]
		private GameObject _body;

		[SerializeField]
		private BundledUITexture _avatarTexture;

		[SerializeField]
		private UILabel _enemyLevel;

		[SerializeField]
		private UILabel _enemyReting;

		[SerializeField]
		private GameObject _enemyRetingGo;

		[SerializeField]
		private UIBasicSprite _enemyExp;

		[SerializeField]
		private UILabel _enemyNameLabel;

		[Header("Pvp")]
		[SerializeField]
		private GameObject _pvpContainer;

		[SerializeField]
		private UILabel _ratingDiffPositive;

		[SerializeField]
		private UILabel _ratingDiffNegative;

		[SerializeField]
		private GameObject _defended;

		[SerializeField]
		private GameObject _capltured;

		[SerializeField]
		private UIAtlasedSprite _mineSprite;

		[Header("Friend Help")]
		[SerializeField]
		private GameObject _helpContainer;

		[SerializeField]
		private UILabel _challengeNumberLabel;

		[SerializeField]
		private UILabel _headerLabel;

		[SerializeField]
		private MapPointView _mapPointView;

		[Header("Deck")]
		[SerializeField]
		private GameObject _cardPrefab;

		[SerializeField]
		private GameObject _cardsRoot;

		[SerializeField]
		private UIScrollView _scrollView;

		/// <summary>
		/// Filled once in Awake with twelve views, which matches AssignCards' limit of eight tower
		/// cards plus four magic cards.
		/// </summary>
		private readonly System.Collections.Generic.List<CollectionCardView> _cards = new System.Collections.Generic.List<CollectionCardView>();

		protected void Awake()
		{
			Vector3 cardPrefabPos = _cardPrefab.transform.localPosition;

			// Each copy is offset 200 units along x from the prefab position, so card 3 sits at
			// the prefab's x + 600.
			for (var i = 0; i < 12; i++)
			{
				GameObject card = NGUITools.AddChild(_cardsRoot, _cardPrefab);
				SelectableChildClick selectable = card.AddComponent<SelectableChildClick>();
				// Clicks on the card are forwarded to this popup's GameObject.
				selectable.Target = gameObject;
				CollectionCardView cardView = card.GetComponent<CollectionCardView>();
				_cards.Add(cardView);
				card.transform.localPosition = cardPrefabPos + new Vector3(200 * i, 0f, 0f);
			}
		}

		public void Show(FriendHelpRewardMessage msg)
		{
			Ui.MissClickController.ControlledObject = this;
			Enable();
			// The body stays hidden while its contents are filled and is shown again below.
			_body.SetActive(false);
			_pvpContainer.SetActive(false);
			_helpContainer.SetActive(true);

			_challengeNumberLabel.text = "+" + msg.ChallengeNumber;

			// Session modes other than these three leave whatever header text the label already
			// holds.
			switch (msg.PointSessionMode)
			{
				case SessionMode.Raid:
					_headerLabel.text = TextManager.ParseAndFormat("popup_header_raid") + " " + TextManager.ParseAndFormat("difficulty_mode_" + msg.PointDifficultyMode.ToString().ToLower());
					break;
				case SessionMode.Replayable:
					_headerLabel.text = TextManager.ParseAndFormat("popup_header_replayable") + " " + TextManager.ParseAndFormat("difficulty_mode_" + msg.PointDifficultyMode.ToString().ToLower());
					break;
				case SessionMode.Endless:
					_headerLabel.text = TextManager.ParseAndFormat("popup_header_endless") + " " + TextManager.ParseAndFormat("difficulty_mode_" + msg.PointDifficultyMode.ToString().ToLower());
					break;
			}

			ApplyPlayerName(msg.PlayerName);
			// Without an id the avatar is cleared, so the previous player's picture does not
			// remain.
			if (!string.IsNullOrEmpty(msg.FacebookId))
				_avatarTexture.SetTexture(Core.GetMainAvatarUrl(msg.FacebookId));
			else
				_avatarTexture.SetTexture(null);

			_enemyRetingGo.SetActive(false);
			_enemyLevel.text = msg.PlayerLevel.ToString();
			_enemyExp.fillAmount = 0;
			_body.SetActive(true);

			_mapPointView.SetPointParams(msg.PointSessionMode, msg.PointDifficultyMode, msg.PointDifficultyLevel);

			AssignCards(msg.Deck.Select(c => (ICardInstance) c));

			Ui.Get<CommonTint>().TweenTintHeight(2200);
		}

		public void Show(PvpAttackDisplayInfoMessage msg, string mineSprite)
		{
			Ui.MissClickController.ControlledObject = this;
			Enable();
			_body.SetActive(false);
			_pvpContainer.SetActive(true);
			_helpContainer.SetActive(false);

			// Shown from the defender's side. When the attacker won, the popup shows captured and
			// the negative label; otherwise it shows defended and the positive label with a
			// leading plus. Math.Round rounds halves to even, so 12.5 shows as +12.
			_defended.SetActive(!msg.AttackerWon);
			_capltured.SetActive(msg.AttackerWon); 
			_ratingDiffPositive.gameObject.SetActive(!msg.AttackerWon);
			_ratingDiffNegative.gameObject.SetActive(msg.AttackerWon);
			_ratingDiffPositive.text = "+" + Math.Round(msg.PvpRatingChange);
			_ratingDiffNegative.text = Math.Round(msg.PvpRatingChange).ToString();
			if (!string.IsNullOrEmpty(msg.AttackerFacebooId))
				_avatarTexture.SetTexture(Core.GetMainAvatarUrl(msg.AttackerFacebooId));
			else
				_avatarTexture.SetTexture(null);
			ApplyPlayerName(msg.AttackerName);
			_enemyRetingGo.SetActive(true);
			_enemyReting.text = Math.Round(msg.AttackerPvpRating).ToString();
			_enemyLevel.text = msg.AttackerLevel.ToString();
			_enemyExp.fillAmount = 0;
			_body.SetActive(true);
			_mineSprite.SetSpriteName(mineSprite);
			_mineSprite.ForceRedrawAndSnap();
			AssignCards(msg.AttackerCards);

			Ui.Get<CommonTint>().TweenTintHeight(2200);
		}

		private void ApplyPlayerName(string pName)
		{
			var finalName = pName;
			bool cut = false;
			// Removes one trailing character per pass until the label width is at most 312. A name
			// that overflows by three characters loses them and then gets ".." appended.
			while (true)
			{
				_enemyNameLabel.text = finalName;

				if (_enemyNameLabel.width > 312)
				{
					finalName = finalName.Remove(finalName.Length - 1);
					cut = true;
				}
				else
					break;
			}

			if (cut)
				_enemyNameLabel.text = _enemyNameLabel.text + "..";
		}

		public override void Enable()
		{
			gameObject.SetActive(true);
			// Enable and Disable are a pair: Disable reverses the top info push and button lock
			// set here.
			Ui.Get<MapUiController>().PushTopInfo(true, 60);
			Ui.Get<MapUiController>().LockTopButtons();
		}

		public override void Disable()
		{
			Ui.Get<MapUiController>().PushTopInfo(false, 60);
			gameObject.SetActive(false);
			Ui.MissClickController.ControlledObject = null;
			Ui.Get<MapUiController>().UnlockTopButtons();
			_avatarTexture.SetTexture(null);
		}

		private void AssignCards(System.Collections.Generic.IEnumerable<ICardInstance> deck)
		{
			var towerCards = new System.Collections.Generic.List<ICardInstance>();
			var magicCards = new System.Collections.Generic.List<ICardInstance>();

			// Cards without a type are skipped. At most eight tower cards and four magic cards are
			// kept, so no more than the twelve pooled views are ever filled.
			foreach (ICardInstance cardInst in deck)
			{
				CardType cardType = cardInst.CardType;
				if (cardType == null)
					continue;
				if (cardType is TowerCardType)
				{
					if (towerCards.Count < 8)
						towerCards.Add(cardInst);
					else
						Log.Warning(LogChannels.core, "Tower card list truncated in pvp attack message");
				}
				else if (cardType is MagicCardType)
				{
					if (magicCards.Count < 4)
						magicCards.Add(cardInst);
					else
						Log.Warning(LogChannels.core, "Magic card list truncated in pvp attack message");
				}
			}

			// All pooled views are hidden first, so cards from an earlier message do not stay
			// visible.
			foreach (CollectionCardView collectionCard in _cards)
				collectionCard.gameObject.SetActive(false);

			// Tower cards fill the first slots and magic cards continue from the same index, so
			// magic cards always follow the towers.
			var i = 0;
			foreach (ICardInstance towerCard in towerCards)
			{
				_cards[i].SetCard(towerCard);
				_cards[i].OnCardClick = OnClickCard;
				_cards[i].gameObject.SetActive(true);
				i++;
			}

			foreach (ICardInstance magicCard in magicCards)
			{
				_cards[i].SetCard(magicCard);
				_cards[i].OnCardClick = OnClickCard;
				_cards[i].gameObject.SetActive(true);
				i++;
			}

			_scrollView.ResetPosition();
		}

		public void Hide()
		{
			// The null check lets Hide still disable the popup when no tint controller is
			// returned.
			var commonTint = Ui.Get<CommonTint>();
			if (commonTint != null)
				commonTint.TweenTintHeight(1150);
			Disable();
		}

		private void OnClickCard(CollectionCardView cv)
		{
			// Passing this popup as the swipe source makes the info card ask GetPrevCard and
			// GetNextCard for neighbouring cards.
			InfocardWindowContext context = new InfocardWindowContext(cv.CardInstance) { CardSwipe = this };
			Ui.ShowWindow(context);
		}

		public void MissClick()
		{
			Hide();
		}

		public void ForceReset()
		{
		}

		public GameObject GObject { get { return gameObject; } }

		public SwipeData<ICardInstance> GetPrevCard(ICardInstance card)
		{
			var ret = new SwipeData<ICardInstance>();
			// Only active views count. With fewer than two there is nothing to swipe to, and the
			// returned data has no card.
			CollectionCardView[] cs = _cards.Where(c => c.gameObject.activeSelf).ToArray();
			if (cs.Length < 2)
				return ret;
			// Starting from the last card makes the first card wrap around: with A, B and C
			// visible, B gives A and A gives C. A card not in the list also yields the last card.
			CollectionCardView prevCard = cs.Last();
			foreach (CollectionCardView cv in cs)
			{
				if (cv.CardInstance == card)
					break;
				prevCard = cv;
			}

			ret.Card = prevCard.CardInstance;
			return ret;
		}

		public SwipeData<ICardInstance> GetNextCard(ICardInstance card)
		{
			var ret = new SwipeData<ICardInstance>();
			CollectionCardView[] cs = _cards.Where(c => c.gameObject.activeSelf).ToArray();
			if (cs.Length < 2)
				return ret;
			// The last card wraps to the first; a card that is not found returns data with no
			// card.
			for (var i = 0; i != cs.Length; i++)
			{
				if (cs[i].CardInstance == card)
				{
					if (i + 1 >= cs.Length)
					{
						ret.Card = cs[0].CardInstance;
						return ret;
					}
					ret.Card = cs[i + 1].CardInstance;
					return ret;
				}
			}
			return ret;
		}
	}
}
