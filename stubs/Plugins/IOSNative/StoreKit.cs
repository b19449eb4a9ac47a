// Stand-in for iOS Native's StoreKit (SA.IOSNative.StoreKit): a desktop has no App Store, so loading the store
// fails and every purchase answers Failed, each in a frame. Nothing is ever bought.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;

namespace SA.IOSNative.StoreKit
{
    public enum PurchaseState
    {
        Purchased,
        Failed,
        Restored,
        Deferred
    }

    public class Product
    {
        public string Id;
        public string LocalizedPrice;
    }

    public class PurchaseResult : Result
    {
        public PurchaseResult(string productIdentifier, PurchaseState state, Error error) : base(error)
        {
            ProductIdentifier = productIdentifier;
            State = state;
            // These are always empty here; iOS Native gives a successful purchase's App Store
            // receipt and transaction id.
            Receipt = string.Empty;
            TransactionIdentifier = string.Empty;
        }

        public string ProductIdentifier { get; private set; }

        public PurchaseState State { get; private set; }

        public string Receipt { get; private set; }

        public string TransactionIdentifier { get; private set; }
    }

    public class PaymentManager : Singleton<PaymentManager>
    {
        private readonly List<string> mProductIds = new List<string>();

        public static event Action<Result> OnStoreKitInitComplete;

        public static event Action<PurchaseResult> OnTransactionComplete;

        /// <summary>
        /// Products stays empty and IsStoreLoaded stays false in this stub; iOS Native fills them
        /// once the App Store answers LoadStore.
        /// </summary>
        public List<Product> Products { get; } = new List<Product>();

        public bool IsStoreLoaded { get; private set; }

        public void AddProductId(string productId)
        {
            mProductIds.Add(productId);
        }

        public void LoadStore()
        {
            Result result = new Result(new Error(1, "No App Store on this desktop (" + mProductIds.Count + " products asked)"));
            PluginLoop.Post(() =>
            {
                if (OnStoreKitInitComplete != null)
                {
                    OnStoreKitInitComplete(result);
                }
            });
        }

        public void BuyProduct(string productId)
        {
            PurchaseResult result = new PurchaseResult(productId, PurchaseState.Failed, new Error(2, "No App Store on this desktop"));
            PluginLoop.Post(() =>
            {
                if (OnTransactionComplete != null)
                {
                    OnTransactionComplete(result);
                }
            });
        }
    }
}
