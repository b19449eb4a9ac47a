// Stand-in for Android Native's Google Play billing: a desktop has no Play store, so the client never connects
// and setup, product details, purchases and consumption all answer, in a frame, "billing unavailable".
// Nothing is ever bought.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

public class AndroidNativeSettings : Singleton<AndroidNativeSettings>
{
    public string base64EncodedPublicKey = string.Empty;
}

public class GooglePurchaseTemplate
{
    public string SKU;
    public string OrderId = string.Empty;
    public string Signature = string.Empty;
    public string Token = string.Empty;
    public string OriginalJson = string.Empty;
}

public class GoogleProductTemplate
{
    public string SKU;
    public string LocalizedPrice;
}

public class AndroidInventory
{
    public List<GoogleProductTemplate> Products { get; } = new List<GoogleProductTemplate>();
}

public class BillingResult
{
    public const int BILLING_UNAVAILABLE = 3;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
    {
        Response = response;
        Message = message;
        Purchase = purchase;
    }

    public int Response { get; private set; }

    public string Message { get; private set; }

    public GooglePurchaseTemplate Purchase { get; private set; }

    public bool IsSuccess
    {
        get { return Response == 0; }
    }
}

public class AN_BillingClient
{
    private readonly List<string> mSkus = new List<string>();

    public AndroidInventory Inventory { get; } = new AndroidInventory();

    public bool IsConnected { get; private set; }

    public void AddProduct(string sku)
    {
        mSkus.Add(sku);
    }

    public void Connect()
    {
        Answer(AndroidInAppPurchaseManager.RaiseBillingSetupFinished, null);
    }

    /// <summary>
    /// The added SKUs are ignored here and Inventory.Products stays empty in this stub, whereas the
    /// plugin, on success, fills the inventory with the details of the products that were added.
    /// </summary>
    public void RetrieveProducDetails()
    {
        Answer(AndroidInAppPurchaseManager.RaiseRetrieveProductsFinished, null);
    }

    public void Purchase(string sku, string developerPayload)
    {
        Answer(AndroidInAppPurchaseManager.RaiseProductPurchased, sku);
    }

    public void Consume(string sku)
    {
        Answer(AndroidInAppPurchaseManager.RaiseProductConsumed, sku);
    }

    private static void Answer(Action<BillingResult> raise, string sku)
    {
        GooglePurchaseTemplate purchase = new GooglePurchaseTemplate { SKU = sku };
        BillingResult result = new BillingResult(BillingResult.BILLING_UNAVAILABLE, "Billing unavailable on this desktop", purchase);
        PluginLoop.Post(() => raise(result));
    }
}

public static class AndroidInAppPurchaseManager
{
    public static readonly AN_BillingClient Client = new AN_BillingClient();

    public static event Action<BillingResult> ActionBillingSetupFinished;

    public static event Action<BillingResult> ActionRetrieveProducsFinished;

    public static event Action<BillingResult> ActionProductPurchased;

    public static event Action<BillingResult> ActionProductConsumed;

    internal static void RaiseBillingSetupFinished(BillingResult result)
    {
        if (ActionBillingSetupFinished != null)
        {
            ActionBillingSetupFinished(result);
        }
    }

    internal static void RaiseRetrieveProductsFinished(BillingResult result)
    {
        if (ActionRetrieveProducsFinished != null)
        {
            ActionRetrieveProducsFinished(result);
        }
    }

    internal static void RaiseProductPurchased(BillingResult result)
    {
        if (ActionProductPurchased != null)
        {
            ActionProductPurchased(result);
        }
    }

    internal static void RaiseProductConsumed(BillingResult result)
    {
        if (ActionProductConsumed != null)
        {
            ActionProductConsumed(result);
        }
    }
}
