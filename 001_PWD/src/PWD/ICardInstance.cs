/*
 * Declares only getters for one card: identity, type, upgrades, deck slot, mine assignment, source
 * resource and action, friend data, last-use time, kind, shard count and fuse lock.
 */
using System;

namespace PWD
{
  public interface ICardInstance
  {
    string UniqueId { get; }
		CardType CardType { get; }
    CardUpgrades Upgrades { get; }

  	bool IsInDeck { get; }
    int DeckSlot { get; }

    bool IsUsedInMining { get; }
    string AssignedToMine { get; }

    bool IsNew { get; }

    PlayerResource Resource { get; }
    CurrencyAction SourceAction { get; }

    FriendCardInfo FriendInfo { get; }

    DateTime LastUsed { get; }

    CardInstanceKind Kind { get; }
    bool IsShard { get; }
    int ShardsCount { get; }

    bool IsLockedForFuse { get; }
  }
}
