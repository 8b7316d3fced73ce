// Stand-in for Unity IAP (UnityEngine.Purchasing): billing is not rebuilt. The store opens on the next frame with
// the products the code added, each at a plain local price; a purchase fails as unpaid unless a test marked the
// product paid (StoreStandIn.MarkPaid), then ProcessPurchase gets the product with a receipt. Restore finds nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only Consumable is declared in this stub; Unity IAP's ProductType also has NonConsumable and
    /// Subscription.
    /// </summary>
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreConfiguration { }
    public interface IMicrosoftConfiguration : IStoreConfiguration { bool useMockBillingSystem { get; set; } }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        readonly StoreConfiguration config = new StoreConfiguration();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public T Configure<T>() where T : IStoreConfiguration => (T)(object)config;
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!products.Any(p => p.id == id)) products.Add(new ProductDefinition(id));
            return this;
        }
    }

    class StoreConfiguration : IMicrosoftConfiguration, IGooglePlayConfiguration
    {
        public bool useMockBillingSystem { get; set; }
        /// <summary>
        /// The key is ignored in this stub, unlike Unity IAP, which hands it to its Google Play
        /// store.
        /// </summary>
        public void SetPublicKey(string key) { }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = storeSpecificId = id; }
        public string id { get; }
        public string storeSpecificId { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // No store answers with real prices: every product shows one plain local price.
            metadata = new ProductMetadata
            {
                localizedPrice = 0.99m, localizedPriceString = "$0.99", isoCurrencyCode = "USD", localizedDescription = string.Empty
            };
        }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// This is always true in this stub, whatever the product. In Unity IAP it is false for a
        /// product the store did not return.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    // The one entry that tests use: the next purchase of this product is paid (one mark pays one purchase).
    public static class StoreStandIn
    {
        internal static readonly List<string> paid = new List<string>();
        public static void MarkPaid(string productId) { lock (paid) paid.Add(productId); }

        internal static bool TakePayment(string productId) { lock (paid) return paid.Remove(productId); }

        internal static void Later(Action run)
        {
            Action once = null;
            once = () => { EngineLoop.BeforeUpdate -= once; run(); };
            EngineLoop.BeforeUpdate += once;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.products.Select(d => new Product(d)).ToArray();
            StoreStandIn.Later(() =>
            {
                if (products.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(new Store(listener, new ProductCollection(products)), new Store.Extensions());
            });
        }
    }

    class Store : IStoreController
    {
        readonly IStoreListener listener;
        int transactions;
        public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            StoreStandIn.Later(() =>
            {
                if (product == null || products.WithID(product.definition.id) != product)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                else if (!StoreStandIn.TakePayment(product.definition.id))
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                {
                    product.receipt = JsonConvert.SerializeObject(new { Store = "StandIn", TransactionID = "standin-" + ++transactions, Payload = product.definition.id });
                    // The result that ProcessPurchase returns is ignored here, and only Complete
                    // is declared. In Unity IAP, a Pending result keeps the transaction open until
                    // ConfirmPendingPurchase is called.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            });
        }

        internal class Extensions : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
            // Nothing was ever bought from a store here, so there is nothing to restore.
            public void RestoreTransactions(Action<bool> callback) => StoreStandIn.Later(() => callback?.Invoke(false));
        }
    }
}
