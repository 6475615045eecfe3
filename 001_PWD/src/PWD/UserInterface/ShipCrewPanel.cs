/*
 * Links the player's card collection tab with a deck of cabin slots for the ship's crew. Init
 * creates and configures the collection tab, builds the deck slots and subscribes to their events;
 * it must run before Show. Clicking a card in the collection asks the ship to place that hero, and
 * clicking a filled slot asks the ship to process that cabin. After either succeeds, UpdateViews
 * refreshes both sides. While info mode is on, set by the collection's info toggle, both kinds of
 * click open the card's info window instead.
 */
using UnityEngine;
using PWD2;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class ShipCrewPanel : MonoBehaviour
    {
        /// <summary>
        /// Text keys used for alerts and tooltips.
        /// </summary>
        private const string NoMoreSlotsMessage = "cabin_all_cabins_occupied";
        private const string GenericErrorMessage = "cannot_insert_hero";
        private const string EmptyTooltip = "collection_empty_slot_tooltip";
        private const string LockedTooltip = "crew_deck_slot_locked_tooltip";

        [SerializeField] private CrewDeckView crewDeckView;
        [SerializeField] private ItemMoveAnimator itemMoveAnimator;

        private ShipManager _ship;
        private ModalController _modal;
        private CollectionTab _collection;
        private bool _showInfo;

        public void Init(ShipManager shipManager)
        {
            _ship = shipManager;
            _modal = Ui.Get<ModalController>();

            // The collection tab is a separate object and not a child of this panel, so Show and
            // Hide switch it on and off explicitly.
            var collectionObj = Ui.Get<CommonUiController>().CreateExternalSubordinate("Windows/CollecionTab");
            _collection = collectionObj.GetComponent<CollectionTab>();
            _collection.CardCollection = Core.PlayerProfile.Collection;
            _collection.ApplyTabKind(CollectionWindow.TabKind.ShipCrew);
            _collection.Mode = CollectionWindow.Mode.Deck;
            _collection.SetYPosition(980);
            _collection.SetTabHeight(937);
            _collection.InfoOn = false;
            _collection.ApplyOnToggleInfoCallback(OnToggleInfoHandler);
            _collection.CheckRunesOnCards(true);
            _collection.ShowNewOnCards(false);
            _collection.ShowUpgOnCards(false);

            crewDeckView.Init();
            crewDeckView.OnItemClickEvent += OnDeckClickHandler;
            crewDeckView.OnItemTooltipEvent += OnDeckTooltipHandler;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            _collection.gameObject.SetActive(true);

            // Rebuilds both views on every Show, so changes made while the panel was hidden
            // appear.
            UpdateViews();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _collection.gameObject.SetActive(false);
        }

        private void OnCollectionClickHandler(CollectionCardView cardView)
        {
            ICardInstance card = cardView.CardInstance;

            // In info mode the click only opens info. Otherwise, when the ship refuses the hero,
            // the alert always shows the all-cabins-occupied text, whatever the reason for the
            // refusal.
            if (_showInfo)
            {
                ShowCardInfo(card);
            }
            else
            {
                if (_ship.TryProcessHero(card, out int cabin, out ICardInstance prevCard))
                {
                    UpdateViews();
                }
                else
                {
                    _modal.Alert("warning_title", NoMoreSlotsMessage);
                }
            }
        }

        private void OnCollectionTooltipHandler(CollectionCardView cardView, bool show)
        {
            Tooltip tooltip = _modal.Tooltip;

            if (show)
            {
                // The description uses the ship's current hero-efficiency talent level.
                int talentProgress = _ship.GetTalentLevel(ShipTalentType.HeroEfficiency);
                string description = TextManager.LocalizeCrewShortDescription(cardView.CardInstance, talentProgress);
                tooltip.Show(cardView.gameObject.transform, description);
            }
            else
            {
                tooltip.Hide();
            }
        }

        private void OnToggleInfoHandler(CollectionWindow.TabKind tabKind, bool enable)
        {
            // Stores the mode for the click handlers and mirrors it on the deck's filled slots.
            _showInfo = enable;
            crewDeckView.ShowInfoMark(enable);
        }

        private void OnDeckClickHandler(CrewDeckSlotView itemView)
        {
            // Empty and locked slots ignore clicks and only show tooltips.
            if (itemView.ViewState != CrewDeckSlotView.State.Filled) return;

            if (_showInfo)
            {
                ShowCardInfo(itemView.CardView.CardInstance);
            }
            else
            {
                // The slot's DataIndex, which is its position in the deck, is used as the cabin
                // index.
                if (_ship.TryProcessCabin(itemView.DataIndex, out ICardInstance card))
                {
                    UpdateViews();
                }
                else
                {
                    _modal.Alert("warning_title", GenericErrorMessage);
                }
            }
        }

        private void OnDeckTooltipHandler(CrewDeckSlotView itemView, bool show)
        {
            Tooltip tooltip = _modal.Tooltip;

            if (show)
            {
                Transform itemTransform = itemView.gameObject.transform;

                // A filled slot shows the hero description, with the talent level, as in the
                // collection tooltip. Empty and locked slots show fixed texts.
                switch (itemView.ViewState)
                {
                    case CrewDeckSlotView.State.Filled:
                        int talentProgress = _ship.GetTalentLevel(ShipTalentType.HeroEfficiency);
                        string description = TextManager.LocalizeCrewShortDescription(itemView.CardView.CardInstance, talentProgress);
                        tooltip.Show(itemTransform, description);
                        break;
                    case CrewDeckSlotView.State.Empty:
                        tooltip.Show(itemTransform, TextManager.GetText(EmptyTooltip));
                        break;
                    case CrewDeckSlotView.State.Locked:
                        tooltip.Show(itemTransform, TextManager.GetText(LockedTooltip));
                        break;
                }
            }
            else
            {
                tooltip.Hide();
            }
        }

        private static void ShowCardInfo(ICardInstance card)
        {
            var context = new InfocardWindowContext(card, null, NewInfocard.Buttons.Info);
            Ui.ShowWindow(context);
        }

        private void UpdateViews()
        {
            UpdateCollectionView();
            UpdateDeckView();
        }

        /// <summary>
        /// Syncs the tab with the collection, applies the click and tooltip callbacks again, marks
        /// each created card as in-deck or idle, and then repositions the cards.
        /// </summary>
        private void UpdateCollectionView()
        {
            _collection.SyncWithCollection();
            _collection.ApplyClickCallback(OnCollectionClickHandler);
            _collection.ApplyToolTipCallback(OnCollectionTooltipHandler);

            // mark crew cards
            foreach (CollectionCardView cardView in _collection.CreatedCards)
            {
                cardView.Mode = cardView.CardInstance.IsInDeck ? CollectionCardView.ViewMode.InDeck : CollectionCardView.ViewMode.Idle;
                cardView.ShowEvol();
            }

            _collection.RepositionNow();
        }

        /// <summary>
        /// Slot states follow the cabin count. For example, with 20 slot views, 5 cabins and 3
        /// heroes, the counter reads "3/5", slots 0 to 4 become Empty or Filled depending on
        /// GetCrewInCabin, and slots 5 to 19 become Locked.
        /// </summary>
        private void UpdateDeckView()
        {
            int heroesCount = _ship.GetActiveHeroesCount();
            int slotsCount = _ship.GetCabinCount();
            string counterText = string.Format("{0}/{1}", heroesCount, slotsCount);
            crewDeckView.SetCounterText(counterText);

            int count = crewDeckView.GetViewsCount();

            for (int i = 0; i < count; i++)
            {
                CrewDeckSlotView cabin = crewDeckView.GetSlotView(i);

                if (i >= slotsCount)
                {
                    cabin.SetState(CrewDeckSlotView.State.Locked);
                    // Clears the card so a locked slot holds no hero.
                    cabin.CardView.SetCard(null);
                }
                else
                {
                    ICardInstance card = _ship.GetCrewInCabin(i);

                    if (card == null)
                    {
                        cabin.SetState(CrewDeckSlotView.State.Empty);
                        cabin.CardView.SetCard(null);
                    }
                    else
                    {
                        // SetState(Filled) activates the card object before the card is given its
                        // hero and redrawn.
                        cabin.SetState(CrewDeckSlotView.State.Filled);
                        cabin.CardView.SetCard(card);
                        cabin.CardView.ForceRedraw();
                        cabin.CardView.ShowEvol();
                    }
                }
            }
        }
    }
}
