/*
 * Shows one offer tile in the premium shop. It fills the title, timers and icon, and sets the lock
 * state and a remaining-purchase counter from the product's time-offer or context-offer state.
 * FillContentPrediction generates the loot and keeps the whole array in _cardsForSwipe. It builds
 * at most MAX_PREVIEW_CARDS views in the grid, then repositions the grid at once and again after
 * the frame ends. Card views open an info card window with this tile as swipe source, and
 * GetPrevCard/GetNextCard walk _cardsForSwipe cyclically for that window.
 */
using System.Collections;
using PWD.Utils;
using UnityEngine;
using BELVANEX.UserInterface;
using BELVANEX;

namespace PWD.UserInterface
{
    public class OfferShopItemView : PremiumShopItemView, IInfoCardCardSwipe, IInfoCardSwipe<ICardInstance>
    {
        [SerializeField]
        private UILabel _description = null;

        [SerializeField]
        private GameObject _iconOBMENO = null;

        [SerializeField]
        private UIGrid predictionGrid = null;

        [SerializeField]
        private CollectionCardView contentPredictView = null;

        [SerializeField]
        private RuneItemView runePredictView = null;

        [SerializeField]
        private GameObject contentFiller = null;

        /// <summary>
        /// Cap on preview views. With 5 loot instances, views are built for the first 3, then the
        /// 4th iteration adds one filler object and stops. With exactly 3 instances no filler is
        /// added.
        /// </summary>
        internal const int MAX_PREVIEW_CARDS = 3;

        /// <summary>
        /// All generated loot for the preview, including instances past the view cap, so swiping in
        /// the info card reaches cards the tile does not show. It is null when the offer has no
        /// loot.
        /// </summary>
        private ICardInstance[] _cardsForSwipe;

        protected override void FillDescription()
        {
            var settings = this.Item.OfferSetting;
            this._title.text = TextManager.GetExternalText(settings.TitleKey);
            // Timers are refreshed only for items that have limits.
            if (this.Item.Limits != null)
            {
                this.UpdateTimers();
            }

            this.LoadTexture(settings.IconName);
            this._iconOBMENO.SetActive(settings.ForOBMENO);

            this.FillContentPrediction();
        }

        protected override void FillDiscountAndLimits()
        {
            base.FillDiscountAndLimits();

            // A non-null state means the product is a time offer, and that case decides the lock,
            // the icon and the counter text below.
            var regularSaleState = Core.PlayerProfile.TimeOfferManager.GetOfferStateByProduct(Item.ProductId);
            bool regular = regularSaleState != null;

            bool limitReached = false;
            if (regular)
            {
                var manager = Core.PlayerProfile.TimeOfferManager;
                bool dailyExpired = regularSaleState.Category == TimeOfferCategory.Daily && manager.IsDailyExpired;
                bool weeklyExpired = regularSaleState.Category == TimeOfferCategory.Weekly && manager.IsWeeklyExpired;
                bool expired = dailyExpired || weeklyExpired;
                // Locked when the period of the offer's own category has expired or no purchases
                // remain, e.g. BuyCountLeft 0 of MaxBuyCount 3.
                limitReached = expired || regularSaleState.BuyCountLeft <= 0;
            }

            this._icon.gameObject.SetActive(!regular);
            // The lock is re-applied only when it changes, so repeated refreshes don't call
            // SetLockButton each time.
            if (this._isLocked != limitReached)
            {
                this._isLocked = limitReached;
                UiUtils.SetLockButton(this.gameObject, this._isLocked);
            }

            // Context offers are looked up for every item but are only used when the product is
            // not a time offer.
            var contextState = Core.PlayerProfile.ContextOfferManager.GetOfferStateByProduct(Item.ProductId);

            if (regular)
            {
                _countText.gameObject.SetActive(true);
                _countText.text = $"{regularSaleState.BuyCountLeft} / {regularSaleState.MaxBuyCount}";
            }
            else if (contextState != null)
            {
                var buyCount = contextState.Setting.BuyCount;
                // BuyCount 0 means unlimited purchases. BuyCount 4 with BoughtCount 1 shows "3 /
                // 4", and a negative value hides the counter. When neither state exists, the
                // counter is not touched here.
                if (buyCount == 0) {
                    _countText.gameObject.SetActive(true);
                    _countText.text = "unlim";
                } else if (buyCount >= 1) {
                    _countText.gameObject.SetActive(true);
                    _countText.text = $"{buyCount - contextState.BoughtCount} / {buyCount}";
                } else {
                    _countText.gameObject.SetActive(false);
                }
            }
        }

        private void FillContentPrediction()
        {
            // Reset first, so an offer without loot leaves no stale swipe list and an empty grid.
            _cardsForSwipe = null;
            var settings = Item.OfferSetting;
            predictionGrid.transform.RemoveAllChildren();

            if (settings.Loot == null || settings.Loot.Length < 1)
            {
                return;
            }

            // The generated instances drive both the tile views and info-card swiping.
            var lootInstances = Core.PlayerProfile.GenerateRandomLoot(settings, CurrencyAction.Purchase, true);
            _cardsForSwipe = lootInstances;
            int contentCardsCounter = 0;
            foreach (var instance in lootInstances)
            {
                if (contentCardsCounter >= MAX_PREVIEW_CARDS)
                {
                    var filler = NGUITools.AddChild(predictionGrid.gameObject, contentFiller);
                    filler.SetActive(true);
                    break;
                }
                contentCardsCounter++;

                GameObject view;
                // Runes get a rune view when the rune prefab is assigned. Every other instance,
                // and runes without that prefab, use the collection card prefab.
                if (instance.Kind == CardInstanceKind.Rune && runePredictView != null)
                {
                    view = NGUITools.AddChild(predictionGrid.gameObject, runePredictView.gameObject);
                    RuneItemView runeView = view.GetComponent<RuneItemView>();
                    runeView.Init(instance);
                    runeView.SetOnClick(
                        (v) =>
                        {
                            // Skipped while an info card is already the active context, so a tap
                            // does not open a second info card on top of it. This rune window gets
                            // no CardSwipe source, unlike the card branch.
                            if (v.CardInstance != null && !(Ui.Get<WindowController>().ActiveContext is InfocardWindowContext))
                            {
                                Ui.Get<WindowController>().ShowWindow(new InfocardWindowContext(v.CardInstance));
                            }
                        });
                }
                else
                {
                    view = NGUITools.AddChild(predictionGrid.gameObject, contentPredictView.gameObject);
                    var card = view.GetComponent<CollectionCardView>();
                    card.SetCard(instance);
                    card.Mode = CollectionCardView.ViewMode.LootPreview;
                    card.OnCardClick += (v) =>
                    {
                        if (v.CardInstance != null && !(Ui.Get<WindowController>().ActiveContext is InfocardWindowContext))
                        {
                            Ui.Get<WindowController>().ShowWindow(new InfocardWindowContext(v.CardInstance){ CardSwipe = this});
                        }
                    };
                }
                view.SetActive(true);
            }

            predictionGrid.Reposition();
            // The immediate Reposition places the new views now, and the coroutine repeats it
            // after the frame.
            StartCoroutine(DelayedReposition());
        }

        private IEnumerator DelayedReposition()
        {
            //Need at least 1 frame to update grid correctly before and after transform:
            yield return new WaitForEndOfFrame();

            predictionGrid.Reposition();
        }

        public SwipeData<ICardInstance> GetPrevCard(ICardInstance card)
        {
            // With fewer than two cards there is nothing to swipe to, so null is returned.
            if (_cardsForSwipe == null || _cardsForSwipe.Length < 2)
            {
                return null;
            }

            // IndexOf gives -1 for an unknown card, which wraps to the last card here. With 4
            // cards, index 0 steps back to 3.
            var prevIndex = System.Array.IndexOf(_cardsForSwipe, card);
            if (--prevIndex < 0)
            {
                prevIndex = _cardsForSwipe.Length - 1;
            }
            return new SwipeData<ICardInstance> { Card = _cardsForSwipe[prevIndex] };
        }

        public SwipeData<ICardInstance> GetNextCard(ICardInstance card)
        {
            if (_cardsForSwipe == null || _cardsForSwipe.Length < 2)
            {
                return null;
            }

            // Same wrap in the other direction: index 3 of 4 becomes 0, and an unknown card (-1)
            // becomes 0.
            var nextIndex = System.Array.IndexOf(_cardsForSwipe, card);
            if (++nextIndex >= _cardsForSwipe.Length)
            {
                nextIndex = 0;
            }
            return new SwipeData<ICardInstance> { Card = _cardsForSwipe[nextIndex] };
        }
    }
}
