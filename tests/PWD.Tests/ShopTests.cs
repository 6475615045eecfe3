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
                Core.PlayerProfile.ContextOfferManager.SetConfig(Core.Client.OfferSettings);
                Core.PlayerProfile.TimeOfferManager.SetServerRecords(Core.Client.TimeOfferRecords);
            }
            GameStart.Tick(() => Core.PremiumShop.PremiumItems().Any());
            return Core.PremiumShop;
        }

        private static PremiumShopItem Item(string productId)
        {
            return Core.PremiumShop.PremiumItems().Single(i => i.ProductId == productId);
        }

        // The player reaches level 5, where the shop unlocks, and opens the offers window's daily tab and the
        // shop's currency tab: each lists its rows, a real-money row in the store's price.
        [Fact]
        public void ShopTabsListTheirRowsOnceTheShopUnlocks()
        {
            var shop = PremiumShop();
            var profile = Core.PlayerProfile;
            var offers = profile.TimeOfferManager;
            if (profile.Level < 5)
            {
                // exp as a battle gives it, then the level-up Core gives when the level-up screen shows
                profile.Resources.UpdateResource(ResourceTypes.Exp, ConstantData.GetExpByLevel(5) - profile.Resources.Exp, CurrencyAction.Cheat, EssenceTypes.Air);
                profile.GiveLevelUpBonuses();
            }
            Assert.True(profile.IsUnlocked(GameBonus.UnlockShop));
            var mapUi = MapUi();
            try
            {
                Assert.False(offers.IsDailyExpired);
                var offer = Assert.Single(OpenTab<OfferShopItemView>(Tab<OfferShopPanel>(OfferWindowState.DailyPanel)));
                Assert.Equal(SettingsStorage.ContextOfferSettings["Fire Essense offer (1)"].Product.ProductId, offer.Item.ProductId);
                Assert.Equal(TimeOfferCategory.Daily, offers.GetOfferStateByProduct(offer.Item.ProductId).Category);
                Assert.Equal("$0.99", Price(offer));
                Assert.Equal(0, offers.NewCount(TimeOfferCategory.Daily));

                var rows = OpenTab<PremiumShopItemView>(Tab<PremiumShopPanel>()).OrderBy(r => r.Item.ProductId).ToArray();
                Assert.Equal(new[] { "keys_for_prime", "premium_pack", "prime_for_premium" }, rows.Select(r => r.Item.ProductId));
                Assert.Equal(new[] { "1000", "$0.99", "10" }, rows.Select(Price));
                Assert.NotNull(shop.GetPurchasableItem("premium_pack"));
            }
            finally
            {
                Ui.UnRegisterController(mapUi);
            }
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

        // The daily Fire essence offer is real money in the game data and in the catalogue. Its row's instabuy
        // button ends unpaid in the store; paid (test only), the server validates the purchase and the offer's
        // loot is given (700 Fire essence, 5000 prime); the row then holds the offer's one buy a day, and a
        // second buy the same day starts no purchase.
        [Fact]
        public void RealMoneyOfferIsAnsweredUnpaidAndAPaidOneGivesItsLootOnceADay()
        {
            PremiumShop();
            var modal = Modal();
            OfferConfirm();
            var mapUi = MapUi();
            try
            {
                var row = Assert.Single(OpenTab<OfferShopItemView>(Tab<OfferShopPanel>(OfferWindowState.DailyPanel)));
                var state = Core.PlayerProfile.TimeOfferManager.GetOfferStateByProduct(row.Item.ProductId);
                var resources = Core.PlayerProfile.Resources;
                int buysLeft = state.BuyCountLeft, prime = resources.Prime, fire = resources.GetEssence(EssenceTypes.Fire);
                Assert.True(row.Item.ForReal);

                row.OnInstabuyButtonClick();
                GameStart.Tick(() => ShownDialog(modal) == "premium_shop_alert_failed_message");
                Click(modal, int.MaxValue);

                UnityPurchasing.TestPaymentsAccepted = true;
                row.OnInstabuyButtonClick();
                GameStart.Tick(() => ShownDialog(modal) == "premium_shop_alert_successful_message");
                Click(modal, int.MaxValue);
                Assert.Equal(buysLeft - 1, state.BuyCountLeft);
                Assert.Equal(prime + 5000, resources.Prime);
                Assert.Equal(fire + 700, resources.GetEssence(EssenceTypes.Fire));
                row.OnInstabuyButtonClick();

                Assert.False(PWD.PremiumShop.Purchasing);
                Assert.Equal(prime + 5000, resources.Prime);
            }
            finally
            {
                UnityPurchasing.TestPaymentsAccepted = false;
                Ui.UnRegisterController(mapUi);
            }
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
            // The game starts again (the profile loads) with a server config that holds only this offer, so the
            // offers that earlier sessions' ends brought are not active.
            Core.PlayerProfile.SaveLocal();
            Assert.True(Core.PlayerProfile.LoadLocal());
            offers.SetConfig(new[] { new ContextOfferRecord { Id = setting.Product.ProductId, Enabled = true, AppearLevel = (int)Core.PlayerProfile.Level,
                ForSpenders = new[] { SpenderGroup.I }, Group = OfferGroup.Context, BuyCount = 1 } });
            try
            {
                offers.LevelUp();
                GameStart.Tick(() => { Core.Client.UpdateProfile(); return offers.CurrentActiveOffer != null; });

                Assert.Equal("starter_t_5", offers.CurrentActiveOffer.Id);
                var data = (PlayerProfileData)typeof(PlayerProfile).GetProperty("_data", Members).GetValue(Core.PlayerProfile);
                Assert.InRange(data.NextGreaterSpenderGroupTime - Core.PlayerProfile.CurrentTime, TimeSpan.Zero, TimeSpan.FromMinutes(ConstantData.OfferConfig.GreaterSpenderGroupCooldownMinutes));
                Assert.Equal(setting.Product.ProductId, shop.GetPremiumShopItemByOfferId("starter_t_5").ProductId);
                offers.ShowOffer(offers.CurrentActiveOffer); // the offer window Core opens for it
                offers.AfterBuy("starter_t_5");
                Assert.Equal(ContextOfferStatus.Bought, offers.GetOfferState("starter_t_5").Status);
                Assert.Null(shop.GetPremiumShopItemByOfferId("starter_t_5"));
            }
            finally
            {
                offers.SetConfig(Core.Client.OfferSettings);
            }
        }

        // Core.Start takes the context offers' settings that the server sends (the game's own offers). When a
        // session ends, here a lost battle, the offers the player may get are triggered and the next update
        // activates one (while the player's offer places are not all taken). The offers window lists it in the
        // store's price of its product, and its buy is answered unpaid.
        [Fact]
        public void ContextOfferTriggeredByALostBattleIsListedAndAnsweredUnpaid()
        {
            PremiumShop();
            var modal = Modal();
            OfferConfirm();
            var offers = Core.PlayerProfile.ContextOfferManager;
            Func<bool> triggered = () => SettingsStorage.ContextOfferSettings.Keys.Any(id => offers.GetOfferState(id).Status == ContextOfferStatus.CanActive);
            GameStart.Tick(() => { Core.Client.UpdateProfile(); return !triggered(); });
            offers.ShowOffer(offers.CurrentActiveOffer); // Core's pop-up of an offer an earlier session brought

            BattleTests.LoseTheFirstStoryLevel();

            Assert.True(triggered());
            GameStart.Tick(() => { Core.Client.UpdateProfile(); return !triggered(); });
            var product = offers.CurrentActiveOffer.Setting.Product;
            Assert.True(Core.PremiumShop.ShopItemEnabled(product.ProductId)); // Core's offer pop-up shows it
            var mapUi = MapUi();
            try
            {
                var row = Assert.Single(OpenTab<OfferShopItemView>(Tab<OfferShopPanel>()), r => r.Item.ProductId == product.ProductId);
                Assert.Equal((product.Price / 100m).ToString("C", System.Globalization.CultureInfo.GetCultureInfo("en-US")), Price(row));

                row.OnInstabuyButtonClick();
                GameStart.Tick(() => ShownDialog(modal) == "premium_shop_alert_failed_message");
                Click(modal, int.MaxValue);

                Assert.Equal(PremiumShopTransactionState.Failed, Core.PlayerProfile.PremiumShopTransactions.Last(t => t.ProductId == product.ProductId).State);
            }
            finally
            {
                Ui.UnRegisterController(mapUi);
            }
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

        // The offer confirm window that an offer row's instabuy button reads, as its prefab gives it.
        private static void OfferConfirm()
        {
            if (Ui.Get<WindowController>() == null)
            {
                var confirm = new GameObject("OfferShoppingConfirm").AddComponent<OfferShoppingConfirm>();
                Set(confirm, "_countText", confirm.gameObject.AddComponent<UILabel>());
                Set(new GameObject("Windows").AddComponent<WindowController>(), "<OfferShoppingConfirm>k__BackingField", confirm);
            }
        }

        private static string ShownDialog(CommonModalDialogView view)
        {
            return view.gameObject.activeSelf ? ((UILabel)Get(view, "_message")).text : null;
        }

        // The world map's UI, registered as the map scene holds it.
        private static MapUiController MapUi()
        {
            var mapUi = Prefab<MapUiController>("MapUi", 1);
            Ui.RegisterController(mapUi);
            return mapUi;
        }

        // A shop tab and the row its prefab lists items in.
        private static TPanel Tab<TPanel>(OfferWindowState state = OfferWindowState.RegularPanel) where TPanel : PremiumShopPanel
        {
            var panel = Prefab<TPanel>("Tab", 2);
            if (panel is OfferShopPanel)
            {
                Set(panel, "offerWindowState", state);
                var row = Prefab<OfferShopItemView>("OfferRow", 2);
                row.gameObject.AddComponent<UIDragScrollView>();
                row.gameObject.AddComponent<UIButtonAnimator>();
                if (Library.Instance == null)
                {
                    new GameObject("Library").AddComponent<Library>();
                }
                typeof(PremiumShopPanel).GetField("_shopItemView", Members).SetValue(panel, row);
            }
            return panel;
        }

        // The window opens the tab; the rows it lists once the shop's items are fetched.
        private static TRow[] OpenTab<TRow>(PremiumShopPanel panel) where TRow : PremiumShopItemView
        {
            var loading = (GameObject)typeof(PremiumShopPanel).GetField("_loading", Members).GetValue(panel);
            panel.gameObject.SetActive(true);
            panel.Open();
            GameStart.Tick(() => !loading.activeSelf);
            return panel.GetComponentsInChildren<TRow>().Where(r => r.Item != null).ToArray();
        }

        private static string Price(PremiumShopItemView row)
        {
            return ((UILabel)typeof(PremiumShopItemView).GetField("_price", Members).GetValue(row)).text;
        }

        // A component as its prefab holds it: each serialized field that its prefab would fill holds an object of
        // the field's type under it (itself so filled, to the given depth).
        internal static T Prefab<T>(string name, int depth) where T : Component
        {
            return (T)Prefab(typeof(T), name, depth);
        }

        internal static Component Prefab(Type type, string name, int depth)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return Fill(go.AddComponent(type), depth);
        }

        private static Component Fill(Component component, int depth)
        {
            for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(Members | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    var fieldType = field.FieldType;
                    if ((!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.GetValue(component) != null)
                    {
                        continue;
                    }
                    if (fieldType.IsArray)
                    {
                        field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                    }
                    else if (fieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)
                    {
                        var child = new GameObject(field.Name);
                        child.transform.SetParent(component.transform);
                        child.SetActive(false);
                        Component value = fieldType == typeof(GameObject) || fieldType == typeof(Transform) ? child.transform : child.AddComponent(fieldType);
                        field.SetValue(component, fieldType == typeof(GameObject) ? (object)child : depth > 1 && value is MonoBehaviour ? Fill(value, depth - 1) : value);
                        child.SetActive(true);
                    }
                }
            }
            return component;
        }

        private static void Click(CommonModalDialogView view, int priority)
        {
            var grid = (UIGrid)Get(view, "_buttonsGrid");
            grid.GetComponentsInChildren<AlertDialogButtonView>(true).Last(b => b.Priority == priority).gameObject.SendMessage("OnClick");
        }
    }
}
