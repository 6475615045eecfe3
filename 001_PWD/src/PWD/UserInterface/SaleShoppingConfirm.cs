/*
 * Shows a purchase confirmation window for a premium shop item. The public Show(context) unpacks
 * the context into the private Show, which resets state from any previous use and fills the title,
 * description, caption, price, icon and a preview grid of loot cards. OnConfirm and OnCancel close
 * the window and then run whichever callback Show stored. Clicking a preview card opens an
 * infocard window with this window as its swipe source, so the infocard can step through the same
 * non-rune loot with GetPrevCard and GetNextCard.
 */
using BELVANEX.UserInterface;
namespace PWD.UserInterface
{
    using UnityEngine;
    using UnityEngine.Purchasing;
    using System;
    using System.Linq;
    using PWD.Utils;

    public class SaleShoppingConfirm : Window<SaleShoppingConfirmContext>, IInfoCardCardSwipe, IInfoCardSwipe<ICardInstance>
    {
        [SerializeField]
        private BundledUITexture _icon;
        [SerializeField]
        private UILabel _titleText;
        [SerializeField]
        private UILabel _descriptionText;
        [SerializeField]
        private UILabel _captionText;
        [SerializeField]
        private UILabel _priceText;
        [SerializeField]
        private UIGrid _cardsGrid;
        [SerializeField]
        private SmallCardView _cardPrefab;
        /// <summary>
        /// Set by Show and called by OnConfirm or OnCancel after Ui.CloseWindow; either may be
        /// null, in which case the button only closes the window.
        /// </summary>
        private Action _confirm;
        private Action _cancel;
        private string _iconTextureName = string.Empty;
        /// <summary>
        /// The non-rune loot in the same order as the grid's card views; null until FillLoot finds
        /// loot.
        /// </summary>
        private ICardInstance[] _cardsForSwipe;

        private void Show(PremiumShopItem item, ShopItemSetting setting, Action confirm, Action cancel = null)
        {
            _confirm = confirm;
            _cancel = cancel;
            // The window is reused, so swipe data and card views from a previous item are dropped
            // before the new item is filled in.
            _cardsForSwipe = null;
            _cardsGrid.transform.RemoveAllChildren();

            Enable();

            _titleText.text = TextManager.ParseAndFormat(setting.TitleKey);
            _descriptionText.text = TextManager.ParseAndFormat(setting.Description);
            _captionText.text = TextManager.ParseAndFormat(setting.Caption);

            // The price label is written only when the item is for real money and Core.PremiumShop
            // returns the product; the other branches only log a warning.
            if (item.ForReal)
            {
                var realItem = Core.PremiumShop.GetPurchasableItem(item.ProductId);
                if (realItem == null)
                {
                    Log.Warning(LogChannels.simulation, "PurchasableItem not found {0}", item.ProductId);
                }
                else
                {
                    // The store's localized price string is passed with its ISO currency code
                    // through UiUtils.FixRubleSign before display.
                    _priceText.text = UiUtils.FixRubleSign(realItem.metadata.localizedPriceString, realItem.metadata.isoCurrencyCode);
                }
            }
            else
            {
                Log.Warning(LogChannels.simulation, "Item not for sale: {0}", item.ProductId);
            }

            _iconTextureName = setting.IconName;
            _icon.SetTexture(_iconTextureName);
            // Asks Core.TextureCache to load the icon; Update then keeps touching the same name
            // every frame while the window is active.
            Core.TextureCache.Load(_iconTextureName);

            FillLoot(setting);
        }

        private void FillLoot(ShopItemSetting settings)
        {
            if (settings.Loot != null && settings.Loot.Length > 0)
            {
                var instances = Core.PlayerProfile.GenerateRandomLoot(settings, CurrencyAction.Purchase, true);
                if (instances == null || instances.Length == 0)
                {
                    return;
                }

                // Runes are filtered out here and skipped in the loop below, so each index in
                // _cardsForSwipe matches the position of its view in the grid.
                _cardsForSwipe = instances
                    .Where(instance => instance.Kind != CardInstanceKind.Rune)
                    .ToArray();

                foreach (var instance in instances)
                {
                    if (instance.Kind == CardInstanceKind.Rune) 
                    {
                        continue;
                    }

                    var newObject = NGUITools.AddChild(_cardsGrid.gameObject, _cardPrefab.gameObject);
                    var cardView = newObject.GetComponent<SmallCardView>();
                    cardView.SetCardType(instance, SmallCardView.Mode.None);
                    cardView.OnClick += view =>
                    {
                        // Opens an infocard only when the active window is not already an
                        // infocard; CardSwipe = this lets that infocard call back into GetPrevCard
                        // and GetNextCard.
                        if (view.CardInstance != null && !(Ui.Get<WindowController>().ActiveContext is InfocardWindowContext))
                        {
                            Ui.Get<WindowController>().ShowWindow(
                                new InfocardWindowContext(view.CardInstance, null, 
                                    NewInfocard.Buttons.None, null, NewInfocard.OpenedFromPlace.Unknown) 
                                { CardSwipe = this });    
                        }
                    };
                    newObject.SetActive(true);
                }

                _cardsGrid.Reposition();
            }
        }

        public override void Show(SaleShoppingConfirmContext context)
        {
            Show(context.Item, context.Setting, context.Confirm, context.Cancel);
        }

        public override void Hide(bool overlap)
        {
            Ui.Get<MapUiController>().PushTopInfo(true, 60);
            Ui.Get<ModalController>().DisableModalMode();
            Disable();
        }

        public void OnConfirm()
        {
            Ui.CloseWindow();
            if (_confirm != null)
            {
                _confirm();
            }
        }

        public void OnCancel()
        {
            Ui.CloseWindow();
            if (_cancel != null)
            {
                _cancel();
            }
        }

        protected void Update()
        {
            if (string.IsNullOrEmpty(_iconTextureName))
            {
                return;
            }

            // Skipped while the icon name is null or empty; otherwise the cache is touched once
            // per frame with the current icon name.
            Core.TextureCache.Touch(_iconTextureName);
        }

        public SwipeData<ICardInstance> GetPrevCard(ICardInstance card)
        {
            if (_cardsForSwipe == null || _cardsForSwipe.Length < 2)
            {
                return null;
            }

            // The step wraps around. With three cards and the first one passed, the index goes 0
            // to -1 and becomes 2. A card not in the array gives IndexOf -1, then -2, which also
            // maps to the last card.
            int cardIndex = Array.IndexOf(_cardsForSwipe, card);
            if (--cardIndex < 0)
            {
                cardIndex = _cardsForSwipe.Length - 1;
            }

            return new SwipeData<ICardInstance>
            {
                Card = _cardsForSwipe[cardIndex]
            };
        }

        public SwipeData<ICardInstance> GetNextCard(ICardInstance card)
        {
            if (_cardsForSwipe == null || _cardsForSwipe.Length < 2)
            {
                return null;
            }

            // The step wraps forward. With three cards and the last one passed, the index goes 2
            // to 3 and becomes 0. A card not in the array gives IndexOf -1, then 0, so the first
            // card.
            int cardIndex = Array.IndexOf(_cardsForSwipe, card);
            if (++cardIndex >= _cardsForSwipe.Length)
            {
                cardIndex = 0;
            }

            return new SwipeData<ICardInstance>
            {
                Card = _cardsForSwipe[cardIndex]
            };
        }
    }
}
