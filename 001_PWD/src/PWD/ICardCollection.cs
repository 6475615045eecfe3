/*
 * Exposes a card collection with tower and magic decks, their sizes, friend cards, and a count of
 * other cards held against a maximum. Deck slots are addressed by card kind and slot index. A card
 * leaves a deck either by its slot or by its instance. The members prefixed Internal work with
 * RegularCardInstance instead of the ICardInstance interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PWD
{
  public interface ICardCollection
  {
    bool EnabledFriendCards { get; }
    int TowerDeckSize { get; }
    int MagicDeckSize { get; }
    int OtherCardCount { get; }
    int MaxOtherCardCount { get; }

    IEnumerable<ICardInstance> MagicDeck { get; }
    IEnumerable<ICardInstance> TowerDeck { get; }

    IEnumerable<ICardInstance> AllCards();

    IEnumerable<ICardInstance> FriendCards();

    void SetCardNotNew(ICardInstance card);

    void RemoveCardFromDeckSlot(CardInstanceKind kind, int slotIdx);

    void RemoveCardFromDeckSlot(ICardInstance card);

    ICardInstance GetCardInDeckSlot(CardInstanceKind kind, int slot);

    void AssignCardToDeckSlot(ICardInstance card, int slot);

    IEnumerable<ICardInstance> GetCardsInDeck();

    void UpdateDeckLastUse(DateTime timestamp);

    void UpdateMaxOtherCardCount();

    void UpdateMaxRuneCardCount();

    IEnumerable<RegularCardInstance> InternalCardsInDeck();
    void RemoveFriendCardsFromDeck();

    void InternalUpdateFriendCards(List<RegularCardInstance> newCards);

    void InternalAdjustFriendCardsLevel(int maxLevel);

    ICardInstance GetTowerFromDeck(string id);

    ICardInstance GetCardByUniqueId(string id);
  }
}
