using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ThirdParty.AppsFlyer;

using MiniJSON;
using PWD.UserInterface;
using static SharedConsts;
using SharedTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using BELVANEX.UserInterface;

namespace PWD
{
    public class PremiumShop : IStoreListener
    {
        const float ValidationStartInterval = 20f;
        const float ValidationIntervalStep = 4f;
        const float Timeout = 15f; // Wait 15 seconds from request to validation
        const float FinishTransactionsTimeout = 5f; // wait 5 seconds after callback was called

        private const string ReceiptPayloadKey = "Payload";

        readonly Dictionary<string, PremiumShopItem> _offers = new Dictionary<string, PremiumShopItem>();
        readonly Dictionary<string, PremiumShopItem> _timeOffers = new Dictionary<string, PremiumShopItem>();
        Dictionary<string, PremiumShopItem> _items = new Dictionary<string, PremiumShopItem>();
        readonly HashSet<string> _invalidProducts = new HashSet<string>();
        readonly Dictionary<int, bool> _timeOutTable = new Dictionary<int, bool>();
        readonly IPlayerProfileCommon _common;
        readonly IClientShopMethods _clientShopMethods;
        readonly Dictionary<string, Action<ICardInstance[], PremiumShopTransactionState>> _callbacks = new Dictionary<string, Action<ICardInstance[], PremiumShopTransactionState>>();
        readonly ICoroutineController _coroutineController;
        readonly IPlayerProfileAsyncRequestService _playerProfileAsync;
        readonly HashSet<PremiumShopTransaction> _itemsOnValidation = new HashSet<PremiumShopTransaction>();
        readonly Platforms.IPlatformStore _platformStore;
        float _currentInterval = ValidationStartInterval;
        float _elapsedTime;
        int _lastIndex;
        public static bool Purchasing;
        public static bool DontCheckOffers;
        IStoreController _storeController;
        IExtensionProvider _storeExtensionProvider;
        public PremiumShop(IPlayerProfileCommon common, IClientShopMethods clientShopMethods, ICoroutineController coroutineController,
            IPlayerProfileAsyncRequestService playerProfileAsync, IClientSteamMethods clientSteamMethods, Platforms.IPlatformStore platformStore)
        {
            _common = common;
            _clientShopMethods = clientShopMethods;
            _coroutineController = coroutineController;
            _playerProfileAsync = playerProfileAsync;
            _platformStore = platformStore;

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var productId in SettingsStorage.PremiumItems)
            {
                builder.AddProduct(productId, ProductType.Consumable, new IDs { { productId, AppleAppStore.Name, GooglePlay.Name } });
            }

            UnityPurchasing.Initialize(this, builder);

            ClearOldTransaction();
        }

        public List<PremiumShopPurchaseData> PurchaseData { get; private set; }

        public List<PremiumShopCategory> Notifications { get; private set; }

        public Dictionary<int, List<int>> StandalonePrices { get; private set; }

        public bool Sale { get; private set; }

        #region Public methods

        public bool Initialised
        {
            get { return _storeController != null && _storeExtensionProvider != null; }
        }

        public string GetOfferId(PremiumShopItem shopItem)
        {
            foreach (var pair in _offers)
            {
                if (ReferenceEquals(shopItem, pair.Value))
                {
                    return pair.Key;
                }
            }

            return null;
        }

        public PremiumShopItem GetPremiumShopItemByOfferId(string offerId)
        {
            PremiumShopItem item;
            if (_offers.TryGetValue(offerId, out item))
            {
                return item;
            }

            return null;
        }

        #endregion

        #region Private methods

        void ClearOldTransaction()
        {
            foreach (var transaction in Core.PlayerProfile.PremiumShopTransactions)
            {
                if (CanClearTransaction(transaction.State))
                {
                    ClearTransaction(transaction);
                }
            }

            _common.SaveLocalDeferred();
        }

        bool CanClearTransaction(PremiumShopTransactionState state)
        {
            return state == PremiumShopTransactionState.Successful ||
                   state == PremiumShopTransactionState.Cancelled ||
                   state == PremiumShopTransactionState.Failed ||
                   state == PremiumShopTransactionState.ValidationFailed;
        }

        void AddTransactionsToValidation()
        {
            foreach (var item in Core.PlayerProfile.PremiumShopTransactions.Where(transaction => transaction.State == PremiumShopTransactionState.OnValidation))
            {
                AddToPostponedValidation(item);
            }
        }

        PremiumShopTransaction CreateTransaction(PremiumShopItem item, PurchaseSource source)
        {
            var transaction = new PremiumShopTransaction
                                  {
                                      ProductId = item.ProductId,
                                      Price = item.Price,
                                      Item = item,
                                      CreatedTimestampUTC = _common.CurrentTime,
                                      UpdatedTimestampUTC = _common.CurrentTime,
                                      State = PremiumShopTransactionState.New,
                                      Source = source
                                  };

            Core.PlayerProfile.PremiumShopTransactions.Add(transaction);

            _playerProfileAsync.Commit();

            return transaction;
        }

        void AddToPostponedValidation(PremiumShopTransaction item)
        {
            _invalidProducts.Add(item.ProductId);
            _platformStore.ConfirmPendingTransaction(item.TransactionId);
            var productToConfirm = _storeController.products.WithID(item.ProductId);
            if (productToConfirm != null && !string.IsNullOrEmpty(productToConfirm.transactionID))
            {
                _storeController.ConfirmPendingPurchase(productToConfirm);
            }
            _itemsOnValidation.Add(item);
        }

        static void ClearTransaction(PremiumShopTransaction transaction)
        {
            if (transaction.Item != null)
            {
                transaction.Price = transaction.Item.Price;
            }

            transaction.Receipt = null;
            transaction.Item = null;
        }

        public bool ShopItemEnabled(string productId)
        {
            return _items.ContainsKey(productId);
        }

        void FixupOfferPrice(PremiumShopItem item)
        {
            PremiumShopItem shopItem;
            if (_items.TryGetValue(item.ProductId, out shopItem))
            {
                item.Price = shopItem.Price;
                item.Currency = shopItem.Currency;
                item.ForReal = shopItem.ForReal;
            }
        }

        public void AddOffer(string offerId, PremiumShopItem item)
        {
            FixupOfferPrice(item);
            _offers[offerId] = item;
            if (DontCheckOffers || _items.ContainsKey(item.ProductId))
            {
                _items[offerId] = item;
            }
        }

        public void RemoveOffer(string offerId)
        {
            _offers.Remove(offerId);
        }

        public void AddTimeOffer(string offerId, PremiumShopItem item)
        {
            FixupOfferPrice(item);
            _timeOffers[offerId] = item;
            if (DontCheckOffers || _items.ContainsKey(item.ProductId))
            {
                _items[offerId] = item;
            }
        }

        public void RemoveTimeOffer(string offerId)
        {
            _timeOffers.Remove(offerId);
        }

        public void ClearTimeOffers()
        {
            _timeOffers.Clear();
        }

        public void UpdateShopItems(Action onUpdated = null)
        {
            if (!Initialised)
                return;

            _clientShopMethods.FetchShopSettings(settings =>
            {
                if (settings != null)
                {
                    _items.Clear();
                    if (settings.Items != null)
                    {
                        _items = settings.Items.ToDictionary(i => i.ProductId);
                    }
                    if (_offers.Count > 0)
                    {
                        foreach (var pair in _offers)
                        {
                            FixupOfferPrice(pair.Value);
                            if (DontCheckOffers || _items.ContainsKey(pair.Value.ProductId))
                            {
                                _items.Add(pair.Key, pair.Value);
                            }
                        }
                    }
                    if (_timeOffers.Count > 0)
                    {
                        foreach (var pair in _timeOffers)
                        {
                            FixupOfferPrice(pair.Value);
                            if (DontCheckOffers || _items.ContainsKey(pair.Value.ProductId))
                            {
                                if (!_items.ContainsKey(pair.Key))
                                {
                                    _items.Add(pair.Key, pair.Value);
                                }
                            }
                        }
                    }
                    PurchaseData = settings.PurchaseData;
                    if (settings.ServerConfig != null)
                    {
                        Notifications = settings.ServerConfig.Notifications;
                        Sale = settings.ServerConfig.Sale;
                        StandalonePrices = settings.ServerConfig.StandalonePrices;
                    }
                    Ui.Get<MapUiController>().UpdateShopNotification();
                    if (onUpdated != null)
                    {
                        onUpdated();
                    }
                }
            });
        }

        public void UpdateTimeOffersSettings(Action onUpdated = null)
        {
            if (!Initialised)
                return;

            _clientShopMethods.FetchTimeOffersSettings(settings =>
            {
                if (settings == null)
                {
                    return;
                }
                _items.Clear();
                if (settings.Settings != null)
                {
                    ConstantData.OfferConfig.TimeOfferSettings = settings.Settings;
                }
                Core.PlayerProfile.TimeOfferManager.SetServerRecords(settings.TimeOfferRecords);
                Ui.Get<MapUiController>().UpdateShopNotification();
                if (onUpdated != null)
                {
                    onUpdated();
                }
            });
        }

        public IEnumerable<PremiumShopItem> PremiumItems()
        {
            return _items.Values;
        }

        public Product GetPurchasableItem(string id)
        {
            //If Purchasing has not yet been set up ...
            if (!Initialised)
            {
                Log.Warning(LogChannels.PremiumShop, "Cannot get Purchasable Item - Billing system isn't initialised!");
                return null;
            }

            return _storeController.products.WithID(id);
        }

        public void ProcessSteamPurchase(string productId)
        {
            OnCompletedPurchase(productId, PremiumShopTransactionState.Successful);
        }
        #endregion

        #region Interface implementation

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Log.Error(LogChannels.PremiumShop, "Billing system initialize failed: {0}", error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Log.Info(LogChannels.PremiumShop, "Purchase was successful: {0}", e.purchasedProduct.definition.id);
            var receipt = string.Empty;
            if (_platformStore.HasUnityIAPPayload)
            {
                if (e.purchasedProduct.hasReceipt)
                {
                    try
                    {
                        var receiptDict = Json.Deserialize(e.purchasedProduct.receipt) as IDictionary;
                        if (receiptDict!=null && receiptDict.Contains(ReceiptPayloadKey))
                        {
                            receipt = (string)receiptDict[ReceiptPayloadKey];
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Exception(LogChannels.PremiumShop, ex, "Exception on parsing receipt!");
                    }
                }
            }
            else
            {
                receipt = e.purchasedProduct.receipt;
            }
            OnCompletedPurchase(e.purchasedProduct.definition.id, PremiumShopTransactionState.Successful, receipt,
                                e.purchasedProduct.transactionID);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Log.Warning(LogChannels.PremiumShop, "Purchase failed: {0}. Reason: {1}.", i.definition.id, p);
            OnCompletedPurchase(i.definition.id, PremiumShopTransactionState.Failed, null, null, p);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            _storeExtensionProvider = extensions;
            Log.Info(LogChannels.PremiumShop, "Billing system initialized successfully.");
            UpdateShopItems();
            _platformStore.RestoreTransactions(_storeExtensionProvider, OnRestoreTransactionsHandler);

            AddTransactionsToValidation();
        }

        IEnumerator FinishUnfinishedTransactions()
        {
            yield return new WaitForSeconds(FinishTransactionsTimeout);
            foreach (var item in Core.PlayerProfile.PremiumShopTransactions)
            {
                _platformStore.ConfirmPendingTransaction(item.TransactionId);
            }
        }

        private void OnCompletedPurchase(string itemId, PremiumShopTransactionState transactionState,
                                        string receipt = null, string transactionId = null, PurchaseFailureReason? reason = null)
        {
            var result = Core.PlayerProfile.PremiumShopTransactions.FirstOrDefault(
                item =>
                item.ProductId == itemId &&
                (item.State == PremiumShopTransactionState.New ||
                 (transactionState != PremiumShopTransactionState.Deferred && item.State == PremiumShopTransactionState.Deferred)));
#if !SALOON
            Action<ICardInstance[], PremiumShopTransactionState> callback;
            if (_callbacks.TryGetValue(itemId, out callback))
            {
                _callbacks.Remove(itemId);
            }

            if (result == null)
            {
                Log.Error(LogChannels.PremiumShop, "Cannot complete purchase, item with id {0} wasn't found in items in transactions.", itemId);
                Ui.Get<ModalController>().Alert(TextManager.GetText("premium_shop_alert_title_purchased"), TextManager.GetText("premium_shop_alert_cannot_complete_message"), null);
                if (callback != null)
                {
                    callback(null, PremiumShopTransactionState.Failed);
                }
                Ui.Get<WaiterScreenController>().Hide();
                Purchasing = false;
                return;
            }

            if (transactionState == PremiumShopTransactionState.Successful)
            {
                SendUpdateLimitedItem(result.Item);
            }

            if (transactionState == PremiumShopTransactionState.Successful && result.Item.ForReal)
            {
                result.State = PremiumShopTransactionState.OnValidation;
                result.UpdatedTimestampUTC = _common.CurrentTime;
                result.Receipt = receipt;
                result.TransactionId = transactionId;

                _playerProfileAsync.Commit();
                StartValidation(result, callback);
            }
            else
            {
                FinishPurchase(result, result.Item, transactionState, callback, reason);
            }

#endif
            UpdateShopItems();
        }

        void SendUpdateLimitedItem(PremiumShopItem item)
        {
            _clientShopMethods.UpdateLimitedItem(item.ProductId, ok =>
            {
                Log.Info(LogChannels.PremiumShop, "Update limited item result: {0}", ok);
            });
        }

        void StartValidation(PremiumShopTransaction transaction, Action<ICardInstance[], PremiumShopTransactionState> callback, bool posponed = false)
        {
            Log.Info(LogChannels.PremiumShop, "TransactionState: {0}, Item is null {1}, ProductId is null {2}", transaction.State, transaction.Item == null, string.IsNullOrEmpty(transaction.ProductId));

            if (_platformStore.SkipValidation)
            {
                FinishPurchase(transaction, transaction.Item, PremiumShopTransactionState.Successful, callback);
            }
            else
            {
                _clientShopMethods.ValidatePurchaseAsync(transaction.ProductId, transaction.Receipt, _platformStore.UnityIAPName,
                (code, purchase) =>
                {
                    if (transaction.State == PremiumShopTransactionState.OnValidation)
                    {
                        PremiumShopTransactionState result = PremiumShopTransactionState.OnValidation;
                        switch (code)
                        {
                            case ServerResponseCodes.OK:
                                result = PremiumShopTransactionState.Successful;
                                break;
                            case ServerResponseCodes.HostUnreachable:
                            case ServerResponseCodes.ValidationError:
                                AddToPostponedValidation(transaction);
                                break;
                            case ServerResponseCodes.ValidationFailed:
                                result = PremiumShopTransactionState.ValidationFailed;
                                break;
                        }
                        if (!posponed || result != PremiumShopTransactionState.OnValidation)
                        {
                            FinishPurchase(transaction, transaction.Item, result, callback);
                        }
                        else
                        {
                            Ui.Get<WaiterScreenController>().Hide();
                            Purchasing = false;
                        }
                    }
                    else
                    {
                        Log.Warning(LogChannels.PremiumShop, "Transaction is not on validation: state={0}, productId={1}", transaction.State, transaction.ProductId);
                        Ui.Get<WaiterScreenController>().Hide();
                        Purchasing = false;
                    }
                });
            }
        }

        IEnumerator WaitTimeOut(int index)
        {
            float timeLeft = 0f;
            while (timeLeft < Timeout)
            {
                timeLeft += Time.deltaTime;
                yield return null;
            }

            bool timeOut;
            if (_timeOutTable.TryGetValue(index, out timeOut) && !timeOut)
            {
                Ui.Get<WaiterScreenController>().Hide();
                Ui.Get<ModalController>().Alert("premium_shop_alert_title_purchased", "warning_connection_timeout");
                Log.Warning(LogChannels.PremiumShop, "Purchases failed by timeout.");
                _timeOutTable[index] = true;
                Purchasing = false;
            }
        }

        public void PurchaseItem(PremiumShopItem item, Action<ICardInstance[], PremiumShopTransactionState> callback, PurchaseSource source = PurchaseSource.Shop)
        {
#if !SALOON
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Ui.Get<ModalController>().Alert("warning_title", "warning_internet_not_reachable");
                return;
            }

            Purchasing = true;

            Ui.Get<WaiterScreenController>().Show(true);
            _timeOutTable[_lastIndex] = false;
            _coroutineController.DoStartCoroutine(WaitTimeOut(_lastIndex));

            int callbackIndex = _lastIndex;
            _clientShopMethods.ValidateLimitedItem(item.ProductId,
            (state) =>
            {
                bool timeOut;
                _timeOutTable.TryGetValue(callbackIndex, out timeOut);
                if (timeOut)
                {
                    _timeOutTable.Remove(callbackIndex);
                    Purchasing = false;
                    return;
                }

                _coroutineController.DoStopCoroutine(WaitTimeOut(callbackIndex));
                _timeOutTable[callbackIndex] = true;

                if (state != PremiumShopTransactionState.Successful)
                {
                    Log.Warning(LogChannels.PremiumShop, "Limited product={0} validation state={1}", item.ProductId, state);
                    FinishPurchase(PremiumShopTransaction.Temp(source), item, state, callback);
                }
                else
                {
                    if (callback != null)
                    {
                        _callbacks[item.ProductId] = callback;
                    }
                    if (item.ForReal)
                    {
                        PurchaseItemForReal(item, source);
                    }
                    else
                    {
                        PurchaseItemForIngameCurrency(item, source);
                    }
                }
            });
            _lastIndex++;
#endif
        }

        void PurchaseItemForIngameCurrency(PremiumShopItem item, PurchaseSource source)
        {
            Ui.Get<ModalController>().Confirm(TextManager.ParseAndFormat("warning_title"), TextManager.ParseAndFormat("premium_shop_alert_buy_for_ingame_message", GetTitle(item)),
                                              () =>
                                              {
                                                  CreateTransaction(item, source);

                                                  var price = item.GetPriceWithDiscount();
                                                  int reqCount = 0;
                                                  switch (item.Currency)
                                                  {
                                                      case ResourceTypes.Premium:
                                                          reqCount = price - Core.PlayerProfile.Resources.Premium;
                                                          break;
                                                      case ResourceTypes.Prime:
                                                          reqCount = price - Core.PlayerProfile.Resources.Prime;
                                                          break;
                                                  }

                                                  if (reqCount <= 0)
                                                  {
                                                      Core.PlayerProfile.Resources.PurchaseItem(item.Currency, item.GetPriceWithDiscount(), CurrencyAction.Purchase);
                                                      OnCompletedPurchase(item.ProductId, PremiumShopTransactionState.Successful);
                                                  }
                                                  else
                                                  {
                                                      Ui.Get<ModalController>().Alert(TextManager.GetText("premium_shop_alert_title_purchased"),
                                                          TextManager.GetText("premium_shop_alert_not_enough_resources_message"));
                                                      OnCompletedPurchase(item.ProductId, PremiumShopTransactionState.Failed);
                                                  }
                                              },
                                              () =>
                                              {
                                                  Ui.Get<WaiterScreenController>().Hide();
                                                  Action<ICardInstance[], PremiumShopTransactionState> cb;
                                                  if (_callbacks.TryGetValue(item.ProductId, out cb))
                                                  {
                                                      _callbacks.Remove(item.ProductId);
                                                      if (cb != null)
                                                      {
                                                          cb(null, PremiumShopTransactionState.Cancelled);
                                                      }
                                                  }
                                                  Purchasing = false;
                                              });
        }

        void PurchaseItemForReal(PremiumShopItem item, PurchaseSource source)
        {
            if (!Initialised)
            {
                Log.Error(LogChannels.PremiumShop, "Cannot purchase item. Billing system isn't initialized!.");
                return;
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer && _invalidProducts.Contains(item.ProductId))
            {
                Ui.Get<WaiterScreenController>().Hide();
                Ui.Get<ModalController>().Alert(TextManager.GetText("premium_shop_alert_title_purchased"),
                                                TextManager.GetText("premium_shop_alert_not_ready_yet"));
                _coroutineController.DoStartCoroutine(FinishUnfinishedTransactions());
                var productToConfirm = _storeController.products.WithID(item.ProductId);
                if (productToConfirm != null)
                {
                    _platformStore.ConfirmPendingTransaction(productToConfirm.transactionID);
                }
                OnCompletedPurchase(item.ProductId, PremiumShopTransactionState.Failed);
                return;
            }

            // Before going to payment we must save transaction by player. Player profile step by step saved to
            // server. If something crash we must send all succeed transactions to server to protect item purchase.
            CreateTransaction(item, source);

            var product = _storeController.products.WithID(item.ProductId);
            if (product == null)
            {
                Log.Error(LogChannels.PremiumShop, "PurchasableItem with id {0} was not found.", item.ProductId);
                OnCompletedPurchase(item.ProductId, PremiumShopTransactionState.Failed);
                return;
            }

            try
            {
                var productID = item.ProductId;
                var prod = _storeController.products.WithID(productID);
                if (prod != null && prod.availableToPurchase)
                {
                    Log.Info(LogChannels.PremiumShop, "Purchasing product asychronously: '{0}'", productID);
                    _storeController.InitiatePurchase(prod);
                }
                else
                {
                    Log.Info(LogChannels.PremiumShop, "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            catch (Exception e)
            {
                Log.Exception(LogChannels.PremiumShop, e, "BuyProductID: FAIL. Exception during purchase.");
            }
        }

        void OnRestoreTransactionsHandler(bool result)
        {
            // The first phase of restoration. If no more responses are received on ProcessPurchase then
            // no purchases are available to be restored.
            Log.Info(LogChannels.PremiumShop, "RestorePurchases continuing: {0}. If no further messages, no purchases available to restore.", result);
            _coroutineController.DoStartCoroutine(FinishUnfinishedTransactions());
        }

        void FinishPurchase(PremiumShopTransaction transaction, PremiumShopItem item, PremiumShopTransactionState result, Action<ICardInstance[], PremiumShopTransactionState> callback, PurchaseFailureReason? reason = null)
        {
            if (transaction != null)
            {
                transaction.State = result;
                transaction.UpdatedTimestampUTC = _common.CurrentTime;
                transaction.FailureReason = reason.HasValue ? (int) reason.Value : -1;

                _platformStore.ConfirmPendingTransaction(transaction.TransactionId);
                if (CanClearTransaction(result))
                {
                    ClearTransaction(transaction);
                }
                _playerProfileAsync.Commit();
            }

            var action = Core.PlayerProfile.IsFirstPremiumPurchase(item) ? CurrencyAction.FirstPurchase : CurrencyAction.Purchase;
            var loot = Core.PlayerProfile.GenerateLoot(item, action);
#if !SALOON
            var title = GetTitle(item, loot);
            string message = string.Empty;
            switch (result)
            {
                case PremiumShopTransactionState.Failed:
                    message = TextManager.ParseAndFormat("premium_shop_alert_failed_message", title);
                    break;
                case PremiumShopTransactionState.Deferred:
                    message = TextManager.ParseAndFormat("premium_shop_alert_deferred_message", title);
                    break;
                case PremiumShopTransactionState.Cancelled:
                    PurchaseCancelled(item, transaction.Source, transaction.TransactionId);
                    message = TextManager.ParseAndFormat("premium_shop_alert_canceled_message", title);
                    break;
                case PremiumShopTransactionState.Successful:
                    ApplyLoot(item, loot, transaction, callback == null);
                    message = TextManager.ParseAndFormat("premium_shop_alert_successful_message", title);
                    break;
                case PremiumShopTransactionState.ValidationFailed:
                    message = TextManager.ParseAndFormat("premium_shop_alert_validation_failed_message", title);
                    break;
                case PremiumShopTransactionState.OnValidation:
                    message = TextManager.ParseAndFormat("premium_shop_alert_purchase_postponed_message", title);
                    break;
                case PremiumShopTransactionState.LimitReached:
                    message = TextManager.ParseAndFormat("premium_shop_alert_limit_reached_message", title);
                    break;
            }

            if (result == PremiumShopTransactionState.Successful && item != null && item.ForReal && transaction != null)
            {
                bool isOffer = transaction.Source == PurchaseSource.ContextOffer;
                _common.StatisticProvider.RevenueEvent(item.ProductId, isOffer, transaction.TransactionId, (int) transaction.Price, 0,
                    string.Empty);
                Core.PlayerProfile.AddPurchasedPremiumItem(item.ProductId);
            }

            Ui.Get<WaiterScreenController>().Hide();

            if (!string.IsNullOrEmpty(message))
            {
                Ui.Get<ModalController>().Alert("premium_shop_alert_title_purchased", message, () =>
                {
                    Purchasing = false;
                    if (callback != null)
                    {
                        callback(loot, result);
                    }
                });
            }
            else
            {
                Purchasing = false;
                if (callback != null)
                {
                    callback(loot, result);
                }
            }
#endif
        }

        static void PurchaseCancelled(PremiumShopItem item, PurchaseSource source, string transactionId)
        {
            if (item.IsOffer && source == PurchaseSource.ContextOffer)
            {
                var productId = StatisticHelper.ProductName(item.ProductId);
                var currencyCode = item.ForReal ? "USD" : item.Currency.ToString();
                Core.StatisticProvider.OfferEvent("offer_declined", productId, transactionId, source,
                    (int)item.Price, currencyCode);
            }
        }

        public static string GetTitle(PremiumShopItem item, ICardInstance[] loot = null)
        {
#if !SALOON
            if (item.IsOffer)
            {
                return TextManager.GetExternalText(item.OfferSetting.TitleKey);
            }

            if (item.ForSale)
            {
                return TextManager.ParseAndFormat(item.SaleSetting.TitleKey);
            }

            if (loot == null)
            {
                loot = Core.PlayerProfile.GenerateLoot(item, CurrencyAction.Purchase);
            }
            if (loot != null && loot.Length > 0 && loot[0].Kind == CardInstanceKind.Resource)
            {
                bool oneTimeOffer = item.Limits != null && item.Limits.OneTimeOffer;
                int amount = (int) loot[0].Resource.Amount;
                if (amount <= 0)
                {
                    return TextManager.ParseAndFormat(item.TitleKey);
                }
                if (oneTimeOffer)
                {
                    var x = amount / 2;
                    var y = amount - x;
                    return TextManager.ParseAndFormat(item.TitleKey, x, y);
                }
                return TextManager.ParseAndFormat(item.TitleKey, amount);
            }
#endif
            return TextManager.ParseAndFormat(item.TitleKey);
        }

        void ApplyLoot(PremiumShopItem item, ICardInstance[] loot, PremiumShopTransaction transaction, bool inMail)
        {
            if (loot == null)
            {
                Log.Error(LogChannels.PremiumShop, "Cannot apply loot, loot is empty or null. Item id {0}", item.ProductId);
                return;
            }

            var productId = StatisticHelper.ProductName(item.ProductId);

            if (item.ForReal)
            {
                var obj = GetPurchasableItem(item.ProductId);
                if (obj != null)
                {
                    _common.SetFirstPaymentTime();
                    if (item.IsOffer)
                    {
                        Core.StatisticProvider.OfferEvent("offer_accepted", productId, transaction.TransactionId, transaction.Source, (int)item.Price, "USD");
                    }


                    _common.UpdateLastPayment((int)item.Price);

                    var name = "Currency";
                    switch (item.Category)
                    {
                        case PremiumShopCategory.Offers:
                            name = "Offer";
                            break;
                        case PremiumShopCategory.Subscription:
                            name = "Subscription";
                            break;
                    }
#if !SALOON
                    if (GoogleAnalyticsV4.instance != null)
                    {
                        var priceInUSD = (int)item.Price / 100.0;
                        GoogleAnalyticsV4.instance.LogTransaction(item.ProductId, name, priceInUSD, 0.0, 0.0);
                        GoogleAnalyticsV4.instance.LogItem(item.ProductId, StatisticHelper.ProductName(item.ProductId), item.ProductId, name, priceInUSD, 1);
                    }

                    AppsFlyerExt.TrackInAppPurchase(Core.Platform.AppsFlyerService, Core.PlayerProfile.Level, item.ProductId, (int)item.Price / 100f, "USD");

#endif
                }
            }
            else if (item.IsOffer)
            {
                var currency = item.Currency.ToString ();
                Core.StatisticProvider.OfferEvent("offer_accepted", productId, transaction.TransactionId, transaction.Source, (int)item.Price, currency);
            }
            else
            {
                foreach (var instance in loot)
                {
                    if (instance.Kind == CardInstanceKind.Resource)
                    {
                        var resourceType = instance.Resource.Type.CurrencyType;
                        _common.StatisticProvider.ResourceBoughtEvent(item.Currency, (int)item.Price, resourceType, (int)instance.Resource.Amount, false);
                    }
                }
            }
#if !SALOON
            if (inMail)
            {
                foreach (var instance in loot)
                {
                    Core.PlayerProfile.AddRewardMessage(instance, "lost_shop_item", (int)RewardType.LostItem);
                }
            }
            else if (item.ForSale)
            {
                foreach (var instance in loot)
                {
                    Core.PlayerProfile.Collection.AddPurchasedCard(instance);
                }

                var toResolve = loot.Where(instance => instance.Kind == CardInstanceKind.Rune).ToArray();
                if (toResolve.Length > 0)
                {
                    Ui.Get<WaiterScreenController>().Hide();
                    var takeCardWindowContext = new TakeCardWindowContext(new[] {toResolve}, LootType.BOOSTER, string.Empty, () => Ui.Get<WindowController> ().ShowWindow (new ShopWindowContext (ShopPanelState.BoosterPanel) { State = ShopPanelState.CurrencyPanel }));
                    takeCardWindowContext.OnTinted = () => Ui.Get<WindowController>().CloseWindow();
                    Ui.Get<WindowController>().TakeCardWindow.Show(takeCardWindowContext);
                }
                else
                {
                    Core.PlayerProfile.Collection.ApplyPurchasedCards();
                }
            }
            else
            {
                foreach (var instance in loot)
                {
                    Core.PlayerProfile.Collection.AddCard(instance);
                }
            }
#endif
            Core.Client.RequestProfileCommit();
        }

        #endregion
        #region Update

        public void Update(float deltaTime)
        {
            _elapsedTime += deltaTime;
            if (_elapsedTime >= _currentInterval)
            {
                _currentInterval *= ValidationIntervalStep;
                _elapsedTime = 0;

                _itemsOnValidation.RemoveWhere(transaction => transaction.State != PremiumShopTransactionState.OnValidation);

                foreach (var item in _itemsOnValidation)
                {
                    StartValidation(item, null, true);
                }
            }
        }

        #endregion
    }
}
