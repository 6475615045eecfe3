/*
 * Implements ICardCollection over one list of card instances given to the constructor. Deck
 * membership lives on each card as IsInDeck and DeckSlot, so every deck lookup scans the whole
 * list. Assign and remove check slot range, occupancy and deck state, then write those two fields
 * on the card. Friend-card features are switched off: EnabledFriendCards is false, FriendCards
 * yields nothing, and the friend, not-new and max-count methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Spark;

namespace PWD
{
    public class FriendCardCollection : ICardCollection
    {
        /// <summary>
        /// The constructor stores the caller's list reference, so later changes to that list show
        /// up in every query and in OtherCardCount.
        /// </summary>
        private List<RegularCardInstance> _allCards;

        public FriendCardCollection(int towerDeckSize, int magicDeckSize, int maxOtherCardCount, List<RegularCardInstance> cards)
        {
            TowerDeckSize = towerDeckSize;
            MagicDeckSize = magicDeckSize;
            MaxOtherCardCount = maxOtherCardCount;
            _allCards = cards;
        }

        #region ICardCollection implementation

        public bool EnabledFriendCards => false;
        public int TowerDeckSize { get; private set; }
        public int MagicDeckSize { get; private set; }
        /// <summary>
        /// Nothing in this class sets CrewDeckSize, so it stays 0.
        /// </summary>
        public int CrewDeckSize { get; private set; }
        public int MaxOtherCardCount { get; private set; }
        public int OtherCardCount => _allCards.Count;

        public IEnumerable<ICardInstance> MagicDeck
        {
            get
            {
                // Slots 0 to 3 are looked up in order and empty slots are skipped, so cards in
                // slots 0 and 2 yield two items in that order.
                for (int i = 0; i < 4; i++)
                {
                    var magic = GetCardInDeckSlot(CardInstanceKind.Magic, i);
                    if (magic != null)
                        yield return magic;
                }
            }
        }

        public IEnumerable<ICardInstance> TowerDeck
        {
            get
            {
                // Slots 0 to 7 are looked up in order, yielding only filled slots.
                for (int i = 0; i < 8; i++)
                {
                    var tower = GetCardInDeckSlot(CardInstanceKind.Tower, i);
                    if (tower != null)
                        yield return tower;
                }
            }
        }

        public IEnumerable<ICardInstance> AllCards()
        {
            return _allCards.Cast<ICardInstance>();
        }

        public IEnumerable<ICardInstance> FriendCards()
        {
            yield break;
        }

        public void SetCardNotNew(ICardInstance card)
        {

        }

        public ICardInstance GetCardInDeckSlot(CardInstanceKind kind, int slot)
        {
            // Returns the first card matching kind, deck flag and slot, or null. If two cards
            // claim one slot, list order decides which is returned.
            ICardInstance card = _allCards.Select(c => (ICardInstance)c).FirstOrDefault(c => (c.Kind == kind && c.IsInDeck && c.DeckSlot == slot));
            return card;
        }

        public void RemoveCardFromDeckSlot(ICardInstance card)
        {
            // Only RegularCardInstance values are cleared; any other ICardInstance passes through
            // with no change and no exception.
            var card2 = card as RegularCardInstance;
            if (card2 != null)
            {
                if (!card.IsInDeck)
                    throw new Exception("Card is not in the deck");

                card2.IsInDeck = false;
                // DeckSlot -1 goes with IsInDeck false for a card outside the deck.
                card2.DeckSlot = -1;              
            }
        }

        public void RemoveCardFromDeckSlot(CardInstanceKind kind, int slotIdx)
        {
            // Looks the card up first, so an empty slot raises "Slot already empty" rather than
            // doing nothing.
            var card = GetCardInDeckSlot(kind, slotIdx);
            if (card == null)
                throw new Exception("Slot already empty");

            RemoveCardFromDeckSlot(card);
        }

        public void AssignCardToDeckSlot(ICardInstance card, int slot)
        {
            var card2 = card as RegularCardInstance;
            // The upper bound is checked only for Tower and Magic kinds, e.g. with TowerDeckSize 8
            // a tower at slot 8 throws while slot 7 passes on to the next checks.
            if ((card.Kind == CardInstanceKind.Tower && slot >= TowerDeckSize) || (card.Kind == CardInstanceKind.Magic && slot >= MagicDeckSize))
                throw new Exception("Invalid slot index");
            if (card.IsInDeck)
                throw new Exception("Card already in deck ");
            // Occupancy is checked per kind, so a tower and a magic card can share the same slot
            // number.
            if (GetCardInDeckSlot(card.Kind, slot) != null)
                throw new Exception("Slot already taken");

            card2.IsInDeck = true;
            card2.DeckSlot = slot;
        }

        public IEnumerable<ICardInstance> GetCardsInDeck()
        {
            // The query runs lazily, so enumerating later reflects deck changes made after this
            // call.
            return _allCards.Select(c => (ICardInstance)c).Where(c => c.IsInDeck);
        }

        public void UpdateDeckLastUse(DateTime timestamp)
        {
            foreach (var card in InternalCardsInDeck()) {
                if (card == null) {
                    Log.Error(LogChannels.Player, "Card is null!", card.DeckSlot);
                    continue;
                }
                // Every deck card gets the same timestamp and loses its new flag.
                card.LastUsed = timestamp;
                card.IsNew = false;
            }
        }

        public IEnumerable<RegularCardInstance> InternalCardsInDeck()
        {
            return _allCards.Where(c => c.IsInDeck);
        }

        public void RemoveFriendCardsFromDeck()
        {
        }

        public void InternalUpdateFriendCards(List<RegularCardInstance> newCards)
        {
        }

        public void InternalAdjustFriendCardsLevel(int maxLevel)
        {
        }

        public ICardInstance GetTowerFromDeck(string id)
        {
            // Also requires DeckSlot of 0 or more; returns the first tower in the deck whose card
            // type id matches, or null.
            ICardInstance card = _allCards.Select(c => (ICardInstance)c).FirstOrDefault(c => (c.CardType.Id == id && c.Kind == CardInstanceKind.Tower && c.IsInDeck && c.DeckSlot >= 0));
            return card;
        }

        public ICardInstance GetCardByUniqueId(string uniqueId)
        {
            // Searches the whole list, in or out of the deck; null if no UniqueId matches.
            ICardInstance card = _allCards.Select(c => (ICardInstance)c).FirstOrDefault(c => (c.UniqueId == uniqueId));
            return card;
        }
        #endregion ICardCollection implementation

        public void UpdateMaxRuneCardCount()
        {

        }

        public void UpdateMaxOtherCardCount()
        {

        }
    }
}
