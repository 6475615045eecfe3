using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BELVANEX.UserInterface;
using PWD.UserInterface;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace PWD.Tests
{
    public class ShopTests
    {
        private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Instance;

        // Core.Start's step after the UI layer: the premium shop, created as Core creates it.
        private static PremiumShop PremiumShop()
        {
            var core = GameStart.Run();
            Log.AddLogChannel(LogChannels.PremiumShop | LogChannels.Supersonic);
            if (Core.PremiumShop == null)
            {
                ((HashSet<string>)SettingsStorage.PremiumItems).Add("test_gems_pack");
                typeof(Core).GetField("_premiumShop", Members).SetValue(core,
                    new PremiumShop(Core.PlayerProfile, Core.Client, core, Core.Client, Core.Client, Core.Platform.Store));
            }
            return Core.PremiumShop;
        }

        [Fact]
        public void RealMoneyPurchaseEndsInTheFailurePathWhenTheStoreAnswersUnpaid()
        {
            var shop = PremiumShop();
            var modal = Modal();
            var item = new PremiumShopItem { ProductId = "test_gems_pack", ForReal = true, Category = PremiumShopCategory.Cash, TitleKey = "gems", Price = 99, LootId = "leagueMineBackupReward", CardNum = 1 };
            PremiumShopTransactionState? result = null;

            shop.PurchaseItem(item, (loot, state) => result = state);
            GameStart.Tick(() => ShownDialog(modal) == "premium_shop_alert_failed_message");
            Click(modal, int.MaxValue);

            Assert.Equal(PremiumShopTransactionState.Failed, result);
            var transaction = Core.PlayerProfile.PremiumShopTransactions.Last(t => t.ProductId == item.ProductId);
            Assert.Equal(PremiumShopTransactionState.Failed, transaction.State);
            Assert.Equal((int)PurchaseFailureReason.PaymentDeclined, transaction.FailureReason);
        }

        [Fact]
        public void PurchaseForPremiumTakesThePriceAndGivesTheLoot()
        {
            var shop = PremiumShop();
            var modal = Modal();
            var item = new PremiumShopItem { ProductId = "test_prime_pack", Category = PremiumShopCategory.Rates, Currency = ResourceTypes.Premium, TitleKey = "prime", Price = 10, LootId = "leagueMineBackupReward", CardNum = 1 };
            var resources = Core.PlayerProfile.Resources;
            resources.CheatAddPremium(10);
            int premium = resources.Premium, prime = resources.Prime;
            ICardInstance[] got = null;
            PremiumShopTransactionState? result = null;

            shop.PurchaseItem(item, (loot, state) => { got = loot; result = state; });
            GameStart.Tick(() => ShownDialog(modal) == "premium_shop_alert_buy_for_ingame_message");
            Click(modal, int.MaxValue);
            GameStart.Tick(() => ShownDialog(modal) == "premium_shop_alert_successful_message");
            Click(modal, int.MaxValue);

            Assert.Equal(PremiumShopTransactionState.Successful, result);
            Assert.Equal(premium - 10, resources.Premium);
            Assert.Equal(prime + (int)got.Single().Resource.Amount, resources.Prime);
        }

        // Test-side UI: the waiter screen and the modal dialog the shop talks to.
        private static CommonModalDialogView Modal()
        {
            if (Ui.Get<WaiterScreenController>() == null)
            {
                var waiter = new GameObject("Waiter");
                waiter.SetActive(false);
                var w = waiter.AddComponent<WaiterScreenController>();
                Set(w, "_root", new GameObject("Root"));
                Set(w, "_textLabel", waiter.AddComponent<UILabel>());
                Set(w, "_bg", waiter.AddComponent<UITexture>());
                Set(w, "_fadeTweener", waiter.AddComponent<TweenAlpha>());
                Set(w, "_fadePanel", waiter.AddComponent<UIPanel>());
                Set(w, "_sessionBg", new GameObject("SessionBg"));
                Set(w, "_wheelRoot", new GameObject("Wheel").AddComponent<UIWidget>());
                waiter.SetActive(true);
            }
            var modal = Ui.Get<ModalController>() ?? new GameObject("Modal").AddComponent<ModalController>();
            if (Get(modal, "_dialogView") != null)
            {
                return (CommonModalDialogView)Get(modal, "_dialogView");
            }
            var go = new GameObject("Dialog");
            go.SetActive(false);
            go.transform.SetParent(modal.transform);
            var view = go.AddComponent<CommonModalDialogView>();
            var buttonPrefab = new GameObject("Button").AddComponent<AlertDialogButtonView>();
            Set(buttonPrefab, "_name", buttonPrefab.gameObject.AddComponent<UILabel>());
            Set(view, "_title", go.AddComponent<UILabel>());
            Set(view, "_message", new GameObject("Message").AddComponent<UILabel>());
            Set(view, "_buttonsGrid", new GameObject("Grid").AddComponent<UIGrid>());
            Set(view, "_buttonsTable", new GameObject("Table").AddComponent<UITable>());
            Set(view, "_customContentRoot", new GameObject("Content"));
            Set(view, "_separator", new GameObject("Separator"));
            Set(view, "_alertDialogButtonViewPrefab", buttonPrefab);
            Set(modal, "_dialogView", view);
            view.SetOnClose((Action)typeof(ModalController).GetMethod("OnDialogClosed", Members).CreateDelegate(typeof(Action), modal));
            return view;
        }

        private static string ShownDialog(CommonModalDialogView view)
        {
            return ((UILabel)Get(view, "_message")).text;
        }

        private static void Click(CommonModalDialogView view, int priority)
        {
            var grid = (UIGrid)Get(view, "_buttonsGrid");
            grid.GetComponentsInChildren<AlertDialogButtonView>(true).Last(b => b.Priority == priority).gameObject.SendMessage("OnClick");
        }

        private static object Get(object target, string field)
        {
            return target.GetType().GetField(field, Members).GetValue(target);
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
        }
    }
}
