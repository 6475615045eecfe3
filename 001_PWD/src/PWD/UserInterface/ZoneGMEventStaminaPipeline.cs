/*
 * Extension methods on the zone event manager run a stamina purchase, or check stamina before a
 * session starts, through a chain of modal dialogs. Each flow's state lives in static fields that
 * Init sets and Cleanup clears, and a new call overwrites them, so the code supports one flow at a
 * time. BuyStamina goes confirm, then CheckPremiumAndBuy, then a balance recheck and deduction. A
 * start without enough stamina goes alert, then confirm, then a direct balance check. Success and
 * fail callbacks run before Cleanup.
 */
using BELVANEX;
using System;
using SharedTypes;
using BELVANEX.UserInterface;

namespace PWD.UserInterface {
    public static class ZoneGMEventStaminaPipeline {
        public const string StaminaForPremiumMessage = "gmevent_buy_stamina_for_premium";
        public const string NotEnoughStaminaForStartMessage = "gmevent_zone_no_stamina_restart";

        private static Action _onSuccess;
        private static Action _onFail;
        private static ZoneGMEvent _gmEvent;
        private static ModalController _modal;

        private static int _staminaPrice;

        /// <summary>
        /// This skips the stamina check and opens the confirmation that goes through the shop path.
        /// </summary>
        public static void BuyStamina(this IZoneGMEventManager manager, Action onSuccess = null, Action onFail = null) {
            Init(manager, onSuccess, onFail);
            BuyForPremiumRequest(true);
        }

        /// <summary>
        /// With enough stamina it calls onSuccess at once and returns true. Otherwise it returns
        /// false, but onSuccess can still run later if the player pays through the alert chain.
        /// </summary>
        public static bool CheckStaminaForSessionStart(this IZoneGMEventManager manager, Action onSuccess = null, Action onFail = null) {
            Init(manager, onSuccess, onFail);

            if (!_gmEvent.IsStaminaEnoughForSession()) {
                WarnNotEnoughStaminaForStartSession();
                return false;
            }

            InvokeSuccess();
            return true;
        }

        /// <summary>
        /// A restart passes no fail callback, so a declined or failed purchase only cleans up.
        /// </summary>
        public static bool CheckStaminaForSessionRestart(this IZoneGMEventManager manager, Action onSuccess = null) {
            return CheckStaminaForSessionStart(manager, onSuccess, null);
        }

        private static void Init(IZoneGMEventManager manager, Action onSuccess = null, Action onFail = null) {
            _onSuccess = onSuccess;
            _onFail = onFail;
            _gmEvent = manager.GetActive();

            if (_gmEvent == null) {
                Log.Error(LogChannels.GMEvent, "No active ZoneEvent found");
                InvokeFail();
            }

            _modal = Ui.Get<ModalController>();
            // The price is taken once here and used for the confirm dialog, the balance checks and
            // the deduction.
            _staminaPrice = _gmEvent.GetCurrentStaminaPrice();
        }

        private static void Cleanup() {
            _modal = null;
            _gmEvent = null;
            _onFail = null;
            _onSuccess = null;
            // -1 marks that no flow is in progress.
            _staminaPrice = -1;
        }

        private static void InvokeSuccess() {
            if (_onSuccess != null) {
                _onSuccess();
            }

            Cleanup();
        }

        private static void InvokeFail() {
            if (_onFail != null) {
                _onFail();
            }

            Cleanup();
        }

        private static void WarnNotEnoughStaminaForStartSession() {
            _modal.Alert("warning_title", NotEnoughStaminaForStartMessage, () => BuyForPremiumRequest(false));
        }

        /// <summary>
        /// The flag only picks the confirm handler: the shop path goes through CheckPremiumAndBuy,
        /// and the other path checks the balance directly and shows an alert. Declining either
        /// confirm calls InvokeFail.
        /// </summary>
        private static void BuyForPremiumRequest(bool shop) {
            if(shop) {
                _modal.BuyConfirm("warning_title", StaminaForPremiumMessage, ResourceTypes.Premium, _staminaPrice,
                    OnRequestForPremiumConfirm, InvokeFail);
            }
            else {
                _modal.BuyConfirm("warning_title", StaminaForPremiumMessage, ResourceTypes.Premium, _staminaPrice,
                    OnRequestForPremiumConfirmWithoutShop, InvokeFail);
            }
        }

        private static void OnRequestForPremiumConfirm() {
            ResourcesModalWindows.CheckPremiumAndBuy(_staminaPrice, OnBuyForPremiumSuccess, OnBuyForPremiumFailed);
        }

        private static void OnRequestForPremiumConfirmWithoutShop() {
            int remainingCurrency;
            if(!Core.PlayerProfile.Resources.HaveEnoughPremium(_staminaPrice, out remainingCurrency)) {
                _modal.Alert("warning_title", "warning_notenough_premium", InvokeFail);
                return;
            }

            UpdateResources();
            InvokeSuccess();
        }

        private static void OnBuyForPremiumSuccess() {
            int remainingCurrency;

            // The balance is checked again after the buy flow, before anything is deducted.
            if (!Core.PlayerProfile.Resources.HaveEnoughPremium(_staminaPrice, out remainingCurrency)) {
                InvokeFail();
                return;
            }

            UpdateResources();
            InvokeSuccess();
        }

        private static void UpdateResources() {
            // Premium is deducted as a negative update, stamina is refilled for the captured
            // event, and the refill is reported as paid.
            Core.PlayerProfile.Resources.UpdateResource(ResourceTypes.Premium, -_staminaPrice, CurrencyAction.ZoneEventBuyStamina);
            Core.PlayerProfile.GMEventManager.Zones.RefillStamina(_gmEvent);

            Core.StatisticProvider.GMEventsZoneStaminaEvent(_gmEvent, "paid_refill", _staminaPrice);
        }

        private static void OnBuyForPremiumFailed() {
            // If the player chose to go to the shop, the flow only cleans up, without calling the
            // fail callback.
            if (ResourcesModalWindows.CancelToShop) {
                Cleanup();
            } else {
                InvokeFail();
            }
        }
    }
}
