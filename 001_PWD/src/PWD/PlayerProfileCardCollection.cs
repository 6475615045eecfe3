/*
 * Keeps the player's local card collection and decks consistent: it adds, sells, fuses, evolves,
 * merges and assembles cards, places them in tower and magic deck slots, and charges or credits
 * resources through the injected resource interface. Card records live in the shared data object,
 * and most changes are persisted through SaveLocal or SaveLocalDeferred. Next to that data, an
 * in-memory dictionary caches upgrade flags for each card; it is built in the constructor, patched
 * after adds, sells, fuses and evolves, and read by HasFuseUpgrade and HasEvolveUpgrade.
 * Shared-card selection keeps one unique id for each entry of the shared type array and marks the
 * data dirty, and InternalBeginCommit later sends that list to the server. Validate migrates
 * stored data step by step by version number and then stamps the current version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using PWD.UserInterface;
using BELVANEX;
using Random = UnityEngine.Random;

namespace PWD
{
    /// <summary>
    /// Класс PlayerProfileCardCollection предоставляет API для работы с только с локальной(не серверной) провилью
    /// Часть API для серверной профили в классе CardCollection, далее 'коллекция'
    /// Коллекция может быть только одна, без обращения к PlayerProfile напрямую.
    /// 
    /// В коллекции карты разделены на 2 типа:
    /// - Специальные. Распознаются методами с префиксом Player для доступа из GUI
    /// - Обычные. Распознаются методами без префикса для доступа из GUI
    /// </summary>
    public class PlayerProfileCardCollection : ICardCollection
    {
        /// <summary>
        /// Persisted state: owned cards, purchased cards waiting to be applied, friend cards, deck
        /// sizes, inventory purchase counters, shared card ids and the data version. Every mutating
        /// method writes here directly.
        /// </summary>
        private PlayerProfileCardCollectionData _data;
        private IPlayerProfileResources _resources;
        private IPlayerProfileCommon _common;
        /// <summary>
        /// The resources, common and random services are injected once in the constructor and kept
        /// for the object's lifetime; resources handles all currency and essence debits and
        /// credits.
        /// </summary>
        private IPlayerProfileRandom _random;

        /// <summary>
        /// Uses for cache states of upgrades
        /// </summary>
        private readonly Dictionary<ICardInstance, CardUpgradeStates> _cachedCardUpgrades = new Dictionary<ICardInstance, CardUpgradeStates>();

        /// <summary>
        /// Bit flags cached for each card. Bit 0 is not used, so None is 0 and the five real flags
        /// start at 0b10.
        /// </summary>
        [Flags]
        public enum CardUpgradeStates
        {
            None = 0b0,
            FuseUpgrade = 0b10,
            EvolveUpgrade = 0b100,
            EnoughResForEvolve = 0b1000,
            MaxUseCountNotReached = 0b10000,
            TheBiggestFuse = 0b100000,
            /// <summary>
            /// All is the OR of the five real flags (0b10 | 0b100 | 0b1000 | 0b10000 | 0b100000 =
            /// 0b111110), so passing it recomputes every flag UpdateCacheStates knows about.
            /// </summary>
            All = 0b111110
        }

        /// <summary>
        /// Total count of rune cards that are available in collection.
        /// Read from config.
        /// </summary>
        private SecureInt _maxRuneCardCountCache = -1;

        /// <summary>
        /// Total count of cards that are not runes
        /// Read from config.
        /// </summary>
        private SecureInt _maxOtherCardCountCache = -1;


        /// <summary>
        /// The position in this array is the index into _data.SharedCardUid and
        /// _data.IsSharedCardAssignedManually: index 0 holds the shared tower card, index 1 the
        /// shared magic card.
        /// </summary>
        private readonly Type[] _sharedCardTypes = new Type[] { typeof(TowerCardType), typeof(MagicCardType) };

        /// <summary>
        /// Loading runs in a fixed order: first drop records whose type no longer exists, then
        /// clamp deck sizes to the current level, then build the upgrade cache from the cleaned
        /// collection.
        /// </summary>
        public PlayerProfileCardCollection(
            PlayerProfileCardCollectionData data,
            IPlayerProfileResources resources,
            IPlayerProfileCommon common,
            IPlayerProfileRandom random)
        {
            _data = data;
            _resources = resources;
            _common = common;
            _random = random;

            // Because RemoveAt shifts later items left, i-- makes the next pass look at the item
            // that moved into the removed position; without it, two deleted types in a row would
            // leave the second one behind.
            for (int i = 0; i < _data.Collection.Count; ++i)
            {
                if (SettingsStorage.GetCardType(_data.Collection[i].TypeId) == null)
                {
                    Log.Warning(LogChannels.Profile, "Card {0} is deleted", _data.Collection[i].TypeId);
                    _data.Collection.RemoveAt(i);
                    i--;
                }
            }

            // Recomputing deck sizes here also unslots cards beyond a size that has shrunk, so the
            // cache below is built from deck data that already fits the limits.
            UpdateMagicDeckSize(_common.Level);
            UpdateTowerDeckSize(_common.Level);
            CacheUpgrades();
        }
        
        /// <summary>
        /// Always true for this local collection; it does not depend on any state.
        /// </summary>
        public bool EnabledFriendCards => true;
        
        /// <summary>
        /// Full rebuild. The first pass resets each eligible card to None and computes its own
        /// flags; the TheBiggestFuse pass runs only after that, because UpdateMaxFuseCard walks the
        /// cache keys and needs every sibling of the same type to be present already.
        /// </summary>
        private void CacheUpgrades()
        {
            _cachedCardUpgrades.Clear();
            var cards = AllCards().Where(IsCardForUpgradeCache).ToArray();
            foreach (var card in cards)
            {
                _cachedCardUpgrades[card] = CardUpgradeStates.None;
                UpdateCacheStates(card, CardUpgradeStates.All);
            }

            // For a type with N eligible copies this runs N times over the same group; every run
            // marks the same card, so repeating it gives the same result.
            foreach (var card in cards)
                UpdateMaxFuseCard(card);
        }

        /// <summary>
        /// Adds or refreshes one card. Shards, runes, resources and enchants are skipped because
        /// IsCardForUpgradeCache rejects them, so calling this with any card is allowed.
        /// </summary>
        private void CacheUpgrades(ICardInstance card)
        {
            if (IsCardForUpgradeCache(card))
            {
                _cachedCardUpgrades[card] = CardUpgradeStates.None;
                UpdateCacheStates(card, CardUpgradeStates.All);
                UpdateMaxFuseCard(card);
            }
        }

        /// <summary>
        /// Recomputes the flags selected by the mask for every cached card, or only for cards whose
        /// type id equals cardTypeId when it is given. A null or empty id means all cards.
        /// </summary>
        public void UpdateCacheStatesAll(CardUpgradeStates flags, string cardTypeId = null)
        {
            var upgrades = string.IsNullOrEmpty(cardTypeId) ? _cachedCardUpgrades : _cachedCardUpgrades.Where((pair) => pair.Key.CardType.Id == cardTypeId).ToDictionary(pair => pair.Key, pair => pair.Value);
            // The keys are copied first because UpdateCacheStates writes back into
            // _cachedCardUpgrades, and the dictionary must not be written while its own key
            // collection is being enumerated.
            var list = new List<ICardInstance>(upgrades.Keys);
            foreach (var x in list)
                UpdateCacheStates(x, flags);
        }

        /// <summary>
        /// Flags outside the mask keep their previous value; each selected flag is set or cleared
        /// from the current collection and resources. A card missing from the cache is only logged
        /// and left alone.
        /// </summary>
        private void UpdateCacheStates(ICardInstance cardInstance, CardUpgradeStates flags)
        {
            if (!_cachedCardUpgrades.ContainsKey(cardInstance))
            {
                Log.Warning(LogChannels.Profile, "Card isn't in collection. Cannot update upgrade cache of card.");
                return;
            }

            var allCards = AllCards();
            if (allCards == null)
            {
                Log.Warning(LogChannels.Profile, "Collection is empty. Cannot update upgrade cache of card.");
                return;
            }

            // Starts from the cached value so that unselected bits, including TheBiggestFuse,
            // which only UpdateMaxFuseCard sets, survive the update.
            var state = _cachedCardUpgrades[cardInstance];

            //Is Fuse available?
            if ((flags & CardUpgradeStates.FuseUpgrade) == CardUpgradeStates.FuseUpgrade)
            {
                // Fuse is possible when the collection holds at least two non-shard copies of the
                // type (the card itself counts) and at least one copy is below its maximum use
                // count for its rarity. Example: copies with UseCount 3 of max 3 and 1 of max 3
                // give cards = 2 and free = 1, so the flag is set.
                var cards = allCards.Where(instance => instance.CardType != null && instance.CardType.Id == cardInstance.CardType.Id && !instance.IsShard).ToArray();
                var free = cards.Where(instance => instance.Upgrades.UseCount < EntityCardType.GetMaxUseCountForRarity(instance.Upgrades.Rarity, instance.CardType)).ToArray();
                if (cards.Length > 1 && free.Length > 0)
                    state |= CardUpgradeStates.FuseUpgrade;
                else
                    state &= ~CardUpgradeStates.FuseUpgrade;
            }

            //Is Max use count of card not reached?
            if ((flags & CardUpgradeStates.MaxUseCountNotReached) == CardUpgradeStates.MaxUseCountNotReached)
            {
                // Looks only at this card's own UseCount against the maximum for its rarity,
                // unlike the fuse check above, which looks at all copies.
                if (cardInstance.Upgrades.UseCount < EntityCardType.GetMaxUseCountForRarity(cardInstance.Upgrades.Rarity, cardInstance.CardType))
                    state |= CardUpgradeStates.MaxUseCountNotReached;
                else
                    state &= ~CardUpgradeStates.MaxUseCountNotReached;
            }
            
            //Enough recipe for evolve?
            if ((flags & CardUpgradeStates.EnoughResForEvolve) == CardUpgradeStates.EnoughResForEvolve)
            {
                if (InfocardHelpers.EssencesAvailableForEvolve(cardInstance, _resources))
                    state |= CardUpgradeStates.EnoughResForEvolve;
                else
                    state &= ~CardUpgradeStates.EnoughResForEvolve;
            }

            //Is evolve posible in card?
            if ((flags & CardUpgradeStates.EvolveUpgrade) == CardUpgradeStates.EvolveUpgrade)
            {
                // Evolve needs three things at once: a fuse level at or above the minimum for the
                // current rarity, an evolve step defined for the card, and a rarity below the
                // maximum. Essence availability is the separate EnoughResForEvolve bit.
                if (cardInstance.Upgrades.FuseLevel >= ConstantData.GetMinFuseLevelForEvolve(cardInstance.Upgrades.Rarity) &&
                InfocardHelpers.HasEvolve(cardInstance) && !ConstantData.HasMaxRarity(cardInstance))
                {
                    state |= CardUpgradeStates.EvolveUpgrade;
                }
                else
                    state &= ~CardUpgradeStates.EvolveUpgrade;
            }

            _cachedCardUpgrades[cardInstance] = state;
        }

        /// <summary>
        /// Among the eligible copies of this card's type, marks exactly one cache entry with
        /// TheBiggestFuse, namely the copy with the highest FuseExp, and clears the bit on every
        /// other cached copy of that type.
        /// </summary>
        private void UpdateMaxFuseCard(ICardInstance cardInstance)
        {
            var allCards = AllCards();
            if (allCards == null)
            {
                Log.Warning(LogChannels.Profile, "Collection is empty. Cannot update upgrade cache of card.");
                return;
            }

            //Search all card instances with same type
            var cards = allCards.Where((instance) => instance.CardType != null && instance.CardType.Id == cardInstance.CardType.Id && IsCardForUpgradeCache(instance)).ToArray();
            
            // With one copy or none, nothing changes, so a lone copy keeps whatever TheBiggestFuse
            // value it already had. HasFuseUpgrade also needs FuseUpgrade, which requires two
            // copies anyway.
            if (cards.Length > 1)
            {
                //Finding max fuse exp 
                var maxFuseExp = cards.Max((instance) => (float)instance.Upgrades.FuseExp);
                // On a tie FirstOrDefault picks the earliest copy in collection order. Example:
                // FuseExp values 50, 80, 80 mark the second copy.
                var objWithMaxFuse = cards.FirstOrDefault((instance) => (float)instance.Upgrades.FuseExp >= maxFuseExp);
                
                if (objWithMaxFuse == null)
                    return;
                
                //Disable biggest fuse state for others card
                var keys = new List<ICardInstance>(_cachedCardUpgrades.Keys);
                // Keys are copied into a list before the loop because the loop body writes into
                // the same dictionary.
                foreach (var cacheKey in keys.Where((inst) => inst.CardType.Id == cardInstance.CardType.Id))
                {
                    if (cacheKey == objWithMaxFuse)
                        _cachedCardUpgrades[cacheKey] |= CardUpgradeStates.TheBiggestFuse;
                    else
                        _cachedCardUpgrades[cacheKey] &= ~CardUpgradeStates.TheBiggestFuse;
                }
            }
        }
        
        private void RemoveFromCache(ICardInstance cardInstance)
        {
            _cachedCardUpgrades.Remove(cardInstance);
        }

        /// <summary>
        /// Used after a fuse to drop the material cards. Shard entries with a non-negative count
        /// are left out; all other cards are removed, and removing a key that is not cached does
        /// nothing.
        /// </summary>
        private void RemoveFromCache(IEnumerable<ICardInstance> cards)
        {
            foreach (var obj in cards)
            {
                if (obj.IsShard && obj.ShardsCount >= 0)
                    continue;
                RemoveFromCache(obj);
            }
        }

        /// <summary>
        /// Only whole (non-shard) tower, magic and crew cards that are not enchants get upgrade
        /// flags; runes, resources, shards and both enchant roles never enter the cache.
        /// </summary>
        private bool IsCardForUpgradeCache(ICardInstance cardInstance)
        {
            if (cardInstance.IsShard)
                return false;

            if (cardInstance.Kind != CardInstanceKind.Tower && cardInstance.Kind != CardInstanceKind.Magic && cardInstance.Kind != CardInstanceKind.Crew)
                return false;

            if (cardInstance.CardType.Role == CardRole.UseEnchant || cardInstance.CardType.Role == CardRole.FuseEnchant)
                return false;

            return true;
        }

        public bool HasUpgrade(ICardInstance card)
        {
            return HasFuseUpgrade(card) || HasEvolveUpgrade(card);
        }
        
        /// <summary>
        /// True only when fuse is unlocked for the profile and the card's cached state has all
        /// three bits: another copy to fuse with, room left in its use count, and the highest
        /// FuseExp of its type. A card that is not cached returns false.
        /// </summary>
        public bool HasFuseUpgrade(ICardInstance card)
        {
            if (!_common.IsUnlocked(GameBonus.UnlockFuse))
                return false;

            CardUpgradeStates flags = CardUpgradeStates.FuseUpgrade | CardUpgradeStates.MaxUseCountNotReached | CardUpgradeStates.TheBiggestFuse;
            if (_cachedCardUpgrades.TryGetValue(card, out var state))
            {
                return (state & flags) == flags;
            }

            return false;
        }

        /// <summary>
        /// Needs the evolve unlock plus both EvolveUpgrade and EnoughResForEvolve; unlike fuse,
        /// TheBiggestFuse is not required, so every qualifying copy of a type can report evolve.
        /// </summary>
        public bool HasEvolveUpgrade(ICardInstance card)
        {
            if (!_common.IsUnlocked(GameBonus.UnlockEvolve))
                return false;

            CardUpgradeStates flags = CardUpgradeStates.EvolveUpgrade | CardUpgradeStates.EnoughResForEvolve;
            if (_cachedCardUpgrades.TryGetValue(card, out var state))
            {
                return (state & flags) == flags;
            }

            return false;
        }

        /// <summary>
        /// Обновить размер магической колоды.
        /// Увеличив его возможно освобождение слотов
        /// </summary>
        public void UpdateMagicDeckSize(int level)
        {
            // New size = min(startup size + level bonus, MaxMagicInDeck). Example: startup 3 +
            // bonus 2 with a maximum of 4 gives 4.
            int valueBonus = ConstantData.GetTotalLevelBonus(GameBonus.IncreaseMagicDeck, level);
            int newValue = Math.Min(ConstantData.StartupMagicDeckSize + valueBonus, ConstantData.MaxMagicInDeck);

            // удалить карты за пределами нового количества слотов, если какие есть
            if (newValue < _data.MagicDeckSize)
            {
                // Runs only when the deck shrinks. Magic cards in the player's own collection
                // whose slot index is at or past the new size lose their slot; with the size going
                // from 4 to 3, the card in slot 3 is unslotted. Friend cards are not checked here.
                for (int i = 0; i < _data.Collection.Count; ++i)
                {
                    if (_data.Collection[i].IsInDeck
                        && _data.Collection[i].DeckSlot >= newValue
                        && SettingsStorage.GetCardType(_data.Collection[i].TypeId) is MagicCardType)
                    {
                        _data.Collection[i].IsInDeck = false;
                        _data.Collection[i].DeckSlot = -1;
                        Log.Warning(LogChannels.Profile, "Card {0} is deleted from magic deck", _data.Collection[i].TypeId);
                    }
                }
            }
            _data.MagicDeckSize = newValue;
        }

        /// <summary>
        /// Обновить размер башенной колоды.
        /// Увеличив его возможно освобождение слотов
        /// </summary>
        public void UpdateTowerDeckSize(int level)
        {
            int valueBonus = ConstantData.GetTotalLevelBonus(GameBonus.IncreaseTowerDeck, level);
            // Same rule as the magic deck: new size = min(startup + level bonus, MaxTowersInDeck),
            // and tower cards in slots at or past a smaller size are unslotted and logged.
            int newValue = Math.Min(ConstantData.StartupTowerDeckSize + valueBonus, ConstantData.MaxTowersInDeck);

            if (newValue < _data.TowerDeckSize)
            {
                for (int i = 0; i < _data.Collection.Count; ++i)
                {
                    if (_data.Collection[i].IsInDeck
                        && _data.Collection[i].DeckSlot >= newValue
                        && SettingsStorage.GetCardType(_data.Collection[i].TypeId) is TowerCardType)
                    {
                        _data.Collection[i].IsInDeck = false;
                        _data.Collection[i].DeckSlot = -1;
                        Log.Warning(LogChannels.Profile, "Card {0} is deleted from tower deck", _data.Collection[i].TypeId);
                    }
                }
            }

            _data.TowerDeckSize = newValue;
        }

        /// <summary>
        /// Максимально допустимое число рун в коллекции
        /// </summary>
        public int MaxRuneCardCount
        {
            get
            {
                // A negative value is the "not computed" sentinel set at construction, by Clear
                // and by UpdateMaxRuneCardCount; any value of 0 or more is returned as is.
                if (_maxRuneCardCountCache < 0)
                {
                    // Example: startup 20 + level bonus 5 + 2 inventory purchases × unit 10 = 45,
                    // then the cabin inventory bonus, truncated to int, is added, e.g. 3.7 adds 3
                    // for 48.
                    _maxRuneCardCountCache = ConstantData.StartupRuneCardCount + ConstantData.GetTotalLevelBonus(GameBonus.IncreaseMaxRuneCardCount, _common.Level) + _data.RunesInventoryIncreasedTimes * ConstantData.RuneInventoryIncreaseUnitSize;
                    _maxRuneCardCountCache += (int) _common.ShipManager.GetTotalCabinBonus(CabinTalentType.IncreaseInventorySize);
                }

                return _maxRuneCardCountCache;
            }
        }

        /// <summary>
        /// Обновить максимально допустимое число рун в коллекции
        /// Обновление вызвано изменением условий
        /// </summary>
        public void UpdateMaxRuneCardCount()
        {
            // Only invalidates the cache; the limit is recomputed on the next MaxRuneCardCount
            // read, so it picks up level, purchase or cabin changes made in between.
            _maxRuneCardCountCache = -1;
        }

        /// <summary>
        /// Максимально допустимое число не-рун в коллекции
        /// </summary>
        public int MaxOtherCardCount
        {
            get
            {
                // Same formula as the rune limit but with the other-card startup count, bonus
                // type, purchase counter and unit size; the cabin inventory bonus is added to both
                // limits.
                if (_maxOtherCardCountCache < 0)
                {
                    _maxOtherCardCountCache = ConstantData.StartupOtherCardCount + ConstantData.GetTotalLevelBonus(GameBonus.IncreaseMaxOtherCardCount, _common.Level) + _data.OtherCardInventoryIncreasedTimes * ConstantData.OtherCardInventoryIncreaseUnitSize;
                    _maxOtherCardCountCache += (int) _common.ShipManager.GetTotalCabinBonus(CabinTalentType.IncreaseInventorySize);
                }

                return _maxOtherCardCountCache;
            }
        }

        /// <summary>
        /// Обновить максимально допустимое число не-рун в коллекции
        /// Обновление вызвано изменением условий
        /// </summary>
        public void UpdateMaxOtherCardCount()
        {
            _maxOtherCardCountCache = -1;
        }

        public int RunesInventoryIncreasedTimes => _data.RunesInventoryIncreasedTimes;
        public int OtherCardInventoryIncreasedTimes => _data.OtherCardInventoryIncreasedTimes;

        /// <summary>
        /// Текущее количество рун в коллекции
        /// </summary>
        public int RuneCardCount => _data.Collection.Count(card => card.Kind == CardInstanceKind.Rune);

        /// <summary>
        /// Текущее количество не-рун в коллекции
        /// </summary>
        public int OtherCardCount => _data.Collection.Select(instance => instance).Count(card => card.Kind != CardInstanceKind.Rune && !card.IsShard);

        /// <summary>
        /// Размер башенной колоды
        /// </summary>
        public int TowerDeckSize => _data.TowerDeckSize;

        /// <summary>
        /// Размер магической колоды
        /// </summary>
        public int MagicDeckSize => _data.MagicDeckSize;

        /// <summary>
        /// Аплай(перенос в коллекцию) куплена карта
        /// </summary>
        public void ApplyPurchasedCard(ICardInstance cardInstance)
        {
            var regularCardInstance = CheckCardType<RegularCardInstance>(cardInstance);
            // The card must already be queued in PurchasedCards by AddPurchasedCard; it is removed
            // from the queue before AddCard so it cannot be applied twice. A card that is not
            // queued is only logged.
            if (_data.PurchasedCards.Contains(regularCardInstance))
            {
                _data.PurchasedCards.Remove(regularCardInstance);
                AddCard(cardInstance);
            }
            else
                Log.Error(LogChannels.Profile, "Cannot applay purchased card, 'cause it was not found in collection.");
        }

        /// <summary>
        /// Moves every queued purchase into the collection through AddCard, which runs the full add
        /// path (shards, announces, cache, statistics) for each card.
        /// </summary>
        public void ApplyPurchasedCards()
        {
            if (_data.PurchasedCards.Count == 0)
                return;

            foreach (var instance in _data.PurchasedCards)
                AddCard(instance);

            // The queue is cleared only after the loop, because removing items from the list while
            // foreach walks it would break the enumeration.
            _data.PurchasedCards.Clear();
            _common.SaveLocalDeferred();
        }

        /// <summary>
        /// Увеличить вместимость инвентаря рун
        /// </summary>
        /// <param name="unitsCount">На сколько увеличить</param>
        /// <param name="currency">Валюта</param>
        public void IncreaseRunesInventory(int unitsCount, ResourceTypes currency)
        {
            // The price depends on how many units are bought and on how many times the inventory
            // was already enlarged, so later purchases can cost a different amount.
            int price = ConstantData.GetPriceForIncreaseRunesInventory(unitsCount, _data.RunesInventoryIncreasedTimes);
            // Paying in Prime costs 100 times the base price; Premium pays the base price.
            // Example: a base of 5 costs 500 Prime or 5 Premium.
            price *= (currency == ResourceTypes.Prime) ? 100 : 1;
            int hasCount = (currency == ResourceTypes.Prime) ? _resources.Prime : _resources.Premium;

            // If the balance is short, nothing is charged or changed; the method only logs, so
            // callers get no return value to check.
            if (price > hasCount)
            {
                Log.Error(LogChannels.Profile, "Not enough {2} for increase runes inventory. Need {0}, Have {1}", price, hasCount, currency);
                return;
            }

            _resources.UpdateResource(currency, -price, CurrencyAction.IncreaseInventory);
            _data.RunesInventoryIncreasedTimes += unitsCount;

            // Обновляем кол-во слотов под руны
            UpdateMaxRuneCardCount();
            _common.SaveLocalDeferred();

            // Отправляем аналитику
            _common.StatisticProvider.LimitIncreasedEvent("rune");
        }

        /// <summary>
        /// Увеличить вместимость инвентаря не-рун
        /// </summary>
        /// <param name="unitsCount">На сколько увеличить</param>
        /// <param name="currency">Валюта</param>
        public void IncreaseOtherCardsInventory(int unitsCount, ResourceTypes currency)
        {
            // Mirrors IncreaseRunesInventory for the non-rune limit, including the ×100 Prime
            // multiplier, the cache invalidation and the "card" analytics label.
            int price = ConstantData.GetPriceForIncreaseOtherCardInventory(unitsCount, _data.OtherCardInventoryIncreasedTimes);
            price *= (currency == ResourceTypes.Prime) ? 100 : 1;
            int hasCount = (currency == ResourceTypes.Prime) ? _resources.Prime : _resources.Premium;

            if (price > hasCount)
            {
                Log.Error(LogChannels.Profile, "Not enough {2} for increase other cards inventory. Need {0}, Have {1}", price, hasCount, currency);
                return;
            }

            _resources.UpdateResource(currency, -price, CurrencyAction.IncreaseInventory);
            _data.OtherCardInventoryIncreasedTimes += unitsCount;

            // Обновляем кол-во слотов под карты
            UpdateMaxOtherCardCount();
            _common.SaveLocalDeferred();

            // Отправляем аналитику
            _common.StatisticProvider.LimitIncreasedEvent("card");
        }

        /// <summary>
        /// Известить UI о смене кол-ва новых карт
        /// </summary>
        public void SendUpdateNewCardsCount()
        {
            // Sends nothing when no listener is set. The count includes cards whose type allows
            // the new flag and that are still new, runes excluded.
            if (_common.ChangeListener != null)
            {
                int newCount = AllCards().Count((card) => card.CardType.CanBeNew && card.IsNew && !(card.Kind == CardInstanceKind.Rune));
                _common.ChangeListener.UpdateNewCardsCount(newCount);
            }
        }

        public int Version => _data.Version;

        /// <summary>
        /// Очистить данные
        /// </summary>
        public void Clear()
        {
            // Resets owned, purchased and old-content data plus the in-memory caches; friend
            // cards, deck sizes, inventory counters and shared card ids are left as they are.
            _data.Collection.Clear();
            _data.OldContentTable.Clear();
            _data.PurchasedCards.Clear();
            _cachedCardUpgrades.Clear();
            _maxRuneCardCountCache = -1;
            _maxOtherCardCountCache = -1;
        }

        /// <summary>
        /// Добавить карту, купленную за прайм/премиум (из Hierophant store)
        /// </summary>
        public bool AddPurchasedCard(ICardInstance cardInstance)
        {
            // Friend cards are rejected with ArgumentException, here and in the other mutating
            // methods, because they are not owned by this collection.
            if (cardInstance.FriendInfo != null)
                throw new ArgumentException();

            if (cardInstance.SourceAction == CurrencyAction.Temporary)
                Log.Error(LogChannels.Profile, "Adding temporary card to purchased cards id={0}", cardInstance.CardType.Id);

            // Resource cards other than BoostHour are credited at once and the method returns
            // false, meaning nothing was queued; true means the card now waits in PurchasedCards
            // for ApplyPurchasedCard(s).
            if (cardInstance.Kind == CardInstanceKind.Resource && cardInstance.Resource.Type.Type != ResourceTypes.BoostHour)
            {
                _resources.UpdateResource(cardInstance.Resource, cardInstance.SourceAction);
                _common.SaveLocalDeferred();
                return false;
            }

            // Throws if the instance is not a RegularCardInstance, since only that type can be
            // stored in the purchase list.
            var regularCardInstance = CheckCardType<RegularCardInstance>(cardInstance);
            _data.PurchasedCards.Add(regularCardInstance);

            return true;
        }

        /// <summary>
        /// Добавить карту с определением её типа (руна/башня/магия).
        /// Добавить можно любую карту.
        /// </summary>
        public void AddCard(ICardInstance cardInstance)
        {
            // Central add path used by purchases, rewards, assembly, migration and itself (for
            // shard entries). Resource cards are routed to their managers and stop early; cards
            // are stored, and then tasks, offers, UI, saving, upgrade cache and statistics are
            // updated.
            if (cardInstance.FriendInfo != null)
                throw new ArgumentException();

            if (cardInstance.SourceAction == CurrencyAction.Temporary)
                Log.Error(LogChannels.Profile, "Adding temporary card to collection id={0}", cardInstance.CardType.Id);

            // Resource cards never enter the collection and return before the cache, old-content
            // and statistics steps below.
            if (cardInstance.Kind == CardInstanceKind.Resource)
            {
                if (cardInstance.Resource.Type.Type == ResourceTypes.EventCurrency)
                {
                    // For event currency the resource's CrystalLevel is used as the GM event id;
                    // if no such event exists the card is dropped without any message.
                    int crystalLevel = cardInstance.Resource.Type.CrystalLevel;
                    var gm = _common.GMEventManager.GetEventById<SharedTypes.BaseGMEvent>(crystalLevel);

                    if (gm == null)
                        return;

                    if (cardInstance.SourceAction == CurrencyAction.BonusPointLoot)
                    {
                        if (!_common.GMEventManager.AcquireDropMapChest(gm))
                            Log.Error(LogChannels.Profile, "Event currency map drop failed");
                    }
                    else
                    {
                        if (!_common.GMEventManager.AcquireDropResource(gm, cardInstance.SourceAction, (int)cardInstance.Resource.Amount))
                            Log.Error(LogChannels.Profile, "Event currency resource drop failed");
                    }
                }
                else if (cardInstance.Resource.Type.Type == ResourceTypes.BoostHour)
                {
                    _common.BoostManager.AcquireCardResource(cardInstance.Resource, cardInstance.SourceAction);
                }
                else
                {
                    _resources.UpdateResource(cardInstance.Resource, cardInstance.SourceAction);
                    _common.SaveLocalDeferred();
                }

                return;
            }

            // Throws for any instance that is not a RegularCardInstance, before anything is
            // stored.
            var regularCardInstance = CheckCardType<RegularCardInstance>(cardInstance);

            // The capacity check only logs; the card is still added. _AddCardOrSendMail is the
            // path that respects the limits.
            if (cardInstance.Kind == CardInstanceKind.Rune && RuneCardCount > MaxRuneCardCount)
                Log.Info(LogChannels.Profile, "Rune card added to collection is over limit");
            else if (OtherCardCount > MaxOtherCardCount)
                Log.Info(LogChannels.Profile, "Card added  to collection is over limit");

            // Shard cards merge into one entry for each type and rarity: an existing entry's
            // ShardsCount grows by the incoming count, otherwise a clone of the incoming card is
            // stored. Example: an entry with 4 plus an incoming 3 gives 7.
            if (cardInstance.IsShard)
            {
                var card = _data.Collection.FirstOrDefault(c => c.TypeId == cardInstance.CardType.Id && c.IsShard && c.Upgrades.Rarity == cardInstance.Upgrades.Rarity);
                if (card == null)
                {
                    var newCard = CardInstanceHelper.CloneCard(regularCardInstance.TypeId, regularCardInstance);
                    var cardReg = CheckCardType<RegularCardInstance>(newCard);
                    _data.Collection.Add(cardReg);
                }
                else
                    card.ShardsCount += cardInstance.ShardsCount;
            }
            else
            {
                var chatManager = Core.PlayerProfile.ChatManager;

                // Rune, tower/magic and crew adds differ only in side effects (tutorial triggers,
                // starter shard entry, chat announce); all of them reach the Add below. Assembled
                // cards skip the drop announce because AssembleCard sends its own craft announce.
                if (cardInstance.Kind == CardInstanceKind.Rune)
                {
                   _common.SetTutorialTrigger(TutorialHelperTriggers.AvailableRune);
                    if(cardInstance.SourceAction != CurrencyAction.Assemble)
                        chatManager.SendAnnounce(ChatAnnounceOperation.Drop, cardInstance.CardType.Id, cardInstance.Upgrades.Rarity, true);
                }
                else if (cardInstance.Kind == CardInstanceKind.Tower || cardInstance.Kind == CardInstanceKind.Magic)
                {
                    // Checked before this card is added, so a match means the player already owned
                    // a copy and now has two.
                    var card = _data.Collection.FirstOrDefault(c => c.TypeId == cardInstance.CardType.Id);
                    if (card != null)
                        _common.SetTutorialTrigger(TutorialHelperTriggers.AvailableTwoIdenticalCards);
                    // Creates a shard entry with count 0 through a recursive AddCard call; the
                    // shard path merges into an existing entry by adding 0, so it creates at most
                    // one placeholder for each type and rarity. That placeholder is what
                    // RemoveCard and RemoveCardFromCollection delete when the last whole copy
                    // goes.
                    if (ConstantData.CanObtainsShards(cardInstance))
                    {
                        var shards = CardInstanceHelper.InstantiateCardShards(regularCardInstance.TypeId, 0, CurrencyAction.StartupShard, cardInstance.CardType.BaseRarity);
                        AddCard(shards);
                    }
                    //upgrades wont changes, so dont need to update
                    if(cardInstance.SourceAction != CurrencyAction.Assemble)
                        chatManager.SendAnnounce(ChatAnnounceOperation.Drop, cardInstance.CardType.Id, cardInstance.CardType.BaseRarity, false);
                }
                else if(cardInstance.Kind == CardInstanceKind.Crew)
                {
                    if (ConstantData.CanObtainsShards(cardInstance))
                    {
                        var shards = CardInstanceHelper.InstantiateCardShards(regularCardInstance.TypeId, 0, CurrencyAction.StartupShard, cardInstance.CardType.BaseRarity);
                        AddCard(shards);
                    }
                    //upgrades wont changes, so dont need to update
                    if (cardInstance.SourceAction != CurrencyAction.Assemble)
                        chatManager.SendAnnounce(ChatAnnounceOperation.Drop, cardInstance.CardType.Id, cardInstance.CardType.BaseRarity, false);
                }
                // The card is stored only after its shard placeholder, and AutoAssignSharedCards
                // runs after the add so the new card can win the shared slot if its fuse level is
                // higher.
                _data.Collection.Add(regularCardInstance);
                AutoAssignSharedCards();
            }
            // Records every type id the player has ever received, shards included; IsOldContent
            // reads this table.
            if (!IsOldContent(cardInstance.CardType.Id))
            {
                _data.OldContentTable.Add(cardInstance.CardType.Id);
            }

            if (!cardInstance.IsShard)
            {
                _common.TaskManager.AddNewEntityCard(cardInstance);
                _common.ContextOfferManager.NewCard(cardInstance);
            }

            SendUpdateNewCardsCount();
            _common.SaveLocalDeferred();

            // First adds this card's own cache entry, then refreshes every cached card, because
            // one more copy changes the fuse availability and use counts of its siblings.
            CacheUpgrades(cardInstance);
            UpdateCacheStatesAll(CardUpgradeStates.All);

            var currencyAction = cardInstance.SourceAction;
            if (!StatisticHelper.IgnoredCurrencyAction(currencyAction))
                _common.StatisticProvider.CardTakenEvent(cardInstance, currencyAction, GetCardIsSharedMask(cardInstance));

            StepCondition.CardAdded = true;
        }

        /// <summary>
        /// Capacity-aware add: resources always go through; a rune is added only while the rune
        /// count is below its limit and any other card only while the non-rune count is below its
        /// limit. Otherwise the card is sent as a reward message with the "lost_loot_mail" key.
        /// Example: limit 50 with 50 cards held means mail.
        /// </summary>
        public void _AddCardOrSendMail(ICardInstance cardInstance)
        {
            if (cardInstance.Kind == CardInstanceKind.Resource)
            {
                AddCard(cardInstance);
                return;
            }

            bool doAdd = false;

            if (cardInstance.Kind == CardInstanceKind.Rune)
                doAdd = MaxRuneCardCount > RuneCardCount;
            else
                doAdd = MaxOtherCardCount > OtherCardCount;

            if (doAdd)
                AddCard(cardInstance);
            else
                _common.AddRewardMessage(cardInstance, "lost_loot_mail");
        }

        /// <summary>
        /// True when the type id has been added to this collection before, even if no copy is owned
        /// now.
        /// </summary>
        public bool IsOldContent(string id)
        {
            return _data.OldContentTable.Contains(id);
        }

        /// <summary>
        /// Writes one line per owned card with type id, deck flag, kind and fuse level, logged at
        /// warning level.
        /// </summary>
        public void Dump()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Player collection:");
            foreach (var c in AllCards())
            {
                sb.AppendFormat("{0} deck:{1} kind:{2} fuse:{3}\n", c.CardType.Id, c.IsInDeck, c.Kind, c.Upgrades.FuseLevel);
            }

            Log.Warning(LogChannels.Profile, sb.ToString());
        }

        /// <summary>
        /// Equal amounts count as enough in these three checks (cost &lt;= balance).
        /// </summary>
        public bool HaveEnoughPrime(int primeCost)
        {
            return primeCost <= _resources.Prime;
        }

        public bool HaveEnoughPremium(int premiumCost)
        {
            return premiumCost <= _resources.Premium;
        }

        public bool HaveEnoughEssence(int essenceCost, EssenceTypes et)
        {
            return essenceCost <= _resources.GetEssenceCount(et);
        }

        /// <summary>
        /// Получить карту в выделенный под неё слот на каретке.
        /// Если карты нет - вернуть null
        /// </summary>
        public ICardInstance GetCardInDeckSlot(CardInstanceKind kind, int slot)
        {
            // Crew cards have no deck slots, so Crew always returns null. Own cards are searched
            // before friend cards, so an own card wins if both claim the same slot.
            if (kind == CardInstanceKind.Crew)
                return null;
            ICardInstance card = _data.Collection.Select(c => (ICardInstance)c).FirstOrDefault(c => c.Kind == kind && c.IsInDeck && c.DeckSlot == slot);
            if (card == null)
                card = _data.FriendCards.Select(c => (ICardInstance)c).FirstOrDefault(c => c.Kind == kind && c.IsInDeck && c.DeckSlot == slot);
            return card;
        }

        /// <summary>
        /// Lazily combines own deck cards with friend deck cards, own first; the result reflects
        /// the data at the moment it is enumerated.
        /// </summary>
        public IEnumerable<ICardInstance> GetCardsInDeck()
        {
            return _data.Collection.Select(c => (ICardInstance)c).Where(c => c.IsInDeck)
                .Concat(_data.FriendCards.OfType<ICardInstance>().Where(c => c.IsInDeck));
        }

        /// <summary>
        /// Returns the first own deck card of the type, falling back to a friend deck card.
        /// </summary>
        public ICardInstance GetCardInDeckByType(string typeId)
        {
            return _data.Collection.Select(c => (ICardInstance)c).FirstOrDefault(c => c.IsInDeck && c.CardType.Id == typeId) ??
                   _data.FriendCards.FirstOrDefault(c => c.IsInDeck && c.TypeId == typeId);
        }

        /// <summary>
        /// Searches only the player's own collection; friend and purchased cards are not found
        /// here.
        /// </summary>
        public ICardInstance GetCardByUniqueId(string uniqueId)
        {
            return _data.Collection.Select(c => (ICardInstance)c).FirstOrDefault(c => c.UniqueId == uniqueId);
        }

        /// <summary>
        /// Вытащить руну из карты, руна становится доступной в инвентаре.
        /// </summary>
        /// <param name="card">Карта, из которой вытаскивают руну</param>
        /// <param name="slot">Номер слота руны</param>
        /// <param name="destroy">Уничтожить поставленную руну</param>
        public bool RemoveRuneFromCard(ICardInstance card, int slot, bool destroy = false)
        {
            // Validates the slot index against the card's rune array; an out-of-range or empty
            // slot returns false without charging anything.
            if (card.FriendInfo != null)
                throw new ArgumentException();
            
            if (slot < 0 || slot >= card.Upgrades.ActiveRunes.Length)
            {
                Log.Error(LogChannels.Profile, "Inv2alid slot: {0}", slot);
                return false;
            }

            var rune = card.Upgrades.ActiveRunes[slot];
            if (rune == null)
            {
                Log.Error(LogChannels.Profile, "Slot already empty");
                return false;
            }

            var price = ConstantData.GetPriceForRemoveRune(rune.Rarity);

            // With destroy the rune is simply discarded for free; otherwise the removal costs
            // Prime based on the rune's rarity, and the rune comes back as a new collection card.
            if (!destroy)
            {
                if (price > _resources.Prime)
                {
                    Log.Error(LogChannels.Profile, "Not enough prime for remove rune. Need {0}, Have {1}", price, _resources.Prime);
                    return false;
                }

                _resources.UpdateResource(ResourceTypes.Prime, -price, CurrencyAction.RemoveRune);
                // The returned rune is a fresh instance with the stored type id and rarity and is
                // marked not new, so it does not raise the new-cards counter.
                var instance = CardInstanceHelper.InstantiateCard(rune.CardTypeId, new CardUpgrades(rune.Rarity), CurrencyAction.RemoveRune);
                var regularCardInstance = (RegularCardInstance)instance;
                regularCardInstance.IsNew = false;
                _data.Collection.Add(regularCardInstance);
            }

            // The slot is cleared on both paths. A shared host card is marked dirty because its
            // runes are part of what the server sees.
            card.Upgrades.ActiveRunes[slot] = null;
            _common.StatisticProvider.RuneEjected(rune.CardTypeId);

            if (IsCardShared(card))
                _data.IsSharedCardsDirty = true;

            _common.SaveLocalDeferred();
            return true;
        }

        /// <summary>
        /// Removes a card and keeps dependent state in step: shared slots that pointed at it are
        /// reassigned, and the zero-count shard placeholder of the type is deleted once no whole
        /// copy of the type remains. Returns whether the list held the card.
        /// </summary>
        private bool RemoveCardFromCollection(ICardInstance card, bool removeWithAllShards = false)
        {
            //Deffer removing card only, when in all shards already in the card!!!
            if(!removeWithAllShards && card.IsShard && card.ShardsCount >= 0)
            {
                var shardsForAssemble = card.CardType.GetShardsForAssemble(card.Upgrades.Rarity);
                //When in card instance not enough shards for assemble card, we already added all shards for assemble shard card to card instance.
                if (card.ShardsCount >= shardsForAssemble)
                {
                    // Without removeWithAllShards, a shard entry that holds at least one full set
                    // and a leftover is kept. Example: 10 needed and 25 held gives 2 sets with
                    // remainder 5, so false is returned; 20 held gives remainder 0 and 7 held is
                    // below one set, and both are removed.
                    var countCardAfterAssemble = card.ShardsCount / shardsForAssemble;
                    var shardsForAssembleRemainder = card.ShardsCount - shardsForAssemble * countCardAfterAssemble;
                    if (shardsForAssembleRemainder > 0)
                        return false;
                }
            }

            // The cast throws InvalidCastException for a card that is not a RegularCardInstance.
            bool removed = _data.Collection.Remove((RegularCardInstance) card);

            if (removed)
            {
                // Если карта была shared, очищаем это состояние
                for (int i = 0; i < _sharedCardTypes.Length; i++)
                {
                    // A removed shared card frees its slot, and DoAutoAssignSharedCard at once
                    // picks the best remaining candidate for that index, even if the slot had been
                    // assigned manually.
                    if (_data.SharedCardUid[i] == card.UniqueId)
                    {
                        _data.SharedCardUid[i] = String.Empty;

                        // И пробуем назначить вместо этой карты другую
                        DoAutoAssignSharedCard(i);
                    }
                }

                //if exacly card would be removed, then remove shard only card
                if (!card.IsShard && !_data.Collection.Any(instance => !instance.IsShard && instance.TypeId == card.CardType.Id))
                {
                    // Goes through RemoveCard, not this method, so the placeholder's removal does
                    // not reach the shared-slot logic; only count-0 entries are deleted, and
                    // shards still held are kept.
                    var cardShard = _data.Collection.FirstOrDefault(c => c.TypeId == card.CardType.Id && c.IsShard && c.ShardsCount == 0);
                    if (cardShard != null)
                        RemoveCard(cardShard);
                }
            }
            return removed;
        }
        
        /// <summary>
        /// Продать руну в инвентаре.
        /// В качестве оплаты будет получен прайм.
        /// Руна будет удалена из коллекции, и не будет вхожна обратно.
        /// </summary>
        public void SellRune(ICardInstance runeCard)
        {
            // The Prime price depends only on rarity and is credited after the removal call, whose
            // return value is not checked here.
            RemoveCardFromCollection(runeCard);
            int price = ConstantData.GetPriceForSellRune(runeCard.Upgrades.Rarity);
            _resources.UpdateResource(ResourceTypes.Prime, price, CurrencyAction.SellRune);
            _common.SaveLocalDeferred();
            _common.StatisticProvider.RuneSold(runeCard.CardType.Id);
        }

        /// <summary>
        /// Продать карту из инвентаря. Руны не продаются.
        /// В качестве результата получаются ресурсы.
        /// Карта удаляется из коллекции и не сможет вернуться обратно.
        /// Карта не должна быть назначена к шахте.
        /// </summary>
        public bool SellCard(ICardInstance card)
        {
            // Selling is refused by exception for friend cards and for cards assigned to a mine;
            // the mine check compares with string.Empty, so any other value, null included, blocks
            // the sale.
            if (card.FriendInfo != null)
                throw new ArgumentException();

            var regCard = CheckCardType<RegularCardInstance>(card);

            if (regCard.AssignedToMine != string.Empty)
                throw new Exception("Cannot sell card that is assigned to mine");

            //Remove card from purchase, if you buy card and sell in purchase state, this card must be removed from purchased cards
            _data.PurchasedCards.Remove(regCard);

            // The card is first taken out of the purchase queue, then removed with
            // removeWithAllShards so a shard entry goes regardless of its leftover count; if the
            // collection did not hold it, false is returned with no payment.
            if (!RemoveCardFromCollection(regCard, true))
            {
                Log.Error(LogChannels.Profile, "Cannot sell card, cannot remove card from collection. ID: {0}", card.CardType.Id);
                return false;
            }
            // The sold card leaves the cache, every remaining card's flags are recomputed, and
            // TheBiggestFuse moves to the best remaining copy of the type.
            RemoveFromCache(regCard);
            UpdateCacheStatesAll(CardUpgradeStates.All);
            UpdateMaxFuseCard(card);

            bool enchant = card.CardType.Role == CardRole.UseEnchant || card.CardType.Role == CardRole.FuseEnchant;
            PlayerResource resource = ConstantData.GetPriceForCardSelling(card.Kind, enchant, card.Upgrades.Rarity);
            var amount = (int)resource.Amount;

            if (card.IsShard)
            {
                // Shard entries pay in proportion to a full card, rounded. Example: price 100 and
                // 3 of 10 shards gives round(100 × 0.3) = 30.
                amount = (int)Math.Round(amount * ((float)card.ShardsCount / card.CardType.GetShardsForAssemble(card.Upgrades.Rarity)));
            }

            _resources.UpdateResource(resource.Type.Type, amount, CurrencyAction.SellCard, resource.Type.EssenceType);
            _common.SaveLocalDeferred();
            _common.StatisticProvider.CardSoldEvent(card, GetCardIsSharedMask(card));
            return true;
        }

        /// <summary>
        /// Поставить руну из инвентаря в карту
        /// </summary>
        /// <param name="card">Карта, в ноторую вставляют руну</param>
        /// <param name="slot">Номер слота для руны</param>
        /// <param name="runeCard">Руна из инвентаря</param>
        public bool InsertRuneInCard(ICardInstance card, int slot, ICardInstance runeCard)
        {
            // Slot checks run before anything changes; the rune leaves the inventory only once the
            // slot is known to be free.
            if (card.FriendInfo != null)
                throw new ArgumentException();

            if (slot < 0 || slot >= card.Upgrades.ActiveRunes.Length)
            {
                Log.Error(LogChannels.Profile, "Invalid slot: {0}", slot);
                return false;
            }

            if (card.Upgrades.ActiveRunes[slot] != null)
            {
                Log.Error(LogChannels.Profile, "Cannot insert rune in slot {0}", slot);
                return false;
            }

            // Removal from the collection is what proves the rune is owned; if it fails, the card
            // stays unchanged and false is returned.
            if (!RemoveCardFromCollection(runeCard))
            {
                Log.Error(LogChannels.Profile, "That rune {0} not in collection", runeCard.CardType.Id);
                return false;
            }
            // Only the rune's type id and rarity are stored in the slot; RemoveRuneFromCard later
            // builds a new instance from these two values.
            var activeRune = new ActiveRune() { CardTypeId = runeCard.CardType.Id, Rarity = runeCard.Upgrades.Rarity };
            card.Upgrades.ActiveRunes[slot] = activeRune;

            if (IsCardShared(card))
                _data.IsSharedCardsDirty = true;
            _common.SetTutorialTrigger(TutorialHelperTriggers.InsertedRune);
            _common.Registry.SetNumberValue(ProfileRegistryKeys.RuneWasInserted, 1);
            // Saves immediately rather than deferred, right after the tutorial flag and registry
            // value are set.
            _common.SaveLocal();

            _common.StatisticProvider.RuneInserted(runeCard.CardType.Id);

            return true;
        }


        #region Логика расстановки карт по слотам на каретке

        /// <summary>
        /// Автоматически расставить карты по слотам на кареткие
        /// </summary>
        /// <param name="deckKind">Вид кареток к расстановке</param>
        /// <param name="mapLevel">Информация о текущей карте, чтобы выбрать подходящие карты для колоды</param>
        public void AutoEquipDeck(CardInstanceKind deckKind, MapLevel mapLevel)
        {
            // Rebuilds one deck kind at random: every own card of that kind is unslotted, then up
            // to deckSize cards of different types are drawn, and cards that were already in the
            // deck go back to their old slots.
            var copyCards = InternalAllCards.Where(c => c.Kind == deckKind).ToList();
            if (copyCards.Count == 0)
                return;

            // Remembers the old slot of each slotted card before clearing it; a card that is
            // unslotted and not drawn again stays out of the deck.
            var savedPositions = new Dictionary<RegularCardInstance, int>();
            foreach (var card in copyCards)
            {
                if (card.IsInDeck && card.DeckSlot > -1)
                {
                    savedPositions.Add(card, card.DeckSlot);
                    card.IsInDeck = false;
                    card.DeckSlot = -1;
                }
            }

            // Only Tower and Magic have sizes; any other kind leaves deckSize at 0, so its cards
            // are unslotted and none are placed.
            int deckSize = 0;
            if (deckKind == CardInstanceKind.Tower)
                deckSize = TowerDeckSize;
            else if (deckKind == CardInstanceKind.Magic)
                deckSize = MagicDeckSize;

            // Тут мы будем готовить колоду
            var deckCards = new RegularCardInstance[deckSize];
            var freeCards = new List<RegularCardInstance>();

            // Сначала пробуем выбрать случайные карты
            for (int i = 0; i < deckSize; ++i)
            {
                if (copyCards.Count > 0)
                {
                    // Random.Range with int arguments excludes the upper bound, so every index
                    // 0..Count-1 can be drawn.
                    var typeId = copyCards[Random.Range(0, copyCards.Count)];
                    // Every copy with the drawn card's type id is taken out of the pool, so the
                    // deck gets at most one card for each type.
                    var typesToRemove = copyCards.Where(c => c.TypeId == typeId.TypeId).ToArray();
                    foreach (var cardType in typesToRemove)
                    {
                        copyCards.Remove(cardType);
                    }

                    // Если карта ранее была в колоде для нее есть сохраненная позиция,
                    // помещаем карту на то же место
                    if (savedPositions.ContainsKey(typeId))
                    {
                        // A drawn card that had a saved slot returns to that exact position; other
                        // drawn cards wait in freeCards for the fill pass below.
                        int savedPos = savedPositions[typeId];
                        deckCards[savedPos] = typeId;
                        typeId.IsInDeck = true;
                        typeId.DeckSlot = savedPos;
                    }
                    else
                    {
                        // Иначе добавляем ее в пул доступных карт, номер слота назначим позже
                        freeCards.Add(typeId);
                    }
                }
                else
                    break;
            }

            // Добиваем колоду обратно сохраненными, но еще не обработанными картами
            for (int i = 0; i < deckCards.Length; ++i)
            {
                // Fills the gaps from the end of freeCards. Example: size 3, A previously in slot
                // 2, draws C, A, D: A goes back to slot 2, freeCards is [C, D], D takes slot 0 and
                // C slot 1.
                if (deckCards[i] == null)
                {
                    if (freeCards.Count > 0)
                    {
                        var instance = freeCards[freeCards.Count - 1];
                        deckCards[i] = instance;
                        instance.IsInDeck = true;
                        instance.DeckSlot = i;
                        freeCards.RemoveAt(freeCards.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Назначить карту к определенному слоту в колоде
        /// </summary>
        /// <param name="card">Карта для назначения</param>
        /// <param name="slot">Номер слота</param>
        public void AssignCardToDeckSlot(ICardInstance card, int slot)
        {
            // Throws for a slot past the tower or magic deck size, for a card already in the deck,
            // or for an occupied slot; other kinds have no size check.
            var cardCasted = CheckCardType<RegularCardInstance>(card);

            if (card.Kind == CardInstanceKind.Tower && slot >= TowerDeckSize || card.Kind == CardInstanceKind.Magic && slot >= MagicDeckSize)
                throw new Exception("Invalid slot index");

            if (card.IsInDeck)
                throw new Exception("Card already in deck ");

            // The occupancy check includes friend cards because GetCardInDeckSlot falls back to
            // them.
            if (GetCardInDeckSlot(card.Kind, slot) != null)
                throw new Exception("Slot already taken");

            cardCasted.IsInDeck = true;
            cardCasted.DeckSlot = slot;
        }

        #endregion


        #region Отмена назначения карт

        /// <summary>
        /// Plain removal without the shared-slot bookkeeping of RemoveCardFromCollection; when the
        /// last whole copy of a type goes, its count-0 shard placeholder is removed through one
        /// more call, which stops there because the placeholder is a shard.
        /// </summary>
        public bool RemoveCard(ICardInstance card)
        {
            var ret = _data.Collection.Remove((RegularCardInstance) card);

            if (ret && !card.IsShard && !_data.Collection.Any(instance => !instance.IsShard && instance.TypeId == card.CardType.Id))
            {
                var cardShard = _data.Collection.FirstOrDefault( c => c.TypeId == card.CardType.Id && c.IsShard && c.ShardsCount == 0);
                if (cardShard != null)
                    RemoveCard(cardShard);
            }
            return ret;
        }

        /// <summary>
        /// Cards that are not RegularCardInstance cannot be in the queue, so they return false.
        /// </summary>
        public bool RemovePurchasedCard(ICardInstance card)
        {
            return card is RegularCardInstance cardInstance
                ? _data.PurchasedCards.Remove(cardInstance)
                : false;
        }

        /// <summary>
        /// Throws when the card has no slot; otherwise the slot is cleared with -1 as the "no slot"
        /// value used throughout.
        /// </summary>
        public void RemoveCardFromDeckSlot(ICardInstance card)
        {
            var cardCasted = CheckCardType<RegularCardInstance>(card);

            if (!card.IsInDeck)
                throw new Exception("Card is not in the deck");

            cardCasted.IsInDeck = false;
            cardCasted.DeckSlot = -1;
        }

        /// <summary>
        /// Throws if nothing occupies the slot; friend cards found through GetCardInDeckSlot can be
        /// unslotted this way too.
        /// </summary>
        public void RemoveCardFromDeckSlot(CardInstanceKind kind, int slotIdx)
        {
            var card = GetCardInDeckSlot(kind, slotIdx);

            if (card == null)
                throw new Exception("Slot already empty");

            RemoveCardFromDeckSlot(card);
        }

        #endregion

        #region Улучшение карт

        /// <summary>
        /// Проверка на наличие эссенций, для эволюции карточки
        /// </summary>
        public bool CheckRecipe(EvolveRecipe[] recipe)
        {
            // A null recipe counts as not satisfied; an empty recipe is satisfied. Each entry
            // needs at least NeedCount essences of its type and quality.
            if (recipe != null)
            {
                foreach (var e in recipe)
                {
                    if (_resources.GetEssenceCount(e.Type, e.Quality) < e.NeedCount)
                        return false;
                }
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Looks up the evolve recipe for the card and applies CheckRecipe, so a card with no
        /// recipe gets false.
        /// </summary>
        public bool CheckRecipeForCard(ICardInstance card)
        {
            return CheckRecipe(SettingsStorage.GetEvolveRecipeForCard(card));
        }

        /// <summary>
        /// Использовать карты в фьюз.
        /// В результате будет получен опыт, что нужно для проведения эволюции.
        /// Карты, использованные для фьюза, будут удалены из коллекции.
        /// Карты не должны быть назначены к шахтам.
        /// </summary>
        /// <param name="card">Карта, которая будет фузиться</param>
        /// <param name="materials">Карты, ушли на фузинг</param>
        /// <returns>Улучшенная карта, found in collection</returns>
        public ICardInstance Fuse(ICardInstance card, int profileLevel, IEnumerable<ICardInstance> materials)
        {
            // Fuse order: reject friend cards and mining materials, charge Prime, raise the
            // target's FuseExp, convert materials into use count, remove spent materials, then
            // persist, report and rebuild the upgrade cache.
            if (card.FriendInfo != null)
                throw new ArgumentException();
            
            var materialsArray = materials.ToArray();

            // Materials are checked before anything is charged, so a mining card aborts the whole
            // fuse by exception with no partial change.
            var usedInMining = materialsArray.FirstOrDefault(inst => inst.IsUsedInMining);
            if (usedInMining != null)
                throw new Exception("One or more material cards is used in mining, cannot use as a fuse resource");

            int rarity = card.Upgrades.Rarity;
            int primeNeed = ConstantData.GetPriceForFuse(rarity, materialsArray);
            // A short balance returns the card unchanged after logging; callers cannot tell this
            // from success by the return value.
            if (primeNeed > _resources.Prime)
            {
                Log.Error(LogChannels.Profile, "Not enough prime for fuse. Need {0}, Have {1}", primeNeed, _resources.Prime);
                return card;
            }

            _resources.UpdateResource(ResourceTypes.Prime, -primeNeed, CurrencyAction.Fuse);

            var before = card.Upgrades.FuseLevel;

            var beforeExp = card.Upgrades.FuseExp;
            // The new experience comes from the card, the profile level and the materials; the
            // final false argument is passed through to CardInstanceHelper.
            var afterExp = CardInstanceHelper.GetResultFuseExp(card, profileLevel, materialsArray, false);
            card.Upgrades.FuseExp = afterExp;

            Log.Info(LogChannels.Profile, "Fuse cardType: {0}, oldFuseExp: {1}, newFuseExp: {2}", card.CardType.Id, beforeExp, card.Upgrades.FuseExp);

            if (card.Upgrades.FuseLevel >= ConstantData.GetMinFuseLevelForEvolve(card.Upgrades.Rarity))
                _common.SetTutorialTrigger(TutorialHelperTriggers.CanEvolveCard);

            foreach (var cardM in materialsArray)
            {
                // A whole material counts as 1; a shard entry counts as the number of full sets it
                // holds. Example: 23 shards with 10 needed gives 2, and 3 shards remain on the
                // entry.
                int addCount = 1;

                if (cardM.IsShard)
                {
                    var shardsForAssemble = cardM.CardType.GetShardsForAssemble(cardM.Upgrades.Rarity);
                    addCount = GetCountCardAfterAssemble(cardM.ShardsCount, shardsForAssemble);
                    var cardRegular = cardM as RegularCardInstance;
                    DecreaseShardsInAssemble(cardRegular, addCount, shardsForAssemble);
                }

                // Only materials of the same type or with the UseEnchant role add to the target's
                // UseCount; other materials only give experience.
                if(cardM.CardType.Id == card.CardType.Id || cardM.CardType.Role == CardRole.UseEnchant)
                    AddCountInCard(card, addCount);
                // Whole materials are removed; a shard entry is removed only when it has no shards
                // left, otherwise it stays in the collection with its remainder.
                if(!cardM.IsShard || cardM.ShardsCount <= 0)
                    RemoveCardFromCollection(cardM);
            }

            // Shared state changes only when the fuse level actually changed, not on every
            // experience gain.
            if (IsCardShared(card) && before != card.Upgrades.FuseLevel)
                _data.IsSharedCardsDirty = true;

            // Счетчики прогресса задания
            _common.TaskManager.Fuse(materialsArray);

            _common.SetTutorialTrigger(TutorialHelperTriggers.FusedCard);
            _common.SaveLocalDeferred();

            // Сообщаем UI о том, что карты поменялись, особенно это касается башенных колод!
            SendUpdateNewCardsCount();

            foreach (var m in materialsArray)
                _common.StatisticProvider.FusedOutEvent(card, GetCardIsSharedMask(card), m, GetCardIsSharedMask(m));

            _common.StatisticProvider.CardLevelUpEvent(card, GetCardIsSharedMask(card));
            // Spent materials are dropped from the cache before the full rebuild, which again
            // covers only the cards still in the collection.
            RemoveFromCache(materialsArray);

            CacheUpgrades();

            return card;
        }

        /// <summary>
        /// Integer division, so partial sets are ignored: 23 / 10 = 2.
        /// </summary>
        private int GetCountCardAfterAssemble(int shards, int shardsForAssemble)
        {
            var rawCount = shards / shardsForAssemble;
            return rawCount;
        }

        private void DecreaseShardsInAssemble(RegularCardInstance cardRegular, int addCount, int shardsForAssemble)
        {
                cardRegular.ShardsCount -= shardsForAssemble * addCount;
        }

        /// <summary>
        /// Add count cards to use count and not upper limit of using for this card
        /// </summary>
        /// <param name="card"></param>
        /// <param name="addCount"></param>
        private void AddCountInCard(ICardInstance card, int addCount)
        {
            // Example: UseCount 4, adding 3 with a maximum of 5 gives 5; the extra 2 are lost.
            var upperLimitOfUseCount = EntityCardType.GetMaxUseCountForRarity(card.Upgrades.Rarity, card.CardType);
            card.Upgrades.UseCount = Math.Min(card.Upgrades.UseCount + addCount, upperLimitOfUseCount);
        }

        /// <summary>
        /// Проверить, хватает ли копий руны для слияния
        /// </summary>
        /// <param name="runeInstance">Руна для слияния</param>
        public bool HaveEnoughRunesForMerge(ICardInstance runeInstance)
        {
            // Rarity 6 is the highest rarity this code allows, so such runes cannot merge.
            if (runeInstance.Upgrades.Rarity == 6)
                return false;

            var runesCount = ConstantData.GetRunesCountForMerge(runeInstance.Upgrades.Rarity);
            var copiesCount = CountRuneCopiesForMerge(runeInstance);
            // The rune itself is one of the runes needed, so it needs required − 1 other copies of
            // the same type and rarity. Example: 3 required means 2 other copies.
            return copiesCount >= runesCount - 1;
        }

        private int CountRuneCopiesForMerge(ICardInstance rune)
        {
            Func<RegularCardInstance, bool> predicate = (instance) => instance != rune && instance.TypeId == rune.CardType.Id && instance.Upgrades != null && instance.Upgrades.Rarity == rune.Upgrades.Rarity;
            return _data.Collection.Count(predicate);
        }

        private List<ICardInstance> GetRuneCopiesForMerge(ICardInstance rune)
        {
            // Takes the first required − 1 matching copies in collection order; fewer are returned
            // if fewer exist.
            var copiesCount = ConstantData.GetRunesCountForMerge(rune.Upgrades.Rarity) - 1;
            Func<RegularCardInstance, bool> predicate = (instance) => instance != rune && instance.TypeId == rune.CardType.Id && instance.Upgrades != null && instance.Upgrades.Rarity == rune.Upgrades.Rarity;

            return _data.Collection.Where(predicate).Select(card => (ICardInstance)card).Take(copiesCount).ToList();
        }

        public ICardInstance MergeRunes(ICardInstance rune)
        {
            // Throws for non-runes, for runes with no matching copy and for runes at rarity 6 or
            // more; the number of copies is checked by HaveEnoughRunesForMerge, not here. All
            // checks run before any copy is removed.
            if (rune.Kind != CardInstanceKind.Rune)
                throw new Exception(string.Format("Attempt to merge not rune card {0}.", rune.CardType.Id));

            var copies = GetRuneCopiesForMerge(rune);

            if (copies.Count == 0)
                throw new Exception("Attempt to merge rune without other runes.");

            if (rune.Upgrades.Rarity >= 6)
                throw new Exception(string.Format("Attempt to merge rune {0} with max rarity.", rune.CardType.Id));

            // The copies are removed through RemoveCardFromCollection and the kept rune moves up
            // one rarity in place, so its reference and unique id stay the same.
            foreach (var card in copies)
            {
                RemoveCardFromCollection(card);
            }

            var rarity = rune.Upgrades.Rarity + 1;
            rune.Upgrades.Rarity = rarity;
            _common.SaveLocal();
            Core.PlayerProfile.ChatManager.SendAnnounce(ChatAnnounceOperation.Craft, rune.CardType.Id, rarity, true);
            return rune;
        }

        public ICardInstance Evolve(ICardInstance card)
        {
            // Recipe, fuse level and rarity are checked by exception; missing Prime is only logged
            // and returns the card unchanged.
            if (card.FriendInfo != null)
                throw new ArgumentException();
            
            // Для улучшения карты обязательно нужны определенные эссенции
            var er = SettingsStorage.GetEvolveRecipeForCard(card);
            if (!CheckRecipe(er))
                throw new Exception(string.Format("Attempt to evolve card {0} without all essences needed in recipe", card.CardType.Id));

            // Нужное максимальное кол-во использований
            if (card.Upgrades.FuseLevel < ConstantData.GetMinFuseLevelForEvolve(card.Upgrades.Rarity))
                throw new Exception(string.Format("Attempt to evolve card {0} with less than maximum fuse. Fuse = {1} Rarity = {2}",
                    card.CardType.Id, card.Upgrades.FuseLevel, card.Upgrades.Rarity));

            // Улучшать можно не все карты
            if (card.Upgrades.Rarity == 6)
                throw new Exception("Cannot evolve card " + card.CardType.Id + " with maximum rarity");

            int primeNeed = ConstantData.GetPriceForEvolve(card.Upgrades.Rarity);
            if (primeNeed > _resources.Prime)
            {
                Log.Error(LogChannels.Profile, "Not enough prime for evolve. Need {0}, Have {1}", primeNeed, _resources.Prime);
                return card;
            }

            _resources.UpdateResource(ResourceTypes.Prime, -primeNeed, CurrencyAction.Evolve);
            // Rarity goes up before the cache updates, so the new rarity's evolve threshold and
            // use-count maximum are what the flags are computed from.
            card.Upgrades.Rarity++;
            // Only the evolve and use-count bits of this card are recomputed; EnoughResForEvolve
            // is not refreshed here, and essences are taken after this step.
            UpdateMaxFuseCard(card);
            UpdateCacheStates(card, CardUpgradeStates.EvolveUpgrade | CardUpgradeStates.MaxUseCountNotReached);

            if (IsCardShared(card))
                _data.IsSharedCardsDirty = true;
            
            _common.TaskManager.AddNewEntityCard(card, evolve: true);
            _common.ContextOfferManager.NewCard(card);
            // Each recipe entry's essences are deducted by type and quality; the recipe is
            // non-null here because CheckRecipe above returned true.
            foreach (var e in er)
                _resources.UpdateResource(ResourceTypes.Essence, -e.NeedCount, CurrencyAction.Evolve, e.Type, e.Quality);

            // Сообщаем UI о том, что карты поменялись, особенно это касается башенных колод!
            SendUpdateNewCardsCount();

           _common.SetTutorialTrigger(TutorialHelperTriggers.EvolvedCard);
            _common.SaveLocalDeferred();
            _common.StatisticProvider.CardEvolvedEvent(card, GetCardIsSharedMask(card));
            return card;
        }

        /// <summary>
        /// Assembly is offered only for types built from shards whose shard count does not depend
        /// on rarity, and only if some entry of that type and rarity holds at least one full set.
        /// </summary>
        public bool CanAssembleCard(CardType cardType, int rarity)
        {
            return
                cardType.AssembledFromShards &&
                !cardType.ShardsDependFromRarity &&
                _data.Collection.Any((c) => c.TypeId == cardType.Id && c.ShardsCount >= cardType.GetShardsForAssemble(rarity) && c.Upgrades.Rarity == rarity);
        }

        /// <summary>
        /// Does not recheck the type flags that CanAssembleCard uses; it only needs a matching
        /// entry with enough shards, else it throws. Missing Prime returns null.
        /// </summary>
        public ICardInstance AssembleCard(CardType cardType, int rarity)
        {
            var last = _data.Collection.FirstOrDefault((c) => c.TypeId == cardType.Id && c.ShardsCount >= cardType.GetShardsForAssemble(rarity) && c.Upgrades.Rarity == rarity);

            if (last == null)
                throw new Exception(string.Format("Attempt to assemble card {0} without shards", cardType.Id));

            int primeNeed = ConstantData.GetPriceForAssemble(rarity);

            if (primeNeed > _resources.Prime)
            {
                Log.Error(LogChannels.Profile, "Not enough prime for assemble. Need {0}, Have {1}", primeNeed, _resources.Prime);
                return null;
            }
            _resources.UpdateResource(ResourceTypes.Prime, -primeNeed, CurrencyAction.Assemble);
            // Exactly one set is taken from the entry; the new card gets the entry's rarity and
            // the type's base use count.
            last.ShardsCount -= cardType.GetShardsForAssemble(rarity);
            var newCard = CardInstanceHelper.InstantiateCard(cardType.Id, new CardUpgrades(last.Upgrades.Rarity) { UseCount = cardType.BaseUseCount }, CurrencyAction.Assemble);
            Core.PlayerProfile.ChatManager.SendAnnounce(ChatAnnounceOperation.Craft, cardType.Id, last.Upgrades.Rarity, false);
            // The Assemble source action makes AddCard skip its drop announce, since the craft
            // announce above was already sent; AddCard also refreshes the cache and saves.
            AddCard(newCard);

            SendUpdateNewCardsCount();
            _common.SaveLocal();
            return newCard;
        }

        #endregion 

        #region PlayerCollection implementation

        public IEnumerable<ICardInstance> TowerDeck
        {
            get
            {
                // Walks fixed slot indices 0 to 7 rather than TowerDeckSize, and includes friend
                // cards through GetCardInDeckSlot.
                for (int i = 0; i < 8; ++i)
                {
                    var tower = GetCardInDeckSlot(CardInstanceKind.Tower, i);
                    if (tower != null)
                        yield return tower;
                }
            }
        }

        public ICardInstance GetTowerFromDeck(string id)
        {
           // Only own cards are searched, unlike TowerDeck.
           return _data.Collection.Select(c => (ICardInstance)c).FirstOrDefault(c => c.CardType.Id == id && c.Kind == CardInstanceKind.Tower && c.IsInDeck && c.DeckSlot >= 0);
        }

        public IEnumerable<ICardInstance> MagicDeck
        {
            get
            {
                // Walks fixed slot indices 0 to 3, independent of MagicDeckSize.
                for (int i = 0; i < 4; ++i)
                {
                    var magic = GetCardInDeckSlot(CardInstanceKind.Magic, i);
                    if (magic != null)
                        yield return magic;
                }
            }
        }

        /// <summary>
        /// Live view over the collection list: changing the collection while this is being
        /// enumerated breaks the enumeration, so callers that modify should copy first.
        /// </summary>
        public IEnumerable<ICardInstance> AllCards()
        {
            return _data.Collection.Cast<ICardInstance>();
        }

        /// <summary>
        /// Returns all towers and magic from card collection inc. not in deck
        /// </summary>
        /// <returns></returns>
        public ICardInstance[] GetAllTowersAndMagic()
        {
            var resultCards = new List<ICardInstance>();

            foreach (var card in _data.Collection)
            {
                CardType cardType = card.CardType;

                // Only whole cards with a zero shard count are returned, and enchant roles are
                // excluded.
                if (card.ShardsCount == 0 && !card.IsShard)
                {
                    if (cardType is TowerCardType || cardType is MagicCardType)
                    {
                        //Skip if it's tower enchant
                        if (cardType.Role != CardRole.FuseEnchant && cardType.Role != CardRole.UseEnchant)
                        {
                            resultCards.Add(card);
                        }
                    }
                }
            }

            return resultCards.ToArray();
        }

        public IEnumerable<ICardInstance> AllPurchasedCards()
        {
            return _data.PurchasedCards.Cast<ICardInstance>();
        }

        /// <summary>
        /// Counts purely by Kind over the whole collection.
        /// </summary>
        public int TowerCardCount => AllCards().Count(c => c.Kind == CardInstanceKind.Tower);

        /// <summary>
        /// Null-safe, unlike FriendCards() below, which reads the list directly.
        /// </summary>
        public bool HasFriendCards()
        {
            return _data.FriendCards != null && _data.FriendCards.Count > 0;
        }

        /// <summary>
        /// Returns an array copy, so the result does not change when InternalUpdateFriendCards
        /// replaces the list.
        /// </summary>
        public IEnumerable<ICardInstance> FriendCards()
        {
            return _data.FriendCards.OfType<ICardInstance>().ToArray();
        }

        /// <summary>
        /// Exposes the stored list itself, not a copy; AutoEquipDeck changes deck fields through
        /// it.
        /// </summary>
        public IEnumerable<RegularCardInstance> InternalAllCards
        {
            get { return _data.Collection; }
        }

        public void InternalUpdateUI()
        {
            SendUpdateNewCardsCount();
        }

        /// <summary>
        /// Each card that changes sends its own UI count update through SetCardNotNew; the save is
        /// requested once at the end.
        /// </summary>
        public void SetAllNotNew()
        {
            foreach (var card in AllCards())
            {
                SetCardNotNew(card);
            }
            _common.SaveLocalDeferred();
        }

        /// <summary>
        /// Includes friend cards, because both deck properties fall back to them.
        /// </summary>
        public IEnumerable<RegularCardInstance> InternalCardsInDeck()
        {
            return TowerDeck.Concat(MagicDeck).OfType<RegularCardInstance>();
        }

        /// <summary>
        /// A type that cannot be new only triggers an error log; the flag is still cleared. The UI
        /// is notified only when the flag actually changes.
        /// </summary>
        public void SetCardNotNew(ICardInstance card)
        {
            if (!card.CardType.CanBeNew)
                Log.Error(LogChannels.Profile, "Cannot set new flag for card {0}", card.CardType.Id);

            var cc = CheckCardType<RegularCardInstance>(card);
            if (cc.IsNew)
            {
                cc.IsNew = false;
                SendUpdateNewCardsCount();
            }
        }

        /// <summary>
        /// Friend cards return false here and in CanFuseCard, while CanEvolveCard throws for them;
        /// non-regular instances throw in all three.
        /// </summary>
        public bool CanUpgradeCard(ICardInstance card)
        {
            if (card.FriendInfo != null)
                return false;
           
            CheckCardType<RegularCardInstance>(card);
            return CanFuseCard(card) || CanEvolveCard(card);
        }

        public bool CanFuseCard(ICardInstance card)
        {
            if (card.FriendInfo != null)
                return false;

            CheckCardType<RegularCardInstance>(card);
            return card.Upgrades.FuseLevel < ConstantData.GetMaxFuseLevel(card.Upgrades.Rarity);
        }

        /// <summary>
        /// Evolve is allowed from the minimum fuse level of the current rarity up to rarity 5;
        /// rarity 6 cannot evolve.
        /// </summary>
        public bool CanEvolveCard(ICardInstance card)
        {
            if (card.FriendInfo != null)
                throw new ArgumentException();
            
            CheckCardType<RegularCardInstance>(card);
            return card.Upgrades.FuseLevel >= ConstantData.GetMinFuseLevelForEvolve(card.Upgrades.Rarity)
                && card.Upgrades.Rarity < 6;
        }

        /// <summary>
        /// With index -1 any shared type matches; with an index only that entry's type does (0
        /// tower, 1 magic). An index past the array, shard cards and enchants give false.
        /// </summary>
        public bool CanShareCard(ICardInstance card, int index = -1)
        {
            if(card.IsShard)
                return false;

            if (index >= _sharedCardTypes.Length)
                return false;

            return (index >= 0
                ? _sharedCardTypes[index].IsInstanceOfType(card.CardType)
                : _sharedCardTypes.Any((type) => type.IsInstanceOfType(card.CardType)))
                && card.CardType.Role != CardRole.FuseEnchant
                && card.CardType.Role != CardRole.UseEnchant;
        }

        /// <summary>
        /// Called on load: clears invalid deck slots, unslots all friend cards, then runs each
        /// migration whose version is newer than the stored one, in ascending order, and finally
        /// stores the current version so none of them runs again.
        /// </summary>
        public void Validate()
        {
            // Проверяем, что в слотах на каретке нет незаслужено занятых слотов
            var wrongTowers = TowerDeck.Where(c => c.DeckSlot >= TowerDeckSize).ToArray();
            // The offending cards are collected into an array first, because unslotting changes
            // what the TowerDeck iterator would yield.
            foreach (var t in wrongTowers) RemoveCardFromDeckSlot(t);

            var wrongMagic = MagicDeck.Where(c => c.DeckSlot >= MagicDeckSize).ToArray();
            foreach (var m in wrongMagic) RemoveCardFromDeckSlot(m);

            // Сбрасывем дружеские карты из колоды. От них ничего не хотим
            foreach (var card in _data.FriendCards)
            {
                // Friend cards never keep a deck slot across loads.
                card.IsInDeck = false;
                card.DeckSlot = -1;
            }

            // Миграция данных
            if (_data.Version < 1)
            {
                // Version 1 moves fuse experience from the old table to the new one: the old level
                // is kept and the experience above that level's old threshold is carried over.
                // Levels at or above the rarity-6 maximum are set exactly to that maximum.
                foreach (RegularCardInstance card in _data.Collection)
                {
                    if (card.Upgrades != null && card.Upgrades.FuseExp > 0)
                    {
                        int fuseLevel = ConstantData.GetFuseLevel(card.Upgrades.FuseExp, old: true);
                        if (fuseLevel >= ConstantData.GetMaxFuseLevel(6))
                        {
                            fuseLevel = ConstantData.GetMaxFuseLevel(6);
                            card.Upgrades.FuseExp = ConstantData.GetTotalExpForFuse(fuseLevel);
                        }
                        else
                        {
                            // Old to new migration - saving exp points, now fuse upgrades uses timer and more new experience
                            float experience = 1 * (card.Upgrades.FuseExp - ConstantData.GetTotalExpForFuse(fuseLevel, old: true));
                            // Example: old level 3 starts at 100 experience on the old table and
                            // the card holds 130, so 30 is carried over on top of the new total
                            // for level 3; negative leftovers become 0.
                            experience = Math.Max(0, experience);
                            card.Upgrades.FuseExp = ConstantData.GetTotalExpForFuse(fuseLevel) + experience;
                        }
                    }
                }
            }
            // конвертит из 1 сделанных карт в 2 карты шардов
            if (_data.Version < 2)
            {
                // Version 2: cards with shards but no shard flag become shard entries, and each
                // type with a whole, shard-capable card (crew excluded) gets one count-0 shard
                // entry; the set keeps that to one entry for each type id.
                var set = new HashSet<string>();
                foreach (RegularCardInstance card in _data.Collection)
                {
                    if (card.ShardsCount > 0 && !card.IsShard)
                    {
                        card.IsShard = true;
                    }
                    if (!card.IsShard && ConstantData.CanObtainsShards(card))
                    {
                        if (card is ICardInstance baseCard)
                            if (baseCard.Kind == CardInstanceKind.Crew)
                                continue;
                        if (!set.Contains(card.TypeId))
                            set.Add(card.TypeId);
                    }
                }

                // These AddCard calls run the full add path, including saving, the cache refresh
                // and statistics.
                foreach (var cardType in set)
                {
                    var shardsInstance = CardInstanceHelper.InstantiateCardShards(cardType, 0, CurrencyAction.Purchase, 0);
                    AddCard(shardsInstance);
                }
            }

            // добавляет старый мех на корабль всем у кого было 15 уровень
            if (_data.Version < 3)
            {
                // Version 3 grants fixed crew cards once, by the player's level at the moment the
                // migration runs; each threshold grants its cards through AddCard.
                if (Core.PlayerProfile.Level >= 15)
                {
                    AddCard(CardInstanceHelper.InstantiateCard("audrey_crew", new CardUpgrades(), CurrencyAction.LevelUp));
                    AddCard(CardInstanceHelper.InstantiateCard("ranger_crew", new CardUpgrades(), CurrencyAction.LevelUp));
                    AddCard(CardInstanceHelper.InstantiateCard("imir_crew", new CardUpgrades(), CurrencyAction.LevelUp));
                }
                if (Core.PlayerProfile.Level >= 30)
                {
                    AddCard(CardInstanceHelper.InstantiateCard("lightningmaster_crew", new CardUpgrades(), CurrencyAction.LevelUp));
                }
                if (Core.PlayerProfile.Level >= 37)
                {
                    AddCard(CardInstanceHelper.InstantiateCard("piedpiper_crew", new CardUpgrades(), CurrencyAction.LevelUp));
                }
                if (Core.PlayerProfile.Level >= 38)
                {
                    AddCard(CardInstanceHelper.InstantiateCard("firefox_crew", new CardUpgrades(), CurrencyAction.LevelUp));
                }
                if (Core.PlayerProfile.Level >= 49)
                {
                    AddCard(CardInstanceHelper.InstantiateCard("warlord_crew", new CardUpgrades(), CurrencyAction.LevelUp));
                }
                if (Core.PlayerProfile.Level >= 53)
                {
                    AddCard(CardInstanceHelper.InstantiateCard("jaeger_crew", new CardUpgrades(), CurrencyAction.LevelUp));
                }
                if (Core.PlayerProfile.Level >= 57)
                {
                    AddCard(CardInstanceHelper.InstantiateCard("duelist_crew", new CardUpgrades(), CurrencyAction.LevelUp));
                }
            }

            // монстры не обрезались при переносе в коллекцию
            if (_data.Version < 4)
            {
                // Version 4 cuts every whole card's fuse experience down to the maximum allowed
                // for the current profile level and its rarity, and reports each cut with the old
                // value.
                int profileLevel = Core.PlayerProfile.Level;
                foreach (RegularCardInstance card in _data.Collection)
                {
                    if (card.IsShard)
                        continue;

                    SecureFloat exp = card.Upgrades.FuseExp;
                    float expReq = ConstantData.GetTotalExpForCurrentMaxFuse(profileLevel, card.Upgrades.Rarity);
                    if (exp > expReq)
                    {
                        var oldExp = card.Upgrades.FuseExp;
                        card.Upgrades.FuseExp = expReq;

                        Core.StatisticProvider.CardExperienceCutEvent(card, oldExp);
                    }
                }
            }

            //фиксим время задержки кораблиного мода при старте
            if (_data.Version < 5)
            {
                // Version 5 adjusts the BaseHPRegen ship talent once: a craft whose end time is
                // now or later is marked complete with its end time set to now, and the talent
                // level is halved with integer division, e.g. 5 becomes 2.
                var shipManager = Core.PlayerProfile.ShipManager;
                var talentType = ShipTalentType.BaseHPRegen;
                var talentState = shipManager.GetTalentState(talentType);
                if (talentState != null)
                {
                    var now = Core.PlayerProfile.CurrentTime;
                    var isComplete = talentState.CraftEndTime >= now;
                    if (isComplete)
                    {
                        talentState.CraftComplete = true;
                        talentState.CraftEndTime = now;
                    }
                    talentState.Level /= 2;
                }
            }

            // Written last, so an exception in any step above leaves the old version stored and
            // the migrations run again on the next Validate.
            _data.Version = SharedConsts.CARD_COLLECTION_VERSION;
        }

        /// <summary>
        /// Cast or throw: callers get a non-null T or an exception naming the expected type.
        /// </summary>
        private static T CheckCardType<T>(ICardInstance instance) where T : BaseCardInstance
        {
            T result = instance as T;
            if (result == null)
                throw new Exception("Attempt to use wrong card instance as " + typeof(T).Name);
            return result;
        }

        /// <summary>
        /// Поиск карты, заассайненной на шахту, само назначение карты к шахте не отслеживается
        /// </summary>
        public ICardInstance GetBossOnMine(string mineName)
        {
            // Mine assignment is read only from the card's AssignedToMine field. With several
            // matches an error is logged and the first one in collection order is returned.
            var boss = _data.Collection.Where(card => card.AssignedToMine == mineName).ToArray();

            // Для одной шахты может быть только один босс
            if (boss.Length == 0)
                return null;

            if (boss.Length > 1)
                Log.Error(LogChannels.Profile, "More than one boss assigned to point {0}", mineName);

            return boss[0];
        }

        /// <summary>
        /// Рассчитывает статистику по руналм: Tower\Magic\Boss 
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, int>> GetRunesStatistic()
        {
            // Groups rune counts by the first of "tower", "magic", "boss" that the type id
            // contains; a rune matching none is not counted.
            var result = new Dictionary<string, Dictionary<string, int>>();
            var bossRunes = AllCards().Where((c) => c.Kind == CardInstanceKind.Rune).ToList();

            if (bossRunes.Count > 0)
            {
                string[] statTypes = new[] { "tower", "magic", "boss" };

                foreach (var cd in bossRunes)
                {
                    foreach (var statItem in statTypes)
                    {
                        var cType = cd.CardType;
                        string cTypeId = cType.Id;
                        if (cTypeId.Contains(statItem))
                        {
                            if (!result.ContainsKey(statItem))
                                result.Add(statItem, new Dictionary<string, int>());
                            // The key is the id with "<stat>_rune" removed. Example:
                            // "x_tower_rune" goes under "tower" with key "x_"; two such runes give
                            // a count of 2.
                            string key = cTypeId.Replace(statItem + "_rune", string.Empty);
                            if (!result[statItem].ContainsKey(key))
                                result[statItem].Add(key, 1);
                            else result[statItem][key]++;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        public void InternalUpdateFriendCards(List<RegularCardInstance> newCards)
        {
            // Replaces the whole friend list; cards no longer sent by the server are dropped.
            var cards = new List<RegularCardInstance>();
            foreach (var newc in newCards)
            {
                string uid = newc.UniqueId;
                var oldc = _data.FriendCards.FirstOrDefault(c => c.UniqueId == uid);
                if (oldc != null)
                {
                    // LastUsed is carried over by UniqueId, so a friend card's cooldown survives
                    // the refresh.
                    newc.LastUsed = oldc.LastUsed;
                }

                cards.Add(newc);
                Log.Info(LogChannels.Profile, "Set friend card type={0} level={1} friend_name={2} friend_id={3} card_id={4} updating={5}", newc.TypeId, newc.Upgrades.FuseLevel, newc.FriendCardInfo.Name, newc.FriendCardInfo.Id, newc.UniqueId, oldc != null);
            }

            _data.FriendCards = cards;

            _common.SaveLocalDeferred();
        }

        /// <summary>
        /// Set Owner player level as max level for friend cards
        /// </summary>
        public void InternalAdjustFriendCardsLevel(int maxLevel)
        {
            // Caps every friend card's fuse level at maxLevel, starting each time from the card's
            // original experience, so raising maxLevel later lifts the cap again.
            foreach (var c in _data.FriendCards)
            {
                // An OriginalFuseExp of 0 is treated as "not stored yet" and is filled with the
                // current experience on the first call.
                if (c.FriendCardInfo.OriginalFuseExp == 0)
                    c.FriendCardInfo.OriginalFuseExp = c.Upgrades.FuseExp;
                c.Upgrades.FuseExp = c.FriendCardInfo.OriginalFuseExp;

                int fuseLevel = c.Upgrades.FuseLevel;
                if (fuseLevel > maxLevel)
                {
                    Log.Info(LogChannels.Profile, "Adjusted card {0} level to player level", c.UniqueId);
                    c.Upgrades.FuseExp = ConstantData.GetTotalExpForFuse(maxLevel);
                }
            }
            _common.SaveLocalDeferred();
        }

        public void RemoveFriendCardsFromDeck()
        {
            // Collected into an array before unslotting, because the deck iterators read slot data
            // lazily.
            var cards = MagicDeck.Concat(TowerDeck).Where(c => c.FriendInfo != null).ToArray();
            foreach (var c in cards)
                RemoveCardFromDeckSlot(c);
        }

        /// <summary>
        /// Only indexes whose shared card was not chosen by hand are re-evaluated; a manual choice
        /// is kept until SetCardAsNotShared.
        /// </summary>
        private void AutoAssignSharedCards()
        {
            for(int i = 0; i < _sharedCardTypes.Length; i++)
            {
                if(!_data.IsSharedCardAssignedManually[i])
                    DoAutoAssignSharedCard(i);
            }
        }

        /// <summary>
        /// Starts from the currently shared card and replaces it only with a shareable whole card
        /// that has a strictly higher fuse level, so ties keep the current card. If the id resolves
        /// to nothing, the first eligible candidate becomes the starting point.
        /// </summary>
        private void DoAutoAssignSharedCard(int index)
        {
            var best = GetCardByUniqueId(_data.SharedCardUid[index]);

            foreach (var candidate in AllCards())
            {
                if(candidate.ShardsCount != 0)
                    continue;

                if (!CanShareCard(candidate, index))
                    continue;

                if (best == null || (candidate.Upgrades.FuseLevel > best.Upgrades.FuseLevel))
                {
                    best = candidate;
                }
            }

            // The dirty flag is raised only when the chosen id actually changes; with no candidate
            // the slot is emptied and marked dirty.
            if (best != null)
            {
                if (best.UniqueId != _data.SharedCardUid[index])
                {
                    _data.SharedCardUid[index] = best.UniqueId;
                    _data.IsSharedCardsDirty = true;

                    Log.Info(LogChannels.Profile, "Auto assigned shared card type={0} card_type={1} card_id={2}", _sharedCardTypes[index].Name, best.CardType.Id, best.UniqueId);
                }
            }
            else
            {
                _data.SharedCardUid[index] = String.Empty;
                _data.IsSharedCardsDirty = true;
                Log.Info(LogChannels.Profile, "Cannot auto-assign shared card of type {0} - no cards found", _sharedCardTypes[index].Name);
            }

            _common.SaveLocalDeferred();
        }

        private void SendCardSharingStatistic(ICardInstance card, bool shared)
        {
            if(shared)
                _common.StatisticProvider.CardSharedEvent(card, GetCardIsSharedMask(card));
            else
                _common.StatisticProvider.CardUnsharedEvent(card, GetCardIsSharedMask(card));
        }

        /// <summary>
        /// The card must be in the own collection and match a shared type; it then takes that
        /// type's slot, which is marked manual so auto-assignment leaves it alone.
        /// </summary>
        public void SetCardAsShared(ICardInstance inst)
        {
            // TO MODELS: Spec:4.2.1.
            // Ensure instance is in card collection
            if (_data.Collection.IndexOf(inst as RegularCardInstance) == -1)
                throw new ArgumentException("Card is not in collection");
            
            int index;
            // Picks the first type in _sharedCardTypes that the card's type is an instance of; a
            // card matching none throws below.
            for (index = 0; index < _sharedCardTypes.Length; ++index)
            {
                if (_sharedCardTypes[index].IsInstanceOfType(inst.CardType))
                    break;
            }

            if (index == _sharedCardTypes.Length)
                throw new ArgumentException("Card type cannot be shared");

            _data.SharedCardUid[index] = inst.UniqueId;
            _data.IsSharedCardAssignedManually[index] = true;
            _data.IsSharedCardsDirty = true;
            _common.SaveLocalDeferred();
            SendCardSharingStatistic(inst, true);
        }
        
        /// <summary>
        /// Throws unless this card holds its type's shared slot. The slot is emptied and set back
        /// to automatic, and AutoAssignSharedCards then refills it, possibly with the same card;
        /// that step also sets the dirty flag.
        /// </summary>
        public void SetCardAsNotShared(ICardInstance inst)
        {
            int index;
            for (index = 0; index < _sharedCardTypes.Length; ++index)
            {
                if (_sharedCardTypes[index].IsInstanceOfType(inst.CardType))
                    break;
            }

            if (index == _sharedCardTypes.Length)
                throw new ArgumentException("Card type cannot be shared");
            
            if (_data.SharedCardUid[index] != inst.UniqueId)
                throw new ArgumentException("This card isn't shared");

            _data.SharedCardUid[index] = String.Empty;
            _data.IsSharedCardAssignedManually[index] = false;
            // Spec:4.3. В статистики так же нужно обновить shared info.
            SendCardSharingStatistic(inst, false);
            AutoAssignSharedCards();
        }

        /// <summary>
        /// True when any shared slot holds this card's unique id.
        /// </summary>
        public bool IsCardShared(ICardInstance card)
        {
            return _data.SharedCardUid.FirstOrDefault(id => id == card.UniqueId) != null;
        }

        /// <summary>
        /// Saves only when the lock state actually changes.
        /// </summary>
        public void SetCardLockForFuse(ICardInstance card, bool locked)
        {
            var cc = CheckCardType<RegularCardInstance>(card);
            if (cc.IsLockedForFuse != locked)
            {
                cc.IsLockedForFuse = locked;
                _common.SaveLocalDeferred();
            }
        }
        
        /// <summary>
        /// Sends the full shared id list to the server only when something changed since the last
        /// commit, then clears the dirty flag.
        /// </summary>
        public void InternalBeginCommit()
        {
            // Update shared info on server
            if (_data.IsSharedCardsDirty)
            {
                var notificationMessage = new ClientNotificationMessage
                {
                    Notification = ClientNotification.UpdateSharedCards,
                    StringList = _data.SharedCardUid.ToList()
                };

                _common.PushMessageToServer(notificationMessage);
                _data.IsSharedCardsDirty = false;
            }
        }

        /// <summary>
        /// Stamps the given time on every own and friend card in the tower and magic decks and
        /// clears their new flag; a card still on cooldown is only logged.
        /// </summary>
        public void UpdateDeckLastUse(DateTime timestamp)
        {
            foreach (var card in InternalCardsInDeck())
            {
                if (card == null)
                {
                    Log.Error(LogChannels.Profile, "Card is null!", card.DeckSlot);
                    continue;
                }

                if (IsCardOnCooldown(card, _common.SyncedRealTime))
                {
                    Log.Warning(LogChannels.Profile, "Card in slot {0} is on cooldown!", card.DeckSlot);
                }

                card.LastUsed = timestamp;
                card.IsNew = false;
            }
        }

        /// <summary>
        /// Own cards are never on cooldown, because GetCardCooldownSecondsLeft returns 0 for them.
        /// </summary>
        public bool IsCardOnCooldown(ICardInstance card, DateTime timeUtc)
        {
            return GetCardCooldownSecondsLeft(card, timeUtc) > 0;
        }

        /// <summary>
        /// Returns card cooldown in seconds
        /// </summary>
        /// <param name="card"></param>
        /// <param name="timeUtc"></param>
        /// <returns></returns>
        public int GetCardCooldownSecondsLeft(ICardInstance card, DateTime timeUtc)
        {
            // Only borrowed friend cards have a cooldown.
            if (card.FriendInfo == null)
                return 0;

            // The cooldown ends 1440 minutes after LastUsed. Example: used 1440 minutes minus 10
            // before timeUtc, so 10 minutes remain and 600 is returned; at or after the end 0 is
            // returned.
            var cooldownEnd = card.LastUsed.AddMinutes(1440);
            if (cooldownEnd <= timeUtc)
                return 0;

            return (int) (cooldownEnd - timeUtc).TotalSeconds;
        }

        /// <summary>
        /// Tries to force tower cards with given card type id names to tower slots.
        /// Will leave that cards at their proper slots.
        /// Other cards will be forced out of the deck, or will be replace by some other cards.
        /// 
        /// Note: Added for tutorial tech demo
        /// </summary>
        public bool TryForceTowerDeck(params string[] ids)
        {
            // More ids than tower slots throws before any change.
            if (ids.Length > TowerDeckSize)
                throw new InvalidEnumArgumentException();
            
            // First select all needed cards
            var cards = new List<ICardInstance>();
            // Every id must resolve to a whole card before the deck is touched; one missing id
            // returns false and leaves the deck as it was.
            for (int i = 0; i < ids.Length; ++i)
            {
                var card = AllCards().FirstOrDefault(c => c.CardType.Id == ids[i] && !c.IsShard);
                if (card == null)
                {
                    Log.Warning(LogChannels.Profile, "No card {0} in collection", ids[i]);
                    return false;
                }
                cards.Add(card);
            }
            
            // Force out all unneeded cards
            for (int i = 0; i < TowerDeckSize; ++i)
            {
                // Clears every tower slot, friend cards included, and then assigns the chosen
                // cards to slots 0, 1, 2… in id order; a repeated id gives the same card twice,
                // and AssignCardToDeckSlot throws on the second one.
                var card = GetCardInDeckSlot(CardInstanceKind.Tower, i);
                if (card != null)
                    RemoveCardFromDeckSlot(card);
            }
            
            // Assign all cards to slots
            for (int i = 0; i < cards.Count; ++i)
                AssignCardToDeckSlot(cards[i], i);
            
            return true;
        }

        /// <summary>
        /// Маска состояния расшаривания карты:
        /// 0 - не расшарена, 1 - расшарена вручную, 2 - назначена автоматически, 3 - карта друга
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public int GetCardIsSharedMask(ICardInstance card)
        {
            // To models - spec 4.5.
            if (card.FriendInfo != null)
                return 3;

            // Finds the card's slot index to read the manual flag: 1 for a card chosen by hand, 2
            // for one chosen automatically.
            if (IsCardShared(card))
            {
                int index;
                for (index = 0; index < _data.SharedCardUid.Length; ++index)
                {
                    if (_data.SharedCardUid[index] == card.UniqueId)
                        break;
                }

                return _data.IsSharedCardAssignedManually[index] ? 1 : 2;
            }

            return 0;
        }

        /// <summary>
        /// Строка — «true»|«false»|«auto»|«borrowed»
        /// </summary>
        private string CardSharedStatistic(ICardInstance cardInstance)
        {
            // Same classification as GetCardIsSharedMask, but as the strings used in card
            // statistics.
            if (cardInstance.FriendInfo != null)
                return "borrowed";
            
            if (IsCardShared(cardInstance))
            {
                int index;
                for (index = 0; index < _data.SharedCardUid.Length; ++index)
                {
                    if (_data.SharedCardUid[index] == cardInstance.UniqueId)
                        break;
                }

                return _data.IsSharedCardAssignedManually[index] ? "true" : "auto";
            }

            return "false";
        }

        /// <summary>
        /// Combines the helper's per-card statistics with this collection's share status string.
        /// </summary>
        private Dictionary<string, object> CardStatistic(ICardInstance cardInstance)
        {
            return StatisticHelper.CardStatistic(cardInstance, CardSharedStatistic(cardInstance));
        }

        /// <summary>
        /// Wraps the card statistics under the "fusingCard" key; BaseCardStatistic uses "baseCard".
        /// </summary>
        public KeyValuePair<string, object> FusingCardStatistic(ICardInstance cardInstance)
        {
            return new KeyValuePair<string, object>("fusingCard", CardStatistic(cardInstance));
        }

        public KeyValuePair<string, object> BaseCardStatistic(ICardInstance cardInstance)
        {
            return new KeyValuePair<string, object>("baseCard", CardStatistic(cardInstance));
        }

        /// <summary>
        /// Lists the statistics of every deck card, own first and then friend cards, under the
        /// "deck" key.
        /// </summary>
        public KeyValuePair<string, object> DeckCardsStatistic()
        {
            var result = new List<object>();
            foreach (ICardInstance cardInstance in GetCardsInDeck())
            {
                result.Add(CardStatistic(cardInstance));
            }

            return new KeyValuePair<string, object>("deck", result);
        }

        /// <summary>
        /// Candidates offered for friend help: own whole tower and magic cards that are not
        /// enchants; unlike the upgrade cache, crew cards are excluded.
        /// </summary>
        public List<RegularCardInstance> GetCardsForFriendHelp()
        {
            return _data.Collection.Where(card => IsCardForFriendHelp(card)).ToList();
        }

        private bool IsCardForFriendHelp(ICardInstance cardInstance)
        {
            if (cardInstance.IsShard)
                return false;

            if (cardInstance.Kind != CardInstanceKind.Tower && cardInstance.Kind != CardInstanceKind.Magic)
                return false;

            if (cardInstance.CardType.Role == CardRole.UseEnchant || cardInstance.CardType.Role == CardRole.FuseEnchant)
                return false;

            return true;
        }
        #endregion
    }
}
