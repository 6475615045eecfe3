/*
 * Tests the world map pop-up decorator and the event shop of the shop window. For the shop tests,
 * a minimal set of controllers and views is built by hand, and private fields are filled through
 * reflection, so EventShopController can open, list the zone event's boosters and run the purchase
 * confirm. Both shop tests first hand a zone event to the test server and tick until the GM event
 * manager holds it active. In their finally blocks they restore the replaced controllers, clear
 * the server's events and reset the manager's first-load flag, so later tests start from the same
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using BELVANEX;
using BELVANEX.UserInterface;
using PWD;
using PWD.Tests;
using PWD.UserInterface;
using SharedTypes;
using UnityEngine;
using Xunit;
using static PWD.Tests.TestFields;

public class ScreensTests
{
    /// <summary>
    /// Only Opened carries behaviour: CheckOpened yields null each step until Opened is set.
    /// </summary>
    class FakePopUp : IWorldMapPopUp
    {
        public bool Opened;

        public void Show(object point) { }
        public void Hide() { }
        public void HideForPoint(object point) { }
        public void Disable() { }
        public bool Enabled { get { return true; } }

        public IEnumerator CheckOpened()
        {
            while (!Opened)
            {
                yield return null;
            }
        }
    }

    [Fact]
    public void PopUpMenuIsOpenedWhenAnyOfItsPopUpsOpens()
    {
        var point = new FakePopUp();
        var zone = new FakePopUp();
        IWorldMapPopUp menu = new WorldMapPopUpDecorator(new IWorldMapPopUp[] { point, zone });

        IEnumerator wait = menu.CheckOpened();
        // MoveNext returns true here because neither pop-up is open yet, so the menu keeps
        // waiting.
        Assert.True(wait.MoveNext());

        zone.Opened = true;
        // Opening only the second pop-up ends the menu's wait, which shows that any one of them is
        // enough.
        Assert.False(wait.MoveNext());
    }

    // The shop window's event tab with blank widgets for its prefab: it lists the boosters of the zone
    // event the server hands over; a purchase stops at the alert until the player holds the event's currency.
    [Fact]
    public void EventShopListsTheZoneEventsBoosterAndSellsItForTheEventCurrency()
    {
        GameStart.Run();
        PlayerProfile profile = Core.PlayerProfile;
        IGMEventManager events = profile.GMEventManager;
        DateTime now = DateTime.UtcNow;
        var boosters = new List<EventBoosterItem> { new EventBoosterItem { Id = "Zone51_Booster1", Price = 10 } };
        // The event started an hour ago and ends a day from now, so it is active. Its single
        // booster costs 10 of the event currency.
        GameStart.Server.GMEvents = new GetGMEventsResult { Version = 26, ZoneEvents = new List<ZoneGMEvent> { new ZoneGMEvent { EventId = 26, StartTime = now.AddHours(-1), EndTime = now.AddDays(1), ModifyTime = now, SessionMapName = "sPVE_1", CurrencyCode = "zone26", Boosters = boosters } } };
        GameStart.Tick(() => events.Zones.GetActive() != null && events.Zones.GetActive().EventId == 26);
        ZoneGMEvent zone = events.Zones.GetActive();

        // An already registered modal controller and dialog view are reused when present;
        // otherwise new ones are made.
        var modal = Ui.Get<ModalController>() ?? new GameObject("Modal").AddComponent<ModalController>();
        var dialog = (CommonModalDialogView)Get(modal, "_dialogView") ?? NewDialogView(modal);
        // The existing window controller is kept, so the finally block unregisters only one that
        // this test created.
        WindowController windowsBefore = Ui.Get<WindowController>();
        var windows = windowsBefore ?? new GameObject("Windows").AddComponent<WindowController>();
        TakeCardWindow takeCardBefore = windows.TakeCardWindow;
        // The take card window replaces the controller's own for this test and is put back in
        // finally.
        var takeCard = Inactive("TakeCard").AddComponent<TakeCardWindow>();
        // Set takes the target followed by field name and value pairs.
        Set(takeCard, "_cards", new SmallCardView[0], "_shuffleButton", new GameObject("Shuffle").AddComponent<UIButtonAnimator>());
        windows.TakeCardWindow = takeCard;
        // The map UI controller gets the animators and transforms it reads, and it is registered
        // with Ui until the finally block.
        var mapUi = Inactive("MapUi").AddComponent<MapUiController>();
        foreach (var field in new[] { "_topPanelAnimator", "_bottomPanelAnimator", "_topLeftPanelAnimator", "_optionsAnimator" })
        {
            Set(mapUi, field, new GameObject(field).AddComponent<Animator>());
        }
        foreach (var field in new[] { "_options", "_playerInfo", "_topInfoConstrolls", "_bottomControlls", "_bottomLeftControls" })
        {
            Set(mapUi, field, new GameObject(field).transform);
        }
        Ui.RegisterController(mapUi);

        var view = new GameObject("Product").AddComponent<ShopItemWithPreview>();
        Set(view, "_previewCards", new List<SmallCardView>());
        const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Instance;
        // The fields are looked up on ShopItem itself because GetField with NonPublic does not
        // return private fields declared on a base class.
        typeof(ShopItem).GetField("_productPrice", Members).SetValue(view, view.gameObject.AddComponent<UILabel>());
        typeof(ShopItem).GetField("_productCurrency", Members).SetValue(view, view.gameObject.AddComponent<UIAtlasedSprite>());
        typeof(ShopItem).GetField("_icon", Members).SetValue(view, view.gameObject.AddComponent<BundledUITexture>());
        typeof(ShopItem).GetField("_currencyPriceContainer", Members).SetValue(view, Child(view, "Price"));
        typeof(ShopItem).GetField("_videoContainer", Members).SetValue(view, Child(view, "Video"));
        var shop = new GameObject("EventShop").AddComponent<EventShopController>();
        var grid = new GameObject("Grid").AddComponent<UIGrid>();
        Set(shop, "shopItemViewTemplate", view, "itemsGrid", grid, "currencyIcon", shop.gameObject.AddComponent<UIAtlasedSprite>(), "currencyValue", shop.gameObject.AddComponent<UILabel>(),
            "boostPurchaseAvailable", new GameObject("Boost"), "boostPurchaseDone", new GameObject("BoostDone"), "boostPrice", new GameObject("BoostPrice").AddComponent<UILabel>());
        try
        {
            // Opening builds one product view in the grid for each booster of the active zone
            // event.
            shop.Open();

            var product = Assert.Single(grid.GetComponentsInChildren<ShopItemWithPreview>(true));
            Assert.Equal("Zone51_Booster1", product.Setting.Header);
            product.OnBuyClick();
            var confirm = Assert.IsType<LootBoxShoppingConfirmContext>(windows.ActiveContext);
            // With no event currency held, confirming stops at the alert, and no card is offered.
            confirm.OnConfirm();
            Assert.Equal("gmevent_warning_not_enough_currency", ((UILabel)Get(dialog, "_message")).text);
            ((UIGrid)Get(dialog, "_buttonsGrid")).GetComponentInChildren<AlertDialogButtonView>(true).gameObject.SendMessage("OnClick");
            Assert.Null(takeCard.Context);

            // Exactly the booster's price is acquired, so a paid purchase leaves 0: 10 minus 10.
            Assert.True(events.AcquireCurrency(zone, 10, "zone battle", false));
            int essence = profile.Resources.GetEssenceCount(EssenceTypes.HeroBronze);
            // The same confirm context is confirmed again, now with enough currency.
            confirm.OnConfirm();
            Assert.Equal(0, zone.GetEventCurrency());
            // the booster's draw: a card waits among the purchased ones until the player is back on the map, essence comes at once
            ICardInstance card = Assert.Single(Assert.Single(takeCard.Context.Loots));
            // A resource card pays essence at once, so the essence count must rise.
            if (card.Kind == CardInstanceKind.Resource)
            {
                Assert.True(profile.Resources.GetEssenceCount(EssenceTypes.HeroBronze) > essence);
            }
            else
            {
                // RemovePurchasedCard returns true only if the card was among the purchased ones.
                Assert.True(profile.Collection.RemovePurchasedCard(card)); // and taken back for the next tests
            }
        }
        finally
        {
            takeCard.Disable();
            windows.TakeCardWindow = takeCardBefore;
            if (windowsBefore == null)
            {
                Ui.UnRegisterController(windows);
            }
            Ui.UnRegisterController(mapUi);
            // A newer result without zone events makes the manager drop the active event. The
            // ending empty result clears what the server hands out.
            GameStart.Server.GMEvents = new GetGMEventsResult { Version = 27 };
            GameStart.Tick(() => events.Zones.GetActive() == null);
            GameStart.Server.GMEvents = new GetGMEventsResult();
            // the first GM event load picks the start dialog: left to the test that hands its text events over
            Set(events, "_firstLoadDone", false);
        }
    }

    // The zone event ends while the player looks at a booster's purchase confirm: confirming then
    // buys nothing and takes no currency.
    [Fact]
    public void EventShopConfirmAfterTheZoneEventHasEndedBuysNothing()
    {
        GameStart.Run();
        PlayerProfile profile = Core.PlayerProfile;
        IGMEventManager events = profile.GMEventManager;
        DateTime now = DateTime.UtcNow;
        var boosters = new List<EventBoosterItem> { new EventBoosterItem { Id = "Zone51_Booster1", Price = 10 } };
        // The same booster as the previous test, but under a new event id and version.
        GameStart.Server.GMEvents = new GetGMEventsResult { Version = 28, ZoneEvents = new List<ZoneGMEvent> { new ZoneGMEvent { EventId = 28, StartTime = now.AddHours(-1), EndTime = now.AddDays(1), ModifyTime = now, SessionMapName = "sPVE_1", CurrencyCode = "zone28", Boosters = boosters } } };
        GameStart.Tick(() => events.Zones.GetActive() != null && events.Zones.GetActive().EventId == 28);
        ZoneGMEvent zone = events.Zones.GetActive();
        // The currency is held before the shop opens, so the purchase could be paid if it went
        // through.
        Assert.True(events.AcquireCurrency(zone, 10, "zone battle", false));

        WindowController windowsBefore = Ui.Get<WindowController>();
        var windows = windowsBefore ?? new GameObject("Windows").AddComponent<WindowController>();
        var view = new GameObject("Product").AddComponent<ShopItemWithPreview>();
        Set(view, "_previewCards", new List<SmallCardView>());
        const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Instance;
        typeof(ShopItem).GetField("_productPrice", Members).SetValue(view, view.gameObject.AddComponent<UILabel>());
        typeof(ShopItem).GetField("_productCurrency", Members).SetValue(view, view.gameObject.AddComponent<UIAtlasedSprite>());
        typeof(ShopItem).GetField("_icon", Members).SetValue(view, view.gameObject.AddComponent<BundledUITexture>());
        typeof(ShopItem).GetField("_currencyPriceContainer", Members).SetValue(view, Child(view, "Price"));
        typeof(ShopItem).GetField("_videoContainer", Members).SetValue(view, Child(view, "Video"));
        var shop = new GameObject("EventShop").AddComponent<EventShopController>();
        var grid = new GameObject("Grid").AddComponent<UIGrid>();
        Set(shop, "shopItemViewTemplate", view, "itemsGrid", grid, "currencyIcon", shop.gameObject.AddComponent<UIAtlasedSprite>(), "currencyValue", shop.gameObject.AddComponent<UILabel>(),
            "boostPurchaseAvailable", new GameObject("Boost"), "boostPurchaseDone", new GameObject("BoostDone"), "boostPrice", new GameObject("BoostPrice").AddComponent<UILabel>());
        try
        {
            shop.Open();
            Assert.Single(grid.GetComponentsInChildren<ShopItemWithPreview>(true)).OnBuyClick();
            var confirm = Assert.IsType<LootBoxShoppingConfirmContext>(windows.ActiveContext);

            // The event is ended while the confirm is still open.
            GameStart.Server.GMEvents = new GetGMEventsResult { Version = 29 };
            GameStart.Tick(() => events.Zones.GetActive() == null);
            confirm.OnConfirm();
            // The currency is untouched: the 10 acquired above are still held.
            Assert.Equal(10, zone.GetEventCurrency());
        }
        finally
        {
            if (windowsBefore == null)
            {
                Ui.UnRegisterController(windows);
            }
            // The event is removed here as well, in case the test failed before it was removed
            // above.
            GameStart.Server.GMEvents = new GetGMEventsResult { Version = 29 };
            GameStart.Tick(() => events.Zones.GetActive() == null);
            GameStart.Server.GMEvents = new GetGMEventsResult();
            // the first GM event load picks the start dialog: left to the test that hands its text events over
            Set(events, "_firstLoadDone", false);
        }
    }

    /// <summary>
    /// Components added to an inactive object in Unity get no Awake or OnEnable until it is
    /// activated, so their fields can be set first.
    /// </summary>
    private static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Gives a view a child object to serve as the container a field expects.
    /// </summary>
    private static GameObject Child(Component parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
