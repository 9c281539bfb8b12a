// Stands in for the Cafebazaar in-app billing plugin (namespace Cafebazaar.Billing.Examples): set-up succeeds,
// purchases are unpaid (cancelled) unless a test calls StoreHandler.MarkNextPurchasePaid() first (Engine.Reset clears it).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cafebazaar.Billing.Examples
{
    public interface IBillingListener
    {
        void OnBillingServiceSetupFinished();
        void OnPurchasesAndDetailsUpdated(List<Purchase> purchases, List<ProductDetail> productDetails);
        void OnUserCancelPurchase(string errorMessage);
        void OnPurchaseFinished(Purchase purchase);
        void OnConsumeFinished(string productId, string purchaseToken);
        void OnError(int errorCode, string errorMessage);
    }

    [Serializable]
    public class Product
    {
        public enum ProductType { ConsumableProduct, Subscription }

        public string productId;
        public ProductType type;
    }

    public class Purchase
    {
        public string productId;
        public string purchaseToken;
    }

    public class ProductDetail
    {
        public string productId;
    }

    public class StoreHandler : MonoBehaviour
    {
        static bool nextPaid;
        static int tokenCount;

        IBillingListener listener;
        /// <summary>
        /// Owned purchases live only on this component, so a new StoreHandler starts with none,
        /// while a real store reports the account's unconsumed purchases.
        /// </summary>
        List<Purchase> owned; // paid and not yet consumed

        public static void MarkNextPurchasePaid() { nextPaid = true; }

        internal static void Clear() { nextPaid = false; }

        List<Purchase> Owned { get { return owned ??= new List<Purchase>(); } }

        public void SetUpBillingService(IBillingListener billingListener)
        {
            listener = billingListener;
            listener.OnBillingServiceSetupFinished();
        }

        public void UpdatePurchasesAndDetails(Product[] products)
        {
            var details = new List<ProductDetail>();
            foreach (Product p in products ?? new Product[0])
                details.Add(new ProductDetail { productId = p.productId });
            listener.OnPurchasesAndDetailsUpdated(new List<Purchase>(Owned), details);
        }

        public void BuyProduct(string productId, string type)
        {
            if (!nextPaid)
            {
                listener.OnUserCancelPurchase("purchase of " + productId + " not paid");
                return;
            }
            nextPaid = false;
            var purchase = new Purchase { productId = productId, purchaseToken = "token-" + (++tokenCount) };
            Owned.Add(purchase);
            listener.OnPurchaseFinished(purchase);
        }

        public void ConsumePurchase(string productId, string purchaseToken)
        {
            Purchase p = Owned.Find(x => x.purchaseToken == purchaseToken && x.productId == productId);
            if (p == null)
            {
                listener.OnError(5, "no paid, unconsumed purchase " + productId + " with token " + purchaseToken);
                return;
            }
            Owned.Remove(p);
            listener.OnConsumeFinished(productId, purchaseToken);
        }
    }
}
