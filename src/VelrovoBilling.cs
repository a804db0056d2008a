/*
 * Static billing state is shared by the whole app. AddProduct fills ProductList, and Init builds a
 * configuration from every listed id, the store name and the public key, then gives a private
 * StoreListener to UnityPurchasing. On success the listener keeps the controller, copies each
 * found product's price into ProductInfoList, sets BillingInited and calls the init callback. The
 * price getters read only that copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Billing for the Lua game through static members: add products, start the store, read prices
/// and buy.
/// </summary>
public class VelrovoBilling : MonoBehaviour
{
    public class ProductInfo
    {
        public string productId;

        public ProductInfo(string productId)
        {
            this.productId = productId;
        }
    }

    /// <summary>
    /// Read only by Init and OnInitialized, so ids must be added before Init; a repeated id is
    /// stored twice.
    /// </summary>
    public static List<ProductInfo> ProductList = new List<ProductInfo>();
    /// <summary>
    /// Filled only in OnInitialized. Ids the store did not return are absent, and for them the
    /// getters give an empty string or 0.
    /// </summary>
    public static Dictionary<string, ProductMeta> ProductInfoList = new Dictionary<string, ProductMeta>();
    public static bool BillingInited;

    private static IStoreController controller;
    private static Action<bool, string> initCallback;
    /// <summary>
    /// A single slot: a second Purchase before the first is answered replaces the callback, so both
    /// answers reach the later one.
    /// </summary>
    private static Action<bool, string> purchaseCallback;

    public static void AddProduct(string productId)
    {
        ProductList.Add(new ProductInfo(productId));
    }

    public static void Init(string appStore, string publicKey, bool verboseLogging, Action<bool, string> callback)
    {
        // Kept until the store answers through the listener.
        initCallback = callback;
        StandardPurchasingModule module = StandardPurchasingModule.Instance(appStore);
        module.verboseLogging = verboseLogging;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        builder.SetPublicKey(publicKey);
        foreach (ProductInfo info in ProductList)
        {
            builder.AddProduct(info.productId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(new StoreListener(), builder);
    }

    public static string GetProductPrice(string productId)
    {
        ProductMeta meta;
        // An unknown id, or any id asked for before initialization, gives an empty string.
        return ProductInfoList.TryGetValue(productId, out meta) ? meta.priceString : "";
    }

    public static float GetProductPriceNumber(string productId)
    {
        ProductMeta meta;
        return ProductInfoList.TryGetValue(productId, out meta) ? meta.price : 0f;
    }

    public static string GetProductCurrencyCode(string productId)
    {
        ProductMeta meta;
        return ProductInfoList.TryGetValue(productId, out meta) ? meta.currencyCode : "";
    }

    /// <summary>
    /// Buys the product; the payload goes along with the purchase.
    /// </summary>
    public static void Purchase(string productId, int payload, Action<bool, string> callback)
    {
        if (controller == null)
        {
            // Without a controller the callback is answered at once with false and the store is
            // never asked.
            callback(false, "billing is not initialized");
            return;
        }
        purchaseCallback = callback;
        // The payload becomes its decimal text, for example 42 gives "42".
        controller.InitiatePurchase(productId, payload.ToString());
    }

    private class StoreListener : IStoreListener
    {
        public void OnInitialized(IStoreController storeController, IExtensionProvider extensions)
        {
            // Purchase checks this field, so purchases work only after this point.
            controller = storeController;
            foreach (ProductInfo info in ProductList)
            {
                Product product = controller.products.WithID(info.productId);
                if (product != null)
                {
                    ProductMetadata meta = product.metadata;
                    // The decimal price is narrowed to float. If Init runs again, the entry for
                    // the same id is overwritten.
                    ProductInfoList[info.productId] = new ProductMeta(meta.localizedPriceString, (float)meta.localizedPrice, meta.isoCurrencyCode);
                }
            }
            BillingInited = true;
            // BillingInited is set before the callback, so the callback can already read prices.
            initCallback(true, "billing initialized");
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // The message is the reason's name, for example NoProductsAvailable; BillingInited
            // stays false.
            initCallback(false, error.ToString());
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // On success the message is the receipt; Complete ends the transaction.
            purchaseCallback(true, e.purchasedProduct.receipt);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            // The message is the reason's name, for example PaymentDeclined.
            purchaseCallback(false, reason.ToString());
        }
    }
}
