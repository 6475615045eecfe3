/*
 * Runs the fuse mode of a collection tab. Show binds the panel to a base card, switches the
 * matching collection tab into Fuse mode, passes it a filtered material list and sets each card
 * view's mode. Clicking a view adds it to or removes it from `_cardInDeck`, recolors the selection
 * by whether it overshoots the experience cap or the max fuse level, and refreshes the price
 * button. FuseUp runs warning checks and chains confirmation modals through a queue. It then pays
 * and calls the collection's Fuse, resyncs the tab and passes the new instance to the onFuse
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PWD;
using PWD.Utils;
using PWD2;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    /// <summary>
    /// The swipe interface methods at the end delegate to the current tab, so they need InitTab to
    /// have run first.
    /// </summary>
    public class FusePanel : MonoBehaviour, IInfoCardCardSwipe, IInfoCardSwipe<ICardInstance>
    {
        /// <summary>
        /// Used by IsSizeOfCollectionVeryLow, which warns when fewer than this many plain towers
        /// would remain after the fuse; the next constant is the same limit for magic cards.
        /// </summary>
        private const int TOWER_DECK_LIMIT = 3;
        private const int MAGIC_DECK_LIMIT = 2;

        /// <summary>
        /// The base card being fused; ConfirmFuseUp replaces it with the instance returned by Fuse.
        /// </summary>
        private ICardInstance _cardInstance;

        /// <summary>
        /// When true, Hide clears the infocard's fuse stats; Show sets it true and a successful
        /// fuse sets it false, so the stats shown after a fuse survive the next Hide.
        /// </summary>
        private bool _needClearStats = true;

        private Action<ICardInstance> _onFuse;
        private Action _onChangeDeck;

        public GameObject FuseBtn {get { return _btnFuse.gameObject; }}

        [SerializeField] UIButtonController _btnFuse;
        [SerializeField] UILabel _price;

        [SerializeField]
        private CollectionTab _tabPrefab;

        private CollectionTab _currentTab;
        private CollectionWindow.TabKind _currentTabKind;

        /// <summary>
        /// Fuse level before the latest fuse; Show sets it and ConfirmFuseUp refreshes it just
        /// before fusing, so callers can compare it with the new level.
        /// </summary>
        private int _oldFuse;

        public int OldFuse {get{ return _oldFuse; } }

        [SerializeField]
        private GameObject _cardAnimation;
        [SerializeField]
        private GameObject _cardAnimationContainer;
        [SerializeField]
        private Camera _fuseCamera;
        [SerializeField]
        private GameObject _fuseSelected;
        [SerializeField]
        private GameObject _fuseUnselected;


        /// <summary>
        /// Selected material views in click order; the price and every limit check read it through
        /// GetDeckCards.
        /// </summary>
        private List<CollectionCardView> _cardInDeck = new List<CollectionCardView>();

        /// <summary>
        /// Number of materials consumed by the most recent successful fuse.
        /// </summary>
        public int LastDeckSize { get; private set; }
        /// <summary>
        /// When true, DoFuseUp queues no warning or confirmation modal, so ShowModals goes straight
        /// to the purchase.
        /// </summary>
        private bool _skipConfirmation;

        /// <summary>
        /// _cardInstance must be set before InitTab, which marks views relative to it; the deck was
        /// just emptied, so UpdateButtonState starts at price 0.
        /// </summary>
        public void Show(ICardInstance cardInstance, Action<ICardInstance> onFuse, Action onChangeDeck)
        {
            Ui.Get<WindowController>().NewInfocard.FuseAnimationCamera.SetActive(true);
            transform.SetLocalY(176f);

            _cardInDeck.Clear();

            _onFuse = onFuse;
            _onChangeDeck = onChangeDeck;

            // The scroll resets only when the panel was hidden; if it was already open, InitTab
            // focuses the tab on the new base card instead.
            bool needResetScroll = !gameObject.activeSelf;
            gameObject.SetActive(true);
            _cardInstance = cardInstance;
            _oldFuse = _cardInstance.Upgrades.FuseLevel;

            InitTab(needResetScroll);
            UpdateButtonState();

            _needClearStats = true;
        }

        /// <summary>
        /// Removes leftover select animations and resets all view modes before notifying
        /// onChangeDeck.
        /// </summary>
        public void Hide()
        {
            _cardAnimationContainer.transform.RemoveAllChildren();
            ClearDeckCards();
            if (_needClearStats)
            {
                Ui.Get<WindowController>().NewInfocard.FuseStatsValues.Clear();
            }
            if (_onChangeDeck != null)
            {
                _onChangeDeck();
            }

            gameObject.SetActive(false);
        }

        public void SetConfirmationSkipping(bool skip)
        {
            _skipConfirmation = skip;
        }

        /// <summary>
        /// Does nothing when the panel is already inactive; otherwise plays the hide animation and
        /// calls Hide 0.5 s later.
        /// </summary>
        public void HideAnimated()
        {
            if (gameObject.activeSelf)
            {
                GetComponent<Animation>().Play("hide_fuse_panel_animation");
                StartCoroutine(HideDelayed());
            }
        }

        private IEnumerator HideDelayed()
        {
            yield return new WaitForSeconds(0.5f);
            Hide();
        }

        /// <summary>
        /// A price of 0 means no base card or no selected materials, which shows the unselected
        /// visuals and turns the button animator off.
        /// </summary>
        private void UpdateButtonState()
        {
            var price = GetFusePrice();
            _price.text = price.ToString();

            if (price > 0)
            {
                _btnFuse.gameObject.GetComponent<UIButtonAnimator>().Active = true;
                _fuseSelected.SetActive(true);
                _fuseUnselected.SetActive(false);
            }
            else
            {
                _fuseSelected.SetActive(false);
                _fuseUnselected.SetActive(true);
                _btnFuse.gameObject.GetComponent<UIButtonAnimator>().Active = false;
            }
        }

        /// <summary>
        /// Gets the tab and info panel for the card's kind, activating them if the tab was hidden,
        /// and routes the tab's clicks, tooltips and sort changes to this panel.
        /// </summary>
        private void InitTab(bool needResetScroll)
        {
            _currentTabKind = CollectionWindow.GetKindFromCard(_cardInstance);
            _currentTab = Ui.Get<WindowController>().CollectionWindow.GetTab(_currentTabKind);

            var info = Ui.Get<WindowController>().CollectionWindow.GetInfo(_currentTabKind);

            if (!_currentTab.isActiveAndEnabled)
            {
                _currentTab.gameObject.SetActive(true);
                info.SetCardView(_currentTab.GetCardView(_cardInstance));
                info.gameObject.SetActive(true);
            }

            info.SetUpgradeBtnVisibility(false);

            // Mode and callbacks are set before SyncWithCollection and UpdateCardsMode, which
            // build and mark the views the panel works with.
            _currentTab.Mode = CollectionWindow.Mode.Fuse;
            _currentTab.ApplyTabKind(_currentTabKind);
            _currentTab.ApplyClickCallback(OnCardSelect);
            _currentTab.ApplyToolTipCallback(OnTooltip);
            _currentTab.SetOnToggleSortOrderCallback(OnSortChanged);
            SyncWithCollection();
            UpdateCardsMode();

            if (needResetScroll)
            {
                _currentTab.ResetScrollView();
            }

            // Hides the upgrade and price badges on the tab's cards while in fuse mode.
            _currentTab.ShowUpgOnCards(false);
            _currentTab.ShowPriceOnCards(false);
            if (!needResetScroll)
            {
                _currentTab.FocusOn(_currentTab.GetCardView(_cardInstance).transform, false);
            }
        }

        /// <summary>
        /// Refreshes the infocard's side cards only while the panel is active.
        /// </summary>
        private void OnSortChanged()
        {
            if (isActiveAndEnabled)
            {
                Ui.Get<WindowController>().NewInfocard.UpdateSideCards();
            }
        }

        /// <summary>
        /// Per view: the base card is InFuse; cards in mining or locked for fuse are Busy; cards
        /// that add use count are FuseIncreaseCount while both the stored use count and the use
        /// count with the selection stay below the rarity cap; all others are Idle.
        /// </summary>
        private void UpdateCardsMode()
        {
            foreach (var view in _currentTab.CreatedCards)
            {
                if (view.CardInstance == _cardInstance)
                {
                    view.Mode = CollectionCardView.ViewMode.InFuse;
                }
                else
                {
                    if (view.CardInstance.IsUsedInMining || view.CardInstance.IsLockedForFuse)
                    {
                        view.Mode = CollectionCardView.ViewMode.Busy;
                    }
                    else
                    {
                        if (!ReachedMaxCount() && CardIncreaseCount(view.CardInstance) && !IsMaxCountReached())
                        {
                            view.Mode = CollectionCardView.ViewMode.FuseIncreaseCount;
                        }
                        else
                        {
                            view.Mode = CollectionCardView.ViewMode.Idle;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True for a card with the base card's type id, or a UseEnchant card with the same rarity
        /// as the base card.
        /// </summary>
        private bool CardIncreaseCount(ICardInstance card)
        {
            return (card.CardType.Id == _cardInstance.CardType.Id) || (card.CardType.Role == CardRole.UseEnchant && card.Upgrades.Rarity == _cardInstance.Upgrades.Rarity);
        }

        /// <summary>
        /// Checks only the base card's stored use count against the cap; IsMaxCountReached also
        /// adds the selected materials.
        /// </summary>
        private bool ReachedMaxCount()
        {
            return _cardInstance.Upgrades.UseCount >= EntityCardType.GetMaxUseCountForRarity((int) _cardInstance.Upgrades.Rarity, _cardInstance.CardType);
        }


        /// <summary>
        /// Gives the tab every collection card of the base card's Kind that has the UseEnchant role
        /// and a rarity below the base card type's BaseRarity.
        /// </summary>
        private void SyncWithCollection()
        {
            var collection = Core.PlayerProfile.Collection.AllCards().
                Where(card => (card.Kind == _cardInstance.Kind) && card.CardType.Role == CardRole.UseEnchant && card.Upgrades.Rarity < _cardInstance.CardType.BaseRarity).ToList();
            _currentTab.SyncWithCollection(collection);
        }

        /// <summary>
        /// Clicking a view toggles it in or out of the selection; the base card and busy cards are
        /// ignored.
        /// </summary>
        private void OnCardSelect(CollectionCardView collectionCardView)
        {
            if (collectionCardView.CardInstance == _cardInstance || collectionCardView.CardInstance.IsUsedInMining || collectionCardView.CardInstance.IsLockedForFuse)
            {
                return;
            }

            if (_cardInDeck.Contains(collectionCardView))
            {
                if (!ReachedMaxCount() && CardIncreaseCount(collectionCardView.CardInstance) && !IsMaxCountReached())
                {
                    collectionCardView.Mode = CollectionCardView.ViewMode.FuseIncreaseCount;
                }
                else
                {
                    collectionCardView.Mode = CollectionCardView.ViewMode.Idle;
                }

                _cardInDeck.Remove(collectionCardView);
                // After a removal, the rest is sorted with the tab's current sort delegate and
                // recolored prefix by prefix: card i turns red if the first i+1 sorted cards
                // already overshoot the cap or reach max fuse. With A, B, C where A and B alone
                // reach max fuse, B and C turn red and A stays normal.
                var sortedCards = _cardInDeck.ToArray().Sorted((view, cardView) => (_currentTab.GetSortModeDelegate())(view.transform, cardView.transform)).ToArray();
                var cards = new List<ICardInstance>();
                for (int i = 0; i < _cardInDeck.Count; i++)
                {
                    cards.Add(sortedCards[i].CardInstance);
                    sortedCards[i].Mode = IsFuseOverlimit(cards.ToArray()) || IsMaxFuseReached(cards.ToArray()) ? CollectionCardView.ViewMode.SelectedForFuseRed : CollectionCardView.ViewMode.SelectedForFuse;
                }

                // A removal can bring the count back under the cap, so idle views that add use
                // count are offered again.
                foreach (var view in _currentTab.CreatedCards)
                {
                    if (view.Mode == CollectionCardView.ViewMode.Idle && !IsMaxCountReached() && CardIncreaseCount(view.CardInstance))
                    {
                        view.Mode = CollectionCardView.ViewMode.FuseIncreaseCount;
                    }
                }
            }
            else
            {
                // The new card is judged against the whole selection including itself; earlier
                // cards keep their colors.
                StartCoroutine(PlaySelectCardAnimation(collectionCardView.gameObject));

                _cardInDeck.Add(collectionCardView);
                collectionCardView.Mode = IsFuseOverlimit() || IsMaxFuseReached() ? CollectionCardView.ViewMode.SelectedForFuseRed : CollectionCardView.ViewMode.SelectedForFuse;

                // Once the selection fills the use-count cap, views that only offered an increase
                // go back to Idle.
                foreach (var view in _currentTab.CreatedCards)
                {
                    if (view.Mode == CollectionCardView.ViewMode.FuseIncreaseCount && IsMaxCountReached())
                    {
                        view.Mode = CollectionCardView.ViewMode.Idle;
                    }
                }
            }

            if (_onChangeDeck != null)
            {
                _onChangeDeck();
            }

            UpdateButtonState();
        }

        private void SendFusingCardStatistic(string eventName, ICardInstance baseCard, ICardInstance fusingCard)
        {
        }

        /// <summary>
        /// Spawns the animation prefab over the clicked card, plays a click sound after 0.2 s and
        /// destroys the copy 1.3 s later.
        /// </summary>
        private IEnumerator PlaySelectCardAnimation(GameObject go)
        {
            var animGo = NGUITools.AddChild(_cardAnimationContainer, _cardAnimation);
            NGUIMath.OverlayPosition(animGo.transform, go.transform);

            animGo.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            Ui.PlaySound("ui_click_3");
            yield return new WaitForSeconds(Mathf.Max(0, 1.3f));
            DestroyImmediate(animGo);
        }

        /// <summary>
        /// While the popup is already enabled, a further show request leaves it as it is.
        /// </summary>
        private void OnTooltip(CollectionCardView view, bool show)
        {
            var _smallInfo = Ui.Get<ModalController>().SmallPopUp;

            if (!show)
            {
                _smallInfo.Hide();
            }
            else
            {
                if (!_smallInfo.Enabled)
                {
                    _smallInfo.Show(view);
                }
            }
        }

        /// <summary>
        /// Skips null views; order follows click order, not the tab's sort.
        /// </summary>
        public ICardInstance[] GetDeckCards()
        {
            return _cardInDeck.Where(card => card != null).Select(card => card.CardInstance).ToArray();
        }

        /// <summary>
        /// Returns early before any tab exists; otherwise sets each view's base mode by the
        /// UpdateCardsMode rules but never FuseIncreaseCount, then empties the selection.
        /// </summary>
        public void ClearDeckCards()
        {
            if (_currentTab == null || _currentTab.CreatedCards == null)
            {
                return;
            }

            foreach (var collectionCardView in _currentTab.CreatedCards)
            {
                if (collectionCardView.CardInstance == _cardInstance)
                {
                    collectionCardView.Mode = CollectionCardView.ViewMode.InFuse;
                }
                else if (collectionCardView.CardInstance.IsUsedInMining || collectionCardView.CardInstance.IsLockedForFuse)
                {
                    collectionCardView.Mode = CollectionCardView.ViewMode.Busy;
                }
                else
                {
                    collectionCardView.Mode = CollectionCardView.ViewMode.Idle;
                }
            }

            _cardInDeck.Clear();
        }

        /// <summary>
        /// Warns first when the card is at its rarity's max fuse level, or when its fuse exp
        /// already reaches the cap for the player's level while its fuse level is below the player
        /// level; accepting leads to ConfirmFuseWarning, otherwise DoFuseUp runs directly.
        /// </summary>
        public void FuseUp()
        {
            var secFuseExp = _cardInstance.Upgrades.FuseExp;
            var maxExpForLVL = ConstantData.GetTotalExpForCurrentMaxFuse(Core.PlayerProfile.Level, (int) _cardInstance.Upgrades.Rarity);

            if (_cardInstance.Upgrades.FuseLevel >= ConstantData.GetMaxFuseLevel((int) _cardInstance.Upgrades.Rarity))
            {
                Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("max_fuse_level_reached_warning_msg"), ConfirmFuseWarning, CancelFuseWarning);
            }
            else if (secFuseExp >= maxExpForLVL && _cardInstance.Upgrades.FuseLevel < Core.PlayerProfile.Level)
            {
                Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("max_player_fuse_level_reached_warning_msg"), ConfirmFuseWarning, CancelFuseWarning);
            }
            else
            {
                DoFuseUp();
            }
        }

        /// <summary>
        /// After a warning, fusing can only raise use count: it alerts when the use count is at its
        /// cap or when no selected card is a same-type or UseEnchant material, and otherwise
        /// proceeds.
        /// </summary>
        private void ConfirmFuseWarning()
        {
            if (_cardInstance.Upgrades.UseCount >= EntityCardType.GetMaxUseCountForRarity((int) _cardInstance.Upgrades.Rarity, _cardInstance.CardType))
            {
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("max_use_count_reached_warning_msg"));
            }
            else
            {
                if (HaveMaterialsForUseCountUp(GetDeckCards()))
                {
                    DoFuseUp();
                }
                else
                {
                    Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("not_enough_same_cards_warning_msg"));
                }
            }
        }

        /// <summary>
        /// Stops at the first same-type or UseEnchant card of any rarity; an empty selection gives
        /// false.
        /// </summary>
        private bool HaveMaterialsForUseCountUp(IEnumerable<ICardInstance> materials)
        {
            var hasMaterials = false;
            foreach (var material in materials)
            {
                if (material.CardType.Id == _cardInstance.CardType.Id || material.CardType.Role == CardRole.UseEnchant)
                {
                    hasMaterials = true;
                    break;
                }
            }
            return hasMaterials;
        }

        private void CancelFuseWarning()
        {
        }

        /// <summary>
        /// Two steps. Fuse exp computed with player level + 1 must exceed the cap for the current
        /// level, or the result is false. Then the lowest-rarity card is dropped and exp is
        /// recomputed at the real player level; if it still reaches the cap, the last card is
        /// wasted and the result is true. With one card, the second step uses no materials.
        /// </summary>
        public bool IsFuseOverlimit(ICardInstance[] cards = null)
        {
            if (cards == null)
            {
                cards = GetDeckCards();
            }

            if (_cardInstance == null)
            {
                return false;
            }

            var maxExpForCurrentLevel = ConstantData.GetTotalExpForCurrentMaxFuse(Core.PlayerProfile.Level, (int)_cardInstance.Upgrades.Rarity);
            var expFuse = CardInstanceHelper.GetResultFuseExp(_cardInstance, Core.PlayerProfile.Level + 1, cards);

            // Check if fuse over-limited before
            if (expFuse <= maxExpForCurrentLevel)
            {
                return false;
            }

            // Check if MaxFuse will be reached due to very high cards count
            // if we remove 1 last card, itll be still same level (MaxFuse)
            var filteredCards = cards.OrderByDescending(instance => instance.Upgrades.Rarity).Take(cards.Length - 1);


            expFuse = CardInstanceHelper.GetResultFuseExp(_cardInstance, Core.PlayerProfile.Level, filteredCards);

            if (expFuse >= maxExpForCurrentLevel)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Drops the lowest-rarity card and converts the remaining fuse exp to a level; true if
        /// that still reaches the rarity's max, so at least one card is surplus. For an empty
        /// array, Take(-1) yields nothing.
        /// </summary>
        public bool IsMaxFuseReached(ICardInstance[] cards = null)
        {
            if (_cardInstance == null)
            {
                return false;
            }

            if (cards == null)
            {
                cards = GetDeckCards();
            }

            var maxFuseLvlForCurrentCard = ConstantData.GetMaxFuseLevel((int) _cardInstance.Upgrades.Rarity);
            var filteredCards = cards.OrderByDescending(instance => instance.Upgrades.Rarity).Take(cards.Length - 1);

            var expFuse = CardInstanceHelper.GetResultFuseExp(_cardInstance, Core.PlayerProfile.Level, filteredCards);
            var fuse = ConstantData.GetFuseLevel(expFuse, false);

            if (fuse >= maxFuseLvlForCurrentCard)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Whole cards count 1 each; a shard stack counts its full assemblies by integer division,
        /// so 25 shards at 10 per assembly count 2. True when stored use count plus materials
        /// reaches the cap (left ≤ 0).
        /// </summary>
        public bool IsMaxCountReached()
        {
            var materialsCount = 0;
            foreach (var material in GetDeckCards())
            {
                if (_cardInstance.CardType.Id == material.CardType.Id || material.CardType.Role == CardRole.UseEnchant)
                {
                    materialsCount += material.IsShard ? material.ShardsCount / material.CardType.GetShardsForAssemble((int) material.Upgrades.Rarity) : 1;
                }
            }

            var maxCount = EntityCardType.GetMaxUseCountForRarity((int) _cardInstance.Upgrades.Rarity, _cardInstance.CardType);
            var left = maxCount - ((int) _cardInstance.Upgrades.UseCount + materialsCount);

            if (left > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Alerts when the price is 0. Otherwise it queues one modal per warning that applies, in
        /// fixed order, or a plain confirmation if none applies; with confirmation skipping the
        /// queue stays empty.
        /// </summary>
        private void DoFuseUp()
        {
            var price = GetFusePrice();
            if (price > 0)
            {
                var queue = new Queue<Action<Action, Action>>();

                if (!_skipConfirmation)
                {
                    if (IsFuseOverlimit())
                    {
                        queue.Enqueue((confirm, cancel) => Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("fuse_warning_3"), confirm, cancel));
                    }

                    if (IsSizeOfCollectionVeryLow())
                    {
                        queue.Enqueue((confirm, cancel) => Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("fuse_warning_4"), confirm, cancel));
                    }

                    // Warns about a material with fuse level above 1 that is not an enchant.
                    if (GetDeckCards().Any(instance => instance.Upgrades.FuseLevel > 1 && instance.CardType.Role != CardRole.FuseEnchant && instance.CardType.Role != CardRole.UseEnchant))
                    {
                        queue.Enqueue((confirm, cancel) => Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("fuse_warning_0"), confirm, cancel));
                    }

                    // Warns about a material that carries any active rune.
                    if (GetDeckCards().Any(instance => instance.Upgrades.ActiveRunes.Any(rune => rune != null)))
                    {
                        queue.Enqueue((confirm, cancel) => Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("fuse_warning_1"), confirm, cancel));
                    }

                    // Warns about a non-enchant material of rarity 2 or more whose type differs
                    // from the base card's.
                    if (GetDeckCards().Any(instance => instance.Upgrades.Rarity >= 2 && instance.CardType.Id != _cardInstance.CardType.Id && instance.CardType.Role != CardRole.FuseEnchant && instance.CardType.Role != CardRole.UseEnchant))
                    {
                        queue.Enqueue((confirm, cancel) => Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("fuse_warning_2"), confirm, cancel));
                    }

                    if (queue.Count == 0)
                    {
                        queue.Enqueue((confirm, cancel) => Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("confirm_title"), TextManager.ParseAndFormat("confirm_fuse_message"), confirm, cancel));
                    }
                }
                ShowModals(queue);
            }
            else
            {
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("choose_cards_forfuse_message"));
            }
        }

        /// <summary>
        /// Otherwise counts plain cards of the base card's kind in the collection, minus those
        /// selected; 4 towers with 2 selected leaves 2, below 3, so it returns true. Kinds other
        /// than Tower and Magic give false.
        /// </summary>
        private bool IsSizeOfCollectionVeryLow()
        {
            //Не цепляемся, если свапаем карту фьюза на фьюз.
            if (GetDeckCards().All(instance => instance.IsShard || InfocardHelpers.GetCardKind(instance) == InfocardModel.CardKind.Enchant))
            {
                return false;
            }

            if (_cardInstance.Kind == CardInstanceKind.Tower)
            {
                var cardsInDeck = GetDeckCards().Count(instance => !instance.IsShard && InfocardHelpers.GetCardKind(instance) != InfocardModel.CardKind.Enchant);
                var cardsInCaollection = Core.PlayerProfile.Collection.GetAllTowersAndMagic().Count(instance => !instance.IsShard && instance.Kind == CardInstanceKind.Tower && InfocardHelpers.GetCardKind(instance) != InfocardModel.CardKind.Enchant);

                return cardsInCaollection - cardsInDeck < TOWER_DECK_LIMIT;
            }

            if (_cardInstance.Kind == CardInstanceKind.Magic)
            {
                var cardsInDeck = GetDeckCards().Count(instance => !instance.IsShard && InfocardHelpers.GetCardKind(instance) != InfocardModel.CardKind.Enchant);
                var cardsInCaollection = Core.PlayerProfile.Collection.GetAllTowersAndMagic().Count(instance => !instance.IsShard && instance.Kind == CardInstanceKind.Magic && InfocardHelpers.GetCardKind(instance) != InfocardModel.CardKind.Enchant);

                return cardsInCaollection - cardsInDeck < MAGIC_DECK_LIMIT;
            }

            return false;
        }

        /// <summary>
        /// Shows one modal at a time; each confirm recurses to the next, any cancel ends the chain
        /// in CancelFuseUp, and an empty queue goes to ConfirmFuseUp.
        /// </summary>
        private void ShowModals(Queue<Action<Action, Action>> queue)
        {
            if (queue.Count == 0)
            {
                ConfirmFuseUp();
            }
            else
            {
                var action = queue.Dequeue();
                action(() => ShowModals(queue), CancelFuseUp);
            }
        }

        /// <summary>
        /// The StatisticData argument is built now, so it holds the pre-fuse instance. On purchase
        /// the callback records the old level, swaps in the fused card, commits the profile, then
        /// resets selection and tab before notifying onFuse.
        /// </summary>
        private void ConfirmFuseUp()
        {
            var price = GetFusePrice();
            ResourcesModalWindows.CheckPrimeAndBuy(
                price,
                () =>
                {
                    _needClearStats = false;
                    var cards = GetDeckCards();
                    _oldFuse = _cardInstance.Upgrades.FuseLevel;

                    _cardInstance = Core.PlayerProfile.Collection.Fuse(_cardInstance, Core.PlayerProfile.Level, cards);
                    Core.Client.RequestProfileCommit(0);

                    LastDeckSize = cards.Length;

                    ClearDeckCards();
                    UpdateButtonState();
                    _currentTab.Mode = CollectionWindow.Mode.CollectionWithInfo;
                    SyncWithCollection();
                    UpdateCardsMode();

                    if (_onFuse != null)
                    {
                        _onFuse(_cardInstance);
                    }
                },
                null, new StatisticData {CurrencyAction = CurrencyAction.Fuse.ToString(), CardInstance = _cardInstance});
        }

        private void CancelFuseUp()
        {
        }

        /// <summary>
        /// 0 without a base card or with an empty selection; otherwise priced from the base rarity
        /// and the selected cards.
        /// </summary>
        private int GetFusePrice()
        {
            if (_cardInstance != null)
            {
                var cardsInDeck = GetDeckCards().Length;
                return cardsInDeck > 0 ? ConstantData.GetPriceForFuse((int) _cardInstance.Upgrades.Rarity, GetDeckCards()) : 0;
            }

            return 0;
        }

        #region IInfoCardCardSwipe implementation
        /// <summary>
        /// Swipe order comes from the current tab.
        /// </summary>
        public SwipeData<ICardInstance> GetPrevCard(ICardInstance card)
        {
            return _currentTab.GetPrevCard(card);
        }

        public SwipeData<ICardInstance> GetNextCard(ICardInstance card)
        {
            return _currentTab.GetNextCard(card);
        }
        #endregion
    }
}
