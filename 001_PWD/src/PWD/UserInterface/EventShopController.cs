/*
 * Runs the event shop panel for the active zone event: it builds one view per event booster,
 * prices each in the event currency, and sells single or bulk boosters against the event
 * progression balance. Open must be called to rebuild the grid and refresh the double-drop panel,
 * because both read the active event only at that moment. Product clicks open a confirmation
 * window whose callbacks call PurchaseItem, which spends currency, generates cards and hands them
 * to the take-card window. A separate premium purchase enables double booster drop, which makes
 * every later booster purchase yield two card sets. The _products list also backs the card swipe
 * interface.
 */
using BELVANEX;
using System;
using System.Collections.Generic;
using PWD.Utils;
using SharedTypes;
using UnityEngine;
using BELVANEX.UserInterface;

namespace PWD.UserInterface
{
    public class EventShopController : MonoBehaviour, IInfoCardBoosterSwipe, IInfoCardSwipe<ShopItemSetting>
    {
        #region Constants

        /// <summary>
        /// Number of boosters sold by the bulk option. GenerateBoostersLoot accepts only 1, 3 or 5,
        /// so this value must stay one of those.
        /// </summary>
        private const int BulkMultiplier = 5;

        #endregion
        #region Fields

        [SerializeField] protected ShopItemWithPreview shopItemViewTemplate;
        [SerializeField] protected UIGrid itemsGrid;
        [SerializeField] protected UIScrollView itemsScroll;

        [Space]
        [SerializeField] protected UIAtlasedSprite currencyIcon;
        [SerializeField] protected UILabel currencyValue;

        [Space]
        [SerializeField] protected GameObject boostPurchaseAvailable;
        [SerializeField] protected GameObject boostPurchaseDone;
        [SerializeField] protected UILabel boostPrice;

        /// <summary>
        /// Views in the same order as they were added to the grid, so swipe navigation follows the
        /// visible order.
        /// </summary>
        private readonly List<ShopItemWithPreview> _products = new List<ShopItemWithPreview>();
        /// <summary>
        /// Event price per shop setting, taken from the event's booster list instead of the setting
        /// itself. Both product clicks and purchases look prices up here, so a setting must have
        /// been added by CreateProductViews first.
        /// </summary>
        private readonly Dictionary<EventShopItemSetting, int> _itemPrices = new Dictionary<EventShopItemSetting, int>();

        /// <summary>
        /// Icon name of the event currency, reused for every price label and for the confirmation
        /// window.
        /// </summary>
        private string _currencyIcon;

        #endregion
        #region Methods

        public void Open()
        {
            CreateProductViews();
            UpdateDoubleDrop();
        }

        /// <summary>
        /// Asks for confirmation before buying double drop with premium currency. It does nothing
        /// when there is no active event or the price is not positive, and it only warns if double
        /// drop is already owned.
        /// </summary>
        public void OnPurchaseDoubleDropClick()
        {
            ZoneGMEvent gmEvent = Core.PlayerProfile.GMEventManager.Zones.GetActive();

            if (gmEvent == null)
            {
                return;
            }

            if (gmEvent.DoubleBoosterDropPrice <= 0)
            {
                return;
            }

            if (gmEvent.GetDoubleBoosterDrop())
            {
                Ui.Get<ModalController>().Alert("warning_title", "gmevent_zone_warning_double_drop_purchased");
                return;
            }

            int price = gmEvent.DoubleBoosterDropPrice;
            var alert = new AlertDialog();
            alert.SetTitle("warning_title");
            alert.SetMessage("gmevent_zone_ask_purchase_double_booster_drop");
            alert.SetNegativeButton("confirm_window_no");
            alert.SetCurrencyButton("btn_buy", () =>
            {
                ResourcesModalWindows.CheckPremiumAndBuy(price, OnPurchaseDoubleDropComplete);
            }, ResourceTypes.Premium, price);
            Ui.Get<ModalController>().ShowCustom(alert);
        }

        /// <summary>
        /// Repeats the checks from the click handler because the state may have changed while the
        /// dialog was open. This way a double drop that was already bought, or a price that was
        /// removed, is never charged. If PurchaseItem reports a failure, the flag stays unset and
        /// only an error is logged.
        /// </summary>
        private void OnPurchaseDoubleDropComplete()
        {
            ZoneGMEvent gmEvent = Core.PlayerProfile.GMEventManager.Zones.GetActive();
            if (gmEvent == null)
            {
                return;
            }

            if (gmEvent.DoubleBoosterDropPrice <= 0)
            {
                return;
            }

            if (gmEvent.GetDoubleBoosterDrop())
            {
                return;
            }

            if (Core.PlayerProfile.Resources.PurchaseItem(ResourceTypes.Premium, gmEvent.DoubleBoosterDropPrice, CurrencyAction.ZoneEventDoubleDrop))
            {
                Core.PlayerProfile.GMEventManager.Zones.SetDoubleBoosterDrop(gmEvent, true);
                Core.StatisticProvider.GMEventsZoneDoubleBoosterEvent(gmEvent);
                UpdateDoubleDrop();
            }
            else
            {
                Log.Error(LogChannels.SOCOMMONDATA, "ZoneEvent: Can't purchase double drop");
            }
        }

        /// <summary>
        /// Clears old views, prices and grid children before rebuilding, so repeated Open calls
        /// never stack duplicates. With no active event or no booster list the grid stays empty.
        /// </summary>
        private void CreateProductViews()
        {
            _products.Clear();
            _itemPrices.Clear();
            itemsGrid.transform.RemoveAllChildren();

            PlayerProfile profile = Core.PlayerProfile;

            ZoneGMEvent gmEvent = profile.GMEventManager.Zones.GetActive();
            if (gmEvent?.Boosters == null)
            {
                return;
            }

            // The currency icon and balance are set before the loop, so every price label can
            // share the same icon name.
            _currencyIcon = gmEvent.CurrencyCode.GetCurrencyIconName();
            currencyIcon.SetSpriteName(_currencyIcon);
            GMEventProgression gmEventProgression = profile.GMEventManager.GetProgression(gmEvent);
            UpdateCurrencyCounter(gmEventProgression.GetCurrencyValue());

            foreach (EventBoosterItem eventBoosterItem in gmEvent.Boosters)
            {
                var setting = SettingsStorage.GetEventShopSettings(eventBoosterItem.Id);
                if (setting == null)
                {
                    continue;
                }

                // Add throws if the same setting object comes back for two boosters.
                _itemPrices.Add(setting, eventBoosterItem.Price);

                ShopItemWithPreview view = Instantiate(shopItemViewTemplate, itemsGrid.transform, false);
                view.gameObject.SetActive(true);
                view.OnItemWithPreviewClick += OnProductClick;
                // Preview cards come from the predicted booster cards when there are any, and
                // otherwise from loot the profile generates for display.
                var predicted = ConstantData.TryGetPredictedBoosterCards(setting.Header, CurrencyAction.Temporary, false) ??
                                profile.GenerateRandomLoot(setting, CurrencyAction.Temporary, true);
                view.SetItemInfo(setting, predicted);
                view.SetPrice(_currencyIcon, eventBoosterItem.Price.ToString());
                _products.Add(view);
            }

            itemsGrid.Reposition();
        }

        private void UpdateDoubleDrop()
        {
            ZoneGMEvent gmEvent = Core.PlayerProfile.GMEventManager.Zones.GetActive();
            if (gmEvent == null)
            {
                return;
            }

            // The buy panel shows only while double drop is not owned and has a positive price.
            // The done panel shows in every other case, including when the price is zero.
            bool purchaseAvaliable = !gmEvent.GetDoubleBoosterDrop() && gmEvent.DoubleBoosterDropPrice > 0;
            boostPurchaseAvailable.SetActive(purchaseAvaliable);
            boostPurchaseDone.SetActive(!purchaseAvaliable);

            boostPrice.text = gmEvent.DoubleBoosterDropPrice.ToString();
        }

        private void UpdateCurrencyCounter(int value)
        {
            currencyValue.text = value.ToString();
        }

        /// <summary>
        /// Both confirmation callbacks capture the clicked setting. The window opens only for event
        /// shop settings, with the event price overriding the setting's own price.
        /// </summary>
        private void OnProductClick(ShopItemSetting settings)
        {
            var context = new LootBoxShoppingConfirmContext(settings)
            {
                OnConfirm = () => { PurchaseItem(settings); },
                OnConfirmBulk = () => { PurchaseItem(settings, 5); },
            };

            var item = settings as EventShopItemSetting;
            if (item == null)
            {
                return;
            }

            int itemPrice = _itemPrices[item];
            // For example, a unit price of 40 gives 40 * 5 = 200 for the bulk option.
            int bulkPrice = itemPrice * BulkMultiplier;
            context.OverridePrice(_currencyIcon, itemPrice, BulkMultiplier, bulkPrice);
            Ui.ShowWindow(context);
        }

        /// <summary>
        /// Charges the event currency and grants boosters. A count of 3, for example, with a unit
        /// price of 40 checks and spends 120, then generates three cards per drop.
        /// </summary>
        private void PurchaseItem(ShopItemSetting settings, int count = 1)
        {
            if (count < 1)
            {
                Log.Error(LogChannels.SOMODEL, $"Cannot purchase 0 items.");
                return;
            }

            var setting = settings as EventShopItemSetting;
            if (setting == null)
            {
                return;
            }

            int itemPrice = _itemPrices[setting];
            int totalPrice = itemPrice * count;

            IGMEventManager gmEventManager = Core.PlayerProfile.GMEventManager;

            ZoneGMEvent gmEventSetting = gmEventManager.Zones.GetActive();
            if (gmEventSetting == null)
            {
                return;
            }

            GMEventProgression evtProgression = gmEventManager.GetProgression(gmEventSetting);
            if (!evtProgression.HasEnoughCurrency(totalPrice))
            {
                Ui.Get<ModalController>().Alert("warning_title", "gmevent_warning_not_enough_currency");
                return;
            }

            // The currency is taken before any loot is generated, and the counter label is
            // refreshed only after the take-card window has been started.
            evtProgression.DecreaseCurrency(totalPrice);

            GenerateBoostersLoot(setting, count, gmEventSetting.GetDoubleBoosterDrop());

            // Statistics receive the unit price and count, not the total.
            Core.StatisticProvider.GMEventsZoneBoosterEvent(gmEventSetting, setting.BoosterId, itemPrice, count, gmEventSetting.GetDoubleBoosterDrop());

            UpdateCurrencyCounter(evtProgression.GetCurrencyValue());
        }

        /// <summary>
        /// Only counts of 1, 3 or 5 pass, because the chest animation supports only those. With
        /// double drop there are two card arrays, each holding count cards, and each array is
        /// reported to the task manager. The current window closes before the take-card window
        /// appears, and when it finishes the shop reopens on the event panel.
        /// </summary>
        private static void GenerateBoostersLoot(EventShopItemSetting setting, int count, bool doubleDrop)
        {
            if (count < 1 || count > 5 || count % 2 == 0)
            {
                throw new NotSupportedException($"Can't show specified count in chest animation: {count}");
            }

            var drops = new ICardInstance[doubleDrop ? 2 : 1][];
            for (int i = 0; i < drops.Length; i++)
            {
                drops[i] = GenerateRandomLoot(setting, count);
                Core.PlayerProfile.TaskManager.PurchaseItem(drops[i]);
            }

            var context = new TakeCardWindowContext(drops, LootType.BOOSTER, setting.Header, () =>
            {
                Ui.Get<WindowController>().ShowWindow(new ShopWindowContext(ShopPanelState.EventPanel));
            });
            Ui.Get<WindowController>().CloseWindow();
            Ui.Get<WindowController>().TakeCardWindow.Show(context);
        }

        /// <summary>
        /// Picks one loot row at random, then fills count cards by cycling its ids. For example, a
        /// row of two ids with count 5 uses ids 0, 1, 0, 1, 0, and each card is added to the
        /// player's loot as a booster opening.
        /// </summary>
        private static ICardInstance[] GenerateRandomLoot(EventShopItemSetting shopItemSetting, int count)
        {
            int lootIndex = UnityEngine.Random.Range(0, shopItemSetting.Loot.Length);
            string[] loot = shopItemSetting.Loot[lootIndex];

            var cards = new ICardInstance[count];
            for (int i = 0; i < count; i++)
            {
                string lootId = loot[i % loot.Length];
                cards[i] = Core.PlayerProfile.LootSystem.AddRandomLootCard(lootId, CurrencyAction.OpenBooster);
            }

            return cards;
        }

        private void OnDisable()
        {
            // Resets the scroll position, so the list starts at the top the next time it is shown.
            itemsScroll.SetDragAmount(0, 0, false);
        }

        #endregion
        #region IInfoCardBoosterSwipe

        /// <summary>
        /// Returns an empty SwipeData when the card is not in the list or when there is at most one
        /// product. Otherwise it steps back with wrap-around: with three products, index 0 moves to
        /// 2. The price comes from the setting itself, not from _itemPrices.
        /// </summary>
        public SwipeData<ShopItemSetting> GetPrevCard(ShopItemSetting card)
        {
            SwipeData<ShopItemSetting> swipeData = new SwipeData<ShopItemSetting>();

            int index = _products.FindIndex(item => item.Setting == card);

            if (index < 0 || _products.Count <= 1)
            {
                return swipeData;
            }

            index--;

            if (index < 0)
            {
                index = _products.Count - 1;
            }

            ShopItemSetting nextCard = _products[index].Setting;

            swipeData.Currency = nextCard.Currency;
            swipeData.EssenceCurrency = nextCard.EssenceCurrency;

            swipeData.Price = nextCard.Price;
            swipeData.Card = nextCard;

            return swipeData;
        }

        /// <summary>
        /// This is the mirror of GetPrevCard. It steps forward and wraps the last index back to 0.
        /// </summary>
        public SwipeData<ShopItemSetting> GetNextCard(ShopItemSetting card)
        {
            SwipeData<ShopItemSetting> swipeData = new SwipeData<ShopItemSetting>();

            int index = _products.FindIndex(item => item.Setting == card);

            if (index < 0 || _products.Count <= 1)
            {
                return swipeData;
            }

            index++;

            if (index >= _products.Count)
            {
                index = 0;
            }

            ShopItemSetting nextCard = _products[index].Setting;

            swipeData.Currency = nextCard.Currency;
            swipeData.EssenceCurrency = nextCard.EssenceCurrency;

            swipeData.Price = nextCard.Price;
            swipeData.Card = nextCard;

            return swipeData;
        }

        #endregion
    }
}
