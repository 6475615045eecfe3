// Stand-in for Unity IAP (UnityEngine.Purchasing): the store answers unpaid, so every purchase ends in IStoreListener.OnPurchaseFailed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

[assembly: InternalsVisibleTo("PWD.Tests")]

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string currencyCode)
        {
            localizedPriceString = priceString;
            isoCurrencyCode = currencyCode;
        }

        public string localizedPriceString { get; private set; }

        public string isoCurrencyCode { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }

        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }

        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Dictionary<string, Product> _byId = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<Product> products)
        {
            foreach (var product in products)
            {
                _byId[product.definition.id] = product;
            }
        }

        public Product WithID(string id)
        {
            Product product;
            return id != null && _byId.TryGetValue(id, out product) ? product : null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Test-only: when true the store takes payment and hands purchases to ProcessPurchase.
        /// Nothing in the game, its start or its settings sets it; only the test assembly can.
        /// </summary>
        internal static bool TestPaymentsAccepted;

        /// <summary>
        /// Initialization is synchronous here and always succeeds: OnInitialized is called before
        /// Initialize returns, and OnInitializeFailed never is. Unity instead fetches product
        /// details from the store and reports back later, possibly with a failure.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var prices = Prices();
            var products = new List<Product>();
            foreach (var definition in builder.products)
            {
                int price;
                // Prices come from the game's data, not from a store. A product with no price gets
                // empty metadata; one at 499 cents shows as "$4.99" in USD whatever the player's
                // locale.
                products.Add(!prices.TryGetValue(definition.id, out price)
                    ? new Product(definition, new ProductMetadata(string.Empty, string.Empty))
                    : new Product(definition, new ProductMetadata((price / 100m).ToString("C", CultureInfo.GetCultureInfo("en-US")), "USD")));
            }
            var store = new StandInStore(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }

        // The store's prices (real money in US cents) are those the game sells at: the items of the shop catalogue the
        // server stand-in ships, and the products of the game's offers as its own data defines them
        // (PWD.SettingsStorage.ContextOfferSettings), which the server stand-in sells too.
        static Dictionary<string, int> Prices()
        {
            var prices = new Dictionary<string, int>();
            foreach (var item in JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Catalogue.json")))["Items"])
            {
                prices[(string)item["ProductId"]] = (int)item["Price"];
            }
            var offers = (IDictionary)Type.GetType("PWD.SettingsStorage, PWD", true).GetProperty("ContextOfferSettings").GetValue(null);
            foreach (object offer in offers.Values)
            {
                object product = offer.GetType().GetField("Product").GetValue(offer);
                prices[(string)product.GetType().GetField("ProductId").GetValue(product)] = int.Parse(product.GetType().GetField("Price").GetValue(product).ToString());
            }
            return prices;
        }

        class StandInStore : IStoreController, IExtensionProvider
        {
            readonly IStoreListener _listener;

            public StandInStore(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (product == null || products.WithID(product.definition.id) != product || !product.availableToPurchase)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!TestPaymentsAccepted)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }

                product.transactionID = Guid.NewGuid().ToString("N");
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
                // The listener's result is ignored here. In Unity, Pending keeps the transaction
                // open and the store delivers it again until ConfirmPendingPurchase; this stub
                // keeps nothing.
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public void ConfirmPendingPurchase(Product product)
            {
                // Nothing is left pending: an unpaid store finishes no transaction.
            }
        }
    }
}
