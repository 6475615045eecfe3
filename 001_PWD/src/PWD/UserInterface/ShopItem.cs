/*
 * A shop entry widget: SetItemInfo fills its labels, currency price, video badge and main icon
 * from a ShopItemSetting, and a buy click invokes OnItemClick with that same setting. For settings
 * bought by watching videos it shows a video badge, and if rewarded videos were available when
 * SetItemInfo ran, Update refreshes the badge's dimming and cooldown timer every frame. Update
 * skips all work, the video refresh included, until SetMainIcon has stored an icon name, and after
 * that it touches the icon texture in the texture cache every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Settings;

namespace PWD.UserInterface
{
    public class ShopItem : MonoBehaviour
    {
        [SerializeField]
        private UILabel _productHeader;
        [SerializeField]
        private UILabel _productDescription;
        [SerializeField]
        private UILabel _productPrice;
        [SerializeField]
        private UIAtlasedSprite _productCurrency;
        [SerializeField]
        private GameObject _currencyPriceContainer;
        [SerializeField]
        private UILabel _buyText;
        [SerializeField]
        private BundledUITexture _icon;
        [SerializeField]
        private GameObject _videoContainer;
        [SerializeField]
        private UIAtlasedSprite _videoIcon;
        [SerializeField]
        private UILabel _lockVideoTimer;
        [SerializeField]
        private List<GameObject> _stars;

        /// <summary>
        /// Empty until SetMainIcon runs; Update treats empty as not set up and returns early.
        /// </summary>
        private string _iconTextureName = string.Empty;
        private IEnumerable<CardType> _loot = null;

        public Action<ShopItemSetting> OnItemClick;

        public LootType LootType { get; private set; }
        public ShopItemSetting Setting { get; private set; }
        public LootBoxShopSettingsItem LootBoxPrice { get; protected set; }

        /// <summary>
        /// Set only by SetVideoIcon from the video availability at that moment, so a later change
        /// in availability shows only after SetItemInfo runs again.
        /// </summary>
        private bool _updateVideoLock = false;

        public void OnBuyClick()
        {
            OnBuyClickHandler();
        }

        /// <summary>
        /// The base version passes Setting, which is still null if SetItemInfo has not run yet.
        /// </summary>
        protected virtual void OnBuyClickHandler()
        {
            if (OnItemClick != null)
            {
                OnItemClick.Invoke(Setting);
            }
        }

        public void SetItemInfo(ShopItemSetting setting)
        {
            Setting = setting;

            SetHeaderText(TextManager.ParseAndFormat(setting.TitleKey));
            SetDescriptionText(TextManager.ParseAndFormat(setting.Description));

            bool forWatchingVideos = setting.ForWatchingVideos;
            SetVideoIcon(forWatchingVideos);

            _currencyPriceContainer.SetActive(true);

            string icon = UiUtils.GetCurrencyIconName(setting.Currency, setting.EssenceCurrency);
            SetPrice(icon, setting.Price.ToString());

            SetBuyText(TextManager.ParseAndFormat(setting.BuyText));

            LootType = setting.LootType;
            SetMainIcon(setting.IconName);
        }

        public void SetPrice(string icon, string value)
        {
            _productCurrency.SetSpriteName(icon);
            _productCurrency.ForceRedrawAndSnap();
            // Keeps the sprite's aspect ratio at a fixed height of 69, using the size read after
            // ForceRedrawAndSnap. For example, 100 wide by 50 high gives 100 * 69 / 50 = 138 wide.
            // Integer division drops any fraction, and a height of zero would throw.
            int newWidth = _productCurrency.width * 69 / _productCurrency.height;
            _productCurrency.height = 69;
            _productCurrency.width = newWidth;
            _productPrice.text = value;
        }

        protected void SetHeaderText(string value)
        {
            // The header, description and buy labels may be left unassigned; Unity's null check
            // returns early for missing or destroyed objects.
            if (!_productHeader)
            {
                return;
            }
            _productHeader.text = value;
        }

        protected void SetDescriptionText(string value)
        {
            if (!_productDescription)
            {
                return;
            }
            _productDescription.text = value;
        }

        protected void SetVideoIcon(bool isEnabled)
        {
            if (!isEnabled)
            {
                _updateVideoLock = false;
                _videoContainer.SetActive(false);
                return;
            }

            // When videos are unavailable, the badge stays at full opacity with no timer, and
            // Update never calls UpdateVideoLock.
            _updateVideoLock = Core.SupersonicManager.RewardedVideoAvailability;

            _videoContainer.SetActive(true);
            if (_updateVideoLock)
            {
                _lockVideoTimer.gameObject.SetActive(true);
                UpdateVideoLock();
            }
            else
            {
                _videoIcon.alpha = 1f;
                _lockVideoTimer.gameObject.SetActive(false);
            }
        }

        protected void SetBuyText(string value)
        {
            if (!_buyText)
            {
                return;
            }
            _buyText.text = value;
        }

        protected void SetMainIcon(string value)
        {
            _iconTextureName = value;
            _icon.SetTexture(_iconTextureName);
            // The icon texture is assigned by name first, and then the cache is asked to load it.
            Core.TextureCache.Load(_iconTextureName);
        }

        private void UpdateVideoLock()
        {
            PlayerProfile playerProfile = Core.PlayerProfile;

            // When a booster can be taken, the icon is fully opaque and the timer is hidden.
            // Otherwise the icon is at half opacity, and the timer shows the cooldown only while
            // NextVideoBooster is still later than the profile's current time.
            if (playerProfile.RewardedVideoManager.CanGetVideoBooster())
            {
                // These checks compare before writing, so the per-frame calls from Update skip
                // assignments that change nothing.
                if (_videoIcon.alpha != 1f)
                {
                    _videoIcon.alpha = 1f;
                }

                if (_lockVideoTimer.gameObject.activeSelf)
                {
                    _lockVideoTimer.gameObject.SetActive(false);
                }
            }
            else
            {
                if (_videoIcon.alpha != 0.5f)
                {
                    _videoIcon.alpha = 0.5f;
                }

                if (playerProfile.RewardedVideoManager.NextVideoBooster > playerProfile.CurrentTime)
                {
                    if (!_lockVideoTimer.gameObject.activeSelf)
                    {
                        _lockVideoTimer.gameObject.SetActive(true);
                    }
                    _lockVideoTimer.text = Core.GetStringCooldown(playerProfile.RewardedVideoManager.NextVideoBooster);
                }
                else
                {
                    if (_lockVideoTimer.gameObject.activeSelf)
                    {
                        _lockVideoTimer.gameObject.SetActive(false);
                    }
                }
            }
        }

        protected void Update()
        {
            if (string.IsNullOrEmpty(_iconTextureName))
            {
                return;
            }

            // Runs every frame for as long as an icon name is set.
            Core.TextureCache.Touch(_iconTextureName);

            if (_updateVideoLock)
            {
                UpdateVideoLock();
            }
        }
    }
}
