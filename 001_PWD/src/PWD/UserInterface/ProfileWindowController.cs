/*
 * Drives the profile window: on Show it fills the profile frame, avatar, subscription top-up
 * buttons and boost status from the current player profile. Hide clears that state. Handlers for
 * exit, name change and top-up clicks are attached once, on the first Show. A top-up click looks
 * up the matching shop item by the button's DataIndex in _topUps, which FillControls fills in the
 * same order as the buttons. After a purchase, the boost status text is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using BELVANEX.UserInterface;


namespace PWD.UserInterface
{
    public class ProfileWindowContext : WindowContext
    {
        public ProfileWindowContext()
        {
            this.AnimOptions = new WindowAnomationOptions
            {
                ShowTint = true,
                TintLayer = 6,
                DisableAllCameras = true
            };
        }
    }

    public class ProfileWindowController : Window<ProfileWindowContext>
    {
        /// <summary>
        /// Subscription shop items, in the order the top-up buttons show them, so a button's
        /// DataIndex indexes this list.
        /// </summary>
        private readonly List<PremiumShopItem> _topUps = new List<PremiumShopItem>();

        [SerializeField] protected ProfileWindowView view;

        private PlayerProfile _player;
        private IBoostManager _manager;
        private ProfileWindowContext _context;
        /// <summary>
        /// Ensures the view events are subscribed only once across repeated Show calls.
        /// </summary>
        private bool _isReady;

        private void Update()
        {
            if (_isReady == false) return;
        }

        public override void Show(ProfileWindowContext context)
        {
            // Init runs only on the first Show, so handlers are not added twice when the window
            // reopens.
            if (this._isReady == false) this.Init();

            this._player = Core.PlayerProfile;
            this._manager = this._player.BoostManager;
            this._context = context;

            this.Enable();
            this.FillProfile();
            this.FillAvatar();
            this.FillControls();
            this.FillStatus();
        }

        public override void Hide(bool overlap)
        {
            this.Disable();
            this.view.HideChangeName();
            // The cached items and profile references are dropped, and Show fetches them again.
            this._topUps.Clear();
            this._context = null;
            this._manager = null;
            this._player = null;
        }

        private void Init()
        {
            this.view.OnExitEvent += OnExitHandler;
            this.view.profileFrameView.OnChangeNameEvent += OnChangeNameHandler;
            this.view.boostFrameView.OnTopUpEvent += OnTopUpHandler;
            this._isReady = true;
        }

        private void FillProfile()
        {
            var frame = this.view.profileFrameView;
            frame.SetCountryFlag(Core.Client.LocationCode);
            frame.SetPlayerName(this._player.PlayerName);
            var levelText = TextManager.ParseAndFormat("player_level", this._player.Level);
            frame.SetPlayerLevel(levelText);
            // The bar fill comes from CalculateExpPart. The shown maximum is the experience for
            // the next level, so a level 5 player sees Exp against GetExpByLevel(6).
            var expPart = this._player.Resources.CalculateExpPart();
            var expMax = ConstantData.GetExpByLevel(this._player.Level + 1);
            var expText = TextManager.ParseAndFormat("player_exp", this._player.Resources.Exp, expMax);
            frame.SetPlayerExp(expText, expPart);
            var pvpRating = ConstantData.RoundPvpRating(Core.PlayerProfile.PVPRating);
            var ratingText = TextManager.ParseAndFormat("player_rating", pvpRating);
            frame.SetPlayerRating(ratingText);
            var idText = TextManager.ParseAndFormat("player_id", Core.Client.PlayerId);
            frame.SetPlayerId(idText);
        }

        private void FillAvatar()
        {
            var socialAuthentificated = Core.FacebookPlatform.localUser.authenticated;
            if (socialAuthentificated)
            {
                // A logged-in Facebook user's avatar URL is passed as the texture name, so it
                // loads through the generic avatar widget.
                var url = Core.GetMainAvatarUrl(Core.FacebookPlatform.localUser.id);
                view.profileFrameView.SetAvatar(url, null);
            }
            else
            {
                // Two nulls show the generic widget and release any avatar bundle loaded earlier.
                this.view.profileFrameView.SetAvatar(null, null);
            }
        }

        private void FillStatus()
        {
            TimeSpan period;
            // When the boost is active, the remaining period fills the text. Otherwise the
            // inactive text is used.
            var statusText = this._manager.IsBoostActive(out period)
                ? period.LocalizeStatusRemaining()
                : BoostManagerExt.LocalizeStatusInactive();
            this.view.boostFrameView.SetStatus(statusText);
        }

        private void FillControls()
        {
            var view = this.view.boostFrameView;
            // Until the shop is unlocked, no buttons are shown, which turns on the locked message,
            // and _topUps keeps whatever it last held.
            if (!this._player.IsUnlocked(GameBonus.UnlockShop))
            {
                view.SetVisibleButtonsCount(0);
                return;
            }
            var allItems = Core.PremiumShop.PremiumItems();
            var subscriptionItems = allItems.Where(i => i.IsSubscription);
            this._topUps.Clear();
            this._topUps.AddRange(subscriptionItems);
            view.SetVisibleButtonsCount(this._topUps.Count);

            // Fills only as many buttons as exist. With 3 subscription items and 2 buttons,
            // buttons 0 and 1 are filled.
            var maxLen = Math.Min(this._topUps.Count, view.GetTotalButtonsCount());
            for (var i = 0; i < maxLen; i++)
            {
                var item = this._topUps[i];
                var loot = this._player.GenerateLoot(item, CurrencyAction.Temporary);
                // Stops at the first item whose loot has no resource, so that button and all later
                // visible buttons keep their previous text.
                if (loot.Length == 0 || loot[0].Resource == null)
                {
                    Log.Error(LogChannels.Ui, "Wrong loot in Subscription category shop item: {0}", item.ProductId);
                    break;
                }

                // The amount of the first loot resource is cast to int and shown as the button's
                // value.
                var valueText = ((int)loot[0].Resource.Amount).LocalizeTopUpValue();
                var product = Core.PremiumShop.GetPurchasableItem(item.ProductId);
                // The store's localized price string is shown, passed through FixRubleSign
                // together with the currency code.
                var priceText = product.metadata.localizedPriceString.FixRubleSign(product.metadata.isoCurrencyCode);
                view.SetButton(i, valueText, priceText);
            }
        }
        private static void OnExitHandler(CommonView sender)
        {
            Ui.CloseWindow();
        }

        private void OnChangeNameHandler(CommonView sender)
        {
            var title = TextManager.GetText("change_name_title");
            this.view.ShowChangeName(title, Core.PlayerProfile.PlayerName, OnChangeNameConfirmHandler);
        }

        private void OnChangeNameConfirmHandler(string value)
        {
            // An empty entry is ignored and the dialog stays open.
            if (string.IsNullOrEmpty(value)) return;

            // A name with filtered words raises an alert, and the dialog stays open for another
            // try.
            if (Censor.HasBadWords(value))
            {
                Ui.Get<ModalController>().Alert("warning_title", "invalid_characters_in_name");
                return;
            }

            Core.PlayerProfile.SetName(value);
            this.view.HideChangeName();
            // Refreshes the profile frame so the new name shows right away.
            this.FillProfile();
        }

        private void OnTopUpHandler(CommonView sender)
        {
            // Guards against a button whose index has no item, such as a visible button beyond the
            // _topUps entries.
            if (this._topUps.Count <= sender.DataIndex)
            {
                Log.Error(LogChannels.Ui, "Can't find shop item for button {0}", sender.DataIndex);
                return;
            }
            var item = this._topUps[sender.DataIndex];
            Core.PremiumShop.PurchaseItem(
                item,
                OnTopUpPurchaseDoneHandler,
                PurchaseSource.Shop
            );
        }

        /// <summary>
        /// Refreshes only the status text, whatever transaction state is reported.
        /// </summary>
        private void OnTopUpPurchaseDoneHandler(ICardInstance[] cards, PremiumShopTransactionState state)
        {
            this.FillStatus();
        }
    }
}
