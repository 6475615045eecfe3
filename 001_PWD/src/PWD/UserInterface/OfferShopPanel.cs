/*
 * Shop panel that lists offer items for one window state (regular, daily or weekly), buys them and
 * updates the offer managers after a purchase. ItemsFilter puts time offers on the panel matching
 * their category and all other offers on the regular panel. PurchaseItem checks in-game currency
 * first or goes straight to PurchaseOffer. PurchaseOffer either buys at once or opens
 * OfferShoppingConfirm with buy and share callbacks. After a successful buy, AfterBuy reads the
 * offer state held by that confirm window, so the window's state must already belong to the bought
 * product.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using BELVANEX.UserInterface;
using BELVANEX;

namespace PWD.UserInterface
{
    public class OfferShopPanel : PremiumShopPanel
    {
        [SerializeField]
        private OfferWindowState offerWindowState;

        /// <summary>
        /// Maps each panel state to the time-offer category it shows. An OfferWindowState missing
        /// from this map makes the indexer in Open and ItemsFilter throw KeyNotFoundException.
        /// </summary>
        public readonly Dictionary<OfferWindowState, TimeOfferCategory> windowStateMap =
            new Dictionary<OfferWindowState, TimeOfferCategory>{
                { OfferWindowState.RegularPanel, TimeOfferCategory.None },
                { OfferWindowState.DailyPanel, TimeOfferCategory.Daily },
                { OfferWindowState.WeeklyPanel, TimeOfferCategory.Weekly },
            };

        protected override OfferWindowState GetOfferCategoryForPanel()
        {
            return offerWindowState;
        }

        public override void Open()
        {
            base.Open();
            // Both managers are told the panel was shown, the time manager with this panel's
            // category, e.g. WeeklyPanel passes Weekly.
            Core.PlayerProfile.ContextOfferManager.Shown();
            Core.PlayerProfile.TimeOfferManager.Shown(windowStateMap[offerWindowState]);
        }

        protected override bool ItemsFilter(PremiumShopItem item)
        {
            if (!item.IsOffer) return false;

            var timeOffer = Core.PlayerProfile.TimeOfferManager.GetOfferStateByProduct(item.ProductId);

            // A time offer is listed only where the categories match, so a Weekly offer appears
            // only on WeeklyPanel. A time offer of category None would match RegularPanel and skip
            // the checks below.
            if (timeOffer != null)
                return windowStateMap[offerWindowState] == timeOffer.Category;

            // Offers without a time state belong to the regular panel only.
            if (offerWindowState != OfferWindowState.RegularPanel)
                return false;

            if (item.OfferSetting == null) return false;
            // Offers flagged ForOBMENO are hidden unless Client.IsOBMENOOperator is true.
            if (item.OfferSetting.ForOBMENO && !Client.IsOBMENOOperator) return false;

            var baseResult = base.ItemsFilter(item);
            return baseResult;
        }

        protected override void PurchaseItem(PremiumShopItem item, bool withoutConfirmation)
        {
            // In-game currency offers go through CheckCurrencyAndBuy with PurchaseOffer as its
            // callback and the price cast to int. Real-money offers skip that check.
            if (!item.ForReal)
            {
                ResourcesModalWindows.CheckCurrencyAndBuy(
                    item.Currency,
                    (int) item.Price,
                    () => PurchaseOffer(item, withoutConfirmation), null,
                    new StatisticData(null, null, CurrencyAction.Purchase.ToString()));
            }
            else
            {
                PurchaseOffer(item, withoutConfirmation);
            }
        }

        protected override PremiumShopCategory GetCategoryForPanel()
        {
            return PremiumShopCategory.Offers;
        }

        private void PurchaseOffer(PremiumShopItem item, bool withoutConfirmation)
        {
            var setting = item.OfferSetting;
            // With withoutConfirmation the purchase starts at once and no window is opened here,
            // so AfterBuy uses whatever state the confirm window last resolved.
            if (withoutConfirmation)
            {
                Core.PremiumShop.PurchaseItem(item, (loot, result) =>
                {
                    // Only a successful result unlocks the shop bonus and updates the offer
                    // counts. The item list is refreshed for every result, and again once the shop
                    // items have been updated.
                    if (result == PremiumShopTransactionState.Successful)
                    {
                        Core.PlayerProfile.UnlockGameBonus(GameBonus.UnlockShop);
                        var offerConfirm = Ui.Get<WindowController>().OfferShoppingConfirm;
                        AfterBuy(offerConfirm);
                        offerConfirm.UpdateBuyCount();
                    }
                    UpdateItems();
                    Core.PremiumShop.UpdateShopItems(UpdateItems);
                }, PurchaseSource.Shop);
                return;
            }

            // The confirm window receives the same purchase as its confirm action, no cancel
            // action, and a share action.
            var context = new OfferShoppingConfirmContext(item, setting, () => {
                Core.PremiumShop.PurchaseItem(item, (loot, result) =>
                {
                    if (result == PremiumShopTransactionState.Successful)
                    {
                        Core.PlayerProfile.UnlockGameBonus(GameBonus.UnlockShop);
                        var offerConfirm = Ui.Get<WindowController>().OfferShoppingConfirm;
                        AfterBuy(offerConfirm);
                        offerConfirm.UpdateBuyCount();
                    }
                    UpdateItems();
                    Core.PremiumShop.UpdateShopItems(UpdateItems);
                }, PurchaseSource.Shop);
            }, null, () => {
                // The waiter screen stays up until the post callback, which hides it whether or
                // not the post succeeded.
                Ui.Get<WaiterScreenController>().Show(true);
                string caption = TextManager.ParseAndFormat("share_offer_title");
                string description = TextManager.ParseAndFormat("share_offer_desc");
                var pictureUrl = SharingHelper.GetPictureUrl("achiev_default_new");

                SharingHelper.FbPostFeed(caption, description, pictureUrl, (bool ok) => {
                    Ui.Get<WaiterScreenController>().Hide();
                    if (ok) {
                        // A successful post grants the item's loot locally with the ShareReward
                        // action, then asks the client to commit the profile before the offer
                        // state and lists are updated.
                        var loot = Core.PlayerProfile.GenerateLoot(item, CurrencyAction.ShareReward);
                        foreach (var instance in loot) {
                            Core.PlayerProfile.Collection.AddCard(instance);
                        }

                        Core.Client.RequestProfileCommit();

                        var offerConfirm = Ui.Get<WindowController>().OfferShoppingConfirm;
                        AfterBuy(offerConfirm);
                        offerConfirm.UpdateBuyCount();

                        UpdateItems();
                        Core.PremiumShop.UpdateShopItems(UpdateItems);
                        var offerName = StatisticHelper.ProductName(item.ProductId);
                        Core.StatisticProvider.OfferEvent("offer_accepted", offerName, "N/A", PurchaseSource.Shop, 1, "fb_share");
                    }
                });
            });
            Ui.ShowWindow(context);
        }

        private void AfterBuy(OfferShoppingConfirm offerConfirm)
        {
            // A time-offer state wins; otherwise the context state, which may be null, is passed
            // on.
            if (offerConfirm.TimeOfferState != null)
            {
                Core.PlayerProfile.TimeOfferManager.AfterBuy(offerConfirm.TimeOfferState);
            }
            else
            {
                Core.PlayerProfile.ContextOfferManager.AfterBuy(offerConfirm.OfferState);
            }
        }
    }
}
