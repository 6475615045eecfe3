using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BELVANEX;
using Data;
using Data.LootBox;
using BELVANEX.UserInterface;
using SharedTypes;
using PWD.UserInterface;
using Settings;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static PWD.Tests.TestFields;

namespace PWD.Tests
{
    public class ShopTests
    {
        private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Instance;

        // Core.Start's steps after the UI layer: the premium shop, created as Core creates it, and the
        // server's time offers; the shop then holds the catalogue the server stand-in ships.
        private static PremiumShop PremiumShop()
        {
            var core = GameStart.Run();
            Log.AddLogChannel(LogChannels.PremiumShop | LogChannels.Supersonic);
            if (Core.PremiumShop == null)
            {
                typeof(Core).GetField("_premiumShop", Members).SetValue(core,
                    new PremiumShop(Core.PlayerProfile, Core.Client, core, Core.Client, Core.Client, Core.Platform.Store));
                Core.PlayerProfile.TimeOfferManager.SetServerRecords(Core.Client.TimeOfferRecords);
            }
            GameStart.Tick(() => Core.PremiumShop.PremiumItems().Any());
            return Core.PremiumShop;
        }

        private static PremiumShopItem Item(string productId)
        {
            return Core.PremiumShop.PremiumItems().Single(i => i.ProductId == productId);
        }

        [Fact]
        public void PremiumShopListsTheCatalogueAndItsTimeOfferAfterTheStart()
        {
            var shop = PremiumShop();
            var offers = Core.PlayerProfile.TimeOfferManager;
            var setting = SettingsStorage.ContextOfferSettings["Fire Essense offer (1)"];

            Assert.Equal(new[] { "keys_for_prime", "premium_pack", "prime_for_premium" },
                shop.PremiumItems().Where(i => i.Category == PremiumShopCategory.Cash).Select(i => i.ProductId).OrderBy(id => id));
            Assert.NotNull(shop.GetPurchasableItem("premium_pack"));
            var offer = shop.PremiumItems().Single(i => i.IsOffer);
            Assert.Equal(setting.Product.ProductId, offer.ProductId);
            Assert.Equal(new object[] { false, ResourceTypes.Premium, 50 }, new object[] { offer.ForReal, offer.Currency, (int)offer.Price });
            Assert.Equal(TimeOfferCategory.Daily, offers.GetOfferStateByProduct(offer.ProductId).Category);
            Assert.False(offers.IsDailyExpired);

            Assert.Equal(1, offers.NewCount(TimeOfferCategory.Daily));
            offers.Shown(TimeOfferCategory.Daily);
            Assert.Equal(0, offers.NewCount(TimeOfferCategory.Daily));
        }

        [Fact]
        public void RealMoneyPurchaseEndsInTheFailurePathWhenTheStoreAnswersUnpaid()
        {
            var shop = PremiumShop();
            var modal = Modal();
            var item = Item("premium_pack");
            PremiumShopTransactionState? result = null;

            shop.PurchaseItem(item, (loot, state) => result = state);
            GameStart.Tick(() => ShownDialog(modal) == "premium_shop_alert_failed_message");
            Click(modal, int.MaxValue);

            Assert.Equal(PremiumShopTransactionState.Failed, result);
            Assert.False(PWD.PremiumShop.Purchasing); // the tutorial waits for it (StepCondition)
            var transaction = Core.PlayerProfile.PremiumShopTransactions.Last(t => t.ProductId == item.ProductId);
            Assert.Equal(PremiumShopTransactionState.Failed, transaction.State);
            Assert.Equal((int)PurchaseFailureReason.PaymentDeclined, transaction.FailureReason);
        }

        [Fact]
        public void PurchaseForPremiumTakesThePriceAndGivesTheLoot()
        {
            var shop = PremiumShop();
            var modal = Modal();
            var item = Item("prime_for_premium");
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

        [Fact]
        public void OfferBoughtForInGameCurrencyGivesItsLootAndIsMarkedBought()
        {
            var shop = PremiumShop();
            var modal = Modal();
            var offer = shop.PremiumItems().Single(i => i.IsOffer);
            var state = Core.PlayerProfile.TimeOfferManager.GetOfferStateByProduct(offer.ProductId);
            var resources = Core.PlayerProfile.Resources;
            resources.CheatAddPremium(50);
            int premium = resources.Premium, prime = resources.Prime;
            int buysLeft = state.BuyCountLeft;
            var panel = OfferPanel(OfferWindowState.DailyPanel);

            // The offer's instabuy button: the confirm window takes the offer's state, the panel buys.
            Ui.Get<WindowController>().OfferShoppingConfirm.SetOfferStateFromInstabuy(offer.ProductId);
            typeof(OfferShopPanel).GetMethod("PurchaseItem", Members).Invoke(panel, new object[] { offer, true });
            GameStart.Tick(() => ShownDialog(modal) == "premium_shop_alert_buy_for_ingame_message");
            Click(modal, int.MaxValue);
            GameStart.Tick(() => ShownDialog(modal) == "premium_shop_alert_successful_message");
            Click(modal, int.MaxValue);

            Assert.Equal(buysLeft - 1, state.BuyCountLeft);
            Assert.Equal(premium - 50, resources.Premium);
            Assert.Equal(prime + 5000, resources.Prime);
            GameStart.Tick(() => shop.PurchaseData != null && shop.PurchaseData.Any(d => d.ProductId == offer.ProductId && d.PurchasedByPlayer));
        }

        [Fact]
        public void LootBoxesOpenInBulkWithTheirBonusBoxAndShopLootGivesItsCards()
        {
            GameStart.Run();
            var resources = Core.PlayerProfile.Resources;
            new ShopLootBoxDataSet().Init(); // the shop's box panel
            var box = Core.Settings.shopSettings.GetLootBoxes(Core.PlayerProfile.Level).lootBoxPrices[0];
            resources.CheatAddPrime(box.bulkPrice);
            int prime = resources.Prime;

            // ShopLootBoxDataSet.OnPurchaseLootBox for a bulk purchase
            Assert.True(resources.PurchaseItem(box.resourceType, box.bulkPrice, CurrencyAction.Purchase));
            var opened = box.Open(true, CurrencyAction.Purchase);
            var cards = Core.PlayerProfile.GenerateLoot(new PremiumShopItem { LootId = "RedBoosterTowerSlot", CardNum = 3, Category = PremiumShopCategory.Cash }, CurrencyAction.Purchase);

            Assert.True(box.IsValid());
            Assert.Equal(prime - box.bulkPrice, resources.Prime);
            Assert.Equal(box.bulkCount + 1, opened.Length);
            Assert.All(opened, set => Assert.Equal(DataLoader.Get<LootBoxStorageKeeper>().Storage.Get(box.lootBoxId).Count, set.Length));
            Assert.All(opened.SelectMany(set => set), c => Assert.NotNull(c.CardType));
            Assert.Equal(3, cards.Count(c => c != null));
        }

        [Fact]
        public void RandomShopSellsASlotAndRefreshesForFree()
        {
            GameStart.Run();
            var shop = Core.PlayerProfile.RandomShop;
            var resources = Core.PlayerProfile.Resources;
            shop.RefreshSlots();
            var slot = shop.RandomShopSlots[0];
            resources.CheatAddPrime((int)slot.Price);
            int prime = resources.Prime;

            shop.PurchaseRandomShopSlot(slot);

            Assert.True(slot.Purchased);
            Assert.Equal(ResourceTypes.Prime, slot.Currency);
            Assert.Equal(prime - ConstantData.GetSlotPriceWithDiscount(slot), resources.Prime);
            GameStart.Tick(() => { Core.Client.UpdateProfile(); return shop.FreeRefreshCount > 0; });
            int free = shop.FreeRefreshCount;
            Assert.True(shop.RefreshSlotsForFree());
            Assert.Equal(free - 1, shop.FreeRefreshCount);
            Assert.False(shop.RandomShopSlots[0].Purchased);
        }

        [Fact]
        public void ContextOfferForThePayersSpenderGroupAppearsOnLevelUpAndLeavesWhenBought()
        {
            var shop = PremiumShop();
            var offers = Core.PlayerProfile.ContextOfferManager;
            var setting = SettingsStorage.ContextOfferSettings["starter_t_5"];
            // The test profile has no first login time, as a player of more than four weeks: 396 cents this week
            // average 99 a week over four, low in group I (99..499), and only the group's top part counts as group II.
            Core.PlayerProfile.UpdateLastPayment(396);
            Assert.Equal(new[] { SpenderGroup.I }, Core.PlayerProfile.GetSpenderGroups());
            offers.SetConfig(new[] { new ContextOfferRecord { Id = setting.Product.ProductId, Enabled = true, AppearLevel = (int)Core.PlayerProfile.Level,
                ForSpenders = new[] { SpenderGroup.I }, Group = OfferGroup.Context, BuyCount = 1 } });

            offers.LevelUp();
            GameStart.Tick(() => { Core.Client.UpdateProfile(); return offers.CurrentActiveOffer != null; });

            Assert.Equal("starter_t_5", offers.CurrentActiveOffer.Id);
            var data = (PlayerProfileData)typeof(PlayerProfile).GetProperty("_data", Members).GetValue(Core.PlayerProfile);
            Assert.InRange(data.NextGreaterSpenderGroupTime - Core.PlayerProfile.CurrentTime, TimeSpan.Zero, TimeSpan.FromMinutes(ConstantData.OfferConfig.GreaterSpenderGroupCooldownMinutes));
            Assert.Equal(setting.Product.ProductId, shop.GetPremiumShopItemByOfferId("starter_t_5").ProductId);
            offers.AfterBuy("starter_t_5");
            Assert.Equal(ContextOfferStatus.Bought, offers.GetOfferState("starter_t_5").Status);
            Assert.Null(shop.GetPremiumShopItemByOfferId("starter_t_5"));
        }

        [Fact]
        public void RewardedVideoAndOfferwallFindNoAd()
        {
            var core = GameStart.Run();
            var ads = Core.SupersonicManager;
            ads.Init(Core.PlayerProfile, Core.PlayerProfile, core);
            bool? watched = null;

            ads.ShowRewardedVideo(SupersonicManager.DEFAULT_REWARDED_VIDEO, true, "shop", ok => watched = ok);
            ads.ShowOfferwall();

            Assert.False(watched);
            Assert.False(ads.RewardedVideoAvailability);
            Assert.False(ads.OfferwallAvailability);
            Assert.Equal(25, ads.RewardedVideoCount);
        }

        // Test-side UI: the waiter screen and the modal dialog the shop talks to.
        private static CommonModalDialogView Modal()
        {
            if (Ui.Get<WaiterScreenController>() == null)
            {
                var waiter = new GameObject("Waiter");
                waiter.SetActive(false);
                Set(waiter.AddComponent<WaiterScreenController>(), "_root", new GameObject(), "_textLabel", waiter.AddComponent<UILabel>(), "_bg", waiter.AddComponent<UITexture>(),
                    "_fadeTweener", waiter.AddComponent<TweenAlpha>(), "_fadePanel", waiter.AddComponent<UIPanel>(), "_sessionBg", new GameObject(), "_wheelRoot", waiter.AddComponent<UIWidget>());
                waiter.SetActive(true);
            }
            var modal = Ui.Get<ModalController>() ?? new GameObject("Modal").AddComponent<ModalController>();
            if (Get(modal, "_dialogView") == null)
            {
                NewDialogView(modal);
            }
            return (CommonModalDialogView)Get(modal, "_dialogView");
        }

        // The offers window's panel and the confirm window it reads, as their prefabs give them.
        private static OfferShopPanel OfferPanel(OfferWindowState state)
        {
            if (Ui.Get<WindowController>() == null)
            {
                var confirm = new GameObject("OfferShoppingConfirm").AddComponent<OfferShoppingConfirm>();
                Set(confirm, "_countText", confirm.gameObject.AddComponent<UILabel>());
                Set(new GameObject("Windows").AddComponent<WindowController>(), "<OfferShoppingConfirm>k__BackingField", confirm);
            }
            var panel = new GameObject("OfferShopPanel").AddComponent<OfferShopPanel>();
            Set(panel, "offerWindowState", state);
            typeof(PremiumShopPanel).GetField("_itemsGrid", Members).SetValue(panel, new GameObject("Grid").AddComponent<UIGrid>());
            return panel;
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
    }
}
