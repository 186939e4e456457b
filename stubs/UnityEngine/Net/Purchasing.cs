// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that initializes with the configured products (priced as
// Unity's fake store does) and declines every payment (OnPurchaseFailed, PaymentDeclined), unless a test sets
// UnityPurchasing.TestPaysNextPurchase: then the next purchase alone is paid and ProcessPurchase gets a fake-store receipt.
// Callbacks run synchronously, inside the call that causes them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public bool enabled { get { return true; } }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice;
        }
        public string localizedPriceString { get; }
        public string localizedTitle { get; }
        public string localizedDescription { get; }
        public string isoCurrencyCode { get; }
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata("$0.01", "Fake title for " + definition.id, "Fake description", "USD", 0.01m);
        }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        public override string ToString() { return definition.id; }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(IEnumerable<Product> products) { this.products = products.ToArray(); }
        public Product[] all { get { return products; } }
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IStoreConfiguration { }
    public interface IAppleConfiguration : IStoreConfiguration { bool canMakePayments { get; } }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public HashSet<ProductDefinition> products { get { return new HashSet<ProductDefinition>(definitions); } }
        internal IEnumerable<ProductDefinition> Definitions { get { return definitions; } }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (definitions.All(d => d.id != id)) definitions.Add(new ProductDefinition(id, type));
            return this;
        }
        public T Configure<T>() where T : IStoreConfiguration { return StandStore.Config is T t ? t : default; }
    }

    public static class UnityPurchasing
    {
        // Test hook: the next purchase (one only) is paid instead of declined.
        public static bool TestPaysNextPurchase;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.Definitions.Select(d => new Product(d)).ToList();
            if (products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            listener.OnInitialized(new StandStore(listener, new ProductCollection(products)), new StandStore.Extensions());
        }
    }

    sealed class StandStore : IStoreController
    {
        internal static readonly AppleConfig Config = new AppleConfig();
        readonly IStoreListener listener;
        public StandStore(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
        public ProductCollection products { get; }

        public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }
        public void InitiatePurchase(Product product)
        {
            if (product == null) { Debug.LogError("Unable to purchase unknown product"); return; }
            if (!UnityPurchasing.TestPaysNextPurchase) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            UnityPurchasing.TestPaysNextPurchase = false;
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"ThisIsFakeReceiptData\"}";
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        internal sealed class AppleConfig : IAppleConfiguration
        {
            public bool canMakePayments { get { return true; } }
        }
        // Nothing was bought before, so a restore succeeds and brings nothing back.
        internal sealed class Extensions : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default; }
            public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(true); }
        }
    }
}
