// Plain stand-in for Unity IAP (billing service), not Unity IAP itself: the UnityEngine.Purchasing members the
// game calls. UnityPurchasing.Initialize answers with the products the builder configured; a purchase answers
// unpaid (OnPurchaseFailed) unless the host approved it (StoreHost.Approve). Answers come on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    // Unity's numbering: the pay item table stores these as numbers.
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : class;
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IAppleConfiguration
    {
        string appReceipt { get; }
        bool canMakePayments { get; }
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public decimal localizedPrice { get; internal set; }

        internal ProductMetadata(string priceString, string title, string description, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            this.localizedPrice = localizedPrice;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(Product[] products) { this.products = products; }

        public Product[] all { get { return products; } }

        public Product WithID(string id)
        {
            return products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        readonly StoreConfiguration configuration = new StoreConfiguration();

        ConfigurationBuilder() { }

        /// <summary>
        /// The module argument is ignored and each call gives a new, empty builder, whereas in
        /// Unity IAP the builder is made from the given purchasing module.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>Store-specific settings (Google Play's key, Apple's receipt); one object answers for every store.</summary>
        public T Configure<T>() where T : class
        {
            var c = configuration as T;
            if (c == null) throw new ArgumentException("No binding for config type " + typeof(T));
            return c;
        }

        /// <summary>Adds a product; a second product with the same id is ignored, as Unity IAP keeps a set by id.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!definitions.Any(d => d.id == id)) definitions.Add(new ProductDefinition(id, type));
            return this;
        }

        internal List<ProductDefinition> Definitions() { return definitions.ToList(); }
    }

    internal class StoreConfiguration : IAppleConfiguration, IGooglePlayConfiguration
    {
        internal string publicKey;
        /// <summary>
        /// Always an empty receipt in this stub, unlike Unity IAP on Apple devices, which gives the
        /// app's receipt as the device holds it.
        /// </summary>
        public string appReceipt { get { return string.Empty; } }
        /// <summary>
        /// Always true in this stub, whereas Unity IAP reports whether the device lets the user
        /// make payments.
        /// </summary>
        public bool canMakePayments { get { return true; } }
        public void SetPublicKey(string key) { publicKey = key; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Starts initializing; the listener hears OnInitialized (or OnInitializeFailed) on the next frame.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null) throw new ArgumentNullException("listener");
            if (builder == null) throw new ArgumentNullException("builder");
            Store.Initialize(listener, builder.Definitions());
        }
    }
}
