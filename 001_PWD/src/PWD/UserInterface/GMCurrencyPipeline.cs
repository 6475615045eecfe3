/*
 * Makes sure a GM event's currency is available, offering to buy a currency pack for premium
 * currency when it isn't. Both entry points store the event, pack size, price and callbacks in
 * static fields that the modal and purchase callbacks read later, so only one request can be
 * pending at a time. The paths end in InvokeSuccess, InvokeFail or a plain Cleanup.
 */
using System;
using SharedTypes;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public static class GMCurrencyPipeline
    {
        private const string BuyForPremiumMessage = "gmevent_buy_currency_for_premium";
        private const string BuyForPremiumRequiredMessage = "gmevent_buy_currency_for_premium_reqired";

        private static Action _onSuccess;
        private static Action _onFail;

        private static BaseGMEvent _gmEvent;
        private static int _required, _pack, _packPrice;

        private static ModalController _modal;

        /// <summary>
        /// Succeeds at once when the progression holds enough. The pack is offered only when pack
        /// and price are positive and the pack covers the full required amount, so required 50 with
        /// a pack of 40 fails without a prompt.
        /// </summary>
        public static void RequireCurrency(BaseGMEvent gmEvent, int required, int pack, int packPrice, Action onSuccess, Action onFail = null)
        {
            _gmEvent = gmEvent;
            _required = required;
            _pack = pack;
            _packPrice = packPrice;

            _onSuccess = onSuccess;
            _onFail = onFail;

            var data = Core.PlayerProfile.GMEventManager.GetProgression(gmEvent);

            if (data.HasEnoughCurrency(_required))
            {
                InvokeSuccess();
            }
            else if (pack > 0 && packPrice > 0 && pack >= required)
            {
                _modal = Ui.Get<ModalController>();
                RequestBuyForPremium(BuyForPremiumRequiredMessage);
            }
            else
            {
                InvokeFail();
            }
        }

        /// <summary>
        /// Takes the pack size and price from the event itself and skips the balance check.
        /// </summary>
        public static void BuyCurrencyPack(BaseGMEvent gmEvent, Action onSuccess = null, Action onFail = null)
        {
            _gmEvent = gmEvent;
            _pack = _gmEvent.CurrencyBuyPack;
            _packPrice = _gmEvent.CurrencyBuyPackPrice;

            _onSuccess = onSuccess;
            _onFail = onFail;

            if (_pack > 0 && _packPrice > 0)
            {
                _modal = Ui.Get<ModalController>();
                RequestBuyForPremium(BuyForPremiumMessage);
            }
            else
            {
                InvokeFail();
            }
        }

        /// <summary>
        /// Integer fields are not reset; the next entry point overwrites them.
        /// </summary>
        private static void Cleanup()
        {
            _modal = null;
            _gmEvent = null;
            _onFail = null;
            _onSuccess = null;
        }

        private static void InvokeSuccess()
        {
            if (_onSuccess != null)
            {
                _onSuccess();
            }
            Cleanup();
        }

        private static void InvokeFail()
        {
            if (_onFail != null)
            {
                _onFail();
            }
            Cleanup();
        }

        private static void RequestBuyForPremium(string messageId)
        {
            var msg = TextManager.ParseAndFormat(messageId, _pack);
            _modal.BuyConfirm("warning_title", msg, ResourceTypes.Premium, _packPrice, OnRequestForPremiumConfirm, InvokeFail);
        }

        private static void OnRequestForPremiumConfirm()
        {
            ResourcesModalWindows.CheckPremiumAndBuy(_packPrice, OnBuyForPremiumSuccess, OnBuyForPremiumFailed);
        }

        /// <summary>
        /// Checks the premium balance again and grants the currency before deducting premium, so a
        /// failed grant leaves premium untouched.
        /// </summary>
        private static void OnBuyForPremiumSuccess()
        {
            int left;
            if (!Core.PlayerProfile.Resources.HaveEnoughPremium(_packPrice, out left))
            {
                InvokeFail();
                return;
            }

            if (!Core.PlayerProfile.GMEventManager.AcquireCurrency(_gmEvent, _pack, "currency_drop_buy_pack", false))
            {
                Log.Error(LogChannels.Drop, "Can't get currency pack for event {0}", _gmEvent.EventId);
                InvokeFail();
                return;
            }

            Core.PlayerProfile.Resources.UpdateResource(ResourceTypes.Premium, -_packPrice, CurrencyAction.RollEventCurrencyForPremium);

            InvokeSuccess();
        }

        /// <summary>
        /// When the failure sends the player to the shop, the callbacks are dropped without calling
        /// onFail.
        /// </summary>
        private static void OnBuyForPremiumFailed()
        {
            if (ResourcesModalWindows.CancelToShop)
            {
                Cleanup();
            }
            else
            {
                InvokeFail();
            }
        }
    }
}
