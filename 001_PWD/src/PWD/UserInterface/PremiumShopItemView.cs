/*
 * Displays one shop entry, filled either from a PremiumShopItem or from a SupersonicItemSettings
 * through the matching Init overload, and forwards taps to the callback that overload stored. For
 * a PremiumShopItem, Init picks the sale or plain layout and a bonus icon index, then fills title,
 * price and ribbons in that order; LoadTexture, reached from FillDescription, relies on the bonus
 * index and the one-time flag already being set. FillDiscountAndLimits can request a time-limit
 * countdown, which Update then refreshes about once a second. Update also touches the texture
 * cache on every frame, and OnEnable reloads the last texture.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    /// <summary>
    /// MonoBehaviour holding serialized references to labels, ribbons and icons; every layout
    /// change is made by toggling or filling these objects.
    /// </summary>
    public class PremiumShopItemView : MonoBehaviour
    {
        [SerializeField]
        protected UILabel _title;

        [SerializeField]
        private UILabel _amount;

        [SerializeField]
        private UILabel _price;

        [SerializeField]
        private UIAtlasedSprite _productCurrency;

        [SerializeField]
        protected BundledUITexture _icon;

        [SerializeField]
        private GameObject _saleRibbon;

        [SerializeField]
        private UILabel _saleText;

        [SerializeField]
        private GameObject _timeRibbon;

        [SerializeField]
        private UILabel _timeText;

        [SerializeField]
        protected GameObject _countRibbon;

        [SerializeField]
        protected UILabel _countText;

        [SerializeField]
        private GameObject _priceLabels;

        [SerializeField]
        private GameObject _freeLabel;

        [SerializeField]
        private GameObject _notSaleRoot;

        [SerializeField]
        private GameObject _salesRoot;

        [SerializeField]
        private UIAtlasedSprite _glowIcon;

        [SerializeField]
        private BundledUITexture _salesIcon;

        [SerializeField]
        private GameObject[] _bonusIcons;

        [SerializeField]
        private GameObject _bonusLabel;

        [SerializeField]
        private GameObject _priceBackNoIcon;

        [SerializeField]
        private GameObject _priceBackWithIcon;

        [SerializeField]
        private UITable _priceTable;

        [SerializeField]
        private UILabel _buyLabel;

        [SerializeField]
        private GameObject _priceBack;

        [SerializeField]
        private GameObject _videoIcon;

        private UIDragScrollView _dragView;
        /// <summary>
        /// Name of the texture last passed to LoadTexture; OnEnable reloads it and Update touches
        /// it in the cache.
        /// </summary>
        private string _activeTexture = string.Empty;
        private Action<PremiumShopItem, bool> _onClick;
        private Action<SupersonicItemSettings> _onSupersonicClick;
        /// <summary>
        /// Set by FillDiscountAndLimits when a time-limit ribbon is shown; it enables the
        /// once-a-second refresh in Update.
        /// </summary>
        private bool _needUpdateTime;
        private float _elapsedTime;
        /// <summary>
        /// True for items that are not for sale and whose limits mark them as a one-time offer; it
        /// selects the sale layout, the split title and bonus index 7.
        /// </summary>
        private bool _oneTimeOffer;
        /// <summary>
        /// When true, both button handlers return without invoking any callback.
        /// </summary>
        protected bool _isLocked;
        /// <summary>
        /// Index into _bonusIcons of the single icon that LoadTexture activates: 0 keys, 1 prime, 2
        /// rune, 3 and 4 fuse enchant for tower or other cards, 5 and 6 use enchant likewise, and 7
        /// a one-time or first-purchase bonus. The value -1 matches no icon, so all are hidden.
        /// </summary>
        private int _bonusType;

        public PremiumShopItem Item { get; private set; }
        public SupersonicItemSettings SuperSonicItem { get; private set; }

        /// <summary>
        /// Recomputed from the player profile on every access, so the layout, title and bonus
        /// choices each read the profile at the moment they are evaluated.
        /// </summary>
        private bool IsFirstPremiumPurchase => Core.PlayerProfile.IsFirstPremiumPurchase(Item);

        public void Init(PremiumShopItem item, Action<PremiumShopItem, bool> onClick)
        {
            // Ribbons start hidden; FillDiscountAndLimits turns on only those that the item's
            // discount and limits ask for.
            _saleRibbon.SetActive(false);
            _countText.gameObject.SetActive(false);
            _timeRibbon.SetActive(false);

            if (_videoIcon != null)
            {
                _videoIcon.SetActive(false);
            }

            _onClick = onClick;
            Item = item;
            // Only items not for sale can be one-time offers, and a null Limits means the item is
            // not one.
            _oneTimeOffer = !item.ForSale && item.Limits != null && item.Limits.OneTimeOffer;

            // With a sale setting, the sale root shows for items that are for sale or are one-time
            // offers. Without a sale setting, a one-time offer still gets the sale root, and
            // otherwise a first premium purchase decides. Only this last branch tolerates missing
            // roots.
            if (item.SaleSetting != null)
            {
                _notSaleRoot.SetActive(!item.ForSale && !_oneTimeOffer);
                _salesRoot.SetActive(item.ForSale || _oneTimeOffer);
            }
            else if (_oneTimeOffer)
            {
                _notSaleRoot.SetActive(false);
                _salesRoot.SetActive(true);
            }
            else
            {
                if (_notSaleRoot != null)
                {
                    _notSaleRoot.SetActive(!IsFirstPremiumPurchase);
                }
                if (_salesRoot != null)
                {
                    _salesRoot.SetActive(IsFirstPremiumPurchase);
                }
            }

            _bonusType = -1;
            if (item.ForSale && item.SaleSetting != null)
            {
                // The bonus index is derived by generating one card from the loot id in the second
                // field of the first loot entry, using CurrencyAction.Temporary.
                string lootId = item.SaleSetting.Loot[0][1];
                var lootList = Core.PlayerProfile.LootSystem.GenerateCards(lootId, 1, CurrencyAction.Temporary);
                if (lootList == null)
                {
                    _bonusType = -1;
                }
                else if (lootList[0].CardInstance.Kind == CardInstanceKind.Rune)
                {
                    _bonusType = 2;
                }
                else if (lootList[0].CardInstance.Kind == CardInstanceKind.Resource)
                {
                    // Resource rewards other than keys and prime leave the index at -1.
                    if (lootList[0].CardInstance.Resource.Type.Type == ResourceTypes.Keys)
                        _bonusType = 0;
                    else if (lootList[0].CardInstance.Resource.Type.Type == ResourceTypes.Prime)
                        _bonusType = 1;
                }
                else if (lootList[0].CardInstance.CardType.Role == CardRole.FuseEnchant)
                {
                    _bonusType = lootList[0].CardInstance.CardType is TowerCardType ? 3 : 4;
                }
                else if (lootList[0].CardInstance.CardType.Role == CardRole.UseEnchant)
                {
                    _bonusType = lootList[0].CardInstance.CardType is TowerCardType ? 5 : 6;
                }
            }
            else if (_oneTimeOffer || IsFirstPremiumPurchase)
            {
                _bonusType = 7;
            }

            // The order matters: FillDescription calls LoadTexture, which reads _bonusType and
            // _oneTimeOffer set above.
            FillDescription();
            FillPrice();
            FillDiscountAndLimits();
        }

        public void Init(SupersonicItemSettings item, Action<SupersonicItemSettings> onClick)
        {
            _saleRibbon.SetActive(false);
            _countText.gameObject.SetActive(false);
            _timeRibbon.SetActive(false);

            if (_videoIcon != null)
            {
                // The video icon, when present, is shown only for rewarded-video entries.
                _videoIcon.SetActive(item.Type == SupersonicItemSettings.RewardType.Video);
            }

            _onSupersonicClick = onClick;
            SuperSonicItem = item;

            _title.text = TextManager.ParseAndFormat(item.TitleKey);
            LoadTexture(item.IconName);

            // Only video rewards show a currency icon and a numeric price; other types show a buy
            // label instead.
            _productCurrency.gameObject.SetActive(item.Type == SupersonicItemSettings.RewardType.Video);
            if (item.Type == SupersonicItemSettings.RewardType.Video)
            {
                var lootList = Core.PlayerProfile.LootSystem.GenerateCards(item.LootId, 1, CurrencyAction.Temporary);
                // A video reward must yield a resource card, whose amount and icon become the
                // price. Otherwise an error is logged, and the rest of the setup is skipped,
                // including the label visibility at the end.
                if (lootList.Count == 0 || lootList[0].CardInstance.Kind != CardInstanceKind.Resource)
                {
                    Log.Error(LogChannels.UI, "Loot for video reward is empty or not resource");
                    return;
                }
                var card = lootList[0].CardInstance;

                _price.text = card.Resource.Amount.ToString();
                string iconName;
                Vector2 size;
                UiUtils.GetResourceIconInfo(card.Resource.Type.Type, out size, out iconName);
                // The sprite is resized and redrawn only when the icon name changes.
                if (_productCurrency.GetSpriteName() != iconName)
                {
                    _productCurrency.SetSpriteName(iconName);
                    _productCurrency.width = (int)size.x;
                    _productCurrency.height = (int)size.y;
                    _productCurrency.ForceRedraw();
                }

                _priceBackNoIcon.SetActive(false);
                _priceBackWithIcon.SetActive(true);
                // A padding of 4 goes with the icon background and 8 with the plain one, matching
                // FillPrice.
                _priceTable.padding = new Vector2(4, 0);
            }
            else
            {
                _priceBack.SetActive(false);
                if (_buyLabel != null)
                {
                    // Only offerwall entries get a localization key here; other non-video types
                    // receive an empty key.
                    string key = string.Empty;
                    switch (item.Type)
                    {
                        case SupersonicItemSettings.RewardType.Offerwall:
                            key = "btn_offerwall";
                            break;
                    }
                    _buyLabel.GetComponent<UILocalize>().key = key;
                }
            }

            if (_buyLabel != null)
            {
                _buyLabel.gameObject.SetActive(item.Type != SupersonicItemSettings.RewardType.Video);
            }
            _price.gameObject.SetActive(item.Type == SupersonicItemSettings.RewardType.Video);
        }

        protected virtual void FillDescription()
        {
            // Items for sale take their title and icon from the sale setting; the rest take them
            // from the item, with the title formatted from the generated loot amount.
            if (Item.ForSale)
            {
                var shopItem = Item.SaleSetting;

                _title.text = TextManager.ParseAndFormat(shopItem.TitleKey);
                LoadTexture(shopItem.IconName);
            }
            else
            {
                var lootList = Core.PlayerProfile.LootSystem.GenerateCards(Item.LootId, 1, CurrencyAction.Temporary);
                int lootAmount = 0;
                // Only resource loot supplies an amount. Other loot leaves it at 0, which drops
                // the amount arguments from the plain and one-time titles.
                if (lootList[0].CardInstance.Kind == CardInstanceKind.Resource)
                {
                    lootAmount = (int)lootList[0].CardInstance.Resource.Amount;
                }
                if (_oneTimeOffer)
                {
                    // A one-time offer splits the amount into two parts for the title, and the
                    // second part takes any odd remainder: 7 gives 3 and 4.
                    int lootPart1 = lootAmount / 2;
                    int lootPart2 = lootAmount - lootPart1;
                    _title.text = lootAmount > 0 ? TextManager.ParseAndFormat(Item.TitleKey, lootPart1, lootPart2) : TextManager.ParseAndFormat(Item.TitleKey);
                }
                else if (IsFirstPremiumPurchase)
                {
                    // A first premium purchase shows the raw amount followed by the title
                    // formatted with that same amount; an amount of 100 yields "100 + " and then
                    // the formatted title.
                    _title.text = string.Format("{0} + {1}", lootAmount, TextManager.ParseAndFormat(Item.TitleKey, lootAmount));
                }
                else
                {
                    _title.text = lootAmount > 0 ? TextManager.ParseAndFormat(Item.TitleKey, lootAmount) : TextManager.ParseAndFormat(Item.TitleKey);
                }
                LoadTexture(Item.IconName);
            }
        }

        private void FillPrice()
        {
            var spriteName = string.Empty;
            // Items priced in game currency show the currency icon and the discounted price;
            // real-money items show the store's localized price.
            if (!Item.ForReal)
            {
                _productCurrency.gameObject.SetActive(true);

                var size = Vector2.zero;
                UiUtils.GetResourceIconInfo(Item.Currency, out size, out spriteName);

                if (_productCurrency.GetSpriteName() != spriteName)
                {
                    _productCurrency.SetSpriteName(spriteName);
                    _productCurrency.width = (int)size.x;
                    _productCurrency.height = (int)size.y;
                    _productCurrency.ForceRedraw();
                }

                _price.text = Item.GetPriceWithDiscount().ToString();

                _priceBackNoIcon.SetActive(false);
                _priceBackWithIcon.SetActive(true);
                _priceTable.padding = new Vector2(4, 0);
            }
            else
            {
                _productCurrency.gameObject.SetActive(false);

                // If the store has no product for this id, a warning is logged and the price label
                // and backgrounds are left as they were.
                Product product = Core.PremiumShop.GetPurchasableItem(Item.ProductId);
                if (product == null)
                {
                    Log.Warning(LogChannels.UI, "PurchasableItem not found {0}", Item.ProductId);
                    return;
                }

                if (Item.OfferSetting != null && Item.OfferSetting.ForFbShare)
                {
                    // For offers flagged ForFbShare, the price is wrapped in [s] and [/s] markup.
                    _price.text = "[s]" + UiUtils.FixRubleSign(product.metadata.localizedPriceString, product.metadata.isoCurrencyCode) + "[/s]";
                }
                else
                {
                    _price.text = UiUtils.FixRubleSign(product.metadata.localizedPriceString, product.metadata.isoCurrencyCode);
                }

                _priceBackNoIcon.SetActive(true);
                _priceBackWithIcon.SetActive(false);
                _priceTable.padding = new Vector2(8, 0);
            }
        }

        private void OnEnable()
        {
            // Re-enabling asks the cache for the last texture again whenever the view becomes
            // active.
            if (!string.IsNullOrEmpty(_activeTexture))
                LoadTexture(_activeTexture);
        }

        protected virtual void FillDiscountAndLimits()
        {
            // A discounted price of zero or less shows the free label in place of the price
            // labels.
            if (Item.GetPriceWithDiscount() <= 0)
            {
                _freeLabel.SetActive(true);
                _priceLabels.SetActive(false);
            }
            else
            {
                _freeLabel.SetActive(false);
                _priceLabels.SetActive(true);
            }

            if (Item.Discount != null && Item.Discount.Enabled)
            {
                if (Item.Discount.EnabledRibbon)
                {
                    _saleRibbon.SetActive(true);
                    string percent = Item.Discount.RibbonText;
                    // The ribbon text gets a leading minus unless it already starts with one after
                    // any leading whitespace: "20%" becomes "-20%", while "-20%" stays as it is.
                    if (!string.IsNullOrEmpty(Item.Discount.RibbonText)
                        && Item.Discount.RibbonText.TrimStart()[0] != '-')
                        percent = "-" + percent;
                    _saleText.text = percent;
                }
                else _saleRibbon.SetActive(false);
            }

            if (Item.Limits != null)
            {
                // The count ribbon shows the purchases left, CountLimit minus TotalPurchased for
                // this product: a limit of 5 with 2 bought shows 3. Without matching purchase
                // data, it keeps the hidden state set in Init.
                if (Item.Limits.CountLimitEnabled && Item.Limits.CountLimitRibbon && Core.PremiumShop.PurchaseData != null)
                {
                    var productData = Core.PremiumShop.PurchaseData.FirstOrDefault(d => d.ProductId == Item.ProductId);

                    if (productData != null)
                    {
                        _countText.gameObject.SetActive(true);
                        _countText.text = (Item.Limits.CountLimit - productData.TotalPurchased).ToString();
                    }
                }
                else _countText.gameObject.SetActive(false);

                if (Item.Limits.TimeLimitEnabled && Item.Limits.TimeLimitRibbon)
                {
                    _timeRibbon.SetActive(true);
                    // This sets the initial countdown text; Update then refreshes it through
                    // UpdateTimers.
                    _timeText.text = TextManager.LocalizeDateTime(Item.Limits.EndTime - Core.PlayerProfile.CurrentTime);
                    _needUpdateTime = true;
                }
                else _timeRibbon.SetActive(false);
            }
        }

        protected void LoadTexture(string texName)
        {
            _activeTexture = texName;
            Core.TextureCache.Load(_activeTexture);

            // Sale-style items use the glow sprite named after the texture plus _glow, along with
            // the sales texture and the bonus icons. These are items for sale with a sale setting,
            // one-time offers and first premium purchases. All other items, and the case where
            // Item is null, only set the plain icon.
            if ((Item != null && (Item.ForSale && Item.SaleSetting != null || _oneTimeOffer || IsFirstPremiumPurchase)))
            {
                _glowIcon.SetSpriteName(_activeTexture + "_glow");
                _glowIcon.ForceRedraw();

                _salesIcon.SetTexture(_activeTexture);
                for (int i = 0; i < _bonusIcons.Length; ++i)
                {
                    _bonusIcons[i].SetActive(i == _bonusType);
                }
                // The bonus label is hidden for index 7 and shown for every other index, including
                // -1.
                _bonusLabel.SetActive(_bonusType != 7);
            }
            else
            {
                _icon.SetTexture(_activeTexture);
            }
        }

        public void OnButtonClick()
        {
            if (_isLocked)
                return;

            // A regular tap passes false as the second argument, while the instabuy button passes
            // true.
            if (_onClick != null)
            {
                _onClick(Item, false);
            }

            // Every callback that has been set is invoked; each Init overload sets only its own.
            if (_onSupersonicClick != null)
            {
                _onSupersonicClick(SuperSonicItem);
            }
        }

        public void OnInstabuyButtonClick()
        {
            if (_isLocked)
                return;

            // Offers first tell the offer confirmation window which product came from instabuy,
            // before the callback runs.
            if (Item != null && Item.IsOffer)
            {
                var owc = Ui.Get<WindowController>().OfferShoppingConfirm;
                owc.SetOfferStateFromInstabuy(Item.ProductId);
            }

            if (_onClick != null)
            {
                _onClick(Item, true);
            }
        }

        public void Update()
        {
            if (_needUpdateTime)
            {
                _elapsedTime += Time.unscaledDeltaTime;

                if (_elapsedTime > 1)
                {
                    _elapsedTime = 0;
                    UpdateTimers();
                }
            }
            // This runs every frame, whether or not a countdown is active.
            Core.TextureCache.Touch(_activeTexture);
        }

        protected void UpdateTimers()
        {
            string str;
            TimeSpan timeSpan = Item.Limits.EndTime - Core.PlayerProfile.CurrentTime;
            // Past the end time, the countdown is clamped to zero.
            if (timeSpan < TimeSpan.Zero)
                str = TextManager.LocalizeDateTime(TimeSpan.Zero);
            else str = TextManager.LocalizeDateTime(Item.Limits.EndTime - Core.PlayerProfile.CurrentTime);
            // Offer views put the countdown into the title, after the offer's title text; other
            // views write it to the time ribbon.
            if (this is OfferShopItemView)
            {
                var os = Item.OfferSetting;
                _title.text = string.Format("{0}- {1}", TextManager.GetExternalText(os.TitleKey), str);
            }
            else
            {
                _timeText.text = str;
            }
        }

        public void SetScrollView(UIScrollView scrollView)
        {
            // The drag component is looked up once and cached for later calls.
            if (_dragView == null)
            {
                _dragView = GetComponent<UIDragScrollView>();
            }

            _dragView.scrollView = scrollView;
        }
    }
}
