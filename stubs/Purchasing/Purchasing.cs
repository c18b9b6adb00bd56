// Stand-in for Unity IAP (UnityEngine.Purchasing), not a real store: initialises with the builder's
// products and answers every purchase unpaid (OnPurchaseFailed); only tests may set UnityPurchasing.TestPaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; } = new ProductDefinition();
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }

        public Product purchasedProduct { get; }
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Product p = new Product { availableToPurchase = true };
            p.definition.id = id;
            products.all.Add(p);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // For tests only: true makes purchases go through (ProcessPurchase) instead of failing unpaid.
        public static bool TestPaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The listener is called back synchronously, before Initialize returns; Unity IAP
            // reports initialisation later, asynchronously.
            if (builder.products.all.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else { Store store = new Store(listener, builder.products); listener.OnInitialized(store, store); }
        }

        internal static void ResetState() { TestPaid = false; }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        internal Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (!UnityPurchasing.TestPaid || !product.availableToPurchase)
            {
                listener.OnPurchaseFailed(product, product.availableToPurchase ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable);
                return;
            }
            // The receipt holds only Store and TransactionID, without the Payload field that Unity
            // IAP receipts carry.
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\"}";
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

        /// <summary>
        /// The callback always gets false and nothing is restored, whereas the Apple extension in
        /// Unity IAP restores past purchases through ProcessPurchase.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(false); }

        /// <summary>
        /// The callback is dropped and never called, unlike Unity IAP, which calls it for deferred
        /// (Ask to Buy) purchases.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class CrossPlatformValidator { }
}
