/*
 * A self-creating component runs Unity IAP for the Lua game. AddProduct collects ids, and Init
 * builds a Google Play configuration from them and starts the store. OnInitialized keeps the
 * controller and extensions that prices, purchases and restore all depend on. Store answers reach
 * Lua through Util.CallMethod.
 */
using System.Collections.Generic;
using SlimFrameWork;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store manager the Lua game buys through. Each purchase's outcome goes to
/// Global.OnPurchaseResult(id, success, message).
/// </summary>
public class MyIAPManager : MonoBehaviour, IStoreListener
{
    public static MyIAPManager Instance;
    /// <summary>
    /// Set only by OnInitialized; a failed initialization leaves it false.
    /// </summary>
    public static bool IsInited;

    private List<string> productIds = new List<string>();
    private IStoreController controller;
    private IExtensionProvider extensions;

    void Awake()
    {
        Instance = this;
    }

    public static MyIAPManager GetInstance()
    {
        if (Instance == null)
        {
            // AddComponent runs Awake, which sets Instance, so the return below gives the new
            // component.
            new GameObject("MyIAPManager").AddComponent<MyIAPManager>();
        }
        return Instance;
    }

    public static void Init()
    {
        GetInstance().AndroidInit();
    }

    public void AndroidInit()
    {
        // Only the ids added before this call enter the configuration; ids added later are never
        // offered by the store.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance("GooglePlay"));
        foreach (string productId in productIds)
        {
            builder.AddProduct(productId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void AddProduct(string productId)
    {
        productIds.Add(productId);
    }

    private ProductMetadata GetMetadata(string productId)
    {
        // Before OnInitialized the controller is null, so the getters below give 0 or an empty
        // string, just as for an id the store does not know.
        Product product = controller == null ? null : controller.products.WithID(productId);
        return product == null ? null : product.metadata;
    }

    public float GetProductPriceNumber(string productId)
    {
        ProductMetadata meta = GetMetadata(productId);
        // The store's decimal price is narrowed to float, so 0.99 comes back as the nearest float.
        return meta == null ? 0f : (float)meta.localizedPrice;
    }

    public string GetProductISOCurrencyCode(string productId)
    {
        ProductMetadata meta = GetMetadata(productId);
        return meta == null ? "" : meta.isoCurrencyCode;
    }

    public string GetProductPriceString(string productId)
    {
        ProductMetadata meta = GetMetadata(productId);
        return meta == null ? "" : meta.localizedPriceString;
    }

    public void OnPurchaseClicked(string productId)
    {
        // Needs a successful initialization, because controller is set only in OnInitialized.
        controller.InitiatePurchase(productId, "");
    }

    public void OnRestore()
    {
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Util.Log("restore finished: " + result));
    }

    public void OnInitialized(IStoreController storeController, IExtensionProvider storeExtensions)
    {
        controller = storeController;
        extensions = storeExtensions;
        IsInited = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Util.LogError("store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Util.CallMethod("Global", "OnPurchaseResult", e.purchasedProduct.definition.id, true, e.purchasedProduct.receipt);
        // Complete tells the store the purchase is finished once the Lua handler has returned; the
        // receipt travels as the message.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // The message is the reason's name, for example PaymentDeclined.
        Util.CallMethod("Global", "OnPurchaseResult", product.definition.id, false, reason.ToString());
    }
}
