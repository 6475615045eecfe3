/*
 * Runs the multi-sell panel of the collection window. CardSelected toggles cards in and out of
 * _selectedCards and keeps the count label, tip and sell button in step through UpdateButtonState.
 * Sell builds a queue of warning dialogs from the selection. ShowModals shows them one at a time,
 * each confirm moving to the next, and then ConfirmSellDialog shows the combined price. Confirming
 * that dialog passes the card instances to the callback given to Show. Close resets the card views
 * and hides the panel, either with an animation or at once.
 */
using BELVANEX.UserInterface;
namespace PWD.UserInterface
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Serialization;
    using PWD.Utils;

    public class SellPanel : MonoBehaviour
    {
        /// <summary>
        /// Minimum counts of towers and of magic cards that must remain after a sale;
        /// IsSizeOfCollectionVeryLow adds a warning when a sale would leave fewer.
        /// </summary>
        private const int TOWER_DECK_LIMIT = 3;
        private const int MAGIC_DECK_LIMIT = 2;

        private Action<ICardInstance[]> _onSellCallback;
        private Action _selectionChanged;
        [SerializeField]
        private UIButtonController _btnSell;
        [SerializeField]
        [FormerlySerializedAs("_price")]
        private UILabel _count;
        [SerializeField]
        private CollectionWindow _collectionWindow;
        [SerializeField]
        private GameObject _cardAnimation;
        [SerializeField]
        private GameObject _cardAnimationContainer;
        [SerializeField]
        private Camera _fuseCamera;
        [SerializeField]
        private GameObject _panelRoot;
        [SerializeField]
        private GameObject _selectCardsTip;

        /// <summary>
        /// The card the panel was opened with; UpdateCardMode gives its view the Selected mode
        /// instead of Idle when the selection is reset.
        /// </summary>
        private ICardInstance _firstSelectedCardInstance;
        private bool _skipConfirmation = false;

        private const string SellCardPrimeMessage = "sell_card_warning";
        private const string SellCardBronzeMessage = "sell_card_bronze_warning";
        private const string SellCardSilverMessage = "sell_card_silver_warning";
        private const string SellCardGoldMessage = "sell_card_gold_warning";

        /// <summary>
        /// The views picked for sale, in click order; their CardInstance values are what gets
        /// priced and passed to the sell callback.
        /// </summary>
        private List<CollectionCardView> _selectedCards = new List<CollectionCardView>();

        public void Show(ICardInstance cardInstance, Action<ICardInstance[]> onSellConfirmation, Action onChangeDeck = null)
        {
            transform.SetLocalY(176f);
            _selectedCards.Clear();
            _onSellCallback = onSellConfirmation;
            _selectionChanged = onChangeDeck;
            _firstSelectedCardInstance = cardInstance;
            // Cancels a Hide still pending from an earlier HideAnimated, so a panel reopened
            // within half a second is not switched off by the old timer.
            CancelInvoke("Hide");
            gameObject.SetActive(true);
            UpdateButtonState();
            _needClearStats = true;
        }

        private bool _needClearStats = true;

        public void SetConfirmationSkipping(bool skip)
        {
            _skipConfirmation = skip;
        }

        public void Close(bool animated = true)
        {
            ClearSelectedCards();
            
            if (animated)
            {
                HideAnimated();    
            }
            else
            {
                Hide();
            }
            
        }

        private void HideAnimated()
        {
            if (!gameObject.activeSelf)
                return;

            GetComponent<Animation>().Play("hide_sell_panel_animation");
            // Hide runs after 0.5 s so the hide clip can play first; the string name must match
            // the CancelInvoke in Show.
            Invoke("Hide", 0.5f);
        }

        private void Hide()
        {
            // Destroys any selection animation clones still alive, since a deactivated object
            // stops its coroutines before they reach DestroyImmediate.
            _cardAnimationContainer.transform.RemoveAllChildren();

            gameObject.SetActive(false);
        }

        private void UpdateButtonState()
        {
            var selectedCardsCount = _selectedCards.Count;
            _count.text = selectedCardsCount.ToString();
            if (selectedCardsCount > 0)
            {
                _btnSell.gameObject.GetComponent<UIButtonAnimator>().Active = true;
                _panelRoot.SetActive(true);
                _selectCardsTip.SetActive(false);
            }
            else
            {
                _panelRoot.SetActive(false);
                _selectCardsTip.SetActive(true);
                _btnSell.gameObject.GetComponent<UIButtonAnimator>().Active = false;
            }
        }

        public void CardSelected(CollectionCardView collectionCardView)
        {
            // Cards used in mining or locked for fusing can't be selected; the click does nothing
            // and the selection-changed callback is not called.
            if (collectionCardView.CardInstance.IsUsedInMining || collectionCardView.CardInstance.IsLockedForFuse)
            {
                return;
            }

            if (_selectedCards.Contains(collectionCardView))
            {
                collectionCardView.Mode = CollectionCardView.ViewMode.Idle;
                _selectedCards.Remove(collectionCardView);
            }
            else
            {
                StartCoroutine(PlaySelectCardAnimation(collectionCardView.gameObject));
                _selectedCards.Add(collectionCardView); 
                collectionCardView.Mode = CollectionCardView.ViewMode.SelectedForSell;
            }

            if (_selectionChanged != null)
            {
                _selectionChanged();
            }

            // Removing the last card ends multi-sell mode on the collection window, which is how
            // deselecting everything closes the mode.
            if (_selectedCards.Count == 0)
            {
                Ui.Get<WindowController>().CollectionWindow.DisableMultiSellMode(animated: true);
            }

            UpdateButtonState();
        }

        private IEnumerator PlaySelectCardAnimation(GameObject go)
        {
            // Spawns an effect positioned over the clicked card. The click sound plays after 0.2
            // s, and the effect is destroyed 1.3 s after that.
            var animGo = NGUITools.AddChild(_cardAnimationContainer, _cardAnimation);
            NGUIMath.OverlayPosition(animGo.transform, go.transform);
            animGo.SetActive(true);

            yield return new WaitForSeconds(0.2f);

            Ui.PlaySound("ui_click_3");

            yield return new WaitForSeconds(Mathf.Max(0, 1.3f));

            DestroyImmediate(animGo);
        }

        private ICardInstance[] GetSelectedCards()
        {
            // Null entries are dropped, which for Unity objects includes destroyed card views.
            return _selectedCards
                .Where(card => card != null)
                .Select(card => card.CardInstance)
                .ToArray();
        }

        public void ClearSelectedCards()
        {
            // The views are restored before _firstSelectedCardInstance is cleared, so
            // UpdateCardMode can still give the opening card the Selected mode. The change
            // callback runs only if something had been selected.
            foreach (var selectedCard in _selectedCards)
            {
                UpdateCardMode(selectedCard);
            }

            if (_selectedCards.Count > 0 && _selectionChanged != null)
            {
                _selectionChanged();
            }
            _selectedCards.Clear();
            _firstSelectedCardInstance = null;
        }

        public void UpdateCardMode(CollectionCardView view)
        {
            // Busy takes priority over Selected. A mining or fuse-locked card shows Busy even if
            // it is the card the panel was opened with.
            if (view.CardInstance.IsUsedInMining || view.CardInstance.IsLockedForFuse)
            {
                view.Mode = CollectionCardView.ViewMode.Busy;
            }
            else if (view.CardInstance == _firstSelectedCardInstance)
            {
                view.Mode = CollectionCardView.ViewMode.Selected;
            }
            else
            {
                view.Mode = CollectionCardView.ViewMode.Idle;
            }
        }

        public void Sell()
        {
            var selectedCardsLength = _selectedCards.Count;
            if (selectedCardsLength > 0)
            {
                var queue = new Queue<Action<Action, Action>>();
                // With skipping on, the queue stays empty and ShowModals goes straight to the
                // price dialog.
                if (!_skipConfirmation)
                {
                    if (IsSizeOfCollectionVeryLow())
                    {
                        queue.Enqueue((confirm, cancel) =>
                            Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"),
                                TextManager.ParseAndFormat("sell_warning_4"), confirm, cancel));
                    }
                    if (GetSelectedCards().Any(instance => instance.Upgrades.FuseLevel > 1 && instance.CardType.Role != CardRole.FuseEnchant && instance.CardType.Role != CardRole.UseEnchant))
                    {
                        queue.Enqueue((confirm, cancel) =>
                            Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"),
                                TextManager.ParseAndFormat("sell_warning_0"), confirm, cancel));
                    }
                    if (GetSelectedCards().Any(instance => instance.Upgrades.ActiveRunes.Any(rune => rune != null)))
                    {
                        queue.Enqueue((confirm, cancel) =>
                            Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"),
                                TextManager.ParseAndFormat("sell_warning_1"), confirm, cancel));
                    }
                    // Warnings are added in a fixed order, each at most once: low collection, fuse
                    // level above 1, any active rune, then rarity of Silver or higher. Enchant
                    // roles are exempt from the fuse and rarity checks.
                    if (GetSelectedCards().Any(instance => (int)instance.Upgrades.Rarity >= CardRarity.Silver && instance.CardType.Role != CardRole.FuseEnchant && instance.CardType.Role != CardRole.UseEnchant))
                    {
                        queue.Enqueue((confirm, cancel) =>
                            Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"),
                                TextManager.ParseAndFormat("sell_warning_2"), confirm, cancel));
                    }
                }
                // ShowModals consumes the queue; its order is the order in which the warnings
                // appear.
                ShowModals(queue);
            }
            else
            {
                // With nothing selected there is no sale, only an alert asking the player to
                // choose cards.
                Ui.Get<ModalController>().Alert(TextManager.ParseAndFormat("warning_title"),
                    TextManager.ParseAndFormat("choose_cards_forsell_message"));
            }
        }

        private bool IsSizeOfCollectionVeryLow()
        {
            // A selection made only of shards and enchants never triggers the warning, whatever
            // the collection size.
            if (GetSelectedCards().All(instance => instance.IsShard || InfocardHelpers.GetCardKind(instance) == InfocardModel.CardKind.Enchant))
            {
                return false;
            }
            var selectedTowers = GetSelectedCards()
                .Count(instance => !instance.IsShard && instance.Kind == CardInstanceKind.Tower && InfocardHelpers.GetCardKind(instance) != InfocardModel.CardKind.Enchant);
            if (selectedTowers > 0)
            {
                var towers = Core.PlayerProfile.Collection.GetAllTowersAndMagic()
                    .Count(instance => !instance.IsShard && instance.Kind == CardInstanceKind.Tower && InfocardHelpers.GetCardKind(instance) != InfocardModel.CardKind.Enchant);
                // Counts non-shard, non-enchant towers in the whole collection. With 4 such towers
                // and 2 selected, 4 - 2 = 2 < 3, so the warning applies and the magic check is
                // skipped.
                if (towers - selectedTowers < TOWER_DECK_LIMIT)
                {
                    return true;
                }
            }
            var selectedMagics = GetSelectedCards()
                .Count(instance => !instance.IsShard && instance.Kind == CardInstanceKind.Magic && InfocardHelpers.GetCardKind(instance) != InfocardModel.CardKind.Enchant);
            if (selectedMagics > 0)
            {
                var magics = Core.PlayerProfile.Collection.GetAllTowersAndMagic()
                    .Count(instance => !instance.IsShard && instance.Kind == CardInstanceKind.Magic && InfocardHelpers.GetCardKind(instance) != InfocardModel.CardKind.Enchant);
                // With 3 magic cards and 1 selected, 3 - 1 = 2 is not below 2, so there is no
                // warning; with 2 owned and 1 selected, 1 < 2 gives true.
                return magics - selectedMagics < MAGIC_DECK_LIMIT;
            }
            return false;
        }

        private void ShowModals(Queue<Action<Action, Action>> queue)
        {
            // Each warning's confirm calls ShowModals again on the same queue, so the dialogs
            // appear one at a time. Cancel goes to CancelSell, which does nothing, so the chain
            // stops and nothing is sold.
            if (queue.Count == 0)
            {
                ConfirmSell();
            }
            else
            {
                var action = queue.Dequeue();
                action(() => ShowModals(queue), CancelSell);
            }
        }

        private void ConfirmSellDialog(Action confirm, Action cancel)
        {
            // merge all total prices
            var tempStore = new Dictionary<string, PlayerResource>();
            // Sell prices are summed per currency type. Two cards worth 10 and 5 in one currency
            // and one card worth 3 in another give two entries, with 15 and 3.
            foreach (var card in _selectedCards)
            {
                var res = CardInstanceHelper.GetCardSellPrice(card.CardInstance);
                PlayerResource desc;
                if (!tempStore.TryGetValue(res.Type.CurrencyType, out desc))
                {
                    desc = new PlayerResource(res.Type, 0);
                    tempStore[res.Type.CurrencyType] = desc;
                }
                desc.Amount += res.Amount;
            }
            Ui.Get<ModalController>().SellForResources("warning_title",
                TextManager.ParseAndFormat("sell_multi_confirmation", _selectedCards.Count),
                tempStore.Values.ToArray(),
                confirm, cancel);
        }

        private void ConfirmSell()
        {
            ConfirmSellDialog(() =>
            {
                // Runs only when the player confirms the price dialog; the final dialog has no
                // cancel action. The instances come from _selectedCards as they are at the moment
                // of the click.
                _needClearStats = false;
                var instances = _selectedCards.Select(c => c.CardInstance).ToArray();
                if (_onSellCallback != null)
                {
                    _onSellCallback(instances);
                }
                UpdateButtonState();
            }, null);
        }

        private void CancelSell()
        {
        }
    }
}
