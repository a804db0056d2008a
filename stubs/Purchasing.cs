// Stand-in for the engine's purchasing module (UnityEngine.Purchasing) and the app store behind
// it, which is not rebuilt. Its catalog is set by the host or a test through StoreBackend. It
// answers unpaid: every purchase fails and a restore finds nothing owned, unless a test's own call
// approves purchases or marks products as owned.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string isoCurrencyCode;
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        public Product WithID(string id)
        {
            Product product;
            byId.TryGetValue(id, out product);
            return product;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public string appStore;
        public bool verboseLogging;

        public static StandardPurchasingModule Instance(string appStore)
        {
            return new StandardPurchasingModule { appStore = appStore };
        }
    }

    public class ConfigurationBuilder
    {
        internal StandardPurchasingModule module;
        internal string publicKey;
        internal readonly List<string> productIds = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder { module = module };
        }

        /// <summary>The key the store checks its receipts' signatures with.</summary>
        public void SetPublicKey(string key)
        {
            publicKey = key;
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    /// <summary>The store's side: its catalog, and what a test's own call approves or marks owned.</summary>
    public static class StoreBackend
    {
        internal static readonly Dictionary<string, ProductMetadata> catalog = new Dictionary<string, ProductMetadata>();
        internal static readonly HashSet<string> owned = new HashSet<string>();
        internal static bool approve;

        public static void AddProduct(string id, decimal price, string currencyCode)
        {
            catalog[id] = new ProductMetadata { localizedPrice = price, isoCurrencyCode = currencyCode, localizedPriceString = currencyCode + " " + price.ToString(CultureInfo.InvariantCulture) };
        }

        public static void ApprovePurchases(bool approved)
        {
            approve = approved;
        }

        public static void MarkOwned(string id)
        {
            owned.Add(id);
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// This stub calls the listener before Initialize returns; Unity's
        /// UnityPurchasing.Initialize reports to the listener later, asynchronously.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener, module = builder.module };
            foreach (string id in builder.productIds)
            {
                ProductMetadata metadata;
                if (StoreBackend.catalog.TryGetValue(id, out metadata))
                {
                    store.products.byId[id] = new Product { definition = new ProductDefinition { id = id }, metadata = metadata };
                }
            }
            store.Log("initialize " + string.Join(",", store.products.byId.Keys));
            if (store.products.byId.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(store, store);
        }
    }

    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener listener;
        internal StandardPurchasingModule module;
        private readonly ProductCollection collection = new ProductCollection();

        public ProductCollection products { get { return collection; } }

        internal void Log(string message)
        {
            if (module.verboseLogging)
            {
                Debug.Log("[Store " + module.appStore + "] " + message);
            }
        }

        /// <summary>
        /// This stub answers the listener before InitiatePurchase returns; in Unity the answer
        /// comes later, after the store's own purchase flow.
        /// </summary>
        public void InitiatePurchase(string productId, string payload)
        {
            Log("purchase " + productId);
            Product product = collection.WithID(productId);
            if (product == null)
            {
                listener.OnPurchaseFailed(new Product { definition = new ProductDefinition { id = productId } }, PurchaseFailureReason.ProductUnavailable);
            }
            else if (!StoreBackend.approve)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
            else
            {
                Deliver(product, payload);
            }
        }

        void Deliver(Product product, string payload)
        {
            product.receipt = string.Format("{{\"Store\":\"{0}\",\"TransactionID\":\"{1}\",\"ProductId\":\"{2}\",\"Payload\":\"{3}\"}}", module.appStore, Guid.NewGuid(), product.definition.id, payload);
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in collection.byId.Values)
            {
                if (StoreBackend.owned.Contains(product.definition.id))
                {
                    Deliver(product, "");
                }
            }
            callback(true);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }
    }
}
