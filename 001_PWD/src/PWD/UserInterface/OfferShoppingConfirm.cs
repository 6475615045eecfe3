/*
 * Modal window that confirms an offer purchase. It shows the title, texts, icon, price, discount
 * ribbon, a loot preview and a remaining-buy counter, and forwards the player's confirm, cancel or
 * share choice to callbacks from its context. Show resolves the product's time-offer or
 * context-offer state, keeps input locked under a waiter screen and starts ShowCoroutine, which
 * lays the window out over several frames and unlocks input at its end. The icon texture named in
 * _iconTextureName is marked persistent while shown and touched every frame by Update. It is
 * released on a non-overlapping Hide or when a different icon replaces it. OfferState and
 * TimeOfferState are public so the shop panel can update the right offer manager after a purchase.
 */
using System.Collections;
using PWD.Utils;
using UnityEngine;
using UnityEngine.Purchasing;
using BELVANEX.UserInterface;
using BELVANEX;

namespace PWD.UserInterface
{
    public class OfferShoppingConfirm : Window<OfferShoppingConfirmContext>, IInfoCardCardSwipe, IInfoCardSwipe<ICardInstance>
    {
        [SerializeField]
        private GameObject _container = null;

        [SerializeField]
        private BundledUITexture _icon = null;

        [SerializeField]
        private BundledUITexture _runesIcon = null;

        [SerializeField]
        private BundledUITexture _nonObmenoIcon = null;

        [SerializeField]
        private UILabel  _titleText = null;

        [SerializeField]
        private UILabel  _descriptionText = null;

        [SerializeField]
        private UILabel  _captionText = null;

        [SerializeField]
        private UILabel _priceTextSilver = null;

        [SerializeField]
        private UILabel _priceTextStar = null;

        [SerializeField]
        private UILabel _priceTextReal = null;

        [SerializeField]
        private GameObject _iconOBMENO = null;

        [SerializeField]
        private GameObject _discountIcon = null;

        [SerializeField]
        private UILabel _discountText = null;

        [SerializeField]
        private UILabel _discountDesc = null;

        /// <summary>
        /// Icon positions are picked by index: 0 for a discount without a ribbon, 1 with a ribbon,
        /// 2 for share offers. The array needs three entries for every case to be reachable without
        /// an IndexOutOfRangeException.
        /// </summary>
        [SerializeField]
        private Vector3[] _iconPositions = null;

        [SerializeField]
        private Vector3 _descriptionObmenoPosition = Vector3.zero;

        [SerializeField]
        private Vector3 _descriptionNonObmenoPosition = Vector3.zero;

        [SerializeField]
        private Vector3 _descriptionNonObmenoRunesPosition = Vector3.zero;

        [SerializeField]
        private Vector3 _discountNormalPosition = Vector3.zero;

        [SerializeField]
        private Vector3 _discountPremiumPosition = Vector3.zero;

        [SerializeField]
        private UIGrid _cardsGrid = null;

        [SerializeField]
        private UIGrid _runesGrid = null;

        [SerializeField]
        private RuneItemView _runePrefab = null;

        [SerializeField]
        private SmallCardView _cardPrefab = null;

        [SerializeField]
        private GameObject _runesEffect = null;

        [SerializeField]
        private UILabel _countText = null;

        [SerializeField]
        private GameObject _confirmButton = null;

        [SerializeField]
        private GameObject _fbShareButton = null;

        [SerializeField]
        private UILabel _priceTextCross = null;

        /// <summary>
        /// Callbacks from the context, replaced on each Show. Cancel and share may be null and are
        /// checked before use.
        /// </summary>
        private System.Action _confirm = null;

        private System.Action _cancel = null;

        private System.Action _fbShare = null;

        /// <summary>
        /// Name of the texture currently marked persistent; empty or null means none is held.
        /// </summary>
        private string _iconTextureName = string.Empty;

        /// <summary>
        /// Preview instances for info-card swiping; stays null when no preview is filled.
        /// </summary>
        private ICardInstance[] _cardsForSwipe;

        /// <summary>
        /// After Show or SetOfferStateFromInstabuy, at most one of the two states is set, since a
        /// found time-offer state leaves OfferState null.
        /// </summary>
        public ContextOfferState OfferState { get; private set; }

        public TimeOfferState TimeOfferState { get; private set; }

        private void Show(PremiumShopItem item, OfferItemSetting setting, System.Action confirm, System.Action cancel = null, System.Action fbShare = null)
        {
            _cardsForSwipe = null;
            // OfferState is cleared first, so a context state from an earlier offer can't outlive
            // a lookup that finds a time offer.
            OfferState = null;

            TimeOfferState = Core.PlayerProfile.TimeOfferManager.GetOfferStateByProduct(item.ProductId);

            if (TimeOfferState == null)
            {
                OfferState = Core.PlayerProfile.ContextOfferManager.GetOfferStateByProduct(item.ProductId);

                if (OfferState != null)
                {
                    // Only context offers are reported to ShowOffer; time offers are not.
                    Core.PlayerProfile.ContextOfferManager.ShowOffer(OfferState);
                }
            }

            // The container stays hidden and input locked until ShowCoroutine has filled the
            // window; both are undone in its last steps.
            Ui.Get<WaiterScreenController>().Show(true);
            _container.SetActive(false);
            _confirm = confirm;
            _cancel = cancel;
            _fbShare = fbShare;

            Enable();
            Ui.LockInput();

            StartCoroutine(ShowCoroutine(item, setting));
        }

        private IEnumerator ShowCoroutine(PremiumShopItem item, OfferItemSetting setting)
        {
            // A different earlier icon loses persistence before the new one is taken. With
            // previous "a" and new "b", "a" is unmarked, then "b" is loaded and marked. With the
            // same name nothing is unmarked, and it is loaded and marked again.
            if (!string.IsNullOrEmpty(_iconTextureName) && _iconTextureName != setting.IconName)
            {
                Core.TextureCache.MarkAsPersistent(_iconTextureName, false);
                _iconTextureName = null;
            }

            _iconTextureName = setting.IconName;

            if (!string.IsNullOrEmpty(_iconTextureName))
            {
                Core.TextureCache.Load(_iconTextureName);
                Core.TextureCache.MarkAsPersistent(_iconTextureName, true);
            }

            yield return new WaitForSeconds(0.2f);

            Ui.Get<MapUiController>().PushTopInfo(true, 120);
            _fbShareButton.SetActive(setting.ForFbShare);
            // Share offers show only the share button, and other offers only the confirm button.
            _confirmButton.SetActive(!setting.ForFbShare);
            _titleText.text = TextManager.GetExternalText(setting.TitleKey);
            _descriptionText.text = TextManager.GetExternalText(setting.Description);
            _captionText.text = TextManager.GetExternalText(setting.Caption);
            // Runes previews align the description left and, below, place it at
            // _descriptionNonObmenoRunesPosition, overriding the ForOBMENO choice.
            _descriptionText.alignment = setting.Preview == OfferPreviewMode.Runes ? NGUIText.Alignment.Left : NGUIText.Alignment.Right;
            _iconOBMENO.SetActive(setting.ForOBMENO);
            _icon.gameObject.SetActive(setting.ForOBMENO);
            _nonObmenoIcon.gameObject.SetActive(!setting.ForOBMENO);
            _descriptionText.transform.localPosition = setting.ForOBMENO ? _descriptionObmenoPosition : _descriptionNonObmenoPosition;

            if (setting.Preview == OfferPreviewMode.Runes)
            {
                _descriptionText.transform.localPosition = _descriptionNonObmenoRunesPosition;
            }

            // Real-money prices come from the store product's localized string. The struck-through
            // copy in [s]...[-] markup goes to the cross label and the discount caption. If the
            // product is missing, a warning is logged and those labels keep their earlier text.
            if (item.ForReal)
            {
                var product = Core.PremiumShop.GetPurchasableItem(item.ProductId);

                if (product == null)
                {
                    Log.Warning(LogChannels.Core, "PurchasableItem not found {0}", item.ProductId);
                }
                else
                {
                    var priceStr = UiUtils.FixRubleSign(product.metadata.localizedPriceString, product.metadata.isoCurrencyCode);
                    _priceTextReal.text = priceStr;
                    _priceTextCross.text = _discountDesc.text = $"[s]{priceStr}[-]";
                }
            }
            else
            {
                _priceTextSilver.text = item.Price.ToString();
                _priceTextStar.text = item.Price.ToString();
            }

            // At most one price label is visible: real money, Prime on the silver label, or
            // Premium on the star label. Any other in-game currency shows none.
            _priceTextReal.gameObject.SetActive(item.ForReal);
            _priceTextSilver.gameObject.SetActive(!item.ForReal && item.Currency == ResourceTypes.Prime);
            _priceTextStar.gameObject.SetActive(!item.ForReal && item.Currency == ResourceTypes.Premium);

            // Share offers take the ribbon first, with the free text and the icon at
            // _iconPositions[2], even when a discount is enabled.
            if (setting.ForFbShare)
            {
                _discountIcon.transform.localPosition = _discountPremiumPosition;
                _discountIcon.SetActive(true);
                _discountText.text = TextManager.GetText("btn_fb_free");
                _nonObmenoIcon.transform.localPosition = _iconPositions[2];
            }
            else if (item.Discount != null && item.Discount.Enabled)
            {
                // A ribbon shows the discount value, e.g. Value 30 gives "30%", and replaces the
                // struck-through price in _discountDesc with the sale text. The premium_offer icon
                // uses the premium ribbon position.
                if (item.Discount.EnabledRibbon)
                {
                    _discountIcon.transform.localPosition = setting.IconName == "premium_offer" ? _discountPremiumPosition : _discountNormalPosition;
                    _discountIcon.SetActive(true);
                    _discountText.text = item.Discount.Value + "%";
                    _discountDesc.text = TextManager.GetText("sale");
                    _icon.transform.localPosition = _iconPositions[1];
                }
                else
                {
                    // A discount without a ribbon puts the icon at _iconPositions[0]. With no
                    // discount the icon position is left unchanged.
                    _discountIcon.SetActive(false);
                    _icon.transform.localPosition = _iconPositions[0];
                }
            }
            else
            {
                _discountIcon.SetActive(false);
            }

            // Rune visuals are reset before one of the three icon variants is chosen, so they
            // appear only for non-ForOBMENO runes previews.
            _runesEffect.SetActive(false);
            _runesIcon.gameObject.SetActive(false);

            if (setting.ForOBMENO)
            {
                _icon.SetTexture(_iconTextureName);
            }
            else
            {
                if (setting.Preview == OfferPreviewMode.Runes)
                {
                    _runesEffect.SetActive(true);
                    _runesIcon.gameObject.SetActive(true);
                    _nonObmenoIcon.gameObject.SetActive(false);
                    _runesIcon.SetTexture(_iconTextureName);
                }
                else
                {
                    _nonObmenoIcon.gameObject.SetActive(true);
                    _nonObmenoIcon.SetTexture(_iconTextureName);
                    _nonObmenoIcon.flip = setting.ForFbShare ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
                }
            }

            //Toggling offer window visibility:
            yield return null;
            _container.SetActive(true);

            //Filling content:
            _cardsGrid.transform.RemoveAllChildren();
            _runesGrid.transform.RemoveAllChildren();

            // Each following yield null moves the next step to a later frame: loot, then the
            // counter, then unlocking.
            yield return null;
            FillLoot(setting);

            yield return null;
            UpdateBuyCount();

            yield return null;
            Ui.UnLockInput();
            Ui.Get<WaiterScreenController>().Hide();
        }

        private void FillLoot(OfferItemSetting settings)
        {
            // Nothing is filled for preview mode None, so _cardsForSwipe stays null and swiping
            // returns null.
            if (settings.Preview == OfferPreviewMode.None) return;

            // A fixed LootPreview list wins over generated loot. Generated loot that comes back
            // null or empty leaves the grids empty.
            if (settings.LootPreview != null && settings.LootPreview.Length > 0)
            {
                _cardsForSwipe = settings.LootPreview;
                if (settings.Preview == OfferPreviewMode.Runes)
                {
                    FillRunes(settings.LootPreview);
                }
                else
                {
                    FillCards(settings.LootPreview);
                }
            }
            else if (settings.Loot != null && settings.Loot.Length > 0)
            {
                var lootInstances = Core.PlayerProfile.GenerateRandomLoot(settings, CurrencyAction.Purchase, true);

                if (lootInstances == null || lootInstances.Length == 0) return;
                _cardsForSwipe = lootInstances;
                if (settings.Preview == OfferPreviewMode.Runes)
                {
                    FillRunes(lootInstances);
                }
                else
                {
                    FillCards(lootInstances);
                }
            }
        }

        /// <summary>
        /// One rune view per instance. Each opens an info card with this window as swipe source,
        /// unless an info card is already the active context.
        /// </summary>
        private void FillRunes(ICardInstance[] instances)
        {
            foreach (var instance in instances)
            {
                var runeItem = NGUITools.AddChild(_runesGrid.gameObject, _runePrefab.gameObject);
                var view = runeItem.GetComponent<RuneItemView>();
                view.Init(instance);
                view.SetOnClick(
                    (v) =>
                    {
                        if (v.CardInstance != null && !(Ui.Get<WindowController>().ActiveContext is InfocardWindowContext))
                        {
                            Ui.Get<WindowController>().ShowWindow(new InfocardWindowContext(v.CardInstance) {CardSwipe = this});
                        }
                    });
                runeItem.SetActive(true);
            }

            _runesGrid.Reposition();
        }

        /// <summary>
        /// Same flow as FillRunes, with small card views in the cards grid.
        /// </summary>
        private void FillCards(ICardInstance[] instances)
        {
            foreach (var instance in instances)
            {
                var smallCard = NGUITools.AddChild(_cardsGrid.gameObject, _cardPrefab.gameObject);
                var view = smallCard.GetComponent<SmallCardView>();
                view.SetCardType(instance);
                view.OnClick += (v) =>
                {
                    if (v.CardInstance != null && !(Ui.Get<WindowController>().ActiveContext is InfocardWindowContext))
                    {
                        Ui.Get<WindowController>().ShowWindow(new InfocardWindowContext(v.CardInstance) {CardSwipe = this});
                    }
                };
                smallCard.SetActive(true);
            }

            _cardsGrid.Reposition();
        }

        /// <summary>
        /// Also called by the shop panel after a buy, so the count reflects the new BoughtCount.
        /// Time offers (OfferState null) hide the counter.
        /// </summary>
        public void UpdateBuyCount()
        {
            if (OfferState != null)
            {
                var buyCount = OfferState.Setting.BuyCount;
                // BuyCount 0 means unlimited, and BuyCount 3 with BoughtCount 1 gives "2 / 3".
                // BuyCount 1, or below 0, hides the counter.
                if (buyCount == 0) {
                    _countText.gameObject.SetActive(true);
                    _countText.text = "unlim";
                } else if (buyCount > 1) {
                    _countText.gameObject.SetActive(true);
                    _countText.text = $"{buyCount - OfferState.BoughtCount} / {buyCount}";
                } else {
                    _countText.gameObject.SetActive(false);
                }
            }
            else
            {
                _countText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Resolves the same states as Show without opening the window or calling ShowOffer, so the
        /// panel's AfterBuy reads states for this product.
        /// </summary>
        public void SetOfferStateFromInstabuy(string productId)
        {
            OfferState = null;

            TimeOfferState = Core.PlayerProfile.TimeOfferManager.GetOfferStateByProduct(productId);

            if (TimeOfferState == null)
            {
                OfferState = Core.PlayerProfile.ContextOfferManager.GetOfferStateByProduct(productId);
            }
        }

        public override void Show(OfferShoppingConfirmContext context)
        {
            Show(context.Item, context.Setting, context.Confirm, context.Cancel, context.FbShare);
            Ui.Get<MapUiController>().UpdateButtonsState();
        }

        public override void Hide(bool overlap)
        {
            // With overlap the icon stays persistent and its name is kept, so Update keeps
            // touching it. Otherwise it is released and Update stops.
            if (!overlap && !string.IsNullOrEmpty(_iconTextureName))
            {
                Core.TextureCache.MarkAsPersistent(_iconTextureName, false);
                _iconTextureName = null;
            }

            // Preview views are removed and the container hidden on every hide, overlapped or not.
            _cardsGrid.transform.RemoveAllChildren();
            _runesGrid.transform.RemoveAllChildren();
            _container.SetActive(false);
            Ui.Get<MapUiController>().PushTopInfo(true, 60);
            Ui.Get<ModalController>().DisableModalMode();
            Disable();
        }

        public void OnConfirm()
        {
            // Reusable context offers keep the window open after confirm. Time offers and other
            // context offers close it before the callback runs.
            if (OfferState == null || OfferState.Reusable == false)
                Ui.CloseWindow();
            if (_confirm != null)
                _confirm();
        }

        public void OnCancel()
        {
            Debug.Log("[Diagnostic] On Offer canceled.");
            Ui.CloseWindow();
            if (_cancel != null)
                _cancel();
        }

        public void OnFbShare()
        {
            // Closes under the same rule as OnConfirm.
            if (OfferState == null || OfferState.Reusable == false)
                Ui.CloseWindow();
            if (_fbShare != null)
                _fbShare();
        }

        protected void Update()
        {
            // Nothing is touched before any icon was set or once Hide has released the name.
            if (string.IsNullOrEmpty(_iconTextureName))
            {
                return;
            }

            Core.TextureCache.Touch(_iconTextureName);
        }

        public SwipeData<ICardInstance> GetPrevCard(ICardInstance card)
        {
            if (_cardsForSwipe == null || _cardsForSwipe.Length < 2)
            {
                return null;
            }

            // Cyclic walk over _cardsForSwipe: with 4 cards, index 0 goes back to 3, and an
            // unknown card (IndexOf -1) wraps to the last.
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

            // The forward step wraps the last card to the first, and an unknown card starts at
            // index 0.
            var nextIndex = System.Array.IndexOf(_cardsForSwipe, card);
            if (++nextIndex >= _cardsForSwipe.Length)
            {
                nextIndex = 0;
            }
            return new SwipeData<ICardInstance> { Card = _cardsForSwipe[nextIndex] };
        }
    }
}
